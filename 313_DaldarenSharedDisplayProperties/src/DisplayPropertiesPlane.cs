/*
 * Presents a plane's PropertiesPlane record in a property grid. Most Display* properties read or
 * write one field of that record. The many Browsable*, ReadOnly* and HasVOIndex* flags, named by
 * string in the attributes, decide which rows appear or are locked; they depend on roof or ceiling
 * type, slave status, edit mode, outline input and the pitch and heel offset methods. The
 * constructors create or copy the record and then call SetupCompositeProperties. That method
 * builds child display objects for fascia, materials, products and truss details, and their change
 * events write back into the record and are raised again as this object's PropertyValueChanged.
 * GetBaseProperties pulls the detail children's values back into the record before returning it.
 */
namespace Daldaren.Shared.DisplayProperties
{
    using LormeNix.DisplayProperties;
    using Daldaren.EntityManager;
    using Daldaren.ErrorReporting;
    using Daldaren.Interfaces;
    using Daldaren.Interfaces.Loading;
    using Daldaren.Interfaces.Loading.BuildingCodeQuery;
    using Daldaren.Interfaces.Loading.Codes;
    using Daldaren.Interfaces.Properties;
    using Daldaren.LocalizedStrings;
    using Daldaren.Security;
    using Daldaren.ServiceInterfaces;
    using Daldaren.ServiceInterfaces.Alerts;
    using Daldaren.ServiceManager;
    using static Daldaren.Shared.CommandStep;
    using Daldaren.Shared.DisplayProperties;
    using Daldaren.Shared.SchemesTemplates;
    using Daldaren.Utilities;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;

    /// <summary>
    /// DisplayPitch is named as the default property. The class is Serializable, so its fields not
    /// marked NonSerialized, such as autosolvePlanes, pitchMthd and properties, are included when
    /// it is binary-serialized.
    /// </summary>
    [DefaultPropertyAttribute("DisplayPitch")]
    [Serializable()]
    public class DisplayPropertiesPlane : LormeNix.DisplayProperties.CompositeDisplayProperties, LormeNix.Settings.ILibrarySettingsAccessorConsumer, IDisplaySavablePropertiesTemplate, IPropertiesUsedInSchemedCommands, LormeNix.Settings.IJobApplicationStyleDisplayConsumer
    {
        

        
        /// <summary>
        /// Used only by DisplayType, which casts Properties.Type to this enum, so the numeric
        /// values of Roof and Ceiling must line up with the matching PlaneType values for the right
        /// label to appear.
        /// </summary>
        public enum DisplayPlaneType
        {
            Roof,
            Ceiling
        }
        /// <summary>
        /// Single-member enum that DisplayType shows in place of the real plane type whenever
        /// Properties.IsSlave is true.
        /// </summary>
        public enum DisplaySlavePlaneType
        {
            [LocDisplayName(Strings.ID.ptSLAVE)]
            Slave
        }
        
        /// <summary>
        /// Choice held in pitchMthd, defaulting to UPNONE. UPOFFSET and UPOVERHANG switch the grid
        /// to the offset-based rows (see BrowsableOffsetPitchMthd) and lock the offset (see
        /// ReadOnlyOffset). Ceilings are never offered UPOVERHANG (see DisplayPitchMthd).
        /// </summary>
        public enum UnknownPitchMthd
        {
            [LocDisplayName(Strings.ID.ptNONE)]
            UPNONE,
            [LocDisplayName(Strings.ID.ptUPOFFSET)]
            UPOFFSET,
            [LocDisplayName(Strings.ID.ptSPECIFIED)]
            UPSPECIFIED,
            [LocDisplayName(Strings.ID.ptUPOVERHANG)]
            UPOVERHANG
        }

        // Added for loading plane category
        #region Categories

        [Browsable(false)]
        public virtual LocalizedStrings.Strings.ID PlaneDetailsCategory => LocalizedStrings.Strings.ID.ptPLANEDETAILSCAT;

        /// <summary>
        /// Category sort keys. Each constant is paired with a category string, either in a
        /// CategorySortHint attribute on a row or through one of the *CategoryHint properties that
        /// dynamic attributes name.
        /// </summary>
        private const ushort CATEGORY_PLANEDETAILS = 1;

        /// <summary>
        /// Virtual, so a derived class can return a different key for the plane details category.
        /// DisplayPitch and DisplayPitchMthd pick it up through DynamicCategorySortHint, while
        /// other rows in that category use the constant directly.
        /// </summary>
        [Browsable(false)]
        public virtual ushort PlaneDetailsCategoryHint => CATEGORY_PLANEDETAILS;

        [Browsable(false)]
        public LocalizedStrings.Strings.ID SoffitCategory => LocalizedStrings.Strings.ID.ptOVERHANGCAT;

        /// <summary>
        /// Key used only with the override category for the two user wind load rows.
        /// </summary>
        private const ushort CATEGORY_USERWINDLOADING = 2;

        private const ushort CATEGORY_OFFSET = 3;

        private const ushort CATEGORY_SOFFIT = 4;

        [Browsable(false)]
        public ushort SoffitCategoryHint => CATEGORY_SOFFIT;

        private const ushort CATEGORY_TRUSSDETAILS = 5;

        /// <summary>
        /// Shared by the structural roof rows and the workline association row, even though they
        /// sit under different category strings.
        /// </summary>
        private const ushort CATEGORY_AUTOASSOCIATE = 6;

        private const ushort CATEGORY_PLANETAG = 7;

        private const ushort CATEGORY_FASCIA = 8;
        /// <summary>
        /// SetupCompositeProperties reads this and FaciaCategoryHint to place the auto fascia
        /// child, so overriding either moves that whole child group.
        /// </summary>
        [Browsable(false)]
        public virtual LocalizedStrings.Strings.ID FasciaCategory => LocalizedStrings.Strings.ID.ptAUTOFASCIACAT;

        [Browsable(false)]
        public virtual ushort FaciaCategoryHint => CATEGORY_FASCIA;

        private const ushort CATEGORY_STRUCT_FASCIA = 9;
        /// <summary>
        /// Read by SetupCompositeProperties to place the structural fascia child, in the same way
        /// as the fascia category.
        /// </summary>
        [Browsable(false)]
        public virtual LocalizedStrings.Strings.ID StructuralFasciaCategory => LocalizedStrings.Strings.ID.ptAUTOSTRUCTFASCIACAT;

        [Browsable(false)]
        public virtual ushort StructuralFasciaCategoryHint => CATEGORY_STRUCT_FASCIA;

        private const ushort CATEGORY_MATERIALS = 10;

        /// <summary>
        /// The material child takes this category and its hint. The additional products child takes
        /// the same hint as an int, so both groups share one sort key.
        /// </summary>
        [Browsable(false)]
        public virtual LocalizedStrings.Strings.ID MaterialCategory => LocalizedStrings.Strings.ID.ptMATERIALSCATEGORY;

        [Browsable(false)]
        public virtual ushort MaterialCategoryHint => CATEGORY_MATERIALS;

        /// <summary>
        /// Key shared by the TModFileLocation row and the five TModVrbl rows.
        /// </summary>
        private const ushort CATEGORY_TMOD = 11;

        /// <summary>
        /// Named by every offset row's DynamicCategorySortHint together with
        /// PlaneOffsetCategoryHint. The two reference rows use the same CATEGORY_OFFSET key
        /// directly.
        /// </summary>
        [Browsable(false)]
        public virtual LocalizedStrings.Strings.ID PlaneOffsetCategory => LocalizedStrings.Strings.ID.ptOFFSETCAT;

        [Browsable(false)]
        public virtual ushort PlaneOffsetCategoryHint => CATEGORY_OFFSET;

        #endregion

        #region Hints

        /// <summary>
        /// Returned by PitchSortHint, which DisplayPitch names in its DynamicSortHint, so the pitch
        /// row sorts at 2 unless a derived class overrides it.
        /// </summary>
        private const ushort SORTHINT_PITCH = 2;

        [Browsable(false)]
        public virtual ushort PitchSortHint => SORTHINT_PITCH;

        
        #endregion


        

        /// <summary>
        /// Scratch value rewritten on every read of DisplayType, so it is kept out of
        /// serialization.
        /// </summary>
        [NonSerialized]
        DisplayPlaneType displayType;

        /// <summary>
        /// Set to Slave on each DisplayType read for slave planes and never read anywhere else.
        /// </summary>
        [NonSerialized]
        DisplaySlavePlaneType displaySlaveType;

        // Added for Plane Autosolve
        private bool autosolvePlanes;

        /// <summary>
        /// Shown through DisplayAutosolve and also gates
        /// BrowsableFillCutConsiderNonLoadBearingWalls. The InApplyToWallsMode setter clears it
        /// when that mode is switched off.
        /// </summary>
        [Browsable(false)]
        public bool AutosolvePlanes
        {
            get
            {
                return autosolvePlanes;
            }
            set
            {
                autosolvePlanes = value;
            }
        }

        /// <summary>
        /// Defaults to true. The copy constructor carries it across, and the grid offers it only
        /// for ceilings with autosolve on.
        /// </summary>
        private bool fillCutConsiderNonLoadBearingWalls = true;

        [Browsable(false)]
        public bool FillCutConsiderNonLoadBearingWalls
        {
            get
            {
                return fillCutConsiderNonLoadBearingWalls;
            }
            set
            {
                fillCutConsiderNonLoadBearingWalls = value;
            }
        }

        

        /// <summary>
        /// The record that almost every Display* property reads and writes. Each constructor gives
        /// it a value, either new or from p.CreateCopy(), and GetBaseProperties returns this same
        /// object.
        /// </summary>
        protected PropertiesPlane properties;

        /// <summary>
        /// Together with isLinked, drives ReadOnlyPitch, which locks the pitch row when a linked
        /// input has more than one segment.
        /// </summary>
        private int linkedPlanesSegmentCount = 0;

        private bool isLinked = false;

        [Browsable(false)]
        public PropertiesPlane Properties
        {
            get
            {
                return this.properties;
            }
            set
            {
                this.properties = value;
            }
        }

        /// <summary>
        /// Edit mode locks the type row, hides autosolve and the pitch method row, and changes
        /// which offset rows are locked. The copy constructor carries it across through the
        /// property.
        /// </summary>
        private bool inEditMode = false;

        [Browsable(false)]
        public bool InEditMode
        {
            get
            {
                return this.inEditMode;
            }
            set
            {
                this.inEditMode = value;
            }
        }

        /// <summary>
        /// Serialized and copied by the copy constructor. Writing it through DisplayPitchMthd also
        /// reruns SetHeelOffset, but the plain PitchMthd setter and the copy constructor do not.
        /// </summary>
        UnknownPitchMthd pitchMthd = UnknownPitchMthd.UPNONE;

        [Browsable(false)]
        public UnknownPitchMthd PitchMthd
        {
            get
            {
                return this.pitchMthd;
            }
            set
            {
                this.pitchMthd = value;
            }
        }

        /// <summary>
        /// May be null; the single-record constructor and the parameterless one leave it null.
        /// Every place in this class that dereferences it checks for null first, and
        /// SetupCompositeProperties passes it on to the material child as it is.
        /// </summary>
        [Browsable(false)]
        private LormeNix.Engineering.BuildingCode.IBuildingCode buildingCode;

        /// <summary>
        /// Not serialized, so a deserialized object has it false. When true it hides many optional
        /// rows. SetupCompositeProperties reads it through the Browsable* gates, so setting it
        /// after construction does not change the child list until SetupCompositeProperties runs
        /// again.
        /// </summary>
        [NonSerialized]
        private bool inputMethodIsOutline = false;

        [Browsable(false)]
        public bool InputMethodIsOutline
        {
            get
            {
                return inputMethodIsOutline;
            }
            set
            {
                inputMethodIsOutline = value;
            }
        }

