/*
 * Builds the rows of a part code list for one material category and a set of selected facilities,
 * where a selected item whose Id is Guid.Empty stands for the system. Setting MaterialCategory,
 * ConsiderGroup or SelectedFacilityItems clears the matching lazily built caches, and Items
 * rebuilds the rows on next read. Each material row merges the system and per-facility part code
 * text into one display string and a tri-state special-order flag, and aggregate rows are added
 * under their base material. Edits raised by the rows flow back through the two PropertyChanged
 * handlers into the system and facility part code collections, and they mark the view model as
 * changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.Materials.View.PartCode;

namespace LormeNix.Materials.View {
	/// <summary>
	/// Builder class for the Part Code dialog list.
	/// </summary>
	public class PartCodeListBuilder {
		#region ---------- Private Fields (14) ----------

		/// <summary>
		/// Data source taken from the view model, used for system part codes and facility inventory
		/// queries.
		/// </summary>
		private readonly DataHandle _data;

		private readonly PartCodeViewModel _viewModel;

		/// <summary>
		/// Every facility, not only the selected ones; the system-wide inventory sets are the union
		/// over this array.
		/// </summary>
		private FacilityHandle[] _allFacilities;

		private MaterialCategoryHandle _matCat;

		private ConsiderGroupItem _considerGroup;

		private FacilityItem[] _selectedFacilityItems;

		/// <summary>
		/// True when any selected item has Id Guid.Empty, i.e. the system column is shown.
		/// </summary>
		private bool _hasSystemItem;

		/// <summary>
		/// Lazily built caches; null means "rebuild on next access" through the matching private
		/// property.
		/// </summary>
		private HashSet<MaterialKey> _systemInventory;

		private HashSet<MaterialKey> _systemAggregates;

		private MaterialCategoryPartCodes _systemMatCatPartCodes;

		private MaterialCategoryPartCodes _systemAggregatePartCodes;

		/// <summary>
		/// Part code collections for the selected non-system facilities, keyed by facility Id; also
		/// give the order of the facility columns.
		/// </summary>
		private Dictionary<Guid, MaterialCategoryPartCodes> _facilityMatCatPartCodesLookup;

		private Dictionary<Guid, MaterialCategoryPartCodes> _facilityAggregatePartCodesLookup;

		/// <summary>
		/// Cached result of BuildFilteredPartCodeMaterials; any setter that affects the rows sets
		/// it back to null.
		/// </summary>
		private MaterialPartCodeItem[] _items;

		#endregion Private Fields

		#region ---------- Public Properties (13) ----------

		/// <summary>
		/// Sets the material category to build from.
		/// </summary>
		public MaterialCategoryHandle MaterialCategory {
			// Clears only caches that depend on the category; the aggregate caches stay because
			// they are read with AggregateProduct.TypeId, not the category Id.
			set {
				if(value == _matCat) {
					return; // No change
				}
				_matCat = value;
				_systemInventory = null;
				_systemMatCatPartCodes = null;
				_facilityMatCatPartCodesLookup = null;
				_items = null;
			}
		}

		/// <summary>
		/// Sets the material group to build from.
		/// </summary>
		public ConsiderGroupItem ConsiderGroup {
			// The group only changes which rows are built, so only the row cache is dropped.
			set {
				if(value == _considerGroup) {
					return; // No change
				}
				_considerGroup = value;
				_items = null;
			}
		}

		/// <summary>
		/// Union of every facility's inventory for the current category, built once until the
		/// category changes.
		/// </summary>
		HashSet<MaterialKey> SystemInventory {
			get {
				if(_systemInventory == null) {
					_systemInventory = BuildSystemInventory();
				}
				return _systemInventory;
			}
		}

		HashSet<MaterialKey> SystemAggregates {
			get {
				if(_systemAggregates == null) {
					_systemAggregates = BuildSystemAggregates();
				}
				return _systemAggregates;
			}
		}

		/// <summary>
		/// Sets the FacilityItem array for the selected facilities.
		/// </summary>
		public IEnumerable<FacilityItem> SelectedFacilityItems {
			// Clears the part code caches because they depend on which facilities are selected;
			// the inventory sets are kept since they are built from all facilities. A null value
			// throws in ToArray.
			set {
				_selectedFacilityItems = value.ToArray();
				_hasSystemItem = _selectedFacilityItems.Any(i => i.Id == Guid.Empty);
				_systemMatCatPartCodes = null;
				_facilityMatCatPartCodesLookup = null;
				_systemAggregatePartCodes = null;
				_facilityAggregatePartCodesLookup = null;
				_items = null;
			}
		}

		/// <summary>
		/// Returns true if the collection of selected FacilityItems includes the system.
		/// </summary>
		public bool HasSystemItem => _hasSystemItem;

		/// <summary>
		/// Returns the system part code material collection.
		/// </summary>
		internal MaterialCategoryPartCodes SystemPartCodes => SystemMatCatPartCodes;

		/// <summary>
		/// Needs _matCat to be set before first access, since it indexes the system collection by
		/// the category Id.
		/// </summary>
		MaterialCategoryPartCodes SystemMatCatPartCodes {
			get {
				if(_systemMatCatPartCodes == null) {
					_systemMatCatPartCodes = _data.PartCodeMaterialCollection[_matCat.Id];
				}
				return _systemMatCatPartCodes;
			}
		}

		/// <summary>
		/// Returns the collection of selected facility part code collections.
		/// </summary>
		internal IEnumerable<MaterialCategoryPartCodes> FacilityPartCodesList => FacilityMatCatPartCodesLookup.Values;

		/// <summary>
		/// Add throws if two selected items refer to the same facility Id.
		/// </summary>
		Dictionary<Guid, MaterialCategoryPartCodes> FacilityMatCatPartCodesLookup {
			get {
				if(_facilityMatCatPartCodesLookup == null) {
					_facilityMatCatPartCodesLookup = new Dictionary<Guid, MaterialCategoryPartCodes>();
					foreach(FacilityItem facilityItem in _selectedFacilityItems.Where(i => i.Id != Guid.Empty)) { // Exclude the system
						_facilityMatCatPartCodesLookup.Add(facilityItem.Facility.Id, facilityItem.Facility.PartCodeMaterialCollection[_matCat.Id]);
					}
				}
				return _facilityMatCatPartCodesLookup;
			}
		}

		MaterialCategoryPartCodes SystemAggregatePartCodes {
			get {
				if(_systemAggregatePartCodes == null) {
					_systemAggregatePartCodes = _data.PartCodeMaterialCollection[AggregateProduct.TypeId];
				}
				return _systemAggregatePartCodes;
			}
		}

		Dictionary<Guid, MaterialCategoryPartCodes> FacilityAggregatePartCodesLookup {
			get {
				if(_facilityAggregatePartCodesLookup == null) {
					_facilityAggregatePartCodesLookup = new Dictionary<Guid, MaterialCategoryPartCodes>();
					foreach(FacilityItem facilityItem in _selectedFacilityItems.Where(i => i.Id != Guid.Empty)) { // Exclude the system
						_facilityAggregatePartCodesLookup.Add(facilityItem.Facility.Id, facilityItem.Facility.PartCodeMaterialCollection[AggregateProduct.TypeId]);
					}
				}
				return _facilityAggregatePartCodesLookup;
			}
		}

		/// <summary>
		/// Returns an enumerable collection of MaterialPartCodeItem representing the items from the specified material category. Comprised of materials and aggregates.
		/// </summary>
		public IEnumerable<MaterialPartCodeItem> Items {
			// Built on first read after any invalidating setter, then served from the cache.
			get {
				if(_items == null) {
					_items = BuildFilteredPartCodeMaterials();
				}
				return _items;
			}
		}

		#endregion Public Properties

		#region ---------- Constructors (2) ----------

		/// <summary>
		/// Blank Constructor 
		/// </summary>
		/// <param name="viewModel"></param>
		public PartCodeListBuilder(PartCodeViewModel viewModel) {
			// Leaves the category, selection and group unset, so Items returns an empty array
			// until they are assigned; with no facilities the system-wide sets come out empty.
			_viewModel = viewModel;
			_data = _viewModel.Data;
			_allFacilities = new FacilityHandle[0];
			_hasSystemItem = false;
			_matCat = null;
			_selectedFacilityItems = null;
			_considerGroup = null;
			_systemInventory = null;
			_systemAggregates = null;
			_items = null;
		}

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="viewModel"></param>
		/// <param name="allFacilities"></param>
		/// <param name="selectedFacilityItems"></param>
		/// <param name="matCat"></param>
		public PartCodeListBuilder(PartCodeViewModel viewModel, IEnumerable<FacilityHandle> allFacilities, IEnumerable<FacilityItem> selectedFacilityItems, MaterialCategoryHandle matCat) {
			// The inputs are copied into arrays, so later changes to the passed sequences do not
			// affect the builder.
			_viewModel = viewModel;
			_data = _viewModel.Data;
			_allFacilities = allFacilities.ToArray();
			_matCat = matCat;
			_selectedFacilityItems = selectedFacilityItems.ToArray();
			_hasSystemItem = _selectedFacilityItems.Any(i => i.Id == Guid.Empty);
			_considerGroup = null;
			_systemInventory = null;
			_systemAggregates = null;
			_items = null;
		}

		#endregion Constructors

		#region ---------- Private Methods (7) ----------

		/// <summary>
		/// Both builders merge per-facility inventory keys into one set, so a key held by several
		/// facilities appears once.
		/// </summary>
		HashSet<MaterialKey> BuildSystemInventory() {
			HashSet<MaterialKey> retVal = new HashSet<MaterialKey>();
			foreach(FacilityHandle facility in _allFacilities) {
				retVal.UnionWith(_data.GetFacilityInventory(facility, _matCat.Id));
			}
			return retVal;
		}

		HashSet<MaterialKey> BuildSystemAggregates() {
			HashSet<MaterialKey> retVal = new HashSet<MaterialKey>();
			foreach(FacilityHandle facility in _allFacilities) {
				retVal.UnionWith(_data.GetFacilityInventory(facility, AggregateProduct.TypeId));
			}
			return retVal;
		}

		/// <summary>
		/// Returns an empty array with no category or no selection; otherwise builds one row per
		/// qualifying licensed material plus its aggregate rows, then sorts and numbers them.
		/// </summary>
		MaterialPartCodeItem[] BuildFilteredPartCodeMaterials() {
			if(_matCat == null) {
				return new MaterialPartCodeItem[0]; // No material category selected.
			}
			if(_selectedFacilityItems == null || _selectedFacilityItems.Length == 0) {
				return new MaterialPartCodeItem[0]; // No facility selected;
			}

			// A consider group restricts inventory to the group's materials and suppresses
			// aggregate rows entirely.
			bool useConsiderGroup = !_considerGroup.IsNull;

			HashSet<MaterialKey> inventory;
			HashSet<MaterialKey> aggregates;
			// Inventory source order of precedence: consider group, then system-wide sets when the
			// system is selected, else the union over just the selected facilities.
			if(useConsiderGroup) {
				inventory = new HashSet<MaterialKey>(_considerGroup.MaterialList);
				aggregates = new HashSet<MaterialKey>();
			}
			else if(_hasSystemItem) {
				inventory = new HashSet<MaterialKey>(SystemInventory);
				aggregates = new HashSet<MaterialKey>(SystemAggregates);
			}
			else {
				inventory = new HashSet<MaterialKey>();
				foreach(FacilityItem facilityItem in _selectedFacilityItems) {
					inventory.UnionWith(_data.GetFacilityInventory(facilityItem.Facility, _matCat.Id));
				}
				aggregates = new HashSet<MaterialKey>();
				foreach(FacilityItem facilityItem in _selectedFacilityItems) {
					aggregates.UnionWith(_data.GetFacilityInventory(facilityItem.Facility, AggregateProduct.TypeId));
				}
			}

			List<MaterialPartCodeItem> retVal = new List<MaterialPartCodeItem>();
			foreach(MaterialHandle material in _matCat.LicensedMaterials) {
				bool materialInInventory = inventory.Contains(material.Key);
				
				// An obsolete material is skipped unless it is in inventory; even then its flag is
				// reset, so it only shows if some column below has a part code for it.
				if(material.IsObsolete) {
					if(!materialInInventory) {
						continue;
					}
					materialInInventory = false;
				}

				// One text entry per column, with an empty string where a column has no part code,
				// so the column positions stay aligned; partCodeLookup keys the found values by
				// column Id for the tooltip.
				TextList textList = new TextList();
				bool hasNullPartCodeValue = false;
				bool anySpecialOrder = false;
				Dictionary<Guid, PartCodeValueHandle> partCodeLookup = new Dictionary<Guid, PartCodeValueHandle>();
				// The system column comes first, keyed by Guid.Empty. A material outside inventory
				// is still listed if it or any of its part code items has a value.
				if(_hasSystemItem) {
					PartCodeMaterialHandle systemMaterial = SystemMatCatPartCodes.FindByMaterialID(material.Id);
					textList.Add(systemMaterial?.PartCodeValue.Text ?? string.Empty);

					if(systemMaterial != null) {
						partCodeLookup.Add(Guid.Empty, new PartCodeValueHandle(systemMaterial.PartCodeValue));
						if(!materialInInventory) {
							if(systemMaterial.PartCodeValue.HasValue || systemMaterial.PartCodeItemCollection.Any(i => i.PartCodeValue.HasValue)) {
								// Ensure that the material is added if it has any Part Codes on it
								materialInInventory = true;
							}
						}
					}
					// hasNullPartCodeValue is set whenever a column is missing or not special
					// order, not only when a value is null.
					if(systemMaterial != null && systemMaterial.PartCodeValue.IsSpecialOrder == true) {
						anySpecialOrder = true;
					}
					else {
						hasNullPartCodeValue = true;
					}
				}
				// Facility columns follow, in the lookup's enumeration order, with the same
				// inclusion and flag rules as the system column.
				foreach(KeyValuePair<Guid, MaterialCategoryPartCodes> lookup in FacilityMatCatPartCodesLookup) {
					PartCodeMaterialHandle facilityMaterial = lookup.Value.FindByMaterialID(material.Id);
					textList.Add(facilityMaterial?.PartCodeValue.Text ?? string.Empty);

					if(facilityMaterial != null) {
						partCodeLookup.Add(lookup.Key, new PartCodeValueHandle(facilityMaterial.PartCodeValue));
						if(!materialInInventory) {
							if(facilityMaterial.PartCodeValue.HasValue || facilityMaterial.PartCodeItemCollection.Any(i => i.PartCodeValue.HasValue)) {
								// Ensure that the material is added if it has any Part Codes on it
								materialInInventory = true;
							}
						}
					}

					if(facilityMaterial != null && facilityMaterial.PartCodeValue.IsSpecialOrder == true) {
						anySpecialOrder = true;
					}
					else {
						hasNullPartCodeValue = true;
					}
				}
				string displayText = textList.GetDisplayString();

				// Takes the unit of the first column that has a part code; if no column has one,
				// the value defaults to Guid.Empty.
				Guid? inventoryUnitId = partCodeLookup.Select(p => p.Value.InventoryUnitId).FirstOrDefault();
				if(inventoryUnitId == null) {
					inventoryUnitId = Guid.Empty;
				}
				bool? isSpecialOrder;
				// Example: the system column is special order and one facility has no entry, so
				// anySpecialOrder and hasNullPartCodeValue are both true and the result is null
				// (mixed). If every column is special order the result is true; if none is, it is
				// false.
				if(anySpecialOrder && hasNullPartCodeValue) {
					// Should use 3 state checkbox
					isSpecialOrder = null;
				}
				else {
					isSpecialOrder = anySpecialOrder;
				}

				MaterialPartCodeItem item = null;
				// Only real rows are wired to OnMaterialPartCodePropertyChanged so their edits
				// reach the collections.
				if(materialInInventory) {
					item = _matCat.CreatePartCode(material, _data, new PartCodeValueHandle(displayText, inventoryUnitId, isSpecialOrder), BuildTooltip(partCodeLookup));
					item.PropertyChanged += OnMaterialPartCodePropertyChanged;
					retVal.Add(item);
				}
				if(!useConsiderGroup) {
					// Add all aggregate materials that contain this material
					foreach(AggregateProductHandle aggregateProduct in _matCat.AggregateProductCollection.Where(a => a.MaterialId == material.Id)) {
						TextList aggregateTextList = new TextList();
						// The flags are reused from the material pass, so they must be cleared for
						// each aggregate.
						hasNullPartCodeValue = false;
						anySpecialOrder = false;
						Dictionary<Guid, PartCodeValueHandle> aggregatePartCodeLookup = new Dictionary<Guid, PartCodeValueHandle>();
						if(_hasSystemItem) {
							PartCodeMaterialHandle systemMaterial = SystemAggregatePartCodes.FindByMaterialID(aggregateProduct.Id);
							aggregateTextList.Add(systemMaterial?.PartCodeValue.Text ?? string.Empty);

							if(systemMaterial != null) {
								aggregatePartCodeLookup.Add(Guid.Empty, new PartCodeValueHandle(systemMaterial.PartCodeValue));
							}

							if(systemMaterial != null && systemMaterial.PartCodeValue.IsSpecialOrder == true) {
								anySpecialOrder = true;
							}
							else {
								hasNullPartCodeValue = true;
							}
						}
						foreach(KeyValuePair<Guid, MaterialCategoryPartCodes> lookup in FacilityAggregatePartCodesLookup) {
							PartCodeMaterialHandle facilityMaterial = lookup.Value.FindByMaterialID(aggregateProduct.Id);
							aggregateTextList.Add(facilityMaterial?.PartCodeValue.Text ?? string.Empty);

							if(facilityMaterial != null) {
								aggregatePartCodeLookup.Add(lookup.Key, new PartCodeValueHandle(facilityMaterial.PartCodeValue));
							}

							if(facilityMaterial != null && facilityMaterial.PartCodeValue.IsSpecialOrder == true) {
								anySpecialOrder = true;
							}
							else {
								hasNullPartCodeValue = true;
							}
						}

						string aggregateDisplayText = aggregateTextList.GetDisplayString();

						inventoryUnitId = aggregatePartCodeLookup.Select(p => p.Value.InventoryUnitId).FirstOrDefault();
						if(inventoryUnitId == null) {
							inventoryUnitId = Guid.Empty;
						}
						bool? aggregateIsSpecialOrder;
						if(anySpecialOrder && hasNullPartCodeValue) {
							// Should use 3 state checkbox
							aggregateIsSpecialOrder = null;
						}
						else {
							aggregateIsSpecialOrder = anySpecialOrder;
						}
						// An aggregate shows if any column has text for it or it is in the
						// aggregate inventory, even when its base material row was not added.
						if(aggregateDisplayText != string.Empty || aggregates.Contains(new MaterialKey(AggregateProduct.TypeId, aggregateProduct.Id))) {
							// The placeholder is neither added to the list nor subscribed; it only
							// serves as the base for MakeAggregate and is reused for later
							// aggregates of the same material.
							if(item == null) { // Create a fake Material Part Code for display
								item = _matCat.CreatePartCode(material, _data, new PartCodeValueHandle(displayText, PartCodeValueHandle.DefaultInventoryUnitId, isSpecialOrder), BuildTooltip(partCodeLookup));
							}
							MaterialPartCodeItem aggregateItem = item.MakeAggregate(aggregateProduct, new PartCodeValueHandle(aggregateDisplayText, inventoryUnitId, aggregateIsSpecialOrder), BuildTooltip(aggregatePartCodeLookup));
							aggregateItem.PropertyChanged += OnAggregatePartCodePropertyChanged;
							retVal.Add(aggregateItem);
						}
					}
				}
			}
			// Order numbers start at 1 and follow the sorted sequence.
			retVal.Sort();
			int order = 1;
			foreach(MaterialPartCodeItem materialItem in retVal) {
				materialItem.Order = order++;
			}
			// Rows are regrouped in the enumeration order of the consider group's inventory set,
			// and they keep the Order values already assigned. Aggregates are never added in this
			// mode, so each row is keyed by a distinct material in the dictionary.
			if(useConsiderGroup) {
				// Only include the materials in the consider group
				Dictionary<Guid, MaterialPartCodeItem> materialLookup = retVal.ToDictionary(a => a.MaterialId, a => a);
				retVal.Clear();
				foreach(var groupItem in inventory) {
					MaterialPartCodeItem item;
					if(materialLookup.TryGetValue(groupItem.EntityID, out item)) {
						retVal.Add(item);
					}
				}
			}
			return retVal.ToArray();
		}

		/// <summary>
		/// Produces one line per selected item, "name: text", joined by newlines; items with no
		/// entry in the lookup get an empty text after the colon.
		/// </summary>
		string BuildTooltip(Dictionary<Guid, PartCodeValueHandle> partCodeLookup) {
			StringBuilder builder = new StringBuilder();
			foreach(FacilityItem facility in _selectedFacilityItems) {
				if(builder.Length > 0) {
					builder.Append(Environment.NewLine);
				}
				var name = facility.Name;
				builder.Append(name);
				builder.Append(": ");
				PartCodeValueHandle partCode;
				builder.Append(partCodeLookup.TryGetValue(facility.Id, out partCode) ? partCode.Text : string.Empty);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Returns an enumerable collection of the selected facilities.
		/// </summary>
		public IEnumerable<FacilityHandle> GetSelectedFacilities() {
			// Lazily projects the selection array held when called; throws on enumeration if no
			// selection was ever set.
			return _selectedFacilityItems.Select(fi => fi.Facility);
		}

		/// <summary>
		/// Text and inventory unit edits are pushed to the system collection when shown and to
		/// every selected facility collection. A special-order change is copied to each
		/// delayed-selected row and pushed the same way. Either path sets HasChanges on the view
		/// model.
		/// </summary>
		public void OnMaterialPartCodePropertyChanged(object sender, PropertyChangedEventArgs e) {
			MaterialPartCodeItem materialPartCodeItem = sender as MaterialPartCodeItem;
			if(materialPartCodeItem == null) {
				throw new ArgumentOutOfRangeException(string.Format("Sender must be of type MaterialPartCodeItem but is of type {0}.", sender.GetType()));
			}

			if(e.PropertyName == nameof(PartCodeValueHandle.Text) ||  
				e.PropertyName == nameof(PartCodeValueHandle.InventoryUnitId) || 
				e.PropertyName == nameof(PartCodeValueHandle.InventoryUnitDisplayText)) {
				if(_hasSystemItem) {
					SystemMatCatPartCodes.OnMaterialPartCodeTextChanged(materialPartCodeItem);
				}
				foreach(MaterialCategoryPartCodes matCatPartCodes in FacilityMatCatPartCodesLookup.Values) {
					matCatPartCodes.OnMaterialPartCodeTextChanged(materialPartCodeItem);
				}
				_viewModel.HasChanges = true;
			}
			else if(e.PropertyName == nameof(PartCodeValueHandle.IsSpecialOrder)) {
				// Applies the sender's value to every row in the delayed selection, so one
				// checkbox change updates all selected rows.
				foreach(MaterialPartCodeItem other in _viewModel.SelectedMaterialItemsDelayed) {
					other.PartCodeValue.IsSpecialOrder = materialPartCodeItem.PartCodeValue.IsSpecialOrder;
					if(_hasSystemItem) {
						SystemMatCatPartCodes.OnMaterialIsSpecialOrderChanged(other);
					}
					foreach(MaterialCategoryPartCodes matCatPartCodes in FacilityMatCatPartCodesLookup.Values) {
						matCatPartCodes.OnMaterialIsSpecialOrderChanged(other);
					}
				}
				_viewModel.HasChanges = true;
			}
		}

		/// <summary>
		/// Same flow as the material handler, but it targets the aggregate part code collections.
		/// </summary>
		public void OnAggregatePartCodePropertyChanged(object sender, PropertyChangedEventArgs e) {
			MaterialPartCodeItem aggregatePartCodeItem = sender as MaterialPartCodeItem;
			if(aggregatePartCodeItem == null) {
				throw new ArgumentOutOfRangeException(string.Format("Sender must be of type MaterialPartCodeItem but is of type {0}.", sender.GetType()));
			}
			if(e.PropertyName == nameof(PartCodeValueHandle.Text) ||
				e.PropertyName == nameof(PartCodeValueHandle.InventoryUnitId)) {
				// Don't need to do InventoryUnitDisplayText since it can't be edited
				if(_hasSystemItem) {
					SystemAggregatePartCodes.OnMaterialPartCodeTextChanged(aggregatePartCodeItem);
				}
				foreach(MaterialCategoryPartCodes matCatPartCodes in FacilityAggregatePartCodesLookup.Values) {
					matCatPartCodes.OnMaterialPartCodeTextChanged(aggregatePartCodeItem);
				}
				_viewModel.HasChanges = true;
			}
			else if(e.PropertyName == nameof(PartCodeValueHandle.IsSpecialOrder)) {
				foreach(var other in _viewModel.SelectedMaterialItemsDelayed) {
					// Detaching before the assignment keeps the assignment from raising this
					// handler again for each row it updates.
					other.PropertyChanged -= OnAggregatePartCodePropertyChanged;
					other.PartCodeValue.IsSpecialOrder = aggregatePartCodeItem.PartCodeValue.IsSpecialOrder;
					other.PropertyChanged += OnAggregatePartCodePropertyChanged;
					if(_hasSystemItem) {
						SystemAggregatePartCodes.OnMaterialIsSpecialOrderChanged(other);
					}
					foreach(MaterialCategoryPartCodes matCatPartCodes in FacilityAggregatePartCodesLookup.Values) {
						matCatPartCodes.OnMaterialIsSpecialOrderChanged(other);
					}
				}
				_viewModel.HasChanges = true;
			}
		}

		#endregion Private Methods
	}
}
