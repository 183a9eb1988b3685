/*
 * Hands a newly chosen standard item list to the input view model, along with the valid materials
 * grouped by category id and an optional material that decides which row is selected first.
 */
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Management.Common.UI.DisplayModels;
using System;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public class StandardItemListChangedMessage : MaterialEntryMessage
    {
        public FacilityItemList StandardItemList { get { return _standardItemList; } }
        private FacilityItemList _standardItemList;

        public Dictionary<Guid, List<DisplayMaterial>> ValidMaterialsPerCategory { get { return _validMaterialsPerCategory; } }
        private Dictionary<Guid, List<DisplayMaterial>> _validMaterialsPerCategory;

        /// <summary>
        /// When null, the handler selects the first item; otherwise it looks for an item whose
        /// material name matches, and leaves the index at -1 if none does.
        /// </summary>
        public DisplayMaterial InitialSelection
        {
            get
            {
                return _initialSelection;
            }
        }
        private DisplayMaterial _initialSelection;

        public StandardItemListChangedMessage(FacilityItemList standardItemList, Dictionary<Guid, List<DisplayMaterial>> validMaterialsPerCategory, DisplayMaterial initialSelection)
        {
            _standardItemList = standardItemList;
            _validMaterialsPerCategory = validMaterialsPerCategory;
            _initialSelection = initialSelection;
        }
    }
}
