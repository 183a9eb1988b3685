/*
 * Backs a dialog that lets the user tick materials across material categories and then appends one
 * attribute condition per ticked material to a labor cost calculation. Initialize must run first:
 * it stores the calculation, material mapping and cost category, builds the category list and the
 * item list for the current category, and creates the commands, which stay null if no calculation
 * is given. Switching category rebuilds the item list, while ticked materials are kept in a
 * dictionary keyed by material key, so choices survive category changes. Saving turns that
 * dictionary into conditions joined by Or inside one pair of parentheses and closes the dialog.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    public class MultipleAttributeConditionsViewModel : EmptyViewModel
    {
        #region Members

        private LaborCostCalculation _currentCalculation;
        private ListCollectionView _materialCategoriesView;
        private ListCollectionView _materialItemsView;
        private ICommand _cancelCommand;
        private ICommand _saveCommand;
        private ICommand _selectionChangedCommand;
        private ICommand _itemSelectedCommand;
        private MaterialCategoryModel _currentCategory;
        private ComponentDetailMapping _materialMapping;
        private LaborCostCategory _costCategory;
        /// <summary>
        /// Ticked materials from every category visited, keyed by material key so each material
        /// appears at most once; it is the source of both the restored ticks and the saved
        /// conditions.
        /// </summary>
        private Dictionary<MaterialKey, MaterialSelectionItem> _selectedMaterialItems;

        #endregion
        #region Properties

        public ListCollectionView MaterialCategoriesView
        {
            get { return _materialCategoriesView; }
            set
            {
                if (_materialCategoriesView != value)
                {
                    _materialCategoriesView = value;
                    OnPropertyChanged("MaterialCategoriesView");
                }
            }
        }

        public ListCollectionView MaterialItemsView
        {
            get { return _materialItemsView; }
            set
            {
                _materialItemsView = value;
                OnPropertyChanged("MaterialItemsView");
            }
        }

        public LaborCostCalculation CurrentCalculation
        {
            get { return _currentCalculation; }
            set { _currentCalculation = value; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public ICommand SaveCommand
        {
            get { return _saveCommand; }
        }

        public ICommand SelectionChangedCommand
        {
            get { return _selectionChangedCommand; }
        }

        public ICommand ItemSelectedCommand
        {
            get { return _itemSelectedCommand; }
        }
                
        #endregion
        #region Constructors

        public MultipleAttributeConditionsViewModel()
        {
            //Nothing needed here
        }

        #endregion
        #region Methods

        public void Initialize(LaborCostCalculation currentCalculation, ComponentDetailMapping materialMapping, LaborCostCategory costCategory)
        {
            CurrentCalculation = currentCalculation;
            _materialMapping = materialMapping;
            _costCategory = costCategory;
            // A fresh dictionary on each call discards ticks from any earlier use of the same view
            // model.
            _selectedMaterialItems = new Dictionary<MaterialKey, MaterialSelectionItem>();

            if (CurrentCalculation != null)
            {
                MaterialCategoriesView = new ListCollectionView(DataModel.Instance.MaterialCategoryCache.ToList());

                // The view's current item, which is the first category when the list is built,
                // decides which materials are listed at start.
                _currentCategory = MaterialCategoriesView.CurrentItem as MaterialCategoryModel;
                InitializeMaterialItemsList(_currentCategory);

                // Cancel only closes; nothing is written to the calculation.
                _cancelCommand = new DelegateCommand<object>(CloseView);
                _saveCommand = new DelegateCommand<object>(SaveView);
                _selectionChangedCommand = new DelegateCommand<object>(HandleSelectionChanged);
                _itemSelectedCommand = new DelegateCommand<MaterialSelectionItem>(HandlesMaterialItemSelectionChanged);
            }
        }

        

        private void HandleSelectionChanged(object param)
        {
            // Rebuilds the item list only when the current category really changed, so repeated
            // notifications for the same category keep the list and its ticks as they are.
            if (MaterialCategoriesView.CurrentItem as MaterialCategoryModel != _currentCategory)
            {
                _currentCategory = MaterialCategoriesView.CurrentItem as MaterialCategoryModel;
                InitializeMaterialItemsList(_currentCategory);
            }
        }

        private void HandlesMaterialItemSelectionChanged(MaterialSelectionItem materialSelectionItem)
        {
            // Keeps the dictionary in step with the tick box: a tick adds the item once, an untick
            // removes it, and a repeat of either is ignored.
            if (materialSelectionItem.IsSelected)
            {
                if (!_selectedMaterialItems.ContainsKey(materialSelectionItem.MaterialItem.Key))
                {
                    _selectedMaterialItems[materialSelectionItem.MaterialItem.Key] = materialSelectionItem;
                }
            }
            else if(_selectedMaterialItems.ContainsKey(materialSelectionItem.MaterialItem.Key))
            {
                _selectedMaterialItems.Remove(materialSelectionItem.MaterialItem.Key);
            }
        }

        private void CloseView(object param)
        {
            OnRequestClose();
        }

        private void SaveView(object param)
        {
            // The count taken before adding tells afterwards whether any condition was added, so
            // an empty selection leaves operands and parentheses untouched.
            int previousConditionCount = CurrentCalculation.AttributeConditionsCollection.Count;

            //add the condition
            var indx = 0;
            foreach (var item in _selectedMaterialItems)
            {
                ConditionBuilder cond = new ConditionBuilder();

                // use the number of current conditions plus 1 as the item order
                cond.ItemOrder = CurrentCalculation.ConditionsCollection.Count + 1;

                cond.Criteria = CriteriaType.EqualTo;
                cond.LaborCostCalculationsID = CurrentCalculation.Id;
                cond.VariableLeftType = ComponentDataType.Material;
                cond.VariableLeft = _materialMapping;
                cond.VariableLeftID = _materialMapping.Id;

                cond.IsAttributeCondition = true;
                // FilterValueId carries the category the material was listed under and
                // VariableRight the material's entity id as text, compared EqualTo against the
                // material mapping on the left.
                cond.FilterValueId = item.Value.MaterialCategoryId;
                cond.VariableRight = item.Value.MaterialItem.Key.EntityID.ToString();
                // Only the first new condition opens the parenthesis; the closing one is set on
                // the last condition after the loop.
                if (indx == 0)
                {
                    cond.ParenthesisLeft = "(";
                }

                indx++;
                CurrentCalculation.AttributeConditionsCollection.Add(cond);
            }

            // if conditions were added, set the missing operands to Or and append the closing parenthesis at the end
            if (previousConditionCount < CurrentCalculation.AttributeConditionsCollection.Count)
            {
                // Stops before the last condition, so with three new conditions A, B and C in an
                // empty collection, A and B get Or where they have no operand, C keeps its own,
                // and with the parentheses this gives (A Or B Or C); the closing parenthesis goes
                // on the last entry of AttributeConditions.
                for (int i = 0; i < CurrentCalculation.AttributeConditionsCollection.Count - 1; i++)
                {
                    var laborCalc = CurrentCalculation.AttributeConditionsCollection[i];
                    if (laborCalc.Operand == OperandType.None)
                    {
                        laborCalc.Operand = OperandType.Or;
                    }
                }

                var lastConditionSet = CurrentCalculation.AttributeConditions.Last();
                if (lastConditionSet != null)
                {
                    lastConditionSet.ParenthesisRight = ")";
                }
            }

            // The dialog closes after saving whether or not anything was ticked.
            CloseView(param);
        }
    
        private void InitializeMaterialItemsList(MaterialCategoryModel category)
        {
            // Lists the category's materials for the cost category's organization, and each new
            // item starts ticked when its key is already in the dictionary, restoring choices made
            // before switching away.
            MaterialItemsView = new ListCollectionView(MaterialApi.Definitions.GetMaterials(category, _costCategory.ConfigurationBlock.Organization, true).Select(mat => new MaterialSelectionItem(mat.Entity, category.Id, _selectedMaterialItems.ContainsKey(mat.Key))).ToList());
        }
        
        #endregion
    }
}
