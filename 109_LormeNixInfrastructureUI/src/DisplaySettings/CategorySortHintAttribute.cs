using System;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    /// Orders a property's category among the categories of the component: a lower hint puts the
    /// category first (see <see cref="PropertyDisplaySettingBase.Category"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CategorySortHintAttribute : Attribute
    {
        private readonly short _sortHint;

        public CategorySortHintAttribute(short sortHint)
        {
            _sortHint = sortHint;
        }

        public short SortHint
        {
            get { return _sortHint; }
        }

        /// <summary>
        /// The hint of a property without one: below any hint given, so that the largest hint of
        /// a set equals it only when no property of the set has a hint.
        /// </summary>
        public static short Default
        {
            get { return -1; }
        }
    }
}
