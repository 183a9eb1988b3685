using LormeNix.Geometry;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A line of a member: its outline or one of its cut lines.
	/// </summary>
	public interface IMLine
	{
		Line Line { get; }

		ITrussMember Member { get; }

		// Read by the truss helpers (part 299): which line of the member this is.
		LineLocn Where { get; }
	}
}
