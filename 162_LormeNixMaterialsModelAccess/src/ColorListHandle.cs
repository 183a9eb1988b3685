/*
 * Holds an editable color list: a name plus a map from material id to color string, taken from the
 * provider's model through CopyOfPairs. Rollback reloads that model, and GetChanges compares the
 * local map against it. ApplyChanges merges such a set of differences, so the changes from one
 * list can be replayed on others. Commit writes a new model only when the handle is marked
 * altered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class ColorListHandle : HandleBase<IColorListProvider>
	{
		private string _name;
		private SortedList<Guid, string> _pairs;

		public string Name
		{
			get { return _name; }

			set
			{
				if (value == _name)
				{
					return;
				}

				_name = value;
				OnPropertyChanged(nameof(Name));
			}
		}

		public string this[Guid materialId]
		{
			get
			{
				// A material with no entry reads as an empty string, never null.
				if (_pairs.TryGetValue(materialId, out var pairValue))
				{
					return pairValue;
				}
				return string.Empty;
			}

			set
			{
				// Null, empty or whitespace removes the entry, so a blank color is never stored;
				// any other value replaces or adds one. Listeners are notified under the name
				// "MaterialIDs".
				if (string.IsNullOrWhiteSpace(value))
				{
					_pairs.Remove(materialId);
				}
				else if (_pairs.ContainsKey(materialId))
				{
					_pairs[materialId] = value;
				}
				else
				{
					_pairs.Add(materialId, value);
				}
				OnPropertyChanged("MaterialIDs");
			}
		}

		#region Construction

		internal ColorListHandle(IColorListProvider provider) : base(provider)
		{
			ColorList colorList = Provider.ColorList;
			this.Id = colorList.Id;
			this._name = colorList.Name;
			this._pairs = colorList.CopyOfPairs();
		}

		#endregion Construction

		private void Initialize()
		{
			Name = string.Empty;
			_pairs = new SortedList<Guid, string>();
		}

		public void Set(ColorList colorList)
		{
			Name = colorList.Name;
			// Name raises its own notification through its setter; the map is swapped without one,
			// so "MaterialIDs" is raised explicitly.
			_pairs = colorList.CopyOfPairs();
			OnPropertyChanged("MaterialIDs");
		}

		#region Work on main provider

		/// <summary>
		/// Get a copy of the original model so all current changes can be discarded
		/// </summary>
		internal void Rollback()
		{
			if (Provider != null)
			{
				Set(Provider.ColorList);
			}
			else
			{
				Initialize();
			}
		}

		internal IColorListProvider Commit(Transaction transaction, IBlockProvider parentProvider)
		{
			if (Provider == null)
			{
				throw new ApplicationException("Color list provider should always exist");
			}

			IColorListProvider newProvider;
			// An unaltered list keeps its current provider and registers no callback. An altered
			// one is stored under the parent block's id, and its new provider is registered with
			// the transaction for OnCommitComplete.
			if (Altered)
			{
				var newModel = new ColorList(this.Id, _name, _pairs);
				newProvider = Provider.Update(transaction.Provider, newModel, parentProvider.Block.Id);
				transaction.AddCallback<IColorListProvider>(OnCommitComplete, newProvider);
			}
			else
			{
				newProvider = this.Provider;
			}
			return newProvider;
		}

		internal (IEnumerable<KeyValuePair<Guid, string>> addedColors, IEnumerable<Guid> removedColors) GetChanges()
		{
			IList<KeyValuePair<Guid, string>> addedColors = new List<KeyValuePair<Guid, string>>();
			IList<Guid> removedColors = new List<Guid>();
			// Changed values count as added. Example: stored {A:red, B:green} and local {A:blue,
			// C:grey} give added A:blue and C:grey, and removed B. With no provider or no
			// alteration, both results are empty.
			if (Altered && Provider != null)
			{
				var originalPairs = Provider.ColorList.CopyOfPairs();
				foreach (var handlePair in _pairs)
				{
					if (originalPairs.ContainsKey(handlePair.Key))
					{
						if (originalPairs[handlePair.Key] != handlePair.Value)
						{
							addedColors.Add(handlePair);
						}
					}
					else
					{
						addedColors.Add(handlePair);
					}
				}

				foreach (var originalPair in originalPairs)
				{
					if (!_pairs.ContainsKey(originalPair.Key))
					{
						removedColors.Add(originalPair.Key);
					}
				}
			}
			return (addedColors, removedColors);
		}

		internal void ApplyChanges(IEnumerable<KeyValuePair<Guid, string>> addedColors, IEnumerable<Guid> removedColors)
		{
			if (addedColors != null && addedColors.Any())
			{
				foreach (var changedColor in addedColors)
				{
					// Adds or overwrites directly, raising no notification; Altered is set only
					// for a non-empty list.
					_pairs[changedColor.Key] = changedColor.Value;
				}
				Altered = true;
			}
			if (removedColors != null && removedColors.Any())
			{
				foreach (var changedColor in removedColors)
				{
					_pairs.Remove(changedColor);
				}
				Altered = true;
			}
		}
		#endregion Work on main provider

		#region General ColorList Methods

		public ColorList GetModel()
		{
			// With a provider this returns the stored model, not the local edits.
			if (Provider != null)
				return Provider.ColorList;
			return new ColorList(this.Id, this._name, this._pairs);
		}

        public void Clear()
        {
            _pairs.Clear();
        }
		#endregion General ColorList Methods
	}
}
