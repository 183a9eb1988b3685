using System.Collections.Generic;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A member of a truss (a bearing snaps to one): its part number, its lines and the cut lines
	/// at each end.
	/// </summary>
	public interface ITrussMember : IMember
	{
		int PartNumber { get; }

		IEnumerable<IMLine> MLine { get; }

		IEnumerable<IMLine> StartCutLines { get; }

		IEnumerable<IMLine> EndCutLines { get; }
	}
}
