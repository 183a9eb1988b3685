/*
 * Wraps a RoofTrussSpeedWebZoneSettings in a composite display object, with one
 * DisplayTrussTypeSpeedWebZoneSettings child for each of its truss containers. Each constructor
 * makes its own RoofTrussSpeedWebZoneSettings and then calls InitializeChildDisplaySettings, which
 * builds the children and mirrors them into CompositeProperties. Choosing another group through
 * EntityTypeGroups resets the contained settings and rebuilds the children. DisplayDetailType
 * finds a child by entity type ID, and DetailPropertiesType and
 * UpdateDisplayRoofTrussDetailSettings use it or the containers to exchange speed web zone values
 * with callers through IRoofTrussDetailSettings. A facility accessor set on this object is passed
 * on to every child in OnFacilitySet.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

using LormeNix.Settings;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Editors.UITypeEditors;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayRoofTrussSpeedWebZoneSettings : CompositeDisplayProperties, IRoofTrussDetailSettings, ILibrarySettingsAccessorConsumer
    {
        /// <summary>
        /// Every constructor assigns a new RoofTrussSpeedWebZoneSettings here, either a default one
        /// or one built from the caller's settings, so edits made through this object are not
        /// written into the instance the caller passed in.
        /// </summary>
        private RoofTrussSpeedWebZoneSettings _containedProperties;
        /// <summary>
        /// Holds the display children in container order; each item is read back as
        /// DisplayTrussTypeSpeedWebZoneSettings by ResetCompositeProperties and OnFacilitySet.
        /// </summary>
        private ArrayList _dispTrussDetailTypes;
        private ILibrarySettingsAccessor _librarySettingsAccessor;

        [Browsable(false)]
        public RoofTrussSpeedWebZoneSettings ContainedProperties
        {
            get { return _containedProperties; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public ArrayList DisplayTrussDetailTypes
        {
            get { return _dispTrussDetailTypes; }
            set 
            { 
                // The incoming list is copied into a new ArrayList, so later changes to the
                // caller's list do not reach the children. A null value makes the ArrayList
                // constructor throw ArgumentNullException. CompositeProperties is then rebuilt so
                // it matches the new list.
                _dispTrussDetailTypes = new ArrayList(value);
                ResetCompositeProperties();
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ROOF_TRUSS_SPEEDWEB_ZONE);
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ROOF_TRUSS_SPEEDWEB_ZONE);
            }
        }

        public DisplayRoofTrussSpeedWebZoneSettings() : base()
        {
            _containedProperties = new RoofTrussSpeedWebZoneSettings();
            InitializeChildDisplaySettings(ContainedProperties);
        }

        public DisplayRoofTrussSpeedWebZoneSettings(DisplayRoofTrussSpeedWebZoneSettings displayProperties)
            : this(displayProperties.ContainedProperties)
        {
            // The chained constructor has already built the children, so the source's facility
            // accessor is applied after that, and OnFacilitySet can pass it on to them.
            RecursivelySetFacilityAccessor(displayProperties.FacilityAccessor);
        }

        public DisplayRoofTrussSpeedWebZoneSettings(RoofTrussSpeedWebZoneSettings settings)
        {
            // A null source gives default settings; otherwise the RoofTrussSpeedWebZoneSettings
            // copy constructor copies the group list, the containers and the current group.
            if (settings == null)
            {
                _containedProperties = new RoofTrussSpeedWebZoneSettings();
            }
            else
            {
                _containedProperties = new RoofTrussSpeedWebZoneSettings(settings);
            }
            InitializeChildDisplaySettings(ContainedProperties);
        }

        private void InitializeChildDisplaySettings(RoofTrussSpeedWebZoneSettings props)
        {
            // The list is replaced rather than cleared, so a list handed out earlier through
            // DisplayTrussDetailTypes keeps its old children.
            _dispTrussDetailTypes = new ArrayList();
         
            // Sort hints go 1, 2, 3 in container order, so three containers give their children
            // hints 1, 2 and 3, and the display keeps the order of the containers.
            int hintCounter = 1;
            foreach (TrussTypeSpeedWebZoneSettings container in props.Containers)
            {
                DisplayTrussTypeSpeedWebZoneSettings dttzs = new DisplayTrussTypeSpeedWebZoneSettings(container, this);
                if (dttzs != null)
                {
                    dttzs.CategorySortHint = hintCounter;
                    DisplayTrussDetailTypes.Add(dttzs);
                    hintCounter++;
                }
            }

            // Without this step CompositeProperties would still hold the children of the previous
            // group.
            ResetCompositeProperties();
        }

        private void ResetCompositeProperties()
        {
            // CompositeProperties is cleared and refilled in list order, so its contents always
            // match DisplayTrussDetailTypes after each rebuild.
            CompositeProperties.Clear();
            if (DisplayTrussDetailTypes.Count > 0)
            {
                for (int i = 0; i < DisplayTrussDetailTypes.Count; i++)
                {
                    CompositeProperties.Add(DisplayTrussDetailTypes[i] as DisplayTrussTypeSpeedWebZoneSettings);
                }
            }
        }

        protected override   void OnFacilitySet()
        {
            base.OnFacilitySet();
            // The null check covers a call that comes before any children exist.
            if (DisplayTrussDetailTypes != null && DisplayTrussDetailTypes.Count > 0)
            {
                foreach (DisplayTrussTypeSpeedWebZoneSettings dttzs in DisplayTrussDetailTypes)
                {
                    dttzs.RecursivelySetFacilityAccessor(base.FacilityAccessor);
                }
            }
        }

        public DisplayTrussTypeSpeedWebZoneSettings DisplayDetailType(Guid ID)
        {
            string subTypeName;
            // FindSubGroupID maps the requested ID to a subgroup ID inside the current entity type
            // group. Guid.Empty means no match, and the search below is skipped.
            Guid stgid = EntityTypingUtility.FindSubGroupID(
                ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out subTypeName);
            if (stgid != Guid.Empty)
            {
                // A child matches when the entity type ID of its identifier equals the subgroup
                // ID, and the first match is returned.
                foreach (DisplayTrussTypeSpeedWebZoneSettings dttzs in this.CompositeProperties)
                {
                    if (dttzs.Properties.TrussTypeSpeedWebZoneIdentifier.EntityTypeID == stgid)
                    {
                        return dttzs;
                    }
                }
            }
            // Falls back to the first child that Filter yields, or null when there is none, so an
            // unknown ID still gets a child whenever one exists.
            return this.CompositeProperties.Filter<DisplayTrussTypeSpeedWebZoneSettings>(true).FirstOrDefault();
        }

        [Browsable(false)]
        public ILibrarySettingsAccessor LibrarySettingsAccessor
        {
            get { return _librarySettingsAccessor; }
            set 
            { 
                _librarySettingsAccessor = value;
                // The children are rebuilt here only when the list is null. Once they exist,
                // setting the accessor leaves them as they are.
                if (DisplayTrussDetailTypes== null)
                {
                    InitializeChildDisplaySettings(_containedProperties);
                }
            }
        }

        #region IRoofTrussDetailSettings Members

        public IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
        {
            // A null result from DisplayDetailType, when there are no children, makes this method
            // return null.
            var dttzs = DisplayDetailType(entityTypeID);
            if (dttzs != null)
            {
                var p = dttzs.Properties;
                // Returns a new SpeedWebZoneProperties object with nine values copied from the
                // child's Properties, not the child's Properties instance itself.
                return new SpeedWebZoneProperties()
                {
                    EndLocation = p.EndLocation,
                    StartLocation = p.StartLocation,
                    WebbingDirection = p.WebbingDirection,
                    WebbingPattern = p.WebbingPattern,
                    IsOppositeEndToBearing = p.IsOppositeEndToBearing,
                    MinimumChaseWidth = p.MinimumChaseWidth,
                    MaximumChaseWidth = p.MaximumChaseWidth,
                    HorizontalWebLength = p.HorizontalWebLength,
                    NumberOfWebs = p.NumberOfWebs
                };
            }
            return null;
        }

        public void UpdateDisplayRoofTrussDetailSettings(string typeName, PropertiesBase props)
        {
            // need to update the settings of the underlying roof truss speedWeb zone settings
            int i = 0;
            // Looks up the container by EntityTypeName, not by ID, and only the first container
            // with that name is replaced.
            for (; i < ContainedProperties.Containers.Count; i++)
            {
                TrussTypeSpeedWebZoneSettings container = ContainedProperties.Containers[i];
                if (container.TrussTypeSpeedWebZoneIdentifier.EntityTypeName == typeName)
                {
                    // The replacement keeps the old identifier and takes its zone values from
                    // props. If props is not a SpeedWebZoneSettings, the cast yields null. Only
                    // ContainedProperties changes here; DisplayTrussDetailTypes stays as it was.
                    container = new TrussTypeSpeedWebZoneSettings(container.TrussTypeSpeedWebZoneIdentifier, props as SpeedWebZoneSettings);
                    ContainedProperties.Containers[i] = container;
                    break;
                }
            }
        }

        #endregion
        
        #region Property: EntityTypeGroups

        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.ENTITY_TYPE_GROUPS_DISPLAY),
        LocDescription(Daldaren.LocalizedStrings.Strings.ID.ENTITY_TYPE_GROUPS_DESCRIPTION),
        CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.GENERAL, (ushort)0),

        SortHint(1),
        RefreshProperties(RefreshProperties.All)]
        public StringPicker EntityTypeGroups
        {
            get
            {
                // Lists the name of every group in EntityTypeGroupList and preselects the current
                // group's name.
                ArrayList al = new ArrayList();
                for (int i = 0; i < ContainedProperties.EntityTypeGroupList.Count; i++)
                {
                    EntityTypeIdentifier et = (EntityTypeIdentifier)ContainedProperties.EntityTypeGroupList[i];
                    al.Add(et.EntityTypeName);
                }
                return new StringPicker(al, ContainedProperties.CurrentEntityTypeGroup.EntityTypeName); 
            }
            
            set 
            {
                string newGroupName = value.CurrentData as string;
                // Selecting the group that is already current does nothing, so its containers keep
                // their values.
                if (ContainedProperties.CurrentEntityTypeGroup.EntityTypeName != newGroupName)
                {
                    foreach (EntityTypeIdentifier et in ContainedProperties.EntityTypeGroupList)
                    {
                        if (et.EntityTypeName == newGroupName)
                        {
                            // InitializeDetailSettings rebuilds the containers from scratch, so
                            // zone values set for the old group are lost, and the display children
                            // are then rebuilt for the new containers. A name that matches no
                            // group changes nothing.
                            ContainedProperties.InitializeDetailSettings(et);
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
