using System;
using System.Reflection;

namespace Singletons
{
    /// <summary>
    /// Reaches the non-public property or method a forwarder stands for on its first argument
    /// </summary>
    internal static class NonPublicMember
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Get(Type declaringType, object target, string property)
        {
            return declaringType.GetProperty(property, Flags).GetValue(target, null);
        }

        public static void Set(Type declaringType, object target, string property, object value)
        {
            declaringType.GetProperty(property, Flags).SetValue(target, value, null);
        }

        public static object Call(Type declaringType, object target, string method, params object[] args)
        {
            foreach (MethodInfo candidate in declaringType.GetMethods(Flags))
            {
                if (candidate.Name == method && candidate.GetParameters().Length == args.Length)
                {
                    return candidate.Invoke(target, args);
                }
            }
            throw new MissingMethodException(declaringType.FullName, method);
        }
    }
}
