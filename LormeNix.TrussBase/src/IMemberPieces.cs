using System.Collections.Generic;
using LormeNix.FabricatedItems;

namespace LormeNix.TrussBase
{
	/// <summary>
	/// The members of a truss.
	/// </summary>
	public interface IMemberPieces
	{
		/// <summary>
		/// Gets each member that is a piece of the truss.
		/// </summary>
		IEnumerable<ITrussMember> AllPieces();
	}
}
