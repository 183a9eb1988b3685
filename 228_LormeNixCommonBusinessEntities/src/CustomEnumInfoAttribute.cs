using System;

namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// Attribute used to indicate custom enum information.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CustomEnumInfoAttribute : Attribute
    {
        /// <summary>
        /// Fields without this attribute have no sort index; a field that has the attribute but
        /// does not set SortIndex gets 0.
        /// </summary>
        private int _sortIndex = 0;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CustomEnumInfoAttribute()
        {
        }

        /// <summary>
        /// Holds the sorting index found for the field with this attribute.
        /// </summary>
        public int SortIndex
        {
            get { return _sortIndex; }
            set { _sortIndex = value; }
        }
    }
}
