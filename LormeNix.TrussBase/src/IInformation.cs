namespace LormeNix.TrussBase
{
	/// <summary>
	/// The information of a truss (part 168's truss information), as a truss helper gives it.
	/// </summary>
	public interface IInformation
	{
		/// <summary>
		/// Where the truss is set on the jig (part 202's roof truss reads it).
		/// </summary>
		LormeNix.Geometry.Point2D JiggingOrigin { get; }
	}
}
