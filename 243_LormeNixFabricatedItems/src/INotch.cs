using LormeNix.Geometry;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A notch cut into a member, given by its outline.
	/// </summary>
	public interface INotch
	{
		Polygon2D Polygon { get; }
    NotchType Type { get; }
	}
}
