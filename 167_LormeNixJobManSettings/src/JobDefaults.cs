/*
 * Stores a job's default truss settings: roof and floor variants of design info, cantilever and
 * fastener options, a three-slot plating array and many single settings, on top of the general
 * settings, basics and building code held by the generic base. Initialize fills the members with
 * new objects, Clone replaces each with its own copy, and Copy writes another instance's values
 * into the objects already present. GetDefaults turns this job-wide store into one TrussDefaults,
 * choosing shape or detail basics, roof or floor variants and a plating slot from its arguments.
 * The explicit IJobDefaultsContainer members map roof and floor requests onto these fields.
 */
using System;
using LormeNix.Defaults;
using LormeNix.Information;
using LormeNix.Persistence.Utilities;
using LormeNix.Camber;
using LormeNix.Material;
using LormeNix.GeneralLookup.Interface;
using LormeNix.Truss;
using LormeNix.JobBase;
using LormeNix.EngineeringApp.Interfaces;
using LormeNix.Common;
using LormeNix.Defaults.Interfaces;

namespace LormeNix.JobManSettings
{
	[Serializable] 
	public class JobDefaults : AlmedexJobDefaults<GeneralSettings, Basics, DesignInfo, IBCBuildingCodeSettings, ExternalConnectionOptionsCollection>, IJobDefaultsContainer
	{
		#region Fields
		HeelOptions				_heelOptions;
		LevelMaterialSetting	_materialOptions;
		StructuralAssemblyInfo	_structuralAssemblyInfo;
		FloorDefinitions		_floorDefs;
		CAMdeflection			_camber;
		NotesList				_notes;
		FixityModel				_fixityModel;
		MasterVariantSettings	_MVSettings;
        SpecialQuantities       _specialQuantities;
    	WebOptimisationOptions  _webOptimisationOptions;
        /// <summary>
        /// Copy assigns Facility by reference rather than copying its contents; GetDefaults and Job
        /// reduce it to its Id, using Guid.Empty when it is null.
        /// </summary>
        IOrganization           facility;
			
        FastenerSettings        _fastenerOptionsRoof;
        CantiLeverOptions       _cantiLeverOptionsRoof;
        FastenerSettings        _fastenerOptionsFloor;
        CantiLeverOptions       _cantiLeverOptionsFloor;
        /// <summary>
        /// Slot 1 serves flat or floor trusses and slot 2 roof trusses, both in GetDefaults and in
        /// the FloorPlatingSettings and RoofPlatingSettings members; Initialize creates three
        /// slots.
        /// </summary>
        PlatingOptions[]        _platingOptions;
        DropTopSettings		    _dropTopChordSettings;

		#endregion Fields

		#region Properties
   
		public HeelOptions HeelOptions
		{
			get	{ return _heelOptions ;	}
			set	{ _heelOptions = value ;}
		}
        public CantiLeverOptions CantiLeverOptionsRoof
		{
			get { return _cantiLeverOptionsRoof; }
			set { _cantiLeverOptionsRoof = value; }
		}
        public CantiLeverOptions CantiLeverOptionsFloor
        {
            get { return _cantiLeverOptionsFloor; }
            set { _cantiLeverOptionsFloor = value; }
        }
		public LevelMaterialSetting MaterialOptions
		{
			get	{ return _materialOptions ;	}
			set	{ _materialOptions = value ;}
		}
        public StructuralAssemblyInfo StructuralAssemblyInfo
        {
            get { return _structuralAssemblyInfo; }
            set { _structuralAssemblyInfo = value; }
        }
		public FixityModel FixityModel
		{
			get { return _fixityModel; }
			set { _fixityModel = value; }
		}
		public FloorDefinitions FloorDefs
		{
			get { return _floorDefs; }
			set { _floorDefs = value; }
		}
		public MasterVariantSettings MVSettings
		{
			get { return _MVSettings; }
			set { _MVSettings = value; }
		}
		public NotesList Notes
		{
			get { return _notes ; }
			set { _notes = value ; }
		}
		public CAMdeflection Camber
		{
			get { return _camber; }
			set { _camber = value; }
		}

        public DropTopSettings DropTopChordSettings
		{
			get { return _dropTopChordSettings; }
			set { _dropTopChordSettings = value; }
		}

