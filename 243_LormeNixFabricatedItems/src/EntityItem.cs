using System;
using System.Collections.Generic;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// Base of the fabricated items; each kind of item says which pieces it holds.
	/// </summary>
	[Serializable]
	public abstract class EntityItem : IEntityItem
	{
		public Guid ID { get; set; }

		public string Name { get; set; }

		public Guid EntityTypeId { get; set; }

		public IList<IEntityItem> Parts { get; set; }

		public abstract IEnumerable<IPiece> GetPieces();

		public abstract IEnumerable<IPiece> GetAllPieces();
	}
}
