using System;
using System.Reflection;

// Part of Daldaren.Security, which no part of the suite holds; written from its callers (part
// 020's file export and TalmeRa upload) with only the members they use.
namespace Daldaren.Security
{
    public static partial class SecurityChecker
    {
        /// <summary>
        /// Runs the component's public method of the name with the arguments and returns its
        /// result. A component whose class carries an OCM access component id
        /// (OCMAccessComponentIDAttribute) runs only when the licensing library grants that
        /// component; otherwise nothing runs and null is returned. A component with no id is not
        /// access-limited and runs.
        /// </summary>
        public static object ExecuteConditionalLimitedOCMAccessComponent(string methodName, object component, params object[] arguments)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));

            string componentId = GetOCMAccessComponentID(component.GetType());
            if (componentId != null && !IsLicensed(0, componentId))
                return null;

            object[] args = arguments ?? new object[0];
            MethodInfo method = FindMethod(component.GetType(), methodName, args);
            if (method == null)
                throw new MissingMethodException(component.GetType().FullName, methodName);
            return method.Invoke(component, args);
        }

        /// <summary>
        /// The component id the class (or its assembly) is tagged with, read by the attribute's
        /// name (the attribute is in part 328, above this assembly); null when untagged.
        /// </summary>
        private static string GetOCMAccessComponentID(Type type)
        {
            foreach (object attribute in type.GetCustomAttributes(true))
            {
                string id = ReadComponentID(attribute);
                if (id != null)
                    return id;
            }
            foreach (object attribute in type.Assembly.GetCustomAttributes(false))
            {
                string id = ReadComponentID(attribute);
                if (id != null)
                    return id;
            }
            return null;
        }

        private static string ReadComponentID(object attribute)
        {
            if (attribute.GetType().Name != "OCMAccessComponentIDAttribute")
                return null;
            PropertyInfo property = attribute.GetType().GetProperty("ComponentID");
            return property?.GetValue(attribute, null) as string ?? string.Empty;
        }

        /// <summary>
        /// The public instance method of the name whose parameters take the arguments.
        /// </summary>
        private static MethodInfo FindMethod(Type type, string methodName, object[] args)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (method.Name != methodName)
                    continue;
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length != args.Length)
                    continue;
                bool fits = true;
                for (int i = 0; i < parameters.Length && fits; i++)
                {
                    Type parameterType = parameters[i].ParameterType;
                    fits = args[i] == null
                        ? !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null
                        : parameterType.IsInstanceOfType(args[i]);
                }
                if (fits)
                    return method;
            }
            return null;
        }
    }
}
