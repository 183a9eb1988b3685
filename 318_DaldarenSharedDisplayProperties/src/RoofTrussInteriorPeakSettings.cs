/*
 * Keeps one interior-peak settings entry for each truss-usage subgroup of the currently selected
 * entity type group. InitializeDetailSettings rebuilds the group list and the containers from the
 * defined entity type groups, while CheckForUpdates runs after deserialization and reconciles the
 * saved containers with the present definitions. It renames matches, adds missing subgroups and
 * drops stale entries, and falls back to a full rebuild when the saved group no longer exists. The
 * group list is not serialized, so both paths rebuild it.
 */
using System;
using System.Collections;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using Daldaren.Interfaces;
using System.Collections.Generic;
using Daldaren.Serialization;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Serialization goes through SerializeHelper in both directions, and IDeserializationCallback
    /// triggers the reconciliation once the object graph is complete.
    /// </summary>
    [Serializable]

    public class RoofTrussInteriorPeakSettings : PropertiesBase, IPersist, ISerializable, IDeserializationCallback
    {
        #region Private fields
        /// <summary>
        /// Holds entries for the truss subgroups of the current group only, not for every group.
        /// </summary>
        private List<TrussTypeInteriorPeakSettings> _containers;
        /// <summary>
        /// Excluded from serialization because it is always rebuilt from the defined groups after
        /// loading or initializing.
        /// </summary>
        [NonSerialized]
        private ArrayList _entityTypeGroupsList;
        /// <summary>
        /// Matched by ID in CheckForUpdates, but by name in InitializeDetailSettings.
        /// </summary>
        private EntityTypeIdentifier _currentEntityTypeGroup;
        #endregion

        #region Public Properties
        //IPPersist properties

        /// <summary>
        /// List of EndDetailSettings used to for each truss type.
        /// </summary>
        public List<TrussTypeInteriorPeakSettings> Containers
        {
            get { return _containers; }
            set { _containers = value; }
        }
        /// <summary>
        /// Cache for all the Label box types defined in the library.
        /// </summary>
        public ArrayList EntityTypeGroupsList
        {
            get { return _entityTypeGroupsList; }
            set { _entityTypeGroupsList = value; }
        }
        /// <summary>
        /// The currently selected Label Type to apply the settings to in the display properties
        /// </summary>
        public EntityTypeIdentifier CurrentEntityTypeGroup
        {
            get { return _currentEntityTypeGroup; }
            set { _currentEntityTypeGroup = value; }
        }
        #endregion
        #region Constructors/Initializers

        /// <summary>
        /// Default class constructor
        /// </summary>
        public RoofTrussInteriorPeakSettings()
        {
            // Passing null selects the default group and fills the containers for its truss
            // subgroups.
            InitializeDetailSettings(null);
        }
        /// <summary>
        /// Class copy constructor
        /// </summary>
        /// <param name="props"></param>
        public RoofTrussInteriorPeakSettings(RoofTrussInteriorPeakSettings props)
        {
            // Each container is copied through its own copy constructor, so edits to the copy do
            // not touch the source entries. The source and its lists must be non-null.
            _containers = new List<TrussTypeInteriorPeakSettings>();
            _entityTypeGroupsList = new ArrayList();
            foreach (EntityTypeIdentifier o in props.EntityTypeGroupsList)
            {
                _entityTypeGroupsList.Add(o);
            }
            foreach (TrussTypeInteriorPeakSettings c in props.Containers)
            {
                TrussTypeInteriorPeakSettings nc = new TrussTypeInteriorPeakSettings(c);
                Containers.Add(nc);
            }
            // Built as a new identifier from the source's name, ID and usage category, so renaming
            // it later in CheckForUpdates leaves the source unchanged.
            _currentEntityTypeGroup = new EntityTypeIdentifier(props.CurrentEntityTypeGroup.EntityTypeName, props.CurrentEntityTypeGroup.EntityTypeID, props.CurrentEntityTypeGroup.TypeUsageCategory);
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Constructor for serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected RoofTrussInteriorPeakSettings(SerializationInfo info, StreamingContext context)
        {

              // The group list stays null here until the deserialization callback rebuilds it.
              SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Method to set up for serializing
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {

            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Callback to synchronize the contained Settings after serialization
        /// </summary>
        /// <param name="sender"></param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
             // Runs after the whole graph is deserialized, so the containers and the current group
             // read from storage are available.
             CheckForUpdates();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initialize all of the default settings.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            InitializeDetailSettings(null);
        }

        /// <summary>
        /// Make sure a truss type detail exists for all of the known truss types
        /// </summary>
        private void CheckForUpdates()
        {

            // The lookup is by ID, so a saved group that was renamed is still found.
            EntityTypeGroup entityTypeGroup = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(_currentEntityTypeGroup.EntityTypeID);
            if (entityTypeGroup == null)
            {
                // The saved group no longer exists, so every container is discarded and rebuilt
                // for the default group.
                InitializeDetailSettings(null);
                return;
            }

            // Lists every defined group, with usage Unknown, as choices for the group picker.
            _entityTypeGroupsList = new ArrayList();
            foreach (EntityTypeGroup etg in EntityTypingUtility.GetDefinedEntityTypeGroups())
                _entityTypeGroupsList.Add(new EntityTypeIdentifier(etg.Name, etg.ID, EntityTypeUsageCategory.Unknown));

            bool entFound = false;
            int count = 0;
            // Brings the stored name up to date, because InitializeDetailSettings and the picker
            // compare groups by name.
            _currentEntityTypeGroup.EntityTypeName = entityTypeGroup.Name;
            EntityTypeSubGroupCollection tsc = entityTypeGroup.SubGroups;
            foreach (EntityTypeSubGroup ets in tsc)
            {
                // Only truss subgroups count. For example, three truss subgroups among five give
                // count 3, which is compared with the container count below.
                if (ets.Usage == EntityTypeUsageCategory.Truss)
                {
                    count++;
                    entFound = false;
                    EntityTypeIdentifier subResult = new EntityTypeIdentifier(ets.Name, ets.ID, ets.Usage);
                    for (int i = 0; i < Containers.Count; i++)
                    {
                        TrussTypeInteriorPeakSettings x = Containers[i];
                        if (x.TrussTypeEndDetailIdentifier.EntityTypeID == subResult.EntityTypeID)
                        {
                            entFound = true;
                            x.TrussTypeEndDetailIdentifier.EntityTypeName = subResult.EntityTypeName;

                            break;
                        }
                    }

                    // A new truss subgroup gets a fresh entry and is appended after the existing
                    // ones.
                    if (!entFound)
                    {
                        TrussTypeInteriorPeakSettings it = new TrussTypeInteriorPeakSettings(subResult);
                        InitializeDefaultDetailValues(it);
                        Containers.Add(it);
                    }
                }
            }
            // Example: the containers are A, B and C, and the truss subgroups are A, C and D. D is
            // appended, giving four containers against a count of 3, so the pass below removes B.
            if (Containers.Count > count) // Something has been deleted. Remove the left over entities
            {
                for (int i = 0; i < Containers.Count;i++)
                {
                    TrussTypeInteriorPeakSettings x = Containers[i];
                    entFound = false;
                    foreach (EntityTypeSubGroup ets in tsc)
                    {
                        if (ets.Usage == EntityTypeUsageCategory.Truss && ets.ID == x.TrussTypeEndDetailIdentifier.EntityTypeID)
                        {
                            entFound = true;
                            break;
                        }
                    }
                    if (!entFound)
                    {
                        // The index is stepped back after RemoveAt so that the entry shifted into
                        // this slot is still checked.
                        Containers.RemoveAt(i);
                        i--;
                    }

                }
            }
        }
        /// <summary>
        /// This function sets up all the Default IEnumerator entries for all of the defined EntityTypes
        /// </summary>
        public void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
        {
            // Both lists are replaced rather than cleared, so any list handed out earlier keeps
            // its old entries.
            _entityTypeGroupsList = new ArrayList();
            Containers = new List<TrussTypeInteriorPeakSettings>();
            EntityTypeGroupCollection entityTypeGroup = EntityTypingUtility.GetDefinedEntityTypeGroups();
            if (entTypeG != null)
            {
                _currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
            }
            else
            {
                // The labeling group is the fallback default, and a group named "Single Type"
                // takes precedence over it when one exists.
                EntityTypeGroup entityTypeGroupDefault = entityTypeGroup.FindLabelingGroup();
                foreach (EntityTypeGroup et in entityTypeGroup)
                {
                    if (et.Name == "Single Type")
                    {
                        entityTypeGroupDefault = et;
                        break;
                    }
                }
                // The default group identifier is stored with usage Unknown, as are all entries in
                // the group list.
                _currentEntityTypeGroup = new EntityTypeIdentifier(entityTypeGroupDefault.Name, entityTypeGroupDefault.ID, EntityTypeUsageCategory.Unknown);
            }
            foreach (EntityTypeGroup etg in entityTypeGroup)
            {
                EntityTypeIdentifier result = new EntityTypeIdentifier(etg.Name, etg.ID, EntityTypeUsageCategory.Unknown);
                _entityTypeGroupsList.Add(result);
                // Containers are filled only for groups whose name equals the current one. If two
                // defined groups share that name, truss subgroups from both are added.
                if (etg.Name == CurrentEntityTypeGroup.EntityTypeName)
                {
                    EntityTypeSubGroupCollection tsc = etg.SubGroups;
                    foreach (EntityTypeSubGroup ets in tsc)
                    {
                        if (ets.Usage == EntityTypeUsageCategory.Truss)
                        {
                            EntityTypeIdentifier subResult = new EntityTypeIdentifier(ets.Name, ets.ID, ets.Usage);
                            TrussTypeInteriorPeakSettings it = new TrussTypeInteriorPeakSettings(subResult);
                            InitializeDefaultDetailValues(it);
                            Containers.Add(it);
                        }
                    }
                }
            }
        }
        private void InitializeDefaultDetailValues(TrussTypeInteriorPeakSettings props)
        {
        }

        #endregion

    }
}
