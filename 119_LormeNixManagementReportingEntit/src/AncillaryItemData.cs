/*
 * Holds the reporting data for one ancillary material item. The constructor fixes the item id,
 * stock and actual lengths, material id and usage. It also creates an
 * ItemComponentAndAncillaryCommonData for the same id, whose nested ItemBaseData supplies
 * BeamLocation and IsRoundToStockLength. Category, group, settings, density and material-class
 * values are plain settable properties filled in after construction. StockLength, ActualLength,
 * Usage and MaterialId can only be given through the constructor.
 */
using System;
using System.Collections.Generic;

using LormeNix.Management.Reporting.Entities.Interfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Management.Reporting.Entities
{
    public class AncillaryItemData : IntData, IMaterialAndAncillaryItemCommonData, IPartCodes, IItemConfigurationsAndProperties
    {
        #region Properties

        public string BeamLocation
        {
            get
            {
                // The null-conditional covers only ItemCommonData: a null ItemCommonData gives
                // null, but a null ItemBaseData inside it would still throw. With the ItemBaseData
                // created by default, the value starts as an empty string.
                return _itemCommonData?.ItemBaseData.BeamLocation;
            }
        }

        public bool IsRoundToStockLength
        {
            get
            {
                // Unlike BeamLocation this read has no null guard, so ItemCommonData and its
                // ItemBaseData must both be non-null when it is read.
                return _itemCommonData.ItemBaseData.IsRoundToStockLength;
            }
        }

        public float StockLength
        {
            get { return _stockLength; }
        }

        public string Usage 
        {
            get { return _usage; }
        }

        public Guid MaterialId
        {
            get { return _materialId; }
        }

        public Guid? FacilitiesId
        {
            get { return _facilitiesId; }
            set { _facilitiesId = value; }
        }

        public long? AggregateSetsID
        {
            get { return _aggregateSetsID; }
            set { _aggregateSetsID = value; }
        }

        /// <summary>
        /// The constructor does not create this dictionary, so it stays null until a caller assigns
        /// one. ConsolidationFields behaves the same way.
        /// </summary>
        public Dictionary<String, Object> PartCodeFields
        {
            get { return _partCodeFields; }
            set { _partCodeFields = value; }
        }

        public Dictionary<String, Object> ConsolidationFields
        {
            get { return _consolidationFields; }
            set { _consolidationFields = value; }
        }

        public string MaterialCategory
        {
            get { return _materialCategory; }
            set { _materialCategory = value; }
        }

        public float ActualLength
        {
            get { return _actualLength; }
        }
        
        /// <summary>
        /// Created empty by the constructor, so it is non-null unless a caller replaces it with
        /// null.
        /// </summary>
        public Dictionary<String, Object> ConfigurationsAndProperties
        {
            get { return _configurationsAndProperties; }
            set { _configurationsAndProperties = value; }
        }

        public string ApplicationCategoryName
        {
            get { return _applicationCategoryName; }
            set { _applicationCategoryName = value; }
        }

        public Guid? ApplicationCategoriesId
        {
            get { return _applicationCategoriesId; }
            set { _applicationCategoriesId = value; }
        }

        public Guid ItemGroupsId
        {
            get { return _itemGroupsId; }
            set { _itemGroupsId = value; }
        }

        public Guid MaterialCategoriesId
        {
            get { return _materialCategoriesId; }
            set { _materialCategoriesId = value; }
        }

        public Guid ItemSettingsId
        {
            get { return _itemSettingsId; }
            set { _itemSettingsId = value; }
        }

        public MaterialClassType MaterialType
        {
            get
            {
                return _materialType;
            }
            set
            {
                _materialType = value;
            }
        }

        public float Density
        {
            get
            {
                return _density;
            }
            set
            {
                _density = value;
            }
        }

        public ItemComponentAndAncillaryCommonData ItemCommonData
        {
           get { return _itemCommonData; }
           set { _itemCommonData = value; }
        }

        /// <summary>
        /// Returns the inherited Id, which is the itemId the constructor passed to the base class.
        /// </summary>
        public long ItemId
        {
            get { return Id; }
        }

        public string MaterialGroupName
        {
            get { return _materialGroupName; }
            set { _materialGroupName = value; }
        }

        #endregion   
 
        #region Constructors

        /// <summary>
        /// The materialsId argument becomes MaterialId. ItemCommonData is built with the same
        /// itemId, so the ancillary item and its common data share one id until ItemCommonData is
        /// replaced through its setter.
        /// </summary>
        public AncillaryItemData(long itemId, float stockLength, float actualLength, Guid? applicationCategoriesId, Guid materialsId,
           string usage) : base(itemId) 
        {
           _stockLength = stockLength;
           _actualLength = actualLength;
           _applicationCategoriesId = applicationCategoriesId;
           _materialId = materialsId;
           _usage = usage;
           _configurationsAndProperties = new Dictionary<string,object>();
           _itemCommonData = new ItemComponentAndAncillaryCommonData(itemId);
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// These four are set only in the constructor, and no property exposes a setter for them.
        /// </summary>
        float _stockLength, _actualLength;
        string _usage;
        Guid _materialId;
        Dictionary<string, Object> _configurationsAndProperties;
        private Guid? _facilitiesId;
        private Guid _itemGroupsId;
        private long? _aggregateSetsID;
        private Dictionary<String, Object> _partCodeFields;
        private string _applicationCategoryName;
        private Guid? _applicationCategoriesId;
        private Guid _materialCategoriesId;
        private Guid _itemSettingsId;
        private MaterialClassType _materialType;
        private float _density;
        ItemComponentAndAncillaryCommonData _itemCommonData;
        private string _materialCategory;
        Dictionary<String, Object> _consolidationFields;
        private string _materialGroupName;

        #endregion
    }
}
