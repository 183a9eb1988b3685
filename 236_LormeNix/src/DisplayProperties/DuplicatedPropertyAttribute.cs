using System;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Used by the Display Manager to define a subset of duplicated properties.  DisplayProperty containers
    /// will have several properties with the same tag, these attributes will help the display manager
    /// group them together for display purposes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DuplicatedPropertyAttribute : Attribute
    {
        /// <summary>
        /// Tag name that originally needed to be from the attribute names in the class
        /// this still is the default, but with override you can allow for multiple properties
        /// to tagged as the same group.
        /// </summary>
        public string PropertyGroupName { get; }

        /// <summary>
        /// the 1 levle subcategory that will be added
        /// </summary>
        public string Category { get; }

        /// <summary>
        /// what to use for the category sort hint if the category is something new
        /// </summary>
        public string CategorySortHint { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="groupNameStringID"></param>
        /// <param name="categoryStringID"></param>
        /// <param name="sort"></param>
        public DuplicatedPropertyAttribute(object groupNameStringID, object categoryStringID, ushort sort = UInt16.MaxValue)
        {
            // An enum ID is turned into localized text at construction; any other value uses its
            // ToString, and null becomes an empty string.
            PropertyGroupName = groupNameStringID is Enum enumGroupNameStrings
                ? Strings.Text(enumGroupNameStrings)
                : groupNameStringID?.ToString() ?? string.Empty;
            Category = categoryStringID is Enum enumCategoryNameStrings
                ? Strings.Text(enumCategoryNameStrings)
                : categoryStringID?.ToString() ?? string.Empty;
            // The default sort of UInt16.MaxValue gives "65535", which places a new category last.
            CategorySortHint = sort.ToString();
        }

        /// <summary>
        /// Here the text is stored as given, without localization, and the sort string is left
        /// empty by default.
        /// </summary>
        public DuplicatedPropertyAttribute(string groupName, string category = "", string sort = "")
        {
            PropertyGroupName = groupName;
            Category = category;
            CategorySortHint = sort;
        }

        /// <summary>
        /// Bar the reflection matching methods use the type of this attribute to reflect the properties
        /// it needs.  so via typemode (standard match) the group name will not be consdiered.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Match(object obj)
        {
            var attr = obj as DuplicatedPropertyAttribute;

            // Match compares group names, so reflection lookups that use Match separate attributes
            // by group; a null group name from the string constructor throws here.
            return (attr != null) && (attr.PropertyGroupName.Equals(PropertyGroupName, StringComparison.InvariantCulture));
        }
    }
}
