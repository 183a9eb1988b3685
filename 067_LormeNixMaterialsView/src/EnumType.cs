/*
 * Keeps a fixed registry of enum types that the UI can offer as lists of property values. Each
 * entry exposes a display name from resources, its System.Type and a lazily built, cached array of
 * EnumItem values. Find matches a type name against this registry. When nothing matches, it
 * returns a placeholder whose display text names the unknown type and whose value list is empty,
 * so callers never receive null. The hanger group entry drops items whose display text starts with
 * "Hanger Group".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.EntityTypes;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.View
{
    public abstract class EnumType
    {
        /// <summary>
        /// Fallback entry built by Find for unmatched names. Its Type is a private one-member enum,
        /// and its Values is always empty.
        /// </summary>
        private sealed class UnknownEnumType : EnumType
        {
            private enum UnknownEnum
            {
                None
            }

            private readonly string _displayString;

            public override Type Type
            {
                get { return typeof(UnknownEnum); }
            }

            public override string DisplayString
            {
                get { return _displayString; }
            }

            public override IEnumerable<IEnumType> Values
            {
                get { return Enumerable.Empty<IEnumType>(); }
            }

            public UnknownEnumType(string typeName)
            {
                // A null typeName yields just "Unknown enum ", since string concatenation treats
                // null as empty.
                _displayString = "Unknown enum " + typeName;
            }
        }

        /// <summary>
        /// Display name comes from the resource "LormeNixProperty_" plus the enum type name.
        /// </summary>
        private class EnumEntityType<TEntity> : EnumType
        {
            /// <summary>
            /// The resource lookup runs once per instance, when the static _list below constructs
            /// it. For example, DesignUsage reads "LormeNixProperty_DesignUsage".
            /// </summary>
            private readonly string _displayString = MaterialManagementUIHelpers.GetResourceString(string.Format("LormeNixProperty_{0}", typeof(TEntity).Name));

            private readonly Type _type = typeof(TEntity);

            /// <summary>
            /// Protected so a subclass can fill it with a filtered list. Null means the list has
            /// not been built yet.
            /// </summary>
            protected EnumItem<TEntity>[] _values;

            public override string DisplayString
            {
                get { return _displayString; }
            }

            public override Type Type
            {
                get { return _type; }
            }

            public override IEnumerable<IEnumType> Values
            {
                get
                {
                    // The first read builds and caches the array, and every later read returns
                    // that same array.
                    if (_values == null)
                    {
                        _values = EnumItem<TEntity>.BuildList().ToArray();
                    }

                    return _values;
                }
            }
        }

        private sealed class HangerGroupEnumType : EnumEntityType<HangerGroupEnum>
        {
            public override IEnumerable<IEnumType> Values
            {
                get
                {
                    if (_values == null)
                    {
                        // The filter tests resource display text, not enum names, with a
                        // case-insensitive invariant comparison, so the result depends on the
                        // resource strings.
                        _values = EnumItem<HangerGroupEnum>.BuildList().Where(v => !v.ItemDisplayString.StartsWith("Hanger Group", StringComparison.InvariantCultureIgnoreCase)).ToArray();
                    }
                    return _values;
                }
            }
        }

        /// <summary>
        /// This order is the order List exposes. Find returns the first entry whose Type.Name
        /// matches.
        /// </summary>
        private static readonly EnumType[] _list = new EnumType[]
                                                       {
                                                           new EnumEntityType<AngleAndStrapGroupEnum>(),
                                                           new EnumEntityType<ColumnCapAndBaseGroupEnum>(),
                                                           new EnumEntityType<ConcreteAndMasonryGroupEnum>(),
                                                           new EnumEntityType<DesignUsage>(),
                                                           new EnumEntityType<FastenerTypesEnum>(),
                                                           new EnumEntityType<GeneralHardwareTypeEnum>(),
                                                           new HangerGroupEnumType(),
                                                           new EnumEntityType<HoldownGroupEnum>(),
                                                           new EnumEntityType<PlateKindsEnum>(),
                                                           new EnumEntityType<SheetProductTypeEnum>(),
                                                           new EnumEntityType<SteelShapeEnum>(),
                                                           new EnumEntityType<TrussAndRafterTiedownGroupEnum>(),
                                                           new EnumEntityType<ReceptacleShapeEnum>()
                                                       };

        /// <summary>
        /// Enums used in the UI to show a list of values to the user.
        /// </summary>
        public static IEnumerable<EnumType> List
        {
            get { return _list; }
        }

        /// <summary>
        /// Find an enum by the type string used as a Model property.
        /// </summary>
        public static EnumType Find(string typeString)
        {
            // Matches on the simple type name, not the namespace-qualified name, and is
            // case-sensitive. Each miss allocates a new placeholder.
            return _list.FirstOrDefault(item => typeString == item.Type.Name) ??
                new UnknownEnumType(typeString);
        }

        public abstract string DisplayString { get; }

        public abstract Type Type { get; }

        public abstract IEnumerable<IEnumType> Values { get; }
    }
}