        private bool inApplyToWallsMode = false;
        /// <summary>
        /// The field is assigned before SetHeelOffset runs because SetHeelOffset reads
        /// InApplyToWallsMode. Turning the mode on may change the heel offset method; turning it
        /// off clears AutosolvePlanes.
        /// </summary>
        [Browsable(false)]
        public bool InApplyToWallsMode
        {
            get
            {
                return inApplyToWallsMode;
            }
            set
            {
                inApplyToWallsMode = value;
                if (inApplyToWallsMode)
                {
                    SetHeelOffset();
                }
                else
                {
                    this.AutosolvePlanes = false;
                }
            }
        }

        bool viewingApplyToAllWallsDialog = false;
        [Browsable(false)]
        public bool ViewingApplyToAllWallsDialog
        {
            get
            {
                return viewingApplyToAllWallsDialog;
            }
            set
            {
                viewingApplyToAllWallsDialog = value;
            }
        }

        /// <summary>
        /// True for every plane that is not a roof, and for roofs using SpecifiedPitchMemberDepth.
        /// It feeds ReadOnlySoffit and BrowsableOHNotAllowed.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnlyInputSoffit
        {
            get
            {
                if (!this.Properties.IsRoof || this.Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedPitchMemberDepth)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Extends ReadOnlyInputSoffit with edit mode and slave planes. BrowsableHeelTypeNotAllowed
        /// uses the result to hide the heel type row.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnlySoffit
        {
            get
            {
                if (InEditMode || ReadOnlyInputSoffit || Properties.IsSlave)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Outside edit mode the offset is locked for UPOFFSET and UPOVERHANG. In edit mode it is
        /// locked only for SpecifiedPitchMemberDepth. Example: edit mode with UPOFFSET and
        /// SpecifiedOffset gives false.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnlyOffset
        {
            get
            {
                if ((!this.InEditMode && (this.PitchMthd == UnknownPitchMthd.UPOFFSET || this.PitchMthd == UnknownPitchMthd.UPOVERHANG))
                    || (this.InEditMode && this.Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedPitchMemberDepth))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Used as DisplayHeelOffsetMethod's DynamicReadOnly. Slaves always lock the row; in edit
        /// mode it is also locked for non-roof planes and for SpecifiedPitchMemberDepth.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnlyVertOffsetPitchMthd
        {
            get
            {
                if (this.Properties.IsSlave || (this.InEditMode && (!this.IsRoof || this.Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedPitchMemberDepth)))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns false in only one case: the plane lacks a defining edge, is not a roof or uses
        /// SpecifiedPitchMemberDepth, and the pitch method is UPNONE, and the input is not an
        /// outline. Example: a roof with a defining edge and SpecifiedOffset skips the outer branch
        /// and gets true.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnlyHorizOffset
        {
            get
            {
                if (!this.Properties.HasDefiningEdge || !this.Properties.IsRoof || this.Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedPitchMemberDepth)
                {
                    if (this.PitchMthd == UnknownPitchMthd.UPNONE)
                    {
                        if (inputMethodIsOutline)
                        {
                            return true;
                        }
                        return false;
                    }
                    return true;
                }

                return true;
            }
        }

        /// <summary>
        /// If no butt cut then don't show in left and right end cut
        /// </summary>
        [Browsable(false)]
        public bool BrowsableButtCut
        {
            // False only when the heel offset method is SpecifiedMemberDepth and the input is an
            // outline.
            get
            {
                return Properties.HeelOffsetMethod != eHeelOffsetMethod.SpecifiedMemberDepth || !inputMethodIsOutline;
            }
        }

        /// <summary>
        /// The comparison with zero is exact, so any nonzero horizontal offset, however small,
        /// locks the pitch method. Apply-to-walls mode locks it as well.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnlyPitchMethod =>
            InApplyToWallsMode || (Properties.HorizontalOffset != 0);

        [Browsable(false)]
        public bool BrowsableType
        {
            // The type row appears only in edit mode without outline input, and ReadOnlyType then
            // always locks it, so the row only displays the type.
            get
            {
                if (InEditMode && !inputMethodIsOutline)
                {
                    return true;
                }
                return false;
            }
        }

        [Browsable(false)]
        public bool ReadOnlyType
        {
            get
            {
                if (InEditMode)
                {
                    return true;
                }
                return false;
            }
        }

        [Browsable(false)]
        public bool BrowsablePitch
        {
            // Pitch shows when no unknown-pitch method is chosen, or in edit mode, but never for
            // outline input.
            get
            {
                if ((this.PitchMthd == UnknownPitchMthd.UPNONE || InEditMode) && !inputMethodIsOutline)
                {
                    return true;
                }
                return false;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsablePitchMethod
        {
            // Hidden for SpecifiedPitchMemberDepth, edit mode, slaves or outline input, because
            // any one of these makes the method choice moot here.
            get
            {
                if (Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedPitchMemberDepth || InEditMode || Properties.IsSlave || inputMethodIsOutline)
                {
                    return false;
                }
                return true;
            }
        }

        [Browsable(false)]
        public bool BrowsableOnlyMaterialPicker
        {
            get
            {
                // True only for roofs that include decking.
                if (this.Properties.IncludeDecking && IsRoof)
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableOffsetPitchMthd
        {
            // Outline input always gives false. Otherwise it is true for slaves, for UPOFFSET or
            // UPOVERHANG outside edit mode, or when IsVertical holds. The result drives
            // BrowsableHeelOffsetMethod, BrowsableVerticalOffsetNotAllowed and
            // BrowsableHeelHeightNotAllowed, so changing it moves several rows at once.
            get
            {
                if ((Properties.IsSlave || (!this.InEditMode && (this.PitchMthd == UnknownPitchMthd.UPOFFSET || this.PitchMthd == UnknownPitchMthd.UPOVERHANG))
                    || this.IsVertical) && !inputMethodIsOutline)
                {
                    return true;
                }

                return false;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableHeelOffsetMethod
        {
            // The heel offset method row shows exactly when the offset pitch method rows do not,
            // and never for outline input.
            get
            {
                if (!this.BrowsableOffsetPitchMthd && !inputMethodIsOutline)
                {
                    return true;
                }

                return false;
            }
        }

        [Browsable(false)]
        public bool BrowsableOffsetVMthd
        {
            // True for the three Specified* heel offset methods without outline input. A true
            // result also makes BrowsableHeelHeightNotAllowed true.
            get
            {
                if ((this.Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedMemberDepth ||
                    this.Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedPitchMemberDepth ||
                    this.Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedOffset) &&
                    !inputMethodIsOutline)
                {
                    return true;
                }
                return false;
            }
        }

        [Browsable(false)]
        public bool BrowsableVerticalOffsetNotAllowed
        {
            // DisplayVerticalOffset names this with a leading '!'. It is true for every roof, for
            // SpecifiedPitchMemberDepth, for outline input and whenever BrowsableOffsetPitchMthd
            // holds, so it is false only for such non-roof planes that pass none of those tests.
            get
            {
                if (this.BrowsableOffsetPitchMthd || this.Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedPitchMemberDepth || this.IsRoof || inputMethodIsOutline)
                {
                    return true;
                }
                return false;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableHorizOffsetNotAllowed
        {
            // DisplayHorizOffset names this with a leading '!'. It is true for
            // SpecifiedMemberDepth or outline input.
            get
            {
                if (this.Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedMemberDepth || inputMethodIsOutline)
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableRippedTail
        {
            get
            {
                // Offered only under the Siding configuration and never for outline input.
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Siding) &&
                    !inputMethodIsOutline)
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public bool BrowsableDepthToMatch
        {
            get
            {
                // Depends on the ripped tail flag and the Siding configuration only; unlike most
                // gates here it does not test outline input.
                if (this.properties.IsRippedTail && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Siding))
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public bool BrowsableReferenceData
        {
            // The two reference rows show only for roofs in edit mode. They have getters only, so
            // they display the values passed to the four-argument constructor.
            get
            {
                if (InEditMode && this.IsRoof)
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableHeelHeightNotAllowed
        {
            // Named with a leading '!' by DisplayHeel, DisplayHeelHeightDepth and DisplayButtCut,
            // so those three rows appear and disappear together.
            get
            {
                if (!this.Properties.IsRoof ||
                    this.BrowsableOffsetPitchMthd ||
                    this.BrowsableOffsetVMthd ||
                    inputMethodIsOutline)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Hip and Valleys enty heights are created automatically only for roof and planes.
        /// When planes are created or editted from dialogs, in EditMode this flag is used to allow editing.
        /// </summary>
        [Browsable(false)]
        public bool BrowsableOverEntityHeight
        {
            get
            {
                // Inside the roof case (UPNONE or UPSPECIFIED, with SpecifiedOffset), the inner
                // expression reduces to !IsSlave || InEditMode: masters always see the row, and
                // slaves see it only while editing.
                if (Properties.IsRoof && ((this.PitchMthd == UnknownPitchMthd.UPNONE) || (this.PitchMthd == UnknownPitchMthd.UPSPECIFIED)) && (Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedOffset))
                {
                    return (!Properties.IsSlave || (Properties.IsSlave && InEditMode));
                }
                else
                {
                    return false;
                }
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableHeelTypeNotAllowed
        {
            // Hidden whenever ReadOnlySoffit holds, for SpecifiedMemberDepth, for vertical planes
            // and for outline input.
            get
            {
                if (ReadOnlySoffit || Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedMemberDepth ||
                    this.IsVertical || inputMethodIsOutline)
                {
                    return true;
                }
                return false;
            }
        }

        [Browsable(false)]
        public bool ReadOnlySlavePlane
        {
            // Named as DynamicReadOnly by the pitch-related and heel rows, and also used by
            // ReadOnlyPitch, ReadOnlyHeelHeightDepth and BrowsableAutosolve.
            get
            {
                return Properties.IsSlave;
            }
        }

        [Browsable(false)]
        public bool BrowsableMemberDepthNotVertical
        {
            // Gates DisplayMemberDepth and LowerBearing. Member depth must be specified and the
            // plane must not be vertical.
            get
            {
                if (BrowsableMemberDepth && !this.IsVertical)
                {
                    return true;
                }

                return false;
            }
        }

        [Browsable(false)]
        public bool BrowsableMemberDepth
        {
            get
            {
                if (Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedMemberDepth)
                {
                    return true;
                }

                return false;
            }
        }

        [Browsable(false)]
        public bool BrowsableBirdsmouth
        {
            // The birdsmouth row needs SpecifiedMemberDepth and a LowerBearingCeiling bearing
            // condition.
            get
            {
                if (BrowsableMemberDepth && Properties.BearingCondition == BearingCondition.LowerBearingCeiling)
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public string DisplayAutosolveName
        {
            // Any plane that is not a ceiling gets the roof label, including planes that are
            // neither roof nor ceiling.
            get
            {
                if (this.IsCeiling)
                {
                    return LocalizedStrings.Strings.Text(Strings.ID.ptDisplayAutosolveCeilingPlaneName);
                }
                return LocalizedStrings.Strings.Text(Strings.ID.ptDisplayAutosolveRoofPlaneName);
            }
        }

        [Browsable(false)]
        public string DisplayAutosolveNameDescription
        {
            get
            {
                if (this.IsCeiling)
                {
                    return LocalizedStrings.Strings.Text(Strings.ID.ptDisplayAutosolveCeilingPlaneDescription);
                }
                return LocalizedStrings.Strings.Text(Strings.ID.ptDisplayAutosolveRoofPlaneDescription);
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableAutosolve
        {
            // Hidden in edit mode, for slaves and for outline input.
            // BrowsableFillCutConsiderNonLoadBearingWalls builds on it.
            get
            {
                if (this.InEditMode || this.ReadOnlySlavePlane || inputMethodIsOutline)
                    return false;
                return true;
            }
        }

        [Browsable(false)]
        public bool BrowsableFillCutConsiderNonLoadBearingWalls
        {
            get
            {
                // The fill/cut option needs the autosolve row visible, autosolve turned on and a
                // ceiling plane.
                if (BrowsableAutosolve && this.AutosolvePlanes && this.IsCeiling)
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableHasDefiningEdgeCeiling
        {
            // There are two defining-edge rows with the same display name, one per plane type, and
            // both write Properties.HasDefiningEdge. This gate and the roof one choose between
            // them.
            get
            {
                if (this.IsCeiling && !inputMethodIsOutline)
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableHasDefiningEdgeRoof
        {
            get
            {
                if (this.IsRoof && !inputMethodIsOutline)
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableCantNotAllowed
        {
            // Mirrors BrowsableOHNotAllowed, so cantilever and overhang show or hide together
            // unless a derived class overrides one of them.
            get
            {

                return this.BrowsableOHNotAllowed;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableOHNotAllowed
        {
            get
            {
                // True when there is no defining edge, when ReadOnlyInputSoffit holds or for
                // outline input.
                if (!this.Properties.HasDefiningEdge ||
                    this.ReadOnlyInputSoffit || inputMethodIsOutline)
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public bool BrowsableFasciaAllowed
        {
            get
            {
                return this.IsRoof;
            }
        }

        [Browsable(false)]
        public bool HasVOIndexHH
        {
            // The five HasVOIndex flags are passed in order to VerticalOffsetHelper by
            // DisplayHeelOffsetMethod. HH, EH and MD are true for roofs, and VO is true for every
            // other plane.
            get
            {
                return this.Properties.IsRoof;
            }
        }

        [Browsable(false)]
        public bool HasVOIndexEH
        {
            get
            {
                return this.Properties.IsRoof;
            }
        }

        [Browsable(false)]
        public bool HasVOIndexVO
        {
            get
            {
                return !this.Properties.IsRoof;
            }
        }

        [Browsable(false)]
        public bool HasVOIndexPP
        {
            // True only with UPNONE, outside apply-to-walls mode, and either outside edit mode or
            // already on SpecifiedPitchMemberDepth. The first two tests match the con1 check in
            // SetHeelOffset, so an option offered here is not undone there.
            get
            {
                if (this.PitchMthd == UnknownPitchMthd.UPNONE && !InApplyToWallsMode &&
                    (Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedPitchMemberDepth || !InEditMode))
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public bool HasVOIndexMD
        {
            get
            {
                return this.Properties.IsRoof;
            }
        }


        /// <summary>
        /// Need to use the new Enums to create critera for if the vertical pitch needs to be checked and changed.
        /// </summary>
        /// <returns></returns>
        public bool NeedIsVerticalCheck()
        {
            // Only UPNONE planes test the pitch. Every other method makes IsVertical false
            // whatever Properties.Pitch holds.
            return this.PitchMthd == UnknownPitchMthd.UPNONE;
        }

        protected bool IsVertical
        {
            get
            {
                // Uses a strict less-than against Units.ToleranceAngle, so a difference from
                // VerticalPitch exactly equal to the tolerance counts as not vertical.
                bool value = false;

                if (this.NeedIsVerticalCheck())
                {
                    value = Math.Abs(this.Properties.Pitch - DefaultConstants.Planes.VerticalPitch) <
                        Units.ToleranceAngle;
                }

                return value;
            }
        }

        [Browsable(false)]
        public bool IsAPRegion
        {
            get
            {
                // Besides its own uses, this picks the AsiaPacific wording for the structural
                // row's name and description.
                return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific);
            }
        }

        protected bool IsVerticalValue(float pitch)
        {
            // Same tolerance test as IsVertical but without the pitch method check. DisplayPitch
            // uses it to compare the raw old and new pitches.
            return Math.Abs(pitch - DefaultConstants.Planes.VerticalPitch) <
                Units.ToleranceAngle;
        }

        [Browsable(false)]
        public bool IsRoofButNotSlave
        {
            get
            {
                return this.Properties.IsRoofButNotSlave;
            }
        }

        [Browsable(false)]
        public bool CustomHeelHeight
        {
            get
            {
                // With no stored heel depth, the picker is built and its current selection is
                // compared with a freshly created custom node through Equals. Otherwise the stored
                // depth's IsCustomNode is read.
                if (this.Properties.HeelMaterialDepth == null)
                {
                    return this.Properties.GetPlnHeelMatDepthPicker(FacilityAccessor).ContainedMaterialDepthSelection.SelectedMat.Equals(MaterialDepth.CreateCustomMaterialDepthNode());
                }
                return this.Properties.HeelMaterialDepth.IsCustomNode;
            }
        }

        [Browsable(false)]
        public bool ReadOnlyHeelHeightDepth
        {
            get
            {
                // Heel height is editable only for a custom heel depth on a non-slave plane.
                // Otherwise the value comes from RecalculateHeelHeight.
                if (CustomHeelHeight && !ReadOnlySlavePlane)
                    return false;
                return true;
            }
        }

        //if heelOffsetMethod is SpecifiedOffset and its not a roof then we should change the heelOffsetMethod to AutomaticUsingMatchHeelHeight.
        //if heelOffsetMethod is AutomaticUsingHeelHeight and its not a roof then we should change the heelOffsetMethod to AutomaticUsingMatchHeelHeight.
        //if heelOffsetMethod is AutomaticUsingMatchHeelHeight and its a roof then we should change the heelOffsetMethod to AutomaticUsingHeelHeight.
        //if heelOffsetMethod is SpecifiedPitchMemberDepth and Pitch is Roof and below criterias are false we should change the heelOffsetMethod to AutomaticUsingHeelHeight.
        //below criterias are false, if we apply to walls or vertical offset pitch method or pitch method roof pitch is unknown or pitch is "None" vertical offset pitch method or pitch method roof pitch is unknown.
        //if heelOffsetMethod is SpecifiedPitchMemberDepth and its not a roof then we should change the heelOffsetMethod to AutomaticUsingMatchHeelHeight.
        public void SetHeelOffset()
        {
            // Only one branch runs per call, chosen by the current method. Non-roofs drop
            // AutomaticSoffit, SpecifiedOffset and SpecifiedMemberDepth to AutomaticNoSoffit, and
            // roofs lift AutomaticNoSoffit to AutomaticSoffit. SpecifiedPitchMemberDepth is kept
            // only while the pitch method is UPNONE and apply-to-walls mode is off. Any other
            // combination is left unchanged.
            if (this.properties.HeelOffsetMethod == eHeelOffsetMethod.AutomaticSoffit && !this.properties.IsRoof)
            {
                this.properties.HeelOffsetMethod = eHeelOffsetMethod.AutomaticNoSoffit;
            }
            else if (this.properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedOffset && !this.properties.IsRoof)
            {
                this.properties.HeelOffsetMethod = eHeelOffsetMethod.AutomaticNoSoffit;
            }
            else if (this.properties.HeelOffsetMethod == eHeelOffsetMethod.AutomaticNoSoffit && this.properties.IsRoof)
            {
                this.properties.HeelOffsetMethod = eHeelOffsetMethod.AutomaticSoffit;
            }
            else if (this.properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedPitchMemberDepth)
            {
                // Example: with UPOFFSET, con1 is false, so a roof drops to AutomaticSoffit and a
                // ceiling to AutomaticNoSoffit. With UPNONE outside apply-to-walls mode, the
                // method stays as it is.
                bool con1 = (this.pitchMthd == UnknownPitchMthd.UPNONE && !InApplyToWallsMode);

                if (this.properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedPitchMemberDepth && !con1)
                {
                    if (this.properties.IsRoof)
                    {
                        this.properties.HeelOffsetMethod = eHeelOffsetMethod.AutomaticSoffit;
                    }
                    else
                    {
                        this.properties.HeelOffsetMethod = eHeelOffsetMethod.AutomaticNoSoffit;
                    }
                }
            }
            else if (this.properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedMemberDepth && !this.properties.IsRoof)
            {
                this.properties.HeelOffsetMethod = eHeelOffsetMethod.AutomaticNoSoffit;
            }
        }

        [Browsable(false)]
        public bool IsRoof
        {
            // These plane kind flags forward to Properties on every read, so they always reflect
            // the record's current type.
            get
            {
                return this.Properties.IsRoof;
            }
        }

        [Browsable(false)]
        public bool IsCeiling
        {
            get
            {
                return this.Properties.IsCeiling;
            }
        }

        [Browsable(false)]
        public bool IsPiggyback
        {
            get
            {
                return this.Properties.IsPiggyback;
            }
        }

        [Browsable(false)]
        public bool IsNorthlight
        {
            get
            {
                return this.Properties.IsNorthlight;
            }
        }

        private bool isReplaceExistPlns = false;
        [Browsable(false)]
        public virtual bool BrowsableReplaceExistPlns
        {
            get
            {
                return isReplaceExistPlns;
            }
            set
            {
                isReplaceExistPlns = value;
            }
        }

        private bool browsableAutoAssociate = true;
        [Browsable(false)]
        public virtual bool BrowsableAutoAssociate
        {
            get
            {
                if (browsableAutoAssociate && !this.IsNorthlight && !inputMethodIsOutline)
                    return true;
                return false;
            }
            set
            {
                browsableAutoAssociate = value;
            }
        }

        [Browsable(false)]
        public bool BrowsableStepDetailSelection
        {
            // The step detail scheme row is offered only for northlight planes, which in turn lose
            // the auto-associate row.
            get
            {
                return this.IsNorthlight;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsablePlaneTagSize
        {
            get
            {
                if (this.inputMethodIsOutline)
                    return false;

                return true;
            }
        }

        [Browsable(false)]
        public bool BrowsableWindLoad
        {
            // Needs a building code, a plane of type Roof and the Siding configuration; after
            // that, the loading standard's IsUserWindLoadingEnabled decides.
            get
            {
                if (this.buildingCode == null || properties.Type != PlaneType.Roof || !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Siding))
                    return false;
                return this.buildingCode.LoadingStandardProperties.IsUserWindLoadingEnabled;
            }
        }

        [Browsable(false)]
        public bool BrowsableOverhangWindLoad
        {
            // Same as BrowsableWindLoad, but also false when the building code implements
            // IBuildingCodeNBCC.
            get
            {
                if (this.buildingCode == null || properties.Type != PlaneType.Roof || this.buildingCode is LormeNix.Engineering.BuildingCode.NBCC.IBuildingCodeNBCC || !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Siding))
                    return false;
                return this.buildingCode.LoadingStandardProperties.IsUserWindLoadingEnabled;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableHeelDetailSelection
        {
            // Also read by SetupCompositeProperties to decide whether the heel detail child is
            // created at all.
            get
            {
                return this.IsRoof && !this.IsNorthlight && !inputMethodIsOutline;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableOverhangEndDetailProperties
        {
            // Also read by SetupCompositeProperties to decide whether the overhang end detail
            // child is created.
            get
            {
                return this.IsRoof && !inputMethodIsOutline;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsablePlaneAutoFascia
        {
            // Checked by SetupCompositeProperties before it adds the auto fascia child.
            get
            {
                if (inputMethodIsOutline)
                {
                    return false;
                }
                return true;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsablePlaneAutoStructuralFascia
        {
            get
            {
                if (inputMethodIsOutline)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Always true here, yet SetupCompositeProperties still adds the material child only for
        /// roofs and ceilings.
        /// </summary>
        [Browsable(false)]
        public virtual bool BrowsableRoofMaterialProperties => true;

        [Browsable(false)]
        public virtual bool BrowsableAdditionalProducts => true;

        [Browsable(false)]
        public bool TraceMode => SecurityChecker.IsSystemTrace;

        [Browsable(false)]
        public virtual bool BrowsableIsStructural => true;

        [Browsable(false)]
        public string DisplayStructuralName
        {
            get
            {
                // The AsiaPacific configuration picks the AP-specific string for the structural
                // row's label.
                return IsAPRegion ? LocalizedStrings.Strings.Text(Strings.ID.ptIsStructuralPlaneNameAP) :
                                        LocalizedStrings.Strings.Text(Strings.ID.ptIsStructuralPlaneName);
            }
        }

        [Browsable(false)]
        public string DisplayStructuralNameDescription
        {
            get
            {
                return IsAPRegion ? LocalizedStrings.Strings.Text(Strings.ID.ptIsStructuralPlaneDescriptionAP) :
                                        LocalizedStrings.Strings.Text(Strings.ID.ptIsStructuralPlaneDescription);
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableProvidesSupport
        {
            get
            {
                // Offered only for roofs that are not already structural.
                // BrowsableIsSupportsAtCenters builds on it, so turning IsStructural on hides both
                // follow-up rows.
                if (BrowsableIsStructural && !Properties.IsStructural && Properties.IsRoof)
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsableIsSupportsAtCenters
        {
            get
            {
                if (BrowsableProvidesSupport && Properties.ProvidesSupport)
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public virtual bool BrowsablePlaneTMODSettings
        {
            get
            {
                // Integration counts as used when JobApplicationStyle has the IntegratedTruss
                // flag. Failing that, it also counts when masked feature settings exist, the style
                // is Undefined and NewJobUsesIntegration is not masked. The TMOD rows show only
                // for roofs that do not use integration. Example: an Undefined style with that
                // feature unmasked hides them.
                bool usesIntegration = this.JobApplicationStyle.HasFlag(LormeNix.Settings.JobApplicationStyle.IntegratedTruss);
                if (!usesIntegration)
                {
                    MaskedFeaturesCollectionSettings maskedFeatures = ProgramSettings.GetProgramSetting<MaskedFeaturesCollectionSettings>();
                    if (maskedFeatures != null)
                    {
                        usesIntegration = this.JobApplicationStyle == LormeNix.Settings.JobApplicationStyle.Undefined &&
                            !maskedFeatures.IsFeatureMasked(StructureMaskedFeaturesLender.NewJobUsesIntegration);
                    }
                }
                return IsRoof && !usesIntegration;
            }
        }

        /// <summary>
        /// Holds the enum's zero value until a caller sets JobApplicationStyle. It is not copied by
        /// the copy constructor.
        /// </summary>
        LormeNix.Settings.JobApplicationStyle jobApplicationStyle;
        [Browsable(false)]
        public LormeNix.Settings.JobApplicationStyle JobApplicationStyle
        {
            get
            {
                return jobApplicationStyle;
            }
            set
            {
                jobApplicationStyle = value;
            }
        }

        [Browsable(false)]
        public bool Show_TMOD_Vrbl0
        {
            get
            {
                // Variable row 0 shows when the TMOD settings are visible and ModVariables holds
                // more than 0 entries. The next four properties repeat this for indexes 1 to 4, so
                // at most the first five variables are exposed.
                if (BrowsablePlaneTMODSettings && (Properties.ModVariables != null && Properties.ModVariables.Count > 0))
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public bool Show_TMOD_Vrbl1
        {
            get
            {
                if (BrowsablePlaneTMODSettings && (Properties.ModVariables != null && Properties.ModVariables.Count > 1))
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public bool Show_TMOD_Vrbl2
        {
            get
            {
                if (BrowsablePlaneTMODSettings && (Properties.ModVariables != null && Properties.ModVariables.Count > 2))
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public bool Show_TMOD_Vrbl3
        {
            get
            {
                if (BrowsablePlaneTMODSettings && (Properties.ModVariables != null && Properties.ModVariables.Count > 3))
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public bool Show_TMOD_Vrbl4
        {
            get
            {
                if (BrowsablePlaneTMODSettings && (Properties.ModVariables != null && Properties.ModVariables.Count > 4))
                    return true;
                return false;
            }
        }

        [Browsable(false)]
        public string TMOD_Vrbl0_Name
        {
            get
            {
                // Prefixes three spaces to the variable's description to form the row's dynamic
                // display name. It is empty when that index does not exist.
                if (Properties.ModVariables != null && Properties.ModVariables.Count > 0)
                    return "   " + Properties.ModVariables[0].Description;
                return string.Empty;
            }
        }

        [Browsable(false)]
        public string TMOD_Vrbl1_Name
        {
            get
            {
                if (Properties.ModVariables != null && Properties.ModVariables.Count > 1)
                    return "   " + Properties.ModVariables[1].Description;
                return string.Empty;
            }
        }

        [Browsable(false)]
        public string TMOD_Vrbl2_Name
        {
            get
            {
                if (Properties.ModVariables != null && Properties.ModVariables.Count > 2)
                    return "   " + Properties.ModVariables[2].Description;
                return string.Empty;
            }
        }

        [Browsable(false)]
        public string TMOD_Vrbl3_Name
        {
            get
            {
                if (Properties.ModVariables != null && Properties.ModVariables.Count > 3)
                    return "   " + Properties.ModVariables[3].Description;
                return string.Empty;
            }
        }

        [Browsable(false)]
        public string TMOD_Vrbl4_Name
        {
            get
            {
                if (Properties.ModVariables != null && Properties.ModVariables.Count > 4)
                    return "   " + Properties.ModVariables[4].Description;
                return string.Empty;
            }
        }

        private bool trussCanHaveTMOD;
        [Browsable(false)]
        public bool TrussCanHaveTMOD
        {
            get
            {
                return trussCanHaveTMOD;
            }
            set
            {
                trussCanHaveTMOD = value;
            }
        }

        /// <summary>
        /// Null until SetupCompositeProperties creates it. GetBaseProperties copies its values into
        /// the record only when it is non-null.
        /// </summary>
        private LormeNix.DisplayProperties.DisplayPropertiesBase displayOverhangEndDetailProperties;

        protected LormeNix.DisplayProperties.DisplayPropertiesBase DisplayOverhangEndDetailProperties
        {
            get
            {
                return this.displayOverhangEndDetailProperties;
            }
        }

        /// <summary>
        /// Created by SetupCompositeProperties for roofs that are not northlights and not outline
        /// input, and pulled back by GetBaseProperties.
        /// </summary>
        private LormeNix.DisplayProperties.DisplayPropertiesBase displayHeelDetailProperties;

        [Browsable(false)]
        public LormeNix.DisplayProperties.DisplayPropertiesBase DisplayHeelDetailProperties
        {
            get
            {
                return this.displayHeelDetailProperties;
            }
        }

        /// <summary>
        /// The overhang and end cut selectors only supply images to lbd in ResetBaseImages. Every
        /// constructor sets both end cuts to detail 1 and the overhang to detail 0.
        /// </summary>
        private OverhangDetailDisplay ohdet = new OverhangDetailDisplay();
        private RightEndCutDisplay rightEndCut = new RightEndCutDisplay();
        private LeftEndCutDisplay leftEndCut = new LeftEndCutDisplay();
        /// <summary>
        /// Reused bearing selector that LowerBearing returns. Its setter replaces it with whatever
        /// instance the grid hands back.
        /// </summary>
        private BearingConditionDisplay lbd = new BearingConditionDisplay();
        /// <summary>
        /// Copied by List's constructor in DisplayPlaneSchemes, which throws on null, so it must be
        /// assigned before that row is read.
        /// </summary>
        private List<string> possibleSchemes;

        /// <summary>
        /// Set only by the four-argument constructor and empty otherwise. The copy constructor does
        /// not carry it across.
        /// </summary>
        private string referenceObject = "";
        [Browsable(false)]
        public List<string> PossibleSchemes
        {
            get
            {
                return possibleSchemes;
            }
            set
            {
                possibleSchemes = value;
            }
        }

        [Browsable(false)]
        public virtual bool ShouldDisplaySchemeInput
        {
            get
            {
                // The scheme row shows only when the object is viewed as properties, the plane
                // type is Roof or Ceiling, and the input is not an outline.
                return ViewedAsProperties &&
                    ((Properties.Type == PlaneType.Roof) || (Properties.Type == PlaneType.Ceiling)) &&
                    !inputMethodIsOutline;
            }
        }

        [LocDisplayName(Strings.ID.ptSchemeUsedUDLCommandDescriptionDisplayName),
        LocDescription(Strings.ID.ptSchemeUsedUDLCommandInputDescriptionDescription),
        SortHint(0),
        RefreshProperties(RefreshProperties.All),
        CategorySortHint(Strings.ID.ptSchemeCategory, 0),
        DynamicBrowsable("ShouldDisplaySchemeInput")]
        public LormeNix.DisplayProperties.StringPicker DisplayPlaneSchemes
        {
            get
            {
                // Works on a copy so that the current SchemeUsed can be put first when it is
                // missing, without changing possibleSchemes. Example: schemes [A, B] with
                // SchemeUsed C give [C, A, B] with C selected.
                List<string> schemeNames = new List<string>(possibleSchemes);
                if (!schemeNames.Contains(Properties.SchemeUsed))
                {
                    schemeNames.Insert(0, Properties.SchemeUsed);
                }

                return new LormeNix.DisplayProperties.StringPicker(schemeNames, Properties.SchemeUsed);
            }
            set
            {
                // CurrentData is cast with 'as', so a selection that is not a string stores null.
                Properties.SchemeUsed = value.CurrentData as string;
            }
        }


        [LocDisplayName(Strings.ID.ptPLANETYPE),
        LocDescription(Strings.ID.ptPLANETYPEHELP),
         SortHint(1),
        RefreshProperties(RefreshProperties.All),
        CategorySortHint(Strings.ID.ptPLANEDETAILSCAT, CATEGORY_PLANEDETAILS),
        DynamicBrowsable("BrowsableType"), DynamicReadOnly("ReadOnlyType")]
        public LormeNix.DisplayProperties.EnumPicker DisplayType
        {
            get
            {
                // There is no setter, so this row can only display the type. The enum it shows is
                // rebuilt from Properties on each read.
                if (Properties.IsSlave)
                {
                    displaySlaveType = DisplaySlavePlaneType.Slave;
                    return new LormeNix.DisplayProperties.EnumPicker(this.displaySlaveType);
                }
                else
                {
                    displayType = (DisplayPlaneType)Properties.Type;
                    return new LormeNix.DisplayProperties.EnumPicker(this.displayType);
                }
            }
        }

        [LocDisplayName(Strings.ID.ptPITCHNAME),
        LocDescription(Strings.ID.ptPITCHDESCRIPTION),
        DynamicSortHint("PitchSortHint"), DynamicBrowsable("BrowsablePitch"), DynamicReadOnly("ReadOnlyPitch"),
        RefreshProperties(RefreshProperties.All),
        DynamicCategorySortHint("PlaneDetailsCategory", "PlaneDetailsCategoryHint")]
        public virtual Slope DisplayPitch
        {
            get
            {
                return new Slope(Properties.Pitch);
            }
            set
            {
                // The old pitch is kept so that a crossing into or out of vertical can be detected
                // after ChangePitch stores the new one.
                float oldValue = Properties.Pitch;
                this.Properties.ChangePitch(value.Value, false);

                Properties.RoofMaterialProps.ParentPlaneProps = Properties;
                DisplayRoofMaterialProperties materialProps = null;
                // Finds the first material child, which may be absent because it is added only for
                // roofs and ceilings. A null result just skips updating the child.
                foreach (LormeNix.DisplayProperties.DisplayPropertiesBase dispProp in this.CompositeProperties)
                {
                    if (dispProp is DisplayRoofMaterialProperties)
                    {
                        materialProps = dispProp as DisplayRoofMaterialProperties;
                        break;
                    }
                }


                //if pitch changed from not vertical to vertical,fire code to change materials
                if (IsRoof)
                {
                    if (!IsVerticalValue(oldValue) && IsVerticalValue(value.Value))
                    {
                        if (buildingCode != null)
                        {
                            Properties.RoofMaterialProps.MaterialType = DisplayRoofMaterialProperties.ConvertMaterialType(buildingCode.GablePlaneMaterial.ML_FixingMethod);
                            Properties.RoofMaterialProps.GableSupportedMaterial = buildingCode.GablePlaneMaterial;
                            // Batten spacing comes from the chosen material's RestraintSpacing,
                            // converted with DistanceFromSuite before UpdateBattenSpacing receives
                            // it.
                            Properties.RoofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(Properties.RoofMaterialProps.GableSupportedMaterial.RestraintSpacing));
                        }

                        if (materialProps != null)
                        {
                            // The material child is given a new RoofMaterialProperties constructed
                            // from the updated record, so the child shows the swapped materials.
                            materialProps.RoofMaterialProps = new RoofMaterialProperties(Properties.RoofMaterialProps);
                        }
                    }
                    else if (IsVerticalValue(oldValue) && !IsVerticalValue(value.Value))
                    {
                        if (buildingCode != null)
                        {
                            Properties.RoofMaterialProps.MaterialType = DisplayRoofMaterialProperties.ConvertMaterialType(buildingCode.RoofPlaneMaterial.ML_FixingMethod);
                            Properties.RoofMaterialProps.RoofSupportedMaterial = buildingCode.RoofPlaneMaterial;
                            Properties.RoofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(Properties.RoofMaterialProps.RoofSupportedMaterial.RestraintSpacing));
                        }
                        if (materialProps != null)
                        {
                            materialProps.RoofMaterialProps = new RoofMaterialProperties(Properties.RoofMaterialProps);
                        }
                    }
                }
                // Runs on every pitch change because fascia child visibility depends on
                // IsVertical, which the new pitch may have flipped.
                this.UpdateCompositeProperties();

            }
        }

        [Browsable(false)]
        public bool ReadOnlyPitch
        {
            get
            {
                // Example: a linked input with 2 segments locks the pitch, while with 1 segment it
                // stays editable unless the plane is a slave.
                return (ReadOnlySlavePlane) || ( IsLinkedPlaneInput && LinkedPlanesSegmentCount > 1 );
            }
        }

        [Browsable(false)]
        public int LinkedPlanesSegmentCount
        {
            get
            {
                return linkedPlanesSegmentCount;
            }

            set
            {
                linkedPlanesSegmentCount = value;
            }
        }

        [Browsable(false)]
        public bool IsLinkedPlaneInput
        {
            get
            {
                return isLinked;
            }

            set
            {
                isLinked = value;
            }
        }

        [LocDisplayName(Strings.ID.ptPITCHMETHODNAME),
        LocDescription(Strings.ID.ptPITCHMETHODDESCRIPTION),
        DynamicCategorySortHint("PlaneDetailsCategory", "PlaneDetailsCategoryHint"),
         SortHint(5), DynamicBrowsable("BrowsablePitchMethod"),
            DynamicReadOnly("ReadOnlyPitchMethod"),
            RefreshProperties(RefreshProperties.All)]
        public virtual LormeNix.DisplayProperties.EnumPicker DisplayPitchMthd
        {
            get
            {
                // The picker is built fresh on each read, so removing UPOVERHANG for ceilings
                // never sticks to any shared list.
                LormeNix.DisplayProperties.EnumPicker enumPicker = new LormeNix.DisplayProperties.EnumPicker(this.PitchMthd);
                if (this.IsCeiling)
                {
                    enumPicker.RemoveAt(enumPicker.IndexOf(UnknownPitchMthd.UPOVERHANG));

                }
                return enumPicker;
            }
            set
            {
                // SetHeelOffset runs after the new method is stored because it reads pitchMthd to
                // decide whether SpecifiedPitchMemberDepth may stay.
                this.PitchMthd = (UnknownPitchMthd)value.CurrentData;
                // Check to see if heelOffset value needs to be changed because pitchMthd can override the heelOffset.
                this.SetHeelOffset();
            }
        }

        [CategorySortHint(Strings.ID.ptPLANEDETAILSCAT, CATEGORY_PLANEDETAILS),
        DynamicDisplayName("DisplayAutosolveName"), DynamicDescription("DisplayAutosolveNameDescription"), DynamicBrowsable("BrowsableAutosolve"), SortHint(6)]
        public LormeNix.DisplayProperties.YesNo DisplayAutosolve
        {
            get
            {
                // The label and description come from DisplayAutosolveName and
                // DisplayAutosolveNameDescription, which switch between ceiling and roof text.
                return new LormeNix.DisplayProperties.YesNo(this.AutosolvePlanes);
            }
            set
            {
                this.AutosolvePlanes = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.ptFillCutConsiderNonLoadBearingWalls), LocDescription(Strings.ID.ptFillCutConsiderNonLoadBearingWalls_DESC),
        DynamicBrowsable("BrowsableFillCutConsiderNonLoadBearingWalls"), SortHint(7),
        RefreshProperties(RefreshProperties.All),
        CategorySortHint(Strings.ID.ptPLANEDETAILSCAT, CATEGORY_PLANEDETAILS)]
        public LormeNix.DisplayProperties.YesNo DisplayFillCutConsiderNonLoadBearingWalls
        {
            get
            {
                return new LormeNix.DisplayProperties.YesNo(this.FillCutConsiderNonLoadBearingWalls);

            }
            set
            {
                this.FillCutConsiderNonLoadBearingWalls = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.ptREPLACEEXSITPMSGDIAG),
        LocDescription(Strings.ID.ptREPLACEEXSITPMSGDIAGDESC),
        DynamicBrowsable("BrowsableReplaceExistPlns"), SortHint(8),
         CategorySortHint(Strings.ID.ptPLANEDETAILSCAT, CATEGORY_PLANEDETAILS)]
        public LormeNix.DisplayProperties.YesNo DisplayReplaceExistPlns
        {
            get
            {
                return new LormeNix.DisplayProperties.YesNo(this.Properties.ReplaceExistPlns);
            }
            set
            {
                this.Properties.ReplaceExistPlns = value.Value;

            }

        }

        [DynamicBrowsable("BrowsableIsStructural"), DynamicDisplayName("DisplayStructuralName"), DynamicDescription("DisplayStructuralNameDescription"),
            SortHint(9), CategorySortHint(Strings.ID.ptSTRUCTUALROOFCAT, CATEGORY_AUTOASSOCIATE),
        RefreshProperties(RefreshProperties.All)]
        public LormeNix.DisplayProperties.YesNo DisplayStructural
        {
            get
            {
                return new LormeNix.DisplayProperties.YesNo(this.Properties.IsStructural);
            }
            set
            {
                // CurrentData is cast straight to bool, so the picker must hold a bool or the cast
                // throws.
                this.Properties.IsStructural = ((bool)value.CurrentData);
            }
        }

        /// <summary>
        /// Shown only under the AsiaPacific configuration and only while BrowsableProvidesSupport
        /// holds.
        /// </summary>
        [
            DynamicBrowsableConfig(LormeNix.Settings.Configuration.AsiaPacific),
            DynamicBrowsable("BrowsableProvidesSupport"),
            SortHint(10),
            CategorySortHint(Strings.ID.ptSTRUCTUALROOFCAT, CATEGORY_AUTOASSOCIATE),
            RefreshProperties(RefreshProperties.All),
            LocDisplayName(Strings.ID.ptProvidesSupportPlaneName),
            LocDescription(Strings.ID.ptProvidesSupportPlaneDescription),
        ]
        public LormeNix.DisplayProperties.YesNo DisplayProvidesSupport
        {
            get
            {
                return new LormeNix.DisplayProperties.YesNo(this.Properties.ProvidesSupport);
            }
            set
            {
                this.Properties.ProvidesSupport = ((bool)value.CurrentData);
            }
        }

        [
            DynamicBrowsableConfig(LormeNix.Settings.Configuration.AsiaPacific),
            DynamicBrowsable("BrowsableIsSupportsAtCenters"),
            SortHint(11),
            CategorySortHint(Strings.ID.ptSTRUCTUALROOFCAT, CATEGORY_AUTOASSOCIATE),
            RefreshProperties(RefreshProperties.All),
            LocDisplayName(Strings.ID.ptSupportsAtCentersPlaneName),
            LocDescription(Strings.ID.ptSupportsAtCentersPlaneDescription),
        ]
        public Distance DisplaySupportsAtCenters
        {
            get
            {
                return new Distance(this.Properties.SupportsAtCenters);
            }
            set
            {
                // The Distance value is cast to float before it is stored in SupportsAtCenters.
                this.Properties.SupportsAtCenters = ((float)value.Value);
            }
        }

        [LocDisplayName(Strings.ID.ptusrwindlodngENABLELOAD),
        LocDescription(Strings.ID.ptusrwindlodngENABLELOAD),
        CategorySortHint(Strings.ID.ptOVERRIDECAT, CATEGORY_USERWINDLOADING),
        SortHint(1), DynamicBrowsable("BrowsableWindLoad"), RefreshProperties(RefreshProperties.All)]
        public AreaLoad DisplayPlaneWindLoad
        {
            get
            {
                // The load is bounded from 0 up to 1000 lb/ft² converted into internal pressure
                // units.
                return new AreaLoad(Properties.PlaneWindLoad, 0, UnitsFactory.DefaultInstance.PressureToInternal(1000, Units.PressureUnits.lb_ft2));
            }
            set
            {
                Properties.PlaneWindLoad = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.ptusrwindlodngOVRHNGVALUE),
        LocDescription(Strings.ID.ptusrwindlodngOVRHNGVALUE),
        CategorySortHint(Strings.ID.ptOVERRIDECAT, CATEGORY_USERWINDLOADING),
        SortHint(2), DynamicBrowsable("BrowsableOverhangWindLoad"), RefreshProperties(RefreshProperties.All)]
        public AreaLoad DisplayOverhangWindLoad
        {
            get
            {
                return new AreaLoad(Properties.OverhangWindLoad, 0, UnitsFactory.DefaultInstance.PressureToInternal(1000, Units.PressureUnits.lb_ft2));
            }
            set
            {
                Properties.OverhangWindLoad = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.ptVERTOFFSETMETHODNAME),
        LocDescription(Strings.ID.ptVERTOFFSETMETHODDESC),
        DynamicCategorySortHint("PlaneOffsetCategory", "PlaneOffsetCategoryHint"),
         SortHint(1),
        DynamicBrowsable("BrowsableHeelOffsetMethod"),
        DynamicReadOnly("ReadOnlyVertOffsetPitchMthd"),
        RefreshProperties(RefreshProperties.All)]
        public virtual VerticalOffsetHelper DisplayHeelOffsetMethod
        {
            get
            {
                // The helper receives the current method plus the five HasVOIndex flags in HH, EH,
                // VO, PP, MD order, and these flags decide which choices it offers.
                return new VerticalOffsetHelper(this.Properties.HeelOffsetMethod, HasVOIndexHH, HasVOIndexEH, HasVOIndexVO, HasVOIndexPP, HasVOIndexMD);
            }
            set
            {
                // The new method is stored first so that ValidMemberDepthValues can judge it. If
                // it is rejected, an error message is shown and the old method is restored.
                eHeelOffsetMethod oldValue = Properties.HeelOffsetMethod;
                this.Properties.HeelOffsetMethod = value.Value;

                if (!this.Properties.ValidMemberDepthValues)
                {
                    DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error,
                        Strings.Text(Strings.ID.ptMESSAGE_WARNING_CAPTION), Strings.Text(Strings.ID.ptMESSAGE_MEMBER_DEPTH),
                        MessageSettings.MessageButtons.OK, Convert.ToString(Strings.ID.ptMESSAGE_WARNING_CAPTION));

                    this.Properties.HeelOffsetMethod = oldValue;
                }

                // A non-slave roof switched to SpecifiedPitchMemberDepth loses its defining edge,
                // which in turn hides overhang and cantilever through BrowsableOHNotAllowed.
                if (this.Properties.HeelOffsetMethod == eHeelOffsetMethod.SpecifiedPitchMemberDepth && this.Properties.IsRoof &&
                    !this.Properties.IsSlave)
                {
                    Properties.HasDefiningEdge = false;
                }
            }
        }

        [LocDisplayName(Strings.ID.ptIMATCHHEELHT),
        LocDescription(Strings.ID.ptIMATCHHEELHTDESC),
        DynamicCategorySortHint("PlaneOffsetCategory", "PlaneOffsetCategoryHint"),
         SortHint(2),
         DynamicBrowsable("!BrowsableHeelHeightNotAllowed"), DynamicReadOnly("ReadOnlySlavePlane"),
        RefreshProperties(RefreshProperties.All)]
        public virtual MaterialDepthPicker DisplayHeel
        {
            get
            {
                return this.Properties.GetPlnHeelMatDepthPicker(this.FacilityAccessor);
            }
            set
            {
                // A null selection is ignored. A non-custom depth recalculates the heel height at
                // once, while a custom node leaves HeelHeight to DisplayHeelHeightDepth, which is
                // editable only in that case.
                if (value.ContainedMaterialDepthSelection.SelectedMat != null)
                {
                    Properties.HeelMaterialDepth = value.ContainedMaterialDepthSelection.SelectedMat;
                    if (!this.Properties.HeelMaterialDepth.IsCustomNode)
                    {
                        this.Properties.RecalculateHeelHeight();
                    }
                }
            }
        }

        [LocDisplayName(Strings.ID.ptHEELHTDPT),
        LocDescription(Strings.ID.ptHEELHTDPTDESC),
        DynamicCategorySortHint("PlaneOffsetCategory", "PlaneOffsetCategoryHint"),
         SortHint(2),
         DynamicBrowsable("!BrowsableHeelHeightNotAllowed"), DynamicReadOnly("ReadOnlyHeelHeightDepth"),
        RefreshProperties(RefreshProperties.All)]
        public virtual Distance DisplayHeelHeightDepth
        {
            get
            {
                // The heel height is bounded by PropertiesPlane.MinHeelHeight and MaxHeelHeight.
                return new Distance(Properties.HeelHeight, PropertiesPlane.MinHeelHeight, PropertiesPlane.MaxHeelHeight);
            }
            set
            {
                this.Properties.HeelHeight = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.ptBUTTCUT),
        LocDescription(Strings.ID.ptBUTTCUTDESC),
         DynamicCategorySortHint("PlaneOffsetCategory", "PlaneOffsetCategoryHint"),
         SortHint(3),
         DynamicBrowsable("!BrowsableHeelHeightNotAllowed"),
        RefreshProperties(RefreshProperties.All)]
        public virtual Distance DisplayButtCut
        {
            get
            {
                return new Distance(Properties.ButtCut);
            }
            set
            {
                // Changing the butt cut always triggers RecalculateHeelHeight, so the displayed
                // heel height follows it.
                this.Properties.ButtCut = value.Value;
                this.Properties.RecalculateHeelHeight();
            }
        }

        [LocDisplayName(Strings.ID.ptHOFFSETDPT),
        LocDescription(Strings.ID.ptHOFFSETDPTDESC),
        DynamicCategorySortHint("PlaneOffsetCategory", "PlaneOffsetCategoryHint"),
         SortHint(3),
         DynamicBrowsable("BrowsableOverEntityHeight"), DynamicReadOnly("ReadOnlySlavePlane")]
        public virtual Distance DisplayOverEntityHeight
        {
            get
            {
                return new Distance(Properties.OverEntityHeight);
            }
            set
            {
                this.Properties.OverEntityHeight = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.ptVERTOFFSETDISPLAYNAME),
        LocDescription(Strings.ID.ptVERTOFFSETDISPLAYDESC),
        DynamicCategorySortHint("PlaneOffsetCategory", "PlaneOffsetCategoryHint"),
         SortHint(3),
        DynamicBrowsable("!BrowsableVerticalOffsetNotAllowed")]
        public virtual Distance DisplayVerticalOffset
        {
            get
            {
                // The vertical offset row reads and writes CeilingVerticalOffset for every plane
                // type that can show it.
                return new Distance(this.Properties.CeilingVerticalOffset);
            }
            set
            {
                this.Properties.CeilingVerticalOffset = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.ptHORIZOFFSETDISPLAYNAME),
        LocDescription(Strings.ID.ptHORIZOFFSETDISPLAYDESC),
        DynamicCategorySortHint("PlaneOffsetCategory", "PlaneOffsetCategoryHint"),
         SortHint(4),
        DynamicBrowsable("!BrowsableHorizOffsetNotAllowed")]
        public virtual Distance DisplayHorizOffset
        {
            get
            {
                return new Distance(this.Properties.HorizontalOffset);
            }
            set
            {
                // Any nonzero value stored here makes ReadOnlyPitchMethod lock the pitch method
                // row.
                this.Properties.HorizontalOffset = value.Value;
            }
        }

        [CategorySortHint(Strings.ID.ptOFFSETCAT, CATEGORY_OFFSET),
        LocDisplayName(Strings.ID.ptREFOBJ),
        LocDescription(Strings.ID.ptREFOBJDESC),
        SortHint(5),
        DynamicBrowsable("BrowsableReferenceData")]
        public string DisplayReferenceObject
        {
            get
            {
                return referenceObject;
            }
        }

        /// <summary>
        /// Set only by the four-argument constructor, so it is zero otherwise.
        /// </summary>
        private float referenceElevation;
        [CategorySortHint(Strings.ID.ptOFFSETCAT, CATEGORY_OFFSET),
        LocDisplayName(Strings.ID.ptREFELV),
        LocDescription(Strings.ID.ptREFELVDESC),
        SortHint(6),
        DynamicBrowsable("BrowsableReferenceData")]
        public Distance DisplayReferenceElevation
        {
            get
            {
                return new Distance(referenceElevation);
            }
        }

        [LocDisplayName(Strings.ID.ptHTTYPE),
        LocDescription(Strings.ID.ptHTTYPEDESC),
        DynamicCategorySortHint("PlaneOffsetCategory", "PlaneOffsetCategoryHint"),
         SortHint(7),
        DynamicBrowsable("!BrowsableHeelTypeNotAllowed")]
        public virtual LormeNix.DisplayProperties.EnumPicker DisplayHeelType
        {
            get
            {
                return new LormeNix.DisplayProperties.EnumPicker(this.Properties.HeelType);
            }
            set
            {
                // CurrentData is cast straight to eHeelType.
                this.Properties.HeelType = (eHeelType)value.CurrentData;
            }
        }

        [LocDisplayName(Strings.ID.ptMEMBERDEPTHNAME),
        LocDescription(Strings.ID.ptMEMBERDEPTHDESC),
        DynamicCategorySortHint("PlaneOffsetCategory", "PlaneOffsetCategoryHint"),
         SortHint(10),
        DynamicBrowsable("BrowsableMemberDepthNotVertical")]
        public virtual Distance DisplayMemberDepth
        {
            get
            {
                // The member depth is bounded by PropertiesPlane.MinMemberDepth and
                // MaxMemberDepth.
                return new Distance(Properties.MemberDepth, PropertiesPlane.MinMemberDepth, PropertiesPlane.MaxMemberDepth);
            }
            set
            {
                // Same store, validate and restore pattern as DisplayHeelOffsetMethod, keeping the
                // previous depth in temp.
                float temp = Properties.MemberDepth;
                this.Properties.MemberDepth = value.Value;

                if (!this.Properties.ValidMemberDepthValues)
                {
                    DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error,
                       Strings.Text(Strings.ID.ptMESSAGE_WARNING_CAPTION), Strings.Text(Strings.ID.ptMESSAGE_MEMBER_DEPTH),
                       MessageSettings.MessageButtons.OK, Convert.ToString(Strings.ID.ptMESSAGE_WARNING_CAPTION));

                    this.Properties.MemberDepth = temp;
                }
            }
        }

        [LocDisplayName(Strings.ID.ptBEARINGPLANENAME),
        LocDescription(Strings.ID.ptBEARINGPLANEDESC),
        DynamicCategorySortHint("PlaneOffsetCategory", "PlaneOffsetCategoryHint"),
         SortHint(11), RefreshProperties(RefreshProperties.All),
        DynamicBrowsable("BrowsableMemberDepthNotVertical")]
        public virtual BearingConditionDisplay LowerBearing
        {
            get
            {
                // Rebuilds lbd's images from the current overhang and end cut selections, then
                // aligns its selected index with the integer value of the bearing condition.
                this.ResetBaseImages();
                this.lbd.selectedDetail = (int)this.Properties.BearingCondition;
                return lbd;
            }
            set
            {
                // The grid's instance replaces lbd, and its selectedDetail is cast to
                // BearingCondition. On rejection only the condition rolls back; lbd keeps the
                // rejected index until the next read resets it from Properties.
                lbd = value;
                BearingCondition oldValue = this.Properties.BearingCondition;
                this.Properties.BearingCondition = (BearingCondition)this.lbd.selectedDetail;

                if (!this.Properties.ValidMemberDepthValues)
                {
                    DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error,
                      Strings.Text(Strings.ID.ptMESSAGE_WARNING_CAPTION), Strings.Text(Strings.ID.ptMESSAGE_MEMBER_DEPTH),
                      MessageSettings.MessageButtons.OK, Convert.ToString(Strings.ID.ptMESSAGE_WARNING_CAPTION));

                    this.Properties.BearingCondition = oldValue;
                }
            }
        }
        [LocDisplayName(Strings.ID.ptBIRDSMOUTHND),
        LocDescription(Strings.ID.ptBIRDSMOUTHDESC),
        DynamicCategorySortHint("PlaneOffsetCategory", "PlaneOffsetCategoryHint"),
         SortHint(12),
        DynamicBrowsable("BrowsableBirdsmouth")]
        public virtual Distance DisplayBirdsmouth
        {
            get
            {
                // The birdsmouth is bounded from 0 to 2 inches in internal units.
                return new Distance(Properties.Birdsmouth, UnitsFactory.DefaultInstance.DistanceToInternal(0, Units.LengthUnits.Inches), UnitsFactory.DefaultInstance.DistanceToInternal(2, Units.LengthUnits.Inches));
            }
            set
            {
                // Same store, validate and restore pattern, with the message shown before the old
                // birdsmouth comes back.
                float temp = Properties.Birdsmouth;
                this.Properties.Birdsmouth = value.Value;

                if (!this.Properties.ValidMemberDepthValues)
                {
                    DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error,
                       Strings.Text(Strings.ID.ptMESSAGE_WARNING_CAPTION), Strings.Text(Strings.ID.ptMESSAGE_MEMBER_DEPTH),
                       MessageSettings.MessageButtons.OK, Convert.ToString(Strings.ID.ptMESSAGE_WARNING_CAPTION));

                    this.Properties.Birdsmouth = temp;
                }
            }
        }

        [LocDisplayName(Strings.ID.ptHASDEFINNINGEDGEROOF),
        LocDescription(Strings.ID.ptHASDEFINNINGEDGECEILINDESC),
        DynamicCategorySortHint("SoffitCategory", "SoffitCategoryHint"),
        RefreshProperties(RefreshProperties.All),
         SortHint(2),
        DynamicBrowsable("BrowsableHasDefiningEdgeCeiling")]
        public LormeNix.DisplayProperties.YesNo DisplayHasDefiningEdgeCeiling
        {
            get
            {
                return new LormeNix.DisplayProperties.YesNo(this.Properties.HasDefiningEdge);
            }
            set
            {
                this.Properties.HasDefiningEdge = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.ptHASDEFINNINGEDGEROOF),
        LocDescription(Strings.ID.ptHASDEFINNINGEDGEROOFDESC),
        DynamicCategorySortHint("SoffitCategory", "SoffitCategoryHint"),
        RefreshProperties(RefreshProperties.All),
         SortHint(2),
        DynamicBrowsable("BrowsableHasDefiningEdgeRoof")]
        public LormeNix.DisplayProperties.YesNo DisplayHasDefiningEdgeRoof
        {
            get
            {
                return new LormeNix.DisplayProperties.YesNo(this.Properties.HasDefiningEdge);
            }
            set
            {
                this.Properties.HasDefiningEdge = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.ptCNTLVRDISPLAYNAME),
        LocDescription(Strings.ID.ptCNTLVRDISPLAYDESC),
        DynamicCategorySortHint("SoffitCategory", "SoffitCategoryHint"),
         SortHint(3),
        DynamicBrowsable("!BrowsableCantNotAllowed")]
        public Distance DisplayCantilever
        {
            //Need different returns for slave planes
            get
            {
                // For slaves, the bound runs from 0 up to the master plane's Cantilever passed to
                // DistanceToInternal as inches, so a slave requires MasterPlane to be set. Masters
                // get an unbounded Distance.
                if (Properties.IsSlave)
                {
                    return new Distance(Properties.Cantilever, UnitsFactory.DefaultInstance.DistanceToInternal(0, Units.LengthUnits.Inches), UnitsFactory.DefaultInstance.DistanceToInternal(this.Properties.MasterPlane.Properties.Cantilever, Units.LengthUnits.Inches));
                }
                return new Distance(this.Properties.Cantilever);

            }
            set
            {

                this.Properties.Cantilever = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.ptOHDISPLAYNAME),
        LocDescription(Strings.ID.ptOHDISPLAYDESC),
        DynamicCategorySortHint("SoffitCategory", "SoffitCategoryHint"),
         SortHint(4),
        DynamicBrowsable("!BrowsableOHNotAllowed")]
        public Distance DisplayOverhang
        {
            get
            {
                return new Distance(this.Properties.Overhang);
            }
            set
            {
                this.Properties.Overhang = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.ptSOFFITTYPEDISPLAYNAME),
        LocDescription(Strings.ID.ptSOFFITTYPEDISPLAYDESC),
        DynamicCategorySortHint("SoffitCategory", "SoffitCategoryHint"),
         SortHint(5),
        DynamicBrowsable("BrowsableRippedTail"), RefreshProperties(RefreshProperties.All)]
        public LormeNix.DisplayProperties.YesNo DisplayRippedTail
        {
            get
            {
                return new LormeNix.DisplayProperties.YesNo(Properties.IsRippedTail);
            }
            set
            {
                this.Properties.IsRippedTail = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.ptDEPTHTOMATCHDOWN),
        LocDescription(Strings.ID.ptDEPTHTOMATCHDOWNDESC),
        DynamicCategorySortHint("SoffitCategory", "SoffitCategoryHint"),
         SortHint(6),
        DynamicBrowsable("BrowsableDepthToMatch")]
        public Distance DisplayDepthToMatch
        {
            get
            {
                // The depth to match is bounded from a quarter foot up to the plane's current
                // HeelHeight.
                return new Distance(Properties.DepthToMatch, UnitsFactory.DefaultInstance.DistanceToInternal(0.25f, Units.LengthUnits.Feet), Properties.HeelHeight);
            }
            set
            {
                Properties.DepthToMatch = value.Value;
            }
        }

        [DynamicBrowsable("BrowsableStepDetailSelection"),
         CategorySortHint(Strings.ID.ptSTEPDETAILSELECTIONCAT, CATEGORY_TRUSSDETAILS),
         SortHint(12),
         LocDisplayName(Strings.ID.ptPVPBVSELECTIONSETTINGNAME),
         LocDescription(Strings.ID.ptPVPBVSELECTIONSETTINGDESC)]

        public LormeNix.DisplayProperties.StringPicker DisplaySelectedVerticalPitchBreakDetailScheme
        {
            get
            {
                // Lists the facility's schemes for the vertical pitch break detail setting type
                // and selects the first whose name matches SelectedStepDetailScheme. Example: [X,
                // Y, Z] with Y stored gives index 1; with no match the index stays 0.
                List<string> schemes = new List<string>();
                int selectedIndex = 0;
                System.Type pntrShapeType = RuntimeSettingTypes.GetSettingType(RuntimeSettingTypeIDs.RoofTrussVerticalPitchBreakDetailPropertiesID);
                if (pntrShapeType != null)
                {
                    foreach (Scheme scheme in SchemeTemplateManager.GetSchemeListForFacility(pntrShapeType.ToString(), this.FacilityAccessor.FacilityID))
                    {
                        if (scheme.Name == this.Properties.SelectedStepDetailScheme)
                        {
                            selectedIndex = schemes.Count;
                        }
                        schemes.Add(scheme.Name);
                    }
                }
                // When the setting type is not registered or the facility has no schemes, a single
                // localized placeholder entry is offered instead.
                if (schemes.Count == 0)
                {
                    schemes.Add(Strings.Text(Strings.ID.ptPLUG));
                }
                return new LormeNix.DisplayProperties.StringPicker(schemes, selectedIndex);
            }
            set
            {
                // Selecting the placeholder stores its text as the scheme name.
                this.Properties.SelectedStepDetailScheme = (string)value.CurrentData;
            }
        }

        [LocDisplayName(Strings.ID.ptPLANECREATEANDASSOCIATEAWORKLINEDISPLAYNAME),
        LocDescription(Strings.ID.ptPLANECREATEANDASSOCIATEAWORKLINEDISPLAYNAMEHELP),
        CategorySortHint(Strings.ID.ptCATERGORYPLANEATTRIBUTES, CATEGORY_AUTOASSOCIATE),
         SortHint(1),
        DynamicBrowsable("BrowsableAutoAssociate")]
        public LormeNix.DisplayProperties.YesNo DisplayCreateWorklineAssocation
        {
            get
            {
                return new LormeNix.DisplayProperties.YesNo(Properties.CreateWorklineAssociation);
            }
            set
            {
                this.Properties.CreateWorklineAssociation = value.Value;
            }
        }

        [CategorySortHint(Strings.ID.ptCATEGORYPLANETAGSIZE, CATEGORY_PLANETAG),
         SortHint(1),
        LocDisplayName(Strings.ID.ptPLANETAGFONTSIZEDISPLAYNAME),
        LocDescription(Strings.ID.ptPLANETAGFONTSIZEDISPLAYNAMEHELP),
        DynamicBrowsable("BrowsablePlaneTagSize")]
        public Distance DisplayPlaneTagSize
        {
            get
            {
                // The tag size runs from PropertiesPlane.PlaneTagMinimumSize up to 10 inches.
                return new Distance(Properties.PlaneTagSize, PropertiesPlane.PlaneTagMinimumSize, UnitsFactory.DefaultInstance.DistanceToInternal(10, Units.LengthUnits.Inches));
            }
            set
            {
                Properties.PlaneTagSize = value.Value;
            }
        }


        [SortHint(50),
        LocDisplayName(Strings.ID.ptTMOD_FILE_NAME),
        RefreshProperties(RefreshProperties.All), Editor(typeof(TModFileNameEditor), typeof(UITypeEditor)),
        LocDescription(Strings.ID.ptTMOD_FILE_DESC),
        CategorySortHint(Strings.ID.ptTMOD_CATEGORY, CATEGORY_TMOD),
        DynamicBrowsable("BrowsablePlaneTMODSettings"),
        ImportBlacklist(LormeNix.DisplayProperties.ImportFormat.IntegrationCRD)]
        public string TModFileLocation
        {
            get
            {
                return Properties.TModFilePath;
            }
            set
            {
                // Variables are reloaded, from a new TMod built on the path, only when the path
                // actually changes. Assigning the same path again keeps the values already typed
                // into the variable rows.
                if (Properties.TModFilePath != value)
                {
                    Properties.ModVariables = (new TMod(value)).Variables;
                }
                Properties.TModFilePath = value;
            }
        }
        [SortHint(51),
        LocDescription(Strings.ID.ptTMOD_FILE_DESC),
        CategorySortHint(Strings.ID.ptTMOD_CATEGORY, CATEGORY_TMOD),
        DynamicBrowsable("Show_TMOD_Vrbl0"),
        ImportBlacklist(LormeNix.DisplayProperties.ImportFormat.IntegrationCRD),
        DynamicDisplayName("TMOD_Vrbl0_Name")]
        public string TModVrbl0
        {
            get
            {
                if (Properties.ModVariables != null && Properties.ModVariables.Count > 0)
                    return Properties.ModVariables[0].Value;
                return string.Empty;
            }
            set
            {
                // No count check here; the row is only browsable while Show_TMOD_Vrbl0 confirms
                // that index 0 exists. The setters for indexes 1 to 4 below work the same way.
                Properties.ModVariables[0].Value = value;
            }
        }
        [SortHint(52),
        LocDescription(Strings.ID.ptTMOD_FILE_DESC),
        CategorySortHint(Strings.ID.ptTMOD_CATEGORY, CATEGORY_TMOD),
        DynamicBrowsable("Show_TMOD_Vrbl1"),
        ImportBlacklist(LormeNix.DisplayProperties.ImportFormat.IntegrationCRD),
        DynamicDisplayName("TMOD_Vrbl1_Name")]
        public string TModVrbl1
        {
            get
            {
                if (Properties.ModVariables != null && Properties.ModVariables.Count > 1)
                    return Properties.ModVariables[1].Value;
                return string.Empty;
            }
            set
            {
                Properties.ModVariables[1].Value = value;
            }
        }
        [SortHint(53),
        LocDescription(Strings.ID.ptTMOD_FILE_DESC),
        CategorySortHint(Strings.ID.ptTMOD_CATEGORY, CATEGORY_TMOD),
        DynamicBrowsable("Show_TMOD_Vrbl2"),
        ImportBlacklist(LormeNix.DisplayProperties.ImportFormat.IntegrationCRD),
        DynamicDisplayName("TMOD_Vrbl2_Name")]
        public string TModVrbl2
        {
            get
            {
                if (Properties.ModVariables != null && Properties.ModVariables.Count > 2)
                    return Properties.ModVariables[2].Value;
                return string.Empty;
            }
            set
            {
                Properties.ModVariables[2].Value = value;
            }
        }
        [SortHint(54),
        LocDescription(Strings.ID.ptTMOD_FILE_DESC),
        CategorySortHint(Strings.ID.ptTMOD_CATEGORY, CATEGORY_TMOD),
        DynamicBrowsable("Show_TMOD_Vrbl3"),
        ImportBlacklist(LormeNix.DisplayProperties.ImportFormat.IntegrationCRD),
        DynamicDisplayName("TMOD_Vrbl3_Name")]
        public string TModVrbl3
        {
            get
            {
                if (Properties.ModVariables != null && Properties.ModVariables.Count > 3)
                    return Properties.ModVariables[3].Value;
                return string.Empty;
            }
            set
            {
                Properties.ModVariables[3].Value = value;
            }
        }
        [SortHint(55),
        LocDescription(Strings.ID.ptTMOD_FILE_DESC),
        CategorySortHint(Strings.ID.ptTMOD_CATEGORY, CATEGORY_TMOD),
        DynamicBrowsable("Show_TMOD_Vrbl4"),
        ImportBlacklist(LormeNix.DisplayProperties.ImportFormat.IntegrationCRD),
        DynamicDisplayName("TMOD_Vrbl4_Name")]
        public string TModVrbl4
        {
            get
            {
                if (Properties.ModVariables != null && Properties.ModVariables.Count > 4)
                    return Properties.ModVariables[4].Value;
                return string.Empty;
            }
            set
            {
                Properties.ModVariables[4].Value = value;
            }
        }

        /// <summary>
        /// Starts from an empty record with no building code, so the material child also receives a
        /// null building code.
        /// </summary>
        public DisplayPropertiesPlane()
            : base()
        {
            this.properties = new PropertiesPlane();
            this.leftEndCut.selectedDetail = 1;
            this.rightEndCut.selectedDetail = 1;
            this.ohdet.selectedDetail = 0;
            SetupCompositeProperties();
        }

        /// <summary>
        /// Chains to the record and building code constructor, which stores p.CreateCopy() and
        /// builds the children once. It then copies four flags and rebuilds the children, because
        /// the first build ran before pitchMthd, which IsVertical depends on, was set.
        /// </summary>
        public DisplayPropertiesPlane(DisplayPropertiesPlane dispProps)
            : this(dispProps.Properties, dispProps.buildingCode)
        {
            if (dispProps != null)
            {
                this.pitchMthd = dispProps.pitchMthd;
                // Assigns the field directly, so the InApplyToWallsMode setter's side effects
                // (SetHeelOffset and clearing autosolve) do not run here.
                this.inApplyToWallsMode = dispProps.inApplyToWallsMode;
                this.InEditMode = dispProps.InEditMode;
                this.fillCutConsiderNonLoadBearingWalls = dispProps.fillCutConsiderNonLoadBearingWalls;
            }

            SetupCompositeProperties();
        }

        //This is to be used for account level settings. 
        public DisplayPropertiesPlane(PropertiesPlane p)
            : this(p, (LormeNix.Engineering.BuildingCode.IBuildingCode)null)
        {
        }

        /// <summary>
        /// Only this constructor supplies the reference object and elevation shown by the read-only
        /// reference rows.
        /// </summary>
        public DisplayPropertiesPlane(PropertiesPlane properties, LormeNix.Engineering.BuildingCode.IBuildingCode buildingCode, string referenceObject, float referenceElevation)
            : this(properties, buildingCode)
        {
            this.referenceObject = referenceObject;
            this.referenceElevation = referenceElevation;
        }

        public DisplayPropertiesPlane(PropertiesPlane p, LormeNix.Engineering.BuildingCode.IBuildingCode buildingCode)
            : base()
        {
            // A null record is replaced by a fresh PropertiesPlane; otherwise the plane stores
            // p.CreateCopy().
            if (p == null)
            {
                this.properties = new PropertiesPlane();
            }
            else
            {
                this.properties = p.CreateCopy();
            }
            this.leftEndCut.selectedDetail = 1;
            this.rightEndCut.selectedDetail = 1;
            this.ohdet.selectedDetail = 0;
            // The building code is set before SetupCompositeProperties because the material child
            // is built with it there.
            this.buildingCode = buildingCode;
            SetupCompositeProperties();
        }

        public void SetupCompositeProperties()
        {
            // Rebuilds the children in a fixed order: fascia, structural fascia, materials (roofs
            // and ceilings only), additional products, overhang end detail and heel detail. Each
            // is gated by its Browsable* property, and the pass ends with
            // UpdateCompositeProperties to set their visibility.
            this.CompositeProperties.Clear();

            if (BrowsablePlaneAutoFascia)
            {
                DisplayPropertiesPlaneAutoFascia planeAutoFascia = new DisplayPropertiesPlaneAutoFascia(this.properties.AutoFasciaProperties);
                planeAutoFascia.CategoryName = FasciaCategory;
                planeAutoFascia.CategoryHint = this.FaciaCategoryHint;
                planeAutoFascia.PropertyValueChanged += FasciaPropertiesChanged;
                // HasFascia is what UpdateCompositeProperties tests before tying the child's
                // visibility to IsVertical.
                planeAutoFascia.HasFascia = this.properties.IsRoof;
                planeAutoFascia.OnNorthlight = this.properties.IsNorthlight;
                this.CompositeProperties.Add(planeAutoFascia);
            }

            if (BrowsablePlaneAutoStructuralFascia)
            {
                DisplayPropertiesPlaneAutoStructFascia planeStructAutoFascia = new DisplayPropertiesPlaneAutoStructFascia(this.properties.AutoStructFasciaProperties);
                planeStructAutoFascia.CategoryName = this.StructuralFasciaCategory;
                planeStructAutoFascia.CategoryHint = this.StructuralFasciaCategoryHint;
                planeStructAutoFascia.PropertyValueChanged += this.StructFasciaPropertiesChanged;
                planeStructAutoFascia.HasFascia = this.properties.IsRoof;
                planeStructAutoFascia.OnNorthlight = this.properties.IsNorthlight;
                this.CompositeProperties.Add(planeStructAutoFascia);
            }

            if (BrowsableRoofMaterialProperties)
            {
                if (this.IsRoof || this.IsCeiling)
                {
                    DisplayRoofMaterialProperties roofMaterialProps = new DisplayRoofMaterialProperties(this.properties, this.buildingCode);
                    roofMaterialProps.CategoryName = this.MaterialCategory;
                    roofMaterialProps.CategoryHint = this.MaterialCategoryHint;
                    roofMaterialProps.PropertyValueChanged += MaterialPropertiesChanged;

                    this.CompositeProperties.Add(roofMaterialProps);
                }
            }

            if (this.BrowsableAdditionalProducts)
            {
                // Stores the updated product selections on the record and raises this object's
                // PropertyValueChanged, matching what the named fascia and material handlers do.
                DisplayAdditionalProducts.ProductSpecificationsModifiedHandler selectionChangedHander = delegate (ProductSpecificationCollection updatedProductSelections)
                {
                    this.properties.AdditionalProducts = updatedProductSelections;
                    if (this.PropertyValueChanged != null)
                    {
                        this.PropertyValueChanged(this);
                    }
                };

                // The products child is labelled with the localized materials category text and
                // shares MaterialCategoryHint, cast to int, with the material child.
                DisplayAdditionalProducts additionalProd = new DisplayAdditionalProducts(this.properties.AdditionalProducts, selectionChangedHander,
                    LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ptMATERIALSCATEGORY), (int) MaterialCategoryHint, 100);
                this.CompositeProperties.Add(additionalProd);
            }

            if (BrowsableOverhangEndDetailProperties)
            {

                // The factory receives the record's current overhang end detail properties. The
                // display object it returns is kept in the field so that GetBaseProperties can
                // pull its values back.
                this.displayOverhangEndDetailProperties = Daldaren.ServiceInterfaces.Truss.RoofTrussDetailPropertiesFactory.CreateOverhangDetailDisplayProperties(this.Properties.OverhangEndDetailProperties,
                    99, LocalizedStrings.Strings.ID.ptROOF_OVERHANG_END_DETAIL_COMMAND_CATEGORY, 100);
                this.CompositeProperties.Add(this.displayOverhangEndDetailProperties);
            }

            if (BrowsableHeelDetailSelection)
            {
                // Same pattern for the heel detail, with the section dependent properties category
                // as a second category for the factory.
                this.displayHeelDetailProperties = Daldaren.ServiceInterfaces.Truss.RoofTrussDetailPropertiesFactory.CreateHeelDetailDisplayProperties(this.Properties.HeelDetailProperties,
                    96, LocalizedStrings.Strings.ID.ptROOF_HEEL_DETAIL_COMMAND_INPUT_DESCRIPTION, 98, LocalizedStrings.Strings.ID.ptSECTION_DEPENDENT_PROPERTIES_CATEGORY, 97);
                this.CompositeProperties.Add(this.displayHeelDetailProperties);
            }

            UpdateCompositeProperties();
        }

        void FasciaPropertiesChanged(LormeNix.DisplayProperties.IDisplayProperties displayProps)
        {
            // The 'as' cast relies on this handler being subscribed only to the fascia child. Its
            // Properties are written into the record before listeners are told, so they see the
            // updated record.
            DisplayPropertiesPlaneAutoFascia planeAutoFascia = displayProps as DisplayPropertiesPlaneAutoFascia;
            this.properties.AutoFasciaProperties = planeAutoFascia.Properties;
            if (this.PropertyValueChanged != null)
            {
                this.PropertyValueChanged(this);
            }
        }

        void StructFasciaPropertiesChanged(LormeNix.DisplayProperties.IDisplayProperties displayProps)
        {
            // Subscribed only to the structural fascia child, and writes that child's properties
            // back before raising the event.
            DisplayPropertiesPlaneAutoStructFascia planeAutoFascia = displayProps as DisplayPropertiesPlaneAutoStructFascia;
            this.properties.AutoStructFasciaProperties = planeAutoFascia.Properties;
            if (this.PropertyValueChanged != null)
            {
                this.PropertyValueChanged(this);
            }
        }

        void MaterialPropertiesChanged(LormeNix.DisplayProperties.IDisplayProperties displayProps)
        {
            // Copies the material child's RoofMaterialProps onto the record before raising
            // PropertyValueChanged with this plane as the sender.
            DisplayRoofMaterialProperties materialProps = displayProps as DisplayRoofMaterialProperties;
            this.properties.RoofMaterialProps = materialProps.RoofMaterialProps;
            if (this.PropertyValueChanged != null)
            {
                this.PropertyValueChanged(this);
            }
        }

        private void UpdateCompositeProperties()
        {
            // Fascia children with HasFascia are shown only when the plane is not vertical.
            // Material children are made browsable for roof or ceiling material types and left
            // unchanged otherwise. Other children are never touched. Example: a roof at vertical
            // pitch with UPNONE hides both fascia children.
            foreach (LormeNix.DisplayProperties.DisplayPropertiesBase dispProp in this.CompositeProperties)
            {
                DisplayPropertiesPlaneAutoFascia autoFascia = dispProp as DisplayPropertiesPlaneAutoFascia;
                if (autoFascia != null && autoFascia.HasFascia)
                {
                    dispProp.Browsable = !this.IsVertical;
                    continue;
                }
                DisplayPropertiesPlaneAutoStructFascia autoStructFascia = dispProp as DisplayPropertiesPlaneAutoStructFascia;
                if (autoStructFascia != null && autoStructFascia.HasFascia)
                {
                    dispProp.Browsable = !this.IsVertical;
                    continue;
                }
                DisplayRoofMaterialProperties roofMaterial = dispProp as DisplayRoofMaterialProperties;
                if (roofMaterial != null)
                {
                    if (roofMaterial.RoofMaterialProps.PlaneType != PlaneType.Roof && roofMaterial.RoofMaterialProps.PlaneType != PlaneType.Ceiling)
                        continue;
                    dispProp.Browsable = true;
                }
            }
        }

        void ResetBaseImages()
        {
            // Clears lbd's image stack and refills it on each LowerBearing read: overhang first,
            // then right end cut, then left end cut, with the top image index set to 0.
            this.lbd.BaseImages.Clear();
            this.lbd.BaseImages.Add(this.ohdet.CurrentImage);
            this.lbd.BaseImages.Add(rightEndCut.CurrentImage);
            this.lbd.BaseImages.Add(leftEndCut.CurrentImage);
            this.lbd.BaseImageIndexTopZ = 0;
        }

        public int ViewedAsDesignedDialogState
        {
            // Write-only bridge that stores a dialog state number in viewedAsDesignedDialog.
            set
            {
                this.viewedAsDesignedDialog = value;
            }
        }

        public void ResetRoofMaterials()
        {
            // Calls ResetMaterials on every material child found. When no material child was
            // created, nothing happens.
            foreach (LormeNix.DisplayProperties.DisplayPropertiesBase dispProp in this.CompositeProperties)
            {
                if (dispProp is DisplayRoofMaterialProperties)
                {
                    DisplayRoofMaterialProperties materialProps = dispProp as DisplayRoofMaterialProperties;
                    materialProps.ResetMaterials();
                }
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return "Plane";
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return "Plane"; }
        }

        #region IDisplayPropertiesBase Members

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            // Only the detail children are pulled here. The fascia, material and product children
            // write back to the record through their change handlers on every edit.
            if (displayOverhangEndDetailProperties != null)
            {
                this.properties.OverhangEndDetailProperties = this.displayOverhangEndDetailProperties.GetBaseProperties();
            }
            if (displayHeelDetailProperties != null)
            {
                this.properties.HeelDetailProperties = this.displayHeelDetailProperties.GetBaseProperties();
            }
            return this.properties;
        }

        #endregion

        #region Command Specific / Used at Command Tool

        [Browsable(false)]
        public override LormeNix.DisplayProperties.DisplayPropertiesState PropertyState
        {
            get
            {
                return base.PropertyState;
            }
            set
            {
                // Entering New or ApplyingEdits gives the record a fresh SchemeID, which is also
                // what IPropertiesUsedInSchemedCommands.ID returns. Other states keep the current
                // ID.
                base.PropertyState = value;

                if ((value == LormeNix.DisplayProperties.DisplayPropertiesState.New) ||
                    (value == LormeNix.DisplayProperties.DisplayPropertiesState.ApplyingEdits))
                {
                    this.Properties.SchemeID = Guid.NewGuid();
                }
            }
        }

        #endregion

        #region ILibrarySettingsAccessorConsumer Members

        LormeNix.Settings.ILibrarySettingsAccessor librarySettingsAccessor;
        [Browsable(false)]
        public LormeNix.Settings.ILibrarySettingsAccessor LibrarySettingsAccessor
        {
            get
            {
                return librarySettingsAccessor;
            }
            set
            {
                librarySettingsAccessor = value;
            }
        }
        #endregion

        #region IPropertiesUsedInSchemedCommands Members

        Guid IPropertiesUsedInSchemedCommands.ID
        {
            // Explicit interface member that exposes the record's SchemeID, renewed by the
            // PropertyState setter.
            get { return this.Properties.SchemeID; }
        }

        string IPropertiesUsedInSchemedCommands.SchemeName
        {
            // Reads and writes the same SchemeUsed that the DisplayPlaneSchemes row edits.
            get
            {
                return this.Properties.SchemeUsed;
            }
            set
            {
                this.Properties.SchemeUsed = value;
            }
        }

        #endregion


    }
}
