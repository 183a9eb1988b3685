/*
 * Ties overhang end settings to one truss entity subtype and shows each such entry as its own
 * category in a property grid. TrussTypeOverhangEndDetailSettings adds an EntityTypeIdentifier to
 * the inherited end type and offset, and its constructors always copy the identifier into a new
 * object instead of keeping the caller's. The display class wraps a copy of one entry and holds
 * its parent manager. When the end type or offset is edited, the setter first writes the new value
 * into the contained settings, then calls UpdateLocalProperties, which passes the settings to the
 * parent's UpdateDisplayRoofTrussDetailSettings keyed by the subtype's name.
 */
using System;
using LormeNix.DisplayProperties;
using Daldaren.Shared;
using Daldaren.Serialization;
using Daldaren.Shared.Data;
using Daldaren.LocalizedStrings;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using LormeNix.ModeledTruss;
using LormeNix.EntityTypes;



namespace Daldaren.Shared.DisplayProperties
{
	#region serializable settings

    [Serializable]
    public class TrussTypeOverhangEndDetailSettings : OverHangEndDetailSettings, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable
	{
		#region attributes
        /// <summary>
        /// Name, ID and usage of the truss subtype these settings belong to; the parent matches
        /// entries by this name.
        /// </summary>
        private EntityTypeIdentifier _typeIdentifier;
		#endregion
		
		#region constructors

		/// <summary>
		/// The implicit base() call sets the Plumb default; the identifier starts out empty.
		/// </summary>
		public TrussTypeOverhangEndDetailSettings() 
        {
            this._typeIdentifier = new EntityTypeIdentifier();
		}

		/// <summary>
		/// The implicit base() gives default values (Plumb, offset 0); only the identifier comes
		/// from eType, copied field by field.
		/// </summary>
		public TrussTypeOverhangEndDetailSettings(EntityTypeIdentifier eType) 
        {
            this._typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}

        /// <summary>
        /// Pairs an existing identifier with new values, which is how a parent replaces one
        /// subtype's entry after an edit.
        /// </summary>
        public TrussTypeOverhangEndDetailSettings(EntityTypeIdentifier eType, OverHangEndDetailSettings settings) : base(settings)
		{
            this._typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}

        /// <summary>
        /// Copies the identifier too, so renaming the source's subtype later leaves this copy
        /// unchanged.
        /// </summary>
        public TrussTypeOverhangEndDetailSettings(TrussTypeOverhangEndDetailSettings settings) : base(settings)
        {
           this._typeIdentifier = new EntityTypeIdentifier(settings.TrussTypeEndDetailIdentifier.EntityTypeName, 
               settings.TrussTypeEndDetailIdentifier.EntityTypeID, settings.TrussTypeEndDetailIdentifier.TypeUsageCategory);
        }
		#endregion

		#region serialization methods

		/// <summary>
		/// The parameterless base constructor runs first and sets defaults; DataIn then overwrites
		/// the fields from info.
		/// </summary>
		private TrussTypeOverhangEndDetailSettings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
		}

		#endregion

        #region accessors

        public EntityTypeIdentifier TrussTypeEndDetailIdentifier
		{
            get {return _typeIdentifier;}
            // Stores the reference as given, with no copy, unlike the constructors.
            set {_typeIdentifier=value;}
		}

