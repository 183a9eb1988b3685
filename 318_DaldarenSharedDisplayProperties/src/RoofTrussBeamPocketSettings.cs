using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;

namespace Daldaren.Shared.DisplayProperties
{
	#region BeamPocketSettings Collection


	/// <summary>
	/// This is a collection to hold most all the PropertySettings for an Truss Type
	/// </summary>
	[
		Serializable()
	]
	public class RoofTrussBeamPocketSettings : PropertiesBase, IPersist, ISerializable, IDeserializationCallback
	{
		#region DataMembers
		//a list of TrussTypeBeamPocketSettings
		private List<TrussTypeBeamPocketSettings> _containers;
         
        //list of entity type groups
		[
			NonSerialized()
		]
        private ArrayList _entityTypeGroupsList;

        //identifies the current group selection
		private EntityTypeIdentifier _currentEntityTypeGroup;
		#endregion DataMembers

		#region Properties

		/// <summary>
		/// Gets or sets a <c>TrussTypeBeamPocketSettingsCollection</c> containing the available truss types
		/// </summary>
		public List<TrussTypeBeamPocketSettings> Containers
		{
			get
			{
				return _containers;
			}
			set
			{
				_containers = value;
			}
		}

		/// <summary>
		/// Gets or sets an <c>arraylist</c> of possible entity type groups
		/// </summary>
		public ArrayList EntityTypeGroupsList
		{
			get
			{
				return _entityTypeGroupsList;
			}
			set
			{
				_entityTypeGroupsList = value;
			}
		}

		/// <summary>
		/// Gets or sets an <c>EntityTypeIdentifier</c> describing the current entity type
		/// </summary>
		public EntityTypeIdentifier CurrentEntityTypeGroup
		{
			get
			{
				return _currentEntityTypeGroup;
			}
			set
			{
				_currentEntityTypeGroup = value;
			}
		}


