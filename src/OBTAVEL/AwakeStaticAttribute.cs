using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Marks a static method that runs once when the game starts. The method calls Done with its
    /// own type, so a type is awoken only once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AwakeStaticAttribute : Attribute
    {
        static HashSet<Type> done_types = new HashSet<Type>();

        public static void Done(Type type)
        {
            done_types.Add(type);
        }

        /// <summary>
        /// Started by the engine at startup: runs every static [AwakeStatic] method of the game's
        /// assemblies (this one and those referencing it) whose type is not done yet.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        static void AwakeAll()
        {
            done_types.Clear();
            Assembly own = typeof(AwakeStaticAttribute).Assembly;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly != own && !References(assembly, own))
                    continue;

                foreach (Type type in assembly.GetTypes())
                {
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (method.IsDefined(typeof(AwakeStaticAttribute), false) && !done_types.Contains(type))
                            method.Invoke(null, null);
                    }
                }
            }
        }

        static bool References(Assembly assembly, Assembly target)
        {
            string name = target.GetName().Name;
            foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
            {
                if (reference.Name == name)
                    return true;
            }
            return false;
        }
    }
}
