using System;

namespace Daldaren.Materials
{
    /// <summary>
    /// A user control child for the material selection control.  This interface
    /// defines the type of calls that must be implemented.
    /// </summary>
    public interface IChildDesignSelectionControl
    {
        /// <summary>
        /// Gets the details about the control that allows
        /// for this child to work within a specific category.
        /// This allows for the parent to check the Application Category
        /// without having to pre-call GetApplicationCategory()
        /// </summary>
        MaterialApplicationCategory AppCat { get; }
        /// <summary>
        /// Gets the actual list of materials that should be considered in
        /// this specific considered list.
        /// </summary>
        ConsiderList SelectedConsiderList { get; }

        /// <summary>
        /// Return the original considered material list; this is provided to allow the designer to create
        /// a slimmer ConsideredList that it will pass to the struct engine for analysis.
        /// </summary>
        /// <remarks>
        /// New method(s) to resolve TT16234:
        /// (There are really 2 parts to this TT, 1st controlling the selection to make sure it truly changes,
        /// the 2nd is intended to protect the full considered material list for the material type; needed when
        /// the designer were to make a selection while in the Use Selected View to get the all the materials
        /// they want to select from re-populated.  The TT discusses the selection manager as the reference control
        /// for holding the full considered list, but this has changed and resides within the child class, which was
        /// also having its internal selected and all other lists modified (which in part caused this bug): therefore,
        /// yet another internal list was put into the childs so these original lists are intact, but with no
        /// selected materials; selected will be added where appropriate and not intrnally mod-ed elsewhere).
        /// </remarks>
        InventoryMaterials OriginalConsideredMaterials { get; }

        /// <summary>
        /// Gets the currently selected material.
        /// </summary>
        IInventoryMaterial SelectedMaterial { get; }

        /// <summary>
        /// The final display name for the selected material.
        /// </summary>
        string SelectedMaterialDisplayName { get; }

        /// <summary>
        /// To register for the changed material event with the child component.
        /// </summary>
        System.EventHandler SelectedMaterialChanged { get; set; }

        /// <summary>
        /// To register for the member details request event.
        /// </summary>
        System.EventHandler<MemberReportEventArgs> ShowMemberReport { get; set; }

        // filter support
        MaterialSelectionFilterBase MaterialSelectionFilter { get; }
        /// <summary>
        /// newly design suit materials are filtered by the Struct as of the time of their selection by the
        /// Designer; the Replacement control cannot then re-filter old materials, so we provide this method
        /// so the child can directly adjust its materials.
        /// </summary>
        void SetFilteredMaterials(ConsiderList considerList, InventoryMaterials materials);
    }
}
