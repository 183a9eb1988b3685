/*
 * Redirects type names found in serialized data to types that were renamed or moved to other
 * assemblies, and maps the names of removed enums to the DeletedEnums type. It is a lazily created
 * singleton. The constructor fills the rename table, keyed by old full name and holding the new
 * name and assembly, and also fills the deleted-enum list. BindToType caches every name it
 * resolves, so the search for each such name runs once.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.TrussDesignEngine.TrussSerialization
{
    public class TrussSerializationBinder : SerializationBinder
    {
        private TrussSerializationBinder()
        {
            _oldNameMapping.Add("LormeNix.Defaults.DetailedHeelType", new[] { "LormeNix.Defaults.DetailedHeelType", "LormeNix.Defaults.Objects" });
            _oldNameMapping.Add("LormeNix.Utilities.Trusses.CustomDetailInformation", new[] { "LormeNix.Truss.CustomDetailInformation", "LormeNix.Objects.Truss" });
            _oldNameMapping.Add("LormeNix.ConnectionDesign.Objects.ConnectedElementType", new[] { "LormeNix.ConnectionDesign.Objects.ConnectedElementArrangement", "LormeNix.ConnectionDesign.Objects" });
            _oldNameMapping.Add("LormeNix.BuildingCode.NorthAmerica.BearingMaterialChoiceTypeEnum", new[] { "LormeNix.Bearings.BearingMaterialChoiceTypeEnum", "LormeNix.Bearings.Interfaces" });
            _oldNameMapping.Add("LormeNix.Engineering.DisplayProperties.ConnectorOptionsCollection", new[] { "LormeNix.Defaults.ConnectorOptionsCollection", "LormeNix.Objects.Defaults" });

            _deletedEnumNames.Add("LormeNix.ModeledTruss.LouverBlockLocation");
        }

        //HANDLE SPECIAL CASE for name changes and classes that moved to another location/dll
        private static List<string> _deletedEnumNames = new List<string>();
        /// <summary>
        /// In each value array, index 0 is the new full type name and index 1 is the assembly name.
        /// </summary>
        private Dictionary<string, string[]> _oldNameMapping = new Dictionary<string, string[]>();
        private Type _deletedEnum = DeletedEnum.DeletedEnums.GetType();
        /// <summary>
        /// Cache from the serialized type name to the resolved type; names that matched nothing are
        /// not stored.
        /// </summary>
        private Dictionary<string, Type> _typeMapping = new Dictionary<string, Type>();

        private static SerializationBinder instance;

        public static SerializationBinder Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TrussSerializationBinder();
                }
                return instance;
            }
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = null;
            if(!_typeMapping.TryGetValue(typeName, out type))
            {
                foreach (var kvp in _oldNameMapping)
                {
                    // This is a substring match, so an old name also matches inside a longer name.
                    // Example: LormeNix.Utilities.Trusses.CustomDetailInformation becomes
                    // LormeNix.Truss.CustomDetailInformation and is looked up as
                    // "LormeNix.Truss.CustomDetailInformation, LormeNix.Objects.Truss".
                    if (typeName.Contains(kvp.Key))
                    {
                        var newTypeName = typeName.Replace(kvp.Key, kvp.Value[0]);
                        var newAssemblyName = kvp.Value[1];
                        type = Type.GetType(string.Format("{0}, {1}", newTypeName, newAssemblyName));
                        // A mapped name that cannot be loaded stops deserialization instead of
                        // falling back to the old name.
                        if (type == null)
                        {
                            throw new Exception("Unable to serialized object map to new type");
                        }
                        _typeMapping.Add(typeName, type);
                        break;
                    }
                }

                foreach (var keyName in _deletedEnumNames)
                {
                    if (typeName.Contains(keyName))
                    {
                        _typeMapping.Add(typeName, _deletedEnum);
                        type = _deletedEnum;
                        break;
                    }
                }
            }
            // Null for a name that matched nothing, which leaves resolution to the formatter's
            // default binding.
            return type;
        }
    }
}
