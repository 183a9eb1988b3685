using System;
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

		IPlatedConnections Plates { get; }

		IExternalConnections ExternalConnections { get; }

		/// <summary>
		/// The external connections of the truss in the given structure.
		/// </summary>
		IExternalConnections GetExternalConnections(Guid structureId);

		// Read by the truss library (part 095): the left top and bottom chord pitches in degrees.
		double LeftTopPitch { get; }

		double LeftBottomPitch { get; }

		/// <summary>
		/// The truss's ply-to-ply fastenings (top chords, bottom chords, webs); none for a truss
		/// without fastenings. The model import (part 182) and the model extractor (part 185) read them.
		/// </summary>
		IEnumerable<IPlyToPlyFastening> PlyToPlyFasteners { get; }

		/// <summary>
		/// The scabs that repair the truss's damaged members (part 300's pieces hold them; part 324's
		/// truss design manager makes their entities).
		/// </summary>
		IEnumerable<IRepairScab> RepairScabs { get; }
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

		ITrussMember GetMember(Guid guid);

		ITrussMember GetMember(string label);

		ITrussMember FirstMember { get; set; }

		ITrussMember FirstTrussMember { get; set; }

		ITrussMember LastMember { get; set; }
	}
}
