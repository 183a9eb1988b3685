/*
 * Holds one handle per business returned by the data provider, builds each through CreateItem with
 * the shared DataHandle, and sends commits and bulk edits out to them. Commit walks every
 * business, and each business then commits its facilities and block. The three Apply methods first
 * collect the distinct blocks named by an organization selection. They then pass the same change
 * set to each of those blocks, so an edit made once is copied to every chosen business or
 * facility.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class BusinessCollection : SelectableHandleCollection<BusinessHandle, IBusinessProvider>
	{
		private readonly DataHandle _dataHandle;

		#region Construction
		internal BusinessCollection(DataHandle dataHandle)
		{
			_dataHandle = dataHandle;
			// Unlike the facility and color list collections, no callback is passed here, so this
			// constructor makes no initial selection.
			this.InitializeProviders(dataHandle.Provider.GetBusinesses(null), null);
		}
		#endregion Construction

		#region Commit Regions

		internal void Commit(Transaction transaction, DataSyncInfo syncInfo)
		{
			foreach (var business in this)
			{
				// Every business commits into the same transaction and sync info, with the data
				// provider as its parent.
				business.Commit(transaction, _dataHandle.Provider, syncInfo);
			}
		}
		#endregion Commit Regions

		#region Global Update/Sync

		internal void ApplyInventoryChanges(IEnumerable<(System.Guid, bool)> selectedOrganizations,
			Dictionary<System.Guid, (IEnumerable<System.Guid> addedMat, IEnumerable<System.Guid> removedMat)> changedMaterials,
			Dictionary<System.Guid, System.Guid> assemblyToConnectorAppCatIds,
			(IEnumerable<KeyValuePair<System.Guid, string>> addedColors, IEnumerable<System.Guid> removedColors) changedColors,
			Dictionary<System.Guid, MaterialSymbol> changedPrimarySymbols,
			Dictionary<System.Guid, MaterialSymbol> changedSecondarySymbols)
		{
			var blocks = GetBlocksFromSelectedOrganizations(selectedOrganizations);
			foreach (var block in blocks.Values)
			{
				block.ApplyInventoryChanges(changedMaterials, assemblyToConnectorAppCatIds, changedColors, changedPrimarySymbols, changedSecondarySymbols);
			}
		}

		internal void ApplyConsiderGroupChanges(IEnumerable<(System.Guid, bool)> selectedOrganizations, List<ConsiderGroup> removedGroups, List<(string, ConsiderGroup, List<MaterialKey>)> changedGroups)
		{
			var blocks = GetBlocksFromSelectedOrganizations(selectedOrganizations);
			foreach (var block in blocks.Values)
			{
				block.ApplyConsiderGroupChanges(removedGroups, changedGroups);
			}
		}

		internal void ApplyCostCategoryChanges(IEnumerable<(System.Guid, bool)> selectedOrganizations, List<CostCategory> removedCategories, List<CostCategoryHandle> addedCategories, List<(string, CostCategory, List<EffectiveDate>, List<EffectiveDateHandle>, List<(System.DateTime?, EffectiveDate,
			Dictionary<System.Guid, (List<System.Guid>, List<ProductCostHandle>, List<(ProductCost, List<LengthCostHandle>)>)>)>)> changedCategories)
		{
			var blocks = GetBlocksFromSelectedOrganizations(selectedOrganizations);
			foreach (var block in blocks.Values)
			{
				block.ApplyCostCategoryChanges(removedCategories, addedCategories, changedCategories);
			}
		}

		/// <summary>
		/// Tuples flagged true are matched against business ids and add that business's block.
		/// Tuples flagged false are matched against facility ids and add that facility's block.
		/// Entries without a block are skipped, and keying by block id removes duplicates, so a
		/// block reached twice is changed once. Example: [(B1,true),(F7,false)], where B1 and
		/// facility F7 both own blocks, yields two entries; if B1 has no block, only F7's is
		/// returned. Reading FacilityCollection loads each business's facilities if they are not
		/// loaded yet.
		/// </summary>
		private Dictionary<System.Guid, BlockHandle> GetBlocksFromSelectedOrganizations(IEnumerable<(System.Guid, bool)> selectedOrganizations)
		{
			Dictionary<System.Guid, BlockHandle> blocks = new Dictionary<System.Guid, BlockHandle>();
			var selectedIds = selectedOrganizations.Where(f => f.Item2).Select(f => f.Item1);
			var unSelectedIds = selectedOrganizations.Where(f => !f.Item2).Select(f => f.Item1);
			foreach (var business in this)
			{
				if (business.Block != null && selectedIds.Contains(business.Id))
				{
					blocks[business.Block.Id] = business.Block;
				}
				foreach (var facility in business.FacilityCollection)
				{
					if (facility.Block != null && unSelectedIds.Contains(facility.Id))
					{
						blocks[facility.Block.Id] = facility.Block;
					}
				}
			}
			return blocks;
		}

		#endregion Global Update/Sync

		#region Implementation

		protected override BusinessHandle CreateItem(IBusinessProvider provider)
		{
			return new BusinessHandle(provider, _dataHandle);
		}

		#endregion Implementation
	}
}
