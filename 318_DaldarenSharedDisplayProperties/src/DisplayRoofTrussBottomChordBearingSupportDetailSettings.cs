/*
 * Presents roof truss bottom chord bearing support detail settings for editing, with one child
 * display node for each truss-usage subgroup of the selected entity type group.
 * RoofTrussBottomChordBearingSupportDetailSettings is the model. It holds the list of defined
 * groups, the current group and one container per truss subgroup, and after deserialization it
 * reconciles stored containers with the groups that are defined now. The display class wraps a
 * copy of that model and builds a DisplayTrussTypeBottomChordBearingSupportDetailSettings for each
 * container, which it mirrors into CompositeProperties. Choosing another group through
 * EntityTypeGroups rebuilds both the model containers and the children. Edits in a child come back
 * through UpdateDisplayRoofTrussDetailSettings, which replaces the matching model container.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.ModeledTruss;
using LormeNix.Settings;

using Daldaren.Impl;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
#endregion //Namespaces

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The container class for the Roof Truss Detail display properties.
    /// </summary>
    [Serializable()]
    public class DisplayRoofTrussBottomChordBearingSupportDetailSettings : CompositeDisplayProperties, IRoofTrussDetailSettings, ILibrarySettingsAccessorConsumer
    {
        #region Data Members
        /// <summary>
        /// The model this display works on; every constructor gives it its own instance or copy.
        /// </summary>
        private RoofTrussBottomChordBearingSupportDetailSettings _containedProperties;
        /// <summary>
        /// Child display nodes, one per model container, kept in container order;
        /// CompositeProperties is rebuilt from this list.
        /// </summary>
        private System.Collections.ArrayList _dispTrussDetailTypes;
        private ILibrarySettingsAccessor _librarySettingsAccessor;
        #endregion //Data Members

        #region Properties
        /// <summary>
        /// Core properties representing the CompositeDisplayProperties class.
        /// </summary>
        [Browsable(false)]
        public RoofTrussBottomChordBearingSupportDetailSettings ContainedProperties
        {
            get { return _containedProperties; }
        }

        /// <summary>
        /// The backing store for truss type detail display properties.
        /// </summary>
        [Browsable(false)]
        public System.Collections.ArrayList DisplayTrussDetailTypes
        {
            get
            {
                return _dispTrussDetailTypes;
            }

            set
            {
                // The incoming collection is copied into a new list, so later changes to the
                // caller's collection do not reach this object. CompositeProperties is then
                // rebuilt to match.
                _dispTrussDetailTypes = new System.Collections.ArrayList(value);
                ResetCompositeProperties();
            }
        }

        #endregion //Properties

        #region Constructors

        /// <summary>
        /// Creates a model for the default group and builds one child per container it gets.
        /// </summary>
        public DisplayRoofTrussBottomChordBearingSupportDetailSettings()
        {
            _containedProperties = new RoofTrussBottomChordBearingSupportDetailSettings();
            InitializeChildDisplaySettings(ContainedProperties);
        }

        /// <summary>
        /// Copies the source's model through the model copy constructor, then passes the source's
        /// facility accessor down to this node and its new children.
        /// </summary>
        public DisplayRoofTrussBottomChordBearingSupportDetailSettings(DisplayRoofTrussBottomChordBearingSupportDetailSettings dispProps)
            : this(dispProps.ContainedProperties)
        {
            RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
        }

        public DisplayRoofTrussBottomChordBearingSupportDetailSettings(RoofTrussBottomChordBearingSupportDetailSettings props)
        {
            // A null model is replaced by a default one instead of throwing, so the children are
            // always built from a non-null model.
            if (props == null)
                _containedProperties = new RoofTrussBottomChordBearingSupportDetailSettings();
            else
                _containedProperties = new RoofTrussBottomChordBearingSupportDetailSettings(props);

            InitializeChildDisplaySettings(_containedProperties);
        }

        #endregion //Constructors

        /// <summary>
		/// Gets or sets the reference to the <see cref="ILibrarySettingsAccessor"/>
		/// </summary>
		[Browsable(false)]
		public ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			get { return _librarySettingsAccessor; }
			set
			{
				// Only stores the accessor; nothing in this class reads it back.
				_librarySettingsAccessor = value;

				// NOTE: This will only initialize the detail settings if it hasn't been done in the constructors
				if ( DisplayTrussDetailTypes == null )
					InitializeChildDisplaySettings( _containedProperties );
			}
		}

        #region DisplayPropertiesBase Members
        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        /// <summary>
        /// Property methods return this value.  It is not a valid parameter to "property.SetValue".
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.RoofTrussBottomChordEndDetailTitle); }
        }

        /// <summary>
        /// The name of the specific type of IDisplayProperties<T> below this one in the heirarchy.
        /// This property identifies the type of settings for owner of the collection that is this property.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.RoofTrussBottomChordBearingSupportDetailTitle); }
        }

        /// <summary>
        /// After the base class handles the new facility, each child gets the same accessor, so
        /// children stay in step with this parent.
        /// </summary>
        protected override void OnFacilitySet()
        {
            base.OnFacilitySet();

            if (DisplayTrussDetailTypes != null && DisplayTrussDetailTypes.Count > 0)
            {
                // Each element must be a DisplayTrussTypeBottomChordBearingSupportDetailSettings,
                // or the foreach cast throws InvalidCastException.
                foreach (DisplayTrussTypeBottomChordBearingSupportDetailSettings dTTitem in DisplayTrussDetailTypes)
                {
                    dTTitem.RecursivelySetFacilityAccessor(base.FacilityAccessor);
                }
            }
        }

        #endregion //DisplayPropertiesBase Members

        #region Helper Methods

        /// <summary>
        /// Iterates through and populates the contained properties for each truss type
        /// </summary>
        /// <param name="props"></param>
        private void InitializeChildDisplaySettings(RoofTrussBottomChordBearingSupportDetailSettings props)
        {
            // Starts a new list, so any previous children, and edits held only in them, are
            // dropped.
            _dispTrussDetailTypes = new System.Collections.ArrayList();

            // Sort hints start at 1 and follow container order. Three containers get hints 1, 2
            // and 3.
            int cnt = 1;
            foreach (TrussTypeBottomChordBearingSupportDetailSettings ts in props.Containers)
            {
                // NOTE: pass this display manager to each DisplayTrussTypeDetailSettings
                DisplayTrussTypeBottomChordBearingSupportDetailSettings ddts = new DisplayTrussTypeBottomChordBearingSupportDetailSettings(ts, this);
                if (ddts != null)
                {
                    ddts.CategorySortHint = cnt;
                    DisplayTrussDetailTypes.Add(ddts);
                    ++cnt;
                }
            }

            // CompositeProperties must be rebuilt here, or it would still hold the children of the
            // previous list.
            ResetCompositeProperties();
        }

        /// <summary>
        /// Makes CompositeProperties match DisplayTrussDetailTypes item for item.
        /// DisplayTrussDetailTypes must not be null, because Count is read without a check.
        /// </summary>
        private void ResetCompositeProperties()
        {
            // Setup our CompositeProperties directly from where we store our DisplayProperties 
            // so we don't have to traverse an enumerator on every call
            CompositeProperties.Clear();

            if (DisplayTrussDetailTypes.Count > 0)
            {
                for (int i = 0; i < DisplayTrussDetailTypes.Count; ++i)
                {
                    // The as cast adds null for any element of another type.
                    CompositeProperties.Add(DisplayTrussDetailTypes[i] as DisplayTrussTypeBottomChordBearingSupportDetailSettings);
                }
            }
        }

        /// <summary>
        /// Returns the Display Detail Settings
        /// </summary>
        /// <returns>A Truss Type Detail Setting that corresponds to this display key, otherwise the first item in the list</returns>
        public DisplayTrussTypeBottomChordBearingSupportDetailSettings DisplayDetailType(Guid ID)
        {
            string itemName;

            // Resolves ID to a subgroup of the current group. Guid.Empty means no match, and
            // itemName is not used.
            Guid subGroup = EntityTypingUtility.FindSubGroupID(ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out itemName);

            if (subGroup != Guid.Empty)
            {
                foreach (DisplayTrussTypeBottomChordBearingSupportDetailSettings dTTitem in CompositeProperties)
                {
                    // Children are matched by the entity type ID of their own container
                    // identifier, not by name.
                    if (dTTitem.Properties.TrussTypeEndDetailIdentifier.EntityTypeID == subGroup)
                    {
                        return dTTitem;
                    }
                }
            }

            // Reached when the ID does not resolve or no child has that subgroup. FirstOrDefault
            // returns null when there are no children.
            return CompositeProperties.Filter<DisplayTrussTypeBottomChordBearingSupportDetailSettings>(true).FirstOrDefault();
        }

        /// <summary>
        /// Turns the matched child's settings into a new BottomChordBearingSupportDetailProperties
        /// that holds only SelectedWebbing and MinimumOffset. Returns null only when
        /// DisplayDetailType finds no child.
        /// </summary>
        public IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
        {
            DisplayTrussTypeBottomChordBearingSupportDetailSettings eds = DisplayDetailType(entityTypeID);
            if (eds != null)
            {
                TrussTypeBottomChordBearingSupportDetailSettings properties = eds.Properties;
                return new BottomChordBearingSupportDetailProperties()
                {
                    SelectedWebbing = properties.SelectedWebbing,
                    MinimumOffset = properties.MinimumOffset
                };
            }

            return null;
        }

        /// <summary>
		/// Updates display's type-specific settings after properties have changed
		/// </summary>
		public void UpdateDisplayRoofTrussDetailSettings( String typeName, PropertiesBase props)
		{
            // Called by a child after an edit. Containers are matched by entity type name, and
            // only the first match is replaced. If no name matches, nothing changes.
            for (int i = 0; i < ContainedProperties.Containers.Count; ++i)
            {
                TrussTypeBottomChordBearingSupportDetailSettings test = ContainedProperties.Containers[i];

                if (test.TrussTypeEndDetailIdentifier.EntityTypeName == typeName)
                {
                    // A new container is built from the old identifier and the edited settings. If
                    // props is not a BottomChordBearingSupportDetailSettings, the as cast passes
                    // null. The display children list is not touched here.
                    test = new TrussTypeBottomChordBearingSupportDetailSettings(test.TrussTypeEndDetailIdentifier, props as BottomChordBearingSupportDetailSettings);
                    ContainedProperties.Containers[i] = test;

                    break;
                }
            }
		}


        #endregion //Helper Methods

        #region Display Properties

        /// <summary>
        /// Shows the names of all defined groups as a picker, with the current group selected.
        /// RefreshProperties.All makes the grid reload, because choosing another group replaces
        /// every child node.
        /// </summary>
        [LocDisplayName(Strings.ID.RoofTrussDetailManagerSilverTypeHeading)]
        [CategorySortHint(Strings.ID.RoofTrussDetailManagerSilverTypeGroup)]
        [LocDescription(Strings.ID.RoofTrussDetailManagerSilverTypeGroupDescription)]
        [SortHint(1)]
        [RefreshProperties(RefreshProperties.All)]
            public StringPicker EntityTypeGroups
        {
            get
            {
                System.Collections.ArrayList entityTypeGroups = new System.Collections.ArrayList();

                // Names are listed in EntityTypeGroupsList order, and every element must be an
                // EntityTypeIdentifier.
                for (int i = 0; i < ContainedProperties.EntityTypeGroupsList.Count; ++i)
                {
                    EntityTypeIdentifier child = (EntityTypeIdentifier)ContainedProperties.EntityTypeGroupsList[i];

                    entityTypeGroups.Add(child.EntityTypeName);
                }

                return new StringPicker(entityTypeGroups, ContainedProperties.CurrentEntityTypeGroup.EntityTypeName);
            }

            set
            {
                // Selecting the group that is already current does nothing, and so does a name
                // that is not in the list.
                String entityTypeName = value.CurrentData as String;

                if (ContainedProperties.CurrentEntityTypeGroup.EntityTypeName != entityTypeName)
                {
                    foreach (EntityTypeIdentifier currentITI in ContainedProperties.EntityTypeGroupsList)
                    {
                        if (currentITI.EntityTypeName == entityTypeName)
                        {
                            // Resets the model to default containers for the chosen group and then
                            // rebuilds the children, so settings entered for the previous group
                            // are discarded.
                            ContainedProperties.InitializeDetailSettings(currentITI);
                            InitializeChildDisplaySettings(ContainedProperties);

                            break;
                        }
                    }
                }
            }
        }

        #endregion //DisplayProperties

    }

    /// <summary>
	/// Truss Type specific way of storing detail information for Bottom Chord Bearing Support Detail settings
	/// </summary>
	[Serializable()]
	public class RoofTrussBottomChordBearingSupportDetailSettings : PropertiesBase, IPersist, IDeserializationCallback
	{
		#region Data Members
		/// <summary>
		/// One settings container per truss-usage subgroup of the current group.
		/// </summary>
		private List<TrussTypeBottomChordBearingSupportDetailSettings> _containers;


        /// <summary>
        /// The group list is not serialized and is rebuilt after loading. Code that reads it before
        /// it is rebuilt, such as the copy constructor, would throw on null.
        /// </summary>
        [NonSerializedAttribute]
        private System.Collections.ArrayList _entityTypeGroupsList = null;
        /// <summary>
        /// The selected group. Its ID is used after loading to find the group again among the
        /// defined groups.
        /// </summary>
        private EntityTypeIdentifier _currentEntityTypeGroup;
		#endregion //Data Members

		#region Properties
		/// <summary>
		/// Container of the TrussType specific Detail settings
		/// </summary>
		public List<TrussTypeBottomChordBearingSupportDetailSettings> Containers
		{
			get { return _containers; }
			set { _containers = value; }
		}

		/// <summary>
		/// Ordered List of Display Truss Detail properties
		/// </summary>
        public System.Collections.ArrayList EntityTypeGroupsList
		{
            get { return _entityTypeGroupsList; }
            set { _entityTypeGroupsList = value; }
		}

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
        #endregion //Properties

        #region Constructors
        /// <summary>
        /// Starts on the default group that InitializeDetailSettings picks when given null.
        /// </summary>
        public RoofTrussBottomChordBearingSupportDetailSettings()
		{
			InitializeDetailSettings(null);
		}

        /// <summary>
        /// Reads props.EntityTypeGroupsList directly, so props must already have its group list
        /// rebuilt. Containers are copied through their copy constructor, and the current group
        /// becomes a new identifier with the same values.
        /// </summary>
        public RoofTrussBottomChordBearingSupportDetailSettings(RoofTrussBottomChordBearingSupportDetailSettings props)
        {
            _containers = new List<TrussTypeBottomChordBearingSupportDetailSettings>();
            _entityTypeGroupsList = new System.Collections.ArrayList();

            foreach (EntityTypeIdentifier etg in props.EntityTypeGroupsList)
            {
                _entityTypeGroupsList.Add(etg);
            }
            foreach (TrussTypeBottomChordBearingSupportDetailSettings item in props.Containers)
            {
                var tts = new TrussTypeBottomChordBearingSupportDetailSettings(item);
                Containers.Add(tts);
            }

            _currentEntityTypeGroup = new EntityTypeIdentifier(props.CurrentEntityTypeGroup.EntityTypeName, props.CurrentEntityTypeGroup.EntityTypeID, props.CurrentEntityTypeGroup.TypeUsageCategory);

        }

		#endregion //Constructors

		#region IRoofTrussDetailProperty Members
		/// <summary>
		/// Resetting to defaults means rebuilding everything for the default group.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			InitializeDetailSettings(null);
		}
		#endregion //IRoofTrussDetailProperty Members

		/// <summary>
		/// Runs after deserialization. It brings the stored containers into line with the groups
		/// defined now: it keeps stored settings that still match by ID, renames them, adds
		/// defaults for new truss subgroups and removes containers whose subgroup is gone.
		/// </summary>
		private void CheckForUpdates()
		{
            var usageGroup = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(_currentEntityTypeGroup.EntityTypeID);

            // The stored group is no longer defined, so all stored settings are replaced by
            // defaults for the default group.
            if (usageGroup == null)
            {
                //revert to the default
                InitializeDetailSettings(null);
                return;
            }

            // The group list is not serialized, so it is rebuilt here from the defined groups.
            _entityTypeGroupsList = new System.Collections.ArrayList();
            foreach (var group in EntityTypingUtility.GetDefinedEntityTypeGroups())
                _entityTypeGroupsList.Add(new EntityTypeIdentifier(group.Name, group.ID, EntityTypeUsageCategory.Unknown));

            bool foundIt = false;
            //compare containers and settings, delete non existent settings, add missing containers
            int numFound = 0;
            // The group is found by ID, so a renamed group keeps its settings and takes the new
            // name.
            _currentEntityTypeGroup.EntityTypeName = usageGroup.Name;
            var subGroups = usageGroup.SubGroups;
            foreach(var subGroup in subGroups)
            {
                if (subGroup.Usage == EntityTypeUsageCategory.Truss)
                {
                    ++numFound;
                    foundIt = false;
                    
                    var eti = new EntityTypeIdentifier(subGroup.Name, subGroup.ID, subGroup.Usage);
                    for(int i = 0; i < Containers.Count; ++i)
                    {
                        var item = Containers[i];

                        // Existing settings are matched by ID and renamed in place, so a renamed
                        // subgroup keeps its values.
                        if (item.TrussTypeEndDetailIdentifier.EntityTypeID == eti.EntityTypeID)
                        {
                            foundIt = true;
                            item.TrussTypeEndDetailIdentifier.EntityTypeName = eti.EntityTypeName;
                            break;
                        }
                    }
                            
                    if(!foundIt)
                    {//last item changed/added so need new type/settings
                        // A truss subgroup that has no container gets a new one with default
                        // values, added at the end.
                        var newTypeOption = new TrussTypeBottomChordBearingSupportDetailSettings(eti);
                        InitializeDefaultDetailValues(newTypeOption);
                        Containers.Add(newTypeOption);
                    }
                }
            }

            // The removal pass runs only when there are more containers than truss subgroups that
            // were found. When the counts are equal, no stale container is expected.
            if (Containers.Count > numFound)
            {
                for (int i = 0; i < Containers.Count; ++i)
                {
                    var item = Containers[i];

                    foundIt = false;
                    foreach (var subGroup in subGroups)
                    {
                        if (subGroup.Usage == EntityTypeUsageCategory.Truss && subGroup.ID == item.TrussTypeEndDetailIdentifier.EntityTypeID)
                        {
                            foundIt = true;
                            break;
                        }
                    }

                    if (!foundIt)
                    {
                        // Stepping i back after RemoveAt makes sure the item that moves into slot
                        // i is checked. For A, B, C with B gone, B is removed at i = 1, i goes
                        // back to 0, and the next pass checks C at 1.
                        Containers.RemoveAt(i);
                        --i;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces both lists. A null argument selects the default group. Only the group whose
        /// name equals the current group's name gets containers, one per truss-usage subgroup, and
        /// each starts from default values.
        /// </summary>
        public void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
        {
            _entityTypeGroupsList = new System.Collections.ArrayList();
            Containers = new List<TrussTypeBottomChordBearingSupportDetailSettings>();

            var eetgc = EntityTypingUtility.GetDefinedEntityTypeGroups();
            if (entTypeG != null)
            {
                _currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
            }
            else
            {
                // The labeling group is the default, but a group named "Truss End Details" takes
                // its place when one is defined.
                var labelingGroup = eetgc.FindLabelingGroup();
                var tedte = eetgc.Where(c => c.Name == "Truss End Details").FirstOrDefault();
                if (tedte != null)
                    labelingGroup = tedte;
                _currentEntityTypeGroup = new EntityTypeIdentifier(labelingGroup.Name, labelingGroup.ID, EntityTypeUsageCategory.Unknown);
            }

            foreach (var group in eetgc)
            {
                var newEntry = new EntityTypeIdentifier(group.Name, group.ID, EntityTypeUsageCategory.Unknown);
                _entityTypeGroupsList.Add(newEntry);

                //add the usages in the selected type
                if (group.Name == CurrentEntityTypeGroup.EntityTypeName)
                {
                    foreach (var subGroup in group.SubGroups)
                    {
                        if (subGroup.Usage == EntityTypeUsageCategory.Truss)
                        {
                            var newTypeOption = new TrussTypeBottomChordBearingSupportDetailSettings(new EntityTypeIdentifier(subGroup.Name, subGroup.ID, subGroup.Usage));
                            InitializeDefaultDetailValues(newTypeOption);
                            Containers.Add(newTypeOption);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Populates detail settings for the given truss type with known defaults
        /// </summary>
        /// <param name="props">The current truss type to populate</param>
        private void InitializeDefaultDetailValues(TrussTypeBottomChordBearingSupportDetailSettings props )
		{
		}

		#region Serialization Membersv
        /// <summary>
		/// The serialization constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private RoofTrussBottomChordBearingSupportDetailSettings( SerializationInfo info, StreamingContext context )
		{
			// Field values are restored by SerializeHelper. The group list is filled in later by
			// OnDeserialization.
			SerializeHelper.DataIn(this, info, context);
		}

        /// <summary>
        /// Serialization function that stores key/value pairs in the order they are entered.
        /// </summary>
        public void GetObjectData(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Implement the deserialization call back to process any after read tasks	
        /// </summary>
        /// <param name="sender"></param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(Object sender)
        {
            // Runs once the whole object graph has been read, so the containers are ready to
            // compare against the current group definitions.
            CheckForUpdates();
        }
        #endregion //Serialization Members
    }
}