		#endregion Properties

		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public RoofTrussBeamPocketSettings() : base()
		{
			InitializeDetailSettings(null);
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="props"></param>
		public RoofTrussBeamPocketSettings(RoofTrussBeamPocketSettings props) : base()
		{
			this._containers = new List<TrussTypeBeamPocketSettings>();
			this._entityTypeGroupsList = new ArrayList();
			foreach (EntityTypeIdentifier etype in props.EntityTypeGroupsList)
			{
				this._entityTypeGroupsList.Add(etype);
			}
			foreach (TrussTypeBeamPocketSettings setting in props.Containers)
			{
				TrussTypeBeamPocketSettings nSetting = new TrussTypeBeamPocketSettings(setting);
				this.Containers.Add(nSetting);
			}
			this._currentEntityTypeGroup = new EntityTypeIdentifier(props.CurrentEntityTypeGroup.EntityTypeName, props.CurrentEntityTypeGroup.EntityTypeID, props.CurrentEntityTypeGroup.TypeUsageCategory);
		}
		#endregion Constructors

		#region Methods
		/// <summary>
		/// Initialize with default values
		/// </summary>
		public override void InitializeDefaultValues()
		{
			InitializeDetailSettings(null);
		}

		void CheckForUpdates()
		{
            // Re-syncs deserialized containers with the currently defined groups. If the saved
            // group no longer exists, everything is rebuilt from the defaults.
            EntityTypeGroup entityTypeGroup = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(_currentEntityTypeGroup.EntityTypeID);
            if (entityTypeGroup == null)
            {
                this.InitializeDetailSettings(null);
                return;
            }
            this._entityTypeGroupsList = new ArrayList();
            foreach (EntityTypeGroup group in EntityTypingUtility.GetDefinedEntityTypeGroups())
                this._entityTypeGroupsList.Add(new EntityTypeIdentifier(group.Name, group.ID, EntityTypeUsageCategory.Unknown));
            bool bExists = false;
            int iOccurance = 0;
            // Keeps the stored group name current, because the group is found by ID while other
            // code compares by name.
            _currentEntityTypeGroup.EntityTypeName = entityTypeGroup.Name; // in case the name changed
            EntityTypeSubGroupCollection subGroupCollection = entityTypeGroup.SubGroups;
            foreach (EntityTypeSubGroup subGroup in subGroupCollection)
            {
				// Only truss-type subgroups get containers. Any other usage is ignored both here
				// and in the removal pass below.
				if (subGroup.Usage == EntityTypeUsageCategory.Truss)
				{
					iOccurance++;
					bExists = false;
					EntityTypeIdentifier _typeId = new EntityTypeIdentifier(subGroup.Name, subGroup.ID, subGroup.Usage);
					for (int i = 0; i < this.Containers.Count; i++)
					{
						TrussTypeBeamPocketSettings setting = this.Containers[i];
						if (setting.TrussTypeEndDetailIdentifier.EntityTypeID == _typeId.EntityTypeID)
						{
							bExists = true;
							// Existing settings are matched by ID, and only the display name is
							// refreshed, so a renamed type keeps its values.
							setting.TrussTypeEndDetailIdentifier.EntityTypeName = _typeId.EntityTypeName;
							break;
						}
					}
					if (!bExists)
					{
						TrussTypeBeamPocketSettings nSetting = new TrussTypeBeamPocketSettings(_typeId);
						InitializeDefaultDetailValues(nSetting);
						this.Containers.Add(nSetting);
					}
				}
			}
			// Removal is only attempted when there are more containers than truss-type subgroups.
			// For example, with 3 subgroups and 4 containers, the extra one is removed. With equal
			// counts, nothing is checked.
			if (this.Containers.Count > iOccurance)
			{
				for (int i = 0; i < this.Containers.Count; i++)
				{
					TrussTypeBeamPocketSettings ttss = this.Containers[i];
					bExists = false;
					foreach (EntityTypeSubGroup leftSubGroup in subGroupCollection)
					{
						if (leftSubGroup.Usage == EntityTypeUsageCategory.Truss && leftSubGroup.ID == ttss.TrussTypeEndDetailIdentifier.EntityTypeID)
						{
							bExists = true;
							break;
						}
					}
					if (!bExists)
					{
						this.Containers.RemoveAt(i);
						// Steps the index back after RemoveAt so the element that shifted into
						// slot i is not skipped.
						i--;
					}
				}
			}
		}

		/// <summary>
		/// Initializes details settings
		/// </summary>
		/// <param name="entTypeG"></param>
		public void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
		{
            // Clears both lists before rebuilding, so any per-type settings held for the previous
            // group are discarded.
            _entityTypeGroupsList = new ArrayList();
			Containers = new List<TrussTypeBeamPocketSettings>();
			EntityTypeGroupCollection entityTypeGroups = EntityTypingUtility.GetDefinedEntityTypeGroups();
			if (entTypeG != null)
				_currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
			else
			{
				// Falls back to the labeling group unless a group named "Single Type" exists. The
				// etg variable is used without a null check.
				EntityTypeGroup etg = entityTypeGroups.FindLabelingGroup();
				foreach (EntityTypeGroup group in entityTypeGroups)
					if (group.Name == "Single Type")
					{
						etg = group;
						break;
					}
				// The current group is always tagged with the Labeling category, whatever usage
				// the source group had.
				_currentEntityTypeGroup = new EntityTypeIdentifier(etg.Name, etg.ID, EntityTypeUsageCategory.Unknown);
			}
			foreach (EntityTypeGroup group in entityTypeGroups) 
			{
				// Every defined group is listed for the picker, but containers are only built for
				// the one whose name matches the current group.
				EntityTypeIdentifier _typeId = new EntityTypeIdentifier(group.Name, group.ID, EntityTypeUsageCategory.Unknown);
				// add truss type entities
				this._entityTypeGroupsList.Add(_typeId);
				// and now deal with the settings
				if (group.Name == CurrentEntityTypeGroup.EntityTypeName)
				{
					foreach (EntityTypeSubGroup subGroup in group.SubGroups)
					{
						if (subGroup.Usage == EntityTypeUsageCategory.Truss)
						{
							TrussTypeBeamPocketSettings nSetting = new TrussTypeBeamPocketSettings(new EntityTypeIdentifier(subGroup.Name, subGroup.ID, subGroup.Usage));
							InitializeDefaultDetailValues(nSetting);
							Containers.Add(nSetting);
						}
					}
				}
			}
		}

        private void InitializeDefaultDetailValues(TrussTypeBeamPocketSettings props)
        {}
		#endregion Methods
                
		#region ISerializable Members

		/// <summary>
		/// Deserialization constructor. The entity group list is marked NonSerialized and comes
		/// back null until CheckForUpdates runs and rebuilds it.
		/// </summary>
		private RoofTrussBeamPocketSettings(SerializationInfo info, StreamingContext context)
		{
			Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
		}
		#endregion ISerializable Members

		#region IDeserializationCallback Members

		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// Runs once the object graph has been deserialized, so saved settings are reconciled
			// with the entity type groups defined now.
			CheckForUpdates();
		}

