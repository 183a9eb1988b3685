using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Represents an item that can be cloned and updated with a representable, logical
	/// update value.
	/// </summary>
	public interface IExpandableDistance
	{
		/// <summary>
		/// Indicates how to copy the expandable distance item.
		/// </summary>
		/// <returns>An expandable distance item.</returns>
		IExpandableDistance Copy();

		/// <summary>
		/// Indicates how to copy the expandable distance item given the updated
		/// value to copy within.
		/// </summary>
		/// <param name="updatedValue">
		/// The value to perform a copy operation given the distance type.
		/// </param>
		/// <returns>An expandable distance item.</returns>
		IExpandableDistance Copy(Single updatedValue);

		/// <summary>
		/// Return the minimum value for this item.
		/// </summary>
		Single MinValue { get; }

		/// <summary>
		/// Returns the maximum value for this item.
		/// </summary>
		Single MaxValue { get; }
	}
}
