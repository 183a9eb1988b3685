using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties.BillOfMaterials;
using LormeNix.DisplayProperties;

// The bill of materials view's presenter (part 020's BomView keeps one per job; its BomControl,
// shopping cart and details grids read it). Written from those callers: the job's shopping cart as
// shown, a tab per material kind with the cart rows and the details listed there, what the job has
// selected, and the shopping cart schemes kept in the program settings.
namespace Daldaren.ServiceInterfaces.BillOfMaterials
{
    /// <summary>
    /// What the details grid lists: the materials of the job's selection, those of the
    /// consolidation groups chosen in the cart grid, a list the details grid chose itself, or the
    /// materials straight from the model.
    /// </summary>
    public enum MaterialDetailsPopulationMode
    {
        SelectedGroup,
        ConsolidationGroups,
        Specific,
        FromModel
    }

    /// <summary>
    /// The part of the cart a tab's grids mark: the model materials the job has selected and the
    /// consolidation groups (their display keys) that hold them.
    /// </summary>
    public class BomShoppingCartData
    {
        public List<ModelDataMaterial> ModelSelectedMaterials { get; } = new List<ModelDataMaterial>();

        public HashSet<Guid> ModelSelectedConsolidationGroupKeys { get; } = new HashSet<Guid>();
    }

    /// <summary>
    /// A tab of the bill of materials: the consolidation groups of the tab's kind its cart grid shows
    /// (grouped there by their cart and material groups), the details it lists, and its marked part
    /// of the cart.
    /// </summary>
    public class BomTabData
    {
        public BomTabData(BOMTabGroups tabGroup)
        {
            TabGroup = tabGroup;
        }

        public BOMTabGroups TabGroup { get; }

        public BindingList<DisplayConsolidationGroup> DataSource { get; } = new BindingList<DisplayConsolidationGroup>();

        public BindingList<ModelDataMaterial> MaterialDetails { get; } = new BindingList<ModelDataMaterial>();

        public BomShoppingCartData ShoppingCartData { get; } = new BomShoppingCartData();

