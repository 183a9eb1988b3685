using System;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BusinessEntities;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// This business object represents a MaterialCostCategoryFacility, which is used to link a <see cref="MaterialCostCategory"/> to a <see cref="Facility"/>.
	/// </summary>
	[Serializable()]
	[PersistentlySerializable()]
	public class MaterialCostCategoryFacility : CacheableEntity, IParentId
	{
		#region Fields
		private bool _isDefault;
		private Guid _facilityId;
		private Guid _materialCostCategoriesId;
        /// <summary>
        /// Null means no effective date is set for this facility's material cost category.
        /// </summary>
        private DateTime? _materialCostEffectiveDate;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="MaterialCostCategoryFacility"/> class.
		/// </summary>
		public MaterialCostCategoryFacility() : base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="MaterialCostCategoryFacility"/> class.
		/// </summary>
		/// <param name="facilityId">The facility id.</param>
		/// <param name="materialCostCategoriesId">The material cost categories id.</param>
		public MaterialCostCategoryFacility(Guid facilityId, Guid materialCostCategoriesId) : this()
		{
			// The two-id constructor leaves IsDefault false and the effective date null.
			_facilityId = facilityId;
			_materialCostCategoriesId = materialCostCategoriesId;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MaterialCostCategoryFacility"/> class.
		/// </summary>
		/// <param name="facilityId">The facility id.</param>
		/// <param name="materialCostCategoriesId">The material cost categories id.</param>
		/// <param name="isDefault">if set to <c>true</c> [is default].</param>
        /// <param name="materialCostEffectiveDate">The <see cref="MaterialCostCategoryFacility"/>'s <see cref="MaterialCostEffectiveDate"/>.</param>
        public MaterialCostCategoryFacility(Guid facilityId, Guid materialCostCategoriesId,
                                            bool isDefault, DateTime? materialCostEffectiveDate)
			: this()
		{
			_facilityId = facilityId;
			_materialCostCategoriesId = materialCostCategoriesId;
			_isDefault = isDefault;
		    _materialCostEffectiveDate = materialCostEffectiveDate;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MaterialCostCategoryFacility"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="facilityId">The facility id.</param>
		/// <param name="materialCostCategoriesId">The material cost categories id.</param>
		/// <param name="isDefault">if set to <c>true</c> [is default].</param>
		/// <param name="timeStamp">The time stamp.</param>
        public MaterialCostCategoryFacility(Guid id, Guid facilityId, Guid materialCostCategoriesId,
                                            bool isDefault, System.Data.SqlTypes.SqlBinary timeStamp, DateTime? materialCostEffectiveDate)
			: base(id)
		{
			// Loading from storage passes the id to the base and writes fields directly, so no
			// change notifications are raised.
			_facilityId = facilityId;
			_materialCostCategoriesId = materialCostCategoriesId;
			_isDefault = isDefault;
		    _materialCostEffectiveDate = materialCostEffectiveDate;
			TimeStamp = timeStamp;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the facility id.
		/// </summary>
		/// <value>The facility id.</value>
		public Guid FacilityId
		{
			get { return _facilityId; }
			set
			{
				// Set stores the value and raises the named change notification.
				Set(ref _facilityId, value, CommonProperties.FacilityId);
			}
		}

		/// <summary>
		/// Gets or sets the material cost categories id.
		/// </summary>
		/// <value>The material cost categories id.</value>
		public Guid MaterialCostCategoriesId
		{
			get { return _materialCostCategoriesId; }
			set
			{
				Set(ref _materialCostCategoriesId, value, CommonProperties.MaterialCostCategoriesId);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is default.
		/// </summary>
		/// <value><c>true</c> if this instance is default; otherwise, <c>false</c>.</value>
		public bool IsDefault
		{
			get { return _isDefault; }
			set
			{
				Set(ref _isDefault, value, CommonProperties.IsDefault);
			}
		}

        /// <summary>
        /// Gets or sets the material cost effective date
        /// </summary>
        public DateTime? MaterialCostEffectiveDate
        {
            get { return _materialCostEffectiveDate; }
            set
            {
                Set(ref _materialCostEffectiveDate, value, CommonProperties.MaterialCostEffectiveDate);
            }
        }

		#endregion

		#region IParentId Implementation
		/// <summary>
		/// Gets the parent id.
		/// </summary>
		public Guid ParentId
		{
			// The parent of this link is the facility, so it groups under a facility.
			get { return _facilityId; }
		}
		#endregion
	}
}
