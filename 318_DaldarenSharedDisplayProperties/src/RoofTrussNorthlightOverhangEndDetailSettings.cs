using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Daldaren.Shared;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using System.Runtime.Serialization;
using LormeNix.Settings;
using LormeNix.EntityTypes;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Settings for every truss subtype of one entity type group, for northlight roofs. Containers
    /// holds one entry per truss-usage subgroup of CurrentEntityTypeGroup, and the list is
    /// reconciled against the defined groups after deserialization.
    /// </summary>
    [Serializable]
    public class RoofTrussNorthlightOverhangEndDetailSettings : RoofTrussOverhangEndDetailSettings
                        , Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable, IDeserializationCallback
    {
        #region Locals

        private List<TrussTypeNorthlightOverhangEndDetailSettings> _containers;

        #endregion

        #region Accessors

        public List<TrussTypeNorthlightOverhangEndDetailSettings> Containers { get => _containers; set => _containers = value; }

        #endregion

        #region Constructors

        public RoofTrussNorthlightOverhangEndDetailSettings() :
            base()
        {
            _containers = new List<TrussTypeNorthlightOverhangEndDetailSettings>();
            InitializeDetailSettings(null);
        }

        /// <summary>
        /// Deep copy: group identifiers and containers are rebuilt, so edits to the copy never
        /// reach dispProps. Its lists must be non-null.
        /// </summary>
        public RoofTrussNorthlightOverhangEndDetailSettings(RoofTrussNorthlightOverhangEndDetailSettings dispProps) :
            base()
        {
            _containers = new List<TrussTypeNorthlightOverhangEndDetailSettings>();
            EntityTypeGroupsList = new System.Collections.ArrayList();
            CurrentEntityTypeGroup = new EntityTypeIdentifier();
            foreach (EntityTypeIdentifier etypeIdent in dispProps.EntityTypeGroupsList)
            {
                EntityTypeIdentifier typeIdent = new EntityTypeIdentifier(etypeIdent.EntityTypeName, etypeIdent.EntityTypeID, etypeIdent.TypeUsageCategory);
                EntityTypeGroupsList.Add(typeIdent);
            }
            foreach (TrussTypeNorthlightOverhangEndDetailSettings setting in dispProps.Containers)
            {
                //  this is a collection
                TrussTypeNorthlightOverhangEndDetailSettings detailContainer = new TrussTypeNorthlightOverhangEndDetailSettings(setting);
                _containers.Add(detailContainer);
            }
            // CurrentEntityTypeGroup is set twice, first as an empty placeholder and then here
            // with the source's name, ID and usage category.
            CurrentEntityTypeGroup = new EntityTypeIdentifier(dispProps.CurrentEntityTypeGroup.EntityTypeName, dispProps.CurrentEntityTypeGroup.EntityTypeID, dispProps.CurrentEntityTypeGroup.TypeUsageCategory);
        }

        /// <summary>
        /// called when any kind of initialization from XML or other is required including a first time session;
        /// configures the settings to default values dynamically in order
        /// to handle a deployment where some new entity type group has data that we don't necessarily know about
        /// at check in time.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            InitializeDetailSettings(null);
        }

        /// <summary>
        /// Brings a deserialized settings list in line with the defined groups. The current group's
        /// name is refreshed, each truss subgroup is matched by ID and added when missing, and
        /// containers whose subgroup is gone are dropped. If the group ID no longer exists,
        /// everything resets to defaults.
        /// </summary>
        private void CheckForUpdates()
        {
            EntityTypeGroup group = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(CurrentEntityTypeGroup.EntityTypeID);
            if (group == null)
            {
                //this is a failure situation, use defaults at this point
                InitializeDetailSettings(null);
                return;
            }
            bool found = false;
            int foundNum = 0;

            // Names are refreshed from the group definition and matching uses IDs, so renamed
            // groups or subtypes keep their stored settings.
            CurrentEntityTypeGroup.EntityTypeName = group.Name;
            EntityTypeSubGroupCollection subGroups = group.SubGroups;

            foreach (EntityTypeSubGroup sg in subGroups)
            {
                if (sg.Usage == EntityTypeUsageCategory.Truss)
                {
                    // foundNum counts only truss-usage subgroups. It is the size the container
                    // list should have once reconciled.
                    foundNum++;
                    found = false;
                    EntityTypeIdentifier id = new EntityTypeIdentifier(sg.Name, sg.ID, sg.Usage);

                    for (int i = 0; i < Containers.Count; ++i)
                    {
                        TrussTypeNorthlightOverhangEndDetailSettings setting = Containers[i];
                        // Matched by ID only. The first match wins, so with duplicate IDs only the
                        // first container gets its name updated.
                        if (setting.TrussTypeEndDetailIdentifier.EntityTypeID == id.EntityTypeID)
                        {
                            found = true;
                            setting.TrussTypeEndDetailIdentifier.EntityTypeName = id.EntityTypeName;
                            break;
                        }
                    }

                    //	missing from our collection
                    if (!found)
                    {
                        //May be that the .stgs file is missing some data, for example empty or out
                        //of date.  We should just initialize a flat file so that app startup doesn't
                        //fail
                        TrussTypeNorthlightOverhangEndDetailSettings setting = new TrussTypeNorthlightOverhangEndDetailSettings(id);

                        //And we might want to initialize default values to be safe, to mirror startup
                        InitializeDefaultDetailValues(setting);

                        Containers.Add(setting);
                    }
                }
            }

            //	possibly the reverse case where we have additional data settings around that may have been deleted or not updated.
            //reconcile our settings list to size of our XML group
            if (Containers.Count > foundNum)
            {
                for (int i = 0; i < Containers.Count; ++i)
                {
                    TrussTypeNorthlightOverhangEndDetailSettings setting = Containers[i];
                    found = false;
                    foreach (EntityTypeSubGroup sg in subGroups)
                    {
                        //	only truss sub groups count
                        if (sg.Usage == EntityTypeUsageCategory.Truss && sg.ID == setting.TrussTypeEndDetailIdentifier.EntityTypeID)
                        {
                            found = true;
                            break;
                        }
                    }
                    //	if it is not of entityTypeGroup then remove it from our collection
                    if (!found)
                    {
                        Containers.RemoveAt(i);
                        //	decrement our counter since we will have removed items from list
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the group list and containers from scratch, and any existing per-type values
        /// are discarded. If entTypeG is null, the group named "Northlight Overhang Truss End
        /// Details" is chosen, and failing that the labeling group.
        /// </summary>
        public override void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
        {
            EntityTypeGroupsList = new System.Collections.ArrayList();
            _containers = new List<TrussTypeNorthlightOverhangEndDetailSettings>();

            EntityTypeGroupCollection groupList = EntityTypingUtility.GetDefinedEntityTypeGroups();

            //We don't need to do a lot of reconciling here since this is a first time initialization
            if (entTypeG != null)
            {
                //this is for the case of we want to load an overhang catalog that references a certain entity type
                CurrentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
            }
            else
            {
                //labelling group is the fallback
                EntityTypeGroup theGroup = groupList.FindLabelingGroup();
                foreach (EntityTypeGroup group in groupList)
                {
                    // Matched by display name. Renaming the group definition makes this fall back
                    // to the labeling group.
                    if (group.Name == "Northlight Overhang Truss End Details")
                    {
                        theGroup = group;
                        break;
                    }
                }
                // Assumes FindLabelingGroup or the name match gives a group; a null theGroup
                // throws here.
                CurrentEntityTypeGroup = new EntityTypeIdentifier(theGroup.Name, theGroup.ID, EntityTypeUsageCategory.Unknown);
            }

            foreach (EntityTypeGroup group in groupList)
            {
                //	add our group member
                EntityTypeIdentifier etid = new EntityTypeIdentifier(group.Name, group.ID, EntityTypeUsageCategory.Unknown);
                // Every defined group is listed so a bound picker can offer them all. Only the
                // current one gets containers.
                EntityTypeGroupsList.Add(etid);

                //	don't forget to assign sub items ONLY if this is our current designated group!!!!!
                // we implement the check here to be sure that our entityTypeGroupsList is populated for client binding purposes
                if (group.Name == CurrentEntityTypeGroup.EntityTypeName)
                {
                    foreach (EntityTypeSubGroup item in group.SubGroups)
                    {
                        if (item.Usage == EntityTypeUsageCategory.Truss)
                        {
                            TrussTypeNorthlightOverhangEndDetailSettings detailContainer = new TrussTypeNorthlightOverhangEndDetailSettings(new EntityTypeIdentifier(item.Name, item.ID, item.Usage));
                            InitializeDefaultDetailValues(detailContainer);
                            _containers.Add(detailContainer);
                        }
                    }
                }
            }
        }

        private void InitializeDefaultDetailValues(TrussTypeNorthlightOverhangEndDetailSettings props)
        {
        }


        #endregion

        #region serialization methods

        private RoofTrussNorthlightOverhangEndDetailSettings( SerializationInfo info, StreamingContext context ) 
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        } 

        /// <summary>
        /// Runs after the whole object graph is deserialized, so settings files saved against older
        /// group definitions are reconciled on load.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
			//	Asks us to update our catalog data to be sure we are up to date in case of a software delivery since a user may 
			//	have a settings file that is 'older'
            CheckForUpdates();
        }

        #endregion
    }

	/// <summary>
	/// Property-grid wrapper around RoofTrussNorthlightOverhangEndDetailSettings. Each container
	/// gets a child display category, numbered from 1 in list order.
	/// </summary>
	[Serializable()]
    public class DisplayRoofTrussNorthlightOverhangEndDetailSettings : DisplayRoofTrussOverhangEndDetailSettings, IRoofTrussDetailSettings, ILibrarySettingsAccessorConsumer
    {
        #region Locals

        private RoofTrussNorthlightOverhangEndDetailSettings _containedProperties;

        #endregion

        #region Constructors

        public DisplayRoofTrussNorthlightOverhangEndDetailSettings()
            : base()
        {
            _containedProperties = new RoofTrussNorthlightOverhangEndDetailSettings();
            InitializeChildDisplaySettings(_containedProperties);
        }

        /// <summary>
        /// Chains to the props constructor, which already copies, then copies again and replaces
        /// _containedProperties. The child display settings stay bound to the first copy.
        /// </summary>
        public DisplayRoofTrussNorthlightOverhangEndDetailSettings(DisplayRoofTrussNorthlightOverhangEndDetailSettings dispProps)
            : this(dispProps.ContainedProperties)
        {
            _containedProperties = new RoofTrussNorthlightOverhangEndDetailSettings(dispProps.ContainedProperties);
            //	dig down deep on our accessor initializtion
            RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
        }

        public DisplayRoofTrussNorthlightOverhangEndDetailSettings(RoofTrussNorthlightOverhangEndDetailSettings props)
        {
            if (props == null)
                _containedProperties = new RoofTrussNorthlightOverhangEndDetailSettings();
            else
                _containedProperties = new RoofTrussNorthlightOverhangEndDetailSettings(props);
            InitializeChildDisplaySettings(_containedProperties);

        }

        //  abstract protected functionality of our base classes
        protected override void InitializeChildDisplaySettings(RoofTrussOverhangEndDetailSettings props)
        {
            int categoryIndex = 1;
            DisplayTrussDetailTypes = new System.Collections.ArrayList();

            RoofTrussNorthlightOverhangEndDetailSettings northProps = props as RoofTrussNorthlightOverhangEndDetailSettings;
            if (northProps != null)
            {
                //	note settings and our subordinate display categories are interchangable by default. To return to a property
                //	view of roof truss standard settings we just slam our properties structure into our base class
                foreach (TrussTypeNorthlightOverhangEndDetailSettings setting in northProps.Containers)
                {
                    //	this is a collection
                    DisplayTrussTypeNorthlightOverhangEndDetailSettings detailContainer = new DisplayTrussTypeNorthlightOverhangEndDetailSettings(setting, this);
                    // The result of new is never null, so this branch always runs.
                    if (detailContainer != null)
                    {
                        // Sort hints follow container order: the first container is 1, the second
                        // 2, and so on.
                        detailContainer.CategorySortHint = categoryIndex;
                        detailContainer.ResetCompositeProperties();
                        DisplayTrussDetailTypes.Add(detailContainer);

                        categoryIndex++;
                    }
                }
                ResetCompositeProperties();
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Finds the searved display types based on the supplied entity type group Guid
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        /// 
        public DisplayTrussTypeNorthlightOverhangEndDetailSettings DisplayDetailType(Guid ID)
        {
            //	notice that we search the ID of the truss SUBTYPE, not the idef (or super type id), so we convert the incoming id
            // call our helper to find the subgroup ID
            string tempName;
            // ID may be a group-level ID. It is turned into the truss subtype ID, because
            // containers key on subtype IDs. Guid.Empty means no subtype was found.
            Guid trussTypeID = EntityTypingUtility.FindSubGroupID(ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out tempName);

            if (trussTypeID != System.Guid.Empty)
            {
                foreach (DisplayTrussTypeNorthlightOverhangEndDetailSettings setting in CompositeProperties)
                {
                    if (setting.Properties.TrussTypeEndDetailIdentifier.EntityTypeID == trussTypeID) return setting;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a detached NorthlightOverhangEndDetailProperties for one entity type, or null
        /// when no display entry matches. Custom detail data is copied only for Custom type and
        /// only when the detail info exists.
        /// </summary>
        public override IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
        {
            DisplayTrussTypeNorthlightOverhangEndDetailSettings detailSetting = DisplayDetailType(entityTypeID);
            if (detailSetting != null)
            {
                TrussTypeNorthlightOverhangEndDetailSettings displayProps = detailSetting.Properties;
                NorthlightOverhangEndDetailProperties props = new NorthlightOverhangEndDetailProperties();
                props.EndDetailType = displayProps.EndDetailType;

                if (props.EndDetailType == OverhangEndDetailTypes.Custom)
                {
                    if (displayProps.CustomDetailData != null)
                    {
                        if (displayProps.CustomDetailData.CustomDetailInfo != null)
                        {
                            props.CustomDetailData = CustomTrussDetailData.NewInstance(displayProps.CustomDetailData.DetailName, displayProps.CustomDetailData.CustomDetailInfo);
                        }
                    }
                }
                props.VerticalOffset = displayProps.VerticalOffset;

                return props;
            }
            return null;
        }

        /// <summary>
        /// Swaps in a new container built from the edited values for the first entry whose type
        /// name matches. Matching is by display name, not ID, and an unknown name changes nothing.
        /// </summary>
        public override void UpdateDisplayRoofTrussDetailSettings(string typeName, CustomizableDetailSettings dispProps)
        {
            //	note settings and our subordinate display categories are interchangable by default. To return to a property
            //	view of roof truss standard settings we just slam our properties structure into our base class
            for (int i=0; i<ContainedProperties.Containers.Count; ++i)
            {
                TrussTypeNorthlightOverhangEndDetailSettings setting = ContainedProperties.Containers[i];
                if (setting.TrussTypeEndDetailIdentifier.EntityTypeName == typeName)
                {
                    // A failed cast passes null as the settings.
                    setting = new TrussTypeNorthlightOverhangEndDetailSettings(setting.TrussTypeEndDetailIdentifier, dispProps as NorthlightOverHangEndDetailSettings);
                    ContainedProperties.Containers[i]=setting;
                    break;
                }
            }
        }

        #endregion

        #region PropertiesBase /DisplayPropertiesBase overrides

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName 
        { 
            get {return Strings.Text( Strings.ID.Settings_RoofTrussNorthlightOverhangEndDetail_DisplayPropertyName );} 
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName 
        {
            get { return Strings.Text(Strings.ID.Settings_RoofTrussNorthlightOverhangEndDetail_DisplayPropertyName );} 
        }
         
        #endregion

        #region Accessors

        [Browsable(false)]
        public RoofTrussNorthlightOverhangEndDetailSettings ContainedProperties
        {
            get { return _containedProperties; }
        }

        #endregion

    }


}
