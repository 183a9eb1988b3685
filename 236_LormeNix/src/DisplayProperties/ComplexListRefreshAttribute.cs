using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// This allows the display property manager to know which properties need to be refreshed when a connection controller client is setting the connector 
    /// fabrication so the correct type, main and alt list items are displayed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public class ComplexListRefreshAttribute : Attribute
	{
        /// <summary>
        /// Constructor
        /// </summary>
        public ComplexListRefreshAttribute()
		{
		}
	}
}