        /// <summary>
        /// Whether a consolidation group's material is of the tab's kind: every group for all
        /// materials, else the group whose material category names the tab (spaces and case aside).
        /// </summary>
        public bool Holds(ConsolidationGroup group)
        {
            if (TabGroup == BOMTabGroups.AllMaterials)
                return true;
            string category = (group?.MaterialCategory ?? string.Empty).Replace(" ", string.Empty);
            return string.Equals(category, TabGroup.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }

    public partial class BomViewPresenter : IViewPresenter
    {
        /// <summary>What a flush drops: the rows read from the model, or the shopping cart as well.</summary>
        public enum FlushClearType
        {
            ClearModelData,
            ClearAll
        }

        private readonly Dictionary<BOMTabGroups, BomTabData> _bomTabs;
        private readonly List<Func<List<Guid>>> _selectedEntitiesHandlers = new List<Func<List<Guid>>>();
        private DisplayShoppingCart _shoppingCart;
        private List<ModelDataMaterial> _modelMaterials;

        public BomViewPresenter(IViewRouter viewRouter)
        {
            ViewRouter = viewRouter;
            _bomTabs = AvailableTabGroups.ToDictionary(tab => tab, tab => new BomTabData(tab));
        }

        /// <summary>The router of the job whose bill of materials is shown.</summary>
        public IViewRouter ViewRouter { get; set; }

        private IJobPortalEx JobPortal => (ViewRouter as IViewRouterEx)?.JobPortal;

        private IJob Job => JobPortal?.Job;

        /// <summary>The tabs' data, by tab.</summary>
        public IReadOnlyDictionary<BOMTabGroups, BomTabData> BomTabs => _bomTabs;

        /// <summary>What the details grids list; a change is applied at the next update.</summary>
        public MaterialDetailsPopulationMode DetailsMode { get; set; } = MaterialDetailsPopulationMode.SelectedGroup;

        /// <summary>The material group the manage-materials command works on (the one the user picked).</summary>
        public Guid CurrentMaterialGroup { get; set; }

        /// <summary>
        /// True while the job's change being shown came from an undo or redo: the cart the job holds is
        /// then shown as it is, not accumulated anew.
        /// </summary>
        public bool IsUndoRedoEvent { get; set; }

        /// <summary>
        /// The job's shopping cart as shown, built from the job on first use (an empty cart for a job
        /// that builds none).
        /// </summary>
        public DisplayShoppingCart ShoppingCart
        {
            get
            {
                if (_shoppingCart == null)
                {
                    _shoppingCart = Job?.BuildShoppingCart() ?? new DisplayShoppingCart(new ShoppingCart());
                    _shoppingCart.Job = Job;
                    AttachMaterials(_shoppingCart);
                }
                return _shoppingCart;
            }
        }

        /// <summary>
        /// Puts the model's materials under the consolidation groups that consolidate them (by the
        /// groups' entity ids), each material knowing its material group.
        /// </summary>
        private void AttachMaterials(DisplayShoppingCart cart)
        {
            Dictionary<Guid, ModelDataMaterial> byId = ModelMaterials.ToDictionary(m => m.ID);
            foreach (DisplayMaterialGroup materialGroup in cart.SelectMany(g => g))
            {
                foreach (DisplayConsolidationGroup consolidation in materialGroup)
                {
                    consolidation.Clear();
                    foreach (Guid id in consolidation.ContainedGroup.EntityIDS)
                    {
                        ModelDataMaterial material;
                        if (byId.TryGetValue(id, out material))
                        {
                            material.MaterialGroup = materialGroup;
                            consolidation.Add(material);
                        }
                    }
                }
            }
        }

        /// <summary>The model's materials, each once, read from the job on first use after a flush.</summary>
        private List<ModelDataMaterial> ModelMaterials
        {
            get
            {
                if (_modelMaterials == null)
                    _modelMaterials = CreateMaterialsForTheBOMReport(Job).ToList();
                return _modelMaterials;
            }
        }

        /// <summary>
        /// The grids' own selections are asked for through these handlers (the ids of the rows
        /// selected in a grid).
        /// </summary>
        public void SubscribeSelectedEntitiesHandler(Func<List<Guid>> handler)
        {
            if (handler != null && !_selectedEntitiesHandlers.Contains(handler))
                _selectedEntitiesHandlers.Add(handler);
        }

        public void UnSubscribeSelectedEntitiesHandler(Func<List<Guid>> handler)
        {
            _selectedEntitiesHandlers.Remove(handler);
        }

        /// <summary>The ids the grids have selected, each once.</summary>
        private HashSet<Guid> GridSelectedIds()
        {
            var ids = new HashSet<Guid>();
            foreach (Func<List<Guid>> handler in _selectedEntitiesHandlers.ToList())
                ids.UnionWith(handler() ?? new List<Guid>());
            return ids;
        }

        /// <summary>The ids of the entities the job has selected.</summary>
        private HashSet<Guid> JobSelectedIds()
        {
            var ids = new HashSet<Guid>();
            HitTestDetailCollection selection = JobPortal?.Job?.SelectedItems;
            if (selection == null)
                return ids;
            foreach (HitTestDetail detail in selection)
            {
                if (detail.Entity is IEntity entity)
                    ids.Add(entity.ID);
            }
            return ids;
        }

        /// <summary>
        /// Shows the job's cart and selection again: each tab's cart rows, its part of the cart the job
        /// has selected, and the details the details mode asks for.
        /// </summary>
        public void Update()
        {
            DisplayShoppingCart cart = ShoppingCart;
            HashSet<Guid> jobSelection = JobSelectedIds();
            HashSet<Guid> gridSelection = GridSelectedIds();
            foreach (ModelDataMaterial material in ModelMaterials)
                material.Selected = jobSelection.Contains(material.ID);
            foreach (BomTabData tab in _bomTabs.Values)
            {
                List<DisplayConsolidationGroup> groups = cart.SelectMany(g => g).SelectMany(m => m).Where(c => tab.Holds(c.ContainedGroup)).ToList();
                tab.DataSource.RaiseListChangedEvents = false;
                tab.DataSource.Clear();
                foreach (DisplayConsolidationGroup group in groups)
                    tab.DataSource.Add(group);
                tab.DataSource.RaiseListChangedEvents = true;
                tab.DataSource.ResetBindings();

                tab.ShoppingCartData.ModelSelectedMaterials.Clear();
                tab.ShoppingCartData.ModelSelectedConsolidationGroupKeys.Clear();
                foreach (DisplayConsolidationGroup group in groups)
                {
                    if (group.ContainedGroup.EntityIDS.Any(jobSelection.Contains))
                        tab.ShoppingCartData.ModelSelectedConsolidationGroupKeys.Add(group.Key);
                }
                tab.ShoppingCartData.ModelSelectedMaterials.AddRange(ModelMaterials.Where(m => jobSelection.Contains(m.ID)
                    && groups.Any(g => g.ContainedGroup.EntityIDS.Contains(m.ID))));

                UpdateMaterialDetails(tab, groups, gridSelection);
            }
            IsUndoRedoEvent = false;
        }

        void IViewPresenter.Update()
        {
            Update();
        }

        /// <summary>
        /// The details a tab lists, by the details mode: the job's selected materials; the materials of
        /// the consolidation groups selected in the grids; the model's materials of the tab's kind; a
        /// list the details grid chose is kept.
        /// </summary>
        private void UpdateMaterialDetails(BomTabData tab, List<DisplayConsolidationGroup> groups, HashSet<Guid> gridSelection)
        {
            IEnumerable<ModelDataMaterial> details;
            switch (DetailsMode)
            {
                case MaterialDetailsPopulationMode.Specific:
                    return;
                case MaterialDetailsPopulationMode.ConsolidationGroups:
                    HashSet<Guid> ids = new HashSet<Guid>(groups.Where(g => gridSelection.Contains(g.Key) || gridSelection.Contains(g.ContainedGroup.Id))
                        .SelectMany(g => g.ContainedGroup.EntityIDS));
                    details = ModelMaterials.Where(m => ids.Contains(m.ID));
                    break;
                case MaterialDetailsPopulationMode.FromModel:
                    HashSet<Guid> held = new HashSet<Guid>(groups.SelectMany(g => g.ContainedGroup.EntityIDS));
                    details = tab.TabGroup == BOMTabGroups.AllMaterials ? ModelMaterials : ModelMaterials.Where(m => held.Contains(m.ID));
                    break;
                default:
                    details = tab.ShoppingCartData.ModelSelectedMaterials;
                    break;
            }
            tab.MaterialDetails.RaiseListChangedEvents = false;
            tab.MaterialDetails.Clear();
            foreach (ModelDataMaterial material in details.ToList())
                tab.MaterialDetails.Add(material);
            tab.MaterialDetails.RaiseListChangedEvents = true;
            tab.MaterialDetails.ResetBindings();
        }

        /// <summary>The details list a tab's details grid shows.</summary>
        public IBindingList GetMaterialDetails(BOMTabGroups tabGroup)
        {
            return _bomTabs[tabGroup].MaterialDetails;
        }

        /// <summary>
        /// The columns of a grid: the model materials' for the details grid, the consolidation groups'
        /// (the cart grid's rows) for the cart grid.
        /// </summary>
        public IEnumerable<ColumnSetting> GetColumnData(ColumnDataType columnDataType)
        {
            if (columnDataType == ColumnDataType.Material)
                return SearchAndViewPresenter.GenerateGridColumns(typeof(ModelDataMaterial)).ToList();
            // The consolidation group's own properties: not the count and capacity of its list of materials.
            return SearchAndViewPresenter.GenerateGridColumns(typeof(DisplayConsolidationGroup))
                .Where(column => typeof(DisplayConsolidationGroup).GetProperty(column.PropertyName)?.DeclaringType == typeof(DisplayConsolidationGroup)).ToList();
        }

        /// <summary>Drops the rows read from the model; the next update reads them again.</summary>
        public void Flush()
        {
            Flush(FlushClearType.ClearModelData);
        }

        void IViewPresenter.Flush()
        {
            Flush(FlushClearType.ClearAll);
        }

        /// <summary>Drops the rows read from the model and, for ClearAll, the cart as shown (built anew from the job).</summary>
        public void Flush(FlushClearType clearType)
        {
            _modelMaterials = null;
            if (clearType == FlushClearType.ClearAll)
                _shoppingCart = null;
        }

        /// <summary>Display properties do not change the cart; its rows are read again at the next update.</summary>
        public void DisplayPropertiesUpdated(IDisplayProperties updatedProperties)
        {
            _modelMaterials = null;
        }

        /// <summary>
        /// Puts the job's model materials into the cart again: the job's cart is built anew from the
        /// model (an undo or redo keeps the cart the job holds).
        /// </summary>
        public void AccumulateShoppingCart()
        {
            if (!IsUndoRedoEvent)
                _shoppingCart = null;
            _modelMaterials = null;
        }

        /// <summary>
        /// Moves dragged materials into the material group of the row they were dropped on: out of the
        /// consolidation groups that held them, into the target group's first consolidation group (a
        /// new one when it has none).
        /// </summary>
        public void DragDrop(IDragDrop target, ModelDataMaterial[] materials)
        {
            MaterialGroup targetGroup = target?.TargetMaterialGroup?.ContainedGroup;
            if (targetGroup == null || materials == null || materials.Length == 0)
                return;
            HashSet<Guid> ids = new HashSet<Guid>(materials.Select(m => m.ID));
            foreach (ConsolidationGroup group in ShoppingCart.ContainedCart.SelectMany(g => g).SelectMany(m => m))
                group.EntityIDS.RemoveAll(ids.Contains);
            ConsolidationGroup into = targetGroup.FirstOrDefault();
            if (into == null)
            {
                into = new ConsolidationGroup();
                targetGroup.Add(into);
            }
            into.EntityIDS.AddRange(ids);
            _shoppingCart = new DisplayShoppingCart(ShoppingCart.ContainedCart) { Job = Job };
            AttachMaterials(_shoppingCart);
        }

        /// <summary>
        /// Gives a material group's materials back to the cart's own grouping: the group's
        /// consolidation groups are emptied, and the cart is accumulated again from the model.
        /// </summary>
        public void ResetMaterialGroup(Guid materialGroupId)
        {
            MaterialGroup group = ShoppingCart.ContainedCart.SelectMany(g => g).FirstOrDefault(m => m.Id == materialGroupId);
            if (group == null)
                return;
            foreach (ConsolidationGroup consolidation in group)
                consolidation.EntityIDS.Clear();
            _shoppingCart = null;
            _modelMaterials = null;
        }

        /// <summary>The tab shown now: its details are listed again for the grids' selection of now.</summary>
        public void TabChange(BOMTabGroups tabGroup)
        {
            BomTabData tab = _bomTabs[tabGroup];
            List<DisplayConsolidationGroup> groups = ShoppingCart.SelectMany(g => g).SelectMany(m => m).Where(c => tab.Holds(c.ContainedGroup)).ToList();
            UpdateMaterialDetails(tab, groups, GridSelectedIds());
        }

        /// <summary>A tab is shown when it is the whole list or its kind has consolidation groups in the cart.</summary>
        public bool ShouldShowTab(BOMTabGroups tabGroup)
        {
            if (tabGroup == BOMTabGroups.AllMaterials)
                return true;
            BomTabData tab = _bomTabs[tabGroup];
            return ShoppingCart.SelectMany(g => g).SelectMany(m => m).Any(c => tab.Holds(c.ContainedGroup));
        }

        /// <summary>Managing materials is offered on every tab of a cart that has material groups.</summary>
        public bool ShouldShowManageMaterialsCommand(BOMTabGroups tabGroup)
        {
            return _bomTabs.ContainsKey(tabGroup) && ShoppingCart.ContainedCart.Any(g => g.Count > 0);
        }

        /// <summary>Resetting a material group is offered while the cart has material groups to reset.</summary>
        public bool ShouldShowResetMaterialGroupCommand()
        {
            return ShoppingCart.ContainedCart.Any(g => g.Count > 0);
        }

        /// <summary>The library of shopping cart schemes kept in the program settings (a copy to edit).</summary>
        public ShoppingCartPropertiesContainer GetShoppingCartsFromLibrary()
        {
            ShoppingCartPropertiesContainer library = ProgramSettings.GetProgramSetting<ShoppingCartPropertiesContainer>();
            return library == null ? new ShoppingCartPropertiesContainer() : (ShoppingCartPropertiesContainer)library.Clone();
        }

        /// <summary>Keeps the edited library of shopping cart schemes in the program settings.</summary>
        public void SaveShoppingCartProgramSettings(DisplayShoppingCartPropertiesContainer displayScheme)
        {
            if (displayScheme == null)
                return;
            ProgramSettings.AddProgramSetting(typeof(ShoppingCartPropertiesContainer), displayScheme.ContainedProperties, true);
        }

        /// <summary>
        /// Brings the library's copy of the cart's scheme in line with the cart: the scheme of the
        /// cart's name is replaced by the cart's (added when the library has none, or when asked to).
        /// </summary>
        public void SyncSchemes(bool addMissing)
        {
            string name = ShoppingCart.ContainedCart.Props.Name;
            if (string.IsNullOrEmpty(name))
                return;
            ShoppingCartPropertiesContainer library = GetShoppingCartsFromLibrary();
            ShoppingCartProperties scheme = library.Find(name);
            if (scheme == null && !addMissing)
                return;
            if (scheme != null)
                library.Remove(scheme);
            library.Add(new ShoppingCartProperties { Name = name, ID = ShoppingCart.ContainedCart.Id });
            ProgramSettings.AddProgramSetting(typeof(ShoppingCartPropertiesContainer), library, true);
        }
    }
}

// What part 020's shopping cart grid reads of the cart's groups: a material group left out of the
// cart and its places in the cart's orders, a consolidation group's user changes, and the cart's
// totals. Written from those callers.
namespace Daldaren.ServiceInterfaces.BillOfMaterials
{
    public partial class MaterialGroup
    {
        /// <summary>Whether the group is left out of the cart (its rows are shown apart).</summary>
        public bool IsExcluded
        {
            get { return Props.IsExcluded; }
            set { Props.IsExcluded = value; }
        }

