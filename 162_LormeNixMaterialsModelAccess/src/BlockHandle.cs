/*
 * Exposes the per-block material data of one block provider as collections that are created on
 * first access, and drives their shared edit cycle. Callers change data through the collection
 * properties. Commit writes each collection that has been created inside the given transaction,
 * and Rollback restores them; both use the backing fields, so collections never touched are
 * skipped. ApplyInventoryChanges and the other Apply methods merge change sets from outside into
 * inventory, consider groups, colors, symbols and cost categories. After an inventory change,
 * consider lists are trimmed or rebuilt against the updated inventory.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class BlockHandle : HandleBase<IBlockProvider>
	{
		private readonly DataHandle _dataHandle;
		private bool _showObsolete;
		private CostCategoryCollection _costCategoryCollection;
		private ConsiderGroupCollection _considerGroupCollection;
		private InventoryCollection _inventoryCollection;
		private ColorListCollection _colorListCollection;
		private SubstitutionGroupCollection _substitutionGroupCollection;
		private MaterialDefaultSchemeCollection _materialDefaultSchemeCollection;
		private AccumulationSchemeCollection _accumulationSchemeCollection;
		private LengthConsumptionSchemeCollection _lengthConsumptionSchemeCollection;
		private QuantityConsumptionSchemeCollection _quantityConsumptionSchemeCollection;
		private CostConsumptionSchemeCollection _costConsumptionSchemeCollection;
		private MaterialSymbolListHandle _primaryMaterialSymbolList;
		private MaterialSymbolListHandle _secondaryMaterialSymbolList;
		private MaterialCostSchemeCollection _materialCostSchemeCollection;

		/// <summary>
		/// Plain notifying flag; no collection here reads it.
		/// </summary>
		public bool ShowObsolete
		{
			get {
				return _showObsolete;
			}
			set {
				if (value != _showObsolete) {
					_showObsolete = value;
					OnPropertyChanged("ShowObsolete");
				}
			}
		}
		/// <summary>
		/// Each collection getter below creates its collection from the provider on first access
		/// and returns the same instance afterwards.
		/// </summary>
		public CostCategoryCollection CostCategoryCollection
		{
			get {
				if (_costCategoryCollection == null) {
					_costCategoryCollection = new CostCategoryCollection(Provider);
				}
				return _costCategoryCollection;
			}
		}
		public ConsiderGroupCollection ConsiderGroupCollection
		{
			get {
				if (_considerGroupCollection == null) {
					// The consider-group collection is the only one that also receives the data
					// handle.
					_considerGroupCollection = new ConsiderGroupCollection(Provider, _dataHandle);
				}
				return _considerGroupCollection;
			}
		}
		public InventoryCollection InventoryCollection
		{
			get {
				if (_inventoryCollection == null) {
					_inventoryCollection = new InventoryCollection(Provider);
				}
				return _inventoryCollection;
			}
		}
		public ColorListCollection ColorListCollection
		{
			get {
				if (_colorListCollection == null) {
					_colorListCollection = new ColorListCollection(Provider);
				}
				return _colorListCollection;
			}
		}
		public SubstitutionGroupCollection SubstitutionGroupCollection
		{
			get {
				if (_substitutionGroupCollection == null) {
					_substitutionGroupCollection = new SubstitutionGroupCollection(Provider);
				}
				return _substitutionGroupCollection;
			}
		}
		public MaterialDefaultSchemeCollection MaterialDefaultSchemeCollection
		{
			get {
				if (_materialDefaultSchemeCollection == null) {
					_materialDefaultSchemeCollection = new MaterialDefaultSchemeCollection(Provider);
				}
				return _materialDefaultSchemeCollection;
			}
		}
		public AccumulationSchemeCollection AccumulationSchemeCollection
		{
			get {
				if (_accumulationSchemeCollection == null) {
					_accumulationSchemeCollection = new AccumulationSchemeCollection(Provider);
				}
				return _accumulationSchemeCollection;
			}
		}
		public LengthConsumptionSchemeCollection LengthConsumptionSchemeCollection
		{
			get {
				if (_lengthConsumptionSchemeCollection == null) {
					_lengthConsumptionSchemeCollection = new LengthConsumptionSchemeCollection(Provider);
				}
				return _lengthConsumptionSchemeCollection;
			}
		}
		public QuantityConsumptionSchemeCollection QuantityConsumptionSchemeCollection
		{
			get {
				if (_quantityConsumptionSchemeCollection == null) {
					_quantityConsumptionSchemeCollection = new QuantityConsumptionSchemeCollection(Provider);
				}
				return _quantityConsumptionSchemeCollection;
			}
		}
		public CostConsumptionSchemeCollection CostConsumptionSchemeCollection
		{
			get {
				if (_costConsumptionSchemeCollection == null) {
					_costConsumptionSchemeCollection = new CostConsumptionSchemeCollection(Provider);
				}
				return _costConsumptionSchemeCollection;
			}
		}
		public MaterialSymbolListHandle PrimaryMaterialSymbolList
		{
			get {
				if (_primaryMaterialSymbolList == null) {
					// Created on first access from the provider's primary symbol list; the
					// secondary list below follows the same pattern.
					_primaryMaterialSymbolList = new MaterialSymbolListHandle(Provider.GetPrimaryMaterialSymbolList(BlockTypeOption.BRIDGING, "Primary"));
				}
				return _primaryMaterialSymbolList;
			}
		}
		public MaterialSymbolListHandle SecondaryMaterialSymbolList
		{
			get { 
				if (_secondaryMaterialSymbolList == null) {
					_secondaryMaterialSymbolList = new MaterialSymbolListHandle(Provider.GetSecondaryMaterialSymbolList(BlockTypeOption.CUTTING, "Secondary"));
				}
				return _secondaryMaterialSymbolList;
			}
		}
		public MaterialCostSchemeCollection MaterialCostSchemeCollection
		{
			get {
				if (_materialCostSchemeCollection == null) {
					_materialCostSchemeCollection = new MaterialCostSchemeCollection(Provider);
				}
				return _materialCostSchemeCollection;
			}
		}

		/// <summary>
		/// Id is taken from the provider's block once, at construction.
		/// </summary>
		internal BlockHandle(IBlockProvider provider, DataHandle dataHandle) : base(provider) {
			_dataHandle = dataHandle;

			var block = Provider.Block;
			Id = block.Id;
		}
		public void Set(Block block)
		{
		}
		/// <summary>
		/// Returns every material of the category that the block's inventory marks as included,
		/// obsolete ones included, keyed by material Id; Dictionary.Add throws if two materials
		/// share an Id.
		/// </summary>
		public Dictionary<Guid, MaterialHandle> GetAllInventoryMaterials(MaterialCategoryHandle materialCategory)
		{
			var inventory = InventoryCollection[materialCategory.Id];
			var materials = new Dictionary<Guid, MaterialHandle>();
			foreach (var material in materialCategory.MaterialCollection)
			{
				if (inventory[material.Id])
				{
					materials.Add(material.Id, material);
				}
			}
			return materials;
		}

		/// <summary>
		/// Same as GetAllInventoryMaterials, but obsolete materials are left out.
		/// </summary>
		public Dictionary<Guid, MaterialHandle> GetActiveInventoryMaterials(MaterialCategoryHandle materialCategory)
		{
			var inventory = InventoryCollection[materialCategory.Id];
			var materials = new Dictionary<Guid, MaterialHandle>();
			foreach (var material in materialCategory.MaterialCollection)
			{
				if(material.IsObsolete == false && inventory[material.Id])
				{
					materials.Add(material.Id, material);
				}
			}
			return materials;
		}
		public CostCategoryHandle NewCostCategory(string name, DateTime effectiveDate)
		{
			// The new category is tied to this block's Id, added to the collection and then given
			// its first effective date.
			var costCategory = new CostCategoryHandle(Id) { Name = name };
			CostCategoryCollection.Add(costCategory);
			costCategory.NewEffectiveDate(effectiveDate);
			return costCategory;
		}
		/// <summary>
		/// Searches the cost categories in order and stops at the first one holding the effective
		/// date; when none does, both the result and parent are null.
		/// </summary>
		public EffectiveDateHandle FindEffectiveDate(Guid idEffectiveDate, out CostCategoryHandle parent)
		{
			parent = null;
			EffectiveDateHandle foundEffectiveDate = null;
			foreach (var costCategory in CostCategoryCollection)
			{
				var effectiveDate = costCategory.EffectiveDateCollection.Find(idEffectiveDate);
				if (effectiveDate != null)
				{
					parent = costCategory;
					foundEffectiveDate = effectiveDate;
					break;
				}
			}
			return foundEffectiveDate;
		}
		/// <summary>
		/// Goes through the properties, so collections not yet created are created and loaded
		/// before being cleared. Only the selected colors are cleared, not the color lists
		/// themselves.
		/// </summary>
		public void RemoveAll()
		{
			AccumulationSchemeCollection.Clear();
			ColorListCollection.Selected.Clear();
			ConsiderGroupCollection.Clear();
			CostCategoryCollection.Clear();
			CostConsumptionSchemeCollection.Clear();
			InventoryCollection.RemoveAll();
			LengthConsumptionSchemeCollection.Clear();
			MaterialCostSchemeCollection.Clear();
			MaterialDefaultSchemeCollection.RemoveAll();
			QuantityConsumptionSchemeCollection.Clear();
			SubstitutionGroupCollection.RemoveAll();
			PrimaryMaterialSymbolList.RemoveAll();
			SecondaryMaterialSymbolList.RemoveAll();
		}
		
		/// <summary>
		/// Uses the fields with ?., so only collections created during this session are rolled
		/// back.
		/// </summary>
		internal void Rollback()
		{
			_costCategoryCollection?.Rollback();
			_considerGroupCollection?.Rollback();
			_inventoryCollection?.Rollback();
			_colorListCollection?.Selected.Rollback();
			_substitutionGroupCollection?.Rollback();
			_materialDefaultSchemeCollection?.Rollback();
			_accumulationSchemeCollection?.Rollback();
			_lengthConsumptionSchemeCollection?.Rollback();
			_quantityConsumptionSchemeCollection?.Rollback();
			_costConsumptionSchemeCollection?.Rollback();
			_primaryMaterialSymbolList?.Rollback();
			_secondaryMaterialSymbolList?.Rollback();
			_materialCostSchemeCollection?.Rollback();
		}
		internal void Commit(Transaction transaction, DataSyncInfo syncInfo) {
			// Cost categories commit with the material cost scheme collection passed in, which is
			// null if that collection was never accessed.
			_costCategoryCollection?.Commit(transaction, Provider, _materialCostSchemeCollection, syncInfo);
			_considerGroupCollection?.Commit(transaction, Provider, syncInfo);
			_inventoryCollection?.Commit(transaction, Provider);
			_colorListCollection?.Selected.Commit(transaction, Provider);
			_substitutionGroupCollection?.Commit(transaction, Provider, syncInfo);
			_materialDefaultSchemeCollection?.Commit(transaction, Provider, syncInfo);
			_accumulationSchemeCollection?.Commit(transaction, Provider, syncInfo);
			_lengthConsumptionSchemeCollection?.Commit(transaction, Provider, syncInfo);
			_quantityConsumptionSchemeCollection?.Commit(transaction, Provider, syncInfo);
			_costConsumptionSchemeCollection?.Commit(transaction, Provider, syncInfo);
			_primaryMaterialSymbolList?.Commit(transaction, Provider, syncInfo);
			_secondaryMaterialSymbolList?.Commit(transaction, Provider, syncInfo);
			_materialCostSchemeCollection?.Commit(transaction, Provider, syncInfo);
		}

		/// <summary>
		/// Inventory is updated first because the consider-group step below keeps or drops list
		/// members according to the updated inventory.
		/// </summary>
		internal void ApplyInventoryChanges(Dictionary<Guid, (IEnumerable<Guid> added, IEnumerable<Guid> removed)> changedMaterials,
											Dictionary<Guid, Guid> assemblyToConnectorAppCatIds, (IEnumerable<KeyValuePair<Guid, string>> addedColors, IEnumerable<Guid> removedColors) changedColors,
											Dictionary<Guid, MaterialSymbol> changedPrimarySymbols, Dictionary<Guid, MaterialSymbol> changedSecondarySymbols)
		{
			// Update inventory
			InventoryCollection.ApplyChanges(changedMaterials);

			// Update considerlists
			ApplyConsiderGroupChanges(assemblyToConnectorAppCatIds);

			// Update colors
			ColorListCollection.Selected.ApplyChanges(changedColors.addedColors, changedColors.removedColors);

			// Update primary symbols
			PrimaryMaterialSymbolList.ApplyChanges(changedPrimarySymbols);
			// Update secondary symbols
			SecondaryMaterialSymbolList.ApplyChanges(changedSecondarySymbols);
		}
		/// <summary>
		/// Auto-managed lists are set aside and rebuilt later; every other list drops members that
		/// are no longer in inventory.
		/// </summary>
		internal void ApplyConsiderGroupChanges(Dictionary<Guid, Guid> assemblyToConnectorAppCatIds)
		{
			var assemblyConsiderLists = new List<ConsiderGroupHandle>();
			foreach (var cl in ConsiderGroupCollection)
			{
				if (cl.IsAutoManaged)
				{
					assemblyConsiderLists.Add(cl);
				}
				else
				{
					// The keys are copied with ToList before any are removed, so the list is not
					// changed while it is being enumerated.
					var notInInventoryKeys = cl.MaterialList.Where(mk => InInventory(mk) == false).ToList();
					if (notInInventoryKeys.Count > 0)
					{
						foreach (var key in notInInventoryKeys)
						{
							cl.MaterialList.Remove(key.EntityID);
						}
					}
				}
			}
			AutoManageConsiderLists(assemblyConsiderLists, assemblyToConnectorAppCatIds);
		}
		internal void ApplyConsiderGroupChanges(List<ConsiderGroup> removedGroups, List<(string oldName, ConsiderGroup group, List<MaterialKey> addedMaterialKeys)> changedGroups)
		{
			ConsiderGroupCollection.ApplyChanges(Id, removedGroups, changedGroups);
		}

		internal void ApplyCostCategoryChanges(List<CostCategory> removedCategories,
													List<CostCategoryHandle> addedCategories,
													List<(string oldName, CostCategory category, List<EffectiveDate> removedEfectives,
														List<EffectiveDateHandle> addedEffectives,
														List<(DateTime? oldEffectiveDate, EffectiveDate effective, 
															Dictionary<Guid, (List<Guid> removedMaterials, List<ProductCostHandle> addedCosts, List<(ProductCost cost, List<LengthCostHandle> addedLengths)> changedCosts)> changes)> changed)> changedCategories)
		{
			// The filter is deferred and runs inside ApplyChanges, so only material categories
			// that are not obsolete at that moment take part.
			var activeMaterialCategories = _dataHandle.MaterialCategoryCollection.Where(mc => mc.IsObsolete == false);
			CostCategoryCollection.ApplyChanges(this, activeMaterialCategories, removedCategories, addedCategories, changedCategories);
		}
		private bool InInventory(MaterialKey key)
		{
			// Looks up the inventory entry for the key's material category, then the flag for its
			// entity id.
			return InventoryCollection[key.MaterialCategoryKey][key.EntityID];
		}
		private void AutoManageConsiderLists(List<ConsiderGroupHandle> assemblyLists, Dictionary<Guid, Guid> assemblyToConnectorAppCatIds)
		{
			foreach(var assemblyList in assemblyLists)
			{
				// On a miss TryGetValue leaves Guid.Empty, so lists with no mapped connector
				// category are left unchanged.
				assemblyToConnectorAppCatIds.TryGetValue(assemblyList.ApplicationCategoryID, out Guid componentAppCatId);
				if (componentAppCatId != Guid.Empty)
				{
					// The matching component list must be in the mapped category and have the same
					// name ignoring case, so an assembly list "Standard" pairs with a component
					// list "STANDARD".
					var componentList = ConsiderGroupCollection.FirstOrDefault(cl => cl.ApplicationCategoryID == componentAppCatId && string.Equals(cl.Name, assemblyList.Name, StringComparison.InvariantCultureIgnoreCase));
					if (componentList != null)
					{
						var assemblyMembers = _dataHandle.GetAutoManagedAssemblyList(assemblyList.ApplicationCategoryID, componentList);
						// The assembly list is cleared and refilled from the data handle's
						// members, keeping only materials still in inventory.
						assemblyList.MaterialList.Clear();
						assemblyList.MaterialList.AddRange(assemblyMembers.Where(mk => InInventory(mk)));
					}
				}
			}
		}
	}
}
