/*
 * Holds the speed web zone settings for one entity type group, with one
 * TrussTypeSpeedWebZoneSettings container for each Truss-usage subgroup of the current group.
 * InitializeDetailSettings builds the group list and containers from EntityTypingUtility's defined
 * groups. After deserialization, CheckForUpdates reconciles the stored containers with the groups
 * as they are defined now: it renames matches, adds new subgroups and drops subgroups that no
 * longer exist. Serialization goes through SerializeHelper in both directions. The current group
 * identifier, the container list and the group list are the state that every method here shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LormeNix.EntityTypes;

using LormeNix.DisplayProperties;

using Daldaren.Serialization;
using Daldaren.LocalizedStrings;
using Daldaren.Interfaces;
using Daldaren.Utility;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class RoofTrussSpeedWebZoneSettings : PropertiesBase, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable, System.Runtime.Serialization.IDeserializationCallback
    {
        /// <summary>
        /// Each container is tied to one Truss subgroup of the current group by its identifier's
        /// EntityTypeID.
        /// </summary>
        private List<TrussTypeSpeedWebZoneSettings>    _containers;
        /// <summary>
        /// Not serialized, so after deserialization this list is rebuilt by CheckForUpdates or
        /// InitializeDetailSettings.
        /// </summary>
        [NonSerialized]
        private ArrayList               _entityTypeGroupList;

        /// <summary>
        /// Identifies the group whose subgroups the containers belong to. CheckForUpdates and the
        /// copy constructor read it, so it needs to be set before either runs.
        /// </summary>
        private EntityTypeIdentifier      _currentEntityTypeGroup;

        public List<TrussTypeSpeedWebZoneSettings> Containers
        {
            get { return _containers; }
            set { _containers = value; }
        }

        public ArrayList EntityTypeGroupList
        {
            get { return _entityTypeGroupList; }
            set { _entityTypeGroupList = value; }
        }

        public EntityTypeIdentifier CurrentEntityTypeGroup
        {
            get { return _currentEntityTypeGroup; }
            set { _currentEntityTypeGroup = value; }
        }

        private void InitializeDefaultDetailValues(TrussTypeSpeedWebZoneSettings settings)
        {


        }


        private void CheckForUpdates()
        {
            // Looks the stored group up by ID. If the group no longer exists, everything is
            // rebuilt with default settings through InitializeDetailSettings(null), and the stored
            // container values are discarded.
            EntityTypeGroup cetg = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(_currentEntityTypeGroup.EntityTypeID);
            if (cetg == null) // it was probably deleted from system itself
            {
                InitializeDetailSettings(null);
                return;
            }

            bool inContainers = false;
            int compareCount = 0;

            // The group name is refreshed from the current definition, and the group list is
            // rebuilt from every defined group, since it is not stored in serialized data.
            _currentEntityTypeGroup.EntityTypeName = cetg.Name;
            _entityTypeGroupList = new ArrayList();
            foreach (EntityTypeGroup g in EntityTypingUtility.GetDefinedEntityTypeGroups())
            {
                _entityTypeGroupList.Add(new EntityTypeIdentifier(g.Name, g.ID, EntityTypeUsageCategory.Unknown));
            }
            EntityTypeSubGroupCollection subGroups = cetg.SubGroups;
            // For each Truss subgroup, a container with the same ID is kept with its values and
            // only has its name refreshed; a subgroup with no container gets a new one.
            // compareCount counts the Truss subgroups.
            foreach (EntityTypeSubGroup entSubG in subGroups)
            {
                if (entSubG.Usage == EntityTypeUsageCategory.Truss)
                {
                    compareCount++;

                    inContainers = false;
                    EntityTypeIdentifier newEntType = new EntityTypeIdentifier(entSubG.Name, entSubG.ID, entSubG.Usage);
                    for (int i = 0; i < Containers.Count; i++)
                    {
                        TrussTypeSpeedWebZoneSettings settings = Containers[i];
                        if (settings.TrussTypeSpeedWebZoneIdentifier.EntityTypeID == newEntType.EntityTypeID)
                        {
                            // no need to reset the zone values
                            inContainers = true;
                            settings.TrussTypeSpeedWebZoneIdentifier.EntityTypeName = newEntType.EntityTypeName;
                            break;
                        }
                    }

                    if (!inContainers)
                    {
                        TrussTypeSpeedWebZoneSettings container = new TrussTypeSpeedWebZoneSettings(newEntType);
                        InitializeDefaultDetailValues(container);
                        Containers.Add(container);
                    }
                }
            }

            // check for removed types
            if (Containers.Count > compareCount)
            {
                for (int i = 0; i < Containers.Count; i++)
                {
                    TrussTypeSpeedWebZoneSettings container = Containers[i];
                    inContainers = false;

                    foreach (EntityTypeSubGroup entSubG in subGroups)
                    {
                        if (entSubG.Usage == EntityTypeUsageCategory.Truss &&
                            (entSubG.ID == container.TrussTypeSpeedWebZoneIdentifier.EntityTypeID))
                        {
                            inContainers = true;
                            break;
                        }
                    }

                    if (!inContainers)
                    {
                        Containers.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Discards the existing containers and group list; any values stored in the old containers
        /// are lost.
        /// </summary>
        public void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
        {
            _entityTypeGroupList = new ArrayList();
            Containers = new List<TrussTypeSpeedWebZoneSettings>();
       
            // container initialization
            EntityTypeGroupCollection definedGroups = EntityTypingUtility.GetDefinedEntityTypeGroups();

            #region determine current
            if (entTypeG != null)
            {
                // A new identifier is built from the given one, so later changes to the caller's
                // identifier don't affect the current group.
                _currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
            }
            else
            {
                // With no group given, the labeling group is the default, but a defined group
                // named "Single Type" takes its place whenever one exists.
                EntityTypeGroup cetg = definedGroups.FindLabelingGroup();
                foreach (EntityTypeGroup cetg1 in definedGroups) //check if Single Type entity exists, if exists always use that group else use the labeling group
                {
                    if (cetg1.Name == "Single Type") { cetg = cetg1; break; }
                }
                _currentEntityTypeGroup = new EntityTypeIdentifier(cetg.Name, cetg.ID, EntityTypeUsageCategory.Unknown);
            }
            #endregion

            foreach (EntityTypeGroup e in definedGroups)
            {
                EntityTypeIdentifier group = new EntityTypeIdentifier(e.Name, e.ID, EntityTypeUsageCategory.Unknown);
                this._entityTypeGroupList.Add(group);

                // The current group is matched by name, and containers are created only for its
                // Truss-usage subgroups. Every defined group still goes into the group list.
                if (e.Name == CurrentEntityTypeGroup.EntityTypeName)
                {
                    #region peform addition of children for the current group
                    foreach (EntityTypeSubGroup entSubG in e.SubGroups)
                    {
                        if (entSubG.Usage == EntityTypeUsageCategory.Truss)
                        {
                            TrussTypeSpeedWebZoneSettings container = new TrussTypeSpeedWebZoneSettings(
                            new EntityTypeIdentifier(entSubG.Name, entSubG.ID, entSubG.Usage));

                            InitializeDefaultDetailValues(container);
                            Containers.Add(container);
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Group identifiers are added as the same instances as in props. The containers are
        /// rebuilt through the TrussTypeSpeedWebZoneSettings constructor that takes an original.
        /// The current group gets a new identifier.
        /// </summary>
        public RoofTrussSpeedWebZoneSettings(RoofTrussSpeedWebZoneSettings props)
        {
            _containers = new List<TrussTypeSpeedWebZoneSettings>();
            _entityTypeGroupList = new ArrayList();

            foreach (EntityTypeIdentifier e in props.EntityTypeGroupList)
            {
                _entityTypeGroupList.Add(e);
            }

            foreach (var tt in props.Containers)
            {
                Containers.Add(new TrussTypeSpeedWebZoneSettings(tt));
            }

            _currentEntityTypeGroup = new EntityTypeIdentifier(props.CurrentEntityTypeGroup.EntityTypeName, props.CurrentEntityTypeGroup.EntityTypeID, props.CurrentEntityTypeGroup.TypeUsageCategory);
        }

        /// <summary>
        /// default ctr
        /// </summary>
        public RoofTrussSpeedWebZoneSettings() : base()
        {
            // Builds the group list and the containers for the default group as soon as the object
            // is created.
            InitializeDetailSettings(null);
        }

        /// <summary>
        /// Resetting to default values also resets the group choice, because
        /// InitializeDetailSettings(null) picks the default group again.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            InitializeDetailSettings(null);
        }

        #region ISerializable Members

        private RoofTrussSpeedWebZoneSettings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // SerializeHelper fills the fields; the group list is not restored here, and
            // OnDeserialization rebuilds it.
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        #region IDeserializationCallback Members

        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // Runs once the whole object graph has been deserialized, so CheckForUpdates can rely
            // on _currentEntityTypeGroup and Containers being present.
            CheckForUpdates(); // if any changes were made to the entity type system, update
            // proper assignment of the entity types to the children objects is made
        }

        #endregion
    }
}
