using LormeNix.EntityType.BusinessEntities;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View.CostViewModel;
using LormeNix.Materials.View.CostViewModel.Inventory;
using LormeNix.Materials.View.CostViewModel.ProductAttribute;
using LormeNix.Materials.View.CostViewModel.StockAttribute;
using LormeNix.Materials.View.CostViewModel.StockLength;
using LormeNix.Materials.View.CostViewModel.WoodSpecies;
using LormeNix.Materials.View.Materials;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.View.Materials.BoardStock;
using LormeNix.Materials.View.Materials.Connector;
using LormeNix.Materials.View.Materials.GLT;
using LormeNix.Materials.View.Materials.Joist;
using LormeNix.Materials.View.Materials.MetalPlate;
using LormeNix.Materials.View.Materials.OtherMaterial;
using LormeNix.Materials.View.Materials.PanelStock;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Contain all the view specific implements.
    /// </summary>
    public interface ICostViewModel : IViewModel
    {
        /// <summary>
        /// A list of that materials that are satisfied by the criteria.  
        /// To avoid loading all the materials when switching to costing, the materials are 
        /// filtered and retrieve when the filter is changed.
        /// </summary>
        IList<Guid> Qualifiers { get; }

        /// <summary>
        /// The costing view model this one belongs to, as passed to Initialize.
        /// </summary>
        CostingViewModel ParentViewModel { get; }

        /// <summary>
        /// The material category that should be displayed in “Costing” >> “Materials” tab.
        /// </summary>
        MaterialCategoryHandle SelectedMaterialCategory { get; set; }

        /// <summary> Set the unit -base group</summary>
        UnitBaseGroup UnitBaseGroup { get; set; }

        /// <summary>
        /// control the "APPLY CHANGES" button's state
        /// </summary>
        bool CanApplyChange { get; set; }

        /// <summary>
        /// Read-only here. Implementers decide when a paste is allowed, since copy and paste are
        /// separate commands.
        /// </summary>
        bool CanPasteMaterialCosts { get; }

        /// <summary>
        /// Nullable, so besides true and false it can hold null as a third state.
        /// </summary>
        bool? IsAllInStock { get; set; }

        /// <summary>
        /// Nullable like IsAllInStock, so null is a third state besides true and false.
        /// </summary>
        bool? IsAllInUse { get; set; }

        /// <summary>
        /// Pairs with PasteMaterialCostsCommand. Whether a paste can run is reported through
        /// CanPasteMaterialCosts.
        /// </summary>
        DelegateCommand CopyMaterialCostsCommand { get; }

        DelegateCommand PasteMaterialCostsCommand { get; }
        DelegateCommand ResetGridCommand { get; }

        /// <summary>
        /// initiailze the view model
        /// </summary>
        /// <param name="parentViewModel"></param>
        void Initialize(CostingViewModel parentViewModel);

        // user pressed right mouse button
        void OnContextMenuOpening();

        /// <summary>
        /// Loads the materials.
        /// </summary>
        void LoadMaterials();

        /// <summary>
        /// Reloads the materials.
        /// </summary>
        void ReloadMaterials();

        /// <summary>
        /// Updates the materials.
        /// </summary>
        void UpdateFilteredMaterials();

        /// <summary>
        /// Material ids come as a set, so no id appears twice and membership checks need no list
        /// scan.
        /// </summary>
        void SelectMaterials(HashSet<Guid> lookup);

        /// <summary>
        ///     remembers current grid column states
        /// </summary>
        void PersistCustomizationControlsByMaterialCategory();

        /// <summary>
        ///     restores remembered grid column states
        /// </summary>
        void RestoreCustomizationControlsByMaterialCategory();
    }
}