        /// <summary>The group's place in the cart's sorted order (its group rows are sorted by it).</summary>
        public int SortedIndex { get; set; }

        /// <summary>The group's place in the order the user gave the cart's groups.</summary>
        public int MyShoppingCartSortIndex { get; set; }
    }

    public partial class DisplayShoppingCart
    {
        /// <summary>The cost of the cart: its consolidation groups' costs, the excluded material groups' left out.</summary>
        public float TotalCost => IncludedGroups().Sum(group => group.DisplayedTotalCost);

        /// <summary>The price of the cart: its consolidation groups' prices, the excluded material groups' left out.</summary>
        public float TotalPrice => IncludedGroups().Sum(group => group.DisplayedTotalPrice);

        private IEnumerable<Daldaren.ServiceInterfaces.Options.ConsolidationGroup> IncludedGroups()
        {
            return ContainedCart.SelectMany(cartGroup => cartGroup).Where(materialGroup => !materialGroup.IsExcluded).SelectMany(materialGroup => materialGroup);
        }
    }
}

namespace Daldaren.ServiceInterfaces.Options
{
    public partial class ConsolidationGroup
    {
        /// <summary>The quantity the user set in place of the accumulated one; null when none was set.</summary>
        public float? ModifiedQuantity { get; set; }

        /// <summary>The part code the user set; null when none was set.</summary>
        public string ModifiedPartCode { get; set; }

