using System.Collections.Generic;
using LormeNix.FabricatedItems;

namespace LormeNix.TrussBase
{
	/// <summary>
	/// The pieces of a truss.
	/// </summary>
	public interface ITrussPieces
	{
		/// <summary>
		/// The truss's members.
		/// </summary>
		IMemberPieces Members { get; }
	}

	/// <summary>
	/// The members of a truss.
	/// </summary>
	public interface IMemberPieces
	{
		/// <summary>
		/// Every member of the truss.
		/// </summary>
		IEnumerable<ITrussMember> AllPieces();
	}
}
