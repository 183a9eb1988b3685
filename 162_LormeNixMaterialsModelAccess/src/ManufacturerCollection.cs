/*
 * Keeps an editable set of manufacturer handles keyed by id, alongside the provider array they
 * were last loaded or committed from. Callers edit through Add, Remove and Clear. Commit writes
 * each active handle through the transaction, deletes providers no longer present, and registers a
 * callback that replaces the saved provider array with the commit results. Rollback rebuilds the
 * handles from that saved array, discarding unsaved edits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.ModelProvider;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class ManufacturerCollection : IEnumerable<ManufacturerHandle>
	{
		/// <summary>
		/// Baseline from the last load or the last commit callback; Commit compares against it and
		/// Rollback rebuilds from it.
		/// </summary>
		private LormeNix.Materials.Model.IManufacturerProvider[] _originalProviders;
		private readonly Dictionary<Guid, ManufacturerHandle> _active;

		public int Count
		{
			get { return _active.Count; }
		}

		internal ManufacturerCollection(LormeNix.Materials.Model.IDataProvider parentProvider)
		{
			if (parentProvider == null)
			{
				_originalProviders = new LormeNix.Materials.Model.IManufacturerProvider[0];
				_active = new Dictionary<Guid, ManufacturerHandle>();
			}
			else
			{
				var providers = parentProvider.GetManufacturers();
				// ToDictionary throws if two providers report the same manufacturer id.
				_active = providers.Select((provider) => new ManufacturerHandle(provider)).ToDictionary((m) => m.Id, m => m);
				_originalProviders = providers.ToArray();
			}
		}

		/// <summary>
		/// Handles are committed before leftover originals are deleted. The baseline is not
		/// replaced here but in the callback registered on the transaction.
		/// </summary>
		internal void Commit(Transaction transaction, LormeNix.Materials.Model.IDataProvider parentProvider)
		{
			//
			// Prepare a collection of original providers.  When the commit is performed the operation will remove the element from it.  When the operation is done, anything left in the collection must be explicitly deleted
			//
			Dictionary<Guid, LormeNix.Materials.Model.IManufacturerProvider> origProviders = new Dictionary<Guid, LormeNix.Materials.Model.IManufacturerProvider>();
			foreach (var provider in _originalProviders)
			{
				// Add throws if two original providers share a manufacturer id.
				origProviders.Add(provider.Manufacturer.Id, provider);
			}

			//
			// Commit the elements that have changed.
			//
			List<LormeNix.Materials.Model.IManufacturerProvider> commitResults = new List<LormeNix.Materials.Model.IManufacturerProvider>();
			foreach (ManufacturerHandle mfg in _active.Values)
			{
				commitResults.Add(mfg.Commit(transaction, parentProvider));
				// Removing the id marks that original as still wanted. For example, originals A
				// and B with active A and C leave B to be deleted, while C is inserted by its own
				// Commit.
				origProviders.Remove(mfg.Id);
			}

			//
			// Delete anything left in the original list
			//
			foreach (LormeNix.Materials.Model.IManufacturerProvider provider in origProviders.Values)
			{
				// Any original still left here has no active handle, so its record is deleted
				// through the transaction.
				provider.Delete(transaction.Provider, provider);
			}

			//
			// Add call back to finish the Manufactuers process
			//
			transaction.AddCallback<LormeNix.Materials.Model.IManufacturerProvider[]>(new Action<LormeNix.Materials.Model.IManufacturerProvider[]>(this.OnCommitComplete), commitResults.ToArray());
		}

		/// <summary>
		/// Makes the committed providers the new baseline, so later comparisons and rollbacks start
		/// from what was just saved.
		/// </summary>
		private void OnCommitComplete(object arg)
		{
			_originalProviders = arg as LormeNix.Materials.Model.IManufacturerProvider[];
		}

		/// <summary>
		/// Discards every added, removed or edited handle and creates one fresh handle per baseline
		/// provider, with Name read from that provider's manufacturer.
		/// </summary>
		internal void Rollback()
		{
			_active.Clear();
			foreach (LormeNix.Materials.Model.IManufacturerProvider provider in _originalProviders)
			{
				ManufacturerHandle newItem = new ManufacturerHandle(provider);
				_active.Add(newItem.Id, newItem);
			}
		}


		/// <summary>
		/// Returns null rather than throwing when the id is absent.
		/// </summary>
		public ManufacturerHandle Find(Guid id)
		{
			ManufacturerHandle result;
			_active.TryGetValue(id, out result);
			return result;
		}


		/// <summary>
		/// Handles are keyed by Id, so adding a second handle with an existing id throws instead of
		/// replacing the first.
		/// </summary>
		public void Add(ManufacturerHandle item)
		{
			if (_active.ContainsKey(item.Id))
			{
				throw new ArgumentException(String.Format("Item id {0} already exists.", item.Id));
			}

			_active.Add(item.Id, item);
		}


		/// <summary>
		/// Only the id is checked, so any handle with a matching id removes the stored one.
		/// </summary>
		public void Remove(ManufacturerHandle item)
		{
			if (_active.ContainsKey(item.Id) == false)
			{
				throw new ArgumentException(String.Format("Item id {0} name {1} does not exist.", item.Id, item.Name));
			}

			_active.Remove(item.Id);
		}

		public void Clear()
		{
			_active.Clear();
		}

		/// <summary>
		/// A manufacturer that is not in the collection counts as unlicensed.
		/// </summary>
		public bool IsManufacturerLicensed(Guid manufacturerId)
		{
			return Find(manufacturerId)?.IsLicensed ?? false;
		}


		#region IEnumerable<Manufacturer Members
		public IEnumerator<ManufacturerHandle> GetEnumerator()
		{
			return _active.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
	}
}