		public PlatingOptions[] PlatingOptions
		{
			get	{ return _platingOptions;  }
			set	{ _platingOptions = value; }
		}
        public FastenerSettings FastenerOptionsRoof
		{
			get { return _fastenerOptionsRoof; }
			set { _fastenerOptionsRoof = value; }
		}
		public FastenerSettings FastenerOptionsFloor
		{
			get { return _fastenerOptionsFloor; }
			set { _fastenerOptionsFloor = value; }
		}
        public WebOptimisationOptions WebOptimisationOptions
		{
			get { return _webOptimisationOptions; }
			set { _webOptimisationOptions = value; }
		}
		public SpecialQuantities SpecialQuantities
		{
			get { return _specialQuantities; }
			set { _specialQuantities = value; }
		}
		/// <summary>
		/// True only when the application type is Roof and the input method is Detail; every other
		/// combination gives false.
		/// </summary>
		public bool IsPosiOnRoof
		{
			get
			{
				if (GeneralSettings.TrussApplicationType == TrussApplicationType.Roof
					&& GeneralSettings.InputMethod == InputMethod.Detail)
				{
					return true;
				}
				return false;
			}
		}
		public bool IsRoofFloorPosi
		{
			get
			{
				// When the input method is Shape, IsPosiOnRoof is already false, so only the
				// detail basics can make this property true.
				Basics b = (GeneralSettings.InputMethod == InputMethod.Shape ? BasicsShape : BasicsDetail);

				// Both slopes must be near zero within the geometry tolerance: TopSlope 0 and
				// BottomSlope 0 with detail roof input give true, while any real slope gives
				// false.
				if (IsPosiOnRoof
					&& LormeNix.Geometry.Utilities.Tolerance.IsNearZero(b.TopSlope)
					&& LormeNix.Geometry.Utilities.Tolerance.IsNearZero(b.BottomSlope))
				{
					return true;
				}
				return false;
			}
		}
		public override float FloorDepth
		{
			// The depth always comes from the detail basics, whatever the input method or
			// application type.
			get { return this.BasicsDetail.DetailBasics.Depth; }
		}
		public override bool IsGirder
		{
			get
			{
				// Tests the three lowest bits of the Girder flags: a value of 4 gives 4 & 7 = 4,
				// so true, while 8 gives 8 & 7 = 0, so false.
				const GirderLoadingMethod girderMethods = (GirderLoadingMethod)7;
				return (this.BasicsShape.Girder & girderMethods) != 0;
			}
		}
        public IOrganization Facility
        {
            get { return facility; }
            set { facility = value; }
        }
		#endregion Properties

		#region Methods
        /// <summary>
        /// Builds a TrussDefaults from fresh clones, so editing the result never changes these job
        /// defaults; only the facility is reduced to its Id, or Guid.Empty when none is set. The
        /// three arguments choose independently: inputMethod picks detail or shape basics, appType
        /// picks floor or roof cantilever and design info, and bFlat picks the plating slot and
        /// fastener set.
        /// </summary>
        public TrussDefaults GetDefaults(InputMethod inputMethod, TrussApplicationType appType, bool bFlat)
		{
			TrussDefaults defaults			 = new TrussDefaults();
			defaults.GeneralSettings		 = (GeneralSettings)this.GeneralSettings.Clone();
			defaults.HeelOptions			 = (HeelOptions)this.HeelOptions.Clone();
			defaults.BuildingCodeSettings	 = (IBCBuildingCodeSettings)this.BuildingCodeSettings.Clone();
			defaults.MaterialOptions		 = (LevelMaterialSetting)this.MaterialOptions.Clone();
            defaults.StructuralAssemblyInfo  = (StructuralAssemblyInfo)StructuralAssemblyInfo.Clone();
			defaults.SpecialQuantities		 = (SpecialQuantities)SpecialQuantities.Clone();
            defaults.ExternalConnectionOptionsCollection = (ExternalConnectionOptionsCollection)this.ExternalConnectionOptionsCollection.Clone();
			defaults.WebOptimisationOptions	 = (WebOptimisationOptions)this.WebOptimisationOptions.Clone();
			defaults.FacilityID				 = (this.Facility != null) ? this.Facility.Id : Guid.Empty;

            // Any input method other than Detail falls through to the shape basics.
            if (inputMethod == InputMethod.Detail)
                defaults.Basics = (Basics)this.BasicsDetail.Clone();
            else
                defaults.Basics = (Basics)this.BasicsShape.Clone();

            // Any application type other than Floor, Roof included, takes the roof variants.
            if (appType == TrussApplicationType.Floor)
            {
                defaults.CantiLeverOptions = this.CantiLeverOptionsFloor.Clone();
                defaults.DesignInfo = (DesignInfo)this.DesignInfoFloor.Clone();
            }
            else
            {
                defaults.CantiLeverOptions = this.CantiLeverOptionsRoof.Clone();
                defaults.DesignInfo = (DesignInfo)this.DesignInfoRoof.Clone();
            }

			// bFlat does not depend on appType: a roof truss with bFlat true gets roof design info
			// but plating slot 1 and the floor fastener settings. The array is indexed directly,
			// so it must hold at least three entries, as Initialize creates.
			if (bFlat)
			{
				defaults.PlatingOptions		 = (PlatingOptions)this.PlatingOptions[1].Clone();
				defaults.FastenerOptions	 = (FastenerSettings)this.FastenerOptionsFloor.Clone();
			}
			else 
			{
				defaults.PlatingOptions		 = (PlatingOptions)this.PlatingOptions[2].Clone();
				defaults.FastenerOptions	 = (FastenerSettings)this.FastenerOptionsRoof.Clone();
			}
			return defaults;
		}

