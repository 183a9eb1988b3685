using System;

namespace LormeNix.Materials.Helpers
{
    /// <summary>
    /// Marks a row property as a column of one grid: the grid group (category), the grid in that
    /// group (view, a value of the group's own enum) and the column position. A property carries
    /// one attribute per grid it shows in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public sealed class VisibilityTestAttribute : Attribute
    {
        public PropertyVisibilityCategory Category { get; }

        public Enum View { get; }

        public int Position { get; }

        public VisibilityTestAttribute(PropertyVisibilityCategory category, object view, int position)
        {
            Category = category;
            View = (Enum)view;
            Position = position;
        }

        /// <summary>
        /// Whether the column belongs to the given grid.
        /// </summary>
        public bool IsVisibleIn(PropertyVisibilityCategory category, Enum view)
        {
            return Category == category && Equals(View, view);
        }
    }
}
