namespace Daldaren.Serialization
{
    using System;
    using LormeNix.Common.BusinessEntities.Formulas;
    using Daldaren.Obsolete;
    using System.Collections.Specialized;
    using System.Runtime.Serialization;

    /// <summary>
    /// When given a type name with an unknown assembly name, such as those from serialized data, try to find the type
    /// amongst the known Daldaren assemblies.  Even if the original assembly is unknown, very often the type is uniquely
    /// defined and known, otherwise serialized data will often fail.  The implicit substitution option will change unknown
    /// types into proxy types, so that data can be loaded from an unknown type without failure.  Disabling implicit substitution
    /// is only recommended when attempting to do things like dump data into, for instance, a viewer.
    /// </summary>
    public sealed class UnknownAssemblyBinder : SerializationBinder
    {
        static string[] AssembliesToCheck = new string[] { "Shared", "Utilities", "ServiceManager", "ServiceInterfaces" };
        static Type baseType = Type.GetType("Daldaren.ServiceInterfaces.UnknownEntityProxy, ServiceInterfaces", false);
        static Type propsBaseType = Type.GetType("Daldaren.ServiceInterfaces.UnknownPropertiesProxy, ServiceInterfaces", false);

        static FormulaEngineSerializationBinder formulaEngineSerializationBinder = new FormulaEngineSerializationBinder();

        static StringCollection obsoleteTypes;

        public UnknownAssemblyBinder()
            : this(true)
        { }

        bool useImplicitSubstitutions = true;

        public UnknownAssemblyBinder(bool allowImplicitSubstitutions)
        {
            useImplicitSubstitutions = allowImplicitSubstitutions;

            if (obsoleteTypes == null)
            {
                obsoleteTypes = new StringCollection();

                obsoleteTypes.AddRange(new string[]
                {
                    "Daldaren.Entity.OriginPoint",
                    "Daldaren.Entity.CantileverReinforcement",
                    "Daldaren.Entity.CantileverEnd",
                    "Daldaren.Entity.FloorTrussMemberEntity",
                    "Daldaren.Entity.FloorGableMemberEntity",
                    "Daldaren.Entity.FloorTrussMemberType",
                    "Daldaren.Entity.TrussConnectionObject",
                    "Daldaren.Entity.FloorTrussConnection",
                });
            }
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type deserializationType = formulaEngineSerializationBinder.BindToType(assemblyName, typeName);

            // failed loading the exact given type
            if (deserializationType == null)
            {
                deserializationType = LoadType(assemblyName, typeName);
            }

            // the given assembly/type combination might not exist anymore, or the type may be unknown
            if (deserializationType == null && UpdateTypeName(ref assemblyName, ref typeName))
            {
                deserializationType = LoadType(assemblyName, typeName);
            }

            // third, check all known assemblies for the given type name.  Could wind up taking a while
            if (deserializationType == null)
            {
                foreach (string assembly in UnknownAssemblyBinder.AssembliesToCheck)
                {
                    deserializationType = LoadType(assembly, typeName);
                    if (deserializationType != null)
                    {
                        break;
                    }
                }
            }

            // replace unknown types with simple proxy types that can deserialize 
            if (useImplicitSubstitutions && deserializationType == null)
            {
                if (typeName.Contains("Properties") || typeName.Contains("Settings"))
                {
                    deserializationType = UnknownAssemblyBinder.propsBaseType;
                }
                else
                {
                    deserializationType = UnknownAssemblyBinder.baseType;
                }
            }

            return deserializationType;
        }

        private bool UpdateGenerics(ref string assemblyName, ref string typeName)
        {
            if (typeName.StartsWith("System.Collections.Generic.Dictionary")
                || typeName.StartsWith("System.Collections.Generic.KeyValuePair")
                || typeName.StartsWith("System.Collections.Generic.List"))
            {
                string[] bracketSplit = typeName.Split(new char[] { '[', ']' });
                string finalTypeFormatString = string.Empty;
                System.Collections.Generic.List<string> subtypes = new System.Collections.Generic.List<string>();
                string typeStringFormat = "{0}, {1}";

                foreach (string s in bracketSplit)
                {
                    if (string.IsNullOrEmpty(s) || s == ",") continue;

                    if (s.StartsWith("System.Collections.Generic.Dictionary")
                        || s.StartsWith("System.Collections.Generic.KeyValuePair"))
                    {
                        finalTypeFormatString = s + "[[{0}],[{1}]]";
                    }
                    else
                    {
                        if (s.StartsWith("System.Collections.Generic.List"))
                        {
                            finalTypeFormatString = s + "[[{0}]]";
                        }

                        string subTypeName;
                        string subAssemblyName;
                        if (GetTypeAndAssembly(s, out subTypeName, out subAssemblyName))
                        {
                            if (LoadType(subAssemblyName, subTypeName) == null)
                            {
                                UpdateTypeName(ref subAssemblyName, ref subTypeName);
                            }

                            subtypes.Add(string.Format(typeStringFormat, subTypeName, subAssemblyName));
                        }
                    }
                }

                if (subtypes.Count == 2)
                {
                    typeName = string.Format(finalTypeFormatString, subtypes[0], subtypes[1]);
                    return true;
                }

                if (subtypes.Count == 1)
                {
                    typeName = string.Format(finalTypeFormatString, subtypes[0]);
                    return true;
                }
            }
            return false;
        }