		/// <summary>
		/// base.Initialize runs first so the base members exist; each member here then gets a new
		/// object, and Facility is cleared to null.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			HeelOptions				    = new HeelOptions();
			MaterialOptions			    = new LevelMaterialSetting();
			StructuralAssemblyInfo	    = new StructuralAssemblyInfo();
			FloorDefs				    = new FloorDefinitions();
			Camber					    = new CAMdeflection();
			Notes					    = new NotesList();
			FixityModel				    = new FixityModel();
			MVSettings				    = new MasterVariantSettings();
			WebOptimisationOptions	    = new WebOptimisationOptions();
			FastenerOptionsRoof		    = new FastenerSettings();
			CantiLeverOptionsRoof	    = new CantiLeverOptions();
			FastenerOptionsFloor	    = new FastenerSettings();
			CantiLeverOptionsFloor	    = new CantiLeverOptions();
			// Three slots are created and each is filled, because GetDefaults indexes slots 1 and
			// 2 without checking the length.
			PlatingOptions			    = new PlatingOptions[3];
			for (int i = 0; i < PlatingOptions.Length; i++)
            {
                PlatingOptions[i] = new PlatingOptions();
            }
            BuildingCodeSettings = new IBCBuildingCodeSettings();
			SpecialQuantities		= new SpecialQuantities();
            Facility				= null;
		}

		public override object Clone()
		{
			// The cast needs base.Clone to return an object of the runtime type; each member is
			// then replaced by its own clone so the copy shares no settings objects with this
			// instance.
			JobDefaults clone = (JobDefaults)base.Clone();

			clone.HeelOptions				= (HeelOptions)this.HeelOptions.Clone();
			clone.MaterialOptions			= (LevelMaterialSetting)this.MaterialOptions.Clone();
			clone.StructuralAssemblyInfo	= (StructuralAssemblyInfo)this.StructuralAssemblyInfo.Clone();
			clone.FloorDefs					= (FloorDefinitions)this.FloorDefs.Clone();
			clone.Camber					= (CAMdeflection)this.Camber.Clone();
			clone.Notes						= (NotesList)this.Notes.Clone();
			clone.FixityModel				= (FixityModel)this.FixityModel.Clone();
			clone.MVSettings				= (MasterVariantSettings)this.MVSettings.Clone();
			clone.WebOptimisationOptions    = (WebOptimisationOptions)this.WebOptimisationOptions.Clone();
			clone.FastenerOptionsRoof		= (FastenerSettings)this.FastenerOptionsRoof.Clone();
			clone.CantiLeverOptionsRoof		= this.CantiLeverOptionsRoof.Clone();
			clone.FastenerOptionsFloor		= (FastenerSettings)this.FastenerOptionsFloor.Clone();
			clone.CantiLeverOptionsFloor	= this.CantiLeverOptionsFloor.Clone();
			// A new array of equal length keeps the slot order, so slots 1 and 2 keep their floor
			// and roof roles in the clone.
			clone.PlatingOptions = new PlatingOptions[this.PlatingOptions.Length];
			for (int i = 0; i < this.PlatingOptions.Length; i++)
				clone.PlatingOptions[i] = (PlatingOptions)this.PlatingOptions[i].Clone();
            // A null SpecialQuantities stays null on the clone instead of throwing.
            clone.SpecialQuantities = (this.SpecialQuantities == null) ? null : (SpecialQuantities)this.SpecialQuantities.Clone();

			return clone;
		}

