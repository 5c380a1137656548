// Stand-in for the engine's bridge to Java classes on Android: a Java class name finds the stand-in registered
// under it (see stubs/Android); any other name throws, as a class missing on the device does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal static readonly Dictionary<string, Func<object>> classes = new Dictionary<string, Func<object>>();
		internal object target;
		internal string className;

		internal AndroidJavaObject(object target, string className)
		{
			this.target = target;
			this.className = className;
		}

		object Invoke(string methodName, object[] args)
		{
			args = args ?? new object[0];
			// Picks the first method matching name and argument count, whatever the types; Unity
			// matches a JNI signature built from the argument types.
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
				{
					try
					{
						return m.Invoke(m.IsStatic ? null : target, args);
					}
					catch (TargetInvocationException e)
					{
						throw e.InnerException;
					}
				}
			}
			throw new Exception("java.lang.NoSuchMethodError: no method " + methodName + " in " + className);
		}

		static T Wrap<T>(object value)
		{
			if (value != null && typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
				value = new AndroidJavaObject(value, value.GetType().Name);
			return (T)value;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Wrap<T>(Invoke(methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Wrap<T>(Invoke(methodName, args));
		}

		public T GetStatic<T>(string fieldName)
		{
			FieldInfo f = target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f == null)
				throw new Exception("java.lang.NoSuchFieldError: no field " + fieldName + " in " + className);
			return Wrap<T>(f.GetValue(f.IsStatic ? null : target));
		}

		public IntPtr GetRawClass()
		{
			// Gives the hash code of the class name, not the JNI class reference Unity returns.
			return new IntPtr(className.GetHashCode());
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(Lookup(className), className)
		{
		}

		static object Lookup(string className)
		{
			Func<object> make;
			if (!classes.TryGetValue(className, out make))
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			return make();
		}
	}
}
