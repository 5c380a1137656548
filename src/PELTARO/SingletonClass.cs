namespace PELTARO
{
	/// <summary>
	/// A plain class that exists once: the first read of instance creates it.
	/// </summary>
	public class SingletonClass<T> where T : class, new()
	{
		private static T s_instance;

		public static T instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new T();
				}
				return s_instance;
			}
		}
	}
}