        public override void Copy(AlmedexJobDefaults<GeneralSettings, Basics, DesignInfo, IBCBuildingCodeSettings, ExternalConnectionOptionsCollection> from)
		{

			// A null source or this instance as source leaves everything unchanged.
			if (from == null || this == from)
				return;
	
			//	Prent class
			base.Copy(from);

			//  Now Us
			GeneralSettings.Copy(from.GeneralSettings);
			// Base-held members are copied into the existing objects, so references handed out
			// earlier, for example through the IJobDefaultsContainer members, keep seeing current
			// values.
			BasicsShape.Copy(from.BasicsShape);
			BasicsDetail.Copy(from.BasicsDetail);
			DesignInfoRoof.Copy(from.DesignInfoRoof);
			DesignInfoFloor.Copy(from.DesignInfoFloor);
			BuildingCodeSettings.Copy(from.BuildingCodeSettings);
			ExternalConnectionOptionsCollection.Copy(from.ExternalConnectionOptionsCollection);

            // The derived members are copied only when the source is itself a JobDefaults; a
            // source of another type derived from the base contributes just the members above.
            JobDefaults xJddefaults = from as JobDefaults;

            if (xJddefaults != null)
            {
                HeelOptions.Copy(xJddefaults.HeelOptions);
                MaterialOptions.Copy(xJddefaults.MaterialOptions);
                StructuralAssemblyInfo.Copy(xJddefaults.StructuralAssemblyInfo);
                FloorDefs.Copy(xJddefaults.FloorDefs);
                Camber.Copy(xJddefaults.Camber);
                Notes.Copy(xJddefaults.Notes);
                FixityModel.Copy(xJddefaults.FixityModel);
                MVSettings.Copy(xJddefaults.MVSettings);
                WebOptimisationOptions.Copy(xJddefaults.WebOptimisationOptions);
                FastenerOptionsRoof.Copy(xJddefaults.FastenerOptionsRoof);
                CantiLeverOptionsRoof.Copy(xJddefaults.CantiLeverOptionsRoof);
                FastenerOptionsFloor.Copy(xJddefaults.FastenerOptionsFloor);
                CantiLeverOptionsFloor.Copy(xJddefaults.CantiLeverOptionsFloor);
                // The loop runs over this array's length and reads the source at the same index,
                // so the source needs at least as many plating slots.
                for (int i = 0; i < PlatingOptions.Length; i++)
                {
                    PlatingOptions[i].Copy(xJddefaults.PlatingOptions[i]);
                }
                SpecialQuantities.Copy(xJddefaults.SpecialQuantities);
                // Facility is assigned, not copied, so both instances then share one organization
                // object.
                Facility = xJddefaults.Facility;
            }
		}
		#endregion Methods


        #region IJobDefaultsContainer implementation

        /// <summary>
        /// One shape basics object answers both the roof and the floor request; the same holds for
        /// the detail basics below.
        /// </summary>
        Basics IJobDefaultsContainer.BasicsShapeRoof
        {
            get { return BasicsShape; }
        }

        Basics IJobDefaultsContainer.BasicsShapeFloor
        {
            get { return BasicsShape; }
        }

        Basics IJobDefaultsContainer.BasicsDetailRoof
        {
            get { return BasicsDetail; }
        }

        Basics IJobDefaultsContainer.BasicsDetailFloor
        {
            get { return BasicsDetail; }
        }

