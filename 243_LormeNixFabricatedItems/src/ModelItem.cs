/*
 * Links a fabricated entity item to a list of model occurrences, each carrying a Guid and a
 * placement matrix, and reports the first occurrence's Guid as its own identity.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.FabricatedItems
{
	[Serializable]
	public class ModelItem : IModelItem
	{
		private List<ModelItemOccurence> _occurences = new List<ModelItemOccurence>();

		private EntityItem _fabricatedItem;

		public EntityItem FabricatedItem
		{
			get
			{
				return _fabricatedItem;
			}
			set
			{
				_fabricatedItem = value;
			}
		}

		public Guid ID
		{
			get
			{
				// With no occurrences the ID is Guid.Empty; otherwise list order decides, so the
				// occurrence at index 0 defines the item.
				if (_occurences.Count > 0)
				{
					return _occurences[0].ID;
				}
				return Guid.Empty;
			}
		}

		public ReadOnlyCollection<Guid> OccurrenceIDs
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		IEntityItem IModelItem.FabricatedItem
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		Guid IModelItem.ID
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		ReadOnlyCollection<Guid> IModelItem.OccurrenceIDs
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}
	}
}
