/*
 * Stores a facility's markup and discount rate type choices for a whole material category. It
 * follows the same rules as FacilityMaterial, but keys on a material category id alone. The
 * category id can be set only by a constructor. Rate type setters treat Guid.Empty as clearing the
 * choice. ParentId reports the facility id.
 */
using System;
using EntityInfo = LormeNix.Infrastructure.Entity;
using System.Data.SqlTypes;

namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
    [Serializable]
    public class FacilityMaterialCategory : EntityInfo.BaseEntity, EntityInfo.IParentId
    {
        #region Private member variables

        private Guid _materialCategoriesId;
        private Guid? _markupRateTypesId = null;
        private Guid? _discountRateTypesId = null;
        private Guid _facilitiesId;

        #endregion Private member variables

        #region Constructor

        public FacilityMaterialCategory()
        {
        }

        public FacilityMaterialCategory(Guid materialCategoriesId, Guid facilitiesId)
        {
            _materialCategoriesId = materialCategoriesId;
            _facilitiesId = facilitiesId;
        }

        public FacilityMaterialCategory(Guid id, Guid materialCategoriesId, Guid? markupRateTypesId, Guid? discountRateTypesId,
            Guid facilitiesId, SqlBinary timeStamp):
                base(id)
        {
            _materialCategoriesId = materialCategoriesId;
            _markupRateTypesId = markupRateTypesId;
            _discountRateTypesId = discountRateTypesId;
            _facilitiesId = facilitiesId;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Copies the category, both rate type ids and the facility, but not Id or TimeStamp.
        /// </summary>
        public FacilityMaterialCategory(FacilityMaterialCategory source)
        {
            _materialCategoriesId = source.MaterialCategoriesId;
            _markupRateTypesId = source.MarkupRateTypesId;
            _discountRateTypesId = source.DiscountRateTypesId;
            _facilitiesId = source.FacilitiesId;
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Read-only; the category can be set only through a constructor.
        /// </summary>
        public Guid MaterialCategoriesId
        {
            get { return _materialCategoriesId; }
        }

        public Guid? MarkupRateTypesId
        {
            get { return _markupRateTypesId; }
            set
            {
                if (_markupRateTypesId != value)
                {
                    // Guid.Empty clears a stored id to null. Example: current G, set Guid.Empty
                    // becomes null; current null, set H becomes H.
                    if ((value == Guid.Empty) && _markupRateTypesId.HasValue)
                        _markupRateTypesId = null;
                    else if (value != Guid.Empty)
                        _markupRateTypesId = value;
                    OnPropertyChanged("MarkupRateTypesId");
                }
            }
        }

        public Guid? DiscountRateTypesId
        {
            get { return _discountRateTypesId; }
            set
            {
                if (_discountRateTypesId != value)
                {
                    if ((value == Guid.Empty) && _discountRateTypesId.HasValue)
                        _discountRateTypesId = null;
                    else if (value != Guid.Empty)
                        _discountRateTypesId = value;
                    OnPropertyChanged("DiscountRateTypesId");
                }
            }
        }

        /// <summary>
        /// Plain assignment with no notification; ParentId returns this same field.
        /// </summary>
        public Guid FacilitiesId
        {
            get { return _facilitiesId; }
            set { _facilitiesId = value; }
        }

        public Guid ParentId
        {
            get { return _facilitiesId; }
        }

        #endregion Public Properties
    }
}
