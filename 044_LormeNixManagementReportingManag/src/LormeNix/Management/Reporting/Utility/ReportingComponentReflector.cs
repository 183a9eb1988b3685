/*
 * Loads a type by name from an assembly file and creates an instance of it as T, returning null on
 * any failure instead of throwing. Relative file names are looked up next to the assembly that
 * contains this code. The type must exist and be assignable to T before any constructor is
 * invoked.
 */
namespace LormeNix.Management.Reporting.Utility
{
    using System;
    using System.IO;
    using System.Reflection;

    /// <summary>
    ///     ReportingComponentReflector is used for creating reporting instances.
    /// </summary>
    public static class ReportingComponentReflector
    {
        #region Public Methods and Operators

        /// <summary>
        ///     Gets the instance of a DLL.
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="ctorParam">The constructor parameter.</param>
        /// <returns>The instance of assembly.</returns>
        public static T GetInstance<T>(string assemblyName, string typeName, object ctorParam = null) where T : class
        {
            var retInstance = default(T);

            // Every exception, from loading the file to running the constructor, is swallowed, so
            // callers only ever see a null result.
            try
            {
                // A relative name such as "Reports.dll" becomes that file in this assembly's
                // directory; rooted paths pass through unchanged.
                if (!Path.IsPathRooted(assemblyName))
                {
                    assemblyName = Path.Combine(
                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                        assemblyName);
                }

                Assembly asmHandle = null;
                // A missing file leaves the handle null and skips creation rather than throwing.
                if (File.Exists(assemblyName))
                {
                    asmHandle = Assembly.LoadFile(assemblyName);
                }

                if (asmHandle != null)
                {
                    // Passing false makes GetType return null instead of throwing when the type
                    // name is not found.
                    var componentTypeDef = asmHandle.GetType(typeName, false);
                    if (componentTypeDef != null && typeof(T).IsAssignableFrom(componentTypeDef))
                    {
                        // A null argument selects the parameterless constructor; any other value
                        // calls a constructor that takes exactly that one argument.
                        if (ctorParam == null)
                        {
                            retInstance = (T)Activator.CreateInstance(componentTypeDef);
                        }
                        else
                        {
                            retInstance = (T)Activator.CreateInstance(componentTypeDef, new object[] { ctorParam });
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return retInstance;
        }

        #endregion
    }
}
