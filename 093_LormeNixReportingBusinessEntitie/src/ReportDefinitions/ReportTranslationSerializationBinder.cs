using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    /// <summary>
    /// Provides a specific seriailzation binder for mapping the serialized types to updated properties for 
    /// runtime assembly loading.
    /// </summary>
    public sealed class ReportTranslationSerializationBinder : SerializationBinder
    {
        private static TypeNameMap _typeNameMap;
        private static ReportTranslationSerializationBinder _instance;

        /// <summary>
        /// The map is filled once, before the first use of the type. It redirects the old
        /// TranslationDictionary type name to its new location.
        /// </summary>
        static ReportTranslationSerializationBinder()
        {
            _typeNameMap = new TypeNameMap();
            _typeNameMap.Add(
                "LormeNix.Reporting.BusinessEntities.ReportDefinitions.TranslationDictionary, LormeNix.Reporting.BusinessEntities",
                "LormeNix.Reporting.ReportEngine.Localization.TranslationDictionary, LormeNix.Reporting.ReportEngine");
        }

        private ReportTranslationSerializationBinder()
        {
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ReportTranslationSerializationBinder Instance
        {
            // Created on first access and reused afterwards; the constructor is private, so this
            // is the only way to obtain an instance.
            get
            {
                if (_instance == null)
                {
                    _instance = new ReportTranslationSerializationBinder();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Binds the name of the serialized object to a type.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <returns>An updated type to deserialize from.</returns>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // The lookup key has the form "TypeName, AssemblyName" and must match a map entry
            // exactly.
            string fullName = $"{typeName}, {assemblyName}";
            if (_typeNameMap.TryGetValue(fullName, out string typeToDeserialize))
            {
                // Type.GetType returns null if the mapped type cannot be loaded.
                return Type.GetType(typeToDeserialize);
            }

            // Returning null lets the formatter bind the type in its usual way, so only mapped
            // names are redirected.
            return null;
        }
    }
}
