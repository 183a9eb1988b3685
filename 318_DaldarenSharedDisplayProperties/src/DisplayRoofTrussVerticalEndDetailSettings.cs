using System;
using System.Linq;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
	#region DisplayRoofTrussVerticalEndDetailSettings
	/// <summary>
	/// It provides the visibility to the "VerticalEndDetailSettings" properties
	/// for the user.  All attributes to provide UI behaviors for a standard property grid must be placed here.
	/// </summary>
	[Serializable]
	public class DisplayRoofTrussVerticalEndDetailSettings : CompositeDisplayProperties, IRoofTrussDetailSettings, ILibrarySettingsAccessorConsumer
    {
        #region Private Members
        private RoofTrussVerticalEndDetailSettings _containedProperties;
        private ArrayList _dispTrussDetailTypes;
        private ILibrarySettingsAccessor _librarySettingsAccessor;
        #endregion // Private Members

        #region Public Properties

        [Browsable(false)]
        public RoofTrussVerticalEndDetailSettings ContainedProperties
        {
            get
            {
                return _containedProperties;
            }
        }

        [Browsable(false)]
        public ArrayList DisplayTrussDetailTypes
        {
            get
            {
                return _dispTrussDetailTypes;
            }
            set
            {
                // Stored as a copy, then the composite list is rebuilt from the new entries.
                _dispTrussDetailTypes = new ArrayList(value);
                ResetCompositeProperties();
            }
		}

		#endregion // Public Properties

		#region Constructor/Destructor
		/// <summary>
		/// Initializes a new instance of the DisplayRoofTrussVerticalEndDetailSettings class.
		/// </summary>
		public DisplayRoofTrussVerticalEndDetailSettings()
		{
			_containedProperties = new RoofTrussVerticalEndDetailSettings();
			InitializeChildDisplaySettings(_containedProperties);
		}

		/// <summary>
		/// Initializes a new instance of the DisplayRoofTrussVerticalEndDetailSettings class.
		/// </summary>
		/// <param name="dispProps">An instance of display settings to copy.</param>
		public DisplayRoofTrussVerticalEndDetailSettings(DisplayRoofTrussVerticalEndDetailSettings dispProps)
			: this(dispProps.ContainedProperties)
		{
			// The facility accessor is set after the copy is built, so the child display settings
			// made in the chained constructor also get it.
			base.RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
		}

		/// <summary>
		/// Initializes a new instance of the DisplayRoofTrussVerticalEndDetailSettings class.
		/// </summary>
		/// <param name="props">An instance of Roof Truss Vertical End Detail settings to associate with a display settings class.</param>
		public DisplayRoofTrussVerticalEndDetailSettings(RoofTrussVerticalEndDetailSettings props)
		{
			// A null source gives default settings. Otherwise the contained settings are copied
			// deeply, so the display wrapper never edits the source.
			if(props == null)
				_containedProperties = new RoofTrussVerticalEndDetailSettings();
			else
				_containedProperties = new RoofTrussVerticalEndDetailSettings(props);
			InitializeChildDisplaySettings(_containedProperties);
		}

		#endregion // Constructor/Destructor

		#region Private Methods

        [Browsable(false)]
        public ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			get
			{
				return _librarySettingsAccessor;
			}
			set
			{
                _librarySettingsAccessor = value;
				// Child display settings are only built here if none exist yet; a later accessor
				// change does not rebuild them.
				if (DisplayTrussDetailTypes == null)
					InitializeChildDisplaySettings(_containedProperties);
			}
		}

		/// <summary>
		/// Handles the OnFacilitySet event.
		/// </summary>
		protected override void OnFacilitySet()
		{
			base.OnFacilitySet();
			// Child display settings do not take the accessor by themselves, so it is pushed down
			// to each one.
			if (DisplayTrussDetailTypes != null && DisplayTrussDetailTypes.Count > 0)
				foreach (DisplayTrussTypeVerticalEndDetailSettings props in DisplayTrussDetailTypes)
					((DisplayPropertiesBase)props).RecursivelySetFacilityAccessor(base.FacilityAccessor);
		}
		#endregion // Private Methods

		#region Overrides
		/// <summary>
		/// Return the non display portion of this class, the actual RoofTrussVerticalEndDetailSettings.
		/// </summary>
		/// <returns>RoofTrussVerticalEndDetailSettings</returns>
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		/// <summary>
		/// Returns the display name as defined in the language table for the given language assigned to the default salesman.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.IDS_VEE_ROOF_DETAIL);
			}
		}

		/// <summary>
		/// Returns the display name as defined in the language table for the given language assigned to the default salesman.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.IDS_VEE_ROOF_DETAIL);
			}
		}
		#endregion // Overrides

		#region Public Methods
  
		/// <summary>
		/// Sets all reference properties
		/// </summary>
		private void InitializeChildDisplaySettings(RoofTrussVerticalEndDetailSettings props)
		{
			// Sort hints start at 1 in Containers order; the group picker uses category sort hint
			// 0, so it is listed before every detail type.
			this._dispTrussDetailTypes = new ArrayList();
			int sort = 1;
			foreach (TrussTypeVerticalEndDetailSettings item in props.Containers)
			{
				DisplayTrussTypeVerticalEndDetailSettings dispSettings = new DisplayTrussTypeVerticalEndDetailSettings(item, this);
				if (dispSettings != null)
				{
					dispSettings.CategorySortHint = sort;
					dispSettings.ResetCompositeProperties();
					this._dispTrussDetailTypes.Add(dispSettings);
					sort++;
				}
			}
			// CompositeProperties must be rebuilt whenever the child list is replaced, or the grid
			// keeps showing the old children.
			ResetCompositeProperties();
		}

		/// <summary>
		/// Resets the CompositeProperties to reflect the current data of contained
		/// items.
		/// </summary>
		private void ResetCompositeProperties()
		{
			this.CompositeProperties.Clear();

			// Entries that are not DisplayTrussTypeVerticalEndDetailSettings are added as null by
			// the as cast.
			if (this.DisplayTrussDetailTypes.Count > 0)
			{
				for (int index = 0; index < DisplayTrussDetailTypes.Count; index++)
					this.CompositeProperties.Add(DisplayTrussDetailTypes[index] as DisplayTrussTypeVerticalEndDetailSettings);
			}

		}

		/// <summary>
		/// Get a label display settings.
		/// </summary>
		/// <param name="ID">The label detail setting to get</param>
		public DisplayTrussTypeVerticalEndDetailSettings DisplayDetailType(Guid ID)
		{

			string entityTypeName;

			// The ID is resolved within the current group. If it is not found, or no child
			// matches, the first detail type is returned instead, or null when there are none.
			Guid entityTypeID = EntityTypingUtility.FindSubGroupID(ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out entityTypeName);

			if(entityTypeID != Guid.Empty)
			{
				foreach (DisplayTrussTypeVerticalEndDetailSettings detailType in this.CompositeProperties)
				{
					if (detailType.Properties.TrussTypeEndDetailIdentifier.EntityTypeID == entityTypeID)
						return detailType;
				}
			}

			return CompositeProperties.Filter<DisplayTrussTypeVerticalEndDetailSettings>(true).FirstOrDefault();
		}

		/// <summary>
		/// Get the properties of a detail settings bases on the entity type ID.
		/// </summary>
		/// <param name="entityTypeID">The entity type ID to get</param>
        public IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
		{
			DisplayTrussTypeVerticalEndDetailSettings dispProps = DisplayDetailType(entityTypeID);
			if (dispProps != null)
			{
				TrussTypeVerticalEndDetailSettings containedProps = dispProps.Properties;
                // Each call returns a new object, so callers can change it without touching the
                // stored settings.
                VerticalEndDetailProperties detailProps = new VerticalEndDetailProperties(containedProps);
				detailProps.EndDetailType = containedProps.EndDetailType;

				// Custom data is only copied for Custom types that have both data and info;
				// otherwise it keeps whatever the constructor set.
				if (detailProps.EndDetailType == VerticalEndDetailTypes.Custom && containedProps.CustomDetailData != null && containedProps.CustomDetailData.CustomDetailInfo != null)
				{
					detailProps.CustomDetailData = CustomTrussDetailData.NewInstance(containedProps.CustomDetailData.DetailName, containedProps.CustomDetailData.CustomDetailInfo);
				}
				detailProps.OffsetDistance = containedProps.OffsetDistance;
				detailProps.OffsetFrom = containedProps.OffsetFrom;
				detailProps.OffsetFromLedgerDistance = containedProps.OffsetFromLedgerDistance;
				detailProps.OffsetFromLedgerMeasuredFrom = containedProps.OffsetFromLedgerMeasuredFrom;
				// Always reset to false, since ledger connection is not stored in the shared
				// settings.
				detailProps.HasLedgerConnected = false;
				detailProps.UserSetOffsetDistance = containedProps.UserSetOffsetDistance;
				detailProps.BoxGutterDepth = containedProps.BoxGutterDepth;
				detailProps.UserSetBoxGutterDepth = containedProps.UserSetBoxGutterDepth;
				detailProps.BoxGutterWidth = containedProps.BoxGutterWidth;
				detailProps.UserSetBoxGutterWidth = containedProps.UserSetBoxGutterWidth;
				detailProps.ParapetHeight = containedProps.ParapetHeight;
				detailProps.UserSetParapetHeight = containedProps.UserSetParapetHeight;
				detailProps.RunDiagonalWebThrough = containedProps.RunDiagonalWebThrough;
				detailProps.UserSetRunDiagonalWebThrough = containedProps.UserSetRunDiagonalWebThrough;
                detailProps.PlaceBoxGutterFillerWeb = containedProps.PlaceBoxGutterFillerWeb;
				detailProps.UserSetPlaceBoxGutterFillerWeb = containedProps.UserSetPlaceBoxGutterFillerWeb;

				return detailProps;
			}
			return null;
		}

		/// <summary>
		/// Updates Truss Detail Settings.
		/// </summary>
		/// <param name="typeName">The name of the detail type to update.</param>
		/// <param name="props">The changed VerticalEndDetailSettings</param>
		public void UpdateDisplayRoofTrussDetailSettings(string typeName, EndDetailSettingsBase props)
		{
			// Matched by name, and only the first match is replaced. The display child still
			// refers to the old container until InitializeChildDisplaySettings runs again.
			for (int index = 0; index < ContainedProperties.Containers.Count; index++)
			{
				TrussTypeVerticalEndDetailSettings typeItem = ContainedProperties.Containers[index];
				if (typeItem.TrussTypeEndDetailIdentifier.EntityTypeName == typeName)
				{
					// If props is not VerticalEndDetailSettings, null is passed here.
					typeItem = new TrussTypeVerticalEndDetailSettings(typeItem.TrussTypeEndDetailIdentifier, props as VerticalEndDetailSettings);
					ContainedProperties.Containers[index] = typeItem;
					break;
				}
			}
		}
		#endregion

		#region Properties

		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.IDS_SUB_GROUPS_NAME)]
		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.IDS_END_DETAIL_SUPPORT_GROUP_LABEL, 0)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.IDS_GROUP_DESC)]
		[SortHint(1)]
		[RefreshProperties(RefreshProperties.All)]
		public StringPicker EntityTypeGroups
		{
			get
			{
				ArrayList names = new ArrayList();
				for (int index = 0; index < ContainedProperties.EntityTypeGroupsList.Count; index++)
				{
					EntityTypeIdentifier identifier = (EntityTypeIdentifier)ContainedProperties.EntityTypeGroupsList[index];
					names.Add(identifier.EntityTypeName);
				}
				return new StringPicker(names, ContainedProperties.CurrentEntityTypeGroup.EntityTypeName);
			}
			set
			{
				// Picking the group that is already current does nothing, so its per-type settings
				// are kept. Picking a different group resets every detail type to defaults.
				string selectedName = value.CurrentData as string;
				if (ContainedProperties.CurrentEntityTypeGroup.EntityTypeName != selectedName)
				{
					foreach (EntityTypeIdentifier entityType in ContainedProperties.EntityTypeGroupsList)
					{
						if (entityType.EntityTypeName == selectedName)
						{
							ContainedProperties.InitializeDetailSettings(entityType);
							InitializeChildDisplaySettings(ContainedProperties);
							return;
						}
					}
				}
			}

		}
		#endregion
	}
	#endregion
}