		#endregion
	}

	#endregion

    [Serializable]
    public class DisplayTrussTypeOverhangEndDetailSettings : DisplayOverhangEndDetailSettingsBase
	{
		#region local variables
        /// <summary>
        /// Position among sibling categories, assigned by the parent (1, 2, 3 and so on in creation
        /// order).
        /// </summary>
        private int categorySortHint;
        /// <summary>
        /// Null after the parameterless constructor, in which case UpdateLocalProperties does
        /// nothing.
        /// </summary>
        private DisplayRoofTrussOverhangEndDetailSettings parentDisplayProps;
		#endregion

        #region id utility

        /// <summary>
        /// Unique ID for serialization
        /// </summary>
        [Browsable(false)]
        public System.Guid SettingsID
        {
            // Builds a new Guid on each call, but always from the same literal, so every instance
            // reports the same ID.
            get {return new System.Guid("845C775A-0A6F-4587-B869-5ED56C3B70C4");}
        }
        #endregion

		#region constructors
        public DisplayTrussTypeOverhangEndDetailSettings() 
        {
        }

        /// <summary>
        /// dispMgr must not be null because it is dereferenced here. The base stores a fresh copy
        /// of settings, so edits reach the caller's object only through the parent update.
        /// </summary>
        public DisplayTrussTypeOverhangEndDetailSettings(TrussTypeOverhangEndDetailSettings settings, DisplayRoofTrussOverhangEndDetailSettings dispMgr) : base(settings)
			{
            parentDisplayProps = dispMgr;

			//	dig down deep to our aggregation settings in order to properly intialize accessor settings
			RecursivelySetFacilityAccessor(dispMgr.FacilityAccessor);

			//	the child has factory defaults unless someone makes it otherwise, so the library settings accessor
			//	is taken from the parent here.
			if (FacilityAccessor!=null)
			{
				// Copied only when the recursive call above left a facility accessor in place.
				this.LibrarySettingsAccessor = dispMgr.LibrarySettingsAccessor;
			}
		}
		#endregion



		#region PropertiesBase /DisplayPropertiesBase overrides

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get {						
				// Falls back to the generic name when the wrapped object is missing.
				if (Properties!=null)
					return this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName;
				else
					return base.DisplayPropertyName;
			}
		}
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.Settings_RoofTrussOverhangEndDetail_DisplayPropertyName);}
		}
		[Browsable(false)]
		public override string CategoryName
		{
			// Each subtype becomes its own grid category named after it; unlike
			// DisplayPropertyName there is no null check.
			get {return Properties.TrussTypeEndDetailIdentifier.EntityTypeName; }
		}

        [Browsable(false)]
        public override int CategorySortHint
        {
            get{return categorySortHint;}
            set{categorySortHint=value;}
        }
        [Browsable(false)]
        public string DisplayMaterialsCategory
        {
            get 
            {  
                // Subtype name followed directly by the localized materials label.
                return Properties.TrussTypeEndDetailIdentifier.EntityTypeName + Strings.Text( Strings.ID.Settings_RoofTruss_DisplayMaterialsCategoryLabel ); 
            }
        }


		[Browsable(false)]
		public string DisplayHelpText
		{
			get {return Strings.Text(Strings.ID.Settings_RoofTrussOverhangEndDetail_DisplayHelpText);}
		}




        #endregion


        #region Update/ methods for local settings


        public override void UpdateLocalProperties()
        {
            //there is no value added in having the child indicate back to the parent properties changed, 
            //since we have not updated our underlying structure as of yet...

            if (parentDisplayProps != null)
            {
                // Passes the wrapper's own contained settings; the parent locates the entry by
                // subtype name and swaps in a new one built from them.
                parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, ContainedProperties);
            }
        }

        public override void UpdateLocalProperties(PropertiesBase settings)
        {
            if (parentDisplayProps != null)
            {
                // The as-cast hands null to the parent when settings is not a
                // CustomizableDetailSettings.
                parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings as CustomizableDetailSettings);
            }
        }


        #endregion

        /// <summary>
        /// The display properties container for this object
        /// </summary>
        [Browsable(false)]
        public DisplayPropertiesBase ParentDisplayProps { get { return this.parentDisplayProps; } }


        #region Display Properties

        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [SortHint(0)]
        [DynamicDisplayName("OverhangEndDetailDisplayName")]
        [LocDescription(Strings.ID.Settings_OverhangEndDetail_Description)]
        public virtual LormeNix.DisplayProperties.EnumPicker DisplayOverhangEndDetail
        {
            get { return this.DetailTypePicker(this.ContainedProperties.EndDetailType); }
            // The order matters: the type is stored first, then the custom-state change is raised,
            // then the parent is updated, so both steps see the new type.
            set { this.ContainedProperties.EndDetailType = (OverhangEndDetailTypes)value.CurrentData; this.OnIsCustomDetailChange(); this.UpdateLocalProperties(this.ContainedProperties); }
        }
        



        #region Vertical offset setting

        [DynamicBrowsable("ShouldDisplayVerticalOffset")]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [SortHint(5)]
        [DynamicDisplayName("VerticalOffsetDisplayName")]
        [LocDescription(Strings.ID.Settings_OverhangEndDetail_VerticalOffset_Description)]
        public Distance DisplayVerticalOffset
        {
            // The editor range runs from 0 up to 999 meters, converted to internal units.
            get { return new Distance(this.ContainedProperties.VerticalOffset, 0f, Shared.UnitsFactory.DefaultInstance.DistanceToInternal(999f, Shared.Units.LengthUnits.Meters)); }
            // Stores the raw value and then pushes the whole settings object to the parent.
            set { this.ContainedProperties.VerticalOffset = value.Value; this.UpdateLocalProperties(this.ContainedProperties); }
        }


        #endregion



        #endregion


        #region Accessors

        [Browsable(false)]
        public TrussTypeOverhangEndDetailSettings Properties
        {
            // A hard cast, so it throws when the contained object is not
            // TrussTypeOverhangEndDetailSettings, unlike ContainedProperties, which yields null.
            get { return (TrussTypeOverhangEndDetailSettings)this._containedProperties; }
        }

		#endregion

    }
}
