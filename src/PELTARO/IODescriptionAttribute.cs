using System;

namespace PELTARO
{
	/// <summary>
	/// Marks a field that stands for a file the build copies into the native project, at the
	/// given path.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	public class IODescriptionAttribute : Attribute
	{
		public IODescriptionAttribute(string path)
		{
			Path = path;
		}

		public string Path { get; private set; }
	}
}
