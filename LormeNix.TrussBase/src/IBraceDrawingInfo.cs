namespace LormeNix.TrussBase
{
	/// <summary>
	/// How a braced member of a truss is drawn, as a truss helper gives it.
	/// </summary>
	public interface IBraceDrawingInfo
	{
		LormeNix.Geometry.Polygon2D DrawingPolygon { get; }
	}
}
