// Part of LormeNix.Materials.MainWindow, which no part of the suite holds; written from its callers
// with only the members they use.
using System;
using System.Windows.Interop;

using LormeNix.Common;
using LormeNix.EntityTypes;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.TrussMaterial;
using LormeNix.Materials.View.UserDefined;

namespace LormeNix.Materials.MainWindow
{
    /// <summary>
    /// The materials manager's dialogs for other programs: the manager itself, choosing a material
    /// of a consider list, and setting up the truss lumber defaults. Each is modal over the
    /// caller's window.
    /// </summary>
    public sealed class MaterialUI
    {
        private static readonly MaterialUI instance = new MaterialUI();

        private MaterialUI()
        {
        }

        public static MaterialUI Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Shows the materials of the application category, priced by the consider list's cost
        /// category, and gives the one chosen; false when the dialog is cancelled or none is chosen.
        /// </summary>
        public bool OpenMaterialSelectorDialog(Guid applicationCategoryId, Guid considerListId, IOrganization organization, IntPtr owner, out MaterialHandle material)
        {
            material = null;
            MaterialApi api = MaterialApi.Instance;
            ApplicationCategoryHandle appCat = MaterialApi.MaterialLists.GetApplicationCategory(applicationCategoryId);
            BlockHandle block = api.GetCostingConfigurationBlock(organization);
            ConsiderGroupHandle considerList = MaterialApi.MaterialLists.GetConsiderList(considerListId, applicationCategoryId, organization, true);
            CostCategoryHandle costCategory = considerList == null ? null : MaterialApi.Costs.GetCostCategory(organization, considerList.CostCategoryID);

            MaterialSelectorWindow window = new MaterialSelectorWindow(appCat, block, costCategory);
            new WindowInteropHelper(window).Owner = owner;
            if (window.ShowDialog() != true)
                return false;

            MaterialSelectorViewModel viewModel = window.ViewModel;
            if (viewModel == null || viewModel.SelectedMaterialCategory == null || viewModel.SelectedMaterialCategory.SelectedMaterial == null)
                return false;
            material = viewModel.SelectedMaterialCategory.SelectedMaterial.Handle;
            return material != null;
        }

        /// <summary>
        /// Opens the materials manager in its own window, modal over the caller's window, and
        /// returns when the user closes it.
        /// </summary>
        public void OpenStandaloneDialog(IntPtr owner)
        {
            MaterialsBootstrapper bootstrapper = new MaterialsBootstrapper(owner);
            bootstrapper.Run();
            bootstrapper.ShellWindow.ShowDialog();
        }

        /// <summary>
        /// Edits the truss lumber defaults in place and gives the scheme chosen; false when the
        /// dialog is cancelled.
        /// </summary>
        public bool OpenMaterialDefaultsSetupDialog(TrussLumberDefaultsWrapper trussLumberDefaults, EntityTypeUsageCategory defaultUsage, Guid initialEntityTypeId,
            IOrganization organization, bool isManufacturerLevel, bool performSubstitution, out MaterialDefaultSchemeHandle scheme)
        {
            TrussMaterialMainViewModel viewModel = new TrussMaterialMainViewModel(defaultUsage, initialEntityTypeId, organization, isManufacturerLevel, IntPtr.Zero, performSubstitution);
            viewModel.Initialize(trussLumberDefaults);

            TrussMaterialMainWindow window = new TrussMaterialMainWindow(viewModel);
            viewModel.RequestClose += (sender, e) => window.Close();
            window.ShowDialog();

            scheme = viewModel.SelectedScheme;
            return !viewModel.IsCancel;
        }
    }
}
