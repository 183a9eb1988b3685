/*
 * Holds the set of material ids that belong to an application for one material category and keeps
 * it in step with ApplicationHandle changes. The indexer and OnApplicationPropertyChanged both
 * edit the same set and raise notifications. Commit inserts a new record when there is no
 * provider, or updates the existing one when the handle is altered.
 */
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class MaterialCategoryApplicationHandle : HandleBase<IMaterialCategoryApplicationProvider>
	{
		private HashSet<Guid> _materialIds;		// Needed for "add" purposes.
		public IEnumerable<Guid> MaterialIDs {
			get { return _materialIds; }
			set
			{
				// The comparison is by reference, so assigning any other collection copies it and
				// raises MaterialIDs even when the contents are the same.
				if (value != _materialIds)
				{
					_materialIds = new HashSet<Guid>(value);
					OnPropertyChanged("MaterialIDs");
				}
			}
		}
		public int Count {
			get { return _materialIds.Count; }
		}
		// On Add and remove we set IsInApplication because the data is coming from a different location
		public bool this[Guid materialId]
		{
			get { return _materialIds.Contains(materialId); }
			set
			{
				// Adding an id already present or removing an absent one changes nothing and
				// raises no event.
				if (value != this[materialId])
				{
					if (value)
					{
						_materialIds.Add(materialId);
					}
					else
					{
						_materialIds.Remove(materialId);
					}
					OnPropertyChanged("InApplication");
				}
			}
		}

		// Use to create new Category Application when we don't have a provider.
		// During commit it will call IApplicationCategory.Insert
		public MaterialCategoryApplicationHandle(Guid matCatId) {
			Id = matCatId;
			_materialIds = new HashSet<Guid>();
		}

		// Use to create an Application Category from an existing provider.
		// During commit it will call IApplicationCategory.Update
		internal MaterialCategoryApplicationHandle(IMaterialCategoryApplicationProvider provider) : base(provider) {
			Id = Provider.MaterialCategoryApplication.MaterialCategoryId;
			_materialIds = new HashSet<Guid>(Provider.MaterialCategoryApplication.MaterialIds);
		}
		public void OnApplicationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "InApplication")
			{
				// Only ApplicationHandle senders are accepted; any other sender type throws.
				var apHandle = sender as ApplicationHandle;
				if (apHandle == null)
				{
					throw new ArgumentOutOfRangeException("sender", $"Expecting sender to be of type {nameof(ApplicationHandle)} instead sender is of type {sender?.GetType()}");
				}

				if (apHandle.InApplication)
				{
					_materialIds.Add(apHandle.MaterialId);
				}
				else
				{
					_materialIds.Remove(apHandle.MaterialId);
				}

				OnPropertyChanged("MaterialIDs");
			}
		}
		internal void Rollback() {
			if (Provider != null) {
				// Reloads the ids from the provider's record, or empties the set for a handle that
				// was never stored.
				MaterialIDs = new HashSet<Guid>(Provider.MaterialCategoryApplication.MaterialIds);
			} else {
				MaterialIDs = new HashSet<Guid>();
			}
		}
		internal IMaterialCategoryApplicationProvider Commit(Transaction transaction, IApplicationCategoryProvider parentProvider, DataSyncInfo syncInfo) {
			IMaterialCategoryApplicationProvider provider;
			// Unchanged stored handles return their current provider without writing; any write
			// marks syncInfo as changed and registers OnCommitComplete with the provider returned
			// by the insert or update.
			if (Altered || Provider == null) {
				var matAppCat = new MaterialCategoryApplication(Id, _materialIds);
				provider = Provider == null ? parentProvider.InsertMaterialCategoryApplication(transaction.Provider, matAppCat) 
											: Provider.Update(transaction.Provider, matAppCat, parentProvider.ApplicationCategory.Id);
				syncInfo.SetHasChanges();
				transaction.AddCallback(OnCommitComplete, provider);
			} else {
				provider = Provider;
			}
			return provider;
		}
		public bool Contains(Guid materialId) { return _materialIds.Contains(materialId); }
	}
}
