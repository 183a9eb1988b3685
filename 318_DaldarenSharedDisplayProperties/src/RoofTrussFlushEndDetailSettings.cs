/*
 * Holds flush end detail settings per truss type for one entity type group, together with the list
 * of all defined groups and the current group. InitializeDetailSettings rebuilds everything from
 * the groups that EntityTypingUtility defines now and makes one TrussTypeFlushEndDetailSettings
 * per Truss-usage subgroup of the current group. After deserialization, the group list, which is
 * not serialized, is rebuilt. The stored containers are then matched to the current subgroups by
 * ID: names are refreshed, missing subgroups are added and stale containers are dropped. Reading
 * and writing of fields is handed to SerializeHelper.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using LormeNix.ModeledTruss;
using LormeNix.Utilities;
using Daldaren.Interfaces.Settings;
using Daldaren.Serialization;
using Daldaren.Shared;
using Units = Daldaren.Shared.Units;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Units;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class RoofTrussFlushEndDetailSettings : PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable, IDeserializationCallback
    {
        #region Contained Properties
        List<TrussTypeFlushEndDetailSettings> _containers;
        /// <summary>
        /// Not written to the stream; after deserialization, CheckForUpdates rebuilds it from the
        /// defined groups.
        /// </summary>
        [NonSerialized()] ArrayList _entityTypeGroupsList;
        /// <summary>
        /// The group whose truss subgroups the containers belong to; CheckForUpdates looks it up by
        /// its ID, not its name.
        /// </summary>
        EntityTypeIdentifier _currentEntityTypeGroup;
        
        public List<TrussTypeFlushEndDetailSettings> Containers
        {
            get { return _containers; }
            set { _containers = value; }
        }

        public ArrayList EntityTypeGroupsList
        {
            get { return _entityTypeGroupsList; }
            set { _entityTypeGroupsList = value; }
        }

        public EntityTypeIdentifier CurrentEntityTypeGroup
        {
            get { return _currentEntityTypeGroup; }
            set { _currentEntityTypeGroup = value; }
        }

        #endregion Contained Properties      
  
        public RoofTrussFlushEndDetailSettings()
        {
            InitializeDetailSettings(null);
        }

        /// <summary>
        /// Deep copy: each group identifier, each container and the current group are new objects,
        /// so edits to the copy do not reach props.
        /// </summary>
        public RoofTrussFlushEndDetailSettings(RoofTrussFlushEndDetailSettings props)
        {
            _containers = new List<TrussTypeFlushEndDetailSettings>();
            _entityTypeGroupsList = new ArrayList();

            foreach (EntityTypeIdentifier entGroup in props.EntityTypeGroupsList)
            {
                EntityTypeIdentifier newEnt = new EntityTypeIdentifier(entGroup.EntityTypeName, entGroup.EntityTypeID , entGroup.TypeUsageCategory);
                _entityTypeGroupsList.Add(newEnt);
            }
            foreach (TrussTypeFlushEndDetailSettings trussTypeProps in props.Containers)
            {
                TrussTypeFlushEndDetailSettings cntr = new TrussTypeFlushEndDetailSettings(trussTypeProps);
                Containers.Add(cntr);
            }
            _currentEntityTypeGroup = new EntityTypeIdentifier(props.CurrentEntityTypeGroup.EntityTypeName, props.CurrentEntityTypeGroup.EntityTypeID, props.CurrentEntityTypeGroup.TypeUsageCategory);
        }

        public override void InitializeDefaultValues()
        {
            InitializeDetailSettings(null);
        }

        /// <summary>
        /// Matches deserialized state against the groups defined now. If the stored group ID no
        /// longer exists, everything falls back to the defaults of InitializeDetailSettings(null).
        /// </summary>
        private void CheckForUpdates()
        {
            EntityTypeGroup typeGroup = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(CurrentEntityTypeGroup.EntityTypeID);
            if (typeGroup == null)
            {
                InitializeDetailSettings(null);
                return;
            }
            _entityTypeGroupsList = new ArrayList();
            foreach (EntityTypeGroup definedGroup in EntityTypingUtility.GetDefinedEntityTypeGroups())
                _entityTypeGroupsList.Add(new EntityTypeIdentifier(definedGroup.Name, definedGroup.ID, EntityTypeUsageCategory.Unknown));
            bool typeFound = false;
            int newCount = 0;

            // The group was found by ID, so its current name replaces the stored one.
            CurrentEntityTypeGroup.EntityTypeName = typeGroup.Name;

            EntityTypeSubGroupCollection currentTypegroups = typeGroup.SubGroups;
            // newCount counts the Truss-usage subgroups; each one either renames the container
            // with the same ID or gets a new container.
            foreach (EntityTypeSubGroup subGroup in currentTypegroups)
            {
                if (subGroup.Usage == EntityTypeUsageCategory.Truss)
                {
                    newCount++;
                    typeFound = false;
                    EntityTypeIdentifier subGroupIdentifier = new EntityTypeIdentifier(subGroup.Name, subGroup.ID, subGroup.Usage);

                    for(int i=0; i<Containers.Count;i++)                    
                    {
                        TrussTypeFlushEndDetailSettings currentProps = Containers[i];
                        if (currentProps.TrussTypeEndDetailIdentifier.EntityTypeID == subGroupIdentifier.EntityTypeID)
                        {
                            typeFound = true;
                            currentProps.TrussTypeEndDetailIdentifier.EntityTypeName = subGroupIdentifier.EntityTypeName;
                            break;
                        }
                    }

                    if(!typeFound)
                    {
                        //Add the new Properties
                        TrussTypeFlushEndDetailSettings newProps = new TrussTypeFlushEndDetailSettings(subGroupIdentifier);

                        InitializeDefaultDetailValues(newProps);

                        Containers.Add(newProps);
                    }
                }
            }

            // Containers whose ID matches no Truss subgroup are removed, and i-- keeps the next
            // item from being skipped after RemoveAt. Example: subgroups A and B with stored
            // containers A and C give A, C, B after the first pass; 3 > 2, so C is removed.
            if (Containers.Count > newCount)
            {
                //Need to remove items that are not found on the current flow

                for(int i=0;i<Containers.Count;i++)
                {
                    TrussTypeFlushEndDetailSettings currentProps = Containers[i];

                    typeFound = false;

                    foreach (EntityTypeSubGroup subGroup in currentTypegroups)
                    {
                        if (subGroup.Usage == EntityTypeUsageCategory.Truss && subGroup.ID == currentProps.TrussTypeEndDetailIdentifier.EntityTypeID)
                        {
                            typeFound = true;
                            break;
                        }
                    }

                    if (!typeFound)
                    {
                        Containers.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces both lists. With null, the group named "Truss End Details" is chosen, or the
        /// one FindLabelingGroup returns if no group has that name; otherwise a copy of entTypeG
        /// becomes current. Every defined group is listed, and one container is made per
        /// Truss-usage subgroup of the matching group.
        /// </summary>
        public void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
        {       
            _entityTypeGroupsList = new ArrayList();
            _containers = new List<TrussTypeFlushEndDetailSettings>();

            EntityTypeGroupCollection definedEntityTypeGroups = EntityTypingUtility.GetDefinedEntityTypeGroups();
            if (entTypeG == null)
            {
                EntityTypeGroup selectedFactoryCodeTypeGroup = definedEntityTypeGroups.FindLabelingGroup();

                foreach (EntityTypeGroup typegroup in definedEntityTypeGroups)
                {
                    if (typegroup.Name == "Truss End Details")
                    {
                        selectedFactoryCodeTypeGroup = typegroup;
                        break;
                    }
                }
                
                _currentEntityTypeGroup = new EntityTypeIdentifier(selectedFactoryCodeTypeGroup.Name, selectedFactoryCodeTypeGroup.ID, EntityTypeUsageCategory.Unknown);
            }
            else
            {
                _currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
            }

            foreach (EntityTypeGroup typeGroup in definedEntityTypeGroups)
            {
                EntityTypeIdentifier newEntType = new EntityTypeIdentifier(typeGroup.Name, typeGroup.ID, EntityTypeUsageCategory.Unknown);
                
                _entityTypeGroupsList.Add(newEntType);

                // Matching is by name and the loop does not stop at the first match, so every
                // group with that name adds containers.
                if (typeGroup.Name == CurrentEntityTypeGroup.EntityTypeName)
                {
                    foreach (EntityTypeSubGroup subGroup in typeGroup.SubGroups)
                    {
                        if (subGroup.Usage == EntityTypeUsageCategory.Truss)
                        {
                            TrussTypeFlushEndDetailSettings newProps = new TrussTypeFlushEndDetailSettings(new EntityTypeIdentifier(subGroup.Name, subGroup.ID, subGroup.Usage));
                            InitializeDefaultDetailValues(newProps);

                            _containers.Add(newProps);
                        }
                    }
                }
            }
        }

        private void InitializeDefaultDetailValues(TrussTypeFlushEndDetailSettings props)
        {
            
        }

   

        #region Serialization

        private RoofTrussFlushEndDetailSettings(SerializationInfo info, StreamingContext context)
        {
           // SerializeHelper.DataIn reads the field values; the group list is rebuilt later, in
           // OnDeserialization.
           SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion Serialization

        #region Implementation of IDeserializationCallback

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Runs after the whole object graph has been deserialized, so CheckForUpdates can work
            // with the restored containers and current group.
            CheckForUpdates();
        }

  
        #endregion Implementation of IDeserializationCallback
    }
}
