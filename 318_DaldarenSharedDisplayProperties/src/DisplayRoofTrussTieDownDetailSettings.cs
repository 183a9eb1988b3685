/*
 * Keeps tie-down detail settings for each truss type in one chosen entity type group, and shows
 * them in a property grid. RoofTrussTieDownDetailSettings holds three things: the selected group,
 * a list of every defined group, and one TrussTypeTieDownDetailSettings container for each
 * Truss-usage subgroup of the selected group. After deserialization it checks those containers
 * against the groups that are defined now. DisplayRoofTrussTieDownDetailSettings works on its own
 * copy of that data. It builds one child display object per container, numbers their sort hints
 * from 1 and adds them as composite properties. Picking a new group rebuilds the containers and
 * then the children, and UpdateDisplayRoofTrussDetailSettings swaps in edited settings by type
 * name.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;

using LormeNix.EntityTypes;


namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class RoofTrussTieDownDetailSettings : PropertiesBase, IPersist, ISerializable, IDeserializationCallback
    {
        #region Fields
        /// <summary>
        /// One container per Truss-usage subgroup of the current group. Each is tied to its
        /// subgroup through TrussTypeEndDetailIdentifier.EntityTypeID.
        /// </summary>
        private System.Collections.Generic.List<TrussTypeTieDownDetailSettings> _containers;
        /// <summary>
        /// Marked NonSerialized, so after deserialization this list is repopulated by
        /// CheckForUpdates.
        /// </summary>
        [NonSerialized]
        private System.Collections.ArrayList _entityTypeGroupsList;
        /// <summary>
        /// The group name stored here is what the picker compares with and what
        /// InitializeDetailSettings matches group names against.
        /// </summary>
        private EntityTypeIdentifier _currentEntityTypeGroup;
        #endregion

        #region Properties
        public System.Collections.Generic.List<TrussTypeTieDownDetailSettings> Containers { get { return _containers; } set { _containers = value; } }
        public System.Collections.ArrayList EntityTypeGroupsList { get { return _entityTypeGroupsList; } set { _entityTypeGroupsList = value; } }
        public EntityTypeIdentifier CurrentEntityTypeGroup { get { return _currentEntityTypeGroup; } set { _currentEntityTypeGroup = value; } }
        #endregion

        #region Constructors
        public RoofTrussTieDownDetailSettings()
        {
            // A null argument makes InitializeDetailSettings choose the default group and build
            // default containers.
            InitializeDetailSettings(null);
        }

        /// <summary>
        /// The containers and the current group become new copies. The group list holds the
        /// source's own identifier instances. props.CurrentEntityTypeGroup must not be null, or the
        /// copy at the end throws.
        /// </summary>
        public RoofTrussTieDownDetailSettings(RoofTrussTieDownDetailSettings props)
        {
            _containers = new System.Collections.Generic.List<TrussTypeTieDownDetailSettings>();
            _entityTypeGroupsList = new System.Collections.ArrayList();

            // The source's group list is rebuilt after deserialization, so it is set here.
            foreach (EntityTypeIdentifier grp in props.EntityTypeGroupsList)
            {
                EntityTypeIdentifier group = new EntityTypeIdentifier(grp.EntityTypeName, grp.EntityTypeID, grp.TypeUsageCategory);
                _entityTypeGroupsList.Add(grp);
            }

            // Each container is copied, so later edits to this instance leave props unchanged.
            foreach (TrussTypeTieDownDetailSettings container in props.Containers)
            {
                TrussTypeTieDownDetailSettings newContainer =
                    new TrussTypeTieDownDetailSettings(container);
                this._containers.Add(newContainer);
            }

            this._currentEntityTypeGroup = new EntityTypeIdentifier(
                    props.CurrentEntityTypeGroup.EntityTypeName, 
                    props.CurrentEntityTypeGroup.EntityTypeID, 
                    props.CurrentEntityTypeGroup.TypeUsageCategory);
        }

        /// <summary>
        /// This is a catch-all method that is called within the base constructor and
        /// when all properties are reset to default settings.  This method can initialize
        /// any property value however the class needs to the ensure the collections are
        /// properly initialized and filled with default values if they are going to exist.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            InitializeDetailSettings(null);
        }

        /// <summary>
        /// Runs after deserialization. It looks the stored group up by ID, so a renamed group still
        /// matches; if the group no longer exists, everything is reset to defaults. Existing
        /// containers keep their settings, new Truss subgroups get new containers, and containers
        /// with no subgroup left are removed.
        /// </summary>
        private void CheckForUpdates()
		{
            EntityTypeGroup group = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(CurrentEntityTypeGroup.EntityTypeID);

            if(group == null)
			{
                InitializeDetailSettings(null);
                return;
            }

            bool contained = false;
            int count = 0;

            // The name is refreshed because the picker and InitializeDetailSettings compare groups
            // by name.
            CurrentEntityTypeGroup.EntityTypeName = group.Name;

            // The list is not serialized, so it is rebuilt here from every defined group, using
            // the default usage category as InitializeDetailSettings does.
            _entityTypeGroupsList = new System.Collections.ArrayList();
            foreach (EntityTypeGroup definedGroup in EntityTypingUtility.GetDefinedEntityTypeGroups())
                _entityTypeGroupsList.Add(new EntityTypeIdentifier(definedGroup.Name, definedGroup.ID, default(EntityTypeUsageCategory)));

            EntityTypeSubGroupCollection subGroups = group.SubGroups;

            // First pass: each Truss subgroup is counted, then it either refreshes the name of the
            // container with its ID or gets a newly added container.
            foreach (EntityTypeSubGroup subGroup in subGroups)
            {
                if (subGroup.Usage == EntityTypeUsageCategory.Truss)
                {
                    count++;
                    contained = false;

                    EntityTypeIdentifier identifier = new EntityTypeIdentifier(subGroup.Name, subGroup.ID, subGroup.Usage);

                    for (int iContainer = 0; iContainer < Containers.Count; iContainer++)
                    {
                        TrussTypeTieDownDetailSettings container = Containers[iContainer];
                        if (container.TrussTypeEndDetailIdentifier.EntityTypeID == identifier.EntityTypeID)
                        {
                            contained = true;
                            container.TrussTypeEndDetailIdentifier.EntityTypeName = identifier.EntityTypeName;
                            break;
                        }
                    }

                    if (!contained)
                    {
                        TrussTypeTieDownDetailSettings newContainer =
                            new TrussTypeTieDownDetailSettings(identifier);

                        InitializeDefaultDetailValues(newContainer);

                        Containers.Add(newContainer);
                    }
                }
            }


            // Containers are only ever added before this point, so more containers than Truss
            // subgroups means some are stale. Example: stored A and B, group now has A and C. The
            // first pass adds C, giving 3 containers against a count of 2, so B is removed.
            if (Containers.Count > count)
            {
                for (int iIndex = 0; iIndex < Containers.Count; iIndex++)
                {
                    TrussTypeTieDownDetailSettings container = Containers[iIndex];
                    contained = false;

                    foreach (EntityTypeSubGroup subGroup in subGroups)
                    {
                        if (subGroup.Usage == EntityTypeUsageCategory.Truss &&
                            subGroup.ID == container.TrussTypeEndDetailIdentifier.EntityTypeID)
                        {
                            contained = true;
                            break;
                        }
                    }

                    if (!contained)
                    {
                        // Stepping the index back after RemoveAt makes the element that shifted
                        // into this slot get checked next.
                        Containers.RemoveAt(iIndex);
                        iIndex--;
                    }
                }
            }
        }


        /// <summary>
        /// Throws away the existing containers and group list. It sets the current group to a copy
        /// of entTypeG, or to the default when entTypeG is null. It then lists every defined group
        /// and builds fresh containers only for the Truss subgroups of the group whose name equals
        /// the current name.
        /// </summary>
        public void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
        {
            _entityTypeGroupsList = new System.Collections.ArrayList();
            _containers = new System.Collections.Generic.List<TrussTypeTieDownDetailSettings>();

            EntityTypeGroupCollection definedGroups = EntityTypingUtility.GetDefinedEntityTypeGroups();

            if (entTypeG != null)
            {
                _currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
            }
            else
            {
                // The default is the labeling group, unless a group named "Truss End Details"
                // exists; in that case the first such group wins.
                EntityTypeGroup grp = definedGroups.FindLabelingGroup();

                foreach (EntityTypeGroup group in definedGroups)
                {
                    if (group.Name == "Truss End Details")
                    {
                        grp = group;
                        break;
                    }
                }
                _currentEntityTypeGroup = new EntityTypeIdentifier(grp.Name, grp.ID, default(EntityTypeUsageCategory));
            }

            //first create an entry for each group.
            foreach (EntityTypeGroup group in definedGroups)
            {
                // Group entries carry the default usage category; only subgroup identifiers carry
                // a real usage.
                EntityTypeIdentifier defaultGroup = new EntityTypeIdentifier(group.Name, group.ID, default(EntityTypeUsageCategory));
                _entityTypeGroupsList.Add(defaultGroup);
                //only the default group should have sub entries

                if (group.Name == CurrentEntityTypeGroup.EntityTypeName)
                {
                    foreach (EntityTypeSubGroup subGroup in group.SubGroups)
                    {
                        if (subGroup.Usage == EntityTypeUsageCategory.Truss)
                        {
                            // Each new container's identifier takes the subgroup's name, ID and
                            // Truss usage, so CheckForUpdates can later match it by ID.
                            TrussTypeTieDownDetailSettings container = new TrussTypeTieDownDetailSettings(new EntityTypeIdentifier(subGroup.Name, subGroup.ID, subGroup.Usage));
                            InitializeDefaultDetailValues(container);
                            _containers.Add(container);
                        }
                    }
                }

            }
        }

        private void InitializeDefaultDetailValues(TrussTypeTieDownDetailSettings props)
        {
            
        }
        #endregion

        #region IPersist Members

        #region ISerializable
        // The special constructor is used to deserialize values.
        private RoofTrussTieDownDetailSettings(SerializationInfo info, StreamingContext context)
        {
            // The group list is marked NonSerialized, so it stays unset here until the
            // deserialization callback runs CheckForUpdates.
            SerializeHelper.DataIn(this, info, context);
        }

        // The IPersist interface declares this function to pass data to the serializer
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        #region IDeserializationCallback Interface

        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // This runs once the whole object graph is deserialized, so the containers and current
            // group are already filled when CheckForUpdates reads them.
            CheckForUpdates();
        }

        #endregion
        #endregion
    }

    [Serializable]
    public class DisplayRoofTrussTieDownDetailSettings : CompositeDisplayProperties, IRoofTrussDetailSettings, ILibrarySettingsAccessorConsumer
    {
        #region Fields

        /// <summary>
        /// This is always a separate instance from anything passed in: the constructors either
        /// create defaults or copy.
        /// </summary>
        private RoofTrussTieDownDetailSettings _containedProperties;
        /// <summary>
        /// Child display objects, one per container in the same order; ResetCompositeProperties
        /// copies them into CompositeProperties.
        /// </summary>
        ArrayList _dispTrussDetailTypes;
        ILibrarySettingsAccessor _librarySettingsAccessor;
        #endregion

        #region Properties
        [Browsable(false)]
        public RoofTrussTieDownDetailSettings ContainedProperties { get { return _containedProperties; } }

        [Browsable (false)]
        public ArrayList DisplayTrussDetailTypes
        {
            get { return _dispTrussDetailTypes; }
            set
            {
                // The setter copies the incoming list and then re-syncs CompositeProperties, so
                // the grid shows the new set.
                _dispTrussDetailTypes = new ArrayList(value);
                ResetCompositeProperties();
            }
        }
        #endregion

        #region Constructors
        public DisplayRoofTrussTieDownDetailSettings()
        {
            _containedProperties = new RoofTrussTieDownDetailSettings();
            // Builds the child displays from the default containers.
            InitializeChildDisplaySettings(_containedProperties);
        }
        /// <summary>
        /// Deprecated.
        /// </summary>
        /// <param name="dispProps"></param>
        public DisplayRoofTrussTieDownDetailSettings(DisplayRoofTrussTieDownDetailSettings dispProps)
            : this(dispProps.ContainedProperties)
        {
            // The chained constructor copies the settings; this line then pushes the source's
            // facility accessor down to the children.
            RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
        }

        public DisplayRoofTrussTieDownDetailSettings(RoofTrussTieDownDetailSettings props)
        {
            // A null props gives default settings rather than throwing.
            if (props == null)
			{
                _containedProperties = new RoofTrussTieDownDetailSettings();
            }
			else
            {
                _containedProperties = new RoofTrussTieDownDetailSettings(props);
            }
            
            InitializeChildDisplaySettings(_containedProperties);
        }
        #endregion

        #region ILibrarySettingsAccessorConsumer members

        [Browsable(false)]
        public ILibrarySettingsAccessor LibrarySettingsAccessor
        {
            get { return _librarySettingsAccessor; }
            set
            {
                _librarySettingsAccessor = value;
                // Children are rebuilt only when no child list exists yet; an existing list is
                // left as it is.
                if (DisplayTrussDetailTypes == null)
                {
                    InitializeChildDisplaySettings(_containedProperties);
                }
            }
        }

        #endregion ILibrarySettingsAccessorConsumer members

        /// <summary>
        /// Overriding for the sake of recursion.
        /// </summary>
        protected override void OnFacilitySet()
        {
            base.OnFacilitySet();
            // Passes the facility accessor on to every child whenever one is set here.
            if (DisplayTrussDetailTypes != null && DisplayTrussDetailTypes.Count > 0)
            {
                foreach (DisplayTrussTypeTieDownDetailSettings disp in DisplayTrussDetailTypes)
                {
                    disp.RecursivelySetFacilityAccessor(FacilityAccessor);
                }
            }
        }

        #region Catch-all abstract method implementations

        /// <summary>
        /// Catch-all method to return a single complete set of settings.  Useful for
        /// displaying or setting the displayed display properties according to a set of 
        /// settings.  
        /// </summary>
        /// <returns>Complete set of display properties based on current display settings</returns>
        public override PropertiesBase GetBaseProperties() { return ContainedProperties; }
        #endregion

        #region Catch-all abstract property implementations

        //  These properties are never used for DisplayRoofTrussTieDownDetailSettings display properties
        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName { get { return Strings.Text(Strings.ID.IDS_ROOF_TRUSS_DETAIL); } }

        //  These properties are never used for DisplayRoofTrussTieDownDetailSettings display properties
        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName { get { return Strings.Text(Strings.ID.IDS_ROOF_TRUSS_DETAIL); } }

        #endregion
        #region Methods
        /// <summary>
        /// Sort hints start at 1 and follow container order. The group picker uses category sort
        /// hint 0, so every truss-type category comes after it.
        /// </summary>
        private void InitializeChildDisplaySettings(RoofTrussTieDownDetailSettings props)
        {
            _dispTrussDetailTypes = new ArrayList();

            int iCategoryIndex = 1;

            foreach (TrussTypeTieDownDetailSettings container in props.Containers)
            {
                // This instance is passed as the child's parent display.
                DisplayTrussTypeTieDownDetailSettings containerDispProp = new DisplayTrussTypeTieDownDetailSettings(container, this);
                if (containerDispProp != null)
                {
                    containerDispProp.CategorySortHint = iCategoryIndex;
                    _dispTrussDetailTypes.Add(containerDispProp);
                    iCategoryIndex++;
                }
            }

            ResetCompositeProperties();
        }

        /// <summary>
        /// Clears the list first so CompositeProperties exactly mirrors DisplayTrussDetailTypes.
        /// Any entry that is not a DisplayTrussTypeTieDownDetailSettings is added as null by the as
        /// cast.
        /// </summary>
        private void ResetCompositeProperties()
        {
            this.CompositeProperties.Clear();
            if (DisplayTrussDetailTypes.Count > 0)
            {
                for (int i = 0; i < DisplayTrussDetailTypes.Count; i++)
                {
                    this.CompositeProperties.Add(DisplayTrussDetailTypes[i] as DisplayTrussTypeTieDownDetailSettings);
                }
            }
        }

        /// <summary>
        /// Maps ID to a subgroup ID of the current group through FindSubGroupID; Guid.Empty means
        /// no match. It returns the child whose container has that ID. Otherwise it falls back to
        /// the first child, or null when there are none.
        /// </summary>
        public DisplayTrussTypeTieDownDetailSettings DisplayDetailType(Guid ID)
        {
			string unused;
            Guid idTrussType = EntityTypingUtility.FindSubGroupID(ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out unused);
            if (idTrussType != Guid.Empty)
            {
                foreach (DisplayTrussTypeTieDownDetailSettings disp in CompositeProperties)
                {
                    if (disp.Properties.TrussTypeEndDetailIdentifier.EntityTypeID == idTrussType)
                        return disp;
                }
            }
            return CompositeProperties.Filter<DisplayTrussTypeTieDownDetailSettings>(true).FirstOrDefault<DisplayTrussTypeTieDownDetailSettings>();
        }

        /// <summary>
        /// Returns null only when DisplayDetailType finds no child at all.
        /// </summary>
        public IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
        {
            DisplayTrussTypeTieDownDetailSettings disp = DisplayDetailType(entityTypeID);
            if (disp != null)
            {
                TrussTypeTieDownDetailSettings settings = disp.Properties;
                return new TieDownDetailProperties();
            }
            return null;
        }

        /// <summary>
        /// Updates the Display Roof Truss Detail Settings with the needed information to keep
        /// the composite truss detail type manager in sync when updates happen
        /// </summary>
        /// <param name="typeName">Type name of the display roof truss tie down detail setting to update</param>
        /// <param name="props">Pertinent information to pass to the display roof truss tie down detail setting update</param>
        public void UpdateDisplayRoofTrussDetailSettings(string typeName, PropertiesBase props)
        {
            // Containers are matched by type name, not ID. Only the first match is replaced, and a
            // name that matches nothing changes nothing.
            for (int i = 0; i < ContainedProperties.Containers.Count; i++)
            {
                TrussTypeTieDownDetailSettings settings = ContainedProperties.Containers[i];

                if (settings.TrussTypeEndDetailIdentifier.EntityTypeName == typeName)
                {
                    // The replacement keeps the identifier and takes props as
                    // TieDownDetailSettings; any other props type passes null to the constructor.
                    settings = new TrussTypeTieDownDetailSettings(settings.TrussTypeEndDetailIdentifier, props as TieDownDetailSettings);
                    ContainedProperties.Containers[i] = settings;

                    return;
                }
            }
        }
        #endregion

        #region EntityTypeGroups
        [LocDisplayName(Strings.ID.IDS_DETAIL_TYPE_GROUP)]
        [LocDescription(Strings.ID.IDS_DETAIL_TYPE_GROUP_HELP)]
        [SortHint(1)]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(Strings.ID.IDS_DEFAULT_CATEGORY_NAME, 0)]
        public StringPicker EntityTypeGroups
        {
            get
            {
                // The picker offers the name of every entry in the group list, with the current
                // group's name selected.
                ArrayList varValues = new ArrayList();

                //we need the array of names for the string picker to pick from.
                for (int i = 0; i < ContainedProperties.EntityTypeGroupsList.Count; i++)
                {
                    EntityTypeIdentifier pc = (EntityTypeIdentifier)ContainedProperties.EntityTypeGroupsList[i];
                    varValues.Add(pc.EntityTypeName);
                }

                return new StringPicker(varValues, ContainedProperties.CurrentEntityTypeGroup.EntityTypeName);

            }
            set
            {
                string entGroup = value.CurrentData as string;

                // Picking the same name does nothing. A different name is looked up in the group
                // list, and the first match rebuilds the containers with default values,
                // discarding the old group's settings. It then rebuilds the children. A name not
                // in the list is ignored.
                if (ContainedProperties.CurrentEntityTypeGroup.EntityTypeName != entGroup)
                {
                    foreach (EntityTypeIdentifier entityGroup in ContainedProperties.EntityTypeGroupsList)
                    {
                        if (entityGroup.EntityTypeName == entGroup)
                        {
                            ContainedProperties.InitializeDetailSettings(entityGroup);
                            InitializeChildDisplaySettings(ContainedProperties);
                            break;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
