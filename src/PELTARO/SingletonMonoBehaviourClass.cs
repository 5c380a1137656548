using UnityEngine;

namespace PELTARO
{
	/// <summary>
	/// A MonoBehaviour that exists once. The first read of instance finds the active object that
	/// holds T, or else creates a GameObject named after T (the name the native side sends its
	/// messages to) with T on it, kept across scene loads.
	/// </summary>
	public class SingletonMonoBehaviourClass<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_instance;

		public static T instance
		{
			get
			{
				// A destroyed component compares equal to null, so a lost instance is found or
				// made again.
				if (s_instance == null)
				{
					s_instance = FindObjectOfType<T>();
					if (s_instance == null)
					{
						GameObject holder = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(holder);
						s_instance = holder.AddComponent<T>();
					}
				}
				return s_instance;
			}
		}
	}
}
