using System;
using System.Collections.Generic;
using LormeNix.EntityTypes;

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

		/// <summary>
		/// The values the item's entity type results set.
		/// </summary>
		public EntityTypeResults EntityTypeResults { get; set; }

		/// <summary>
		/// A copy that shares the parts and results; a derived item clones what it holds.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// Takes the item's identity, parts and results from another item, sharing them.
		/// </summary>
		public void ShallowCopy(EntityItem from)
		{
			ID = from.ID;
			Name = from.Name;
			EntityTypeId = from.EntityTypeId;
			Parts = from.Parts;
			EntityTypeResults = from.EntityTypeResults;
		}

		public abstract IEnumerable<IPiece> GetPieces();

		public abstract IEnumerable<IPiece> GetAllPieces();
	}
}
