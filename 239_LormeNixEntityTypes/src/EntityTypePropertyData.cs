/*
 * Sorts every value of EntityTypeProperty and EntityTypeUsageCategory into a current or an
 * obsolete list, depending on whether the value's enum field carries ObsoleteAttribute. It also
 * maps each current category to the current properties whose PropertyUsageCategoryAttribute
 * entries name that category. The static constructor builds all of this once by reflection, and
 * the public checks and lookups afterwards only read these cached collections. Two switch-based
 * helpers separately sort EntityTypeMember values into top chord and bottom chord kinds.
 */
using LormeNix.Foundation.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace LormeNix.EntityTypes
{
    public static class EntityTypePropertyData
    {
        private static Collection<EntityTypeProperty> _currentEntityTypeProperties;
        private static Collection<EntityTypeProperty> _obsoleteEntityTypeProperties;

        private static Collection<EntityTypeUsageCategory> _currentEntityTypeUsageCategories;
        private static Collection<EntityTypeUsageCategory> _obsoleteEntityTypeUsageCategories;

        /// <summary>
        /// Only current categories are keys, and each set holds only current properties; an
        /// obsolete category has no entry, which the lookups below read as having no properties.
        /// </summary>
        private static Dictionary<EntityTypeUsageCategory, HashSet<EntityTypeProperty>> _currentEntityTypePropertySets;

        public static IEnumerable<EntityTypeProperty> CurrentEntityTypeProperties
        {
            get
            {
                return _currentEntityTypeProperties;
            }
        }

        public static IEnumerable<EntityTypeProperty> ObsoleteEntityTypeProperties
        {
            get
            {
                return _obsoleteEntityTypeProperties;
            }
        }

        public static IEnumerable<EntityTypeUsageCategory> CurrentEntityTypeUsageCategories
        {
            get
            {
                return _currentEntityTypeUsageCategories;
            }
        }

        public static IEnumerable<EntityTypeUsageCategory> ObsoleteEntityTypeUsageCategories
        {
            get
            {
                return _obsoleteEntityTypeUsageCategories;
            }
        }

        /// <summary>
        /// The property lists must be filled before the category loop, because that loop reads
        /// CurrentEntityTypeProperties to build each category's set.
        /// </summary>
        static EntityTypePropertyData()
        {
            _obsoleteEntityTypeProperties = new Collection<EntityTypeProperty>();
            _currentEntityTypeProperties = new Collection<EntityTypeProperty>();

            foreach (var item in Enum.GetValues(typeof(EntityTypeProperty)))
            {
                if (ContainsCustomAttributeObsolete(item))
                {
                    _obsoleteEntityTypeProperties.Add((EntityTypeProperty)item);
                }
                else
                {
                    _currentEntityTypeProperties.Add((EntityTypeProperty)item);
                }
            }

            _obsoleteEntityTypeUsageCategories = new Collection<EntityTypeUsageCategory>();
            _currentEntityTypeUsageCategories = new Collection<EntityTypeUsageCategory>();
            _currentEntityTypePropertySets = new Dictionary<EntityTypeUsageCategory, HashSet<EntityTypeProperty>>();

            // Each category value must come up once here: Dictionary.Add throws on a repeated key,
            // and any throw in this constructor makes the type unusable afterwards.
            foreach (var item in Enum.GetValues(typeof(EntityTypeUsageCategory)))
            {
                if (ContainsCustomAttributeObsolete(item))
                {
                    _obsoleteEntityTypeUsageCategories.Add((EntityTypeUsageCategory)item);
                }
                else
                {
                    _currentEntityTypeUsageCategories.Add((EntityTypeUsageCategory)item);

                    // A current category that no property names still gets an entry, with an empty
                    // set.
                    HashSet<EntityTypeProperty> props = new HashSet<EntityTypeProperty>();

                    foreach (var prop in CurrentEntityTypeProperties)
                    {
                        if (IsEntityTypePropertyApplicable(prop, (EntityTypeUsageCategory)item))
                        {
                            props.Add(prop);
                        }
                    }

                    _currentEntityTypePropertySets.Add((EntityTypeUsageCategory)item, props);
                }
            }
        }

        /// <summary>
        /// A linear search over the current list; an undefined number cast to EntityTypeProperty is
        /// in neither list, so this and IsObsoleteEntityTypeProperty both return false for it.
        /// </summary>
        public static bool IsValidEntityTypeProperty(EntityTypeProperty prop)
        {
            return CurrentEntityTypeProperties.Contains(prop);
        }

        public static bool IsObsoleteEntityTypeProperty(EntityTypeProperty prop)
        {
            return ObsoleteEntityTypeProperties.Contains(prop);
        }

        /// <summary>
        /// False when the category is obsolete (it has no entry) or when the property's attributes
        /// don't name it; an obsolete property is in no set, so it is false for every category.
        /// </summary>
        public static bool IsValidEntityTypeProperty(EntityTypeProperty prop, EntityTypeUsageCategory cat)
        {
            HashSet<EntityTypeProperty> propSet;
            return _currentEntityTypePropertySets.TryGetValue(cat, out propSet) && propSet.Contains(prop);
        }

        /// <summary>
        /// AdditionalTopChordVertical counts as a top chord here, while kinds such as UpperChord,
        /// InteriorChord or CeilingChord fall in neither this check nor the bottom chord check.
        /// </summary>
        public static bool IsEntityTypeMemberTopChord(EntityTypeMember memberType)
        {
            switch (memberType)
            {
                case EntityTypeMember.TopChord:
                case EntityTypeMember.TailBearingTopChord:
                case EntityTypeMember.RakingTopChord:
                case EntityTypeMember.HorizontalTopChord:
                case EntityTypeMember.AdditionalTopChordVertical:
                case EntityTypeMember.AdditionalTopChord:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsEntityTypeMemberBottomChord(EntityTypeMember memberType)
        {
            switch (memberType)
            {
                case EntityTypeMember.BottomChord:
                case EntityTypeMember.TailBearingBottomChord:
                case EntityTypeMember.AdditionalBottomChord:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A current category gets its cached set, so repeated calls return the same instance; an
        /// obsolete or undefined category gets a new empty collection, never null.
        /// </summary>
        public static IEnumerable<EntityTypeProperty> GetCurrentEntityTypeProperties(EntityTypeUsageCategory cat)
        {
            HashSet<EntityTypeProperty> propSet;

            if (_currentEntityTypePropertySets.TryGetValue(cat, out propSet))
            {
                return propSet;
            }
            else
            {
                return new Collection<EntityTypeProperty>();
            }
        }

        public static bool IsValidEntityTypeUsageCategory(EntityTypeUsageCategory cat)
        {
            return CurrentEntityTypeUsageCategories.Contains(cat);
        }

        public static bool IsObsoleteEntityTypeUsageCategory(EntityTypeUsageCategory cat)
        {
            return ObsoleteEntityTypeUsageCategories.Contains(cat);
        }

        /// <summary>
        /// A property applies only if one of its PropertyUsageCategoryAttribute entries has this
        /// Usage; a property with no such attribute, or whose field isn't found, applies to no
        /// category.
        /// </summary>
        private static bool IsEntityTypePropertyApplicable(EntityTypeProperty prop, EntityTypeUsageCategory cat)
        {
            var attributes = GetCustomAttributes<PropertyUsageCategoryAttribute>(prop);

            return (attributes != null) && (attributes.FirstOrDefault(att => att.Usage == cat) != null);
        }

        /// <summary>
        /// Finds the enum field from the value's name as given by ToString, which matches for named
        /// values such as those Enum.GetValues yields; a null argument gives false.
        /// </summary>
        private static bool ContainsCustomAttributeObsolete(object obj)
        {
            return (obj != null && ReflectionHelper.HasCustomAttribute<ObsoleteAttribute>(obj.GetType().GetField(obj.ToString())));
        }

        /// <summary>
        /// Returns null rather than an empty sequence when the argument is null, when no field has
        /// the value's name or when no attribute list comes back, so callers must check for null as
        /// IsEntityTypePropertyApplicable does.
        /// </summary>
        private static IEnumerable<T> GetCustomAttributes<T>(object obj)
        {
            if (obj != null)
            {
                FieldInfo fieldInfo = obj.GetType().GetField(obj.ToString());

                if (fieldInfo != null)
                {
                    var attributes = ReflectionHelper.GetCustomAttributes(fieldInfo);
                    if (attributes != null)
                    {
                        return attributes.OfType<T>();
                    }
                }
            }

            return null;
        }

    }

}
