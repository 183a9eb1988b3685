/*
 * Loads an assembly by path, creates an instance of a named type and calls one of its methods,
 * chosen by name and parameter types. A missing type or method does nothing, and any exception is
 * only printed to the console.
 */
using System;
using System.Reflection;

namespace CSUtil
{   
	public class AssemblyUtils
	{
        public static void CallExternalMethod(string assemPath, string assemType, string assemMethod, Type[] methodType, object[] methodParameters)
        {
            try
            {
                Assembly assem = Assembly.LoadFrom(assemPath);
                Type type = assem.GetType(assemType);
                if (type != null)
                {
                    MethodInfo method = type.GetMethod(assemMethod, methodType);
                    if (method != null)
                    {
                        ParameterInfo[] OldParameters = method.GetParameters();
                        object klassObj = Activator.CreateInstance(type);
                        // Arguments are dropped when the method takes no parameters.
                        method.Invoke(klassObj, OldParameters.Length != 0 ? methodParameters : null);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
