/*
 * Declares one read-write Boolean Unique flag for implementers to expose.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace LormeNix.DisplayProperties.Interfaces
{
	public interface ILinkedJobDisplayProperties
	{
		Boolean Unique { get; set; }
	}
}
