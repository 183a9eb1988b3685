/*
 * Identifies a grouping by its set of ModelDataGroup values and an optional custom name, so that
 * keys built from the same values compare equal and hash alike. A key without a name is a core
 * group: its display name comes from its first group type, and the single-type constructor builds
 * one. Named keys are built from arrays that the constructor sorts and strips of duplicates.
 * Because of that, Equals can compare the arrays position by position. AutoExpandGroupRows is
 * carried along and copied, but it plays no part in equality or hashing.
 */
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;

namespace Daldaren.UI
{
    /// <summary>
    /// A comparable structure holding groups and potential child groups
    /// </summary>
    public class ModelDataGroupKey
    {
        private string groupName;
        private ModelDataGroup[] groupTypes;
        private bool autoExpandGroupRows;
        #region properties

        public string GroupName
        {
            // Core keys have no stored name, so the display name of their first group type is
            // shown instead.
            get { return IsCoreGroup ? CoreGroupType.GetDisplayName() : groupName; }
        }

        public ModelDataGroup[] GroupTypes => groupTypes;

        public int GroupCount => groupTypes.Length;

        public bool IsCustomGroup => groupName != null;

        public ModelDataGroup CoreGroupType => groupTypes[0];

        public bool IsCoreGroup => groupName == null;
        /// <summary>
        /// Specifies whether row indexes, when expanded by default, should also automatically contain their children indexes expanded,
        /// to the degree possible
        /// </summary>
        public bool AutoExpandGroupRows
        {
            get => autoExpandGroupRows;
            set => autoExpandGroupRows = value;
        }
        #endregion

        public bool ContainsGroupType(ModelDataGroup groupType) => groupTypes.Contains(groupType); 

        public ModelDataGroupKey(ModelDataGroup[] groupEnumTypes, string customName)
        {
            // A null or empty array is rejected so that CoreGroupType, which reads index 0, always
            // has an element.
            if (groupEnumTypes == null || groupEnumTypes.Length == 0)
                throw new System.ArgumentException("Must specify one or more ModelDataGroup enum values.", nameof(groupEnumTypes));
            // Sorting and removing duplicates lets equality ignore the order and repetition in the
            // caller's array; for example, {C, A, C} and {A, C} give the same key.
            groupTypes = GetDistinctGroupTypes(groupEnumTypes);
            groupName = customName;
            
        }
        public ModelDataGroupKey(ModelDataGroup coreGroupType)
        {
            groupTypes = new ModelDataGroup[] { coreGroupType };
            groupName = null;
        }

        public ModelDataGroupKey(Shared.DisplayProperties.SearchAndViewGroupDefinition groupDefinition)
            : this(groupDefinition.MultiGroups, groupDefinition.Name)
        {
            autoExpandGroupRows = groupDefinition.AutoExpandGroupRows;
        }

        /// <summary>
        /// Copy-constructor; does /NOT/ perform a 'deep copy'; nonetheless, no properties are currently capable
        /// of alteration after construction
        /// </summary>
        public ModelDataGroupKey(ModelDataGroupKey toCopy)
            : this(toCopy.groupTypes, toCopy.groupName)
        {
            autoExpandGroupRows = toCopy.autoExpandGroupRows;
        }

        /// <summary>
        /// Retrieves the unique group types contained within the incoming array. 
        /// </summary>
        private ModelDataGroup[] GetDistinctGroupTypes(ModelDataGroup[] multiGroupTypes)
        {
            // Works on a copy, so the caller's array is not reordered.
            List<ModelDataGroup> groups =  (new List<ModelDataGroup>(multiGroupTypes));
            groups.Sort();                        
            // Walks backward so that RemoveAt does not shift entries that are still to be checked.
            // For example, sorted [A, C, C] removes index 2 and becomes [A, C]; after sorting,
            // duplicates are always adjacent.
            for (int iRedundantGroup = groups.Count - 1; iRedundantGroup > 0; --iRedundantGroup) /* greater than zero; array should never be empty */
            {
                if (groups[iRedundantGroup] == groups[iRedundantGroup - 1]) 
                {
                    groups.RemoveAt(iRedundantGroup);                    
                }
            }

            return groups.ToArray();
        }

        /// <summary>
        /// Compares in order, which matches set equality only because both arrays were sorted and
        /// made distinct at construction.
        /// </summary>
        private bool GroupTypeArraysEqual(ModelDataGroup[] groups1, ModelDataGroup[] groups2)
        {
            bool equal = (groups1.Length == groups2.Length);
            if (equal)
            {
                for (int iGroup = 0; iGroup < groups1.Length; ++iGroup)
                {
                    equal = equal && (groups1[iGroup] == groups2[iGroup]);
                    if (!equal)
                    {
                        break;
                    }
                }
            }

            return equal;
        }

        public override bool Equals(object obj)
        {
            if (obj is ModelDataGroupKey)
            {
                var key = (ModelDataGroupKey)obj;
                // Two null names count as equal, so core keys match on their group types alone.
                return string.Equals(groupName, key.groupName) && GroupTypeArraysEqual(groupTypes, key.groupTypes);
            }

            // For an object of any other type this is reference equality, which is false.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Hashes only a part of what Equals compares, so keys that are equal always produce
            // the same hash.
            if (groupName == null)
            {
                return CoreGroupType.GetHashCode();
            }
            else
            {
                return groupName.GetHashCode();
            }
        }

        public override string ToString()
        {
            return string.Format("{0} - [{1}]", groupName == null ? "<Core>" : groupName, string.Join(", ", groupTypes));
        }
    }
}