        private bool GetTypeAndAssembly(string typeString, out string typeName, out string assemblyName)
        {
            typeName = string.Empty;
            assemblyName = string.Empty;
            if (typeString.Contains(","))
            {
                string[] parts = typeString.Split(',');
                if (parts.Length >= 2)
                {
                    typeName = parts[0];
                    assemblyName = parts[1];
                    return true;
                }
            }
            return false;
        }

        private bool UpdateTypeName(ref string assemblyName, ref string typeName)
        {
            string justAssembly = assemblyName.Split(',')[0];

            AllSubstitutions substitution = (AllSubstitutions)TypeAssemblyAllSubstitutions.TypeAndNamespace[typeName + justAssembly];

            if (substitution != null)
            {
                assemblyName = string.IsNullOrWhiteSpace(substitution.NewAssemblyName) ? assemblyName : substitution.NewAssemblyName;
                typeName = string.IsNullOrWhiteSpace(substitution.NewTypeName) ? typeName : substitution.NewTypeName;

                return true;
            }

            string assemblyNameNew = (string)TypeAssemblyNameSubstitutions.TypeNames[typeName];
            string typeNameNew = (string)TypeNameSubstitutions.TypeNames[typeName];
            if (assemblyNameNew != null || typeNameNew != null)
            {
                assemblyName = assemblyNameNew ?? assemblyName;
                typeName = typeNameNew ?? typeName;
                return true;
            }

            #region Special cases

            // als consolidation migration -- move the Member.MemberType into Shared
            if (typeName.Contains("Daldaren.Member.MemberType, Member"))
            {
                typeName = typeName.Replace("Daldaren.Member.MemberType, Member", "Daldaren.Member.MemberType, Shared");
                return true;
            }

            // migration consolidation -- move server interfaces Direction into the LormeNix namespace
            if (typeName.Contains("Daldaren.ServiceInterfaces.Direction, ServiceInterfaces"))
            {
                typeName = typeName.Replace("Daldaren.ServiceInterfaces.Direction, ServiceInterfaces", "LormeNix.DisplayProperties.Direction, LormeNix.DisplayProperties");
                return true;
            }

            // migration consolidation -- move utilities MultiMap into the LormeNix namespace
            if (typeName.StartsWith("Daldaren.Utilities.MultiMap"))
            {
                typeName = typeName.Replace("Daldaren.Utilities.MultiMap", "LormeNix.Foundation.Utilities.Collections.MultiMap");
                assemblyName = "LormeNix.Foundation.Utilities";
                return true;
            }

            // saves in between migration of MultiMap to LormeNix.Foundation.Utilities    -- this will handle the namespace
            if (typeName.StartsWith("LormeNix.Infrastructure.Utilities.MultiMap"))
            {
                typeName = typeName.Replace("LormeNix.Infrastructure.Utilities.MultiMap", "LormeNix.Foundation.Utilities.Collections.MultiMap");
                assemblyName = "LormeNix.Foundation.Utilities";
                return true;
            }

            // saves in between migration of NumericalPrecision to LormeNix.Foundation.Utilities    -- this will handle the namespace
            if (typeName.StartsWith("LormeNix.Infrastructure.NumericalPrecision"))
            {
                typeName = typeName.Replace("LormeNix.Infrastructure.NumericalPrecision", "LormeNix.Foundation.Utilities.Numeric.NumericalPrecision");
                assemblyName = "LormeNix.Foundation.Utilities";
                return true;
            }

            // saves in between migration of DirectionDictionary to LormeNix.DisplayProperties    -- this will handle the namespace
            if (typeName.StartsWith("Daldaren.ServiceInterfaces.DirectionDictionary"))
            {
                typeName = typeName.Replace("Daldaren.ServiceInterfaces.DirectionDictionary", "LormeNix.DisplayProperties.DirectionDictionary");
                assemblyName = "LormeNix.DisplayProperties";
                return true;
            }
            #endregion Special cases

            // generic updates, if things failed
            if (UpdateGenerics(ref assemblyName, ref typeName)) return true;

            return false;
        }

        private Type LoadType(string assemblyName, string typeName)
        {
            Type desType = null;

            try
            {
                // theoretically, version is not an issue, since the namespace and everything else stays completely backwards compatible.
                // If versions DO become a problem in the future, we can come back and add some more substitution code here.
                desType = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName), false);
            }
            catch (System.IO.FileLoadException)
            { }
            catch (BadImageFormatException)
            { }

            return desType;
        }

        internal static bool IsDeserializationOnlyProxyType(Type type)
        {
            return type == UnknownAssemblyBinder.baseType
                || type == typeof(ObsoleteObject)
                || type == typeof(ObsoleteEnum);
        }
    }
}
