/*
 * Drives a dialog in which the user marks structures and sets across transactions to receive a
 * list of pending items. The constructor clones the incoming trees, so every add, rename and
 * remove here changes only the working copies exposed as MultipleStructureMaterials. The tree
 * commands are gated by can-execute checks, and UpdateCommands re-queries those checks whenever
 * selection or name editing changes. On OK, each pending item is copied under every selected
 * structure or set, those selections are cleared, and the dialog closes with true. Cancel closes
 * with false, after a confirmation if anything is still selected.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.Helpers;
using LormeNix.Projects.UI.Items.UserControls;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using Prism.Commands;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
   public class MultipleStructureMaterialsViewModel : ValidatableViewModel
   {
      /// <summary>
      /// Working copy of the transaction trees, filled with clones in the constructor; every change
      /// the dialog makes lands here.
      /// </summary>
      private readonly ObservableCollection<MultipleStructureMaterialTransactionDisplayModel> _multipleStructureMaterialsData;
      /// <summary>
      /// Pending items, held as the caller's collection rather than a copy. OK reads them once for
      /// each selected node.
      /// </summary>
      private readonly ObservableCollection<AddedItemModel> _itemsToBeAdded;
      private readonly bool _isPriceVisible;
      private readonly bool _isReportGroupsVisible;
      private readonly ObservableCollection<IdValuePair> _reportGroupList;
      private readonly ItemCreatorUpdater _itemCreatorUpdater;

      private readonly DelegateCommand<MultipleStructureMaterialDisplayModel> _projectTreeSelectionChangedCommand;
      private readonly DelegateCommand<MultipleStructureMaterialDisplayModel> _expandNodeCommand;
      private readonly DelegateCommand<MultipleStructureMaterialDisplayModel> _collapseNodeCommand;
      private readonly DelegateCommand<MultipleStructureMaterialDisplayModel> _newSetCommand;
      private readonly DelegateCommand<MultipleStructureMaterialDisplayModel> _editSetNameCommand;
      private readonly DelegateCommand<MultipleStructureMaterialDisplayModel> _removeSetCommand;
      private readonly DelegateCommand<MultipleStructureMaterialDisplayModel> _removeItemCommand;
      private readonly DelegateCommand _okCommand;
      private readonly DelegateCommand _cancelCommand;

      /// <summary>
      /// The selection-changed handler writes this field directly, which raises no change
      /// notification. Assignments through SelectedTreeNode do notify.
      /// </summary>
      private MultipleStructureMaterialDisplayModel _selectedTreeNode;

      public MultipleStructureMaterialsViewModel(IProjectsController controller, ItemCreatorUpdater itemCreatorUpdater, Facility facility,
         ObservableCollection<AddedItemModel> itemsToBeAdded, ObservableCollection<MultipleStructureMaterialTransactionDisplayModel> multipleStructureMaterialsData)
      {
         _itemCreatorUpdater = itemCreatorUpdater;
         _itemsToBeAdded = itemsToBeAdded;
         _multipleStructureMaterialsData = new ObservableCollection<MultipleStructureMaterialTransactionDisplayModel>();
         foreach (var ot in multipleStructureMaterialsData)
         {
            // Cloning each incoming transaction keeps the edits made in this dialog out of the
            // caller's trees.
            _multipleStructureMaterialsData.Add(ot.CreateClone());
         }
         // Each tree starts fully collapsed, then only the transaction level is opened so its
         // structures are visible.
         foreach (var OT in _multipleStructureMaterialsData)
         {
            OT.ExpandOrCollapseAllNodes(false);
            OT.IsExpanded = true;
         }

         _reportGroupList = CollectionWithAdditionalItemHelper.CreateObservableIdValuePairCollectionWithAddtionalItem
            (
             ManagerBCMapper.Instance.GetManagerBC<ReportGroupManagerBC, ReportGroup>().GetReportGroupNames());
         
         // Report groups are shown unless the feature-suppression settings suppress the
         // ReportGroup group type for this facility. A null facility passes a null id.
         _isReportGroupsVisible= !(new FeatureSuppressionSettingsHelper().IsGroupTypeSuppressed( facility?.Id,controller.SuppressibleFeatures,typeof(ReportGroup).ToString()));

         var privilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ManageItems, facility);

         // Price is visible only when the privilege already contains the Read flag, because OR-ing
         // Read in then leaves the value unchanged. For example, Read|Write gives an equal result,
         // while Write alone becomes Write|Read and fails the comparison.
         _isPriceVisible = privilege == (privilege | Privilege.Read);

         _projectTreeSelectionChangedCommand = new DelegateCommand<MultipleStructureMaterialDisplayModel>(OnProjectTreeSelectionChanged);
         _expandNodeCommand = new DelegateCommand<MultipleStructureMaterialDisplayModel>(OnExpandNode, CanExpandNode);
         _collapseNodeCommand = new DelegateCommand<MultipleStructureMaterialDisplayModel>(OnCollapseNode, CanCollapseNode);
         _newSetCommand = new DelegateCommand<MultipleStructureMaterialDisplayModel>(OnAddNewSet, CanAddNewSet);
         _editSetNameCommand = new DelegateCommand<MultipleStructureMaterialDisplayModel>(OnEditNodeName, CanEditNodeName);
         _removeSetCommand = new DelegateCommand<MultipleStructureMaterialDisplayModel>(OnRemoveSet, CanRemoveSet);
         _removeItemCommand = new DelegateCommand<MultipleStructureMaterialDisplayModel>(OnRemoveItem, CanRemoveItem);
         // OK and Cancel have no can-execute check and are not refreshed by UpdateCommands.
         _okCommand = new DelegateCommand(OnOK);
         _cancelCommand = new DelegateCommand(OnCancel);
      }

      public bool IsPriceVisible { get { return _isPriceVisible; } }
      public bool IsReportGroupsVisible { get { return _isReportGroupsVisible; } }
      public ObservableCollection<IdValuePair> ReportGroupList { get { return _reportGroupList; } }

      public ObservableCollection<AddedItemModel> ItemsToBeAdded
      {
         get { return _itemsToBeAdded; }
      }

      public MultipleStructureMaterialDisplayModel SelectedTreeNode
      {
         get { return _selectedTreeNode; }
         set { Set(ref _selectedTreeNode, value, "SelectedTreeNode"); }
      }

      public ObservableCollection<MultipleStructureMaterialTransactionDisplayModel> MultipleStructureMaterials
      {
         get { return _multipleStructureMaterialsData; }
      }

      public System.Windows.Input.ICommand ProjectTreeSelectionChangedCommand
      {
         get { return _projectTreeSelectionChangedCommand; }
      }

      public System.Windows.Input.ICommand ExpandNodeCommand
      {
         get { return _expandNodeCommand; }
      }

      public System.Windows.Input.ICommand CollapseNodeCommand
      {
         get { return _collapseNodeCommand; }
      }

      public System.Windows.Input.ICommand NewSetCommand
      {
         get { return _newSetCommand; }
      }

      public System.Windows.Input.ICommand EditSetNameCommand
      {
         get { return _editSetNameCommand; }
      }

      public System.Windows.Input.ICommand RemoveSetCommand
      {
         get { return _removeSetCommand; }
      }

      public System.Windows.Input.ICommand RemoveItemCommand
      {
         get { return _removeItemCommand; }
      }

      public System.Windows.Input.ICommand OKCommand
      {
         get { return _okCommand; }
      }

      public System.Windows.Input.ICommand CancelCommand
      {
         get { return _cancelCommand; }
      }

      /// <summary>
      /// While a name is being edited, all six tree-command checks below return false, so the tree
      /// commands stay locked until editing is turned off.
      /// </summary>
      public bool IsEditingNodeName()
      {
         return SelectedTreeNode != null && SelectedTreeNode.IsEditingName;
      }

      public void TurnOnNodeNameEditing()
      {
         // Reuses the edit command's check, so a null node, a node that does not allow renaming,
         // or a node already being edited is left alone.
         if (CanEditNodeName(SelectedTreeNode))
         {
            SelectedTreeNode.IsEditingName = true;
            // Re-query the commands so they disable while the name is being edited.
            UpdateCommands();
         }
      }

      public void TurnOffNodeNameEditing()
      {
         if (SelectedTreeNode != null)
         {
            SelectedTreeNode.IsEditingName = false;
            // Re-query the commands so they become available again once editing ends.
            UpdateCommands();
         }
      }

      private void OnProjectTreeSelectionChanged(MultipleStructureMaterialDisplayModel node)
      {
         // The field is assigned rather than the property, so SelectedTreeNode raises no change
         // notification on this path.
         _selectedTreeNode = node;
         UpdateCommands();
      }

      private void UpdateCommands()
      {
         _expandNodeCommand.RaiseCanExecuteChanged();
         _collapseNodeCommand.RaiseCanExecuteChanged();
         _newSetCommand.RaiseCanExecuteChanged();
         _editSetNameCommand.RaiseCanExecuteChanged();
         _removeSetCommand.RaiseCanExecuteChanged();
         _removeItemCommand.RaiseCanExecuteChanged();
      }

      private bool CanExpandNode(MultipleStructureMaterialDisplayModel selectedNode)
      {
         return !IsEditingNodeName() && selectedNode != null && selectedNode.HasChildren;
      }

      private void OnExpandNode(MultipleStructureMaterialDisplayModel selectedNode)
      {
         if (selectedNode != null)
         {
            // Expands the node and recursively every set or structure beneath it, not just one
            // level.
            selectedNode.ExpandOrCollapseAllNodes(true);
            UpdateCommands();
         }
      }

      private bool CanCollapseNode(MultipleStructureMaterialDisplayModel selectedNode)
      {
         return !IsEditingNodeName() && selectedNode != null && selectedNode.HasChildren;
      }

      private void OnCollapseNode(MultipleStructureMaterialDisplayModel selectedNode)
      {
         if (selectedNode != null)
         {
            selectedNode.ExpandOrCollapseAllNodes(false);
            UpdateCommands();
         }
      }

      private bool CanAddNewSet(MultipleStructureMaterialDisplayModel selectedNode)
      {
         // A new set can go under a structure or a set, never under a transaction or an item.
         return !IsEditingNodeName() && selectedNode != null && (selectedNode is MultipleStructureMaterialStructureDisplayModel || selectedNode is MultipleStructureMaterialSetDisplayModel);
      }

      private void OnAddNewSet(MultipleStructureMaterialDisplayModel selectedNode)
      {
         var selectedStructure = selectedNode as MultipleStructureMaterialStructureDisplayModel;
         string setName;
         if (selectedStructure != null)
         {
            // Only the names of this structure's direct sub-sets are passed, so the generated name
            // is checked against siblings, not the whole tree.
            setName = SetBC.GenerateUniqueSetName(Resource.Set_Name, selectedStructure.Sets.Select(s => s.Name));
            var newSet = new MultipleStructureMaterialSetDisplayModel(selectedStructure, Guid.NewGuid(), setName, true);
            // Marking the set as new is what later lets CanRemoveSet accept it.
            newSet.IsCreatedNew = true;
            selectedStructure.Sets.Add(newSet);

            // Order matters here: TurnOnNodeNameEditing acts on SelectedTreeNode, so the new set
            // must be selected first or the edit would apply to the parent.
            SelectedTreeNode = newSet;
            TurnOnNodeNameEditing();
         }
         else
         {
            var selectedSet = selectedNode as MultipleStructureMaterialSetDisplayModel;
            if (selectedSet != null)
            {
               // Same steps for a nested set; here the name is made unique among this set's own
               // sub-sets.
               setName = SetBC.GenerateUniqueSetName(Resource.Set_Name, selectedSet.Sets.Select(s => s.Name));

               var newSet = new MultipleStructureMaterialSetDisplayModel(selectedSet, Guid.NewGuid(), setName, true);
               newSet.IsCreatedNew = true;
               selectedSet.Sets.Add(newSet);

               SelectedTreeNode = newSet;
               TurnOnNodeNameEditing();
            }
         }
      }

      private bool CanEditNodeName(MultipleStructureMaterialDisplayModel selectedNode)
      {
         return !IsEditingNodeName() && selectedNode != null && selectedNode.CanEditName;
      }

      private void OnEditNodeName(MultipleStructureMaterialDisplayModel selectedNode)
      {
         // Only set nodes enter edit mode. Structures and transactions are always created with
         // name editing disabled.
         if (selectedNode is MultipleStructureMaterialSetDisplayModel)
         {
            TurnOnNodeNameEditing();
         }
      }

      /// <summary>
      /// A set can be removed only when no name is being edited, it has no sets or items beneath
      /// it, and it was added during this dialog (IsCreatedNew). An existing set, or a new set that
      /// already holds an item, gives false.
      /// </summary>
      private bool CanRemoveSet(MultipleStructureMaterialDisplayModel selectedNode)
      {
         if (!IsEditingNodeName() && selectedNode != null)
         {
            var selectedSet = selectedNode as MultipleStructureMaterialSetDisplayModel;
            if (selectedSet != null && !selectedSet.HasChildren)
            {
               return selectedSet.IsCreatedNew;
            }
         }

         return false;
      }

      private void OnRemoveSet(MultipleStructureMaterialDisplayModel selectedNode)
      {
         var selectedSet = selectedNode as MultipleStructureMaterialSetDisplayModel;
         if (selectedSet != null)
         {
            // The parent's type decides which Sets collection holds the node. After removal,
            // selection moves up to that parent.
            var selectedSetStructure = selectedSet.Parent as MultipleStructureMaterialStructureDisplayModel;
            if (selectedSetStructure != null)
            {
               selectedSetStructure.Sets.Remove(selectedSet);
               SelectedTreeNode = selectedSetStructure;
            }
            else
            {
               var selectedSetSet = selectedSet.Parent as MultipleStructureMaterialSetDisplayModel;
               if (selectedSetSet != null)
               {
                  selectedSetSet.Sets.Remove(selectedSet);
                  SelectedTreeNode = selectedSetSet;
               }
            }
         }
      }

      private bool CanRemoveItem(MultipleStructureMaterialDisplayModel selectedNode)
      {
         // Any item node can be removed; unlike sets, there is no IsCreatedNew check.
         return !IsEditingNodeName() && selectedNode != null && selectedNode is MultipleStructureMaterialItemDisplayModel;
      }

      private void OnRemoveItem(MultipleStructureMaterialDisplayModel selectedNode)
      {
         var selectedItem = selectedNode as MultipleStructureMaterialItemDisplayModel;
         if (selectedItem != null)
         {
            // Items live under either a structure or a set, so both parent types are tried in
            // turn.
            var selectedItemStructure = selectedItem.Parent as MultipleStructureMaterialStructureDisplayModel;
            if (selectedItemStructure != null)
            {
               selectedItemStructure.Items.Remove(selectedItem);
               SelectedTreeNode = selectedItemStructure;
            }
            else
            {
               var selectedItemSet = selectedItem.Parent as MultipleStructureMaterialSetDisplayModel;
               if (selectedItemSet != null)
               {
                  selectedItemSet.Items.Remove(selectedItem);
                  SelectedTreeNode = selectedItemSet;
               }
            }
         }
      }
      
      /// <summary>
      /// If nothing is selected in any tree, the user must confirm before closing. Any answer other
      /// than Yes keeps the dialog open.
      /// </summary>
      private void OnOK()
      {
         bool add = true;
         if (!_multipleStructureMaterialsData.Any(ot => ot.HasAnyChildrenSelected))
            add = MessageBoxEx.ShowQuestionMessage(Resource.MultiStructureMaterials_NothingSelected_OKConfirmation) == MessageBoxEx.ResultValue.Yes;

         if (add)
         {
            // Each selected structure or set receives one new item per pending item. For example,
            // three pending items with two selected structures and one selected nested set create
            // nine items. Selections are cleared once they have been used.
            foreach (var ot in _multipleStructureMaterialsData)
            {
               foreach (var structure in ot.Structures)
               {
                  if (structure.IsSelected)
                  {
                     foreach (var itemToAdd in _itemsToBeAdded)
                     {
                        structure.Items.Add(CreateNewItemDisplayModel(structure, itemToAdd));
                     }
                     structure.IsSelected = false;
                  }

                  // Sets are visited whether or not their structure was selected, so selections
                  // deeper in the tree are handled on their own.
                  foreach (var set in structure.Sets)
                  {
                     AddMaterialsToSet(set);
                  }
               }
            }

            // Closes with true even when nothing was selected, provided the user confirmed.
            OnRequestClose(true);
         }
      }

      /// <summary>
      /// Works depth-first: it adds to this set if it is selected, then recurses into every
      /// sub-set, so each selected set at any depth receives its own entries.
      /// </summary>
      private void AddMaterialsToSet(MultipleStructureMaterialSetDisplayModel setModel)
      {
         if (setModel.IsSelected)
         {
            foreach (var itemToAdd in _itemsToBeAdded)
            {
               setModel.Items.Add(CreateNewItemDisplayModel(setModel, itemToAdd));
            }
            setModel.IsSelected = false;
         }

         foreach (var childSetModel in setModel.Sets)
         {
            AddMaterialsToSet(childSetModel);
         }
      }

      private MultipleStructureMaterialItemDisplayModel CreateNewItemDisplayModel(MultipleStructureMaterialDisplayModel parentModel, AddedItemModel itemModel)
      {
         // The first piece supplies the rounding, stock-length and costing options. First throws
         // if the item has no pieces.
         var piece = itemModel.Item.Pieces.First();
         var newItem = _itemCreatorUpdater.CreateNewItemFromExistingItem(itemModel.Item, true, piece.IsRoundedToStockLength, piece.StockLength, piece.IsAlternateLengthCosting, true, true);

         // Each target node gets its own AddedItemModel wrapper, parented to that node.
         return new MultipleStructureMaterialItemDisplayModel(parentModel, new AddedItemModel(newItem));
      }

      private void OnCancel()
      {
         // Confirmation is asked only when something is still selected. Declining keeps the dialog
         // open; otherwise it closes with false.
         if (_multipleStructureMaterialsData.Any(ot => ot.HasAnyChildrenSelected) && MessageBoxEx.ShowQuestionMessage(Resource.MultiStructureMaterials_MaterialsSelected_CancelConfirmation) !=
             MessageBoxEx.ResultValue.Yes)
            return;

         OnRequestClose(false);
      }
   }
}
