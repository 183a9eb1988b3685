/*
 * Keeps bottom chord end detail settings for each truss type of one selected entity type group,
 * and presents them as a composite of display properties. RoofTrussBottomChordEndDetailSettings
 * holds the list of defined groups, the current group and one
 * TrussTypeBottomChordEndDetailSettings for each Truss-usage subgroup of that group. It rebuilds
 * that list on initialization and reconciles it with the defined groups after deserialization.
 * DisplayRoofTrussBottomChordEndDetailSettings copies those settings, wraps each entry in a
 * DisplayTrussTypeBottomChordEndDetailSettings child and fills CompositeProperties with the
 * children. Edits in a child flow back through UpdateLocalProperties, which replaces the parent's
 * matching entry by type name; choosing another group in the picker reinitializes both layers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces.Truss;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{

	/// <summary> A type of structural group that has detail settings </summary>
	// <remarks> Programmer is responsible for making sure that needed flags are correctly set </remarks>
	[Serializable]
	public class DisplayTrussTypeBottomChordEndDetailSettings : DisplayBottomChordEndDetailSettingsBase
	{
		//Intermediate link for other Hooks
		private DisplayRoofTrussBottomChordEndDetailSettings parentDisplayProps = null;

		///<summary> Unique Identifier for the type of properties represented by this type </summary>
		[Browsable(false)]
		public override Guid SettingsID => new Guid("B54251CC-BB93-41E3-9747-8B98E032C075");

		///<summary> Parameterless costructor </summary>
		public DisplayTrussTypeBottomChordEndDetailSettings() : base() { }

		///<summary> Constructor from the truss type settings and the parent display settings </summary>
		public DisplayTrussTypeBottomChordEndDetailSettings(TrussTypeBottomChordEndDetailSettings settings, DisplayRoofTrussBottomChordEndDetailSettings dispMgr)
			: base(settings)
		{
			// The parent is stored so the update hooks can reach it; dispMgr must not be null,
			// because its members are read below.
			parentDisplayProps = dispMgr;

			// The parent's facility accessor is passed down first, and the library settings
			// accessor is copied only when a facility accessor is present afterwards.
			this.RecursivelySetFacilityAccessor(dispMgr.FacilityAccessor);

			if (FacilityAccessor != null)
			{
				LibrarySettingsAccessor = dispMgr.LibrarySettingsAccessor;
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				// Only this name falls back to the base when there are no contained properties;
				// CategoryName and DisplayMaterialsCategory read Properties without a null check.
				if (Properties != null)
				{
					return Properties.TrussTypeEndDetailIdentifier.EntityTypeName;
				}
				return base.DisplayPropertyName;
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.Strings_EndDetailsBottomChordEndDetails_1); }
		}

		[Browsable(false)]
		public override string CategoryName
		{
			get { return Properties.TrussTypeEndDetailIdentifier.EntityTypeName; }
		}

		[Browsable(false)]
		public override string DisplayMaterialsCategory
		{
			// The type name and the localized connector text are joined directly, with no
			// separator.
			get { return Properties.TrussTypeEndDetailIdentifier.EntityTypeName + Strings.Text(Strings.ID.Strings_General_InputsConnectors_Connector_EquipmentDetails);}
		}

		[Browsable(false)]
		public override string DisplayHelpText
		{
			get { return Strings.Text(Strings.ID.Strings_EndDetailsBottomChordEndDetails_2); }
		}

		///<summary>
		/// Hook to update the passed-on parentDisplayProps
		///</summary>
		public override void UpdateLocalProperties()
		{
			//hook to the parent to update local data there
			if (parentDisplayProps != null)
			{
				// Sends this child's own contained properties to the parent, which finds its entry
				// by type name, not by ID.
				parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName, this.ContainedProperties);
			}
		}

		///<summary>
		/// Hook to update the passed-on parentDisplayProps
		///</summary>
		public override void UpdateLocalProperties(EndDetailSettingsBase settings)
		{
			//hook to the parent to update local data there
			if (parentDisplayProps != null)
			{
				// Sends caller-supplied settings instead; the parent converts them with "as", so
				// an object of another type reaches the new entry's constructor as null.
				parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings);
			}
		}

		///<summary> Just to help us to skip a cast </summary>
		[Browsable(false)]
		public override DisplayPropertiesBase ParentDisplayProps
		{
			get { return parentDisplayProps; }
		}

		///<summary> Casts the object to the Properties that we know our container has </summary>
		[Browsable(false)]
		public TrussTypeBottomChordEndDetailSettings Properties
		{
			get
			{
				// Hard cast: it throws InvalidCastException if the base holds a different
				// properties type.
				return (TrussTypeBottomChordEndDetailSettings)_containedProperties;
			}
		}

	}


	/// <remarks> Programmer is responsible for making sure that needed flags are correctly set </remarks>
	[Serializable]
	public class RoofTrussBottomChordEndDetailSettings : PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable, IDeserializationCallback
	{
		#region Data

		/// <summary>
		/// One entry per Truss-usage subgroup of the current group, in subgroup order when built by
		/// InitializeDetailSettings.
		/// </summary>
		private List<TrussTypeBottomChordEndDetailSettings> _containers;
		/// <summary>
		/// Marked not serialized. After deserialization, CheckForUpdates rebuilds this list from
		/// the defined groups, or InitializeDetailSettings does when the current group no longer
		/// exists.
		/// </summary>
		[NonSerialized]
		private ArrayList _entityTypeGroupsList;

		/// <summary>
		/// InitializeDetailSettings selects subgroups by this identifier's name, and
		/// CheckForUpdates finds the group by its ID.
		/// </summary>
		private EntityTypeIdentifier _currentEntityTypeGroup;
		#endregion

		#region Public Fields

		/// <summary> Truss type detail settings </summary>
		public List<TrussTypeBottomChordEndDetailSettings> Containers
		{
			get { return _containers; }
			// Stores the given list itself; the caller and this object then share it.
			set { _containers = value; }
		}

		/// <summary> Entity Type Groups List </summary>
		public ArrayList EntityTypeGroupsList
		{
			get { return _entityTypeGroupsList; }
			set { _entityTypeGroupsList = value; }
		}

		/// <summary> Current Entity Type Group </summary>
		public EntityTypeIdentifier CurrentEntityTypeGroup
		{
			get { return _currentEntityTypeGroup; }
			set { _currentEntityTypeGroup = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Parameterless constructor.
		/// </summary>
		public RoofTrussBottomChordEndDetailSettings()
		{
			// Passing null makes InitializeDetailSettings choose the default group.
			InitializeDetailSettings(null);
		}

		///<summary> Copy constructor </summary>
		public RoofTrussBottomChordEndDetailSettings(RoofTrussBottomChordEndDetailSettings props)
		{
			// The copy gets new lists and copies each container through the
			// TrussTypeBottomChordEndDetailSettings copy constructor; props and its lists must not
			// be null.
			_containers = new List<TrussTypeBottomChordEndDetailSettings>();
			_entityTypeGroupsList = new ArrayList();

			foreach (EntityTypeIdentifier entTypeG in props.EntityTypeGroupsList)
			{
				EntityTypeIdentifier newEntTypeG = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
				_entityTypeGroupsList.Add(entTypeG);
			}

			foreach (TrussTypeBottomChordEndDetailSettings trussProps in props.Containers)
			{
				TrussTypeBottomChordEndDetailSettings newTrussProps = new TrussTypeBottomChordEndDetailSettings(trussProps);
				_containers.Add(newTrussProps);
			}

			// A new identifier, so renaming it later (as CheckForUpdates does) leaves the source
			// untouched.
			_currentEntityTypeGroup = new EntityTypeIdentifier(props.CurrentEntityTypeGroup.EntityTypeName,
				props.CurrentEntityTypeGroup.EntityTypeID, props.CurrentEntityTypeGroup.TypeUsageCategory);
		}

		#endregion

		#region PropertiesBase Abstract Methods

		/// <summary>
		/// Initializes the default values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			InitializeDetailSettings(null);
		}

		void CheckForUpdates()
		{
			// If the stored group ID is no longer defined, everything restarts with the default
			// group and the stored containers are dropped.
			if (!(EntityTypingUtility.GetDefinedEntityTypeGroups().Find(CurrentEntityTypeGroup.EntityTypeID) is EntityTypeGroup entTypeGroup))
			{
				InitializeDetailSettings(null);
				return;
			}

			_entityTypeGroupsList = new ArrayList();
			foreach (EntityTypeGroup definedGroup in EntityTypingUtility.GetDefinedEntityTypeGroups())
			{
				_entityTypeGroupsList.Add(new EntityTypeIdentifier(definedGroup.Name, definedGroup.ID, EntityTypeUsageCategory.Unknown));
			}

			bool found = false;
			int typeGroupCount = 0;
			// Refreshes the stored name in case the group was renamed.
			CurrentEntityTypeGroup.EntityTypeName = entTypeGroup.Name;
			var subGroups = entTypeGroup.SubGroups;
			// First pass: for each Truss subgroup, rename the container with the same ID or append
			// a new default one; typeGroupCount ends as the number of Truss subgroups.
			foreach (EntityTypeSubGroup currentGroup in subGroups)
			{
				if (currentGroup.Usage == EntityTypeUsageCategory.Truss)
				{
					typeGroupCount++;
					found = false;
					var identifier = new EntityTypeIdentifier(currentGroup.Name, currentGroup.ID, currentGroup.Usage);
					for (int i = 0; i < Containers.Count; ++i)
					{
						var tp = Containers[i];
						if (tp.TrussTypeEndDetailIdentifier.EntityTypeID == identifier.EntityTypeID)
						{
							found = true;
							tp.TrussTypeEndDetailIdentifier.EntityTypeName = identifier.EntityTypeName;
							break;
						}
					}
					if (!found)
					{
						var settings = new TrussTypeBottomChordEndDetailSettings(identifier);
						InitializeDefaultDetailValues(settings);
						Containers.Add(settings);
					}
				}
			}

			// Second pass, only when there are more containers than Truss subgroups: remove
			// containers whose ID matches no Truss subgroup. Example: containers A, B, C and
			// subgroups A, C give 3 > 2, so B is removed. Containers A, A, C give 3 > 2 as well,
			// but every ID matches, so both A entries stay.
			if (Containers.Count > typeGroupCount)
			{
				for (int i = 0; i < Containers.Count; ++i)
				{
					var settings = Containers[i];
					found = false;
					foreach (EntityTypeSubGroup currentGroup in subGroups)
					{
						if ((currentGroup.Usage == EntityTypeUsageCategory.Truss) &&
							currentGroup.ID == settings.TrussTypeEndDetailIdentifier.EntityTypeID)
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						Containers.RemoveAt(i);
						// Steps back so the element shifted into slot i is checked next.
						--i;
					}
				}
			}
		}

		///<summary>
		/// Intializes the detail settings to the passed-on EntityTypeIdentifier
		///</summary>
		public void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
		{
			// Discards the existing group list and containers, so any edited per-type settings are
			// lost.
			_entityTypeGroupsList = new ArrayList();
			_containers = new List<TrussTypeBottomChordEndDetailSettings>();

			EntityTypeGroupCollection definedEntityTypeGroups = EntityTypingUtility.GetDefinedEntityTypeGroups();

			if (entTypeG != null)
			{
				this._currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
			}
			else
			{
				// Default group: the first one named "Truss End Details" if defined, otherwise the
				// result of FindLabelingGroup.
				EntityTypeGroup typicalEntityGroup = definedEntityTypeGroups.FindLabelingGroup();
				foreach (EntityTypeGroup entTypeGroup in definedEntityTypeGroups)
				{
					if (entTypeGroup.Name == "Truss End Details")
					{
						typicalEntityGroup = entTypeGroup;
						break;
					}
				}
				this._currentEntityTypeGroup = new EntityTypeIdentifier(typicalEntityGroup.Name, typicalEntityGroup.ID, EntityTypeUsageCategory.Unknown);
			}

			// Look through the available EntityTypes and add settings for each bottom chord end detail SubGroup
			foreach (EntityTypeGroup entTypeGroup in definedEntityTypeGroups)
			{
				EntityTypeIdentifier entTypeIdentifier = new EntityTypeIdentifier(entTypeGroup.Name, entTypeGroup.ID, EntityTypeUsageCategory.Unknown);
				_entityTypeGroupsList.Add(entTypeIdentifier);

				// Only add Default truss types for the currently selected group
				if (entTypeGroup.Name == CurrentEntityTypeGroup.EntityTypeName)
				{
					foreach (EntityTypeSubGroup entityType in entTypeGroup.SubGroups)
					{
						if (entityType.Usage == EntityTypeUsageCategory.Truss)
						{
							TrussTypeBottomChordEndDetailSettings trussProps = new TrussTypeBottomChordEndDetailSettings(new EntityTypeIdentifier(entityType.Name, entityType.ID, entityType.Usage));
							InitializeDefaultDetailValues(trussProps);
							_containers.Add(trussProps);
						}
					}
				}
			}
		}

		void InitializeDefaultDetailValues(TrussTypeBottomChordEndDetailSettings props)
		{

		}

		#endregion

		#region ISerializable and IDeserializationCallback

		private RoofTrussBottomChordEndDetailSettings(SerializationInfo info, StreamingContext context)
			: base()
		{
			// Restores fields through SerializeHelper; OnDeserialization then reconciles them with
			// the defined groups.
			Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
		}

		///<summary> Serializes the RoofTrussBottomChordEndDetailSettings </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Writes fields through the same helper used by the deserialization constructor.
			Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
		}

		#endregion

		#region IDeserializationCallback Abstract Methods

		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			// Runs after the object graph is restored, so Containers and CurrentEntityTypeGroup
			// are available to reconcile.
			CheckForUpdates();
		}

		#endregion
	}

	///<summary> Display properties for a lot of roof truss detailing settings </summary>
	[Serializable]
	public class DisplayRoofTrussBottomChordEndDetailSettings : CompositeDisplayProperties, IRoofTrussDetailSettings, ILibrarySettingsAccessorConsumer
	{
		#region private members
		/// <summary>
		/// Every constructor gives this object its own copy or a new instance, never the caller's
		/// object.
		/// </summary>
		private RoofTrussBottomChordEndDetailSettings _containedProperties;
		/// <summary>
		/// Holds DisplayTrussTypeBottomChordEndDetailSettings children in the same order as
		/// ContainedProperties.Containers.
		/// </summary>
		private ArrayList _dispTrussDetailTypes;
		private ILibrarySettingsAccessor _librarySettingsAccessor;

		#endregion

		///<summary> the underlying RoofTrussBottomChordEndDetailSettings </summary>
		[Browsable(false)]
		public RoofTrussBottomChordEndDetailSettings ContainedProperties
		{
			get { return _containedProperties; }
		}

		/// <summary> Display Truss Types </summary>
		[Browsable(false)]
		public ArrayList DisplayTrussDetailTypes
		{
			get { return _dispTrussDetailTypes; }
			set
			{
				// Copies the given list and refreshes CompositeProperties; a null value makes the
				// ArrayList constructor throw.
				_dispTrussDetailTypes = new ArrayList(value);
				ResetCompositeProperties();
			}
		}

		#region Constructors

		public DisplayRoofTrussBottomChordEndDetailSettings()
		{
			this._containedProperties = new RoofTrussBottomChordEndDetailSettings();
			// Children are built at once, so DisplayTrussDetailTypes is not null after
			// construction.
			InitializeChildDisplaySettings(this._containedProperties);
		}

		/// <summary>
		/// Chaining to the properties constructor gives a deep copy; the source's facility accessor
		/// is applied afterwards.
		/// </summary>
		public DisplayRoofTrussBottomChordEndDetailSettings(DisplayRoofTrussBottomChordEndDetailSettings dispProps)
			: this(dispProps.ContainedProperties)
		{
			RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
		}

		public DisplayRoofTrussBottomChordEndDetailSettings(RoofTrussBottomChordEndDetailSettings props)
		{
			// Null gives a default settings object, whose group is chosen by
			// InitializeDetailSettings(null).
			if (props == null)
			{
				this._containedProperties = new RoofTrussBottomChordEndDetailSettings();
			}
			else
			{
				this._containedProperties = new RoofTrussBottomChordEndDetailSettings(props);
			}
			InitializeChildDisplaySettings(this._containedProperties);
		}

		#endregion

		///<summary> Provides access to the library settings </summary>
		[Browsable(false)]
		public ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			get { return _librarySettingsAccessor; }
			set
			{
				_librarySettingsAccessor = value;
				// Children are built here only when the list is null; existing children keep the
				// accessor they copied when they were created.
				if (DisplayTrussDetailTypes == null)
				{
					InitializeChildDisplaySettings(_containedProperties);
				}
			}
		}

		///<summary> Handles the communication down the composite hierarchy </summary>
		protected override void OnFacilitySet()
		{
			base.OnFacilitySet();
			// Passes the facility accessor on to each child.
			if (DisplayTrussDetailTypes != null && DisplayTrussDetailTypes.Count > 0)
			{
				foreach (DisplayTrussTypeBottomChordEndDetailSettings decay in DisplayTrussDetailTypes)
				{
					decay.RecursivelySetFacilityAccessor(FacilityAccessor);
				}
			}
		}

		/// <summary>
		/// Returns a child properties object for internal use.
		/// </summary>
		public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.Strings_EndDetailsBottomChordEndDetails_1); }
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.Strings_EndDetailsBottomChordEndDetails_1); }
		}

		private void InitializeChildDisplaySettings(RoofTrussBottomChordEndDetailSettings props)
		{
			_dispTrussDetailTypes = new ArrayList();

			// Sort hints start at 1 and follow Containers order; the group picker uses 0 in its
			// category attribute.
			int categorySortHint = 1;
			foreach (TrussTypeBottomChordEndDetailSettings trussProps in props.Containers)
			{
				var dispTrussProp = new DisplayTrussTypeBottomChordEndDetailSettings(trussProps, this) {
					CategorySortHint = categorySortHint
				};

				if (dispTrussProp != null)
				{
					dispTrussProp.CategorySortHint = categorySortHint;
					// Refreshes the child's own composite list before it is added.
					dispTrussProp.ResetCompositeProperties();
					_dispTrussDetailTypes.Add(dispTrussProp);
					categorySortHint++;
				}
			}
			ResetCompositeProperties();
		}

		private void ResetCompositeProperties()
		{
			// Entries are added with an "as" cast, so an item of another type is added as null.
			CompositeProperties.Clear();
			if (DisplayTrussDetailTypes.Count > 0)
			{
				for (int i = 0; i < DisplayTrussDetailTypes.Count; ++i)
				{
					CompositeProperties.Add(DisplayTrussDetailTypes[i] as DisplayTrussTypeBottomChordEndDetailSettings);
				}
			}
		}

		/// <summary>
		/// Get's detail instance for Type ID
		/// </summary>
		public DisplayTrussTypeBottomChordEndDetailSettings DisplayDetailType(Guid ID)
		{
			// Resolves ID to a subgroup of the current group; Guid.Empty means it was not found.
			Guid entityTypeID = EntityTypingUtility.FindSubGroupID(ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out _);
			if (entityTypeID != Guid.Empty)
			{
				foreach (DisplayTrussTypeBottomChordEndDetailSettings dType in this.CompositeProperties)
				{
					if (dType.Properties.TrussTypeEndDetailIdentifier.EntityTypeID == entityTypeID)
					{
						return dType;
					}
				}
			}
			//Return the first one
			return this.CompositeProperties.Filter<DisplayTrussTypeBottomChordEndDetailSettings>(true).FirstOrDefault();
		}

		/// <summary>
		/// Interface implementation
		/// </summary>
		public IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
		{
			var dt = DisplayDetailType(entityTypeID);
			if (dt != null)
			{
				var tProps = dt.Properties;
				// Builds a new property object that takes the detail type and the vertical offset;
				// custom detail data is copied only for the Custom type, and only when both data
				// objects exist.
				var prop = new BottomChordEndDetailProperties(tProps);
				prop.EndDetailType = tProps.EndDetailType;
				if (prop.EndDetailType == BottomChordEndDetailTypes.Custom && (tProps.CustomDetailData != null) && (tProps.CustomDetailData.CustomDetailInfo != null))
				{
					prop.CustomDetailData = CustomTrussDetailData.NewInstance(tProps.CustomDetailData.DetailName, tProps.CustomDetailData.CustomDetailInfo);
				}
				prop.EndVerticalOffset = tProps.EndVerticalOffset;
				return prop;
			}
			// Reached only when there are no children.
			return null;
		}
		/// <summary>
		/// update the display
		/// </summary>
		public void UpdateDisplayRoofTrussDetailSettings(string typeName, EndDetailSettingsBase props)
		{
			for (int i = 0; i < this.ContainedProperties.Containers.Count; ++i)
			{
				var item = this.ContainedProperties.Containers[i];
				if (item.TrussTypeEndDetailIdentifier.EntityTypeName == typeName)
				{
					// Replaces the first entry with a matching name by a new object that keeps the
					// identifier; if no name matches, nothing changes.
					item = new TrussTypeBottomChordEndDetailSettings(item.TrussTypeEndDetailIdentifier, props as BottomChordEndDetailSettings);
					this.ContainedProperties.Containers[i] = item;
					break;
				}
			}
		}

		#region EntityTypeGroups

		/// <summary> Current Entity Type Group </summary>
		[LocDisplayNameAttribute(Strings.ID.Strings_Pricing_3db3780e)]
		[CategorySortHintAttribute(Strings.ID.Strings_TrussTypeCategory, (ushort)0)]
		[LocDescriptionAttribute(Strings.ID.Strings_MTP___JL_Description_SafehangeTrussDetail)]
		[SortHintAttribute(1)]
		[RefreshProperties(RefreshProperties.All)]
		public StringPicker EntityTypeGroups
		{
			get
			{
				// The picker offers the group names in list order, with the current group's name
				// selected.
				var entityGroupNames = new ArrayList();
				for (int i = 0; i < this.ContainedProperties.EntityTypeGroupsList.Count; ++i)
				{
					EntityTypeIdentifier nameId = (EntityTypeIdentifier)this.ContainedProperties.EntityTypeGroupsList[i];
					entityGroupNames.Add(nameId.EntityTypeName);
				}

				return new StringPicker(entityGroupNames, this.ContainedProperties.CurrentEntityTypeGroup.EntityTypeName);
			}
			set
			{
				string groupName = value.CurrentData as string;
				// Choosing the same name, or a name that is not in the list, does nothing. Any
				// other choice rebuilds the settings and children and discards edits.
				if (this.ContainedProperties.CurrentEntityTypeGroup.EntityTypeName != groupName)
				{
					foreach (EntityTypeIdentifier entTypeG in this.ContainedProperties.EntityTypeGroupsList)
					{
						if (entTypeG.EntityTypeName == groupName)
						{
							this.ContainedProperties.InitializeDetailSettings(entTypeG);
							this.InitializeChildDisplaySettings(this.ContainedProperties);
							break;
						}
					}
				}
			}
		}
		#endregion
	}
}
