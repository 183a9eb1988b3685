/*
 * Presents roof truss flush end detail settings in a composite property view, and defines the
 * settings for a vertical truss end detail. DisplayRoofTrussFlushEndDetailSettings wraps its own
 * copy of a RoofTrussFlushEndDetailSettings. It builds one DisplayTrussTypeFlushEndDetailSettings
 * child per truss-type container and keeps the child list and CompositeProperties in the same
 * order. Choosing another entity type group through EntityTypeGroups reinitializes the wrapped
 * settings and rebuilds every child, while DisplayDetailType and DetailPropertiesType map an
 * entity type ID to one child and its offset. VerticalEndDetailSettings holds the offset, ledger,
 * gutter and parapet values for a vertical end, copies them field by field, fills in values that
 * older serialized data lacks, and compares them with distance tolerances.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Foundation.Units;
using LormeNix.CadCommands;
using LormeNix.ServiceManager;
using Daldaren.VersionInfo;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using LormeNix.Utilities;
using Daldaren.Interfaces.Settings;
using Daldaren.Serialization;

using Daldaren.Shared;
using Units = Daldaren.Shared.Units;
using LormeNix.BuildingCode;
using LormeNix.BuildingCode.Interfaces;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Interface;
using LormeNix.ModeledTruss.Interface.Vertical;
using LormeNix.EntityTypes;
using LormeNix.ServiceInterfaces;


using Daldaren.LocalizedStrings;

using LormeNix.DisplayProperties.Clipboard.Serialization;
using LormeNix.DisplayProperties.Clipboard.Serialization.SurrogateSelector;
using LormeNix.DisplayProperties.Clipboard;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayRoofTrussFlushEndDetailSettings : CompositeDisplayProperties, IRoofTrussDetailSettings
                                                        , ILibrarySettingsAccessorConsumer
    {
        /// <summary>
        /// The wrapped settings object; every constructor creates a new instance, so edits made
        /// here do not reach any settings object passed in.
        /// </summary>
        RoofTrussFlushEndDetailSettings _containedProperties;
        /// <summary>
        /// Display children, one per container of _containedProperties and in container order;
        /// InitializeChildDisplaySettings replaces the whole list and ResetCompositeProperties
        /// mirrors it into CompositeProperties.
        /// </summary>
        ArrayList _dispTrussDetailTypes;
        ILibrarySettingsAccessor _librarySettingsAccessor;

        #region Contained Properties
        [Browsable(false)]
        public RoofTrussFlushEndDetailSettings ContainedProperties
        {
            get { return _containedProperties; }
        }

        [Browsable(false)]
        public ArrayList DisplayTrussDetailTypes
        {
            get { return _dispTrussDetailTypes; }
            // Stores a new list holding the given items, so later changes to the caller's
            // collection are not seen here, then mirrors it into CompositeProperties; a null value
            // throws from the ArrayList constructor.
            set
            {
                _dispTrussDetailTypes = new ArrayList(value);
                ResetCompositeProperties();
            }
        }


        #endregion Contained Properties

        /// <summary>
        /// Starts from default settings, which InitializeDetailSettings(null) fills for the default
        /// entity type group, and builds a child for each resulting container.
        /// </summary>
        public DisplayRoofTrussFlushEndDetailSettings() : base()
        {
            _containedProperties = new RoofTrussFlushEndDetailSettings();
            InitializeChildDisplaySettings(_containedProperties);
        }

        /// <summary>
        /// Copies the wrapped settings through the settings constructor, then passes the source's
        /// facility accessor down through RecursivelySetFacilityAccessor so the copy and its
        /// children use the same one.
        /// </summary>
        public DisplayRoofTrussFlushEndDetailSettings(DisplayRoofTrussFlushEndDetailSettings dispProps)
            : this(dispProps.ContainedProperties)
        {
            RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
        }

       

        public DisplayRoofTrussFlushEndDetailSettings(RoofTrussFlushEndDetailSettings props)
        {
            // A null argument yields default settings; otherwise the copy constructor duplicates
            // the group list, containers and current group, so this object never shares them with
            // the caller.
            if (props == null)
                _containedProperties = new RoofTrussFlushEndDetailSettings();
            else
                _containedProperties = new RoofTrussFlushEndDetailSettings(props);

            InitializeChildDisplaySettings(_containedProperties);
        }

        [Browsable(false)]
        public ILibrarySettingsAccessor LibrarySettingsAccessor
        {
            get { return _librarySettingsAccessor; }
            set
            {
                _librarySettingsAccessor = value;
                // Children are built only when the list is null; an existing child list is kept as
                // it is when the accessor changes.
                if (DisplayTrussDetailTypes == null)
                    InitializeChildDisplaySettings(_containedProperties);
            }
        }

        protected override void OnFacilitySet()
        {
            base.OnFacilitySet();
            // Each child receives the new facility accessor; the foreach cast throws
            // InvalidCastException if the list holds an item of another type, for example one
            // supplied through the DisplayTrussDetailTypes setter.
            if (DisplayTrussDetailTypes != null && DisplayTrussDetailTypes.Count > 0)
            {
                foreach (DisplayTrussTypeFlushEndDetailSettings displaySettings in DisplayTrussDetailTypes)
                {
                    displaySettings.RecursivelySetFacilityAccessor(FacilityAccessor);
                }
            }
        }

        /// <summary>
        /// Returns the wrapped settings object itself, not a copy, so changes made through it apply
        /// to this display object.
        /// </summary>
        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DisplayRoofTrussFlushEndDetailSettings_DisplayPropertyName); }
        }

        /// <summary>
        /// Uses the same localized string ID as DisplayPropertyName, so both names read the same.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get {
                {
                    return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DisplayRoofTrussFlushEndDetailSettings_DisplayPropertyName);
                }
            }
        }

        /// <summary>
        /// Discards the previous children and creates one per container. Each new child gets a
        /// CategorySortHint counting from 1, so three containers yield hints 1, 2 and 3 in
        /// container order. Each child resets its own composite properties before it is added, and
        /// this object rebuilds its own list once the loop is done.
        /// </summary>
        private void InitializeChildDisplaySettings(RoofTrussFlushEndDetailSettings props)
        {
            _dispTrussDetailTypes = new ArrayList();

            int count = 1;
            foreach (TrussTypeFlushEndDetailSettings settings in props.Containers)
            {
                DisplayTrussTypeFlushEndDetailSettings newSettings = new DisplayTrussTypeFlushEndDetailSettings(settings, this);
                if (newSettings != null)
                {
                    newSettings.CategorySortHint = count;

                    newSettings.ResetCompositeProperties();
                    DisplayTrussDetailTypes.Add(newSettings);
                      count++;
                }
            }

            ResetCompositeProperties();
        }

        /// <summary>
        /// Rebuilds CompositeProperties from scratch in list order; an empty child list leaves it
        /// empty.
        /// </summary>
        private void ResetCompositeProperties()
        {
            CompositeProperties.Clear();
            if (DisplayTrussDetailTypes.Count > 0)
            {
                for (int i = 0; i < DisplayTrussDetailTypes.Count; i++)
                {
                    CompositeProperties.Add(DisplayTrussDetailTypes[i] as DisplayTrussTypeFlushEndDetailSettings);
                }
            }
        }



        /// <summary>
        /// Resolves ID to a subgroup of the current entity type group through
        /// EntityTypingUtility.FindSubGroupID, then returns the child whose identifier carries that
        /// subgroup ID. When no subgroup is found (Guid.Empty) or no child matches, it returns the
        /// first child that Filter yields, or null if there is none. A caller can therefore receive
        /// a child for a different truss type.
        /// </summary>
        public DisplayTrussTypeFlushEndDetailSettings DisplayDetailType(Guid ID)
        {
            string groupName;
            Guid subgroupID = EntityTypingUtility.FindSubGroupID(ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out groupName); 
            if (subgroupID != Guid.Empty)
            {
                foreach (DisplayTrussTypeFlushEndDetailSettings settings in CompositeProperties)
                {
                    if (settings.Properties.TrussTypeEndDetailIdentifier.EntityTypeID == subgroupID)
                    {
                        return settings;
                    }
                }
            }
            return CompositeProperties.Filter<DisplayTrussTypeFlushEndDetailSettings>(true).FirstOrDefault();
        }

        /// <summary>
        /// Returns a new FlushEndDetailProperties that carries only the OffsetDistance of the child
        /// chosen by DisplayDetailType, or null when that lookup yields no child.
        /// </summary>
        public IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
        {
            DisplayTrussTypeFlushEndDetailSettings props = DisplayDetailType(entityTypeID);
            if (props != null)
            {
                TrussTypeFlushEndDetailSettings settings = props.Properties;
                return new FlushEndDetailProperties() { OffsetDistance = settings.OffsetDistance };
            }

            return null;
        }

        /// <summary>
        /// Replaces the first container whose entity type name equals typeName with a new
        /// TrussTypeFlushEndDetailSettings built from its identifier and props. The match is by
        /// name, later containers with the same name are left alone, and no match changes nothing.
        /// props is cast with as, so one that is not a FlushEndDetailSettings reaches the
        /// constructor as null. The display children are not rebuilt here.
        /// </summary>
        public void UpdateDisplayRoofTrussDetailSettings(String typeName, EndDetailSettingsBase props)
        {
            for (int i=0;i<ContainedProperties.Containers.Count;i++)
            {
                TrussTypeFlushEndDetailSettings trussProps = ContainedProperties.Containers[i];
                if (trussProps.TrussTypeEndDetailIdentifier.EntityTypeName == typeName)
                {
                    trussProps = new TrussTypeFlushEndDetailSettings(trussProps.TrussTypeEndDetailIdentifier, (props as FlushEndDetailSettings));
                    ContainedProperties.Containers[i] = trussProps;
                    return;
                }
            }
             
        }

        
        /// <summary>
        /// Shown in the property grid as a picker of entity type group names; RefreshProperties.All
        /// makes the grid requery every property after a change, which matters because a new group
        /// replaces every child.
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.DisplayRoofTrussFlushEndDetailApp_EntityTypeGroup), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.DisplayRoofTrussFlushEndDetailSettings_Detail_Category), LocDescription(Strings.ID.EntityTypeGroup_Description), SortHint(1), RefreshProperties(RefreshProperties.All)]
        public StringPicker EntityTypeGroups
        {
            get
            {
                // Names follow the order of EntityTypeGroupsList, and the picker's selection is
                // the current group's name.
                ArrayList typeNames = new ArrayList();
                for (int i = 0; i < ContainedProperties.EntityTypeGroupsList.Count; i++)
                {
                    
                        EntityTypeIdentifier typegroup = (EntityTypeIdentifier)ContainedProperties.EntityTypeGroupsList[i];
                        typeNames.Add(typegroup.EntityTypeName);
                    
                }
                return new StringPicker(typeNames, ContainedProperties.CurrentEntityTypeGroup.EntityTypeName);
            }
            set
            {
                // A selection that is not a string becomes null here and so matches no group name.
                String newTypeValue = value.CurrentData as String;
                // Picking the name that is already current does nothing, so the children and any
                // edits in them are kept; otherwise the first group with that name is loaded, and
                // a name that matches no group changes nothing.
                if (ContainedProperties.CurrentEntityTypeGroup.EntityTypeName != newTypeValue)
                {
                    foreach (EntityTypeIdentifier entgroup in ContainedProperties.EntityTypeGroupsList)
                    {

                        if (entgroup.EntityTypeName == newTypeValue)
                        {
                            // The settings must be reinitialized first so the containers hold the
                            // new group's truss subgroups before the children are rebuilt from
                            // them; the reverse order would build children for the old group.
                            ContainedProperties.InitializeDetailSettings(entgroup);
                            InitializeChildDisplaySettings(ContainedProperties);
                            break;
                        }
                    }
                }
            }
        }
    }

    #region Refactored old VerticalDisplay properties

    /// <summary>
    /// Settings for a vertical end detail of a roof truss: the detail type, the end joint offset
    /// and the ledger offset with their reference points, chord adjustments, and box gutter,
    /// parapet and web options, each option paired with a UserSet flag that decides whether it
    /// takes part in equality.
    /// </summary>
    [Serializable]
    public class VerticalEndDetailSettings : EndDetailSettingsBase
    {
        #region Properties
        VerticalEndDetailTypes _endDetailType;
        float _offsetDistance;
        OffsetFromDetailTypes _offsetFrom;
        float _offsetFromLedgerDistance;
        OffsetFromDetailTypes _offsetFromLedgerMeasuredFrom;
        float _endVerticalBCAdjustment, _endVerticalTCAdjustment;
        bool _userSetOffsetDistance;
        /// <summary>
        /// Default option values come from field initializers, which the blank constructor keeps
        /// because it does not assign them: gutter width 0.25, gutter depth 0.15, parapet height
        /// 0.5, and diagonal web run through.
        /// </summary>
        float _boxGutterWidth = 0.25f;
        bool _userSetBoxGutterWidth;
        float _boxGutterDepth = 0.15f;
        bool _userSetBoxGutterDepth;
        float _parapetHeight = 0.5f;
        bool _userSetParapetHeight;
        bool _runDiagonalWebThrough = true;
        bool _userSetRunDiagonalWebThrough;
        bool _placeBoxGutterFillerWeb;
        bool _userSetPlaceBoxGutterFillerWeb;

        /// <summary>
        /// This the type of offset vertical design to be applied at the designated end
        /// </summary>
        public VerticalEndDetailTypes EndDetailType
        {
            get { return _endDetailType; }
            set { _endDetailType = value; }
        }

        /// <summary>
        /// True only for the Custom detail type; IsLegDown is true only for LegDown, so the two are
        /// never true together.
        /// </summary>
        public override Boolean IsCustomDetail
        {
            get { return EndDetailType == VerticalEndDetailTypes.Custom; }
        }

        /// <summary>
        /// This the distance that the end joint is offset from a specified point.
        /// </summary>
        public float OffsetDistance
        {
            get { return _offsetDistance; }
            set { _offsetDistance = value; }
        }

        /// <summary>
        /// This is the point on the vertical from which the Offset Distance is measured. 
        /// The normalized point where the end joint of the truss conects to this vertical is derived from this position.
        /// </summary>
        public OffsetFromDetailTypes OffsetFrom
        {
            get { return _offsetFrom; }
            set { _offsetFrom = value; }

        }

        /// <summary>
        /// This the distance that Other Vertical Joint Distance is offset from the reference point.
        /// </summary>
        public float OffsetFromLedgerDistance
        {
            get { return _offsetFromLedgerDistance; }
            set { _offsetFromLedgerDistance = value; }
        }

        /// <summary>
        /// This is the point on the vertical from which the Offset from the Other Vertical Joint is measured. 
        /// </summary>
        public OffsetFromDetailTypes OffsetFromLedgerMeasuredFrom
        {
            get { return _offsetFromLedgerMeasuredFrom; }
            set { _offsetFromLedgerMeasuredFrom = value; }
        }


        /// <summary>
        /// This is the point on the bottom chord where the bearing border and/or masonry stops.
        /// </summary>
        public float EndVerticalBCAdjustment
        {
            get { return _endVerticalBCAdjustment; }
            set { _endVerticalBCAdjustment = value; }
        }

        /// <summary>
        /// This is the point on the top chord where the bearing border and/or masonry stops.
        /// </summary>
        public float EndVerticalTCAdjustment
        {
            get { return _endVerticalTCAdjustment; }
            set { _endVerticalTCAdjustment = value; }


        }

        public override bool IsLegDown
        {
            get { return EndDetailType == VerticalEndDetailTypes.LegDown; }
        }

        public bool UserSetOffsetDistance
        {
            get { return _userSetOffsetDistance; }
            set { _userSetOffsetDistance = value; }
        }

        /// <summary>
        /// Always RoofVerticalEnd, whatever the detail type.
        /// </summary>
        public override CustomDetailCondition DetailConditionType
        {
            get { return CustomDetailCondition.RoofVerticalEnd; }
        }

        public float BoxGutterWidth
        {
            get { return _boxGutterWidth; }
            set { _boxGutterWidth = value; }
        }

        public bool UserSetBoxGutterWidth
        {
            get { return _userSetBoxGutterWidth; }
            set { _userSetBoxGutterWidth = value; }
        }

        public float BoxGutterDepth
        {
            get { return _boxGutterDepth; }
            set { _boxGutterDepth = value; }
        }

        public bool UserSetBoxGutterDepth
        {
            get { return _userSetBoxGutterDepth; }
            set { _userSetBoxGutterDepth = value; }
        }

        public float ParapetHeight
        {
            get { return _parapetHeight; }
            set { _parapetHeight = value; }
        }

        public bool UserSetParapetHeight
        {
            get { return _userSetParapetHeight; }
            set { _userSetParapetHeight = value; }
        }

        public bool RunDiagonalWebThrough
        {
            get { return _runDiagonalWebThrough; }
            set { _runDiagonalWebThrough = value; }
        }

        public bool UserSetRunDiagonalWebThrough
        {
            get { return _userSetRunDiagonalWebThrough; }
            set { _userSetRunDiagonalWebThrough = value; }
        }
        public bool PlaceBoxGutterFillerWeb
        {
            get { return _placeBoxGutterFillerWeb; }
            set { _placeBoxGutterFillerWeb = value; }
        }

        public bool UserSetPlaceBoxGutterFillerWeb
        {
            get { return _userSetPlaceBoxGutterFillerWeb; }
            set { _userSetPlaceBoxGutterFillerWeb = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Blank constructor.
        /// </summary>
        public VerticalEndDetailSettings()
            : base()
        {
            _endDetailType = VerticalEndDetailTypes.OffsetEndVertical;
            _offsetDistance = 0f;
            _offsetFrom = OffsetFromDetailTypes.BevelStart;
            // float.MinValue marks the ledger distance as not yet set, the same marker that
            // OnDeserialized tests for.
            _offsetFromLedgerDistance = float.MinValue;
            _offsetFromLedgerMeasuredFrom = OffsetFromDetailTypes.BevelStart;
            _userSetOffsetDistance = false;
            _endVerticalBCAdjustment = 0f;
            _endVerticalTCAdjustment = 0f;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="src">Existing detail settings to copy.</param>
        public VerticalEndDetailSettings(VerticalEndDetailSettings src)
            : base(src)
        {
            // Copies every field declared in this class, including each UserSet flag, so no option
            // state is lost between src and the copy.
            _endDetailType = src.EndDetailType;
            _offsetDistance = src.OffsetDistance;
            _offsetFrom = src.OffsetFrom;
            _offsetFromLedgerDistance = src.OffsetFromLedgerDistance;
            _offsetFromLedgerMeasuredFrom = src.OffsetFromLedgerMeasuredFrom;
            _userSetOffsetDistance = src.UserSetOffsetDistance;
            _endVerticalBCAdjustment = src.EndVerticalBCAdjustment;
            _endVerticalTCAdjustment = src.EndVerticalTCAdjustment;
            _parapetHeight = src.ParapetHeight;
            _userSetParapetHeight = src._userSetParapetHeight;
            _boxGutterDepth = src.BoxGutterDepth;
            _userSetBoxGutterDepth = src._userSetBoxGutterDepth;
            _boxGutterWidth = src.BoxGutterWidth;
            _userSetBoxGutterWidth = src._userSetBoxGutterWidth;
            _runDiagonalWebThrough = src._runDiagonalWebThrough;
            _userSetRunDiagonalWebThrough = src._userSetRunDiagonalWebThrough;
            _placeBoxGutterFillerWeb = src._placeBoxGutterFillerWeb;
            _userSetPlaceBoxGutterFillerWeb = src._userSetPlaceBoxGutterFillerWeb;
        }
        
        #endregion

        #region Serialization Support
        [OnDeserializing()]
        void OnDeserializing(StreamingContext context)
        {
            // Sets the ledger distance to the float.MinValue marker as deserialization starts;
            // OnDeserialized treats a value still equal to it as absent from the stored data.
            OffsetFromLedgerDistance = float.MinValue;
        }

        [OnDeserialized()]
        void OnDeserialized(StreamingContext context)
        {
            // Example: a stored OffsetDistance of 0.3 from BevelEnd with no ledger value leaves
            // the marker in place, so the ledger distance becomes 0.3 measured from BevelEnd.
            if (OffsetFromLedgerDistance == float.MinValue)
            {
                OffsetFromLedgerDistance = OffsetDistance;
                OffsetFromLedgerMeasuredFrom = OffsetFrom;
            }
        }

        /// <summary>
        /// Reads the stored values through the base class, then fills in entries that the stored
        /// data lacks.
        /// </summary>
        private VerticalEndDetailSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Data without an offsetFrom entry gets BevelEnd, not the BevelStart that the blank
            // constructor uses.
            if (!info.Contains("offsetFrom"))
                OffsetFrom = OffsetFromDetailTypes.BevelEnd;

            // Without an offsetFromLedger entry, the ledger offset copies the end joint offset and
            // its reference point.
            if (!info.Contains("offsetFromLedger"))
            {
                OffsetFromLedgerMeasuredFrom = OffsetFrom;
                OffsetFromLedgerDistance = OffsetDistance;
            }

            // A stored detail type that IsBrowsableByConfigAttribute rejects is replaced by None.
            if (!EndDetailType.IsBrowsableByConfigAttribute())
                EndDetailType = VerticalEndDetailTypes.None;
        }

         /// <summary>
         /// Writes only what the base class writes; this class adds nothing to the stream itself.
         /// </summary>
         public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Returns a new VerticalEndDetailSettings built by the copy constructor.
        /// </summary>
        public override IRoofTrussDetailProperty Copy()
        {
            return new VerticalEndDetailSettings(this);
        }

        #endregion
        
        #region Private Internal Support Functions

        /// <summary>
        /// Helper function for the Equals operator. Derived class should compare to the right type.
        /// </summary>
        /// <param name="other">The other top chord detail settings</param>
        /// <returns>true if the same, false otherwise</returns>
        private protected override bool SameProperties(CustomizableDetailSettings other)
        {
            // A null other, one of a different type, or a difference in the base properties gives
            // false.
            VerticalEndDetailSettings rhs = other as VerticalEndDetailSettings;

            if (rhs != null && base.SameProperties(rhs))
            {
                // Detail types and reference points must match exactly, while offsets and chord
                // adjustments only need to be equal within the distance tolerance of
                // Units.EqualWithinTolerance.
                if (EndDetailType == rhs.EndDetailType
                    && OffsetFrom == rhs.OffsetFrom
                    && Daldaren.Shared.Units.EqualWithinTolerance(OffsetDistance, rhs.OffsetDistance, Units.Type.Distance)
                    && OffsetFromLedgerMeasuredFrom == rhs.OffsetFromLedgerMeasuredFrom
                    && Daldaren.Shared.Units.EqualWithinTolerance(OffsetFromLedgerDistance, rhs.OffsetFromLedgerDistance, Units.Type.Distance)
                    && UserSetOffsetDistance == rhs.UserSetOffsetDistance
                    && Daldaren.Shared.Units.EqualWithinTolerance(EndVerticalBCAdjustment, rhs.EndVerticalBCAdjustment, Units.Type.Distance)
                    && Daldaren.Shared.Units.EqualWithinTolerance(EndVerticalTCAdjustment, rhs.EndVerticalTCAdjustment, Units.Type.Distance))
                {
                    // Each optional value is compared exactly, and only when this object's UserSet
                    // flag for it is true; the flags of rhs are not checked. For example, with
                    // UserSetParapetHeight false here, parapet heights 0.5 and 0.8 still count as
                    // equal, while with it true they differ.
                    if ((!UserSetBoxGutterWidth || BoxGutterWidth == rhs.BoxGutterWidth)
                        && (!UserSetBoxGutterDepth || BoxGutterDepth == rhs.BoxGutterDepth)
                        && (!UserSetParapetHeight || ParapetHeight == rhs.ParapetHeight)
                        && (!UserSetRunDiagonalWebThrough || RunDiagonalWebThrough == rhs.RunDiagonalWebThrough)
                        && (!UserSetPlaceBoxGutterFillerWeb || PlaceBoxGutterFillerWeb == rhs.PlaceBoxGutterFillerWeb))
                    {
                        return true;
                    }
                }

            }
             return false;
        }

        #endregion
    }

    #endregion


}
