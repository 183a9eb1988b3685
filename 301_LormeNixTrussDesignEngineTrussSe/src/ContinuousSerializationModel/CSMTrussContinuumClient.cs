/*
 * Wraps a client type that is loaded by reflection at runtime from a DLL beside the executing
 * assembly, so there is no compile-time reference to it. The constructor loads the assembly, finds
 * the type and creates one instance. Each public method then looks up a generic method by name,
 * closes it over TrussList, and invokes it on that instance with the data and two version strings.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;

namespace LormeNix.TrussDesignEngine.TrussSerialization.ContinuousSerializationModel
{
    internal sealed class CSMTrussContinuumClient
    {
        const string _continuumClientTypeString = "LormeNix.Common.WebAPIAccess.Continuum.ContinuumClient";

        object _continuumClientInstance = null;
        Type _continuumClientType = null;

        public CSMTrussContinuumClient()
        {
            // The DLL path comes from the executing assembly's directory, not the current working
            // directory.
            Assembly assy = Assembly.LoadFile(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LormeNix.WebAPIAccess.dll"));

            _continuumClientType = assy.GetType(_continuumClientTypeString);

            // This takes the first public one-parameter constructor, and First throws if none
            // exists.
            ConstructorInfo ctor = _continuumClientType
                .GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .First(p => p.GetParameters().Length == 1);

            // The single argument is the parameter's declared default, or DBNull.Value if it has
            // none.
            object[] parameters = ctor.GetParameters().Select(p => p.DefaultValue).ToArray();

            _continuumClientInstance = ctor.Invoke(parameters);
        }

        public Serialization.Truss.TrussList DeserializeCompatibilityData(string serializedData, string dataVersion, string targetVersion)
        {
            // The lookup runs on every call, and GetMethod throws if several public overloads
            // share this name.
            MethodInfo method = _continuumClientType.GetMethod("DeserializeCompatibilityData", BindingFlags.Public | BindingFlags.Instance).MakeGenericMethod(new Type[] { typeof(Serialization.Truss.TrussList) });

            object[] parameters = new object[] { serializedData, dataVersion, targetVersion };

            // Exceptions thrown by the target arrive wrapped in TargetInvocationException, and the
            // as cast yields null for a non-TrussList result.
            return method.Invoke(_continuumClientInstance, parameters) as Serialization.Truss.TrussList;
        }

        public string SerializeCompatibilityData(Serialization.Truss.TrussList data, string dataVersion, string targetVersion)
        {
            MethodInfo method = _continuumClientType.GetMethod("SerializeCompatibilityData", BindingFlags.Public | BindingFlags.Instance).MakeGenericMethod(new Type[] { typeof(Serialization.Truss.TrussList) });

            object[] parameters = new object[] { data, dataVersion, targetVersion };

            return method.Invoke(_continuumClientInstance, parameters) as string;
        }
    }
}
