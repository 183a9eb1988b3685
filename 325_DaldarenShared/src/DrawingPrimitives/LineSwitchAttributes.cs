using System;
using Daldaren.Shared;

// What the entities' line enumerations say of each line's display switch (moved here from part 323:
// the mask registry, Types, reads them to make the views' visibility switches).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The views in which an entity or line is shown.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class ValidViewTypeAttribute : Attribute
    {
        public ValidViewTypeAttribute(ViewType viewType)
        {
            ViewType = viewType;
        }

        public ViewType ViewType { get; }
    }

    /// <summary>
    /// A line that has no display switch of its own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NoSwitchAttribute : Attribute
    {
    }

    /// <summary>
    /// A line that has no colour of its own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NoColorAttribute : Attribute
    {
    }

    /// <summary>
    /// A line whose display switch starts off.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SwitchOffByDefaultAttribute : Attribute
    {
    }

    /// <summary>
    /// The category and subcategory a line's display switch is listed under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SwitchCategoryAttribute : Attribute
    {
        public SwitchCategoryAttribute(SwitchCategory category, SwitchSubCategory subCategory)
        {
            Category = category;
            SubCategory = subCategory;
        }

        public SwitchCategory Category { get; }

        public SwitchSubCategory SubCategory { get; }
    }

    /// <summary>
    /// The lines that follow a line's display switch: lines of the same enumeration, or of another
    /// family's enumeration.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SlaveLineIDs : Attribute
    {
        public SlaveLineIDs(Type lineIdType, params string[] lineIds)
            : this(null, null, lineIdType, lineIds)
        {
        }

        public SlaveLineIDs(Type familyType, string family, Type lineIdType, params string[] lineIds)
        {
            FamilyType = familyType;
            Family = family;
            LineIDType = lineIdType;
            LineIDs = lineIds;
        }

        public Type FamilyType { get; }

        public string Family { get; }

        public Type LineIDType { get; }

        public string[] LineIDs { get; }
    }
}
