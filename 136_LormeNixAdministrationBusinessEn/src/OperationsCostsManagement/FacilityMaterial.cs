/*
 * Stores a facility's markup and discount rate type choices for a single material. The material is
 * identified by its id and its material category id, taken from a MaterialKey. The key object is
 * not serialized. After deserialization it is rebuilt on first read from the two stored ids.
 * ParentId returns the facility id.
 */
using System;
using EntityInfo = LormeNix.Infrastructure.Entity;
using System.Data.SqlTypes;
using LormeNix.Materials.Common;

namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
    [Serializable]
    public class FacilityMaterial : EntityInfo.BaseEntity, EntityInfo.IParentId
    {
        #region Private member variables

        /// <summary>
        /// Skipped during serialization; the two ids beside it hold enough to recreate it in the
        /// MaterialKey getter.
        /// </summary>
        [NonSerialized]
        private MaterialKey _materialKey = null;
        private Guid? _materialId = null;
        private Guid? _matCatId = null;
        private Guid? _markupRateTypesId = null;
        private Guid? _discountRateTypesId = null;
        private Guid _facilitiesId;

        #endregion Private member variables

        #region Constructor

        public FacilityMaterial()
        {
        }

        public FacilityMaterial(MaterialKey materialKey, Guid facilitiesId)
        {
            _materialKey = materialKey;
            // Both ids are copied out of the key here, so the key can be rebuilt later even though
            // the key itself is not serialized.
            _materialId = _materialKey.EntityID;
            _matCatId = _materialKey.MaterialCategoryKey;
            _facilitiesId = facilitiesId;
        }

        public FacilityMaterial(Guid id, MaterialKey materialKey, Guid? markupRateTypesId, Guid? discountRateTypesId,
            Guid facilitiesId, SqlBinary timeStamp):
                base(id)
        {
            _materialKey = materialKey;
            _materialId = _materialKey.EntityID;
            _matCatId = _materialKey.MaterialCategoryKey;
            _markupRateTypesId = markupRateTypesId;
            _discountRateTypesId = discountRateTypesId;
            _facilitiesId = facilitiesId;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Copies the material and rate type choices and the facility, but not Id or TimeStamp, so
        /// the copy starts with whatever the default base constructor gives.
        /// </summary>
        public FacilityMaterial(FacilityMaterial source)
        {
            _materialKey = source.MaterialKey;
            _materialId = source._materialId;
            _matCatId = source._matCatId;
            _markupRateTypesId = source.MarkupRateTypesId;
            _discountRateTypesId = source.DiscountRateTypesId;
            _facilitiesId = source.FacilitiesId;
        }

        #endregion Constructor

        #region Public Properties

        public MaterialKey MaterialKey
        {
            get
            {
                // Rebuilds the key only when it is missing and a material id exists; with no
                // material id the getter returns null.
                if (_materialKey == null && _materialId.HasValue)
                    _materialKey = new MaterialKey(_matCatId.Value, _materialId.Value);
                return _materialKey;
            }
        }

        public Guid? MarkupRateTypesId
        {
            get { return _markupRateTypesId; }
            set
            {
                if (_markupRateTypesId != value)
                {
                    // Guid.Empty clears the choice. Example: current G, set Guid.Empty becomes
                    // null; current null, set H becomes H. Setting null also ends at null through
                    // the second branch.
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
        /// Assigned without a change notification, unlike the rate type ids. ParentId below returns
        /// this same value.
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
