using System.Drawing;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the prototype for property data that must support dynamic image painting.
	/// Such image painting requests are driven exclusively through Paint events raised
	/// by the IDisplayProperty instance.
	/// </summary>
	public interface IDisplayPropertiesVisual : IDisplayProperties
	{
		/// <summary>
		/// Indicates whether the item supports painting a dynamic image.
		/// </summary>
		bool HasDynamicImage { get; }

		/// <summary>
		/// Indicates whether the item should always require paint requests
		/// when being queried.
		/// </summary>
		/// <remarks>
		/// This method is generally meant less for simple objects that would
		/// normally paint once and reuse the paint result, and rather strictly
		/// for complex objects that have no intermediate representation value.
		/// </remarks>
		bool AlwaysUpdateImage { get; }

		/// <summary>
		/// Returns the size required to paint the bounds of the dynamic image.
		/// </summary>
		Size ImageSize { get; }

		/// <summary>
		/// Returns the primitive drawing buffer for the object instance.
		/// </summary>
		/// <returns></returns>
		IDrawingPrimitive GetDrawingBuffer();

		/// <summary>
		/// Gets a call back to update the image associated with a property item.
		/// </summary>
		UpdateImageDelegate UpdateImage { get; set; }
	}
}
