/*
 * Carries one snapshot of the quick-input state for a material entry: the composite item,
 * material, on/off flag, input mode, stock-length view, cost category, list-mode flag and the
 * owning add-material view model. The constructor stores each argument in a readonly field, and
 * each property only returns its field, so nothing changes after construction. Receivers only read
 * the properties; no logic runs here.
 */
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public class QuickInputToggledMessage : MaterialEntryMessage
    {
        private readonly CompositeItem _item;
        private readonly bool _isQuickInputEnabled;
        private readonly IMaterialModel _material;
        private readonly QuickInputModeTypes _inputMode;
        /// <summary>
        /// Holds the caller's view object itself, not a copy, so a receiver that sorts, filters or
        /// moves its current item changes the view the sender sees.
        /// </summary>
        private readonly ListCollectionView _stockLengthListView;
        private readonly IMaterialCostCategoryModel _costCategory;
        private readonly bool _isInStandardItemListMode;
        private readonly AddMaterialViewModel _addMaterialViewModel;

        public IMaterialCostCategoryModel CostCategory
        {
            get { return _costCategory; }
        }
        public CompositeItem Item
        {
            get { return _item; }
        }
        public bool IsQuickInputEnabled
        {
            get { return _isQuickInputEnabled; }
        }
        public IMaterialModel Material
        {
            get { return _material; }
        }
        public QuickInputModeTypes InputMode
        {
            get { return _inputMode; }
        }
        public ListCollectionView StockLengthListView
        {
            get { return _stockLengthListView; }
        }
        public bool IsInStandardItemListMode
        {
            get { return _isInStandardItemListMode; }
        }
        public AddMaterialViewModel AddMaterialViewModel
        {
            get { return _addMaterialViewModel; }
        }

        /// <summary>
        /// No argument is checked, so a null passes straight through to its property; the two bool
        /// parameters share a type, so swapping them at a call site still compiles.
        /// </summary>
        public QuickInputToggledMessage(CompositeItem item, IMaterialModel material, bool isQuickInputEnabled, QuickInputModeTypes inputMode, ListCollectionView stockLengthListView, IMaterialCostCategoryModel costCategory, bool isInStandardItemListMode, AddMaterialViewModel addMaterialViewModel)
        {
            _item = item;
            _material = material;
            _isQuickInputEnabled = isQuickInputEnabled;
            _inputMode = inputMode;
            _stockLengthListView = stockLengthListView;
            _costCategory = costCategory;
            _isInStandardItemListMode = isInStandardItemListMode;
            _addMaterialViewModel = addMaterialViewModel;
        }
    }
}
