/*
 * Records that a labor cost scheme applies to a facility, holding both Ids and an IsDefault flag.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// An Entity for Labor Cost Scheme Facilities.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class LaborCostSchemeFacility : CacheableEntity, IParentId
	{
		private Guid _facilityId;		
		private Guid _laborCostSchemeId;
		private bool _isDefault;

		public LaborCostSchemeFacility()
		{
			
		}
		public LaborCostSchemeFacility(Guid id)
			:base(id)
		{
		}

		public LaborCostSchemeFacility(Guid id, Guid facilityId, bool isDefault, SqlBinary timeStamp, Guid laborCostSchemeId)
			:base(id)
		{
			_facilityId = facilityId;
			_isDefault = isDefault;
			_laborCostSchemeId = laborCostSchemeId;
			TimeStamp = timeStamp;
		}

		/// <summary>
		/// This constructor takes the facility's Id, so facility must not be null. It uses the base
		/// constructor without an id, and IsDefault starts as false.
		/// </summary>
		public LaborCostSchemeFacility(Guid laborCostSchemeId, Facility facility)
		{
			_laborCostSchemeId = laborCostSchemeId;
			_facilityId = facility.Id;
		}

		public Guid LaborCostSchemeId
		{
			get { return _laborCostSchemeId; }
			set { Set(ref _laborCostSchemeId, value); }
		}

		public Guid FacilityId
		{
			get { return _facilityId; }
			set { Set(ref _facilityId, value); }
		}

		public bool IsDefault
		{
			get { return _isDefault; }
			set { Set(ref _isDefault, value); }
		}

		/// <summary>
		/// The parent Id reported through IParentId is the facility Id, not the scheme Id.
		/// </summary>
		public Guid ParentId
		{
			get { return _facilityId; }
		}
	}
}
