// Stands in for Unity's engine: AndroidJavaClass, the bridge to a Java class. Here the Java class is
// the C# type of the same full name (the plug-ins' replacements in stubs/Android); its static
// members are called by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaClass : IDisposable
	{
		readonly Type type;
		const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public AndroidJavaClass(string className) =>
			type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className, false)).FirstOrDefault(t => t != null);

		public IntPtr GetRawClass() => type == null ? IntPtr.Zero : new IntPtr(1);

		public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => (T)Invoke(methodName, args);

		public void Dispose() { }

		object Invoke(string name, object[] args)
		{
			args ??= new object[0];
			MethodInfo m = type.GetMethods(Static).First(x => x.Name == name && x.GetParameters().Length == args.Length);
			ParameterInfo[] ps = m.GetParameters();
			object[] given = args.Select((a, i) => a == null || ps[i].ParameterType.IsInstanceOfType(a) ? a : Convert.ChangeType(a, ps[i].ParameterType)).ToArray();
			try { return m.Invoke(null, given); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}
	}
}
