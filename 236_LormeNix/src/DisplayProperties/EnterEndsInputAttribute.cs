using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Marks a property whose input is ended by pressing Enter.
    /// </summary>
    public class EnterEndsInputAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EnterEndsInputAttribute()
        {
        }
    }
}
