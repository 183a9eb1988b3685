/*
 * Discovers comparer and editor plugins by scanning assemblies that match a file-name pattern,
 * caches them in static lists on first access, and uses the comparers to choose an entity type for
 * a piece of data. IdentifyEntityType takes the entity types defined for the data's usage and
 * narrows them through each applicable comparer in sorted order. At each step it keeps a type only
 * when that type's setting for the property agrees with the comparison result, and it returns the
 * first type left. VerifyEntityTypeSupportPropertiesMatch instead checks one known entity type
 * against the support comparers. Both go through EvaluateProperty, which uses the caller's default
 * results when a comparer reports Unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EntityTypes.Utility;
using LormeNix.EntityTypes.Comparer;
using LormeNix.EntityTypes.Editors;
using LormeNix.Foundation.PluginsAPI;

namespace LormeNix.EntityTypes
{
    internal class EntityTypeHelper
    {
        #region Internal Properties
        /// <summary>
        /// Runs discovery on first access. The list comes back sorted by
        /// EntityTypeComparerSortingHelper, and that order is the order in which IdentifyEntityType
        /// narrows the candidates.
        /// </summary>
        internal static IEnumerable<IEntityTypePropertyComparer> EntityTypePropertyComparers
        {
            get
            {
                if (_entityTypePropertyComparers == null)
                    DiscoverAllEntityTypeComparers();

                return _entityTypePropertyComparers;
            }
        }

        /// <summary>
        /// Filled lazily like the property comparers. VerifyEntityTypeSupportPropertiesMatch
        /// iterates these with an IEntityTypePropertyComparer loop variable, so the foreach casts
        /// each element to that interface.
        /// </summary>
        internal static IEnumerable<IEntityTypeSupportPropertyComparer> EntityTypeSupportPropertyComparers
        {
            get
            {
                if (_entityTypeSupportPropertyComparers == null)
                    DiscoverAllEntityTypeSupportComparers();

                return _entityTypeSupportPropertyComparers;
            }
        }

        /// <summary>
        /// All four editor getters call the same discovery method, so the first read of any one of
        /// them fills all four lists. Each getter checks only its own field.
        /// </summary>
        internal static IEnumerable<IEntityTypeTypesSetupView> EntityTypeTypeEditors
        {
            get
            {
                if (_entityTypeTypeEditors == null)
                    DiscoverAllEntityTypeEditors();

                return _entityTypeTypeEditors;
            }
        }

        internal static IEnumerable<IEntityTypeMembersSetupView> EntityTypeMemberEditors
        {
            get
            {
                if (_entityTypeMemberEditors == null)
                    DiscoverAllEntityTypeEditors();

                return _entityTypeMemberEditors;
            }
        }

        internal static IEnumerable<IEntityTypeGroupsSetupView> EntityTypeGroupEditors
        {
            get
            {
                if (_entityTypeGroupEditors == null)
                    DiscoverAllEntityTypeEditors();

                return _entityTypeGroupEditors;
            }
        }

        internal static IEnumerable<IEntityTypeEditorSettingsSetupView> EntityTypeEditorSettingsEditors
        {
            get
            {
                if (_entityTypeEditorSettingsEditors == null)
                    DiscoverAllEntityTypeEditors();

                return _entityTypeEditorSettingsEditors;
            }
        }

        /// <summary>
        /// Built once from EntityTypePropertyComparers and keyed by each comparer's PropertyType.
        /// Dictionary.Add throws ArgumentException if two discovered comparers report the same
        /// PropertyType.
        /// </summary>
        private static Dictionary<EntityTypeProperty, IEntityTypePropertyComparer> EntityTypePropertyComparersLookup
        {
            get
            {
                if (_entityTypePropertyComparersLookup == null)
                {
                    _entityTypePropertyComparersLookup = new Dictionary<EntityTypeProperty, IEntityTypePropertyComparer>();

                    foreach (IEntityTypePropertyComparer comparer in EntityTypePropertyComparers)
                    {
                        _entityTypePropertyComparersLookup.Add(comparer.PropertyType, comparer);
                    }
                }

                return _entityTypePropertyComparersLookup;
            }
        }

        #endregion Internal Properties

        #region Comparer Fields
        /// <summary>
        /// File-name pattern passed to TypeSearcher by every comparer and editor discovery call.
        /// </summary>
        private static readonly List<string> _entityTypeAssembliesToSearch = new List<string>() { "LormeNix.EntityType*.dll" };
        /// <summary>
        /// Null means discovery has not run yet. After discovery the field holds a list, possibly
        /// empty, so an empty result is not searched for again.
        /// </summary>
        private static List<IEntityTypePropertyComparer> _entityTypePropertyComparers = null;
        private static Dictionary<EntityTypeProperty, IEntityTypePropertyComparer> _entityTypePropertyComparersLookup = null;
        private static List<IEntityTypeSupportPropertyComparer> _entityTypeSupportPropertyComparers = null;

        private static List<IEntityTypeTypesSetupView> _entityTypeTypeEditors = null;
        private static List<IEntityTypeMembersSetupView> _entityTypeMemberEditors = null;
        private static List<IEntityTypeGroupsSetupView> _entityTypeGroupEditors = null;
        private static List<IEntityTypeEditorSettingsSetupView> _entityTypeEditorSettingsEditors = null;
        #endregion Comparer Fields

        #region Internal Methods
        /// <summary>
        /// Throws ArgumentNullException when context or data is null, and returns null when there
        /// are no comparers, no defined types, or no type survives the filtering. defaultResults is
        /// only read. Example for one property: with types A set to Include, B to Exclude and C to
        /// Ignore, an Equal result keeps A and C, a NotEqual result keeps B and C, and an Unknown
        /// result with no default keeps only C. The survivors then go on to the next comparer.
        /// </summary>
        internal static EntityType IdentifyEntityType(Infrastructure.Entity.IDataContext context, IEntityTypeData data, ref EntityTypeResults defaultResults)
        {
            EntityType result = null;

            if (context == null)
                throw new ArgumentNullException("context", "The Data Context cannot be null.  Use DataContextBuilder.DefaultContext if the context is not known.");

            if (data == null)
                throw new ArgumentNullException("data", "The Entity Type Data cannot be null.");

            // Candidates are limited to the types defined for data.Usage. Comparers whose property
            // does not apply to that usage are skipped below and leave the candidate set
            // unchanged.
            EntityTypeCollection definedTypes = EntityTypeManager.GetInstance(context).GetDefinedEntityTypes(data.Usage);

            // if there no comparers or no entity types, get out of here
            if (!EntityTypePropertyComparers.Any() || !definedTypes.Any())
                return result;

            // evaluate each property check to see if we can whittle down what entity types could possibly be valid
            foreach (IEntityTypePropertyComparer comparer in EntityTypePropertyComparers)
            {
                // if the data does not support the comparison type, skip it
                if (!IsEntityTypePropertyValidForUsage(comparer.PropertyType, data.Usage))
                    continue;

                // evaluate the property
                ComparerResult status = EvaluateProperty(comparer, data, defaultResults, EntityTypeManager.GetInstance(context).GetEditorSettings());

                // make a new definedTypes for the next passs
                EntityTypeCollection temptypes = new EntityTypeCollection(definedTypes.Count);

                // check each entity type and see if its setting, and our evaluation, allow the entity type to be included
                foreach (EntityType type in definedTypes)
                {
                    // There is no default case, so a type whose setting is anything other than
                    // Ignore, Include or Exclude is dropped on this pass.
                    switch (type.GetEntityPropertySetting(comparer.PropertyType))
                    {
                        case PropertySetting.Ignore:
                            temptypes.Add(type);
                            break;
                        case PropertySetting.Include:
                            if (status == ComparerResult.Equal)
                                temptypes.Add(type);
                            break;
                        case PropertySetting.Exclude:
                            if (status == ComparerResult.NotEqual)
                                temptypes.Add(type);
                            break;
                    }
                }

                // swap collections for the next pass
                definedTypes = temptypes;
            }

            // take the first remaining entity type, if any
            if (definedTypes.Any())
                result = definedTypes[0];

            // When several types survive, the winner is the first one in the order the
            // defined-types collection held them.
            return result;
        }

        /// <summary>
        /// Returns false when no entity type has entityTypeId. Returns true when every applicable
        /// support comparer agrees with the type's setting, which includes the case where there are
        /// no support comparers at all. The null checks come before the lookup, so bad arguments
        /// throw rather than return false.
        /// </summary>
        internal static bool VerifyEntityTypeSupportPropertiesMatch(Infrastructure.Entity.IDataContext context, Guid entityTypeId, EntityTypeResults defaultResults, IEntityTypeData data)
        {
            if (context == null)
                throw new ArgumentNullException("context", "The Data Context cannot be null.  Use DataContextBuilder.DefaultContext if the context is not known.");

            if (data == null)
                throw new ArgumentNullException("data", "The Entity Type Data cannot be null.");

            EntityType rt = EntityTypeManager.GetInstance(context).GetEntityType(entityTypeId);
            if (rt == null)
                return false;

            foreach (IEntityTypePropertyComparer comparer in EntityTypeSupportPropertyComparers)
            {
                // if the data does not support the comparison type, skip it
                if (!IsEntityTypePropertyValidForUsage(comparer.PropertyType, data.Usage))
                    continue;

                // This setting is read from the stored entity type and not from the data; only the
                // comparison result depends on the data.
                PropertySetting member = rt.GetEntityPropertySetting(comparer.PropertyType);

                // quick exit - ignored property
                if (member == PropertySetting.Ignore)
                    continue;

                // An Unknown result with no usable default fails both the Include check and the
                // Exclude check below, so the method returns false.
                ComparerResult result = EvaluateProperty(comparer, data, defaultResults, EntityTypeManager.GetInstance(context).GetEditorSettings());

                // Any setting other than Include or Exclude does not fail the match.
                switch (member)
                {
                    case PropertySetting.Include:
                        if (result != ComparerResult.Equal)
                            return false;
                        break;
                    case PropertySetting.Exclude:
                        if (result != ComparerResult.NotEqual)
                            return false;
                        break;
                }
            }

            return true;
        }
        #endregion Internal Methods

        #region Member Methods
        /// <summary>
        /// Looks up the single comparer registered for propType and returns NotEqual when there is
        /// none. Unlike EvaluateProperty, it applies no default results, so an Unknown from the
        /// comparer is returned unchanged.
        /// </summary>
        internal static ComparerResult EvaluateEntityTypeProperty(EntityTypeProperty propType, IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            ComparerResult result = ComparerResult.NotEqual;
            IEntityTypePropertyComparer comparer = GetTrussTypePropertyComparer(propType);
            if (comparer != null)
                result = comparer.Compare(data, editorSettings);
            return result;
        }
        #endregion Member Methods

        #region EntityTypeProperty Helpers
        /// <summary>
        /// Usage validity is decided by EntityTypePropertyData; both matching methods use this to
        /// skip comparers.
        /// </summary>
        internal static bool IsEntityTypePropertyValidForUsage(EntityTypeProperty propType, EntityTypeUsageCategory usageToCheck)
        {
            return EntityTypePropertyData.IsValidEntityTypeProperty(propType, usageToCheck);
        }

        internal static bool IsEntityTypePropertyVisible(EntityTypeProperty propType)
        {
            return AttributeHelper.IsPropertyVisible(propType);
        }

        internal static string GetPropertyGroupName(EntityTypeProperty propType)
        {
            return AttributeHelper.GetPropertyGroupDisplayName(propType);
        }

        /// <summary>
        /// Walks every EntityTypeProperty value in enum order and keeps the first occurrence of
        /// each group display name. For example, properties in groups X, Y and X give [X, Y]. A new
        /// list is built on every call.
        /// </summary>
        internal static List<string> GetPropertyGroupNames()
        {
            List<string> names = new List<string>();

            foreach (EntityTypeProperty prop in Enum.GetValues(typeof(EntityTypeProperty)))
            {
                string group = GetPropertyGroupName(prop);
                if (!names.Contains(group))
                    names.Add(group);
            }

            return names;
        }
        #endregion EntityTypeProperty Helpers

        #region Comparer Helpers
        /// <summary>
        /// Searches recursively and passes IncludeNonPublic. Sorting here fixes the order in which
        /// IdentifyEntityType applies comparers, and a different order can pick a different first
        /// surviving type.
        /// </summary>
        private static void DiscoverAllEntityTypeComparers()
        {
            _entityTypePropertyComparers = new List<IEntityTypePropertyComparer>();
            _entityTypePropertyComparers.AddRange(TypeSearcher.GetInstancesFromRootFolder<IEntityTypePropertyComparer>(_entityTypeAssembliesToSearch, null, TypeSearchOptions.SearchRecursively | TypeSearchOptions.IncludeNonPublic));
            _entityTypePropertyComparers.Sort(new EntityTypeComparerSortingHelper());
        }

        private static void DiscoverAllEntityTypeSupportComparers()
        {
            _entityTypeSupportPropertyComparers = new List<IEntityTypeSupportPropertyComparer>();
            _entityTypeSupportPropertyComparers.AddRange(TypeSearcher.GetInstancesFromRootFolder<IEntityTypeSupportPropertyComparer>(_entityTypeAssembliesToSearch, null, TypeSearchOptions.SearchRecursively | TypeSearchOptions.IncludeNonPublic));
            _entityTypeSupportPropertyComparers.Sort(new EntityTypeComparerSortingHelper());
        }

        /// <summary>
        /// Returns null when no comparer handles propType; EvaluateEntityTypeProperty treats that
        /// as NotEqual.
        /// </summary>
        private static IEntityTypePropertyComparer GetTrussTypePropertyComparer(EntityTypeProperty propType)
        {
            return EntityTypePropertyComparersLookup.TryGetValue(propType, out IEntityTypePropertyComparer result) ? result : null;
        }
        #endregion Comparer Helpers

        #region Editor Helpers
        /// <summary>
        /// Unlike the comparer searches, these editor searches omit
        /// TypeSearchOptions.IncludeNonPublic.
        /// </summary>
        private static void DiscoverAllEntityTypeEditors()
        {
            _entityTypeTypeEditors = new List<IEntityTypeTypesSetupView>();
            _entityTypeTypeEditors.AddRange(TypeSearcher.GetInstancesFromRootFolder<IEntityTypeTypesSetupView>(_entityTypeAssembliesToSearch, null, TypeSearchOptions.SearchRecursively));

            _entityTypeMemberEditors = new List<IEntityTypeMembersSetupView>();
            _entityTypeMemberEditors.AddRange(TypeSearcher.GetInstancesFromRootFolder<IEntityTypeMembersSetupView>(_entityTypeAssembliesToSearch, null, TypeSearchOptions.SearchRecursively));

            _entityTypeGroupEditors = new List<IEntityTypeGroupsSetupView>();
            _entityTypeGroupEditors.AddRange(TypeSearcher.GetInstancesFromRootFolder<IEntityTypeGroupsSetupView>(_entityTypeAssembliesToSearch, null, TypeSearchOptions.SearchRecursively));

            _entityTypeEditorSettingsEditors = new List<IEntityTypeEditorSettingsSetupView>();
            _entityTypeEditorSettingsEditors.AddRange(TypeSearcher.GetInstancesFromRootFolder<IEntityTypeEditorSettingsSetupView>(_entityTypeAssembliesToSearch, null, TypeSearchOptions.SearchRecursively));
        }
        #endregion Editor Helpers

        #region Static Methods
        /// <summary>
        /// Asks the comparer first and uses the default only when the comparer returns Unknown.
        /// Example: the comparer reports Unknown and defaultResults holds (int)ComparerResult.Equal
        /// for that property, so the method returns Equal. If the stored int matches neither Equal
        /// nor NotEqual, or there is no entry, the result stays Unknown.
        /// </summary>
        private static ComparerResult EvaluateProperty(IEntityTypePropertyComparer comparer, IEntityTypeData data, EntityTypeResults defaultResults, EntityTypeEditorSettings editorSettings)
        {
            // do the property compare
            ComparerResult status = comparer.Compare(data, editorSettings);

            // if the results are unknown, check the default results results to see if we have a default
            if (status == ComparerResult.Unknown)
            {
                // The default is looked up by the comparer's property and arrives as an int, so it
                // is matched against the enum's numeric values.
                if (defaultResults.GetValue(comparer.PropertyType, out int results))
                {
                    switch (results)
                    {
                        case (int)ComparerResult.NotEqual:
                            status = ComparerResult.NotEqual;
                            break;
                        case (int)ComparerResult.Equal:
                            status = ComparerResult.Equal;
                            break;
                    }
                }
            }

            return status;
        }
        #endregion Static Methods
    }
}
