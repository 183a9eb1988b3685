/*
 * Builds and shows the dialog for adding the materials being entered to several structures at
 * once. On first use it loads the project's order transactions and turns each usable one into a
 * display tree of transaction, structures and nested sets. While building that tree it also
 * attaches loaded sets to each structure's or set's own set list when no set of the same name is
 * already there. The tree is kept in _multipleStructureMaterialsData and handed to
 * MultipleStructureMaterialsViewModel, and it is replaced only when the dialog is confirmed. The
 * file also maps user input modes to quick input modes and resolves the facility from the
 * structure or the project.
 */
using LormeNix.Projects.UI.Items.UserControls;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Projects.UI.Models;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Projects.UI.Dialogs.Resources;
using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.Materials;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Projects.UI.Dialogs.AddMaterials.Modules;
using LormeNix.Management.Settings.Services;
using LormeNix.ProjectManagement.UI.Dialogs.AddMaterials.Models;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.StandardItemLists;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.Resources;
using LormeNix.Common.SecurityLogic;
using LormeNix.Defaults.Interfaces.StandardItemLists;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.BusinessEntities.Security;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Common.UI;
using LormeNix.MaterialManagement.ModelAccess;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Events.ProductItemStructures;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ExportData;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public sealed partial class AddMaterialViewModel : ValidatableViewModel, ICleanupable, IViewAware<IAddMaterialWindow>
    {
        #region Methods

        #region Helper Methods

        /// <summary>
        /// Maps each of the four input modes to the quick input mode of the same name; any other
        /// value gives None.
        /// </summary>
        private QuickInputModeTypes GetQuickInputModeType(UserInputModeTypes userInputModeType)
        {
            QuickInputModeTypes quickInputModeType = QuickInputModeTypes.None;
            switch (userInputModeType)
            {
                case UserInputModeTypes.ParametricInput:
                    quickInputModeType = QuickInputModeTypes.ParametricInput;
                    break;
                case UserInputModeTypes.PowerInput:
                    quickInputModeType = QuickInputModeTypes.PowerInput;
                    break;
                case UserInputModeTypes.ProfileInput:
                    quickInputModeType = QuickInputModeTypes.ProfileInput;
                    break;
                case UserInputModeTypes.SubSetInput:
                    quickInputModeType = QuickInputModeTypes.SubSetInput;
                    break;
            }
            return quickInputModeType;
        }

        /// <summary>
        /// Enabled only while adding, not while editing a material picked from the list, and only
        /// once the added-materials grid holds at least one item.
        /// </summary>
        private bool CanAddMaterialsToMultipleStructures()
        {
            return _addMaterial && !_isEditMaterialFromList && _addedMaterialsGridViewModel.AddedItemModelsList.Any();
        }

        private void MultiStructureMaterialsClicked()
        {
            // The tree is built once and then reused, so reopening the dialog starts from the
            // selections confirmed last time.
            if (!_multipleStructureMaterialsData.Any())
            {
                InitializeMultipleStructureMaterialsData();
            }

            MultipleStructureMaterialsDialog multipleStructureMaterialsDialog = new MultipleStructureMaterialsDialog();
            // The dialog's view model gets the current added item models together with the cached
            // tree to show and edit.
            multipleStructureMaterialsDialog.ViewModel = new MultipleStructureMaterialsViewModel(_controller, _itemCreatorUpdater, _facility, AddedMaterialsGridViewModel.AddedItemModelsList, _multipleStructureMaterialsData);
            multipleStructureMaterialsDialog.Owner = WindowHelper.GetActiveWindow();
            bool? test = multipleStructureMaterialsDialog.ShowDialog();
            // ShowDialog returns null or false on cancel, and the cache then stays as it was. On
            // true, the list is cleared and refilled in place rather than reassigned.
            if (test.HasValue && test.Value)
            {
                _multipleStructureMaterialsData.Clear();
                _multipleStructureMaterialsData.AddRange(multipleStructureMaterialsDialog.ViewModel.MultipleStructureMaterials);
            }
            // Raised whether or not the dialog was confirmed, so the button title always reflects
            // the current cache.
            OnPropertyChanged(() => MaterialsButtonTitle);
        }

        private void InitializeMultipleStructureMaterialsData()
        {
            // Repeats the caller's emptiness check so that a direct call cannot append a second
            // copy of every transaction.
            if (_multipleStructureMaterialsData.Any())
            {
                return;
            }

            // Reading DatabaseId.Value throws if the project has no database id, so the project
            // must already be stored.
            IEnumerable<OrderTransaction> existingTransactions = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().GetShallowOrderTransactionIfNotFromCache(_project.DatabaseId.Value, false);
            foreach (OrderTransaction ot in existingTransactions)
            {
                // Archived and purged transactions, and those whose parent is a quote, get no
                // entry in the tree.
                if (ot.IsArchived || ot.IsPurged || ot.ParentTransactionType == ParentTransactionType.Quote)
                {
                    continue;
                }
                _multipleStructureMaterialsData.Add(BuildMultipleStructureMaterialsTransactionData(ot));
            }         
        }

        private MultipleStructureMaterialTransactionDisplayModel BuildMultipleStructureMaterialsTransactionData(OrderTransaction ot)
        {
            // All sets of the transaction are loaded in one call and then split per structure by
            // StructureDbId.
            List<Set> loadedSets = ManagerBCMapper.Instance.GetManagerBC<SetManagerBC, Set>().GetShallowLoadedSetsForTransaction(ot.DatabaseId.Value);
            // Uses the label shown in the project tree when one exists, otherwise the
            // transaction's Reference; structures follow the same rule.
            if (!_treeLabelHelper.TryGetDisplayValue(TreeBusinessObjectType.Transaction, ot.Id, out string displayValue))
            {
                displayValue = ot.Reference;
            }
            MultipleStructureMaterialTransactionDisplayModel ret = new MultipleStructureMaterialTransactionDisplayModel(ot.Id, displayValue);

            foreach (Structure str in ot.Structures)
            {
                if (str.IsArchived || str.IsPurged)
                {
                    continue;
                }
                ret.Structures.Add(BuildMultipleStructureMaterialsStructureData(ret, str, loadedSets.Where(s => s.StructureDbId == str.DatabaseId.Value)));
            }
            return ret;
        }

        private MultipleStructureMaterialStructureDisplayModel BuildMultipleStructureMaterialsStructureData(MultipleStructureMaterialTransactionDisplayModel otParentModel, Structure str, IEnumerable<Set> allSetsInStructure)
        {
            if (!_treeLabelHelper.TryGetDisplayValue(TreeBusinessObjectType.Structure, str.Id, out string displayValue))
            {
                displayValue = str.Reference;
            }
            MultipleStructureMaterialStructureDisplayModel ret = new MultipleStructureMaterialStructureDisplayModel(otParentModel, str.Id, displayValue);
            // Keeps only sets whose direct parent is this structure; sets nested inside them are
            // picked up one level down.
            IEnumerable<Set> setsInStructure = allSetsInStructure.Where(s => s.ParentType == typeof(Structure) && s.ParentDbId == str.DatabaseId.Value);
            foreach (Set set in setsInStructure)
            {
                // Names are compared ignoring case, so a loaded "Frame" is not added when the
                // structure already has "FRAME". GetSets() adds the set to the structure object
                // itself, not just to the display model.
                if (!str.Sets.Any(s => s.Name.Equals(set.Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    str.GetSets().Add(set);
                }
            }
            // Aggregate sets and packages are left out of the tree.
            foreach (Set set in str.Sets.Where(s => !(s is AggregateSet) && !(s is Package)))
            {
                ret.Sets.Add(BuildMultipleStructureMaterialsSetData(ret, set, allSetsInStructure));
            }
            return ret;
        }

        /// <summary>
        /// Recursive: each set model collects child models from the sets whose parent is this set,
        /// so the depth of the tree follows the data.
        /// </summary>
        private MultipleStructureMaterialSetDisplayModel BuildMultipleStructureMaterialsSetData(MultipleStructureMaterialDisplayModel strParentModel, Set set, IEnumerable<Set> allSetsInStructure)
        {
            MultipleStructureMaterialSetDisplayModel ret = new MultipleStructureMaterialSetDisplayModel(strParentModel, set.Id, set.Name, false);
            // The full list of the structure's sets is passed down at every level, so children are
            // found at any depth. For example, a subset whose ParentDbId equals this set's
            // DatabaseId and whose ParentType is Set becomes a child here.
            IEnumerable<Set> subSetsInSet = allSetsInStructure.Where(s => s.ParentDbId == set.DatabaseId.Value && s.ParentType == typeof(Set));
            foreach (Set subSet in subSetsInSet)
            {
                if (!set.SubSets.Any(s => s.Name.Equals(subSet.Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    set.GetSets().Add(subSet);
                }
            }
            // subsets...
            foreach (Set subSet in set.SubSets.Where(s => !(s is AggregateSet) && !(s is Package)))
            {
                ret.Sets.Add(BuildMultipleStructureMaterialsSetData(ret, subSet, allSetsInStructure));
            }
            return ret;
        }


        #endregion
        #endregion
        /// <summary>
        /// Looks up the manufacturing facility of the current structure first. It falls back to the
        /// project's facility when there is no structure or the lookup returns null, and it returns
        /// null when neither source gives one.
        /// </summary>
        private Facility GetFacility()
        {
            Facility facility = null;

            if (_structure != null)
            {
                facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(_structure.ManufacturingFacilityId);
            }
            
            if (facility == null && _project != null)
            {
                facility = _project.Facility;
            }
            return facility;
        }
    }
}
