/*
 * Calls a public static method by name through reflection, passing one string and casting the
 * result to string.
 */
using System;
using System.Reflection;

namespace Calleria.Tools.Common
{
    public static class InvokeStringMethod
    {
        public static string call(string assemblyName, string namespaceName, string typeName, string methodName, string stringParam)
        {
            Assembly a = Assembly.Load(assemblyName);
            Type t = a.GetType(namespaceName + "." + typeName);
            // Fails here if GetType found no type (t is null) or if the method returns a
            // non-string.
            string response = (string)t.InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public, null, null, new object[] { stringParam });
            return response;

        }
    }

}
