/*
 * Holds a truss's input properties and presents them as a composite property-grid object. The
 * constructors copy the incoming TrussInputProperties and create the sub-display objects for auto
 * profile, gable end bracing and parapet attachment. SetCompositeProperties clears
 * CompositeProperties, refills it from those sub-objects in a fixed order, and then applies the
 * read-only rules. Most sub-object setters clear CompositeProperties so stale entries are dropped.
 * The picker properties build a new picker from current state on each read and write the picked
 * CurrentData back. DisplayApplicationType and DisplayAtticType share _applicationType and
 * _isUninhabitable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;

using Daldaren.DisplayPropertiesExtension;
using Daldaren.EntityManager;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.Shared;
using Daldaren.Utilities;

using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Interfaces;
using LormeNix.Engineering;
using LormeNix.Engineering.BuildingCode;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Utility;
using LormeNix.Geometry.Math;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.RakingTopChordData;
using LormeNix.Settings;
using Daldaren.SecureLicense;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    ///  Represents a collection of display properties for truss
    /// </summary>
    public partial class DisplayTrussProperties : CompositeDisplayProperties, IJobSettings, IHipInfillOverframe, ILibrarySettingsAccessorConsumer, IFavoritable, IDisplayRakingTopChordData
    {
        #region ctor

        public DisplayTrussProperties()
        {
            // The default constructor starts from a fresh material instance and always creates an
            // empty parapet display object; buildingCode stays null.
            this.properties = new TrussInputProperties(TrussTypeMaterialProperties.NewInstance());

            autoProfileProperties = new DisplayTrussAutoProfileProperties();
            gableEndBracingDisplayProperties = new DisplayGableEndBracingProperties();
            _displayParapetAttachmentInputProperties = new DisplayParapetAttachmentInputProperties();
        }

        /// <summary>
        /// This chains to the five-argument constructor, which does not store outrigger lists, so
        /// both lists are assigned here after the chained call returns.
        /// </summary>
        public DisplayTrussProperties(TrussInputProperties p, List<IOutriggerLocation> locationsLeft, List<IOutriggerLocation> locationsRight) :
            this(p, null, null, locationsLeft, locationsRight)
        {
            this.rightRakingTopChordOutriggersLocations = locationsRight;
            this.leftRakingTopChordOutriggersLocations = locationsLeft;
        }

        /// <summary>
        /// The three-argument this(...) call resolves to the outrigger-list constructor. That
        /// constructor then chains to the five-argument one with no auto profile and no building
        /// code, and it stores null for both outrigger lists.
        /// </summary>
        public DisplayTrussProperties(TrussProperties p) :
            this(new TrussInputProperties(p), null, null)
        {
        }

        /// <summary>
        /// Like the TrussProperties overload, this reaches the five-argument constructor through
        /// the outrigger-list constructor with both lists null; the five-argument constructor then
        /// copies p again.
        /// </summary>
        public DisplayTrussProperties(TrussInputProperties p) :
            this(p, null, null)
        {
        }

        /// <summary>
        /// Only a building code is added here; auto profile props and outrigger lists are null, so
        /// a default auto profile object is created.
        /// </summary>
        public DisplayTrussProperties(TrussInputProperties p, IBuildingCode buildingCode) :
            this(p, null, buildingCode, null, null)
        {
        }

        public DisplayTrussProperties(TrussProperties p, IBuildingCode buildingCode, string webPattern, List<Image> imageList, List<string> webPatternList) :
            this(new TrussInputProperties(p), null, buildingCode, null, null)
        {
            // This runs after the chained constructor has copied p, so the infill copy and the web
            // pattern values below overwrite whatever that copy holds. Infill is replaced only
            // when the source has some.
            if (p.TrussInfillProperties != null)
                this.Properties.TrussInfillProperties = new InfillProperties(p.TrussInfillProperties);
            // These assignments go through the Properties getter rather than the properties field.
            this.Properties.WebPattern = webPattern;
            this.Properties.WebPatternImageList = imageList;
            this.Properties.WebPatternList = webPatternList;
        }

        public DisplayTrussProperties(TrussInputProperties p, TrussAutoProfileProperties autoProps, IBuildingCode buildingCode, List<IOutriggerLocation> locationsLeft, List<IOutriggerLocation> locationsRight)
        {
            // The instance edits a copy of p, so later changes such as the stacked-chord reset
            // below never touch the caller's object.
            this.properties = new TrussInputProperties(p);
            // The test reads the caller's p but writes the copy. The null checks on both chord
            // materials come before SelectedMaterialIsFlat is read. Stacked top chords are cleared
            // only when both the top and the bottom chord are flat.
            if (p.TopChordMaterial != null && p.BottomChordMaterial != null && p.TopChordMaterial.SelectedMaterialIsFlat && p.BottomChordMaterial.SelectedMaterialIsFlat)
            {
                this.properties.LeftStackedTopChord = TrussStackedChord.StackedNone;
                this.properties.RightStackedTopChord = TrussStackedChord.StackedNone;
            }
            this.buildingCode = buildingCode;

            // If no auto profile input is given, an empty default display object is used, so
            // AutoProfileProps is non-null after this constructor.
            autoProfileProperties = (autoProps != null) ? new DisplayTrussAutoProfileProperties(autoProps) :
                new DisplayTrussAutoProfileProperties();
            gableEndBracingDisplayProperties = new DisplayGableEndBracingProperties(p.GableEndBracingProps);
            // Unlike the default constructor, this one leaves the parapet display object null when
            // the input carries no parapet attachment properties. SetCompositeProperties checks
            // for that null before it uses the object.
            _displayParapetAttachmentInputProperties = (p.ParapetAttachmentProperties == null) ? null : new DisplayParapetAttachmentInputProperties(p.ParapetAttachmentProperties);
        }

        /// <summary>
        /// This copy constructor works on a null source as well: every field keeps its default,
        /// including properties.
        /// </summary>
        public DisplayTrussProperties(DisplayTrussProperties dispProps)
        {
            if (dispProps != null)
            {
                this.California = dispProps.California;
                this.FlatTruss = dispProps.FlatTruss;
                this.QuickTruss = dispProps.QuickTruss;
                this.TailBearingTruss = dispProps.TailBearingTruss;
                this.RTCExt = dispProps.RTCExt;
                this.RBCExt = dispProps.RBCExt;
                this.LTCExt = dispProps.LTCExt;
                this.LBCExt = dispProps.LBCExt;
                this.IsTrimmed = dispProps.IsTrimmed;
                this.InputOnly = dispProps.InputOnly;
                this.ReadOnlyGrid = dispProps.ReadOnlyGrid;
                this.ReadOnlyTrussTypes = dispProps.ReadOnlyTrussTypes;
                this.ReadOnlyGirder = dispProps.ReadOnlyGirder;
                this.ReadOnlyGable = dispProps.ReadOnlyGable;
                this.ReadOnlyWebbingPattern = dispProps.ReadOnlyWebbingPattern;
                // The truss input, auto profile, set-for-design, gable bracing and parapet objects
                // are rebuilt as new instances. The piggyback material objects and the building
                // code below are assigned by reference and shared with dispProps.
                this.properties = new TrussInputProperties(dispProps.Properties);
                this.autoProfileProperties = new DisplayTrussAutoProfileProperties(dispProps.autoProfileProperties);
                // Set-for-design is copied only when the source has one; otherwise it stays null
                // and SetCompositeProperties skips it.
                this.setForDesignProperties = (dispProps.setForDesignProperties != null) ? new DisplaySetForDesignProperties(dispProps.setForDesignProperties) : null;
                this.displayPiggyCapMaterialProps = dispProps.displayPiggyCapMaterialProps;
                this.displayPiggyBaseMaterialProps = dispProps.displayPiggyBaseMaterialProps;
                this.rafterCommandInputType = dispProps.rafterCommandInputType;
                this.valleyRafterCommandInputType = dispProps.valleyRafterCommandInputType;
                gableEndBracingDisplayProperties = new DisplayGableEndBracingProperties(dispProps.gableEndBracingDisplayProperties);
                // The parapet copy is built from the source wrapper's ContainedProperties, not
                // from the wrapper itself.
                _displayParapetAttachmentInputProperties = (dispProps._displayParapetAttachmentInputProperties != null) ? new DisplayParapetAttachmentInputProperties(dispProps._displayParapetAttachmentInputProperties.ContainedProperties) : null;
                this.buildingCode = dispProps.buildingCode;
                this.IsHipTrussOrRafterAtHipline = dispProps.IsHipTrussOrRafterAtHipline;
            }
        }

        #endregion

        #region privates

        /// <summary>
        /// Fills the composite property collection
        /// </summary> 
        private void SetCompositeProperties()
        {
            // Clearing first makes repeated calls rebuild the list instead of appending
            // duplicates. The order of the Add calls below is the order of entries in
            // CompositeProperties.
            CompositeProperties.Clear();
            // The parapet entry can only appear in the ProplineWindows configuration, and only in
            // input-only mode or under a system trace, for a parapet attachment truss that has a
            // parapet display object.
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.ProplineWindows))
            {
                if (inputOnly || SecurityChecker.IsSystemTrace)
                {
                    if (_displayParapetAttachmentInputProperties != null && IsParapetAttachment)
                    {
                        // Removing the handler before adding it keeps exactly one
                        // ParapetPropertiesChanged subscription from this object, however many
                        // times the list is rebuilt.
                        _displayParapetAttachmentInputProperties.PropertyValueChanged -= ParapetPropertiesChanged;
                        _displayParapetAttachmentInputProperties.PropertyValueChanged += ParapetPropertiesChanged;
                        // The parapet object's InputOnly is synced with this object's InputOnly on
                        // each rebuild.
                        _displayParapetAttachmentInputProperties.InputOnly = this.InputOnly;
                        CompositeProperties.Add(_displayParapetAttachmentInputProperties);
                    }
                }
            }

            // The auto profile entry is included only for quick trusses, and it first takes this
            // object's ReadOnlyGrid value.
            if (QuickTruss)
            {
                AutoProfileProps.ReadOnlyGrid = ReadOnlyGrid;
                CompositeProperties.Add(AutoProfileProps);
            }

            if (GableEndBracingDisplayProperties != null)
            {
                // The gable status is copied from the truss input each time the gable bracing
                // entry is added, so that entry reflects the current GableStatus.
                GableEndBracingDisplayProperties.GableStatus = properties.GableStatus;
                CompositeProperties.Add(GableEndBracingDisplayProperties);
            }

            // Engineering display properties are left out for parapet attachment trusses even when
            // they are set.
            if (EngineeringDisplayProperties != null && !IsParapetAttachment )
            {
                CompositeProperties.Add(EngineeringDisplayProperties);
            }

            if (SetForDesignProperties != null)
            {
                CompositeProperties.Add(SetForDesignProperties);
            }

            if (DisplayLinkedTrussProperties != null)
            {
                CompositeProperties.Add(DisplayLinkedTrussProperties);
            }

            if (DisplayQuantityProperties != null)
            {
                CompositeProperties.Add(DisplayQuantityProperties);
            }

            // ReadOnlyGrid takes precedence: every entry becomes read-only and the unlink rule
            // below is not evaluated. Each entry is cast to DisplayPropertiesBase, so an entry of
            // another type throws InvalidCastException.
            if (ReadOnlyGrid)
            {
                foreach (var prop in CompositeProperties)
                {
                    ((DisplayPropertiesBase)prop).ReadOnly = true;
                }
            }
            else if (DisplayLinkedTrussProperties != null && DisplayLinkedTrussProperties.UnlinkTruss)
            {
                // While unlinking, only the linked-truss entry stays editable, plus any analysis
                // material selection entry when the truss is not a library truss. Every other
                // entry, such as gable bracing, is made read-only.
                foreach (DisplayPropertiesBase prop in CompositeProperties)
                {
                    // The type is written in full because the property
                    // DisplayLinkedTrussProperties has the same name as its type.
                    if (prop is Daldaren.EntityManager.DisplayLinkedTrussProperties
                        || (!DisplayLinkedTrussProperties.IsLibraryTruss && prop is DynamicDisplayProperty<DisplayAnalysisMaterialSelection>))
                    {
                        prop.ReadOnly = false;
                    }
                    else
                    {
                        prop.ReadOnly = true;
                    }
                }
            }
        }
        #endregion

        #region display properties

        [Browsable(false)]
        public TrussInputProperties Properties
        {
            get
            {
                // This returns null when the base properties are not a TrussInputProperties, and
                // the members that read Properties then throw NullReferenceException.
                return this.GetBaseProperties() as TrussInputProperties;
            }
        }

        [Browsable(false)]
        public DisplayTrussAutoProfileProperties AutoProfileProps
        {
            get
            {
                return autoProfileProperties;
            }
            set
            {
                // Replacing a sub-object clears CompositeProperties so the old instance is not
                // kept in the list; the new one appears after the next SetCompositeProperties.
                autoProfileProperties = value;
                this.CompositeProperties.Clear();
            }
        }

        [Browsable(false)]
        public DisplaySetForDesignProperties SetForDesignProperties
        {
            get
            {
                return setForDesignProperties;
            }
            set
            {
                setForDesignProperties = value;
                this.CompositeProperties.Clear();
            }
        }

        [Browsable(false)]
        public IDisplayProperties EngineeringDisplayProperties
        {
            get
            {
                return engineeringDisplayProperties;
            }
            set
            {
                engineeringDisplayProperties = value;
                this.CompositeProperties.Clear();
            }
        }

        [Browsable(false)]
        public DisplayGableEndBracingProperties GableEndBracingDisplayProperties
        {
            get
            {
                return gableEndBracingDisplayProperties;
            }
            set
            {
                gableEndBracingDisplayProperties = value;
                this.CompositeProperties.Clear();
            }
        }

        [Browsable(false)]
        public DisplayParapetAttachmentInputProperties ParapetAttachmentInputDisplayProperties
        {
            get
            {
                return _displayParapetAttachmentInputProperties;
            }
            set
            {
                _displayParapetAttachmentInputProperties = value;
                this.CompositeProperties.Clear();
            }
        }

        [Browsable(false)]
        public bool IsTrimmed
        {
            get
            {
                return isTrimmed;
            }
            set
            {
                isTrimmed = value;
            }
        }

        [Browsable(false)]
        public bool IsHipTrussOrRafterAtHipline
        {
            get
            {
                return _isHipTrussOrRafterAtHipline;
            }
            set
            {
                _isHipTrussOrRafterAtHipline = value;
            }
        }

        [Browsable(false)]
        public TrussTypeMaterialProperties DisplayTrussMemberMaterialProperties
        {
            get
            {
                // The getter and setter pass straight through to the wrapped truss input, so they
                // need Properties to be non-null.
                return Properties.TrussMemberMaterialProperties;
            }
            set
            {
                Properties.TrussMemberMaterialProperties = value;
            }
        }

        [Browsable(false)]
        public IBuildingCode BuildingCode
        {
            get
            {
                return buildingCode;
            }
            set
            {
                buildingCode = value;
            }
        }

        [Browsable(false)]
        public bool BrowsableFixHeelHeight
        {
            get
            {
                return browsableFixHeelHeight;
            }
            set
            {
                browsableFixHeelHeight = value;
            }
        }

        [Browsable(false)]
        public bool BrowsableLeftRippedTail
        {
            get
            {
                // Both this flag and BrowsableTCExt must be true. For example, a stored true with
                // BrowsableTCExt false reads as false; the setter stores only this property's own
                // flag.
                return BrowsableTCExt && browsableLeftRippedTail;
            }
            set
            {
                browsableLeftRippedTail = value;
            }
        }

        [Browsable(false)]
        public bool BrowsableRightRippedTail
        {
            get
            {
                return BrowsableTCExt && browsableRightRippedTail;
            }
            set
            {
                browsableRightRippedTail = value;
            }
        }

        [Browsable(false)]
        public bool BrowsableLeftDepthToMatch
        {
            get
            {
                // Depth to match is shown only when the left ripped tail is browsable and the
                // truss actually has a left ripped tail.
                return BrowsableLeftRippedTail && this.properties.IsLeftRippedTail;
            }
        }

        [Browsable(false)]
        public bool BrowsableRightDepthToMatch
        {
            get
            {
                // The right-side counterpart of BrowsableLeftDepthToMatch, with the same two
                // conditions.
                return BrowsableRightRippedTail && this.properties.IsRightRippedTail;
            }
        }

        [Browsable(false)]
        public float LeftHeelHeight
        {
            get
            {
                return leftHeelHeight;
            }
            set
            {
                leftHeelHeight = value;
            }
        }

        [Browsable(false)]
        public float RightHeelHeight
        {
            get
            {
                return rightHeelHeight;
            }
            set
            {
                rightHeelHeight = value;
            }
        }

        [Browsable(false)]
        public bool AllowRafterToBeGrounded
        {
            get
            {
                return _allowRafterToBeGrounded;
            }
            set
            {
                _allowRafterToBeGrounded = value;
            }
        }

        [Browsable(false)]
        public bool HalfProfileClassApplicable
        {
            get
            {
                return _halfProfileClassApplicable;
            }
            set
            {
                _halfProfileClassApplicable = value;
            }
        }

        [Browsable(false)]
        public DisplayLinkedTrussProperties DisplayLinkedTrussProperties
        {
            get
            {
                return displayLinkedTrussProperties;
            }
            // Unlike the sub-object setters above, this setter leaves CompositeProperties
            // unchanged, so the new value reaches the list on the next SetCompositeProperties
            // call.
            set
            {
                displayLinkedTrussProperties = value;
            }
        }

        [Browsable(false)]
        public IDisplayProperties DisplayQuantityProperties
        {
            get
            {
                return _displayQuantityProperties;
            }
            // Like DisplayLinkedTrussProperties, this setter does not clear CompositeProperties.
            set
            {
                _displayQuantityProperties = value;
            }
        }

        [SortHint(10)]
        [LicensedReadOnlyProperty(LicenseCategory.TrussPreferenceContext)]
        [DynamicReadOnly("ReadOnlyTrussTypes")]
        [DynamicBrowsable("EditOnlyNonSchemable")]
        [LocDisplayName((int)Strings.ID.Truss_EntityType_DisplayName)]
        [LocDescription((int)Strings.ID.Truss_EntityType_Description)]
        [CategorySortHint((int)Strings.ID.Truss_Displayed_Properties, 10)]
        public StringPicker DisplayEntityType
        {
            get
            {
                // Each read builds a new picker from the roof entity types, with the type name as
                // text and its ID as data, so any change to the picker itself is lost unless it is
                // assigned back.
                StringPicker stringPicker = new StringPicker();
                foreach (EntityType entityType in EntityTypingUtility.RoofEntityTypes)
                {
                    stringPicker.Contents.Add(new StringPickerNode(entityType.Name, entityType.ID));
                }

                // If DynamicEntityTypeName matches no entry, nothing is selected and CurrentIndex
                // is expected to be negative, which the check below guards against.
                stringPicker.SelectString(this.Properties.DynamicEntityTypeName);

                // Under a system trace, a truss type the user has changed is marked by appending
                // "*" to the selected entry's text.
                if (SecurityChecker.IsSystemTrace && Properties.IsTrussTypeUserModified && stringPicker.CurrentIndex >= 0)
                {
                    stringPicker.Contents[stringPicker.CurrentIndex].str += "*";
                }

                return stringPicker;
            }
            set
            {
                // CurrentData holds the entity type ID stored when the picker was built, so it is
                // unboxed as a Guid.
                Guid newID = (Guid)value.CurrentData;

                // Re-selecting the current type does nothing, so IsTrussTypeUserModified is set
                // only for a real change. SelectedTrussType is refreshed from
                // DynamicEntityTypeName after the new ID has been stored.
                if (Properties.EntityTypeID != newID)
                {
                    Properties.EntityTypeID = newID;
                    this.Properties.IsTrussTypeUserModified = true;
                    this.SelectedTrussType = Properties.DynamicEntityTypeName;
                }
            }
        }

        [SortHint(11)]
        [LicensedReadOnlyProperty(LicenseCategory.TrussPreferenceContext)]
        [DynamicReadOnly("ReadOnlyIsLocked")]
        [DynamicBrowsable("BrowsableTrussShape")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [LocDisplayName((int)Strings.ID.Truss_DisplayFamily_DisplayName)]
        [LocDescription((int)Strings.ID.Truss_DisplayFamily_Description)]
        [CategorySortHint((int)Strings.ID.Truss_Displayed_Properties, 10)]
        public EnumPicker DisplayFamily
        {
            get
            {
                EnumPicker picker = new EnumPicker(Properties.ShapeStatus);

                // The loop runs backwards so RemoveAt does not shift entries that have not been
                // visited yet.
                for (int i = picker.Contents.Count - 1; i >= 0; --i)
                {
                    ShapeClass shapeClass = (ShapeClass)picker.Contents[i].data;
                    // Hanging beams and ceiling joists may only switch between those two shapes.
                    // Every other truss loses both of them, and also ValleyRafter outside North
                    // America. For example, a common truss outside North America sees neither
                    // CeilingJoist, HangingBeam nor ValleyRafter.
                    if (this.IsHangingBeam || this.IsCeilingJoist)
                    {
                        if (shapeClass != ShapeClass.CeilingJoist && shapeClass != ShapeClass.HangingBeam)
                        {
                            picker.RemoveAt(i);
                            continue;
                        }
                    }
                    else
                    {
                        if (shapeClass == ShapeClass.CeilingJoist || shapeClass == ShapeClass.HangingBeam)
                        {
                            picker.RemoveAt(i);
                            continue;
                        }
                        else
                        {
                            if (shapeClass == ShapeClass.ValleyRafter && !IsNorthAmerica)
                            {
                                picker.RemoveAt(i);
                            }
                        }
                    }
                }

                // In the BCA configuration, a shape the user has changed is marked with "*" on the
                // selected entry.
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BCA) && Properties.IsShapeStatusUserModified && picker.CurrentIndex >= 0)
                {
                    picker.Contents[picker.CurrentIndex].str += "*";
                }

                return picker;
            }
            set
            {
                // Any assignment, even of the current shape, marks the shape as user-modified.
                this.Properties.ShapeStatus = (ShapeClass)(value as StringPicker).CurrentData;
                this.Properties.IsShapeStatusUserModified = true;
            }
        }

        [SortHint(12)]
        [DynamicReadOnly("ReadOnlyIsLocked")]
        [DynamicBrowsable("BrowsableTrussTypeProperty")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [LocDisplayName((int)Strings.ID.Truss_Type_DisplayName)]
        [LocDescription((int)Strings.ID.Truss_Type_Description)]
        [CategorySortHint((int)Strings.ID.Truss_Displayed_Properties, 10)]
        public StringPicker DisplayTrussType
        {
            get
            {
                // The picker is built from the list supplied through AllTrussTypes with
                // selectedTrussType selected; picking an entry only stores its string.
                return new StringPicker(allTrussTypes, selectedTrussType);
            }
            set
            {
                this.selectedTrussType = (string)value.CurrentData;
            }
        }

        [Browsable(false)]
        public string SelectedTrussType
        {
            get
            {
                return selectedTrussType;
            }
            set
            {
                selectedTrussType = value;
            }
        }

        [Browsable(false)]
        public List<string> AllTrussTypes
        {
            set
            {
                this.allTrussTypes = value;
            }
        }

        [Browsable(false)]
        public bool IsModeledTruss
        {
            get
            {
                return _isModeledTruss;
            }
        }

        [SortHint(13)]
        [LocDisplayName((int)Strings.ID.Truss_ApplicationType_DisplayName)]
        [LocDescription((int)Strings.ID.Truss_ApplicationType_Descriptor)]
        [CategorySortHint((int)Strings.ID.Truss_Advanced_Analysis_Props, 10)]
        [RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [DynamicBrowsable("!DoingShapeInput")]
        [DynamicReadOnly("IsModeledTruss")]
        public EnumPicker DisplayApplicationType
        {
            get
            {
                // Attic is not offered here, so an attic truss is shown as Roof; attic loading is
                // chosen through DisplayAtticType.
                TrussApplicationType appTypeToDisplay = _applicationType;
                if (_applicationType == TrussApplicationType.Attic)
                {
                    appTypeToDisplay = TrussApplicationType.Roof;
                }

                return new EnumPicker(appTypeToDisplay, new Enum[]
                {
                    TrussApplicationType.Roof,
                    TrussApplicationType.StressedSkin
                });
            }
            set
            {
                // StressedSkin is always applied. Roof is applied only when the truss is not
                // already Attic, so re-picking Roof keeps an attic setting. For example, Attic
                // with Roof picked stays Attic, while StressedSkin with Roof picked becomes Roof.
                TrussApplicationType selApplicationType = (TrussApplicationType)(value as StringPicker).CurrentData;

                if (selApplicationType == TrussApplicationType.StressedSkin)
                {
                    _applicationType = TrussApplicationType.StressedSkin;
                }
                else
                {
                    if (selApplicationType == TrussApplicationType.Roof && _applicationType != TrussApplicationType.Attic)
                    {
                        _applicationType = TrussApplicationType.Roof;
                    }
                }
            }
        }

        [Browsable(false)]
        public TrussApplicationType ApplicationType
        {
            get
            {
                return _applicationType;
            }
            set
            {
                _applicationType = value;
            }
        }

        [Browsable(false)]
        public bool DoingShapeInput
        {
            get
            {
                // Outside the PlanViewOnlyPro configuration this always reports true, which hides
                // DisplayApplicationType; the stored flag matters only in PlanViewOnlyPro.
                if (!ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.PlanViewOnlyPro))
                { return true; }

                return _doingShapeInput;
            }
            set
            {
                _doingShapeInput = value;
            }
        }

        [Browsable(false)]
        public bool IsAtticAvailable
        {
            get
            {
                // Attic loading can be edited only when the displayed application type is Roof,
                // shape input is off and the configuration is PlanViewOnlyPro. An Attic truss is
                // displayed as Roof, so it keeps the attic picker and can be switched back. Each
                // read builds two new pickers.
                return (((StringPicker)this.DisplayApplicationType).CurrentIndex == (DisplayApplicationType.IndexOf(TrussApplicationType.Roof))
                    && !DoingShapeInput && Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.PlanViewOnlyPro));
            }
        }

        [SortHint(14)]
        [LocDisplayName((int)Strings.ID.Truss_AtticLoadingType_DisplayName)]
        [LocDescription((int)Strings.ID.Truss_AtticLoadingType_Descriptor)]
        [CategorySortHint((int)Strings.ID.Truss_Advanced_Analysis_Props, 10)]
        [DynamicBrowsable("IsAtticAvailable")]
        [DynamicReadOnly("IsModeledTruss")]
        public EnumPicker DisplayAtticType
        {
            get
            {
                // None is shown unless the application type is Attic; _isUninhabitable then
                // selects Nonhabitable or Habitable.
                AtticLoadingType atticToDisplay = AtticLoadingType.None;

                if (_applicationType == TrussApplicationType.Attic)
                {
                    if (_isUninhabitable)
                    {
                        atticToDisplay = AtticLoadingType.Nonhabitable;
                    }
                    else
                    {
                        atticToDisplay = AtticLoadingType.Habitable;
                    }
                }

                return new EnumPicker(atticToDisplay);
            }
            set
            {
                AtticLoadingType selAtticLoadingType = (AtticLoadingType)(value as StringPicker).CurrentData;
                // Picking None turns an attic back into Roof and leaves any other application type
                // unchanged, for example StressedSkin. Picking either attic choice forces Attic
                // and sets the habitability flag.
                if (selAtticLoadingType == AtticLoadingType.None)
                {
                    if (_applicationType == TrussApplicationType.Attic)
                    {
                        _applicationType = TrussApplicationType.Roof;
                    }
                }
                else if (selAtticLoadingType == AtticLoadingType.Habitable)
                {
                    _applicationType = TrussApplicationType.Attic;
                    _isUninhabitable = false;
                }
                else if (selAtticLoadingType == AtticLoadingType.Nonhabitable)
                {
                    _applicationType = TrussApplicationType.Attic;
                    _isUninhabitable = true;
                }
            }
        }

        [Browsable(false)]
        public bool IsUninhabitable
        {
            get
            {
                return _isUninhabitable;
            }
            set
            {
                _isUninhabitable = value;
            }
        }
        #endregion

        /// <summary>
        /// Backing fields for flags and extension lengths that are exposed outside this part of the
        /// class and copied by the copy constructor.
        /// </summary>
        private bool bReadOnlyGrid;
        private bool readOnlyTrussTypes = false;
        private bool readOnlyGirder = false;
        private bool readOnlyGable = false;
        private bool inputOnly = false;
        private bool readOnlyWebbingPattern = false;
        private bool bFlatTruss;
        private bool bCalifornia;
        private bool bTailBearingTruss;
        private bool bQuickTruss;
        private float fLTCExt;
        private float fLBCExt;
        private float fRTCExt;
        private float fRBCExt;

        /// <summary>
        /// These NonSerialized fields are skipped by serializers that honor that attribute. The
        /// picker list and its selection are filled through AllTrussTypes, SelectedTrussType and
        /// DisplayEntityType.
        /// </summary>
        [NonSerialized]
        private string selectedTrussType = string.Empty;
        [NonSerialized]
        private List<string> allTrussTypes = new List<string>();
        private bool _jobSupportsSpecialWindParameters = true;

        private bool isTrimmed = false;
        private bool _isHipTrussOrRafterAtHipline = false;
        /// <summary>
        /// This is the truss input copy made by the constructors. The Properties getter reads
        /// through GetBaseProperties rather than this field.
        /// </summary>
        private TrussInputProperties properties;
        private DisplayTrussAutoProfileProperties autoProfileProperties;
        private DisplaySetForDesignProperties setForDesignProperties;
        private TrussTypeMaterialProperties displayPiggyCapMaterialProps;
        private TrussTypeMaterialProperties displayPiggyBaseMaterialProps;


        private IBuildingCode buildingCode;

        private IDisplayProperties engineeringDisplayProperties;

        private DisplayGableEndBracingProperties gableEndBracingDisplayProperties;
        private DisplayParapetAttachmentInputProperties _displayParapetAttachmentInputProperties;
        /// <summary>
        /// These fields are filled only by the outrigger-list constructor, and the copy constructor
        /// does not carry them over.
        /// </summary>
        [NonSerialized]
        private List<IOutriggerLocation> rightRakingTopChordOutriggersLocations;
        [NonSerialized]
        private List<IOutriggerLocation> leftRakingTopChordOutriggersLocations;
        private bool browsableFixHeelHeight;
        private bool browsableLeftRippedTail = false;
        private bool browsableRightRippedTail = false;
        private float leftHeelHeight;
        private float rightHeelHeight;
        bool _allowRafterToBeGrounded;
        bool _halfProfileClassApplicable;
        private DisplayLinkedTrussProperties displayLinkedTrussProperties;
        private IDisplayProperties _displayQuantityProperties;
        /// <summary>
        /// This value is shared by ApplicationType, DisplayApplicationType and DisplayAtticType.
        /// Attic together with _isUninhabitable encodes the attic loading choice.
        /// </summary>
        private TrussApplicationType _applicationType;
        private bool _isModeledTruss;
        private bool _doingShapeInput;
        /// <summary>
        /// This flag is read only when _applicationType is Attic, and only the attic picker and
        /// IsUninhabitable change it.
        /// </summary>
        private bool _isUninhabitable = false;

        private RafterCommandInputTypes rafterCommandInputType;
        private ValleyRafterCommandInputTypes valleyRafterCommandInputType;
        private string engineeringNote;
        private string shopNote;
        private bool trussCanHaveTMOD;
        private bool trussCanChangeShape;
        private bool isValley;
        private bool isPiggyback;
        private bool _isEligibleForDesignByOthers;

        ILibrarySettingsAccessor librarySettingsAccessor;
    }
}
