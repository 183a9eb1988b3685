using System;
using System.Collections.Generic;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A fabricated item of a model (a truss, wall or part), its entity type, sub-items and pieces.
	/// </summary>
	public interface IEntityItem
	{
		Guid ID { get; }

		string Name { get; }

		Guid EntityTypeId { get; }

		IList<IEntityItem> Parts { get; }

		IEnumerable<IPiece> GetPieces();

		IEnumerable<IPiece> GetAllPieces();
	}
}
