using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BusinessEntities;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Represents a specified application within a facility.
	/// </summary>
	public class FacilityConfiguration: CacheableEntity
	{
		#region Fields

		private Guid _facilitiesId;
		private Guid _applicationSelectionListsId;
        private bool _isActive;
        private string _attributes; 

		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="FacilityConfiguration"/> class.
		/// </summary>
		public FacilityConfiguration() 
		{ 
            // A configuration built with the parameterless constructor starts active; the full
            // constructor takes the flag from its caller instead.
            _isActive = true;
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FacilityConfiguration"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="factilitiesId">The factilities id.</param>
		/// <param name="selectionId">The selection id.</param>
		/// <param name="attributes">The facilities attributes</param>
		/// <param name="isActive">flag indicating whether or not the product is active in the facility</param>
		/// <summary>
		/// A new configuration, active as one built without arguments is (the admin screens, part 135).
		/// </summary>
		public FacilityConfiguration(Guid id, Guid factilitiesId, Guid selectionId, string attributes)
			: this(id, factilitiesId, selectionId, attributes, true)
		{
		}

		public FacilityConfiguration(Guid id, Guid factilitiesId, Guid selectionId, string attributes, bool isActive) 
        {
			// Id comes from the base entity, so this constructor is the only one here that keeps
			// the stored identity.
			Id = id;
			_applicationSelectionListsId = selectionId;
			_facilitiesId = factilitiesId; 
			_attributes = attributes;
            _isActive = isActive; 
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FacilityConfiguration"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		public FacilityConfiguration(FacilityConfiguration source) 
        {
			// The copy does not take the source Id, so it has its own identity and shares only the
			// facility, selection and attribute values.
			_applicationSelectionListsId = source.ApplicationSelectionListsId;
			_facilitiesId = source.FacilitiesId;
			_attributes = source.Attributes;
            _isActive = source.IsActive; 
        }
		
		#endregion
		
		#region Public Properties
		
		public Guid ApplicationSelectionListsId
		{
			get { return _applicationSelectionListsId; }
			set { _applicationSelectionListsId = value; }
		}
		
		public Guid FacilitiesId
		{
			get { return _facilitiesId; }
			set { _facilitiesId = value; }
		}
		
		/// <summary>
		/// This is a read-only alias of Id. It has no setter, so the identity can only change
		/// through the base entity.
		/// </summary>
		public Guid FacilityConfigurationId
		{
			get { return Id; }
		}
		
		public bool IsActive
		{
			get { return _isActive; }
			set { _isActive = value; }
		}

		/// <summary>
		/// The attributes are kept as one string and passed through unparsed. Null is stored as
		/// given.
		/// </summary>
		public string Attributes
		{
			get { return _attributes; }
			set { _attributes = value;}
		}
		 
		#endregion
	}
}