		#endregion
	}
	#endregion

	#region DisplayRoofTrussBeamPocketSettings
	/// <summary>
	/// Displays the CUtrussBeamPocketSettingsSettings
	/// </summary>
	[Serializable]
	public class DisplayRoofTrussBeamPocketSettings : CompositeDisplayProperties, 
		IRoofTrussDetailSettings, LormeNix.Settings.ILibrarySettingsAccessorConsumer
	{
		#region DataMembers
		private RoofTrussBeamPocketSettings _containedProperties = null;

		private ArrayList _dispTrussDetailTypes;

		private LormeNix.Settings.ILibrarySettingsAccessor _librarySettingsAccessor = null;

		#endregion DataMembers
		/// <summary>
		/// Gets the Contained Properties
		/// </summary>
		[
			System.ComponentModel.Browsable(false)
		]
		public RoofTrussBeamPocketSettings ContainedProperties
		{
			get
			{
				return _containedProperties;
			}
		}
		/// <summary>
		/// Gets or sets the list of Display TrussTypeBeamPocketSettings
		/// </summary>
		[
			System.ComponentModel.Browsable(false)
		]
		public ArrayList DisplayTrussDetailTypes
		{
			get
			{
				return _dispTrussDetailTypes;
			}
			set
			{
				// Stores a copy of the assigned list, then rebuilds CompositeProperties so the
				// grid reflects the new entries.
				_dispTrussDetailTypes = new ArrayList(value);
				ResetCompositeProperties();
			}
		}

		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public DisplayRoofTrussBeamPocketSettings()
		{
			// Default contents come from the defined entity type groups, read at construction
			// time.
			_containedProperties = new RoofTrussBeamPocketSettings();
		    InitializeChildDisplaySettings(ContainedProperties);
		}
		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="dispProps"></param>
		public DisplayRoofTrussBeamPocketSettings(DisplayRoofTrussBeamPocketSettings dispProps)
			: this(dispProps.ContainedProperties)
		{
			RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="props"></param>
		public DisplayRoofTrussBeamPocketSettings(RoofTrussBeamPocketSettings props)
		{
			if (props == null)
				_containedProperties = new RoofTrussBeamPocketSettings();
			else
				_containedProperties = new RoofTrussBeamPocketSettings(props);

			InitializeChildDisplaySettings(_containedProperties);

		}
		#endregion Constructors
		#region Methods
		/// <summary>
		/// Gets and sets the LibraryProperties accessor object
		/// </summary>
		[
			System.ComponentModel.Browsable(false)
		]
		public LormeNix.Settings.ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			get
			{
				return _librarySettingsAccessor;
			}
			set
			{
				_librarySettingsAccessor = value;

				// The wrappers are built only when none exist yet. In the normal constructors they
				// already do, so this branch does not rebuild them.
				if (this.DisplayTrussDetailTypes == null)
				{
					InitializeChildDisplaySettings(_containedProperties);
				}
			}
		}

		/// <summary>
		/// Provides access to the embedded <c>PropertiesBase</c> object that contains the actual data.
		/// </summary>
		/// <returns>The embedded <c>PropertiesBase</c> object.</returns>
		public override PropertiesBase GetBaseProperties()
		{
			return (PropertiesBase)ContainedProperties;
		}

		/// <summary>
		/// Gets the DisplayPropertyName.
		/// </summary>
		[
			System.ComponentModel.Browsable(false)
		]
		public override string DisplayPropertyName
		{
			get
			{
				return Strings.Text(Strings.ID.RDMS_TRUSS_TYPE);
			}
		}

		/// <summary>
		/// Gets the TypeName.
		/// </summary>
		[
			System.ComponentModel.Browsable(false)
		]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return Strings.Text(Strings.ID.RDMS_ROOF_TRUSS_BEAM_POCKET_DETAIL_SETTINGS);
			}
		}

		private void InitializeChildDisplaySettings(RoofTrussBeamPocketSettings props)
		{
			_dispTrussDetailTypes = new ArrayList();
			// Sort hints start at 1 and follow the order of the containers, so the grid categories
			// appear in container order.
			int ic = 1;
			//for each container already defined, create a display wrapper for it.
			foreach (TrussTypeBeamPocketSettings container in props.Containers)
			{
				DisplayTrussTypeBeamPocketSettings dContainer = new DisplayTrussTypeBeamPocketSettings(container, this);
				if (dContainer != null)
				{
					dContainer.CategorySortHint = ic;
					DisplayTrussDetailTypes.Add(dContainer);
					ic++;
				}
			}
			ResetCompositeProperties();
		}

		void ResetCompositeProperties()
		{
			CompositeProperties.Clear();
			// Entries that are not DisplayTrussTypeBeamPocketSettings are added as null, because
			// of the `as` cast.
			if (DisplayTrussDetailTypes.Count > 0)
			{
				for (int i = 0; i < DisplayTrussDetailTypes.Count; i++)
					CompositeProperties.Add(DisplayTrussDetailTypes[i] as DisplayTrussTypeBeamPocketSettings);
			}
		}

		/// <summary>
		/// Note: we need to find the truss typeid from the detail typeid,
		/// then get the truss type's display detail.
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public DisplayTrussTypeBeamPocketSettings DisplayDetailType(Guid ID)
		{
			string dName;
			// The given ID is resolved to its truss-type subgroup within the current group.
			// Guid.Empty means no match was found.
			Guid trussWebID = EntityTypingUtility.FindSubGroupID(ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out dName);
			if (trussWebID != Guid.Empty)
			{
				foreach (DisplayTrussTypeBeamPocketSettings dtd in CompositeProperties)
					if (dtd.Properties.TrussTypeEndDetailIdentifier.EntityTypeID == trussWebID)
						return dtd;
			}
			//If not found, return the "Standard" display so that it has a valid display
			return CompositeProperties.Filter<DisplayTrussTypeBeamPocketSettings>(true).FirstOrDefault();
		}

		public IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
		{
			DisplayTrussTypeBeamPocketSettings _display = DisplayDetailType(entityTypeID);
			if (_display != null)
			{
				TrussTypeBeamPocketSettings _label = _display.Properties;
				// Returns a fresh detail object with five fields copied, so callers cannot change
				// the stored settings through it.
				BeamPocketDetailProperties retDetailsProps = new BeamPocketDetailProperties();
				retDetailsProps.BearingGapDistance = _label.BearingGapDistance;
                retDetailsProps.VerticalStyle = (LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType)_label.VerticalStyle;
                retDetailsProps.BeamPocketType = _label.BeamPocketType;
                retDetailsProps.OverlapDistance = _label.OverlapDistance;
                retDetailsProps.BeamPocketMaximumWidth = _label.BeamPocketMaximumWidth;
				return retDetailsProps;
			}
			return null;
		}


		#region IRoof truss details
		/// <summary>
		/// Saves the display properties in this to the appropriate Details settings held
		/// in the <c>RoofTrussDetails</c> this object contains. If a <c>TrussTypeDetailSettings</c>
		/// object does not exist for that detail ID in the contained object, this creates one and
		/// appends it.
		/// </summary>
		/// <param name="typeName">The name of the truss type for which settings are to be saved.</param>
		/// <param name="props">The settings to set that detail's settings to.</param>
		public void UpdateDisplayRoofTrussDetailSettings(string typeName, LormeNix.DisplayProperties.PropertiesBase props)
		{
			for (int i = 0; i < ContainedProperties.Containers.Count; i++)
			{
				TrussTypeBeamPocketSettings setting = this.ContainedProperties.Containers[i];
				// Matches by name, not ID, so two types with the same name would resolve to the
				// first one. When nothing matches, the update is silently dropped.
				if (setting.TrussTypeEndDetailIdentifier.EntityTypeName == typeName)
				{
					// the requirement is that all common settings, must either be defaulted or cast before this point.
					setting = new TrussTypeBeamPocketSettings(setting.TrussTypeEndDetailIdentifier, props as Shared.DisplayProperties.BeamPocketSettings);
					// Swaps in a new instance rather than changing the existing one, so a wrapper
					// that still holds the old object keeps the stale values.
					this.ContainedProperties.Containers[i] = setting;
					return;
				}
			}
		}
		#endregion IRoof truss details

		#endregion Methods

		#region Properties
		#region StringPicker Properties
		/// <summary>
		/// Common settings - for all trusstype. eg bc do not note
		/// </summary>

		[
			LocDisplayName(Strings.ID.RDMS_ROOF_TRUSS_DETAIL_ENTITY_GROUP_DISPLAY_NAME),
			CategorySortHint(Strings.ID.RDMS_ROOF_SUPPORT_STANDARD_CATEGORY_NAME, 0),
			LocDescription(Strings.ID.RDMS_ROOF_TRUSS_DETAIL_ENTITY_GROUP_DESCRIPTION),
			SortHint(1),
			RefreshProperties(System.ComponentModel.RefreshProperties.All)
		]
		public StringPicker EntityTypeGroups
		{
			get
			{
				ArrayList data = new ArrayList();
				for (int i = 0; i < (this.ContainedProperties.EntityTypeGroupsList.Count); i++)
				{
					EntityTypeIdentifier dontTypeIdentifier = (EntityTypeIdentifier)ContainedProperties.EntityTypeGroupsList[i];
					data.Add(dontTypeIdentifier.EntityTypeName);
				}
				// Lists group names in the order they are defined, with the current group's name
				// preselected.
				return new StringPicker(data, ContainedProperties.CurrentEntityTypeGroup.EntityTypeName);
			}
			set
			{
				string _stringEntityType = value.CurrentData as string;
				// Reselecting the current group does nothing. Picking a different one rebuilds all
				// containers from defaults, discarding the per-type edits made so far.
				if (ContainedProperties.CurrentEntityTypeGroup.EntityTypeName != _stringEntityType)
				{
					foreach (EntityTypeIdentifier entitytypeidentifier in ContainedProperties.EntityTypeGroupsList)
					{
						if (entitytypeidentifier.EntityTypeName == _stringEntityType)
						{
							ContainedProperties.InitializeDetailSettings(entitytypeidentifier);
							// The display wrappers have to be rebuilt after the containers are
							// replaced; otherwise they would still point at the old containers.
							InitializeChildDisplaySettings(ContainedProperties);
							break;
						}
					}

				}
			}
		}
		#endregion StingPicker Properties

		#endregion Properties
	}
	#endregion
}
