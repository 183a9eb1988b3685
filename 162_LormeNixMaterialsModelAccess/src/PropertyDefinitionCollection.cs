/*
 * Keeps a category's property definitions as an editable working list beside the provider snapshot
 * it was loaded from. Add, Remove, RemoveByPropertyTypeID and Clear change only the working list.
 * Rollback rebuilds that list from the snapshot. Commit commits each working handle and deletes
 * the snapshot providers no longer present, and the snapshot becomes the committed providers only
 * when the transaction runs the completion callback.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class PropertyDefinitionCollection : IEnumerable<PropertyDefinitionHandle>
	{
		/// <summary>
		/// Snapshot of stored providers; Rollback rebuilds from it and Commit diffs against it to
		/// find deletions.
		/// </summary>
		private IPropertyDefinitionProvider[] _originalProviders;
		readonly List<PropertyDefinitionHandle> _active;

		public int Count
		{
			get
			{ 
				return _active.Count;
			}
		}

		public PropertyDefinitionHandle this[int index]
		{ 
			get
			{ 
				return _active[index];
			}
		}

		/// <summary>
		/// A null parent gives an empty list and empty snapshot, so a later Commit inserts every
		/// added handle and deletes nothing.
		/// </summary>
		public PropertyDefinitionCollection(IUserMaterialCategoryProvider parentProvider)
		{
			if (parentProvider == null)
			{
				_originalProviders = new IPropertyDefinitionProvider[0];
				_active = new List<PropertyDefinitionHandle>();
			}
			else
			{
				var originalProviders = parentProvider.GetPropertyDefinitions();
				_active = originalProviders.Select(provider => new PropertyDefinitionHandle(provider)).ToList();
				_originalProviders = originalProviders.ToArray();
			}
		}

		/// <summary>
		/// New handles are built from the snapshot, so edited values revert and handles added since
		/// the last completed commit disappear.
		/// </summary>
		internal void Rollback()
		{
			_active.Clear();
			foreach (var provider in _originalProviders)
			{
				_active.Add(new PropertyDefinitionHandle(provider));
			}
		}

		/// <summary>
		/// Example: snapshot Ids {A, B, C} and active Ids {A, C, D}; A, C and D are committed (D is
		/// inserted as new), A and C leave the dictionary, and B alone is deleted. Each deletion
		/// marks syncInfo as changed.
		/// </summary>
		internal void Commit(Transaction transaction, IUserMaterialCategoryProvider parentProvider, DataSyncInfo syncInfo)
		{
			var removedProviders = new Dictionary<Guid, IPropertyDefinitionProvider>();

			foreach (var provider in _originalProviders)
			{
				// Dictionary.Add throws ArgumentException if two snapshot providers share an Id.
				removedProviders.Add(provider.PropertyDefinition.Id, provider);
			}

			var activeProviders = new List<IPropertyDefinitionProvider>();

			foreach (var item in _active)
			{
				activeProviders.Add(item.Commit(transaction, parentProvider, syncInfo));

				removedProviders.Remove(item.Id);
			}

			foreach (var provider in removedProviders.Values)
			{
				provider.Delete(transaction.Provider, provider);
				syncInfo.SetHasChanges();
			}

			// Until the transaction invokes this callback the old snapshot stays in place, so a
			// Rollback in between restores the pre-commit list.
			transaction.AddCallback<IPropertyDefinitionProvider[]>(OnCommitComplete, activeProviders.ToArray());
		}

		private void OnCommitComplete(IPropertyDefinitionProvider[] arg)
		{
			_originalProviders = arg;
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException if two active handles share a PropertyTypeID;
		/// Add rejects such duplicates, but the constructor and Rollback load the provider list
		/// without checking.
		/// </summary>
		public Dictionary<Guid, PropertyDefinitionHandle> GetLookupByPropertyTypeID()
		{
			var lookup = new Dictionary<Guid, PropertyDefinitionHandle>();
			foreach (var item in _active)
			{
				lookup.Add(item.PropertyTypeID, item);
			}

			return lookup;
		}

		/// <summary>
		/// Returns null when no handle matches; FindByPropertyTypeID does the same.
		/// </summary>
		public PropertyDefinitionHandle Find(Guid id)
		{
			return _active.FirstOrDefault(h => h.Id == id);
		}

		public PropertyDefinitionHandle FindByPropertyTypeID(Guid idPropertyType)
		{
			return _active.FirstOrDefault(h => h.PropertyTypeID == idPropertyType);
		}

		public void RemoveByPropertyTypeID(Guid idPropertyType)
		{
			// ToArray collects the matches before removal, because changing _active while
			// enumerating it would throw InvalidOperationException.
			foreach (var d in this.Where(d => d.PropertyTypeID == idPropertyType).ToArray())
			{
				_active.Remove(d);
			}
		}

		public void Add(PropertyDefinitionHandle item)
		{
			// Both Id and PropertyTypeID must be new; the Id check runs first, so an item clashing
			// on both reports the Id.
			if (_active.Any(mc => mc.Id == item.Id))
			{
				throw new ArgumentException(string.Format("Item id {0} already exists.", item.Id));
			}

			if (_active.Any(mc => mc.PropertyTypeID == item.PropertyTypeID))
			{
				throw new ArgumentException(string.Format("Item PropertyTypeID {0} already exists.", item.PropertyTypeID));
			}

			_active.Add(item);
		}

		/// <summary>
		/// The check and List.Remove both go by Id, since PropertyDefinitionHandle equality
		/// compares Id, so any handle with the same Id is removed.
		/// </summary>
		public void Remove(PropertyDefinitionHandle item)
		{
			if (!_active.Any(mc => mc.Id == item.Id))
			{
				throw new ArgumentException(string.Format("Item id {0} property type id {1} does not exist.", item.Id, item.PropertyTypeID));
			}

			_active.Remove(item);
		}

		/// <summary>
		/// Leaves the snapshot intact, so a following Commit deletes every original provider.
		/// </summary>
		internal void Clear()
		{
			_active.Clear();
		}

		#region IEnumerable<PropertyDefinitionHandle> Members

		public IEnumerator<PropertyDefinitionHandle> GetEnumerator()
		{
			return _active.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _active.GetEnumerator();
		}

		#endregion
	}
}
