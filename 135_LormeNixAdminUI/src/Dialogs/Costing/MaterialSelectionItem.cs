/*
 * Wraps one material product together with the category it was listed under and a selection flag,
 * so a checklist can bind to IsSelected while the material and category stay fixed after
 * construction.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    public class MaterialSelectionItem
    {
        #region Members

        private bool _isSelected;
        private LormeNix.MaterialManagement.BusinessInterfaces.IMaterialProduct _materialItem;
        private Guid _materialCategoryId;

        #endregion

        #region Properties
        
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        public IMaterialProduct MaterialItem
        {
            get { return _materialItem; }
        }

        public Guid MaterialCategoryId
        {
            get { return _materialCategoryId; }
        }

        #endregion
        
        #region Constructors

        /// <summary>
        /// isSelected defaults to false, so a new item starts unticked unless the caller restores
        /// an earlier choice.
        /// </summary>
        public MaterialSelectionItem(IMaterialProduct materialItem, Guid materialCategoryId, bool isSelected = false)
        {
            _isSelected = isSelected;
            _materialItem = materialItem;
            _materialCategoryId = materialCategoryId;
        }

        #endregion
    }
}
