using System;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Marks a UserControl that preserves the DataContext
    /// when it is displayed in a dialog window.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PreserveDataContextAttribute : Attribute
    {
        /// <summary>
        /// Marker only, it carries no data; presence on the class is what counts.
        /// </summary>
        public PreserveDataContextAttribute()
        {
        }
    }
}
