/*
 * Holds a fixed set of inventory sort options keyed by Guid, plus a default option. Building from
 * an array drops repeated IDs, while building from a reader takes the stored array as written.
 * Both constructors then call Init to pick the default. Lookups by ID are linear scans. Write
 * emits a count followed by each option, which is the layout the reading constructor expects.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Collections;
using ISavable = Daldaren.Serialization.ISavable;
using ILoadable = Daldaren.Serialization.ILoadable;

namespace Daldaren.Materials
{
	[Serializable]
	public class SortOptions : IEnumerable<InventorySortOption>
	{
		private InventorySortOption _defaultSortOption;
		private InventorySortOption[] _sortOptionArray;
		public InventorySortOption DefaultSortOption
		{
			get
			{
				return _defaultSortOption;
			}
		}
		public int Count
		{
			get
			{
				return _sortOptionArray.Length;
			}
		}
		/// <summary>
		/// Keeps only the last occurrence of each ID, because an entry is skipped whenever a later
		/// entry shares its ID. Example: IDs A, B, A give [B, A], so B becomes the default rather
		/// than A.
		/// </summary>
		public SortOptions(InventorySortOption[] sortOptionArray)
		{
			List<InventorySortOption> list = new List<InventorySortOption>();
			int num = sortOptionArray.Length;
			for (int i = 0; i < num; i++)
			{
				bool flag = false;
				for (int j = i + 1; j < num; j++)
				{
					if (sortOptionArray[i].ID == sortOptionArray[j].ID)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					list.Add(sortOptionArray[i]);
				}
			}
			this._sortOptionArray = list.ToArray();
			this.Init();
		}
		/// <summary>
		/// Reads the count and then that many options, with no duplicate removal.
		/// </summary>
		public SortOptions(Daldaren.Serialization.PrimitiveTypeReader reader)
		{
			int num = reader.ReadInt32();
			this._sortOptionArray = new InventorySortOption[num];
			for (int i = 0; i < num; i++)
			{
				this._sortOptionArray[i] = new InventorySortOption(reader);
			}
			this.Init();
		}
		/// <summary>
		/// Must run after the array is set. The first entry becomes the default, or
		/// Repository.UnknownSortOption when the set is empty, so neither constructor leaves the
		/// default unassigned.
		/// </summary>
		private void Init()
		{
			if (this._sortOptionArray.Length != 0)
			{
				this._defaultSortOption = this._sortOptionArray[0];
				return;
			}
			this._defaultSortOption = Repository.UnknownSortOption;
		}
		public void Write(Daldaren.Serialization.PrimitiveTypeWriter writer)
		{
			int num = this._sortOptionArray.Length;
			writer.Write(num);
			for (int i = 0; i < num; i++)
			{
				this._sortOptionArray[i].Write(writer);
			}
		}
		/// <summary>
		/// Ignores order: the lengths must match, then every option here needs a counterpart with
		/// the same ID in the other set that IsSame accepts. Example: [A, B] against [B, A] counts
		/// as the same.
		/// </summary>
		internal bool IsSame(SortOptions sortOptions)
		{
			InventorySortOption[] array = sortOptions._sortOptionArray;
			if (this._sortOptionArray.Length != array.Length)
			{
				return false;
			}
			InventorySortOption[] array2 = this._sortOptionArray;
			for (int i = 0; i < array2.Length; i++)
			{
				InventorySortOption inventorySortOption = array2[i];
				Guid iD = inventorySortOption.ID;
				InventorySortOption inventorySortOption2 = null;
				InventorySortOption[] array3 = array;
				for (int j = 0; j < array3.Length; j++)
				{
					InventorySortOption inventorySortOption3 = array3[j];
					if (inventorySortOption3.ID == iD)
					{
						inventorySortOption2 = inventorySortOption3;
						break;
					}
				}
				if (inventorySortOption2 == null)
				{
					return false;
				}
				if (!inventorySortOption.IsSame(inventorySortOption2))
				{
					return false;
				}
			}
			return true;
		}
		public bool Contains(Guid id)
		{
			InventorySortOption[] array = this._sortOptionArray;
			for (int i = 0; i < array.Length; i++)
			{
				InventorySortOption inventorySortOption = array[i];
				if (inventorySortOption.ID == id)
				{
					return true;
				}
			}
			return false;
		}
		public InventorySortOption Find(Guid id)
		{
			InventorySortOption[] array = this._sortOptionArray;
			for (int i = 0; i < array.Length; i++)
			{
				InventorySortOption inventorySortOption = array[i];
				if (inventorySortOption.ID == id)
				{
					return inventorySortOption;
				}
			}
			return null;
		}
		/// <summary>
		/// When no option has the ID, builds a placeholder named "missing" with every category None
		/// and the time from Repository.Now. The placeholder is not added to the array, so repeated
		/// calls create separate objects.
		/// </summary>
		internal InventorySortOption Make(Guid id)
		{
			InventorySortOption inventorySortOption = this.Find(id);
			if (inventorySortOption != null)
			{
				return inventorySortOption;
			}
			return new InventorySortOption(id, "missing", SortOptionCategory.None, SortOptionCategory.None, SortOptionCategory.None, SortOptionCategory.None, Repository.Now);
		}
		/// <summary>
		/// Uses the same linear search as Find and returns null when no option has the ID.
		/// </summary>
		public InventorySortOption this[Guid id]
		{
			get
			{
				InventorySortOption[] array = this._sortOptionArray;
				for (int i = 0; i < array.Length; i++)
				{
					InventorySortOption inventorySortOption = array[i];
					if (inventorySortOption.ID == id)
					{
						return inventorySortOption;
					}
				}
				return null;
			}
		}
		public IEnumerator<InventorySortOption> GetEnumerator()
		{
			int num;
			for (int i = 0; i < this._sortOptionArray.Length; i = num + 1)
			{
				yield return this._sortOptionArray[i];
				num = i;
			}
			yield break;
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