        /// <summary>The inventory unit the user set; null when none was set.</summary>
        public string ModifiedInventoryUnit { get; set; }

        /// <summary>The wastage the user set; null when none was set.</summary>
        public float? ModifiedWastage { get; set; }

        /// <summary>A group that consolidates no model material.</summary>
        public bool IsEmptyGroup => EntityIDS.Count == 0;
    }
}

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    public partial class ModelData
    {
        /// <summary>
        /// Whether the job has the item's entity selected: the presenters showing the item set it at
        /// each update (the bill of materials' details grid selects these rows).
        /// </summary>
        public bool Selected { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.BillOfMaterials
{
    /// <summary>
    /// A consolidation group as the cart grid shows it: a row of the group's figures (the user's
    /// changes before the accumulated ones), whose detail rows are the model materials it holds,
    /// and which drags those materials and takes dropped ones into its material group.
    /// </summary>
    public partial class DisplayConsolidationGroup : List<ModelDataMaterial>, IDragDrop
    {
        public DisplayConsolidationGroup(ConsolidationGroup group, DisplayMaterialGroup materialGroup)
            : this(group)
        {
            ContainingMaterialGroup = materialGroup;
        }

        /// <summary>The material group the consolidation group stands in.</summary>
        [Browsable(false)]
        public DisplayMaterialGroup ContainingMaterialGroup { get; }

        [DisplayName("Material")]
        public string MaterialName => ContainedGroup.DisplayedMaterialName;

        [DisplayName("Material Group")]
        public string MaterialGroupName => ContainingMaterialGroup?.Name;

        /// <summary>The quantity: the user's, else the accumulated one; setting it keeps the user's.</summary>
        [DisplayName("Quantity")]
        public float AccumulatedQuantity
        {
            get { return ContainedGroup.ModifiedQuantity ?? ContainedGroup.DisplayedQuantity; }
            set { ContainedGroup.ModifiedQuantity = value; }
        }

        [DisplayName("Part Code")]
        public string PartCode
        {
            get { return ContainedGroup.ModifiedPartCode ?? ContainedGroup.DisplayedPartCode; }
            set { ContainedGroup.ModifiedPartCode = value; }
        }

        [DisplayName("Inventory Unit")]
        public string InventoryUnit
        {
            get { return ContainedGroup.ModifiedInventoryUnit ?? ContainedGroup.DisplayedInventoryUnit; }
            set { ContainedGroup.ModifiedInventoryUnit = value; }
        }

        /// <summary>The wastage the user set; none (0) until then.</summary>
        [DisplayName("Wastage")]
        public float MaterialWastage
        {
            get { return ContainedGroup.ModifiedWastage ?? 0f; }
            set { ContainedGroup.ModifiedWastage = value; }
        }

        [DisplayName("Rule")]
        public string RuleName => ContainedGroup.DisplayedRuleName;

        /// <summary>Materials can be dragged out of a group that holds any.</summary>
        bool IDragDrop.CanDrag => Count > 0;

        DisplayMaterialGroup IDragDrop.TargetMaterialGroup => ContainingMaterialGroup;

        IEnumerable<object> IDragDrop.ContainedModelData()
        {
            return this.Cast<object>().ToList();
        }
    }

    public partial class DisplayMaterialGroup
    {
        /// <summary>The material group's name.</summary>
        public string Name => ContainedGroup.Props.Name;

        /// <summary>Whether the material group is left out of the cart.</summary>
        public bool IsExcluded
        {
            get { return ContainedGroup.IsExcluded; }
            set { ContainedGroup.IsExcluded = value; }
        }

        /// <summary>The material group's place in the cart's sorted order.</summary>
        public int SortedIndex
        {
            get { return ContainedGroup.SortedIndex; }
            set { ContainedGroup.SortedIndex = value; }
        }

        /// <summary>The material group's place in the user's order of the cart.</summary>
        public int MyShoppingCartSortIndex
        {
            get { return ContainedGroup.MyShoppingCartSortIndex; }
            set { ContainedGroup.MyShoppingCartSortIndex = value; }
        }

        /// <summary>The cost of the material group: its consolidation groups' costs.</summary>
        public float TotalCost => ContainedGroup.Sum(group => group.DisplayedTotalCost);

        /// <summary>The price of the material group: its consolidation groups' prices.</summary>
        public float TotalPrice => ContainedGroup.Sum(group => group.DisplayedTotalPrice);

        /// <summary>The material of that id among the group's consolidation groups, and the consolidation group holding it; null when none holds it.</summary>
        public ModelDataMaterial GetMaterial(Guid materialId, ref DisplayConsolidationGroup consolidationGroup)
        {
            foreach (DisplayConsolidationGroup group in this)
            {
                ModelDataMaterial material = group.FirstOrDefault(m => m.ID == materialId);
                if (material != null)
                {
                    consolidationGroup = group;
                    return material;
                }
            }
            return null;
        }
    }

    public partial class DisplayShoppingCartGroup
    {
        /// <summary>The material of that id in the cart group; null when the group holds none.</summary>
        public ModelDataMaterial GetMaterial(Guid materialId)
        {
            return GetAllMaterials(m => m.ID == materialId).FirstOrDefault();
        }

        /// <summary>The cart group's materials that pass the test, in order.</summary>
        public IEnumerable<ModelDataMaterial> GetAllMaterials(Func<ModelDataMaterial, bool> test)
        {
            return this.SelectMany(materialGroup => materialGroup).SelectMany(consolidation => consolidation).Where(test ?? (m => true)).ToList();
        }
    }
}

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    public partial class ModelDataMaterial
    {
        /// <summary>The material group of the shopping cart the material is shown in; null outside a cart.</summary>
        [Browsable(false)]
        public Daldaren.ServiceInterfaces.BillOfMaterials.DisplayMaterialGroup MaterialGroup { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.BillOfMaterials
{
    public partial class BomGroupProperties
    {
        /// <summary>Whether the viewer application shows the cart (only carts marked so are shown there).</summary>
        public bool ViewableInViewer { get; set; }

        /// <summary>Whether the cart's header shows its cost and price.</summary>
        public bool DisplayCostAndPrice { get; set; }
    }

    public partial class ShoppingCart
    {
        private IEnumerable<ConsolidationGroup> ConsolidationGroups => this.SelectMany(g => g).SelectMany(m => m);

        /// <summary>
        /// Drops the user's changes to the consolidation groups (quantity, part code, inventory unit,
        /// wastage); with includeNotes their notes too.
        /// </summary>
        public void ClearUserModifications(bool includeNotes)
        {
            foreach (ConsolidationGroup group in ConsolidationGroups)
            {
                group.ModifiedQuantity = null;
                group.ModifiedPartCode = null;
                group.ModifiedInventoryUnit = null;
                group.ModifiedWastage = null;
                if (includeNotes)
                    group.ModifiedNote = null;
            }
        }

        /// <summary>
        /// Whether the user changed the consolidation group that holds the material; conditionId is
        /// that group's id (empty when no group holds it).
        /// </summary>
        public bool IsMaterialUserModified(ModelDataMaterial material, out Guid conditionId)
        {
            conditionId = Guid.Empty;
            if (material == null)
                return false;
            ConsolidationGroup group = ConsolidationGroups.FirstOrDefault(g => g.EntityIDS.Contains(material.ID));
            if (group == null)
                return false;
            conditionId = group.Id;
            return group.ModifiedQuantity.HasValue || group.ModifiedPartCode != null || group.ModifiedInventoryUnit != null
                || group.ModifiedWastage.HasValue || !string.IsNullOrEmpty(group.ModifiedNote);
        }
    }

    public partial class DisplayShoppingCart
    {
        /// <summary>The job the cart is of (its settings are the job's).</summary>
        public IJob Job { get; set; }

        /// <summary>The cart's scheme as the property grid edits it: its name and identity.</summary>
        public DisplayShoppingCartProperties CreateDisplayProperties()
        {
            return new DisplayShoppingCartProperties(new ShoppingCartProperties { Name = ContainedCart.Props.Name, ID = ContainedCart.Id });
        }

        /// <summary>The cart takes the edited scheme's name.</summary>
        public void ApplySettings(DisplayShoppingCartProperties properties)
        {
            if (properties?.ContainedProperties == null)
                return;
            ContainedCart.Props.Name = properties.ContainedProperties.Name;
        }

        /// <summary>
        /// Drops the consolidation groups that hold no material and the material groups left empty,
        /// and numbers the material groups in name order (their sorted index).
        /// </summary>
        public void CleanAndSort(DisplayShoppingCartProperties properties)
        {
            foreach (ShoppingCartGroup cartGroup in ContainedCart)
            {
                foreach (MaterialGroup materialGroup in cartGroup)
                    materialGroup.RemoveAll(group => group.IsEmptyGroup);
                cartGroup.RemoveAll(materialGroup => materialGroup.Count == 0);
            }
            int index = 0;
            foreach (MaterialGroup materialGroup in ContainedCart.SelectMany(g => g).OrderBy(m => m.Props.Name ?? string.Empty, StringComparer.CurrentCultureIgnoreCase))
                materialGroup.SortedIndex = index++;
        }

        /// <summary>
        /// Numbers the material groups in the cart's own order (the user's order of the cart); with
        /// resetSorting the sorted order starts from it too.
        /// </summary>
        public void UpdateAccumulationSchemes(bool resetSorting)
        {
            int index = 0;
            foreach (MaterialGroup materialGroup in ContainedCart.SelectMany(g => g))
            {
                materialGroup.MyShoppingCartSortIndex = index;
                if (resetSorting)
                    materialGroup.SortedIndex = index;
                index++;
            }
        }
    }
}