        /// <summary>
        /// Each pair routes the roof request to DesignInfoRoof and the floor request to
        /// DesignInfoFloor, returning the live sub-objects rather than copies.
        /// </summary>
        GeneralPreferences IJobDefaultsContainer.GeneralPreferencesRoof
        {
            get { return DesignInfoRoof.GeneralPreferences; }
        }

        GeneralPreferences IJobDefaultsContainer.GeneralPreferencesFloor
        {
            get { return DesignInfoFloor.GeneralPreferences; }
        }

        BracingOptions IJobDefaultsContainer.BracingOptionsRoof
        {
            get { return DesignInfoRoof.BracingOptions; }
        }

        BracingOptions IJobDefaultsContainer.BracingOptionsFloor
        {
            get { return DesignInfoFloor.BracingOptions; }
        }

        BearingOptions IJobDefaultsContainer.BearingOptionsRoof
        {
            get { return DesignInfoRoof.BearingOptions; }
        }

        BearingOptions IJobDefaultsContainer.BearingOptionsFloor
        {
            get { return DesignInfoFloor.BearingOptions; }
        }

        GussetRepairOptions IJobDefaultsContainer.GussetRepairOptionsRoof
        {
            get { return DesignInfoRoof.GussetRepairOptions; }
        }

        GussetRepairOptions IJobDefaultsContainer.GussetRepairOptionsFloor
        {
            get { return DesignInfoFloor.GussetRepairOptions; }
        }

        RepairOptions IJobDefaultsContainer.RepairOptionsRoof
        {
            get { return DesignInfoRoof.RepairOptions; }
        }

        RepairOptions IJobDefaultsContainer.RepairOptionsFloor
        {
            get { return DesignInfoFloor.RepairOptions; }
        }

        PlatingOptions IJobDefaultsContainer.RoofPlatingSettings
        {
            get
            {
                const int iRoofplates = 2;
                // Returns null instead of throwing when the plating array is missing or shorter
                // than three entries; a length of 3 returns slot 2.
                if ((this.PlatingOptions != null) && (this.PlatingOptions.Length > iRoofplates))
                    return this.PlatingOptions[iRoofplates];
                else
                    return null;
            }
        }

        PlatingOptions IJobDefaultsContainer.FloorPlatingSettings
        {
            get
            {
                const int iFloorplates = 1;
                // A length of 2 or more returns slot 1; otherwise null.
                if ((this.PlatingOptions != null) && (this.PlatingOptions.Length > iFloorplates))
                    return this.PlatingOptions[iFloorplates];
                else
                    return null;
            }
        }

        DropTopSettings IJobDefaultsContainer.DropTopChordSettings
        {
            get { return this.DropTopChordSettings; }
        }

        TurboWeb IJobDefaultsContainer.TurboWebSettings
        {
            get { return WebOptimisationOptions.TurboWeb; }
        }

        ProfessionalOptions IJobDefaultsContainer.ProfessionalOptionsRoof
        {
            get { return DesignInfoRoof.ProfessionalOptions; }
        }

        ProfessionalOptions IJobDefaultsContainer.ProfessionalOptionsFloor
        {
            get { return DesignInfoFloor.ProfessionalOptions; }
        }

        GeneralSettings IJobDefaultsContainer.GeneralSettings
        {
            get { return GeneralSettings; }
        }

        IBCBuildingCodeSettings IJobDefaultsContainer.BuildingCodeSettings
        {
            get { return BuildingCodeSettings; }
        }
        #endregion IJobDefaultsContainer implementation

		#region Properties

		public ExternalConnectionOptions TrussToTrussConnectionOptions
		{
			// Always reads slot 0 of the connection collection, with no count check.
			get { return (ExternalConnectionOptions)ExternalConnectionOptionsCollection[0]; }
		}
		public ExternalConnectionOptions TrussToWallConnectionOptions
		{
			get
			{
				// With exactly four entries the wall options come from index 2; with any other
				// count, such as 3, they come from index 1.
				if (this.ExternalConnectionOptionsCollection.Count == 4)
                    return (ExternalConnectionOptions)this.ExternalConnectionOptionsCollection[2];
				else
                    return (ExternalConnectionOptions)this.ExternalConnectionOptionsCollection[1];
			}
		}
		#endregion
	}
}
