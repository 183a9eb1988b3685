/*
 * Builds the framing for a junction, the place where another wall butts into or meets an end of
 * the parent wall, and keeps that framing in step when the wall is moved, mirrored, broken or
 * merged. The junction takes its location from its connection objects, or, when it has none, from
 * butting regions stored at manual input. Fabricate measures the span the junction needs and clips
 * it to the wall's available regions. It then passes the result to FabricateJunctionTemplate,
 * which picks a template through a fabrication helper and builds studs, blocks and rungs as
 * internal entities. Ladder templates build nothing on the first call and are built on the next
 * call, which can also replace existing studs with ladder studs. Fields such as shiftOffset,
 * triedTemplates, forceWidthAdjust and lateFabricationFlag carry state across Fabricate calls and
 * across the recursive template attempts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Daldaren.Commonwall.BusinessEntities;
using Daldaren.Commonwall.Utilities;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;
using LormeNix.ModeledWall.Interface;

#pragma warning disable 618

namespace Daldaren.Entity
{
    using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;
    /// <summary>
    /// Loading and saving go through ISerializable: the private constructor and GetObjectData both
    /// call SerializeHelper, and OnDeserialization finishes the setup. The NonSerialized caches,
    /// such as _wallProgramSettings and nailingWidthRegions, are filled again on demand by their
    /// getters.
    /// </summary>
    [Serializable]
    internal class Junction : WoodWallComponentEntity, IJunction, IOptionModify, ISerializable
    {
        /// <summary>
        /// Backing store for Properties. The getter creates it on first read.
        /// FindBestFabricationTemplate also replaces it through an out parameter each time a
        /// template is fabricated, so a reference taken before fabrication may no longer be the
        /// live object afterwards.
        /// </summary>
        private JunctionProperties properties;
        /// <summary>
        /// Cached lookup of the program-level wall settings. It is not serialized, so after
        /// loading, WallProgramSettings fetches it again on first use.
        /// </summary>
        [NonSerialized]private WallProgramLevelProperties _wallProgramSettings;
        /// <summary>
        /// The three butt regions are read only when the junction is manually input (it has no
        /// connection objects). The constructors copy them, ShiftButtRegions moves them, and
        /// TogglePrimarySecondarySide swaps the primary and secondary ones.
        /// </summary>
        private Region2D buttPrimaryRegion = null;
        private Region2D buttSecondaryRegion = null;
        private Region2D buttAllRegion = null;
        /// <summary>
        /// Total horizontal distance the user has dragged an automatic junction, added up in
        /// Shift(distance, wallStart, wallEnd).
        /// </summary>
        private float shiftOffset = 0;
        /// <summary>
        /// The shiftOffset value that has already been applied to a fabricated template.
        /// FabricateJunctionTemplate shifts the template only by the difference. Example: after
        /// drags of 2 and then 3, shiftOffset is 5 and previousShiftOffset is 2, so the next
        /// fabrication shifts by 3 and then records 5.
        /// </summary>
        private float previousShiftOffset = 0;
        /// <summary>
        /// Decides where the junction anchors: the Start* kinds anchor at the wall's left bound,
        /// the End* kinds at its right bound, and Butting and None at the centre of the butted
        /// regions.
        /// </summary>
        private JunctionType junctionType = JunctionType.Butting;
        /// <summary>
        /// Critical stud regions that a whole junction may be replaced by (see
        /// CanJunctionBeReplacedByCriticalStud). The getter returns an empty collection while this
        /// field is null.
        /// </summary>
        [NonSerialized]private Region2DCollection criticalStudRegions = null;
        /// <summary>
        /// Set when the user assigns display properties or mirrors the junction. It is cleared by
        /// ResetForRebuild, and it stops FindBestFabricationTemplate's automatic choice and the
        /// FIELD IN fallback.
        /// </summary>
        private bool userEditedProperties = false;
        /// <summary>
        /// Start coordinate captured by ForceJunctionLocationToStay. It is used only while
        /// forceOriginalStartLocation is set.
        /// </summary>
        [NonSerialized]private float originalJunctionStart = 0;
        [NonSerialized]private bool forceOriginalStartLocation = false;
        /// <summary>
        /// When true, AllowDeletion lets Delete remove an automatic junction instead of only
        /// resetting it.
        /// </summary>
        [NonSerialized]private bool forceDeletion = false;
        /// <summary>
        /// Set by every user drag through Shift(distance, wallStart, wallEnd). The copy constructor
        /// carries it over through the combined UserChangedJunction getter.
        /// </summary>
        private bool userChangedJunction = false;
        /// <summary>
        /// When set, Fabricate switches a fixed-ladder template to the wall's alternate ladder
        /// template before building.
        /// </summary>
        private bool forceFixedLadderToUseAlternate = false;
        /// <summary>
        /// Regions that CalcNailingWidth snaps the needed extents to. It is filled from outside
        /// through the NailingWidthRegions setter.
        /// </summary>
        [NonSerialized]private Region2DCollection nailingWidthRegions = null;
        /// <summary>
        /// Two-step switch for ladder templates. The first fabrication only sets it and builds
        /// nothing. The next one builds the ladder and clears it. LateFabricationFlag exposes its
        /// value.
        /// </summary>
        [NonSerialized]private bool lateFabricationFlag = false; 
        /// <summary>
        /// Starts true and is passed to the fabrication helper. Fabricate clears it after each
        /// build. ResetForRebuild, a change of template or flat facing, and the fallback retries
        /// set it again.
        /// </summary>
        [NonSerialized]private bool forceWidthAdjust = true;
        /// <summary>
        /// Set when an alternate ladder template succeeds inside FabricateJunctionTemplate.
        /// Fabricate then removes interfering common studs and clears the flag.
        /// </summary>
        [NonSerialized]private bool removeInterferingCommons = false;
		/// <summary>
		/// Version byte written with the object. OnDeserialization compares it with
		/// SerializedVersion to decide whether the older connection check must run.
		/// </summary>
		private byte FileSerializedVersion;
        private string _changedInOption;
        private OptionChangeType _changeTypeInOption;

        /// <summary>
        /// The values are ordered, so the check "version &lt;= ConnectionReferences" picks out
        /// files saved before Current.
        /// </summary>
        private enum SerializedVersion : byte
        {
            ConnectionReferences = 0, // Was stored as type, but changed to ConnectionReferences
            Current = 1
        }
        #region IJunction Implementation

        /// <summary>
        /// Which edge of a manual butted region the template anchors to: Left uses XStart, Right
        /// uses XEnd, and Middle uses the centre. Automatic butting junctions always use the
        /// centre.
        /// </summary>
        private InputJustificationEnum manuallyInputJustification = InputJustificationEnum.Middle;
        /// <summary>
        /// Names of the templates already tried during one fabrication. It stops
        /// FabricateJunctionTemplate from recursing into the same template twice.
        /// FabricateFromJunctionTemplate resets it before each top-level attempt.
        /// </summary>
        [NonSerialized]private List<string> triedTemplates = new List<string>();

        /// <summary>
        /// Comes from Properties and may be null. Many members check for null before using it.
        /// </summary>
        public IJunctionTemplate Template
        {
            get 
            {
                return Properties.Template;
            }
        }

        public JunctionProperties Properties
        {
            // The lazy creation means Properties never returns null, although the properties field
            // itself can still be null before the first read.
            get 
            {
                if (properties == null)
                {
                    properties = new JunctionProperties();
                }
                return properties;
            }
			set
			{
			    properties = value;
			}
        }

        public WallProgramLevelProperties WallProgramSettings
        {
            // The settings come from a process-wide lookup by type. The as cast leaves the cache
            // null if the result is of another type, and in that case the lookup runs again on
            // every read.
            get
            {
                if (_wallProgramSettings == null)
                {
                    _wallProgramSettings = ProgramSettings.GetProgramSetting(typeof(WallProgramLevelProperties)) as WallProgramLevelProperties;
                }
                return _wallProgramSettings;
            }
        }

        public Region2D FabricationPrimaryRegion
        {
            // Each of the three regions passes its stored manual region plus the side filter. For
            // an automatic junction the stored region is ignored and the connection objects
            // decide.
            get
            {
                return FabricationRegion(buttPrimaryRegion, FlatFacingEnum.Primary);
            }
        }

        public Region2D FabricationSecondaryRegion
        {
            get
            {
                return FabricationRegion(buttSecondaryRegion, FlatFacingEnum.Secondary);
            }
        }

        public Region2D FabricationAllRegion
        {
            get
            {
                return FabricationRegion(buttAllRegion, FlatFacingEnum.Any);
            }
        }

        /// <summary>
        /// primary side of this junction's region should be as large as it can be base on what is connected to this junction.
        /// </summary>
        private Region2D FabricationRegion(Region2D manualRegion, FlatFacingEnum buttedSide)
        {
            // Gets the x range of the butted region. For an automatic junction it is the union of
            // the connection extents on the requested side. For a manual one it is the stored
            // region. Either way it may be resized to the nailing width. The result is null when
            // there is nothing to cover.
            Region2D retRegion = null;
            float start = 0;
            float end = 0;

            bool regionCreated = false;

            if (!IsManuallyInput)
            {
                // We need to determine what is touching each side of this junction
                start = float.PositiveInfinity;
                end = float.NegativeInfinity;

                foreach (JunctionConnectionObject conn in ConnectionObjects)
                {
                    // Any takes every connection, and Primary or Secondary filters on
                    // conn.PrimarySide. Example: primary connections at 10–14 and 20–24 give one
                    // region from 10 to 24, gap included.
                    if (buttedSide == FlatFacingEnum.Any ||
                        (buttedSide == FlatFacingEnum.Primary && conn.PrimarySide) ||
                        (buttedSide == FlatFacingEnum.Secondary && !conn.PrimarySide))
                    {
                        if (conn.Start < start)
                        {
                            start = conn.Start;
                        }
                        if (conn.End > end)
                        {
                            end = conn.End;
                        }
                        regionCreated = true;
                    }
                }
            }
            else if (manualRegion != null)
            {
                regionCreated = true;
                start = manualRegion.XStart;
                end = manualRegion.XEnd;
            }
            // A zero-width or inverted range gives no region. Example: a manual region from 12 to
            // 12 returns null even though regionCreated is true.
            if (regionCreated && end > start)
            {
                UpdateManualOverrideLocation(ref start, ref end);
                // Only the x range changes from one call to the next. Both ends use the same
                // second and third constructor arguments.
                retRegion = new Region2D(start, 0, 8f,
                                         end, 0, 8f);
            }
            return retRegion;
        }

        private void UpdateManualOverrideLocation(ref float start, ref float end)
        {
            // Resizes the range only for manual junctions. Example with NailingWidth 4 and range
            // 10–16: Butting centres it at 13 to give 11–15, the Start* kinds keep the start to
            // give 10–14, and the End* kinds keep the end to give 12–16.
            if (IsManuallyInput)
            {
                switch (junctionType)
                {
                    case JunctionType.Butting:
                        float middle = .5f * (start + end);
                        start = middle - (Properties.NailingWidth / 2);
                        end = middle + (Properties.NailingWidth / 2);
                        break;
                    case JunctionType.StartCorner:
                    case JunctionType.StartMidJunctionBreak:
                    case JunctionType.StartSideBreak:
                        end = start + Properties.NailingWidth;
                        break;
                    case JunctionType.EndCorner:
                    case JunctionType.EndMidJunctionBreak:
                    case JunctionType.EndSideBreak:
                        start = end - Properties.NailingWidth;
                        break;
                    case JunctionType.None:
                        // nothing to do
                        break;
                }
            }
        }

        /// <summary>
        /// Zero locates the center of the junction around the wall elevation line.  Negative numbers are left of the line.
        /// Regardless of left hand or right hand wall, if the junction is manually input, Regions would already have been defined.
        /// </summary>
        public float CenterOfAll
        {
            get
            {
                // Goes through FabricationAllRegion, so for a manual junction the value reflects
                // any nailing-width resize. With no region it returns 0, the same value as a
                // junction centred on the line.
                Region2D buttedRegion = FabricationAllRegion;
                if (buttedRegion == null)
                {
                    return 0;
                }
                else
                {
                    return buttedRegion.CenterX; // The center already handles multiple butting regions
                }
            }
        }

        private IWoodWall ButtedWall
        {
            get
            {
                // Returns the wall that contains this junction. All the stud lookups in this class
                // (GetNearestStartStudLocation and similar) run against this wall.
                return parentWall;
            }
        }

        public bool IsStartType()
        {
            // Only the three Start* kinds return true. Butting and None are neither start nor end
            // types.
            switch (junctionType)
            {
                case JunctionType.StartCorner:
                case JunctionType.StartMidJunctionBreak:
                case JunctionType.StartSideBreak:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsEndType()
        {
            switch (junctionType)
            {
                case JunctionType.EndCorner:
                case JunctionType.EndMidJunctionBreak:
                case JunctionType.EndSideBreak:
                    return true;
                default:
                    return false;
            }
        }

        public Daldaren.Entity.JunctionType JunctionType
        {
            get { return junctionType; }
            set { junctionType = value; }
        }

        private IntersectionJobProperties WallIntersectionProps
        {
            get
            {
                // Without a parent wall each read builds a fresh default object, so values set on
                // it are not kept.
                IntersectionJobProperties interProps;
                if(parentWall != null)
                {
                    interProps = parentWall.WallIntersectionProps;
                }
                else
                {
                    interProps = new IntersectionJobProperties(); // use defaults if we don't have a wall
                }
                return interProps;
            }
        }

        public Region2DCollection CriticalStudRegions
        {
            get 
            {
                // While the field is null a new empty collection is returned and not stored, so
                // changes to that returned collection do not stick until a collection has been
                // assigned.
                Region2DCollection critStudReg = criticalStudRegions;
                if (criticalStudRegions == null)
                {
                    critStudReg = new Region2DCollection(); 
                }
                return critStudReg;
            }
            set { criticalStudRegions = value; }
        }

        private Region2DCollection NailerRegions
        {
            get
            {
                // Rebuilt on every read from the parent wall's CriticalStuds components flagged as
                // nailers. It takes ParentWall for granted.
                Region2DCollection cols = new Region2DCollection();
                foreach (CriticalStuds cs in ParentWall.Entities.Filter(false, typeof(CriticalStuds)))
                {
                    if (cs.IsNailer)
                    {
                        cols.Add(cs.Regions);
                    }
                }
                return cols;
            }
        }

        public bool UserEditedProperties
        {
            get
            {
                // A manual junction always counts as user-edited, whatever the field holds.
                return IsManuallyInput || userEditedProperties;
            }

            private set
            {
                userEditedProperties = value;
            }
        }

        public void WidthAdjustDuringFabrication(bool shouldAdjust)
        {
            // Sets forceWidthAdjust directly. Fabricate clears it again after the next build.
            forceWidthAdjust = shouldAdjust;
        }

        internal void ForceJunctionLocationToStay()
        {
            // Captures the current start through Extents. The next FabricateJunctionTemplate then
            // shifts the chosen template so its Start lands on this value. The end value is
            // discarded.
            forceOriginalStartLocation = true;
            float end = 0;
            Extents(out originalJunctionStart, out end);
        }

        internal bool ForceDeletion
        {
            get { return forceDeletion; }
            set { forceDeletion = value; }
        }

        private bool UserChangedJunction
        {
            get
            {
                // True if the junction is manual, its properties were edited, or it was dragged.
                // Regions uses it to prefer UserModifiedRegions, and the fit and shift logic uses
                // it to leave user choices alone.
                return UserEditedProperties || userChangedJunction;
            }

            set { userChangedJunction = value; }
        }

        internal string OldJunctionName
        {
            get
            {
                // Reads the properties field directly and not through the lazy Properties getter.
                return properties.OldTemplateName;
            }
        }

        internal bool ForceFixedLadderToUseAlternate
        {
            get { return forceFixedLadderToUseAlternate; }
            set { forceFixedLadderToUseAlternate = value; }
        }

        public Region2DCollection NailingWidthRegions
        {
            get
            {
                // Created empty on first read, so callers can add to it without a null check.
                if (nailingWidthRegions == null)
                {
                    nailingWidthRegions = new Region2DCollection();
                }
                return nailingWidthRegions;
            }
            set { nailingWidthRegions = value; }
        }

        #endregion IJunction Implementation

        #region Constructors

        public Junction()
        {
            // Stamps the current version so a later GetObjectData and reload does not run the
            // older connection check.
            FileSerializedVersion = (byte)SerializedVersion.Current;
        }

        /// <summary>
        /// used manual input button junction
        /// </summary>
        public Junction(Region2D buttPrimaryReg, Region2D buttSecondaryReg, Region2D buttAllReg, JunctionType junctionType,
                        JunctionProperties props, InputJustificationEnum inputJust)
        {
            // A manual junction keeps no connection objects, so IsManuallyInput is true. The
            // regions are copied so that later moves of this junction leave the caller's regions
            // as they were.
            FileSerializedVersion = (byte)SerializedVersion.Current;
            if (buttPrimaryReg != null)
            {
                buttPrimaryRegion = new Region2D(buttPrimaryReg);
            }
            if (buttSecondaryReg != null)
            {
                buttSecondaryRegion = new Region2D(buttSecondaryReg);
            }
            if (buttAllReg != null)
            {
                buttAllRegion = new Region2D(buttAllReg);
            }
            this.junctionType = junctionType;
            // Properties are copied and not shared. Edits on this junction do not reach the props
            // the caller passed in.
            Properties = new JunctionProperties(props);
            manuallyInputJustification = inputJust;
            // Links the template back to this junction as its containing component. The copy and
            // deserialization paths do the same.
            SetTemplateOwner();
        }

        /// <summary>
        /// auto button junctions
        /// </summary>
        public Junction(ConnectionObjectList connections, JunctionType junctionType, JunctionProperties props)
        {
            FileSerializedVersion = (byte)SerializedVersion.Current;
            // Adding the connections makes IsManuallyInput false. From then on the butted region
            // comes from the connection extents.
            ConnectionObjects.AddRange(connections);
            this.junctionType = junctionType;
            Properties = new JunctionProperties(props);
            SetTemplateOwner();
        }

        protected Junction(Junction junctionToCopy)
            : base(junctionToCopy)
        {
            FileSerializedVersion = (byte)SerializedVersion.Current;
            junctionType = junctionToCopy.junctionType;
            shiftOffset = junctionToCopy.shiftOffset;
            previousShiftOffset = junctionToCopy.previousShiftOffset;
            forceWidthAdjust = junctionToCopy.forceWidthAdjust;
            // Copies through the UserChangedJunction getter, which also counts edited properties
            // and manual input. A copy of an edited or manual junction therefore starts as
            // "changed" even though userEditedProperties itself keeps its false default.
            userChangedJunction = junctionToCopy.UserChangedJunction;
            forceFixedLadderToUseAlternate = junctionToCopy.forceFixedLadderToUseAlternate;
            // Each region is copied deeply, so shifting the copy does not move the original.
            buttAllRegion = (junctionToCopy.buttAllRegion == null) ? null : new Region2D(junctionToCopy.buttAllRegion);
            buttPrimaryRegion = (junctionToCopy.buttPrimaryRegion == null) ? null : new Region2D(junctionToCopy.buttPrimaryRegion);
            buttSecondaryRegion = (junctionToCopy.buttSecondaryRegion == null) ? null : new Region2D(junctionToCopy.buttSecondaryRegion);
            properties = new JunctionProperties(junctionToCopy.properties);
            SetTemplateOwner();
        }

        private Junction(SerializationInfo info, StreamingContext context)
        {
            // SerializeHelper fills the fields from the stream. OnDeserialization then relinks the
            // template and checks the version.
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion Constructors

        public void ResetButtingRegion(Region2D reg)
        {
            // Has no effect on automatic junctions, whose region comes from their connections, and
            // no effect when reg is null.
            if (IsManuallyInput && (reg != null))
            {
                buttAllRegion = new Region2D(reg);
            }
        }

        private void FabricateFromJunctionTemplate(IJunctionTemplate template, out float start, out float end, bool notify)
        {
            // Finds reference locations and the needed span on each side, clips them to the
            // available regions, and sets the nailing width. It then calls
            // FabricateJunctionTemplate, which produces start and end; on the early return both
            // stay at the primary reference location.
            float farthestWallLeft = AvailableRegions.StartMostX;
            float farthestWallRight = AvailableRegions.EndMostX;

            // The usable range is pulled in at each end by the corner setback plus the pad offset.
            // Example: available 0–120 with a start setback of 1.5 and a start pad of 0.5 gives a
            // left bound of 2.
            float cornerSetbackStart = parentWall.Properties.StartCornerJunctionSetback + parentWall.Properties.StartPadOffset;
            float cornerSetbackEnd = parentWall.Properties.EndCornerJunctionSetback + parentWall.Properties.EndPadOffset;

            farthestWallLeft += cornerSetbackStart;
            farthestWallRight -= cornerSetbackEnd;

            float primaryRefLocation;
            float secondaryRefLocation;
            InputJustificationEnum inputJust;
            // Start and End kinds anchor at the trimmed wall bound with Left or Right
            // justification. Their mirroring follows the side the wall starts from, so it is
            // opposite for start and end kinds.
            switch (junctionType)
            {
                case JunctionType.StartCorner:
                case JunctionType.StartMidJunctionBreak:
                case JunctionType.StartSideBreak:
                    primaryRefLocation = secondaryRefLocation = farthestWallLeft;
                    inputJust = InputJustificationEnum.Left;
                    Properties.IsMirrored = ParentWall.StartsAtRightEnd;
                    break;
                case JunctionType.EndCorner:
                case JunctionType.EndMidJunctionBreak:
                case JunctionType.EndSideBreak:
                    primaryRefLocation = secondaryRefLocation = farthestWallRight;
                    inputJust = InputJustificationEnum.Right;
                    Properties.IsMirrored = !ParentWall.StartsAtRightEnd;
                    break;
                default:
                    // buttAllRegion is passed as the manual region for both sides.
                    // FabricationRegion reads it only for manual junctions; otherwise the
                    // connections on each side decide.
                    Region2D primaryButtedRegion = FabricationRegion(buttAllRegion, FlatFacingEnum.Primary);
                    Region2D secondaryButtedRegion = FabricationRegion(buttAllRegion, FlatFacingEnum.Secondary);
                    // if either butted region is null; use the non-null copy.
                    if (primaryButtedRegion == null)
                    {
                        primaryButtedRegion = secondaryButtedRegion;
                    }
                    else if (secondaryButtedRegion == null)
                    {
                        secondaryButtedRegion = primaryButtedRegion;
                    }
                    if (IsManuallyInput)
                    {
                        // Example for a primary region of 10–14: Left gives 10, Right gives 14,
                        // and Middle gives 12.
                        switch (manuallyInputJustification)
                        {
                            case InputJustificationEnum.Left:
                                primaryRefLocation = primaryButtedRegion.XStart;
                                secondaryRefLocation = secondaryButtedRegion.XStart;
                                inputJust = InputJustificationEnum.Left;
                                break;
                            case InputJustificationEnum.Right:
                                primaryRefLocation = primaryButtedRegion.XEnd;
                                secondaryRefLocation = secondaryButtedRegion.XEnd;
                                inputJust = InputJustificationEnum.Right;
                                break;
                            default: // middle
                                primaryRefLocation = .5f * (primaryButtedRegion.XStart + primaryButtedRegion.XEnd);
                                secondaryRefLocation = .5f * (secondaryButtedRegion.XStart + secondaryButtedRegion.XEnd);
                                inputJust = InputJustificationEnum.Middle;
                                break;
                        }
                    }
                    else
                    {
                        primaryRefLocation = .5f * (primaryButtedRegion.XStart + primaryButtedRegion.XEnd);
                        secondaryRefLocation = .5f * (secondaryButtedRegion.XStart + secondaryButtedRegion.XEnd);
                        inputJust = InputJustificationEnum.Middle;
                    }
                    break;
            }

            // The default output is an empty span at the reference point. The bail-out below
            // therefore leaves Fabricate a zero-width span.
            start = end = primaryRefLocation;
            float primaryNeededStart;
            float primaryNeededEnd;
            float secondaryNeededStart;
            float secondaryNeededEnd;
            CalculateMinimumRequiredJunctionExtents(out primaryNeededStart, out primaryNeededEnd, out secondaryNeededStart, out secondaryNeededEnd);
            // Both needed spans are matched against the same AvailableRegions collection, so each
            // side is clipped by the same wall openings and obstructions.
            Region2DCollection primaryRegions = AvailableRegions.GetEverythingBetween(primaryNeededStart, primaryNeededEnd);
            Region2DCollection secondaryRegions = AvailableRegions.GetEverythingBetween(secondaryNeededStart, secondaryNeededEnd);
            // Manual junctions go on even when nothing is available, so a user-placed junction is
            // still attempted.
            if (primaryRegions.IsEmpty() && secondaryRegions.IsEmpty() && !IsManuallyInput)
            {
                // The junction can't be fabricated here, bail.
                return;
            }
            if (!primaryRegions.IsEmpty())
            {
                // A needed edge is replaced by the outer bound of the regions returned for that
                // span only when the two differ by more than tolerance. Example: returned regions
                // spanning 10–14 for a needed span of 9.5–14.5 make it 10–14.
                if (Math.Abs(primaryRegions.StartMostX - primaryNeededStart) > Units.ToleranceDistance)
                {
                    primaryNeededStart = primaryRegions.StartMostX;
                }
                if (Math.Abs(primaryRegions.EndMostX - primaryNeededEnd) > Units.ToleranceDistance)
                {
                    primaryNeededEnd = primaryRegions.EndMostX;
                }
            }
            if (!secondaryRegions.IsEmpty())
            {
                if (Math.Abs(secondaryRegions.StartMostX - secondaryNeededStart) > Units.ToleranceDistance)
                {
                    secondaryNeededStart = secondaryRegions.StartMostX;
                }
                if (Math.Abs(secondaryRegions.EndMostX - secondaryNeededEnd) > Units.ToleranceDistance)
                {
                    secondaryNeededEnd = secondaryRegions.EndMostX;
                }
            }
            // The template must cover both sides, so the outer bounds of both spans are used.
            // Example: primary 10–14 and secondary 11–16 give 10–16.
            float smallestStart = Math.Min(primaryNeededStart, secondaryNeededStart);
            float largestEnd = Math.Max(primaryNeededEnd, secondaryNeededEnd);
            // Uses NailingWidthRegions and not AvailableRegions, so the nailing width can differ
            // from the span clipped above.
            properties.NailingWidth = CalcNailingWidth(primaryNeededStart, primaryNeededEnd, secondaryNeededStart, secondaryNeededEnd);
            // account for crit studs
            IWoodWallMember adjacentStartMbr;
            IWoodWallMember adjacentEndMbr;
            // Finds the wall studs just outside the combined span. Their boolean result is
            // ignored; a missing stud shows up as null.
            SetupAdjacentStuds(smallestStart, largestEnd, out adjacentStartMbr, out adjacentEndMbr);
            // The conditional operator binds looser than &&. If the start member exists and is a
            // critical stud, that member is tested; otherwise the end member is. Ladder templates
            // never take the overlap path.
            if ((adjacentStartMbr != null && (adjacentStartMbr.Type == MemberType.CriticalStud) ? AllowForCriticalStudsOverlapOverJunctions(adjacentStartMbr) : AllowForCriticalStudsOverlapOverJunctions(adjacentEndMbr))
                && !Template.IsLadder)
            {
                // we'll give it another try, but allow adjacent crit studs to overlap this junction?
                CriticalStudRegions.Clear();
                // A fresh tried-template list and removal of the simulator's temporary entities
                // are needed before each top-level attempt. Otherwise a previous build would block
                // or pollute this one.
                triedTemplates = new List<string>();
                (template as JunctionSimulatorTemplate).RemoveTemporaryEntities();
                IWoodWallMember nonCriticalAdjacentStart;
                IWoodWallMember nonCriticalAdjacentEnd;
                // get nearest stud without cripple components; use 'null' if no results
                SetupAdjacentStuds(adjacentStartMbr, adjacentEndMbr, smallestStart, largestEnd, out nonCriticalAdjacentStart, out nonCriticalAdjacentEnd);
                FabricateJunctionTemplate(template, nonCriticalAdjacentStart, nonCriticalAdjacentEnd, farthestWallRight, smallestStart, largestEnd,
                                          primaryNeededStart, primaryNeededEnd, secondaryNeededStart, secondaryNeededEnd,
                                          primaryRefLocation, secondaryRefLocation, inputJust, notify, false, true, out start, out end);
            }
            else
            {
                // The plain path feeds the adjacent members found above straight into the
                // template.
                triedTemplates = new List<string>();
                (template as JunctionSimulatorTemplate).RemoveTemporaryEntities();
                FabricateJunctionTemplate(template, adjacentStartMbr, adjacentEndMbr, farthestWallRight, smallestStart, largestEnd,
                                          primaryNeededStart, primaryNeededEnd, secondaryNeededStart, secondaryNeededEnd,
                                          primaryRefLocation, secondaryRefLocation, inputJust, notify, false, true, out start, out end);
            }
        }

        private void SetupAdjacentStuds(IWoodWallMember adjacentStartMbr, IWoodWallMember adjacentEndMbr, float smallestStart, float largestEnd,
                                        out IWoodWallMember nonCriticalAdjacentStart, out IWoodWallMember nonCriticalAdjacentEnd)
        {
            float start;
            // When the adjacent member is a critical stud, its parent component is passed to the
            // wall lookup. The located x values in start and end are discarded, and only the
            // members are returned.
            if (adjacentStartMbr != null && adjacentStartMbr.Type == MemberType.CriticalStud)
            {
                ButtedWall.GetNearestStartStudLocation(smallestStart, adjacentStartMbr.ParentComponent, out start, out nonCriticalAdjacentStart);
            }
            else
            {
                ButtedWall.GetNearestStartStudLocation(smallestStart, null, out start, out nonCriticalAdjacentStart);
            }
            float end;
            if (adjacentEndMbr != null && adjacentEndMbr.Type == MemberType.CriticalStud)
            {
                ButtedWall.GetNearestEndStudLocation(largestEnd, adjacentEndMbr.ParentComponent, out end, out nonCriticalAdjacentEnd);
            }
            else
            {
                ButtedWall.GetNearestEndStudLocation(largestEnd, null, out end, out nonCriticalAdjacentEnd);
            }
        }

        private bool AllowForCriticalStudsOverlapOverJunctions(IWoodWallMember adjacentMbr)
        {
            // This method needs to satisfy the following two situations.
            // 1) Is there a internal rule that allows the critical study overlap (under auto interferences) over junctions.
            // 2) Is there a user created Structural or J-spring stud
            if (parentWall.Properties != null && parentWall.Properties.AutoResolveInterferences &&
                 adjacentMbr != null && adjacentMbr.Type == MemberType.CriticalStud)
            {
                IJob job = adjacentMbr.ContainingJob;
                if (job != null)
                {
                    // The library is created from the job on each call. If the result is not the
                    // expected container type, the as cast leaves lib null and the method returns
                    // false.
                    var lib = (job.CreateFromLibrary(typeof(DisplayAutoInterferenceResolutionCollection_Container)) as 
                                   AutoInterferenceResolutionCollection_Container);
                    if (lib != null)
                    {
                        foreach (AutoInterferenceResolutionCollection resolutionColl in lib)
                        {
                            foreach (AutoInterferenceDefinition interDef in resolutionColl)
                            {
                                if (interDef.ComponentA == AutoInterferenceComponentType.CriticalStud)
                                {
                                    switch (interDef.ComponentB)
                                    {
                                        case AutoInterferenceComponentType.DrywallCornerJunction:
                                        case AutoInterferenceComponentType.ExteriorTeeJunction:
                                        case AutoInterferenceComponentType.InteriorTeeJunction:
                                        case AutoInterferenceComponentType.SwitchedInteriorTeeJunction:
                                        case AutoInterferenceComponentType.CorrugatedCornerJunction:
                                        case AutoInterferenceComponentType.ClosetCorner:
                                        case AutoInterferenceComponentType.DrywallJackPocket:
                                        case AutoInterferenceComponentType.InteriorRake:
                                        case AutoInterferenceComponentType.InteriorRakeTrueFraming:
                                        case AutoInterferenceComponentType.ExteriorRakeEndGable:
                                            return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        private float CalcNailingWidth(float primaryNeededStart, float primaryNeededEnd, float secondaryNeededStart, float secondaryNeededEnd)
        {
            // Snaps each side's needed span to the nailing-width regions in the same way
            // FabricateFromJunctionTemplate snaps to AvailableRegions, then returns the width of
            // the combined span. Example: primary 10–14 and secondary 11–16 with no nailing
            // regions give 6.
            Region2DCollection primaryRegions = NailingWidthRegions.GetEverythingBetween(primaryNeededStart, primaryNeededEnd);
            Region2DCollection secondaryRegions = NailingWidthRegions.GetEverythingBetween(secondaryNeededStart, secondaryNeededEnd);
            // set the needed locations to regiosn that prevent it widening outside of regions where it doesn't fit.
            if (!primaryRegions.IsEmpty())
            {
                if (Math.Abs(primaryRegions.StartMostX - primaryNeededStart) > Units.ToleranceDistance)
                {
                    primaryNeededStart = primaryRegions.StartMostX;
                }
                if (Math.Abs(primaryRegions.EndMostX - primaryNeededEnd) > Units.ToleranceDistance)
                {
                    primaryNeededEnd = primaryRegions.EndMostX;
                }
            }
            if (!secondaryRegions.IsEmpty())
            {
                if (Math.Abs(secondaryRegions.StartMostX - secondaryNeededStart) > Units.ToleranceDistance)
                {
                    secondaryNeededStart = secondaryRegions.StartMostX;
                }
                if (Math.Abs(secondaryRegions.EndMostX - secondaryNeededEnd) > Units.ToleranceDistance)
                {
                    secondaryNeededEnd = secondaryRegions.EndMostX;
                }
            }
            float start = Math.Min(primaryNeededStart, secondaryNeededStart);
            float end = Math.Max(primaryNeededEnd, secondaryNeededEnd);
            // Math.Abs keeps the width positive even if the bounds arrive reversed.
            return Math.Abs(start - end);
        }

        private bool FabricateJunctionTemplate(IJunctionTemplate template, IWoodWallMember adjacentStartMbr, IWoodWallMember adjacentEndMbr, float wallEnd,
                                               float neededStart, float neededEnd, float primaryButtingWallStart, float primaryButtingWallEnd, float secondaryButtingWallStart, 
                                               float secondaryButtingWallEnd, float primaryRefLocation, float secondaryRefLocation, InputJustificationEnum justification, bool notify,
                                               bool forceExactFit, bool canBeLarger, out float start, out float end)
        {
            // Returns false with an empty (+infinity, -infinity) span when this template name was
            // already tried in the current attempt. This ends the recursion through the alternate
            // ladder and FIELD IN fallbacks.
            if (triedTemplates.Contains(template.Name))
            {
                start = float.PositiveInfinity;
                end = float.NegativeInfinity;
                return false;
            }
            triedTemplates.Add(template.Name);
            // The butting span comes from the primary side when mirrored and from the secondary
            // side otherwise. It is narrowed by the nailing tolerance except at a wall-end edge.
            // Example: secondary 10–14 with tolerance 0.25 gives 10.25–13.75 for a Butting
            // junction and 10–13.75 for a Start kind.
            float butttingWallStart = properties.IsMirrored ? primaryButtingWallStart : secondaryButtingWallStart;
            float butttingWallEnd = properties.IsMirrored ? primaryButtingWallEnd : secondaryButtingWallEnd;
            butttingWallStart += IsStartType() ? 0 : WallIntersectionProps.NailingTolerance;
            butttingWallEnd -= IsEndType() ? 0 : WallIntersectionProps.NailingTolerance;
            (template as JunctionSimulatorTemplate).SetCoreLinkWall(parentWall, adjacentStartMbr, adjacentEndMbr,
                                                                          butttingWallStart, butttingWallEnd);
            // The helper chooses among template variants. Its FindBestFabricationTemplate call
            // replaces the properties field through out, so the nailing width and template read
            // after this point belong to the chosen variant.
            JunctionFabricationTemplateHelper fabHelper = new JunctionFabricationTemplateHelper(Properties, template, 
                                                                                                primaryRefLocation, secondaryRefLocation, justification,
                                                                                                WallIntersectionProps.JunctionAdjustMemberMaterialPicker.SelectedInventoryConsiderList,
                                                                                                properties.FlatFacingType, parentWall, forceWidthAdjust, WallIntersectionProps.NailingTolerance);
            // Recorded before the helper runs, so the check below knows whether the template had a
            // shift of its own when the fabrication began.
            bool templateUnshifted = template.Shift == 0;
            // The last flag is true only while neither userChangedJunction nor
            // userEditedProperties is set. These are the raw fields, not the combined getters, so
            // manual input alone does not clear it.
            JunctionFabricationTemplate fabTemplate = fabHelper.FindBestFabricationTemplate(Math.Abs(primaryButtingWallStart - primaryButtingWallEnd),
                                                                                            Math.Abs(secondaryButtingWallStart - secondaryButtingWallEnd),
                                                                                            canBeLarger,
                                                                                            !userChangedJunction && !userEditedProperties,
                                                                                            out properties);
            if (fabTemplate == null)
            {
                // Without a usable template the output is an empty span at the primary reference
                // location, and the method still returns true.
                start = end = primaryRefLocation;
            }
            else
            {
                float edittedShiftChange = shiftOffset - previousShiftOffset;
                start = float.PositiveInfinity;
                end = float.NegativeInfinity;

                // With forceExactFit set, a template wider than the nailing width by the tolerance
                // or more is rejected before any member is built.
                if (forceExactFit && Math.Abs(fabTemplate.Start - fabTemplate.End) - properties.NailingWidth >= Units.ToleranceDistance)
                {
                    return false;
                }
                if (forceOriginalStartLocation)
                {
                    // Moves the whole template so its start matches the captured start. Example:
                    // original start 20 and template start 18 give a shift of 2.
                    float widthShift = originalJunctionStart - fabTemplate.Start;
                    fabTemplate.ShiftMembers(widthShift);
                }
                else if (!Template.IsLadder)
                {
                    // Applies only the part of the user drag not yet applied, then records it. A
                    // template that starts unshifted while an offset exists receives the full
                    // offset. Example: shiftOffset 3 equal to previousShiftOffset 3 on a fresh
                    // clone with Shift 0 gives a shift of 3.
                    if (shiftOffset != previousShiftOffset)
                    {
                        previousShiftOffset = shiftOffset;
                        fabTemplate.ShiftMembers(edittedShiftChange);
                    }
                    else if (templateUnshifted && shiftOffset != 0)
                    {
                        fabTemplate.ShiftMembers(shiftOffset);
                    }
                }
                if (fabTemplate.Template.IsLadder)
                {
                    // The first pass for a ladder builds nothing and only raises the flag. The
                    // next call, with the flag set, builds the ladder and lowers the flag again.
                    if (lateFabricationFlag)
                    {
                        // When one critical stud region already covers the whole needed span, no
                        // ladder is built.
                        if (!CanJunctionBeReplacedByCriticalStud(neededStart, neededEnd))
                        {
                            if (!FabricateLadders(fabTemplate, neededStart, neededEnd, ref start, ref end, wallEnd, notify, adjacentStartMbr, adjacentEndMbr, fabTemplate.Template))
                            {
                                // special case:
                                // remove partial creation of ladder and try another ladder if possible.
                                InternalEntities.Clear();
                                var lib = LibraryCollection;
                                // Without an alternate ladder template the template is deleted and
                                // true is returned, which leaves the junction with no members.
                                if(parentWall.Properties.AlternateLadderTemplate(lib) == null)
                                {
                                    properties.DeleteTemplate(); // We can't use ladders anywhere, bail
                                    return true;
                                }
                                // Width adjustment is forced on for the alternate attempt and
                                // restored afterwards. The old selector is put back if the
                                // alternate fails, and on success Fabricate removes interfering
                                // common studs at its end.
                                bool prevForceAdjust = forceWidthAdjust;
                                forceWidthAdjust = true;
                                var repairTemplate = properties.TemplateSelector;
                                properties.SetTemplateSelector(JunctionTemplateSelection.NewInstance(parentWall.Properties.AlternateLadderTemplate(lib).Name), lib);
                                if(!FabricateJunctionTemplate(parentWall.Properties.AlternateLadderTemplate(lib).CreateClone(), adjacentStartMbr, adjacentEndMbr,
                                                              wallEnd, neededStart, neededEnd, primaryButtingWallStart, primaryButtingWallEnd,
                                                              secondaryButtingWallStart, secondaryButtingWallEnd,
                                                              primaryRefLocation, secondaryRefLocation,
                                                              justification, notify, false, canBeLarger, out start, out end))
                                {
                                    properties.SetTemplateSelector(repairTemplate, lib);
                                }
                                else
                                {
                                    RemoveInterferingCommons = true;
                                }
                                forceWidthAdjust = prevForceAdjust;
                            }
                            else
                            {
                                // The original ladder succeeded, so common studs that now collide
                                // with the ladder members are trimmed at once.
                                RemoveInterferingCommonStuds();
                            }
                        }
                        lateFabricationFlag = false;
                    }
                    else
                    {
                        lateFabricationFlag = true;
                    }
                }
                else if (!CanJunctionBeReplacedByCriticalStud(neededStart, neededEnd))
                {
                    // The flat-stud edge shift runs only when both sides share one reference
                    // location, that is when one butted region was copied to both sides or both
                    // regions are centred alike.
                    bool refLocationSame = Math.Abs(primaryRefLocation - secondaryRefLocation) < Units.ToleranceDistance;
                    // Needs the program-level MoveJunction setting, and either no user change or
                    // forced width adjustment.
                    if ((ShouldApplyInternalRuleToMoveJunction() && (!UserChangedJunction || forceWidthAdjust))
                        && refLocationSame)
                    {
                        // if this junction is the right shape, but not lined up with a flat stud edge; shift the junction so that it is lined up with said edge
                        AttemptShiftToFlatStudEdge(fabTemplate, neededStart, neededEnd);
                    }
                    bool tooSmall;
                    bool useALTTemplatePreviousAttempted = false;
                    // JunctionWillFit may shift the template itself. The fallback runs only when
                    // the template still does not fit, is flagged as needing alternate framing,
                    // and the user has not edited the properties.
                    if (!JunctionWillFit(fabTemplate, neededStart, neededEnd, out tooSmall) && tooSmall && !UserEditedProperties)
                    {
                        bool prevForceWidthAdjust = forceWidthAdjust;
                        forceWidthAdjust = true;
                        string altFrameName = string.Empty;
                        // The FIELD IN template is found by a localized name, with separate names
                        // for butting and corner junctions.
                        if(junctionType == JunctionType.Butting)
                        {
                            altFrameName = Strings.Text(Strings.ID.STRING_BUTTING_JUNCTION_FIELD_IN_ALTERNATE_TEXT);
                        }
                        else
                        {
                            altFrameName = Strings.Text(Strings.ID.STRING_CORNER_JUNCTION_FIELD_IN_ALTERNATE_TEXT);
                        }
                        if (!triedTemplates.Contains(altFrameName))
                        {
                            // Let's see if the "FIELD IN" template will fit.
                            var lib = LibraryCollection;
                            // The alternate is a clone of the library template, so fabricating it
                            // does not change the library entry.
                            IJunctionTemplate altTemplate = lib.Find(altFrameName, true).ContainedTemplate.CreateClone();
                            properties.SetTemplateSelector(JunctionTemplateSelection.NewInstance(altFrameName), lib);
                            // The recursive call builds the alternate's members itself.
                            // useALTTemplatePreviousAttempted then stops the original template
                            // from also being built.
                            FabricateJunctionTemplate(altTemplate, adjacentStartMbr, adjacentEndMbr, wallEnd,
                                                      neededStart, neededEnd,
                                                      primaryButtingWallStart, primaryButtingWallEnd, secondaryButtingWallStart, secondaryButtingWallEnd,
                                                      primaryRefLocation, secondaryRefLocation, justification, notify, false, false,
                                                      out start, out end);
                            useALTTemplatePreviousAttempted = true;
                        }
                        forceWidthAdjust = prevForceWidthAdjust;
                    }
                    if (!useALTTemplatePreviousAttempted)
                    {
                        // Before building, flat studs that sit over a common-stud layout position
                        // are paired with a copy on the opposite wall side.
                        CheckFlatStudsForOverSpan(fabTemplate);
                        FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, fabTemplate.End, notify);
                    }
                }
            }
            return true;
        }

        private bool ShouldApplyInternalRuleToMoveJunction()
        {
            // Program-level switch read from WallProgramSettings. It gates
            // AttemptShiftToFlatStudEdge.
            return WallProgramSettings.MoveJunction;
        }

           private void CheckFlatStudsForOverSpan(JunctionFabricationTemplate fabTemplate)
          {
              // Steps along the common-stud layout to the layout position nearest the template.
              // Example: first stud 0 plus half width 0.75 gives 0.75; spacing 16, Left direction
              // and fabEnd 20 step to 32.75 and back to 16.75, which lies inside a template
              // spanning 14–20.
              if (fabTemplate.Template.ContainsFlatStuds)
              {
                  float studWidth = parentWall.Properties.MaterialProperties.GetMaterialPicker(MemberType.CommonStud).SelectedInstanceMaterial.ActualWidth / 2;
                  float layoutLocation = parentWall.Properties.CommonStudProps.FirstStudLocation + studWidth;
                  float fabEnd = 0.0f;
                  float fabStart = 0.0f;
                  // A wall that starts at its right end works in mirrored coordinates, so the
                  // template ends are mirrored before they are compared with the layout.
                  if (!ParentWall.StartsAtRightEnd)
                  {
                      fabEnd = fabTemplate.End;
                      fabStart = fabTemplate.Start;
                  }
                  else
                  {
                      fabEnd = parentWall.MirrorElevation(fabTemplate.End);
                      fabStart = parentWall.MirrorElevation(fabTemplate.Start);
                  }

                  if (parentWall.Properties.CommonStudProps.LayoutDirection == CommonStudProperties.StudLayoutDirection.Left)
                  {
                      while (layoutLocation < fabEnd)
                      {
                          layoutLocation += parentWall.Properties.CommonStudProps.StudSpacing;
                      }
                      layoutLocation -= parentWall.Properties.CommonStudProps.StudSpacing;
                  }
                  else if (parentWall.Properties.CommonStudProps.LayoutDirection == CommonStudProperties.StudLayoutDirection.Right)
                  {
                      // For Right layout the start is mirrored and the walk runs downward past
                      // fabStart, then steps back one spacing.
                      layoutLocation = parentWall.MirrorElevation(layoutLocation);
                      while (layoutLocation > fabStart)
                      {
                          layoutLocation -= parentWall.Properties.CommonStudProps.StudSpacing;
                      }
                      layoutLocation += parentWall.Properties.CommonStudProps.StudSpacing;
                  }else
                  {
                      // Other layout directions skip the check completely.
                      return;
                  }

                      // Nothing is added unless a layout position falls strictly inside the
                      // template span.
                      if (layoutLocation > fabStart && layoutLocation < fabEnd)
                      {
                            // first put the fab star and end members in the junction template
                           (fabTemplate.Template as JunctionSimulatorTemplate).FabricateSimulatorMembers();

                            // go through the members gathering the flat stud overspans to reverse
                            foreach (JunctionFabricationMember fabMem in fabTemplate.FabricationMembers)
                            {
                                if (ParentWall.StartsAtRightEnd)
                                {
                                    // Only flat members set for overspan on both wall sides
                                    // qualify. The mirrored flag decides whether coverage runs
                                    // left or right of MemberStartLocation, tested in mirrored
                                    // coordinates.
                                    if (fabMem.IsFlat && fabMem.TemplateProperties.CreateFlatStudForOverspan && fabMem.TemplateProperties.WallSide == JunctionTemplateMemberWallSide.Both &&
                                        ((properties.IsMirrored == false && layoutLocation < ParentWall.MirrorElevation(fabMem.MemberStartLocation - fabMem.HorizontalCoverage) && layoutLocation > ParentWall.MirrorElevation(fabMem.MemberStartLocation)) ||
                                        (properties.IsMirrored == true && layoutLocation > ParentWall.MirrorElevation(fabMem.MemberStartLocation + fabMem.HorizontalCoverage) && layoutLocation < ParentWall.MirrorElevation(fabMem.MemberStartLocation))))
                                    {
                                        JunctionFabricationMember newFabMem = new JunctionFabricationMember(fabTemplate, fabMem.TemplateMember, fabMem.Material);
                                        // The copy goes to the opposite side: Primary becomes
                                        // Secondary, and any other side becomes Primary.
                                        newFabMem.WallSide = fabMem.WallSide == JunctionTemplateMemberWallSide.Primary ? JunctionTemplateMemberWallSide.Secondary : JunctionTemplateMemberWallSide.Primary;
                                        fabTemplate.AddMember(newFabMem);
                                    }
                                }
                                else
                                {
                                    if (fabMem.IsFlat && fabMem.TemplateProperties.CreateFlatStudForOverspan && fabMem.TemplateProperties.WallSide == JunctionTemplateMemberWallSide.Both)
                                    {
                                        // Same test in plain coordinates. Example: not mirrored,
                                        // start 14 and coverage 3.5 qualify for a layout position
                                        // of 16.75, because 14 < 16.75 < 17.5.
                                        if ((properties.IsMirrored == true && layoutLocation > (fabMem.MemberStartLocation - fabMem.HorizontalCoverage)
                                            && layoutLocation < fabMem.MemberStartLocation) || 
                                            (properties.IsMirrored == false && layoutLocation < (fabMem.MemberStartLocation + fabMem.HorizontalCoverage) && 
                                            layoutLocation > fabMem.MemberStartLocation))
                                        {
                                            JunctionFabricationMember newFabMem = new JunctionFabricationMember(fabTemplate, fabMem.TemplateMember, fabMem.Material);
                                            newFabMem.WallSide = fabMem.WallSide == JunctionTemplateMemberWallSide.Primary ? JunctionTemplateMemberWallSide.Secondary : JunctionTemplateMemberWallSide.Primary;
                                            fabTemplate.AddMember(newFabMem);
                                        }

                                    }
                                }
                            }


                      }
              }
          }
        private void RemoveInterferingCommonStuds()
        {
            // Common-stud components the user has edited are left alone. For the others, every
            // interfering entity not owned by this junction is removed from its component.
            foreach (IWoodWallComponent comp in ParentWall.Entities.Filter(false, typeof(CommonStuds)))
            {
                EntityCollection interferingEntities;
                if (!comp.UserModified && InterferesWith(comp, out interferingEntities))
                {
                    foreach (ElevationInterferenceOccurrence occur in interferingEntities)
                    {
                        // In each occurrence whichever entity is not one of this junction's
                        // members is removed, so the junction's own members stay.
                        IEntity toRemove = (occur.Entity1.Parent == this) ? occur.Entity2 : occur.Entity1;
                        comp.RemoveEntity(toRemove);
                    }
                }
            }
        }

        private void FabricateAdjacentStudForLadder(float location, bool atStart, bool notify, ref float start, ref float end)
        {
            // Builds one common stud StudWidth wide at the first region (atStart) or the last, and
            // widens start and end to include it. Nothing happens when there are no available
            // regions.
            if (AvailableRegions != null && AvailableRegions.Count > 0)
            {
                float startLoc;
                float endLoc;
                Region2D slideByReg = atStart ? AvailableRegions.GetItem(0) : AvailableRegions.GetItem(AvailableRegions.Count - 1);
                if (atStart)
                {
                    // The stud is clamped to the region edge on the inward side. Example: atStart,
                    // location 2, region XStart 1.5 and width 1.5 give 2–3.5 and a centre at 2.75.
                    startLoc = (location < slideByReg.XStart) ? slideByReg.XStart : location;
                    endLoc = location + StudWidth;
                }
                else
                {
                    endLoc = (location > slideByReg.XEnd) ? slideByReg.XEnd : location;
                    startLoc = location - StudWidth;
                }
                float refLocation = .5f * (startLoc + endLoc);
                // The coefficients (1, 0, -x) give the vertical reference line at the stud's
                // centre. The region's bottom and top segments bound the stud.
                LineEq refLineEq = new LineEq(1f, 0f, -refLocation);
                WallMemberProperties wmProps = WallMemberProperties.NewInstance(properties.CommonStudMaterial, MemberType.CommonStud, MemberReduction.None, BuildOnPrimary, OrientationModification.DefaultOrLostControl, WallMemberProductionStyle.None);
                IWoodWallMember newStud = WoodWallMemberFactory.NewIMemberInstance(this, refLineEq, new LineEq(slideByReg.BtmSeg), new LineEq(slideByReg.TopSeg), wmProps);
                // If the factory returns null, no stud is added and start and end are left as they
                // were.
                if (newStud != null)
                {
                    AddJunctionMember(newStud, notify);
                    start = Math.Min(start, startLoc);
                    end = Math.Max(end, endLoc);
                }
            }
        }

        private bool FabricateLadders(JunctionFabricationTemplate fabTemplate, float neededStart, float neededEnd,
                                      ref float start, ref float end, float wallEnd, bool notify, 
                                      IWoodWallMember initialAdjacentStartMbr, IWoodWallMember initialAdjacentEndMbr, IJunctionTemplate template)
        {
            // Get the windward stud to build the ladder to.
            if (junctionType == JunctionType.StartCorner || junctionType == JunctionType.StartSideBreak)
            {
                if (initialAdjacentStartMbr == null)
                {
                    // Add in a new member to the end where the primary side and butting side meet.
                    float farthestWallLeft = parentWall.WallRegions.StartMostX;
                    FabricateAdjacentStudForLadder(farthestWallLeft, true, notify, ref start, ref end);
                }
            }
            else if (junctionType == JunctionType.EndCorner || junctionType == JunctionType.EndSideBreak)
            {
                if (initialAdjacentEndMbr == null)
                {
                    float farthestWallRight = parentWall.WallRegions.EndMostX;
                    FabricateAdjacentStudForLadder(farthestWallRight, false, notify, ref start, ref end);
                }
            }
            // The needed span is clipped to the available regions lying between its ends.
            Region2DCollection regColl = AvailableRegions.GetEverythingTowardsEnd(neededStart).GetEverythingTowardsStart(neededEnd);
            neededStart = Math.Max(regColl.StartMostX, neededStart);
            // The end uses Math.Min, so neededEnd can only move inward. The check below catches
            // an inverted span.
            neededEnd = Math.Min(regColl.EndMostX, neededEnd);
            // An inverted span after clipping means no room, and the ladder fails without touching
            // the members.
            if (neededEnd < neededStart)
            {
                return false;
            }
            IWoodWallMember secondAdjacentStartMbr1 = null;
            IWoodWallMember secondAdjacentEndMbr1 = null;
            IWoodWallMember secondAdjacentStartMbr2 = null;
            IWoodWallMember secondAdjacentEndMbr2 = null;
            List<IWoodWallMember> studsToConsume = new List<IWoodWallMember>();
            IWoodWallMember ladderMemStart1 = null;
            IWoodWallMember ladderMemEnd1 = null;
            List<OuterStudAssembly> outersToRemove = new List<OuterStudAssembly>();
            float dontCare;
            // Finds the studs on both sides of neededStart and of neededEnd. Each probe ties the
            // result of the first lookup to the second through the shared out variables, and the
            // located positions are discarded.
            SetupAdjacentStuds(neededStart, out secondAdjacentStartMbr1, out ladderMemEnd1, out dontCare, out dontCare);
            SetupAdjacentStuds(neededEnd, out ladderMemStart1, out secondAdjacentEndMbr1, out dontCare, out dontCare);
            
            // We have a string of studs, clean out the middle two that don't touch.
            if (secondAdjacentStartMbr1 == ladderMemEnd1)
            {
                secondAdjacentStartMbr1 = ladderMemStart1;
                ladderMemEnd1 = secondAdjacentEndMbr1;
                neededStart = neededEnd;
            }
            else if (ladderMemStart1 == secondAdjacentEndMbr1)
            {
                ladderMemStart1 = secondAdjacentStartMbr1;
                secondAdjacentEndMbr1 = ladderMemEnd1;
                neededEnd = neededStart;
            }
            // save a reference to the mems; the start ladders may be trashed
            if (secondAdjacentStartMbr1 != ladderMemStart1 || secondAdjacentEndMbr1 != ladderMemEnd1)
            {
                if (secondAdjacentStartMbr1 == null || ladderMemStart1 == null || secondAdjacentEndMbr1 == null || ladderMemEnd1 == null)
                {
                    // single ladder needs four matching studs (2 on top wall, 2 on bottom wall) to fit.  If we don't have that, bail.
                    return false;
                }
                // The wall's double-ladder option chooses how the two bays are built. DoNotCreate
                // fails, and each builder may also fail.
                switch (parentWall.Properties.DoubleLadderOption)
                {
                    case DoubleLadderOptions.DoNotCreate:
                        return false;
                    case DoubleLadderOptions.CreateSingleStud:
                        if (!FabricateDoubleLadderSingleStud(template, fabTemplate, secondAdjacentStartMbr1, ladderMemEnd1, ladderMemStart1,
                                                        secondAdjacentEndMbr1, neededStart, neededEnd, wallEnd, ref start, ref end, notify, out studsToConsume))
                        {
                            return false;
                        }
                        break;
                    case DoubleLadderOptions.CreateDoubleStud_Odd:
                        if (!FabricateDoubleLadderDoubleStudOdd(template, fabTemplate, secondAdjacentStartMbr1, ladderMemEnd1, ladderMemStart1,
                                                        secondAdjacentEndMbr1, neededStart, neededEnd, wallEnd, ref start, ref end, notify, out studsToConsume))
                        {
                            return false;
                        }
                        break;
                    case DoubleLadderOptions.CreateDoubleStud_Fixed:
                        if (!FabricateDoubleLadderDoubleStudFixed(template, fabTemplate, secondAdjacentStartMbr1, ladderMemEnd1, ladderMemStart1,
                                                        secondAdjacentEndMbr1, neededStart, neededEnd, wallEnd, ref start, ref end, notify, out studsToConsume))
                        {
                            return false;
                        }
                        break;
                }
            }
            else
            {
                float dontCare1;
                // Missing studs at either end are first built at the wall bounds and then found
                // again by the same probe at neededStart.
                if (secondAdjacentStartMbr1 == null)
                {
                    // need to fab one on the end so we can save a reference and not trash it on FCB
                    float farthestWallLeft = parentWall.WallRegions.StartMostX;
                    FabricateAdjacentStudForLadder(farthestWallLeft, true, notify, ref start, ref end);
                    SetupAdjacentStuds(neededStart, out secondAdjacentStartMbr1, out ladderMemEnd1, out dontCare, out dontCare1);
                }
                if (ladderMemEnd1 == null)
                {
                    // need to fab one on the end so we can save a reference and not trash it on FCB
                    float farthestWallRight = parentWall.WallRegions.EndMostX;
                    FabricateAdjacentStudForLadder(farthestWallRight, false, notify, ref start, ref end);
                    SetupAdjacentStuds(neededStart, out secondAdjacentStartMbr1, out ladderMemEnd1, out dontCare, out dontCare1);
                }
                bool studFabricated = false;
                // A dragged junction builds two temporary common studs moved by shiftOffset from
                // the found studs, and tries the ladder on those.
                if (shiftOffset != 0)
                {
                    neededStart += shiftOffset;
                    // create a temp stud to build off of until the shift is accomplished.
                    float ladderMemEnd1Loc = secondAdjacentStartMbr1.SmallestX + shiftOffset;
                    float ladderMemStart1Loc = ladderMemEnd1.SmallestX + shiftOffset;
                    // The top and bottom lines of the temporary studs come from the last available
                    // region.
                    Region2D regionCopy = AvailableRegions.GetItem(AvailableRegions.Count - 1);
                    WallMemberProperties wmProps = WallMemberProperties.NewInstance(properties.CommonStudMaterial, MemberType.CommonStud, MemberReduction.None, BuildOnPrimary, OrientationModification.DefaultOrLostControl, WallMemberProductionStyle.None);
                    float refLocation = ladderMemEnd1Loc + .5f * StudWidth;
                    LineEq refLineEq = new LineEq(1f, 0f, -refLocation);
                    IWoodWallMember end1Stud = WoodWallMemberFactory.NewIMemberInstance(this, refLineEq, new LineEq(regionCopy.BtmSeg), new LineEq(regionCopy.TopSeg), wmProps);
                    if (end1Stud != null)
                    {
                        AddJunctionMember(end1Stud, notify);
                    }
                    refLocation = ladderMemStart1Loc + .5f * StudWidth;
                    refLineEq = new LineEq(1f, 0f, -refLocation);
                    IWoodWallMember end2Stud = WoodWallMemberFactory.NewIMemberInstance(this, refLineEq, new LineEq(regionCopy.BtmSeg), new LineEq(regionCopy.TopSeg), wmProps);
                    if (end2Stud != null)
                    {
                        AddJunctionMember(end2Stud, notify);
                    }
                    // neededStart already includes shiftOffset from the update above.
                    studFabricated = CanPlaceLadder(template, neededStart, end1Stud, end2Stud, ref outersToRemove, out secondAdjacentStartMbr2, out secondAdjacentEndMbr2);
                    if (studFabricated)
                    {
                        (template as JunctionSimulatorTemplate).SetCoreStudMembers(secondAdjacentStartMbr2, secondAdjacentEndMbr2);
                        FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
                        // Outer stud assemblies that a fixed ladder replaced lose their regions
                        // and members, so they are not framed twice.
                        foreach (OuterStudAssembly outer in outersToRemove)
                        {
                            outer.RemoveRegions(outer.Regions);
                            outer.InternalEntities.Clear();
                        }
                    }
                    else
                    {
                        // Clean up the studds just created; none of them should be put into play since we couldn't place a ladder here.
                        end1Stud.RemoveFromParentContainer();
                        end2Stud.RemoveFromParentContainer();
                    }
                }
                else if (!studFabricated && CanPlaceLadder(template, neededStart, secondAdjacentStartMbr1, ladderMemEnd1, ref outersToRemove,
                                                      out secondAdjacentStartMbr2, out secondAdjacentEndMbr2))
                {
                    (template as JunctionSimulatorTemplate).SetCoreStudMembers(secondAdjacentStartMbr2, secondAdjacentEndMbr2);
                    FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
                    foreach (OuterStudAssembly outer in outersToRemove)
                    {
                        outer.RemoveRegions(outer.Regions);
                        outer.InternalEntities.Clear();
                    }
                }
                else
                {
                    return false;
                }
            }
            // For all but odd ladders the studs marked for consumption and the final start and end
            // pair become junction members, and their spans widen start and end.
            if (!fabTemplate.IsOddLadder)
            {
                // Remove the ends of the studs that are inside the ladder area
                ConsumeStud(ref start, ref end, notify, studsToConsume);
                if (secondAdjacentStartMbr2 != null && secondAdjacentEndMbr2 != null)
                {
                    ConsumeStud(ref start, ref end, notify, secondAdjacentStartMbr2, secondAdjacentEndMbr2);
                }
            }
            return true;
        }

        private bool FabricateDoubleLadderDoubleStudFixed(IJunctionTemplate template, JunctionFabricationTemplate fabTemplate, IWoodWallMember ladderOneStart, IWoodWallMember ladderOneEnd,
                                                          IWoodWallMember ladderTwoStart, IWoodWallMember ladderTwoEnd, float neededStart, float neededEnd, float wallEnd,
                                                          ref float start, ref float end, bool notify, out List<IWoodWallMember> membersToConsume)
        {
            // Needs at least twice the stud spacing plus two ladder widths across the available
            // regions. Example: spacing 16 and width 1.5 require 35 plus tolerance.
            membersToConsume = new List<IWoodWallMember>();
            IWoodWallMember testWinStud1 = null;
            IWoodWallMember testWinStud2 = null;
            IWoodWallMember testLeeStud1 = null;
            IWoodWallMember testLeeStud2 = null;
            NonDesignMaterialSelection ladderMaterial = properties.GetMemberMaterial(Strings.Text(Strings.ID.STRING_FABRICATED_FLAT_STUD_JUNCTION));
            if(Math.Abs(AvailableRegions.StartMostX - AvailableRegions.EndMostX) < (parentWall.Properties.CommonStudProps.StudSpacing * 2) + 
                (ladderMaterial.SelectedInstanceMaterial.ActualWidth * 2) + Units.ToleranceDistance)
            {
                return false;
            }
            // Chooses the bay whose region edge lies closer to its needed edge. The ladder built
            // first and the one shifted afterwards follow that choice.
            bool usableRegionsCloserToNeededStart = 
               Math.Abs(AvailableRegions.GetRegionsWithXValue(neededStart).StartMostX - neededStart)
                < Math.Abs(AvailableRegions.GetRegionsWithXValue(neededEnd).EndMostX - neededEnd);
            IWoodWallMember ladderStart = usableRegionsCloserToNeededStart ? ladderOneStart : ladderTwoStart;
            IWoodWallMember ladderShifted = usableRegionsCloserToNeededStart ? ladderTwoStart : ladderOneStart;
            IWoodWallMember ladderEnd = usableRegionsCloserToNeededStart ? ladderOneEnd : ladderTwoEnd;
            IWoodWallMember ladderEndShifted = usableRegionsCloserToNeededStart ? ladderTwoEnd : ladderOneEnd;
            List<OuterStudAssembly> outersToRemove = new List<OuterStudAssembly>();
            bool runBlockOptions = true;
            // First tries a single ladder that covers the whole needed span within tolerance. If
            // it succeeds, no second ladder is built.
            if (CanPlaceLadder(template, neededStart, ladderStart, ladderEnd, ref outersToRemove, out testWinStud1, out testLeeStud1))
            {
                if (testWinStud1.SmallestX <= neededStart + Units.ToleranceDistance && testLeeStud1.GreatestX >= neededEnd - Units.ToleranceDistance)
                {
                    (template as JunctionSimulatorTemplate).SetCoreStudMembers(testWinStud1, testLeeStud1);
                    FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
                    runBlockOptions = false;
                    membersToConsume.Add(testWinStud1);
                    membersToConsume.Add(testLeeStud1);
                    foreach (OuterStudAssembly outer in outersToRemove)
                    {
                        outer.RemoveRegions(outer.Regions);
                        outer.InternalEntities.Clear();
                    }
                }
                else
                {
                    // A placement that does not cover the span must not remove outer assemblies,
                    // so the list is cleared.
                    outersToRemove.Clear();
                }
            }

            if (runBlockOptions)
            {
                // The stud between the bays is cloned and the two copies move half a ladder width
                // apart, so each ladder gets its own stud. Example: width 1.5 moves them by -0.75
                // and +0.75.
                ladderTwoStart = WoodWallMemberFactory.NewIMemberInstance(ladderOneEnd);
                // two ends next to each other
                // ladder end should remain the same
                // ladder start should either shift left or right
                ladderOneEnd.ShiftHorizontally(-(ladderMaterial.SelectedInstanceMaterial.ActualWidth / 2));
                ladderTwoStart.ShiftHorizontally((ladderMaterial.SelectedInstanceMaterial.ActualWidth / 2));
                // first try starting with it
                ladderStart = usableRegionsCloserToNeededStart ? ladderOneStart : ladderTwoStart;
                ladderShifted = usableRegionsCloserToNeededStart ? ladderTwoStart : ladderOneStart;
                ladderEnd = usableRegionsCloserToNeededStart ? ladderOneEnd : ladderTwoEnd;
                ladderEndShifted = usableRegionsCloserToNeededStart ? ladderTwoEnd : ladderOneEnd;
                // Takes over the stud on the chosen bay's side before retrying. ignoreReplace lets
                // CanPlaceLadder move studs even when the wall option would not.
                ConsumeStud(ref start, ref end, notify, usableRegionsCloserToNeededStart ? ladderOneEnd : ladderTwoStart);
                if (CanPlaceLadder(template, neededStart, ladderStart, ladderEnd, ref outersToRemove, out testWinStud1, out testLeeStud1, true))
                {
                    if (testWinStud1.SmallestX <= neededStart + Units.ToleranceDistance && testLeeStud1.GreatestX >= neededEnd - Units.ToleranceDistance)
                    {
                        (template as JunctionSimulatorTemplate).SetCoreStudMembers(testWinStud1, testLeeStud1);
                        FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
                        // A single ladder that covers the span makes the shifted spare stud
                        // unneeded, so it is removed.
                        if (usableRegionsCloserToNeededStart)
                        {
                            ladderShifted.RemoveFromParentContainer();
                        }
                        else
                        {
                            ladderEndShifted.RemoveFromParentContainer();
                        }
                        membersToConsume.Add(testWinStud1);
                        membersToConsume.Add(testLeeStud1);
                        runBlockOptions = false;
                        foreach (OuterStudAssembly outer in outersToRemove)
                        {
                            outer.RemoveRegions(outer.Regions);
                            outer.InternalEntities.Clear();
                        }
                    }
                    else
                    {
                        // fix the studs before any second attempt to fab the ladders
                        ConsumeStud(ref start, ref end, notify, usableRegionsCloserToNeededStart ? ladderTwoStart : ladderOneEnd);
                        if (usableRegionsCloserToNeededStart)
                        {
                            if (Math.Abs(testLeeStud1.GreatestX - ladderShifted.SmallestX) > Units.ToleranceDistance)
                            {
                                ladderShifted.ShiftHorizontally(Math.Abs(testLeeStud1.GreatestX - ladderShifted.SmallestX));
                            }
                        }
                        else
                        {
                            if(Math.Abs(ladderEndShifted.GreatestX - testWinStud1.SmallestX) > Units.ToleranceDistance)
                            {
                                ladderEndShifted.ShiftHorizontally(-Math.Abs(ladderEndShifted.GreatestX - testWinStud1.SmallestX));
                            }
                        }

                        // Both ladders are built only if the second placement also succeeds;
                        // otherwise the whole method fails.
                        if (CanPlaceLadder(template, neededStart, ladderShifted, ladderEndShifted, ref outersToRemove, out testWinStud2, out testLeeStud2, true))
                        {
                            (template as JunctionSimulatorTemplate).SetCoreStudMembers(testWinStud1, testLeeStud1);
                            FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
                            
                            (template as JunctionSimulatorTemplate).SetCoreStudMembers(testWinStud2, testLeeStud2);
                            FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
                            
                            membersToConsume.Add(testWinStud1);
                            membersToConsume.Add(testLeeStud1);
                            membersToConsume.Add(testWinStud2);
                            membersToConsume.Add(testLeeStud2);
                            foreach (OuterStudAssembly outer in outersToRemove)
                            {
                                outer.RemoveRegions(outer.Regions);
                                outer.InternalEntities.Clear();
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        private bool FabricateDoubleLadderDoubleStudOdd(IJunctionTemplate template, JunctionFabricationTemplate fabTemplate, IWoodWallMember ladderOneStart, IWoodWallMember ladderOneEnd,
                                                        IWoodWallMember ladderTwoStart, IWoodWallMember ladderTwoEnd, float neededStart, float neededEnd, float wallEnd, 
                                                        ref float start, ref float end, bool notify, out List<IWoodWallMember> membersToConsume)
        {
            membersToConsume = new List<IWoodWallMember>();
            IWoodWallMember testWinStud2 = null;
            IWoodWallMember testLeeStud2 = null;
            IWoodWallMember testWinStud1 = null;
            IWoodWallMember testLeeStud1 = null;
            if (Template.IsFixedLadder)
            {
                // A fixed ladder whose outer studs are not both common studs gets one
                // single-ladder attempt, and its result is returned directly.
                if (!(ladderOneStart.ParentComponent is CommonStuds) || !(ladderTwoEnd.ParentComponent is CommonStuds))
                {
                    bool usableRegionsCloserToNeededStart = 
                        Math.Abs(AvailableRegions.GetRegionsWithXValue(neededStart).StartMostX - neededStart)
                        < Math.Abs(AvailableRegions.GetRegionsWithXValue(neededEnd).EndMostX - neededEnd);
                    IWoodWallMember ladderStart = usableRegionsCloserToNeededStart ? ladderOneStart : ladderTwoStart;
                    IWoodWallMember ladderEnd = usableRegionsCloserToNeededStart ? ladderOneEnd : ladderTwoEnd;
                    List<OuterStudAssembly> outersToRemove = new List<OuterStudAssembly>();
                    if (CanPlaceLadder(template, neededStart, ladderStart, ladderEnd, ref outersToRemove, out testWinStud1, out testLeeStud1))
                    {
                        if (testWinStud1.SmallestX <= neededStart + Units.ToleranceDistance && testLeeStud1.GreatestX >= neededEnd - Units.ToleranceDistance)
                        {
                            (template as JunctionSimulatorTemplate).SetCoreStudMembers(testWinStud1, testLeeStud1);
                            FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
                            membersToConsume.Add(testWinStud1);
                            membersToConsume.Add(testLeeStud1);
                            foreach (OuterStudAssembly outer in outersToRemove)
                            {
                                outer.RemoveRegions(outer.Regions);
                                outer.InternalEntities.Clear();
                            }
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            NonDesignMaterialSelection ladderMaterial = properties.GetMemberMaterial(Strings.Text(Strings.ID.STRING_FABRICATED_FLAT_STUD_JUNCTION));
            float studWidth = ladderMaterial.SelectedInstanceMaterial.ActualWidth;

            // shift the start and end of the ladder build the second ladder so that the ladders go all the way up
            ladderTwoStart = WoodWallMemberFactory.NewIMemberInstance(ladderOneEnd);
            (ladderOneEnd.ParentComponent as IWoodWallComponent).AddEntity(ladderTwoStart);
            ladderOneEnd.ShiftHorizontally(-(studWidth / 2));
            ladderTwoStart.ShiftHorizontally((studWidth / 2));

            // Get material properties that are common between both so we can minimize the number of material properties used 
            // where appropriate
            WallMemberProperties materialProperties = WallMemberProperties.NewInstance(ladderOneStart.Properties,
                                                                                        ladderMaterial);
            materialProperties = WallMemberProperties.NewInstance(materialProperties, MemberType.CommonStud);

            // Odd ladders skip CanPlaceLadder and build both ladders on the given studs.
            testWinStud1 = ladderOneStart;
            testLeeStud1 = ladderOneEnd;
            testWinStud2 = ladderTwoStart;
            testLeeStud2 = ladderTwoEnd;
            testWinStud1.Properties = materialProperties;
            testWinStud2.Properties = materialProperties;
            testLeeStud1.Properties = materialProperties;
            testLeeStud2.Properties = materialProperties;
            (template as JunctionSimulatorTemplate).SetCoreStudMembers(testWinStud1, testLeeStud1);
            FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
            (template as JunctionSimulatorTemplate).SetCoreStudMembers(testWinStud2, testLeeStud2);
            FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
            membersToConsume.Add(testWinStud1);
            membersToConsume.Add(testLeeStud1);
            membersToConsume.Add(testWinStud2);
            membersToConsume.Add(testLeeStud2);
            return true;
        }

        private bool FabricateDoubleLadderSingleStud(IJunctionTemplate template, JunctionFabricationTemplate fabTemplate, IWoodWallMember ladderOneStart, IWoodWallMember ladderOneEnd,
                                                     IWoodWallMember ladderTwoStart, IWoodWallMember ladderTwoEnd, float neededStart, float neededEnd, float wallEnd,
                                                     ref float start, ref float end, bool notify, out List<IWoodWallMember> membersToConsume)
        {

            membersToConsume = new List<IWoodWallMember>();
            // A configurable ladder builds both ladders straight onto the two stud pairs, with no
            // spacing checks.
            if (!template.IsFixedLadder)
            {
                // For Configurable, only one stud necessary for both sides of the junction, so no need to determine which wall.
                (template as JunctionSimulatorTemplate).SetCoreStudMembers(ladderOneStart, ladderOneEnd);
                FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
                (template as JunctionSimulatorTemplate).SetCoreStudMembers(ladderTwoStart, ladderTwoEnd);
                FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
            }
            else
            {
                // A fixed single-stud double ladder needs twice the spacing plus one ladder width.
                // Example: spacing 16 and width 1.5 require 33.5 plus tolerance.
                if (Math.Abs(AvailableRegions.StartMostX - AvailableRegions.EndMostX) < (parentWall.Properties.CommonStudProps.StudSpacing * 2) +
                                (properties.GetMemberMaterial(Strings.Text(Strings.ID.STRING_FABRICATED_FLAT_STUD_JUNCTION)).SelectedInstanceMaterial.ActualWidth) + Units.ToleranceDistance)
                {
                    return false; // studs would just end up overlapping
                }
                // determine the natural location with pref toward the overside, we'll try one with the interior stud shifted, then if that doesn't fit put the studs back in the original location
                bool usableRegionsCloserToNeededStart =
                   Math.Abs(AvailableRegions.GetRegionsWithXValue(neededStart).StartMostX - neededStart)
                    < Math.Abs(AvailableRegions.GetRegionsWithXValue(neededEnd).EndMostX - neededEnd);
                IWoodWallMember ladderStart = usableRegionsCloserToNeededStart ? ladderOneStart : ladderTwoStart;
                IWoodWallMember ladderShifted = usableRegionsCloserToNeededStart ? ladderTwoStart : ladderOneStart;
                IWoodWallMember ladderEnd = usableRegionsCloserToNeededStart ? ladderOneEnd : ladderTwoEnd;
                IWoodWallMember ladderEndShifted = usableRegionsCloserToNeededStart ? ladderTwoEnd : ladderOneEnd;
                IWoodWallMember testWinStud1;
                IWoodWallMember testLeeStud1;
                IWoodWallMember testWinStud2 = null;
                IWoodWallMember testLeeStud2 = null;
                List<OuterStudAssembly> outersToRemove = new List<OuterStudAssembly>();
                bool runSingleOptions = true;
                // If the first placement covers the span, it alone is used. Otherwise its studs
                // are taken over and kept as the shared stud for the second ladder.
                if (CanPlaceLadder(template, neededStart, ladderStart, ladderEnd, ref outersToRemove, out testWinStud1, out testLeeStud1))
                {
                    if (testWinStud1.SmallestX <= neededStart + Units.ToleranceDistance && testLeeStud1.GreatestX >= neededEnd - Units.ToleranceDistance)
                    {
                        // first try worked, no need to try options
                        runSingleOptions = false;
                        membersToConsume.Add(testWinStud1);
                        membersToConsume.Add(testLeeStud1);
                        foreach (OuterStudAssembly outer in outersToRemove)
                        {
                            outer.RemoveRegions(outer.Regions);
                            outer.InternalEntities.Clear();
                        }
                    }
                    else
                    {
                        // fix the interior studs before any second attempt to fab the ladders
                        ConsumeStud(ref start, ref end, notify, testWinStud1, testLeeStud1);
                        outersToRemove.Clear();
                    }
                    (template as JunctionSimulatorTemplate).SetCoreStudMembers(testWinStud1, testLeeStud1);
                    FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
                    // The shared stud between the bays is the first ladder's lee stud, or its
                    // windward stud when working from the end side.
                    if (usableRegionsCloserToNeededStart)
                    {
                        ladderShifted = testLeeStud1;
                    }
                    else
                    {
                        ladderEndShifted = testWinStud1;
                    }
                }
                else
                {
                    return false;
                }
                // A second ladder is tried only when the first did not already cover the span.
                if (runSingleOptions && CanPlaceLadder(template, neededStart, ladderShifted, ladderEndShifted, ref outersToRemove, out testWinStud2, out testLeeStud2))
                {
                    (template as JunctionSimulatorTemplate).SetCoreStudMembers(testWinStud2, testLeeStud2);
                    FabricateJunctionFabricationTemplateMembers(fabTemplate, ref start, ref end, wallEnd, notify);
                    membersToConsume.Add(testWinStud2);
                    membersToConsume.Add(testLeeStud2);
                    foreach (OuterStudAssembly outer in outersToRemove)
                    {
                        outer.RemoveRegions(outer.Regions);
                        outer.InternalEntities.Clear();
                    }
                }
            }
            return true;
        }

        private bool CanPlaceLadder(IJunctionTemplate template, float bayLocation, IWoodWallMember startMem, IWoodWallMember endMem, ref List<OuterStudAssembly> endsToRemove, 
                                    out IWoodWallMember startToUse, out IWoodWallMember endToUse)
        {
            // The default overload never lets stud moves bypass the wall's JunctionLadderNotCreate
            // option.
            return CanPlaceLadder(template, bayLocation, startMem, endMem, ref endsToRemove, out startToUse, out endToUse, false);
        }

        private bool CanPlaceLadder(IJunctionTemplate template, float bayLocation, IWoodWallMember startMem, IWoodWallMember endMem, ref List<OuterStudAssembly> endsToRemove, 
                                    out IWoodWallMember startToUse, out IWoodWallMember endToUse, bool ignoreReplace)
        {
            // Returns the studs to build on through startToUse and endToUse. These can be clones
            // that were moved. Non-fixed templates pass once both studs exist.
            startToUse = startMem;
            endToUse = endMem;
            if (startMem == null || endMem == null)
            {
                return false;
            }

            if (template.IsFixedLadder)
            {
                NonDesignMaterialSelection ladderMaterial = properties.GetMemberMaterial(Strings.Text(Strings.ID.STRING_FABRICATED_FLAT_STUD_JUNCTION));
                // The distance between the two studs' SmallestX values. A fixed ladder needs this
                // to equal the stud spacing. Example: 10 and 26 with spacing 16 match.
                float startMemWidth = Math.Abs(startMem.SmallestX - endMem.SmallestX);
                // This local list of nailer critical stud regions shadows the field of the same
                // name.
                Region2DCollection criticalStudRegions = new Region2DCollection();
                foreach (CriticalStuds critStud in parentWall.Entities.Filter(false, typeof(CriticalStuds)))
                {
                    if (critStud.IsNailer)
                    {
                        criticalStudRegions.Add(critStud.Regions);
                    }
                }
                // it should be on a flat stud edge that isn't critical and both studs should be available lwr studs
                bool startStudUsable = IsAdjacentStudUsable(startMem);
                bool endStudUsable = IsAdjacentStudUsable(endMem);
                
                
                if (Math.Abs(parentWall.Properties.CommonStudProps.StudSpacing - startMemWidth) > Units.ToleranceDistance
                    || !startStudUsable || !endStudUsable)
                {
                    // not spaced correctly, can we adjust it?
                    if (parentWall.Properties.JunctionLadderNotCreate == JunctionFixedLadderNotCreatedOptions.CreateTrueFrame || ignoreReplace)
                    {
                        if(!startStudUsable && !endStudUsable)
                        {
                            return false;
                        }
                        // need to ensure that there is room to move the studs around
                        Region2DCollection testRegionColl = new Region2DCollection(AvailableRegions);
                        testRegionColl.Add(criticalStudRegions);
                        testRegionColl = testRegionColl.GetRegionsWithXValue(bayLocation);
                        if (Math.Abs(testRegionColl.StartMostX - testRegionColl.EndMostX) <
                            (parentWall.Properties.CommonStudProps.StudSpacing + ladderMaterial.SelectedInstanceMaterial.ActualWidth) - Units.ToleranceDistance)
                        {
                            return false; // no need to go on, we can't make it fit.
                        }
                        float startShift = 0;
                        float endShift = 0;
                        if(startStudUsable && endStudUsable)
                        {

                            // The junction owns the start stud, so the end stud is moved to one
                            // spacing past the start. Example: start 10 and end 24 give endShift
                            // 2. If that lands outside the bay, the end goes to the bay end and
                            // the start follows.
                            if (startMem.ParentComponent == this)
                            {
                                if (endToUse.Parent is OuterStudAssembly)
                                {
                                    endToUse = WoodWallMemberFactory.NewIMemberInstance(endToUse);
                                    // NewInstanceClone left the parent null if the input was not a wall member; this is to mimic the old behavior before moving to newer stud clone algorithm.
                                    if(endToUse.Parent is OuterStudAssembly)
                                    {
                                        endToUse.Parent = this;
                                    }
                                }
                                // The shift is measured between SmallestX values, so both studs
                                // keep the same left-edge spacing.
                                endShift = startToUse.SmallestX + parentWall.Properties.CommonStudProps.StudSpacing - endToUse.SmallestX;
                                // need to make sure that this location falls within a valid stud bay
                                if (testRegionColl.GetRegionsWithXValue(endToUse.SmallestX + endShift).IsEmpty()
                                 || testRegionColl.GetRegionsWithXValue(endToUse.GreatestX + endShift).IsEmpty())
                                {
                                    endShift = testRegionColl.EndMostX - endToUse.GreatestX;
                                    startShift = endToUse.GreatestX + endShift - parentWall.Properties.CommonStudProps.StudSpacing - startToUse.GreatestX;
                                }
                            }
                            else if (endMem.ParentComponent == this) 
                            {
                                if (startToUse.Parent is OuterStudAssembly)
                                {
                                    startToUse = WoodWallMemberFactory.NewIMemberInstance(startToUse);
                                    // NewInstanceClone left the parent null if the input was not a wall member; this is to mimic the old behavior before moving to newer stud clone algorithm.
                                    if (startToUse.Parent is OuterStudAssembly)
                                    {
                                        startToUse.Parent = this;
                                    }
                                }
                                startShift = endToUse.GreatestX - parentWall.Properties.CommonStudProps.StudSpacing - startToUse.GreatestX;
                                // need to make sure that this location falls within a valid stud bay
                                if (testRegionColl.GetRegionsWithXValue(startToUse.SmallestX + startShift).IsEmpty()
                                    || testRegionColl.GetRegionsWithXValue(startToUse.GreatestX + startShift).IsEmpty())
                                {
                                    startShift = testRegionColl.StartMostX - startToUse.SmallestX;
                                    endShift = startToUse.SmallestX + startShift + parentWall.Properties.CommonStudProps.StudSpacing
                                               - endToUse.SmallestX;
                                }
                            }
                            else
                            {
                                if (startMem.Parent is OuterStudAssembly)
                                {
                                    OuterStudAssembly outer = startMem.Parent as OuterStudAssembly;
                                    // The start stud belongs to an outer assembly within one
                                    // spacing of the end. A clone of it is snapped to the assembly
                                    // start, and the assembly is listed for removal if the end
                                    // fits.
                                    if (Math.Abs(outer.Regions.StartMostX - endMem.SmallestX) <= parentWall.Properties.CommonStudProps.StudSpacing
                                                                                                      + Units.ToleranceDistance)
                                    {
                                        // start mem is part of outer, shift end mem only
                                        startToUse = WoodWallMemberFactory.NewIMemberInstance(startToUse);
                                        startToUse.ShiftHorizontally(outer.Regions.StartMostX - startToUse.SmallestX);
                                        endShift = startToUse.SmallestX 
                                                   + parentWall.Properties.CommonStudProps.StudSpacing - endToUse.SmallestX;
                                            // need to make sure that this location falls within a valid stud bay
                                        if (testRegionColl.GetRegionsWithXValue(endToUse.SmallestX + endShift).IsEmpty()
                                            || testRegionColl.GetRegionsWithXValue(endToUse.GreatestX + endShift).IsEmpty())
                                        {
                                            endShift = testRegionColl.EndMostX - endToUse.GreatestX;
                                            startShift = endToUse.GreatestX + endShift - parentWall.Properties.CommonStudProps.StudSpacing 
                                                        - startToUse.GreatestX;
                                        }
                                        else
                                        {
                                            if(!endsToRemove.Contains(outer))
                                            {
                                                endsToRemove.Add(outer);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        IWoodWallComponent testParent;
                                        // A start stud not owned here, or not common-like, is
                                        // cloned into this junction before it is snapped to the
                                        // bay start.
                                        if(!IsAdjacentStudCommon(startMem, out testParent) || testParent != this)
                                        {
                                            startToUse = WoodWallMemberFactory.NewIMemberInstance(startMem);
                                            startToUse.Parent = this;
                                        }
                                        startShift = testRegionColl.StartMostX - startToUse.SmallestX;
                                        endShift = startToUse.SmallestX + startShift + parentWall.Properties.CommonStudProps.StudSpacing 
                                                   - endToUse.SmallestX;
                                    }
                                }
                                else if (endMem.Parent is OuterStudAssembly)
                                {
                                    OuterStudAssembly outer = endMem.Parent as OuterStudAssembly;
                                    // is outwall of end rep
                                    if (Math.Abs(outer.Regions.EndMostX - startMem.GreatestX) <= parentWall.Properties.CommonStudProps.StudSpacing
                                                                                  + Units.ToleranceDistance)
                                    {
                                        // end mem is part of outer, shift start mem
                                        endToUse = WoodWallMemberFactory.NewIMemberInstance(endToUse);
                                        endToUse.ShiftHorizontally(outer.Regions.EndMostX - endToUse.GreatestX);
                                        startShift = endToUse.GreatestX 
                                                   - parentWall.Properties.CommonStudProps.StudSpacing - startToUse.GreatestX;
                                        // need to make sure that this location falls within a valid stud bay
                                        if (testRegionColl.GetRegionsWithXValue(startToUse.SmallestX + startShift).IsEmpty()
                                            || testRegionColl.GetRegionsWithXValue(startToUse.GreatestX + startShift).IsEmpty())
                                        {
                                            startShift = testRegionColl.StartMostX - startToUse.SmallestX;
                                            endShift = startToUse.SmallestX + startShift + parentWall.Properties.CommonStudProps.StudSpacing - endToUse.SmallestX;
                                        }
                                        else
                                        {
                                            if(!endsToRemove.Contains(outer))
                                            {
                                                endsToRemove.Add(outer);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        IWoodWallComponent testParent;
                                        if (!IsAdjacentStudCommon(endMem, out testParent) || testParent != this)
                                        {
                                            endToUse = WoodWallMemberFactory.NewIMemberInstance(endMem);
                                            endToUse.Parent = this;
                                        }
                                        endShift = testRegionColl.EndMostX - endToUse.GreatestX;
                                        startShift = endToUse.GreatestX + endShift - parentWall.Properties.CommonStudProps.StudSpacing - startToUse.GreatestX;
                                    }
                                }
                                else
                                {
                                    // Neither stud belongs to an outer assembly. The stud whose
                                    // snap to its bay edge is shorter, and still lands inside the
                                    // bay, is snapped, and the other is placed one spacing away.
                                    // When neither snap lands inside, both shifts stay 0.
                                    float startDist = testRegionColl.StartMostX - startToUse.SmallestX;
                                    float endDist = testRegionColl.EndMostX - endToUse.GreatestX;
                                    bool shiftStart = false;
                                    bool shiftEnd = false;
                                    bool startOk = !testRegionColl.GetRegionsWithXValue(startToUse.SmallestX + startDist ).IsEmpty();
                                    bool endOk = !testRegionColl.GetRegionsWithXValue(endToUse.GreatestX + endDist).IsEmpty();
                                    if (Math.Abs(startDist) < Math.Abs(endDist) & startOk)
                                    {
                                        shiftStart = true;
                                    }
                                    else if (Math.Abs(endDist) < Math.Abs(startDist) & endOk)
                                    {
                                        shiftEnd = true;
                                    }
                                    else if(startOk)
                                    {
                                        shiftStart = true;
                                    }else if (endOk)
                                    {
                                        shiftEnd = true;
                                    }
                                    if (shiftStart)
                                    {
                                        endShift = startToUse.SmallestX + startDist + parentWall.Properties.CommonStudProps.StudSpacing - endToUse.SmallestX;
                                    }else if(shiftEnd)
                                    {
                                        startShift = endToUse.GreatestX + endDist - parentWall.Properties.CommonStudProps.StudSpacing - startToUse.GreatestX;
                                    }
                                }
                                
                            }
                        }else if(!startStudUsable)
                        {
                            // An unusable start stud is replaced by a clone with a fresh material
                            // selection. The clone is owned by this junction and snapped to the
                            // bay start, and the end follows one spacing later.
                            IWoodWallComponent testParent;
                            if (!IsAdjacentStudCommon(startMem, out testParent) || testParent != this)
                            {
                                startToUse = WoodWallMemberFactory.NewIMemberInstance(startMem);
                                startToUse.Properties = WallMemberProperties.NewInstance(startToUse.Properties, NonDesignMaterialSelection.NewInstance(startToUse.Properties.MaterialPicker as NonDesignMaterialSelection, false));
                                startToUse = WoodWallMemberFactory.NewIMemberInstance(startToUse);
                                startToUse.Parent = this;
                            }
                            startShift = testRegionColl.StartMostX - startToUse.SmallestX;
                            endShift = startToUse.SmallestX + startShift + parentWall.Properties.CommonStudProps.StudSpacing - endToUse.SmallestX;
                        }else
                        {
                            IWoodWallComponent testParent;
                            if (!IsAdjacentStudCommon(endMem, out testParent) || testParent != this)
                            {
                                endToUse = WoodWallMemberFactory.NewIMemberInstance(endMem);
                                endToUse.Properties = WallMemberProperties.NewInstance(endToUse.Properties, NonDesignMaterialSelection.NewInstance(endToUse.Properties.MaterialPicker as NonDesignMaterialSelection, false));
                                endToUse = WoodWallMemberFactory.NewIMemberInstance(endToUse);
                                endToUse.Parent = this;
                            }
                            endShift = testRegionColl.EndMostX - endToUse.GreatestX;
                            startShift = endToUse.GreatestX + endShift - parentWall.Properties.CommonStudProps.StudSpacing - startToUse.GreatestX;
                        }
                        
                        // A move longer than one stud spacing is refused. Example: spacing 16 and
                        // a needed shift of 17 give false before anything moves.
                        if (Math.Abs(startShift) > parentWall.Properties.CommonStudProps.StudSpacing ||
                            Math.Abs(endShift) > parentWall.Properties.CommonStudProps.StudSpacing)
                        {
                            return false;
                        }
                        startToUse.ShiftHorizontally(startShift);
                        endToUse.ShiftHorizontally(endShift);
                    }
                    else
                    {
                        return false;
                    }
                }
                // Both studs take the ladder material and the CommonStud type. Each NewInstance
                // builds on the result of the one before.
                WallMemberProperties wmProp = WallMemberProperties.NewInstance(startToUse.Properties, ladderMaterial);
                startToUse.Properties = WallMemberProperties.NewInstance(wmProp, MemberType.CommonStud);
                wmProp = WallMemberProperties.NewInstance(endToUse.Properties, ladderMaterial);
                endToUse.Properties = WallMemberProperties.NewInstance(wmProp, MemberType.CommonStud);
            }
            return true;
        }

        private void ConsumeStud(ref float start, ref float end, bool notify, IEnumerable<IWoodWallMember> memsToConsume)
        {
            // Gathers every member of each stud's pseudo-subcomponent once, widens start and end
            // over them, and moves them into this junction. This overload takes any sequence; the
            // params overload below does the same for loose arguments.
            List<IWoodWallMember> studsToConsume = new List<IWoodWallMember>();
            foreach (IWoodWallMember memToConsume in memsToConsume)
            {
                ConsumeAdjacentStud(memToConsume, ref start, ref end, studsToConsume);
            }
            foreach (IWoodWallMember studToConsume in studsToConsume)
            {
                // Members taken from other components also leave those components' regions, so the
                // area is not claimed twice.
                if (studToConsume.ParentComponent is WoodWallComponentEntity && studToConsume.ParentComponent != this)
                {
                    (studToConsume.ParentComponent as WoodWallComponentEntity).RemoveRegions(studToConsume.Regions);
                }
                studToConsume.RemoveFromParentContainer();
                // Each member is detached and then added as a junction member, following notify.
                AddJunctionMember(studToConsume, notify);
            }
        }

        private void ConsumeStud(ref float start, ref float end, bool notify, params IWoodWallMember[] memsToConsume)
        {
            List<IWoodWallMember> studsToConsume = new List<IWoodWallMember>();
            foreach (IWoodWallMember memToConsume in memsToConsume)
            {
                ConsumeAdjacentStud(memToConsume, ref start, ref end, studsToConsume);
            }
            foreach (IWoodWallMember studToConsume in studsToConsume)
            {
                if (studToConsume.ParentComponent is WoodWallComponentEntity && studToConsume.ParentComponent != this)
                {
                    (studToConsume.ParentComponent as WoodWallComponentEntity).RemoveRegions(studToConsume.Regions);
                }
                studToConsume.RemoveFromParentContainer();
                AddJunctionMember(studToConsume, notify);
            }
        }

        private void ConsumeAdjacentStud(IWoodWallMember adjacentStud, ref float start, ref float end, List<IWoodWallMember> studsToConsume)
        {
            IWoodWallComponent testComp;
            // Only studs that are common-like or already owned here are taken over. testComp is
            // the parent that IsAdjacentStudCommon reports.
            if (IsAdjacentStudCommon(adjacentStud, out testComp) || testComp == this)
            {
                // The pseudo-subcomponent groups the stud with the members it is built with, so a
                // whole stud pack is taken together. Its Start and End x values widen the span.
                PseudoSubcomponent pseudoSub = PseudoSubcomponent.Create(adjacentStud, true);
                foreach (IWoodWallMember pseudoSubMem in pseudoSub.Members)
                {
                    if (!studsToConsume.Contains(pseudoSubMem))
                    {
                        studsToConsume.Add(pseudoSubMem);
                    }
                }
                start = Math.Min(start, pseudoSub.Start.X);
                end = Math.Max(end, pseudoSub.End.X);
            }
        }

        private static bool IsAdjacentStudCommon(IWoodWallMember adjacentStud)
        {
            // Convenience form that drops the parent component.
            IWoodWallComponent paraentComp;
            return IsAdjacentStudCommon(adjacentStud, out paraentComp);
        }

        /// <summary>
        /// Common Studs
        /// J-Springs
        /// OuterStudAssemblies (no cripples)
        /// </summary>
        private static bool IsAdjacentStudCommon(IWoodWallMember adjacentStud, out IWoodWallComponent parentComp)
        {
            // get the pseudosubcomponent to ensure no subcomponenets (already layed out studs off the main framing)
            parentComp = null;
            // Null gives false and a null parent. CommonStuds gives true. An OuterStudAssembly
            // gives true unless it is a subcomponent. CriticalStuds gives true only for a nailer
            // without a cripple component. Anything else gives false but still reports its parent,
            // so callers can compare it with this.
            if (adjacentStud != null)
            {
                parentComp = adjacentStud.ParentComponent;
                if (parentComp is CommonStuds)
                {
                    return true;
                }
                else
                {
                    OuterStudAssembly outer = parentComp as OuterStudAssembly;
                    if (outer != null)
                    {
                        return !outer.IsSubcomponent;
                    }
                    else
                    {
                        CriticalStuds cs = parentComp as CriticalStuds;
                        if (cs != null && cs.IsNailer && cs.CrippleComponent == null)
                        {
                            return true;
                        }
                    }
                }
                
            }
            return false;
        }
        private bool IsAdjacentStudUsable(IWoodWallMember adjacentStud)
        {
            IWoodWallComponent parentComp;
            // Studs this junction already owns also count as usable.
            if (IsAdjacentStudCommon(adjacentStud, out parentComp) || parentComp == this)
            {
                return true;
            }
            return false;
        }
        private bool SetupAdjacentStuds(float neededStart, float neededEnd, out IWoodWallMember adjacentStartMbr, out IWoodWallMember adjacentEndMbr)
        {
            float dontCare1;
            float dontCare2;
            // The non-short-circuit & runs both lookups, so both out parameters are always
            // assigned.
            return SetupStartAdjacentStud(neededStart, out adjacentStartMbr, out dontCare1)
                & SetupEndAdjacentStud(neededEnd, out adjacentEndMbr, out dontCare2);
        }

        private bool SetupAdjacentStuds(float neededStart, out IWoodWallMember adjacentStartMbr, out IWoodWallMember adjacentEndMbr, out float adjacentStart, out float adjacentEnd)
        {
            // figure out where the spot that is being checked is
            float startLoc = 0;
            float endLoc = 0;
            // At the wall start a Start kind probes a window one stud wide just inside the end. An
            // End kind does the mirror at the wall end. Example: StartMostX 0 and width 1.5 probe
            // from tolerance to 1.5 plus twice the tolerance.
            if ((junctionType == JunctionType.StartCorner ||
                 junctionType == JunctionType.StartMidJunctionBreak ||
                 junctionType == JunctionType.StartSideBreak) 
                     &&  Math.Abs(neededStart - parentWall.WallRegions.StartMostX) < Units.ToleranceDistance)
            {
                startLoc = parentWall.WallRegions.StartMostX + Units.ToleranceDistance;
                endLoc = startLoc + properties.CommonStudMaterial.SelectedInstanceMaterial.ActualWidth + Units.ToleranceDistance;
            }
            else if ((junctionType == JunctionType.EndCorner ||
                    junctionType == JunctionType.EndMidJunctionBreak ||
                    junctionType == JunctionType.EndSideBreak) &&
                    Math.Abs(neededStart - parentWall.WallRegions.EndMostX) < Units.ToleranceDistance)
            {
                endLoc = parentWall.WallRegions.EndMostX - Units.ToleranceDistance;
                startLoc = endLoc - properties.CommonStudMaterial.SelectedInstanceMaterial.ActualWidth - Units.ToleranceDistance;
            }
            else // tee or butting
            {
                // Tee and butting junctions probe plus or minus the tolerance around the point,
                // clamped to the wall.
                startLoc = Math.Max(parentWall.WallRegions.StartMostX, neededStart - Units.ToleranceDistance);
                endLoc = Math.Min(parentWall.WallRegions.EndMostX, neededStart + Units.ToleranceDistance);
            }
            return SetupStartAdjacentStud(startLoc, out adjacentStartMbr, out adjacentStart) & SetupEndAdjacentStud(endLoc, out adjacentEndMbr, out adjacentEnd);

        }
        private bool SetupStartAdjacentStud(float neededStart, out IWoodWallMember adjacentStartMbr, out float adjacentStart)
        {
            bool retVal = false;
            // On success the found stud is replaced by the end member of its pseudo-subcomponent,
            // so adjacentStart is the far edge of the stud pack. A stud the ladder cannot use
            // returns false.
            if (ButtedWall.GetNearestStartStudLocation(neededStart, null, out adjacentStart, out adjacentStartMbr))
            {
                if (ValidLadderMember(adjacentStartMbr))
                {
                    PseudoSubcomponent psSub = PseudoSubcomponent.Create(adjacentStartMbr, true);
                    adjacentStart = psSub.End.X;
                    adjacentStartMbr = psSub.EndMember;
                }
                else
                {
                    return false;
                }
                retVal = true;
            }
            return retVal;
        }

        private bool ValidLadderMember(IWoodWallMember memToCheck)
        {
            // Common-like and self-owned studs always qualify. Other studs qualify only for
            // non-fixed ladders.
            IWoodWallComponent testComp = memToCheck.ParentComponent;
            if (IsAdjacentStudCommon(memToCheck) || testComp == this)
            {
                return true;
            }
            if (Template.IsFixedLadder)
            {
                return false;
            }
            return true;
        }

        private bool SetupEndAdjacentStud(float neededEnd, out IWoodWallMember adjacentEndMbr, out float adjacentEnd)
        {
            bool retVal = false;
            // Mirror of SetupStartAdjacentStud: the start member and edge of the stud pack are
            // used. A non-common stud is kept as it is unless the template is a fixed ladder.
            if (ButtedWall.GetNearestEndStudLocation(neededEnd, null, out adjacentEnd, out adjacentEndMbr))
            {
                IWoodWallComponent testComp = adjacentEndMbr.ParentComponent;
                if (IsAdjacentStudCommon(adjacentEndMbr) || testComp == this)
                {
                    PseudoSubcomponent psSub = PseudoSubcomponent.Create(adjacentEndMbr, true);
                    adjacentEnd = psSub.Start.X;
                    adjacentEndMbr = psSub.StartMember;
                }
                else if (Template.IsFixedLadder)
                {
                    return false;
                }
                retVal = true;
            }
            return retVal;
        }

        private void AttemptShiftToFlatStudEdge(JunctionFabricationTemplate fabTemplate, float neededStart, float neededEnd)
        {
            // Applies only to automatic, unmirrored butting junctions that are not ladders.
            if(junctionType != JunctionType.Butting || fabTemplate.IsLadder || IsManuallyInput || properties.IsMirrored)
            {
                return;
            }
            float templateStart;
            float templateEnd;
            // The template span is worked out in the wall's direction: from Start toward the end,
            // or backward from Start when the wall starts at its right end.
            if(ButtedWall.StartsAtRightEnd)
            {
                templateEnd = fabTemplate.Start;
                templateStart =  templateEnd - fabTemplate.TotalHorizontalCoverage();
            }else
            {
                templateStart = fabTemplate.Start;
                templateEnd = templateStart + fabTemplate.TotalHorizontalCoverage();
            }
            // Example: template 10–16 with a needed span of 11–15 gives leftOverlap 1 and
            // rightOverlap -1. The difference of 2 exceeds the tolerance, so the shift is tried.
            float leftOverlap = neededStart - templateStart;
            float rightOverlap = neededEnd - templateEnd;
            if(leftOverlap - rightOverlap < Units.ToleranceDistance)
            {
                return;
            }
            float moveDistance = Single.MaxValue;

            // Members are fabricated provisionally so their positions can be read, and UnFabricate
            // below removes them again.
            fabTemplate.PsuedoFabricate();
            foreach (JunctionFabricationMember member in fabTemplate.FabricationMembers)
            {
                if (member.MemberType == JunctionTemplateMemberType.Standard && member.IsFlat)
                {
                    // Each flat standard member is lined up against the fabrication region of its
                    // own wall side.
                    Region2D availRegion = member.WallSide == JunctionTemplateMemberWallSide.Primary ?
                                            FabricationPrimaryRegion : FabricationSecondaryRegion;
                    if (availRegion != null)
                    {
                        float regionMemStart = 0;
                        float regionMemEnd = 0;
                        int directionToShift = ButtedWall.StartsAtRightEnd ? -1 : 1;
                        // Left-justified members cover their width in the wall direction,
                        // right-justified ones cover it backward, and centred ones cover half each
                        // way. Example: left at 10 with width 1.5 covers 10–11.5, or 8.5–10 when
                        // reversed.
                        switch (member.HorizontalJustification)
                        {
                            case JunctionTemplateMemberHorizontalJustification.Left:
                                regionMemStart = member.MemberStartLocation;
                                regionMemEnd = regionMemStart + (member.Material.SelectedInstanceMaterial.ActualWidth * directionToShift);
                                break;
                            case JunctionTemplateMemberHorizontalJustification.Right:
                                regionMemStart = member.MemberStartLocation;
                                regionMemEnd = regionMemStart - (member.Material.SelectedInstanceMaterial.ActualWidth * directionToShift);
                                break;
                            case JunctionTemplateMemberHorizontalJustification.Center:
                                float halfWidth = member.Material.SelectedInstanceMaterial.ActualWidth / 2;
                                regionMemStart = member.MemberStartLocation - halfWidth;
                                regionMemEnd = member.MemberStartLocation + halfWidth;
                                break;
                        }
                        float regionNeededStart = Math.Min(regionMemStart, regionMemEnd);
                        float regionNeededEnd = Math.Max(regionMemStart, regionMemEnd);
                        float regionStart = availRegion.XStart;
                        float regionEnd = availRegion.XEnd;
                        // A member edge already at the template edge is skipped. Otherwise the
                        // smallest move that puts a member edge on a region edge is kept.
                        if (Math.Abs(regionNeededStart - templateStart) > Units.ToleranceDistance)
                        {
                            float minAdjustStart = regionStart - regionNeededStart;
                            if (Math.Abs(minAdjustStart) < Math.Abs(moveDistance))
                            {
                                moveDistance = minAdjustStart;
                            }
                        }
                        if (Math.Abs(regionNeededEnd - templateEnd) > Units.ToleranceDistance)
                        {
                            float minAdjustEnd = regionEnd - regionNeededEnd;
                            if (Math.Abs(minAdjustEnd) < Math.Abs(moveDistance))
                            {
                                moveDistance = minAdjustEnd;
                            }
                        }
                    }
                }
            }
            fabTemplate.UnFabricate();
            // Critical stud regions are taken out of the candidate area and nailer regions are put
            // back in.
            Region2DCollection availRegions = AvailableRegions;
            foreach (Region2D critStudReg in CriticalStudRegions)
            {
                availRegions.Remove(critStudReg);
            }
            availRegions.Add(NailerRegions);
            // The move must stay within the two overlaps, plus tolerance, and both moved ends must
            // fall in the candidate regions. Example: overlaps 1 and -1 allow moves between -1 and
            // 1.
            if (moveDistance < (leftOverlap + Units.ToleranceDistance) 
                && moveDistance > (rightOverlap - Units.ToleranceDistance)
                && !availRegions.GetRegionsWithXValue(templateStart + moveDistance).IsEmpty()
                && !availRegions.GetRegionsWithXValue(templateEnd + moveDistance).IsEmpty())
            {
                fabTemplate.ShiftMembers(moveDistance);
            }
        }

        private bool JunctionWillFit(JunctionFabricationTemplate fabTemplate, float neededStart, float neededEnd, out bool shouldPlaceAlternateFraming)
        {
            // Returns whether the template span is covered by one continuous run of available
            // regions. It may move the template to get there, and it reports whether a corner
            // junction should switch to alternate framing.
            bool good = false;
            float templateStart = 0;
            float templateEnd = 0;
            float templateCoverage = fabTemplate.TotalHorizontalCoverage();
            if (ButtedWall.StartsAtRightEnd)
            {
                templateEnd = fabTemplate.Start;
                templateStart = templateEnd - templateCoverage;
            }
            else
            {
                templateStart = fabTemplate.Start;
                templateEnd = templateStart + templateCoverage;
            }
            Region2DCollection regionsBetweenTemplate = AvailableRegions.GetEverythingBetween(templateStart, templateEnd);
            float overlap = 0;
            float templateTest = Units.ToleranceDistance;
            float missingRange = 0;
            shouldPlaceAlternateFraming = false;
            // With no regions under the template, the nearer neighbouring run is used to work out
            // the overlap.
            if (regionsBetweenTemplate.IsEmpty())
            {
                // shift starting at nearest region so there is no overlapping.
                Region2DCollection towardsStart = AvailableRegions.GetContinuousRegionsTowardsStart(templateEnd);
                Region2DCollection towardsEnd = AvailableRegions.GetContinuousRegionsTowardsEnd(templateStart);
                float distToStart = Math.Abs(towardsStart.EndMostX - templateStart);
                float distToEnd = Math.Abs(towardsEnd.StartMostX - templateEnd);
                if (distToEnd < distToStart)
                {
                    overlap = towardsEnd.StartMostX - templateStart;
                    missingRange = neededEnd - templateStart;
                }
                else
                {
                    overlap = towardsStart.EndMostX - templateEnd;
                    missingRange = templateEnd - neededStart;
                }
            }
            else if(templateStart < (regionsBetweenTemplate.StartMostX - templateTest) && templateEnd > (regionsBetweenTemplate.EndMostX + templateTest))
            {
                if(!regionsBetweenTemplate.GetEverythingBetween(neededStart, neededEnd).IsEmpty())
                {
                    shouldPlaceAlternateFraming = IsCornerType;
                }
            }
            else if (templateStart < (regionsBetweenTemplate.StartMostX - templateTest))
            {
                // Left overhang only. Example: template 10–16 over regions 11–20 gives overlap 1,
                // and with neededEnd 15 the missing range is 5.
                overlap = regionsBetweenTemplate.StartMostX - templateStart;
                missingRange = neededEnd - templateStart;
            }
            else if (templateEnd > (regionsBetweenTemplate.EndMostX + templateTest))
            {
                overlap = regionsBetweenTemplate.EndMostX - templateEnd;
                missingRange = templateEnd - neededStart;
            }
            else if(!regionsBetweenTemplate.IsHorizontallyContinuous())
            {
                // shift starting at nearest region so there is no overlapping.
                Region2DCollection towardsStart = AvailableRegions.GetContinuousRegionsTowardsStart(templateEnd);
                Region2DCollection towardsEnd = AvailableRegions.GetContinuousRegionsTowardsEnd(templateStart);
                float distToStart = Math.Abs(towardsStart.StartMostX - templateEnd);
                float distToEnd = Math.Abs(towardsEnd.EndMostX - templateStart);
                if (distToStart > distToEnd)
                {
                    overlap = towardsStart.StartMostX - templateStart;
                    missingRange = neededEnd - templateStart;
                }
                else
                {
                    overlap = towardsEnd.EndMostX - templateEnd;
                    missingRange = templateEnd - neededStart;
                }
            }
            else
            {
                good = true;
            }
            // The move is tried only when it is at least the tolerance and smaller than the
            // missing range less the tolerance. Example: overlap 1 and missingRange 5 allow it,
            // which moves 10–16 to 11–17, and coverage is then checked again.
            if (!good && Math.Abs(overlap) >= templateTest && Math.Abs(overlap) < (missingRange - templateTest))
            {
                fabTemplate.ShiftMembers(overlap);
                if (ButtedWall.StartsAtRightEnd)
                {
                    templateEnd = fabTemplate.Start;
                    templateStart = templateEnd - templateCoverage;
                }
                else
                {
                    templateStart = fabTemplate.Start;
                    templateEnd = templateStart + templateCoverage;
                }
                regionsBetweenTemplate = AvailableRegions.GetEverythingBetween(templateStart, templateEnd);
                good = regionsBetweenTemplate.StartMostX <= (templateStart + templateTest) &&
                          regionsBetweenTemplate.EndMostX >= (templateEnd - templateTest) && 
                          regionsBetweenTemplate.IsHorizontallyContinuous();
                if(!good)
                {
                    fabTemplate.ShiftMembers(-overlap); // hack, undo the move, it didn't work, we prob have to replace a stud
                }
                // Corner junctions report that alternate framing is needed whenever a move was
                // tried, whether it worked or not.
                shouldPlaceAlternateFraming = IsCornerType;
            }
            return good;
        }

        private bool CanJunctionBeReplacedByCriticalStud(float neededStart, float neededEnd)
        {
            // True only when a single critical stud region covers the whole needed span. Two
            // adjoining regions that cover it together do not count.
            foreach (Region2D critStudRegion in CriticalStudRegions)
            {
                if (critStudRegion.XStart <= neededStart && critStudRegion.XEnd >= neededEnd)
                {
                    return true;
                }
            }
            return false;
        }

        private void FabricateJunctionFabricationTemplateMembers(JunctionFabricationTemplate fabricationTemplate, ref float start, ref float end, float wallEnd, bool notify)
        {
            // Requires FabricationAllRegion to exist. Fabricate checks this before it calls into
            // this chain.
            float xLeft = FabricationAllRegion.XStart;
            // Usually two passes
            // first pass adds posts and flat posts
            // secon pass adds blocks and rung members, adjusting their size based on the width of the posts fabricated in the pass above
            int pass = 0;
            List<JunctionFabricationMember> fabricatedJunkMembers = new List<JunctionFabricationMember>();
            // Keeps passing until each member has been built once. Members whose
            // CanMemberBeFabricated is still false wait for a later pass, and the limit of 1000
            // passes stops the loop when some member never becomes ready.
            while (pass < 1000 && fabricatedJunkMembers.Count < fabricationTemplate.FabricationMembers.Length)
            {
                ++pass;
                foreach (JunctionFabricationMember fabricationMember in fabricationTemplate.FabricationMembers)
                {
                    if (fabricationMember.CanMemberBeFabricated && !(fabricatedJunkMembers.Contains(fabricationMember)))
                    {
                        fabricatedJunkMembers.Add(fabricationMember);
                        // Standard members become studs. Blocks repeat only when they are sized
                        // like wall studs and flagged to repeat. Rungs repeat when flagged.
                        switch (fabricationMember.MemberType)
                        {
                            case JunctionTemplateMemberType.Standard:
                                FabricateStudMember(fabricationMember, xLeft, wallEnd, notify);
                                break;
                            case JunctionTemplateMemberType.Block:
                                
                                if (fabricationMember.TemplateProperties.BlockHeightDetermination == JunctionTemplateMemberBlockHeight.LikeWallStuds
                                    && fabricationMember.TemplateProperties.RepeatMemberPlacement)
                                {
                                    FabricateRepeatingBlockMember(fabricationMember, xLeft, wallEnd, notify);
                                }
                                else
                                {
                                    FabricateBlockMember(fabricationMember, xLeft, wallEnd, notify);
                                }
                                break;
                            case JunctionTemplateMemberType.Rung:
                                if (fabricationMember.TemplateProperties.RepeatMemberPlacement)
                                {
                                    FabricateRepeatingRungMembers(fabricationMember, xLeft, wallEnd, notify);
                                }
                                else
                                {
                                    FabricateRungMember(fabricationMember, xLeft, wallEnd, notify);
                                }
                                break;
                        }
                        // start and end only grow, to the outer edges of every member fabricated
                        // so far.
                        foreach (IWoodWallMember member in fabricationMember.FabricatedMembers)
                        {
                            if (member.Regions.StartMostX < start) start = member.Regions.StartMostX;
                            if (member.Regions.EndMostX > end) end = member.Regions.EndMostX;
                        }
                    }
                }
            }
        }

        public override void UpdateForWallStartChange(float extendLength)
        {
            // A manual junction just moves its stored regions. An automatic non-start junction
            // first updates its location in each connected wall. Shift then moves stored regions
            // only for manual junctions.
            if (IsManuallyInput)
            {
                Shift(extendLength);
            }
            else
            {
                if(!IsStartType())
                {
                    // Update the supporter wall's connection first, then update the junction.unless it is a start junction 
                    foreach (JunctionConnectionObject connection in ConnectionObjects)
                    {
                        IWall connectedWall = connection.Supported == parentWall ? connection.Supporter as IWall : connection.Supported as IWall;
                        connection.UpdateJunctionLocationInWall(parentWall, connectedWall);
                    }
                    Shift(extendLength);
                }
            }
        }
 
        #region Fabrication Members

        private WallMemberProperties GetMemberProperties(JunctionFabricationMember fabMbr, NonDesignMaterialSelection theMaterial, OrientationModification orientationModification, MemberType memberType, bool isPrimary)
        {
            // Thinned width values come from the material and orientation. Every other thinning
            // and attachment setting stays at its default, and only the offset from the wall side
            // comes from the template member.
            float atdm_BaseWidth = 0;
            float atdm_StopWidth = 0;
            WallMemberProperties.CalculateThinnedDimensions(theMaterial,
                                                orientationModification,
                                                out atdm_BaseWidth,
                                                out atdm_StopWidth);

            // Thinning orientation
            ThinDepthFixedSideType thinningA = ThinDepthFixedSideType.Default;
            ThinWidthFixedSideType thinningB = ThinWidthFixedSideType.Default;

            // Create basic member properties:
            MemberReduction reductionType = MemberReduction.None;
            return WallMemberProperties.NewInstance(theMaterial,
                                                    memberType,
                                                    reductionType,
                                                    isPrimary,
                                                    fabMbr.TemplateProperties.OffsetFromWallSide,
                                                    orientationModification, 
                                                    WallMemberProductionStyle.None,
                                                    atdm_BaseWidth,
                                                    atdm_StopWidth,
                                                    thinningA,
                                                    thinningB,
                                                    0, // thinningAmount
                                                    Attachment.None, // Attachment
                                                    false); // Castellated
        }

        private void FabricateRepeatingBlockMember(JunctionFabricationMember fabMbr, float xLeft, float endOfWall, bool notify)
        {
            // Repeated blocks run along the member's repeating extent. Each pass asks
            // GetRepeatingMemberBuildInfo for the next line, and each ply is built there.
            MemberType memberType = MemberType.Block_Flattened;
            if (!fabMbr.IsFlat)
            {
                memberType = MemberType.Block;
            }
            float memberWidth = fabMbr.HorizontalCoverage;
            float memberX = fabMbr.MemberStartLocation;
            int directionToShift = ParentWall.StartsAtRightEnd ? -1 : 1;
            LineEq topMemberLine = fabMbr.GetRepeatingMemberBoundingExtentLine(true);
            LineEq bottomMemberLine = fabMbr.GetRepeatingMemberBoundingExtentLine(false);
            LineEq memberRefLine = new LineEq(1f, 0f, -memberX);
            // get the top and bottom of the region we are putting the member in
            List<MemberRegionLines> regionLines = GetTopAndBottomRegionLines(memberX);
            // find the total distance from the top of the top member to the bottom of the bottom of the bottom member
            FPoint memberTopPt;
            FPoint memberBottomPt;
            bool backwards = false;
            float totalHeightToFill = 0;
            // The height to fill is the vertical distance between the two repeating lines at the
            // member's x. The order is reversed when the top line lies above the bottom line.
            if (topMemberLine.Intersect(memberRefLine, out memberTopPt)
                && bottomMemberLine.Intersect(memberRefLine, out memberBottomPt))
            {
                totalHeightToFill = Math.Abs(memberTopPt.Y - memberBottomPt.Y);
                if (memberTopPt.Y > memberBottomPt.Y)
                {
                    backwards = true;
                }
            }
            LineEq lastUsedLine = null;
            JunctionTemplateMemberVerticalJustification mutatedJustification = JunctionTemplateMemberVerticalJustification.Top;
            int pass = 0;
            bool stillRepeatableLeft = true;
            // adjust the start location to account for multi-ply members
            float totalShifts = 0;
            // Multi-ply members move back so the plies as a group follow the justification.
            // Example: width 1.5 and ply 3 shift by 3 when right-justified and by 1.5 when
            // centred.
            if (fabMbr.Ply > 1)
            {
                switch (fabMbr.HorizontalJustification)
                {
                    case JunctionTemplateMemberHorizontalJustification.Left:
                        // already left justified
                        break;
                    case JunctionTemplateMemberHorizontalJustification.Right:
                        totalShifts = memberWidth * (fabMbr.Ply - 1);
                        break;
                    case JunctionTemplateMemberHorizontalJustification.Center:
                        totalShifts = memberWidth * fabMbr.Ply / 2 - (memberWidth * 0.5f);
                        break;
                }
            }
            memberX -= totalShifts * directionToShift;
            float maxStudTop;
            while (stillRepeatableLeft)
            {
                ++pass;
                LineEq bottomMemberSideLine = null;
                LineEq topMemberSideLine = null;
                // The pass number drives the repeat method, and lastUsedLine carries the previous
                // placement into the next pass.
                stillRepeatableLeft = GetRepeatingMemberBuildInfo(fabMbr, backwards, totalHeightToFill, topMemberLine, bottomMemberLine, pass, memberX,
                    ref lastUsedLine, out mutatedJustification);
                if (lastUsedLine != null)
                {
                    for (int plyCount = 0; plyCount < fabMbr.Ply; plyCount++)
                    {
                        // shift members based on ply count and justification
                        float plyLocation = memberX + (memberWidth * plyCount * directionToShift);
                        float dirModification = 0;
                        switch (fabMbr.HorizontalJustification)
                        {
                            case JunctionTemplateMemberHorizontalJustification.Left:
                                dirModification = (memberWidth * 0.5f) * directionToShift;
                                break;
                            case JunctionTemplateMemberHorizontalJustification.Right:
                                dirModification = -((memberWidth * 0.5f) * directionToShift);
                                break;
                        }
                        float layoutModification = plyLocation + dirModification;
                        memberRefLine = new LineEq(1f, 0f, -layoutModification);
                        // The returned justification says whether lastUsedLine is the block's
                        // bottom or top. Centre blocks are placed by the template's middle-block
                        // rule. Block length comes from the wall properties.
                        switch (mutatedJustification)
                        {
                            case JunctionTemplateMemberVerticalJustification.Top:
                                bottomMemberSideLine = lastUsedLine;
                                topMemberSideLine = bottomMemberSideLine.ParallelDis(parentWall.Properties.BlockLength);
                                break;
                            case JunctionTemplateMemberVerticalJustification.Bottom:
                                topMemberSideLine = lastUsedLine;
                                bottomMemberSideLine = topMemberSideLine.ParallelDis(-parentWall.Properties.BlockLength);
                                break;
                            case JunctionTemplateMemberVerticalJustification.Center:
                                LineEq bottomBlockSide = lastUsedLine;
                                float btmBlkOffset = fabMbr.TemplateProperties.MiddleBlockOffset;
                                float blkLength = parentWall.Properties.BlockLength;
                                LineSeg newTopBlockSeg = fabMbr.TemplateProperties.AdjustMiddleBlockPosition(
                                    fabMbr.TemplateProperties.MiddleBlockReference, bottomBlockSide.GetASegment(), btmBlkOffset, blkLength);
                                bottomMemberSideLine = new LineEq(newTopBlockSeg);
                                topMemberSideLine = bottomMemberSideLine.ParallelDis(parentWall.Properties.BlockLength);
                                break;
                        }
                        // A block that no region line pair can hold is skipped.
                        if (topMemberSideLine != null && bottomMemberSideLine != null
                            && CanAdjustMemberToFitInRegion(regionLines, memberRefLine, ref topMemberSideLine, ref bottomMemberSideLine))
                        {
                            FabricateJunctionMember(fabMbr, memberType, memberRefLine, topMemberSideLine, bottomMemberSideLine, notify);
                        }
                    }
                }
            }
            // if we fabricated any macros during the process, we have to make sure that each macro type's heights are standard and line up
            List<IWoodWallMember> toRefab = new List<IWoodWallMember>();
            // Finds the blocks with the highest top height, ties within tolerance included.
            maxStudTop = float.MinValue;
            foreach (IWoodWallMember blkMem in InternalEntities.Filter(false, typeof(IWoodWallMember)))
            {
                if (blkMem.Properties.MaterialMemberType == MemberType.Block || blkMem.Properties.MaterialMemberType == MemberType.Block_Flattened)
                {
                    // A strictly higher top starts a new list. An equal top within tolerance joins
                    // the current list.
                    if (blkMem.TopHeight > maxStudTop || (Math.Abs(blkMem.TopHeight - maxStudTop) < Units.ToleranceDistance))
                    {
                        if (Math.Abs(blkMem.TopHeight - maxStudTop) > Units.ToleranceDistance)
                        {
                            maxStudTop = blkMem.TopHeight;
                            toRefab.Clear();
                        }
                        toRefab.Add(blkMem);
                    }
                }
            }
            // we have a list of macros to adjust and refab, and a new max height if any macro top needs to be adjusted.
            if (toRefab.Count > 0)
            {
                foreach (IWoodWallMember wwMemb in toRefab)
                {
                    // remove then add it to move it to the back of the list
                    InternalEntities.Remove(wwMemb);
                    InternalEntities.Add(wwMemb);
                }
            }
            // Records that this member went through fabrication without producing any piece.
            fabMbr.FabricatedButNoMember = fabMbr.FabricatedMembers.Count == 0;
        }

        private void FabricateBlockMember(JunctionFabricationMember fabMbr, float xLeft, float endOfWall, bool notify)
        {
            // Single block members. SpecifiedSize uses both template extent lines. Otherwise one
            // block length runs from the bottom extent line according to the vertical
            // justification.
            MemberType memberType = MemberType.Block_Flattened;
            if (!fabMbr.IsFlat)
            {
                memberType = MemberType.Block;
            }
            float memberWidth = fabMbr.HorizontalCoverage;
            float memberX = fabMbr.MemberStartLocation;
            int directionToShift = ParentWall.StartsAtRightEnd ? -1 : 1;
            float totalShifts = 0;
            if (fabMbr.Ply > 1)
            {
                switch (fabMbr.HorizontalJustification)
                {
                    case JunctionTemplateMemberHorizontalJustification.Left:
                        // already left justified
                        break;
                    case JunctionTemplateMemberHorizontalJustification.Right:
                        totalShifts = memberWidth * (fabMbr.Ply - 1);
                        break;
                    case JunctionTemplateMemberHorizontalJustification.Center:
                        totalShifts = memberWidth * fabMbr.Ply / 2 - (memberWidth * 0.5f);
                        break;
                }
            }
            // Region lines are read at the unshifted member x, before the multi-ply correction,
            // and are used for every ply.
            List<MemberRegionLines> regionLines = GetTopAndBottomRegionLines(memberX);
            memberX -= totalShifts * directionToShift;
            // multi-ply blocks are more difficult
            for (int plyCount = 0; plyCount < fabMbr.Ply; plyCount++)
            {
                // shift members based on ply count and justification
                float plyLocation = memberX + (memberWidth * plyCount * directionToShift);
                float dirModification = 0;
                switch (fabMbr.HorizontalJustification)
                {
                    case JunctionTemplateMemberHorizontalJustification.Left:
                        dirModification = (memberWidth * 0.5f) * directionToShift;
                        break;
                    case JunctionTemplateMemberHorizontalJustification.Right:
                        dirModification = -((memberWidth * 0.5f) * directionToShift);
                        break;
                }
                float layoutModification = plyLocation + dirModification;
                LineEq memberRefLine = new LineEq(1f, 0f, -layoutModification);
                LineEq topMemberSideLine = null;
                LineEq bottomMemberSideLine = null;
                if (fabMbr.TemplateProperties.BlockHeightDetermination == JunctionTemplateMemberBlockHeight.SpecifiedSize)
                {
                    topMemberSideLine = fabMbr.GetSingleMemberBoundingExtentLine(true);
                    bottomMemberSideLine = fabMbr.GetSingleMemberBoundingExtentLine(false);
                }
                else
                    switch (fabMbr.VerticalJustification)
                    {
                        case JunctionTemplateMemberVerticalJustification.Top:
                            bottomMemberSideLine = fabMbr.GetSingleMemberBoundingExtentLine(false);
                            topMemberSideLine = bottomMemberSideLine.ParallelDis(parentWall.Properties.BlockLength);
                            break;
                        case JunctionTemplateMemberVerticalJustification.Bottom:
                            topMemberSideLine = fabMbr.GetSingleMemberBoundingExtentLine(false);
                            bottomMemberSideLine = topMemberSideLine.ParallelDis(-parentWall.Properties.BlockLength);
                            break;
                        // A centred block spans half a block length each way. Example: length 14.5
                        // gives plus and minus 7.25 around the extent line.
                        case JunctionTemplateMemberVerticalJustification.Center:
                            LineEq tempRef = fabMbr.GetSingleMemberBoundingExtentLine(false);
                            topMemberSideLine = tempRef.ParallelDis(parentWall.Properties.BlockLength / 2);
                            bottomMemberSideLine = tempRef.ParallelDis(-parentWall.Properties.BlockLength / 2);
                            break;
                    }
                if (topMemberSideLine != null && bottomMemberSideLine != null
                    && CanAdjustMemberToFitInRegion(regionLines, memberRefLine, ref topMemberSideLine, ref bottomMemberSideLine))
                {
                    FabricateJunctionMember(fabMbr, memberType, memberRefLine, topMemberSideLine, bottomMemberSideLine, notify);
                }
            }
            fabMbr.FabricatedButNoMember = fabMbr.FabricatedMembers.Count == 0;
        }

        private bool CanAdjustMemberToFitInRegion(List<MemberRegionLines> regionLines, LineEq refLine, ref LineEq startLine, ref LineEq endLine)
        {
            // With no region lines anything fits. Otherwise the first region pair is used that
            // holds at least one end of the member, or that the member spans completely. The ends
            // outside are snapped to that region's lines. A member that touches no region gives
            // false.
            if (regionLines.Count == 0)
            {
                // nothing to adjust to fit, first region found is OK.
                return true;
            }
            FPoint startPt = refLine.Intersect(startLine);
            FPoint endPt = refLine.Intersect(endLine);

            foreach (MemberRegionLines lines in regionLines)
            {
                // A point whose sign differs for the two lines is taken to lie between them.
                if(lines.line1.Fsign(startPt) != lines.line2.Fsign(startPt) &&
                    lines.line1.Fsign(endPt) != lines.line2.Fsign(endPt))
                {
                    // take the first region that it is between with no modifications
                    return true;
                }
                else if(lines.line1.Fsign(startPt) != lines.line2.Fsign(startPt))
                {
                    // start point is available to side, endLine Line needs to be moved
                    if(lines.line1.Distance(endPt).IsLessThan(lines.line2.Distance(endPt), Units.ToleranceDistance))
                    {
                        endLine = lines.line1;
                    }
                    else
                    {
                        endLine = lines.line2;
                    }   
                    return true;
                }
                else if(lines.line1.Fsign(endPt) != lines.line2.Fsign(endPt))
                {
                    // End Point is available to side, start line needs to be moved
                    if (lines.line1.Distance(startPt).IsLessThan(lines.line2.Distance(startPt), Units.ToleranceDistance))
                    {
                        startLine = lines.line1;
                    }
                    else
                    {
                        startLine = lines.line2;
                    }  
                    return true;
                }
                else if(lines.line1.Fsign(startPt) != lines.line1.Fsign(endPt))
                {
                   // both of these points are available between the lines, both need moved.
                    if (lines.line1.Distance(startPt).IsLessThan(lines.line1.Distance(endPt), Units.ToleranceDistance))
                    {
                        startLine = lines.line1;
                        endLine = lines.line2;
                    }
                    else
                    {
                        startLine = lines.line2;
                        endLine = lines.line1;
                    }
                    return true;
                }
            }
            return false;
        }


        private void FabricateStudMember(JunctionFabricationMember fabMbr, float xLeft, float endOfWall, bool notify)
        {
            // One stud is built per ply per region line pair. Flat template members become
            // FlatStud and the others CommonStud.
            MemberType memberType = MemberType.CommonStud;
            if (fabMbr.IsFlat)
            {
                memberType = MemberType.FlatStud;
            }
            float memberWidth = fabMbr.HorizontalCoverage;
            float memberX = fabMbr.MemberStartLocation;

            float totalShifts = 0;
            if (fabMbr.Ply > 1)
            { 
                switch(fabMbr.HorizontalJustification)
                {
                    case JunctionTemplateMemberHorizontalJustification.Left:
                        // already lefted justified
                        break;
                    case JunctionTemplateMemberHorizontalJustification.Right:
                        totalShifts = memberWidth * (fabMbr.Ply - 1);
                        break;
                    case JunctionTemplateMemberHorizontalJustification.Center:
                        totalShifts = memberWidth * fabMbr.Ply / 2 - (memberWidth * 0.5f);
                        break;
                }
            }
            int directionToShift = ParentWall.StartsAtRightEnd ? -1 : 1;
            memberX -= totalShifts * directionToShift;
            for (int plyCount = 0; plyCount < fabMbr.Ply; plyCount++)
            {
                // shift members based on ply count and justification
                float layoutModification = memberX + (memberWidth * plyCount * directionToShift);
                float dirModification = 0;
                switch(fabMbr.HorizontalJustification)
                {
                    case JunctionTemplateMemberHorizontalJustification.Left:
                        dirModification = (memberWidth * 0.5f) * directionToShift;
                        break;
                    case JunctionTemplateMemberHorizontalJustification.Right:
                        dirModification = -((memberWidth * 0.5f) * directionToShift);
                        break;
                }
                layoutModification += dirModification;

                float layoutLocation = layoutModification;
                // Region lines are read at both edges of the ply. A stud crossing into another
                // region is then built once for each distinct pair.
                float memberStart = layoutLocation - memberWidth * 0.5f;
                float memberEnd = layoutLocation + memberWidth * 0.5f;

                LineEq memberRefLine = new LineEq(1f, 0f, -layoutLocation);
                List<MemberWallLines> reqionLines = GetTopAndBottomWallLines(memberStart, memberEnd);

                if (reqionLines != null)
                {
                    foreach (MemberWallLines lines in reqionLines)
                    {
                        FabricateJunctionMember(fabMbr, memberType, memberRefLine, lines.start1, lines.start2, lines.end1, lines.end2, notify);
                    }
                }
            }
        }

        private void FabricateRungMember(JunctionFabricationMember fabMbr, float xLeft, float endOfWall, bool notify)
        {
            // A single rung is centred on the template's rung location and moved half its material
            // width for Top or Bottom. Example: width 3.5 moves it by 1.75.
            MemberType memberType = MemberType.FlatRung;
            float layoutLocation = fabMbr.MemberStartLocation;
            float memberXWidth = fabMbr.Material.SelectedInstanceMaterial.ActualWidth;
            LineEq rungSpotLine = new LineEq(fabMbr.GetRungLocationSeg());

            // account from top/bottom adjustment of rung locations
            switch (fabMbr.VerticalJustification)
            {
                case JunctionTemplateMemberVerticalJustification.Bottom:
                    rungSpotLine = rungSpotLine.ParallelDis(-memberXWidth * 0.5f);
                    break;
                case JunctionTemplateMemberVerticalJustification.Top:
                    rungSpotLine = rungSpotLine.ParallelDis(memberXWidth * 0.5f);
                    break;
            }
            LineEq topMemberSideLine = fabMbr.GetSingleMemberBoundingExtentLine(true);
            LineEq bottomMemberSideLine = fabMbr.GetSingleMemberBoundingExtentLine(false);
            List<MemberRegionLines> regionLines = GetTopAndBottomRegionLines(layoutLocation);
            // The rung ends are the template's single-member extent lines, adjusted to the region
            // at the rung's x.
            if (CanAdjustMemberToFitInRegion(regionLines, rungSpotLine, ref topMemberSideLine, ref bottomMemberSideLine))
            {
                FabricateJunctionMember(fabMbr, memberType, rungSpotLine, topMemberSideLine, bottomMemberSideLine, notify);
            }
        }

        private void FabricateRepeatingRungMembers(JunctionFabricationMember fabMbr, float xLeft, float endOfWall, bool notify)
        {
            // The rung ends (memberRefLine and memberSec) are passed by ref on every pass, so an
            // adjustment made for one rung carries over to the rungs after it.
            MemberType memberType = MemberType.FlatRung;
            float memberX = fabMbr.MemberStartLocation;
            LineEq topMemberLine = fabMbr.GetRepeatingMemberBoundingExtentLine(true);
            LineEq bottomMemberLine = fabMbr.GetRepeatingMemberBoundingExtentLine(false);
            LineEq memberRefLine = fabMbr.GetSingleMemberBoundingExtentLine(true);
            LineEq memberSec = fabMbr.GetSingleMemberBoundingExtentLine(false);
            List<MemberRegionLines> regionLines = GetTopAndBottomRegionLines(memberX);
            // find the total distance from the top of the top member to the bottom of the bottom of the bottom member
            FPoint memberTopPt;
            FPoint memberBottomPt;
            bool backwards = false;
            float totalHeightToFill = 0;
            if (topMemberLine.Intersect(memberRefLine, out memberTopPt)
                && bottomMemberLine.Intersect(memberRefLine, out memberBottomPt))
            {
                totalHeightToFill = Math.Abs(memberTopPt.Y - memberBottomPt.Y);
                if (memberTopPt.Y > memberBottomPt.Y)
                {
                    backwards = true;
                }
            }
            LineEq lastUsedLine = null;
            JunctionTemplateMemberVerticalJustification mutatedJustification = JunctionTemplateMemberVerticalJustification.Top;
            bool stillRepeatableLeft = true;
            int pass = 0;
            while (stillRepeatableLeft)
            {
                ++pass;
                stillRepeatableLeft = GetRepeatingMemberBuildInfo(fabMbr, backwards, totalHeightToFill, topMemberLine, bottomMemberLine, pass, memberX,
                ref lastUsedLine, out mutatedJustification);
                // Top and Bottom move the rung centre half a width off lastUsedLine. A
                // justification outside the three leaves no line, and that pass builds nothing.
                LineEq rungSpotLine = null;
                switch (mutatedJustification)
                {
                    case JunctionTemplateMemberVerticalJustification.Top:
                        rungSpotLine = lastUsedLine.ParallelDis(fabMbr.Material.SelectedInstanceMaterial.ActualWidth / 2);
                        break;
                    case JunctionTemplateMemberVerticalJustification.Bottom:
                        rungSpotLine = lastUsedLine.ParallelDis(-(fabMbr.Material.SelectedInstanceMaterial.ActualWidth / 2));
                        break;
                    case JunctionTemplateMemberVerticalJustification.Center:
                        rungSpotLine = lastUsedLine;
                        break;
                }
                if (memberRefLine != null && memberSec != null && rungSpotLine != null
                    && CanAdjustMemberToFitInRegion(regionLines, rungSpotLine, ref memberRefLine, ref memberSec))
                {
                    FabricateJunctionMember(fabMbr, memberType, rungSpotLine, memberRefLine, memberSec, notify);
                }
            }
        }

        private void FabricateJunctionMember(JunctionFabricationMember fabMbr, MemberType memberType, LineEq refLine,
                                 LineEq startLine, LineEq endLine, bool notify)
        {
            // Forwards each bounding line as both of its pair.
            FabricateJunctionMember(fabMbr, memberType, refLine, startLine, startLine, endLine, endLine, notify);
        }

        private void FabricateJunctionMember(JunctionFabricationMember fabMbr, MemberType memberType, LineEq refLine,
                         LineEq startLineOne, LineEq startLineTwo, LineEq endLineOne, LineEq endLineTwo, bool notify)
        {
            NonDesignMaterialSelection memberMaterial = fabMbr.Material;
            OrientationModification orMod = OrientationModification.DefaultOrLostControl;
            // Only Primary counts as primary. Both and Secondary build as secondary.
            bool isPrimary = false;
            isPrimary = fabMbr.WallSide == JunctionTemplateMemberWallSide.Primary;
            WallMemberProperties wmProps = GetMemberProperties(fabMbr, memberMaterial, orMod, memberType, isPrimary);
            IWoodWallMember newStud = WoodWallMemberFactory.NewIMemberInstance(this, refLine, startLineOne, startLineTwo, endLineOne, endLineTwo, wmProps);

            // A null result from the factory is skipped without error.
            if (newStud != null)
            {
                fabMbr.FabricatedMembers.Add(newStud);

                AddJunctionMember(newStud, notify);
            }
        }

        private bool GetRepeatingMemberBuildInfo(JunctionFabricationMember fabMbr, bool topDown, float totalSpaceToFill, LineEq startRepeatingLine, LineEq endRepeatingLine, int numberOfFabricatedMembers,
        float memberX,
        ref LineEq lastUsedLine, out JunctionTemplateMemberVerticalJustification memberVerticalJustification)
        {
            memberVerticalJustification = JunctionTemplateMemberVerticalJustification.Top;
            float memberLength;
            // Blocks repeat in steps of the wall's block length and other members in steps of
            // their material width.
            if (fabMbr.TemplateProperties.MemberType == JunctionTemplateMemberType.Block)
            {
                memberLength = parentWall.Properties.BlockLength;
            }
            else
            {
                memberLength = fabMbr.Material.SelectedInstanceMaterial.ActualWidth;
            }
            // numberOfFabricatedMembers is the 1-based pass number from the caller. An unknown
            // repeat method returns false, so the caller's loop stops after the first pass.
            switch (fabMbr.TemplateProperties.RepeatMethod)
            {
                case JunctionTemplateMemberRepeatMethod.SpecifyNumber:
                    return GetRepeatingNumberBuildInfo(fabMbr.TemplateProperties, topDown, totalSpaceToFill, startRepeatingLine, endRepeatingLine, numberOfFabricatedMembers, memberLength,
                    ref lastUsedLine, out memberVerticalJustification);
                case JunctionTemplateMemberRepeatMethod.SpecifySpacing:
                    return GetRepeatingSpacingBuildInfo(fabMbr.TemplateProperties, topDown, totalSpaceToFill, startRepeatingLine, endRepeatingLine, numberOfFabricatedMembers, memberLength,
                    ref lastUsedLine, out memberVerticalJustification);
                case JunctionTemplateMemberRepeatMethod.SpaceAroundNoggings:
                    return GetRepeatingWithNogSpacingBuildInfo(fabMbr.TemplateProperties, topDown, totalSpaceToFill, startRepeatingLine, endRepeatingLine, numberOfFabricatedMembers, memberLength,
                    memberX, ref lastUsedLine, out memberVerticalJustification);
                default:
                    return false;
            }
        }

        private bool GetRepeatingNumberBuildInfo(JunctionSimulatorTemplateMemberProperties props, 
        bool topDown, float totalSpaceToFill, LineEq startRepeatingLine, LineEq endRepeatingLine, int numberOfFabricatedMembers,
        float memberLength,
            ref LineEq lastUsedLine, out JunctionTemplateMemberVerticalJustification memberVerticalJustification)
        {
            // Pass 1 uses the end line and repeats only if the space holds two members. Pass 2
            // uses the start line and repeats only if it holds three. Later passes spread the rest
            // evenly. Example: space 96, length 1.5 and 4 members give a gap of 30 and steps of
            // 31.5.
            bool repeat = numberOfFabricatedMembers < props.NumberOfMembers;
            if (numberOfFabricatedMembers == 1)
            {
                // first stud is the bottom one (ref line)
                lastUsedLine = endRepeatingLine;
                memberVerticalJustification = topDown ? JunctionTemplateMemberVerticalJustification.Top : JunctionTemplateMemberVerticalJustification.Bottom;
                repeat = totalSpaceToFill.IsGreaterThanOrEqual(memberLength * 2, Units.ToleranceDistance);
            }
            else if (numberOfFabricatedMembers == 2)
            {
                // second stud is the top one
                lastUsedLine = startRepeatingLine;
                memberVerticalJustification = topDown ? JunctionTemplateMemberVerticalJustification.Bottom : JunctionTemplateMemberVerticalJustification.Top;
                repeat = totalSpaceToFill.IsGreaterThanOrEqual(memberLength * 3, Units.ToleranceDistance);
            }
            else
            {
                // the rest non-aligned on corners; evenly space them between
                int studsToSpace = props.NumberOfMembers - 2;
                float sectionsToSpace = studsToSpace + 1;
                float spaceInBetween = totalSpaceToFill - (memberLength * 2) - (studsToSpace * memberLength);
                // Members that overfill the space stack with no gap and are not pushed apart.
                spaceInBetween = (spaceInBetween < 0) ? 0 : spaceInBetween;
                float spaceAdjustment = spaceInBetween / sectionsToSpace;
                int dirModification = topDown ? -1 : 1;
                lastUsedLine = lastUsedLine.ParallelDis(dirModification * (spaceAdjustment + memberLength));
                memberVerticalJustification = topDown ? JunctionTemplateMemberVerticalJustification.Bottom : JunctionTemplateMemberVerticalJustification.Top;
            }
            return repeat;
        }

        private bool GetRepeatingSpacingBuildInfo(JunctionSimulatorTemplateMemberProperties props, bool topDown, float totalSpaceToFill, LineEq startRepeatingLine, LineEq endRepeatingLine, int numberOfFabricatedMembers,
        float memberLength,
        ref LineEq lastUsedLine, out JunctionTemplateMemberVerticalJustification memberVerticalJustification)
        {
            // Passes step by a fixed spacing from the start line. Example: space 96, spacing 24,
            // length 1.5, Top and not topDown: pass 4 checks 96 > 97.5, which fails, so pass 4 is
            // the last and the members sit at offsets 0, 24, 48 and 72.
            memberVerticalJustification = props.VerticalJustification;
            if (numberOfFabricatedMembers == 1)
            {
                lastUsedLine = startRepeatingLine;
            }
            else
            {
                int dirModification = topDown ? -1 : 1;
                lastUsedLine = lastUsedLine.ParallelDis(dirModification * props.MemberSpacing);
            }
            float memberHeight = 0;
            switch (memberVerticalJustification)
            {
                case JunctionTemplateMemberVerticalJustification.Bottom:
                    memberHeight = (topDown) ? memberLength : 0;
                    break;
                case JunctionTemplateMemberVerticalJustification.Top:
                    memberHeight = topDown ? 0 : memberLength;
                    break;
                case JunctionTemplateMemberVerticalJustification.Center:
                    memberHeight = memberLength / 2;
                    break;
            }
            bool repeat = totalSpaceToFill + Units.ToleranceDistance > (numberOfFabricatedMembers * props.MemberSpacing) + memberHeight;
            return repeat;
        }

        private List<float> GetNogHeights(JunctionSimulatorTemplateMemberProperties props, LineEq startRepeatingLine, LineEq endRepeatingLine, float memberLength, float xLocation)
        {
            // first get all the noggings
            List<float> noggingHeights = (ParentWall as WoodWall).GetNogHeights();
            float start = startRepeatingLine.VerticallyProject(xLocation).Y;
            float end = endRepeatingLine.VerticallyProject(xLocation).Y;
            // find the min/max located between the repeating boundaries
            float top = Math.Max(start, end) - memberLength / 2;
            float bottom = Math.Min(start, end) + memberLength / 2;
            // account for top/bottom offsets
            if (props.PlaceBlocksTop)
            {
                top -= (memberLength + props.BlocksTopOffsetHeight);
            }
            if (props.PlaceBlocksBottom)
            {
                bottom += (memberLength + props.BlocksBottomOffsetHeight);
            }            
            // remove the nogs outside of our min max bounds
            noggingHeights.RemoveAll(delegate(float h)
            {
                return h.IsGreaterThan(top, Units.ToleranceDistance) || h.IsLessThan(bottom, Units.ToleranceDistance);
            });
            return noggingHeights;
        }

        private bool GetRepeatingWithNogSpacingBuildInfo(JunctionSimulatorTemplateMemberProperties props, bool topDown, float totalSpaceToFill, 
            LineEq startRepeatingLine, LineEq endRepeatingLine, int numberOfFabricatedMembers,
            float memberLength,
            float memberX, ref LineEq lastUsedLine, out JunctionTemplateMemberVerticalJustification memberVerticalJustification)
        {
            bool repeat = false;
            // With top or bottom blocks, pass 1 places the top block (or the bottom block when
            // there is no top). Pass 2 places the bottom block when both are wanted. Later passes
            // centre on nog heights.
            if (props.PlaceBlocksTop || props.PlaceBlocksBottom)
            {
                // left these if statements expanded out for was more human readable
                if (numberOfFabricatedMembers == 1)
                {
                    if (props.PlaceBlocksTop)
                    {
                        // top placed prior to bottom, position the memberto fab with top justified off the line provided by topDown
                        lastUsedLine = topDown ? startRepeatingLine : endRepeatingLine;
                        lastUsedLine = lastUsedLine.ParallelDis(-props.BlocksTopOffsetHeight);
                        memberVerticalJustification = JunctionTemplateMemberVerticalJustification.Bottom;
                        // if neither of these flags are set; we are done, otherwise set repeat to true to see if we should place a macro
                        repeat = props.PlaceBlocksBottom;
                    }
                    else
                    {
                        // top placed prior to bottom, position the memberto fab with top justified off the line provided by topDown
                        lastUsedLine = topDown ? endRepeatingLine : startRepeatingLine;
                        lastUsedLine = lastUsedLine.ParallelDis(props.BlocksBottomOffsetHeight);
                        memberVerticalJustification = JunctionTemplateMemberVerticalJustification.Top;
                    }
                    // check to see if there are noggings at this location and to auto block them.
                    if(!repeat && parentWall.Properties.BlockingProps.PlaceAutoBlocking)
                    {
                        List<float> heights = GetNogHeights(props, startRepeatingLine, endRepeatingLine, memberLength, memberX);
                        repeat = heights.Count > 0;
                    }
                    return repeat;
                }
            }
            if (props.PlaceBlocksTop && props.PlaceBlocksBottom && numberOfFabricatedMembers == 2)
            {
                lastUsedLine = topDown ? endRepeatingLine : startRepeatingLine;
                lastUsedLine = lastUsedLine.ParallelDis(props.BlocksBottomOffsetHeight);
                memberVerticalJustification = JunctionTemplateMemberVerticalJustification.Top;
                if (parentWall.Properties.BlockingProps.PlaceAutoBlocking)
                {
                    List<float> heights = GetNogHeights(props, startRepeatingLine, endRepeatingLine, memberLength, memberX);
                    repeat = heights.Count > 0;
                }
            }
            else
            {
                List<float> heights = GetNogHeights(props, startRepeatingLine, endRepeatingLine, memberLength, memberX);
                float nogWidth = parentWall.Properties.BlockingProps.RowProps.BlockingMaterialSelector.SelectedInventoryMaterial.ActualWidth;
                heights = AdjustOverlappingNogs(nogWidth, memberLength, heights);

                // The pass number is turned into a nog index by skipping the top and bottom
                // passes. Example: top and bottom blocks on pass 3 use heights[0].
                int numofToStart = numberOfFabricatedMembers;
                if (props.PlaceBlocksTop)
                {
                    numofToStart--;
                }
                if (props.PlaceBlocksBottom)
                {
                    numofToStart--;
                }
                if (numofToStart > 0 && numofToStart <= heights.Count)
                {
                    // The new line runs parallel to the start line, through the chosen nog height.
                    FPoint newpt = new FPoint(startRepeatingLine.Project(new FPoint(0, 0)).X, heights[numofToStart - 1]);
                    lastUsedLine = startRepeatingLine.ParallelPoint(newpt);
                }
                memberVerticalJustification = JunctionTemplateMemberVerticalJustification.Center;
                // Repeats while more nog heights are left after this one.
                repeat = numofToStart < heights.Count;
            }
            return repeat;
        }

        /// <summary>
        /// Account for adjacent noggins that are close enough together that a rung member will not fit between them.  At that point, place the
        /// member right in the middle and account for noggins withing it's thickness.
        /// </summary>
        public static List<float> AdjustOverlappingNogs(float nogWidth, float memberLength, List<float> nogHeights)
        {
            // rewrote this to fab more appropriately only including nogs in the pool that need analyzed
            List<float> importHeights = new List<float>();
            // track nogs already included in a nog block assembly
            List<int> usedNogs = new List<int>();
            // Nogs closer than one member length are grouped. Example with nog width 1.5 and
            // length 3.5: nogs at 40 and 40.2 become one height, 40.1, because 0.2 + 3 < 3.5. Nogs
            // at 40 and 42 become a band at 39.25 and 42.75, unless that band lies near an earlier
            // height.
            float usableColl = memberLength * 0.5f;
            for (int n1 = 0; n1 < nogHeights.Count; n1++)
            {
                if (!usedNogs.Contains(n1))
                {
                    bool noMatchFound = false;
                    float start = nogHeights[n1];
                    for (int n2 = n1 + 1; n2 < nogHeights.Count; n2++)
                    {
                        float difference = Math.Abs(start - nogHeights[n2]);
                        if (difference < memberLength)
                        {
                            // The name is inverted: noMatchFound turns true when a close neighbour
                            // is found, and the later index is then marked as used.
                            noMatchFound = true;
                            usedNogs.Add(n2);
                            float midPoint = (start + nogHeights[n2]) / 2;
                            if (difference + nogWidth * 2 < memberLength)
                            {
                                // can fit a macro right in between them, good enough for the that grouping, do not continue for this nog.
                                importHeights.Add(midPoint);
                            }
                            else
                            {
                                float high = midPoint + usableColl;
                                float low = midPoint - usableColl;
                                for (int n3 = 0; n3 < importHeights.Count; n3++)
                                {
                                    // exclude the given nog if it is with the usable space of another nog band
                                    if (Math.Abs(importHeights[n3] - high) < memberLength - Units.ToleranceDistance ||
                                        Math.Abs(importHeights[n3] - low) < memberLength - Units.ToleranceDistance)
                                    {
                                        // A band within one member length of an existing height is
                                        // dropped. Resetting the flag makes the starting nog be
                                        // added alone.
                                        noMatchFound = false;
                                    }
                                }
                                if(noMatchFound)
                                {
                                    // each nog can only live in one group.
                                    importHeights.Add(midPoint + usableColl);
                                    importHeights.Add(midPoint - usableColl);
                                }
                            }
                        }
                    }
                    // A nog with no close neighbour, or whose band was dropped, keeps its own
                    // height.
                    if (!noMatchFound)
                    {
                        importHeights.Add(start);
                    }
                }
            }
            nogHeights = importHeights;
            return nogHeights;
        }
        #endregion

        private void AddJunctionMember(IWoodWallMember wwm, bool notify)
        {
            // With notify the member is added through AddEntity. Otherwise it goes straight into
            // InternalEntities.
            if (notify)
            {
                AddEntity(wwm);
            }
            else
            {
                InternalEntities.Add(wwm);
            }
        }

        public float StudWidth
        {
            get 
            {
                // The Properties getter never returns null, so the width comes from the
                // common-stud material.
                if (Properties != null)
                {
                    return CommonWallUtilities.GetMaterialWidth(Properties.CommonStudMaterial.SelectedInstanceMaterial);
                }
                else
                {
                    return Units.TolInchHalfInchToInternal;
                }
            }
        }

        public bool IsManuallyInput
        {
            // A junction is manual exactly when it has no connection objects. Many branches switch
            // on this.
            get { return ConnectionObjects.Count <= 0; }
        }

        public void CalculateMinimumRequiredJunctionExtents(out float minimumStart, out float minimumEnd)
        {
            // Combines the per-side extents: the smaller left and the larger right.
            float primaryLeft, primaryRight, secondaryLeft, secondaryRight;
            CalculateMinimumRequiredJunctionExtents(out primaryLeft, out primaryRight, out secondaryLeft, out secondaryRight);
            minimumStart = Math.Min(primaryLeft, secondaryLeft);
            minimumEnd = Math.Max(primaryRight, secondaryRight);
        }

        private void CalculateMinimumRequiredJunctionExtents(out float primaryLeft, out float primaryRight, out float secondaryLeft, out float secondaryRight)
        {
            // Both sides fall back to each other as in FabricateFromJunctionTemplate. Start and
            // end components stretch to the wall bounds, and other junctions widen by the nailing
            // tolerance. Example: primary 10–14 with tolerance 0.25 gives 9.75–14.25. With no
            // region or no wall, all four stay 0.
            Region2D buttedPrimaryRegion = FabricationRegion(buttAllRegion, FlatFacingEnum.Primary);
            Region2D buttedSecondaryRegion = FabricationRegion(buttAllRegion, FlatFacingEnum.Secondary);
            primaryLeft = primaryRight = secondaryLeft = secondaryRight = 0;
            // Manual junctions get no tolerance, so their extents match the stored region exactly.
            float tolerance = IsManuallyInput ? 0 : WallIntersectionProps.NailingTolerance;
            if (buttedPrimaryRegion != null || buttedSecondaryRegion != null)
            {
                if (parentWall != null)
                {
                    if (buttedPrimaryRegion == null)
                    {
                        buttedPrimaryRegion = buttedSecondaryRegion;
                    }
                    else if (buttedSecondaryRegion == null)
                    {
                        buttedSecondaryRegion = buttedPrimaryRegion;
                    }
                    if (StartComponent)
                    {
                        primaryLeft = secondaryLeft = parentWall.WallRegions.StartMostX;
                    }
                    else
                    {
                        primaryLeft = buttedPrimaryRegion.XStart - tolerance;
                        secondaryLeft = buttedSecondaryRegion.XStart - tolerance;
                    }
                    if (EndComponent)
                    {
                        primaryRight = secondaryRight = parentWall.WallRegions.EndMostX;
                    }
                    else
                    {
                        primaryRight = buttedPrimaryRegion.XEnd + tolerance;
                        secondaryRight = buttedSecondaryRegion.XEnd + tolerance;
                    }
                }
            }
        }

        private Region2DCollection GetOpeningRegionsAtLocation(float xLoc)
        {
            // Collects the cripple regions of every opening whose extents contain xLoc, within
            // tolerance. From custom components only the first one containing xLoc is used.
            Region2DCollection cols = new Region2DCollection();
            // opening assemblies
            foreach (OpeningAssembly openingAssembly in EntityEnumerableUtilities.GetAllEntitiesOfType(parentWall, typeof(OpeningAssembly), false))
            {
                float openingStartX, openingEndX;
                openingAssembly.GetOpeningExtents(out openingStartX, out openingEndX);
                if (xLoc.IsBetween(openingStartX, openingEndX, Units.ToleranceDistance))
                {
                    cols.Add(openingAssembly.TopCrippleRegions);
                    cols.Add(openingAssembly.BottomCrippleRegions);
                    cols.Add(openingAssembly.FillerCrippleRegions);
                }
            }
            foreach (CustomComponent custLoopHole in EntityEnumerableUtilities.GetAllEntitiesOfType(parentWall, typeof(CustomComponent), false))
            {
                float customLoopStar, customLoopEnd;
                custLoopHole.GetOpeningHoleExtents(out customLoopStar, out customLoopEnd);
                if (xLoc.IsBetween(customLoopStar, customLoopEnd, Units.ToleranceDistance))
                {
                    foreach (CustomComponentCripple cripp in EntityEnumerableUtilities.GetAllEntitiesOfType(custLoopHole, typeof(CustomComponentCripple), true))
                    {
                        foreach (Region2D cripReg in cripp.CrippleBuildRegion)
                        {
                            cols.Add(cripReg);
                        }
                    }
                    // Stops after the first custom component that contains xLoc.
                    break;
                }
            }
            return cols;
        }

        private List<MemberRegionLines> GetTopAndBottomRegionLines(float xLoc)
        {
            List<MemberRegionLines> lineList = new List<MemberRegionLines>();
            // Gives one line pair (bottom segment, top segment) for each region at xLoc. When xLoc
            // lies under an opening, the cripple regions replace the available regions. An x
            // outside the extents is clamped to the nearest end.
            if (AvailableRegions != null && AvailableRegions.Count > 0)
            {
                Region2DCollection everywhere = new Region2DCollection(AvailableRegions);
                // if we are in a cripple fill the space between loop holes and openings
                Region2DCollection openingCols = GetOpeningRegionsAtLocation(xLoc);
                if(openingCols != null && openingCols.Count > 0)
                {
                    everywhere.Clear();
                    everywhere.Add(openingCols);
                }
                if (xLoc < everywhere.StartMostX)
                {
                    everywhere = everywhere.GetRegionsWithXValue(everywhere.StartMostX);
                }
                else if (xLoc > everywhere.EndMostX)
                {
                    everywhere = everywhere.GetRegionsWithXValue(everywhere.EndMostX);
                }
                else
                {
                    everywhere = everywhere.GetRegionsWithXValue(xLoc);
                }
                if (everywhere.Count > 0)
                {
                    foreach (Region2D reg in everywhere)
                    {
                        lineList.Add(new MemberRegionLines(new LineEq(reg.BtmSeg), new LineEq(reg.TopSeg)));
                    }
                }
            }
            return lineList;
        }

        private List<MemberWallLines> GetTopAndBottomWallLines(float xLocStart, float xLocEnd)
        {
            List<MemberRegionLines> regionLines = new List<MemberRegionLines>();
            // Unites the region line pairs at both edges of a member. Duplicates at the start edge
            // are dropped by equality; those at the end edge are matched by equivalent lines
            // within tolerance.
            foreach (MemberRegionLines line in GetTopAndBottomRegionLines(xLocStart))
            {
                if (!regionLines.Contains(line))
                {
                    regionLines.Add(line);
                }
            }
            foreach (MemberRegionLines line2 in GetTopAndBottomRegionLines(xLocEnd))
            {
                MemberRegionLines line = line2;
                MemberRegionLines test = regionLines.Find(delegate(MemberRegionLines existingRegionLines)
                    {
                        return existingRegionLines.line1.EquivalentLine2(line.line1, Units.ToleranceDistance)
                            && existingRegionLines.line2.EquivalentLine2(line.line2, Units.ToleranceDistance);
                    });
                // A default struct from Find has a null line1, which means no equivalent pair was
                // found.
                if (test.line1 == null)
                {
                    regionLines.Add(line);
                }
            }
            // With no available regions at either edge, the wall regions minus plates are used,
            // from the lowest edge of the top-most region to the highest edge of the bottom-most
            // one.
            if (regionLines.Count == 0)
            {
                // Use the wall regions at the start and end locations of the member.
                Region2DCollection cols = ButtedWall.GetWallRegionsMinusPlates();
                Region2DCollection testCols = cols.GetRegionsWithXValue(xLocStart);
                if (testCols.Count > 0)
                {
                    MemberRegionLines line1 = new MemberRegionLines(new LineEq(testCols.GetTopMostRegion().BtmSeg),
                                                                    new LineEq(testCols.GetBottomMostRegion().TopSeg));
                    regionLines.Add(line1);
                }
                testCols = cols.GetRegionsWithXValue(xLocEnd);
                if (testCols.Count > 0) 
                {
                    MemberRegionLines line1 = new MemberRegionLines(new LineEq(testCols.GetTopMostRegion().BtmSeg),
                                                                    new LineEq(testCols.GetBottomMostRegion().TopSeg));
                    if(!regionLines.Contains(line1))
                        regionLines.Add(line1);
                }
            }
            List<MemberWallLines> lineList = new List<MemberWallLines>();
            foreach (MemberRegionLines line in regionLines)
            {
                // Each bounding line is repeated, because the stud factory takes two lines for
                // each end.
                lineList.Add(new MemberWallLines(line.line1, line.line1, line.line2, line.line2));
            }
            return lineList;
        }

        internal bool CanMaximumWidthSatisfy(float neededStart, float neededEnd)
        {
            // Works on a copy so the check does not change this junction's properties. The needed
            // span is clamped to the wall first.
            JunctionProperties props = new JunctionProperties(Properties); // copy them so we don't affect interal fabrication of this
            neededStart = Math.Max(neededStart, parentWall.StartMostX);
            neededEnd = Math.Min(neededEnd, parentWall.EndMostX);
            JunctionFabricationTemplateHelper fabHelper = new JunctionFabricationTemplateHelper(props, props.Template, 0, 0, InputJustificationEnum.Middle,
                                                                                                WallIntersectionProps.JunctionAdjustMemberMaterialPicker.SelectedInventoryConsiderList,
                                                                                                properties.FlatFacingType, parentWall, true, WallIntersectionProps.NailingTolerance);
            float needed = Math.Abs(neededStart - neededEnd);
            JunctionFabricationTemplate fabTemplate = fabHelper.FindBestFabricationTemplate(needed, needed, true, true, out props);
            // The single-stud option needs one extra nailer and the others need two.
            float numberOfSoloLadderStuds = parentWall.Properties.DoubleLadderOption == DoubleLadderOptions.CreateSingleStud ? 1 : 2;
            // Nailer size is the stud ply count times the stud material width.
            float nailerSizeMultiplier = ButtedWall.Properties.CommonStudProps.StudPly * 
                ButtedWall.Properties.MaterialProperties.StudMaterialPicker.SelectedInstanceMaterial.ActualWidth;
            if(Template.IsFixedLadder)
            {
                // A fixed ladder needs two spacings plus the extra nailers. Example: spacing 16,
                // ply 2, width 1.5 and single-stud give 35. A larger need returns false.
                float totalWidthNeeded = parentWall.Properties.CommonStudProps.StudSpacing * 2 + nailerSizeMultiplier * numberOfSoloLadderStuds;
                if (needed - Units.ToleranceDistance <= totalWidthNeeded)
                {
                    // we are in a true framing area, check to see if there is enogh room to place studs if needed
                    float firstComp;
                    float lastComp;
                    // The current extents show where the need lies. The ladder must still fit
                    // inside the wall when measured from the far edge of the current extents.
                    Extents(out firstComp, out lastComp);
                    if (neededStart > lastComp || neededEnd > lastComp)
                    {
                        // the start or the end is to that's the best fit, check to see if there is room there
                        return firstComp + totalWidthNeeded <= parentWall.EndMostX;
                    }
                    else if (neededStart < firstComp || neededEnd < firstComp)
                    {
                        // the start or the end is to that's the best fit, check to see if there is room there
                        return lastComp - totalWidthNeeded >= parentWall.StartMostX;
                    }
                    return true;
                }
            }
            else
            {
                // Odd ladders pass without a size check. Other templates pass when the widest
                // variant covers the need within tolerance.
                if (Template.IsOddLadder)
                {
                    // straight conversion if we need to create an odd ladder; make extra sure that there is enough room for the ladder
                    return true;
                }
                else if (fabTemplate.TotalHorizontalCoverage() >= (Math.Abs(neededStart - neededEnd) - Units.ToleranceDistance))
                {
                    // not ladder based, like the old forced width, just see if the MAX width can just fit.
                    return true;
                }
            }
            return false;
        }

        internal void CleanUpAfterJobLoad()
        {
            // Junctions using the old properties take their stud materials from the wall and are
            // queued for mapping. Otherwise a cached template missing from the library queues the
            // junction for substitution.
            if (properties.UseOldJunctionProperties && parentWall != null)
            {
                properties.JunctionStudMaterial = NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.JunctionStudPicker);
                properties.CommonStudMaterial = NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.StudMaterialPicker);
                JunctionCleanup.AddJunctionForMapping(this);
            }
            else if (Properties.CachedJunctionTemplate != null && Properties.TemplateSelector != null && ContainingJob != null &&
                     !JunctionTemplateSelection.LibraryContainsJunction(LibraryCollection, Properties.CachedJunctionTemplate.JunctionProperties))
            {
                JunctionCleanup.JunctionsNeedSubstituted.Add(this);
            }
        }

        #region ICommonWallComponent implementation

        public override string EntityName
        {
            get 
            {
                // Falls back from the template name to the old template name to the type name when
                // the earlier one is null or empty.
                string retVal = String.Empty;
                if (Template != null)
                {
                    retVal = Template.Name;
                }
                else if (Properties.UseOldJunctionProperties)
                {
                    retVal = Properties.OldTemplateName;
                }
                if (retVal == null || retVal.Length == 0)
                {
                    retVal = EntityTypeName;
                }
                return retVal;
            }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.STRING_JUNCTION); }
        }

        public override Region2DCollection Regions
        {
            get
            {
                // A user-moved or user-changed junction overwrites its cached regions with
                // UserModifiedRegions on every read. The result is always a copy.
                if (UserModified || UserChangedJunction)
                {
                    _regions.Clear();
                    _regions.Add(UserModifiedRegions);
                }
                return new Region2DCollection(_regions);
            }
        }
   
        public override void Extents(out float start, out float end)
        {
            // Uses the base extents once members exist, the user has placed the junction, or there
            // is no template. Otherwise it shows the minimum span the junction needs.
            if (UserModified || InternalEntities.Count > 0 || Template == null) // no junction yet but the user positioned this somewhere.
            {
                base.Extents(out start, out end);
            }
            else
            {
                // highlight nails when fabricating a single ply junction template.  It's ok to see if there are nails since we
                // we are only hghlighting templates that build from the first available stud.
                CalculateMinimumRequiredJunctionExtents(out start, out end);
            }
        }

        public bool IsCornerType
        {
            get
            {
                // Any Start or End kind counts as a corner. Butting and None do not.
                return junctionType == JunctionType.EndCorner || junctionType == JunctionType.EndMidJunctionBreak
                    || junctionType == JunctionType.StartCorner || junctionType == JunctionType.StartMidJunctionBreak
                    || junctionType == JunctionType.StartSideBreak || junctionType == JunctionType.EndSideBreak;
            }
        }

        public override LormeNix.DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties
        {
            get 
            {
                // Secondary materials come from the butting walls and fall back to the primary
                // ones. A copy of the properties is wrapped, so editing the display does not
                // change this junction until it is assigned back.
                WoodWallMaterialProperties primaryProps = WoodWallMaterialProperties.NewInstance();
                WoodWallMaterialProperties secondaryProps = WoodWallMaterialProperties.NewInstance();
                if (parentWall != null)
                {
                    primaryProps = parentWall.Materials;
                    secondaryProps = ((WoodWall)parentWall).GetJunctionsButtingWallMaterialProperties(ConnectionObjects);
                    if (secondaryProps == null)
                    {
                        secondaryProps = primaryProps;
                    }
                }
                return new DisplayJunctionProperties(new JunctionProperties(Properties), primaryProps, secondaryProps,
                                                     JunctionType == JunctionType.Butting)
                    {
                        ConcealProperties = parentWall.Properties.ConcealProperties
                    };
            }

            set 
            {
                // A change of template or flat facing orients the new template to the current
                // mirroring and forces width adjustment. A change of mirroring negates the
                // template shift. The assignment marks the properties as user-edited.
                if (value != null)
                {
                    JunctionProperties wsp = (value as DisplayJunctionProperties).ContainedProps;
                    string oldTemp = Properties.Template != null ? Properties.Template.EntityName : Strings.Text(Strings.ID.STRING_NOTFOUND);
                    string newTemp = wsp.Template != null ? wsp.Template.EntityName : Strings.Text(Strings.ID.STRING_NOTFOUND);
                    if (oldTemp != newTemp || Properties.FlatFacingType != wsp.FlatFacingType)
                    {
                        if (wsp.Template != null)
                        {
                            wsp.Template.SetMirroredOrientation(properties.IsMirrored);
                        }
                        forceWidthAdjust = true;
                    }
                    if (properties.IsMirrored != wsp.IsMirrored && wsp.Template != null)
                    {
                        wsp.Template.Shift = wsp.Template.Shift * -1;
                    }
                    Properties = wsp;
                    UserEditedProperties = true;
                }
            }
        }

        public override void Fabricate()
        {
            // The public entry point fabricates with notification. FabricateWithoutNotification
            // takes the same path quietly.
            Fabricate(true);
        }

        public void FabricateWithoutNotification()
        {
            Fabricate(false);
        }

        private void Fabricate(bool notify)
        {
            // Clears the old members, resets the simulator template, switches to the alternate
            // ladder when required, and fabricates. The cached regions are then the available
            // regions between the resulting start and end.
            bool refab = true;
            ClearMembers(refab);
            if (Template != null && FabricationAllRegion != null)
            {
                float start;
                float end;
                if (Template is JunctionSimulatorTemplate)
                {
                    (Template as JunctionSimulatorTemplate).ResetTemplate();
                    if (Template.IsFixedLadder && forceFixedLadderToUseAlternate)
                    {
                        var lib = LibraryCollection;
                        properties.SetTemplateSelector(JunctionTemplateSelection.NewInstance(parentWall.Properties.AlternateLadderTemplate(lib).Name), lib);
                    }
                }

                FabricateFromJunctionTemplate(Template, out start, out end, notify);

                // Width adjustment is a one-shot request and is cleared after every build.
                forceWidthAdjust = false;

                _regions = AvailableRegions;

                if (_regions.Count > 0)
                {
                    // With an empty span (start equal to end) the cached regions shrink to
                    // whatever lies at that point.
                    _regions = _regions.GetEverythingBetween(start, end);
                }
                // Set only when an alternate ladder template succeeded in this build.
                if (RemoveInterferingCommons)
                {
                    RemoveInterferingCommonStuds();
                    RemoveInterferingCommons = false;
                }
            }

          
        }

        public override WoodWallComponent ComponentTypeName
        {
            get { return WoodWallComponent.Junction; }
        }

        public override int LateFabricationSortValue
        {
            get { return 2025; } 
        }

        public override bool LateFabricationFlag
        {
            get { return lateFabricationFlag; }
        }

        private bool RemoveInterferingCommons
        {
            get { return removeInterferingCommons; }
            set { removeInterferingCommons = value; }
        }

        public override Region2DCollection MaterialRegions
        {
            get
            {
                // Prefers the cached regions from the last build. Before any build it offers the
                // bounding box of the base material regions, or nothing.
                if (_regions != null && !_regions.IsEmpty())
                {
                    return new Region2DCollection(_regions);
                }
                // otherwise we are creating a new template, if there is anything available; add it to the available regions.
                Region2DCollection retRegionCol = new Region2DCollection();
                Region2DCollection baseColl = base.MaterialRegions;
                if (!baseColl.IsEmpty())
                {
                    retRegionCol.Add(baseColl.BoundingRegion);
                }
                return retRegionCol;
            }
        }
        
        public override int SortValue
        {
            get
            {
                WallFabricationOrder retVal;
                // Manual junctions sort first in their group, then corners, then tees. A ladder
                // template moves to the next enum value after its category.
                if (IsManuallyInput)
                {
                    retVal = WallFabricationOrder.ManualJunctions;
                }
                else if (IsStartType() || IsEndType())
                {
                    retVal = WallFabricationOrder.CornerJunctions;
                }
                else
                {
                    retVal = WallFabricationOrder.TeeJunctions;
                }
                if (Template != null && Template.IsLadder)
                {
                    retVal = retVal + 1;
                }
                return (int)retVal;
            }
        }

        #endregion ICommonWallComponent implementation

        #region IBelongInWall implementation

        public override bool CanBeBroken
        {
            get 
            {
                return true;
            }
        }

        /// <summary>
        /// Junctions are currently handled by Cut() only
        /// </summary>
        public override bool CanBeAutoBroken
        {
            get
            {
                return false;
            }
        }

        #endregion IBelongInWall implementation

        #region ISimpleModify implementation

        public override void Mirror()
        {
            // Flips the mirrored flag, negates the template shift so a shifted template stays on
            // the same physical side, and marks the properties as user-edited. Example: shift 2
            // becomes -2.
            MirrorProps();
            if (Properties.Template != null)
            {
                Properties.Template.Shift = Properties.Template.Shift * -1;
                EntityChanged(Properties.Template, EntityChangeType.UPDATE);
            }
            userEditedProperties = true;
            MirrorUserModifiedDesignableEntities();
        }

        protected override void MirrorProps()
        {
            Properties.IsMirrored = !Properties.IsMirrored;
        }
        #endregion ISimpleModify implementation

        #region IWoodWallComponent implementation

        public override bool BuildOnPrimary
        {
            get
            {
                return (Properties.FlatFacingType == FlatFacingEnum.Primary);
            }
            set 
            {
                // The manual-override flag is set only on a real change, so setting the same side
                // leaves automatic updates alone.
                FlatFacingEnum oldValue = Properties.FlatFacingType;
                FlatFacingEnum newValue = value ? FlatFacingEnum.Primary : FlatFacingEnum.Secondary;
                if (oldValue != newValue)
                {
                    Properties.ManualOverride = true; // this is needed so type is not overrided by connectivity wall adjustments
                    Properties.FlatFacingType = newValue;
                }
            }
        }

        public override void ReplaceMaterial(MemberType memberType, Materials.MaterialSelectionBase replacementMaterial)
        {
            if (parentWall != null)
            {
                // Each member type updates the junction's own material and the matching wall-level
                // picker. Block_Flattened writes the Block picker, and CommonStud writes the
                // FlatStud picker. Other types only refresh member properties and send the change
                // notices.
                switch (memberType)
                {
                    case MemberType.Block:
                        Properties.BlockMaterial = NonDesignMaterialSelection.NewInstance(Properties.BlockMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties,
                                                                                                          WoodWallMaterialProperties.WoodWallMaterialSelectionType.Block,
                                                                                                          NonDesignMaterialSelection.NewInstance(
                                                                                                              parentWall.Properties.MaterialProperties.BlockMaterialPicker,
                                                                                                              replacementMaterial.SelectedInstanceMaterial));

                        break;
                    case MemberType.Block_Flattened:
                        Properties.FlatBlockMaterial = NonDesignMaterialSelection.NewInstance(Properties.FlatBlockMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties,
                                                                                                          WoodWallMaterialProperties.WoodWallMaterialSelectionType.Block,
                                                                                                          NonDesignMaterialSelection.NewInstance(
                                                                                                              parentWall.Properties.MaterialProperties.BlockMaterialPicker,
                                                                                                              replacementMaterial.SelectedInstanceMaterial));
                        break;
                    case MemberType.FlatStud:
                        Properties.FlatStudMaterial = NonDesignMaterialSelection.NewInstance(Properties.FlatStudMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, 
                                                                                                          WoodWallMaterialProperties.WoodWallMaterialSelectionType.FlatStud,
                                                                                                          NonDesignMaterialSelection.NewInstance(
                                                                                                              parentWall.Properties.MaterialProperties.JunctionStudPicker,
                                                                                                              replacementMaterial.SelectedInstanceMaterial));
                        break;
                    case MemberType.CommonStud:
                        Properties.JunctionStudMaterial = NonDesignMaterialSelection.NewInstance(Properties.JunctionStudMaterial, replacementMaterial.SelectedInstanceMaterial);
                        Properties.CommonStudMaterial = NonDesignMaterialSelection.NewInstance(Properties.CommonStudMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties,
                                                                                                          WoodWallMaterialProperties.WoodWallMaterialSelectionType.FlatStud,
                                                                                                          NonDesignMaterialSelection.NewInstance(
                                                                                                              parentWall.Properties.MaterialProperties.JunctionStudPicker,
                                                                                                              replacementMaterial.SelectedInstanceMaterial)); 
                        break;
                    case MemberType.Rung:
                        Properties.RungMaterial = NonDesignMaterialSelection.NewInstance(Properties.RungMaterial, replacementMaterial.SelectedInstanceMaterial);
                        Properties.FlatRungMaterial = NonDesignMaterialSelection.NewInstance(Properties.FlatRungMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties,
                                                                                                          WoodWallMaterialProperties.WoodWallMaterialSelectionType.RungStud,
                                                                                                          NonDesignMaterialSelection.NewInstance(
                                                                                                              parentWall.Properties.MaterialProperties.RungMaterialPicker,
                                                                                                              replacementMaterial.SelectedInstanceMaterial));
                        break;
                }
                Properties.UpdateMemberProperties();
                Parent.EntityChanged(this, EntityChangeType.UPDATE);
                parentWall.Parent.EntityChanged(parentWall, EntityChangeType.UPDATE);
            }
        }

        protected override Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
        {
            return DrawingMaskCache.Junctions(loadBearing, fieldFramed);
        }

        public override void ResetForRebuild()
        {
            // Reloads the template from the library and clears the edit and drag state. Width
            // adjustment is forced on for the next build.
            Properties.UpdateJunctionTemplate(LibraryCollection);
            UserEditedProperties = false;
            forceWidthAdjust = true;
            shiftOffset = 0;
        }

        public bool StartComponent
        {
            get 
            {
                // A start-type junction with no template is not treated as a start component, so
                // its extents do not stretch to the wall start.
                return IsStartType() && Template != null;
            }
        }

        public bool EndComponent
        {
            get
            {
               
                return IsEndType() && Template != null;
            }
        }

        public void TogglePrimarySecondarySide()
        {
            // Swaps the stored regions and every connection's side flag, so primary and secondary
            // trade places for both manual and automatic junctions.
            Region2D primary = buttPrimaryRegion;
            buttPrimaryRegion = buttSecondaryRegion;
            buttSecondaryRegion = primary;
            Properties.TogglePrimarySecondarySide(IsCornerType);
            foreach (JunctionConnectionObject conn in ConnectionObjects)
            {
                conn.PrimarySide = !conn.PrimarySide;
            }
            if(Template != null)
            {
                EntityChanged(Template, EntityChangeType.UPDATE);
            }
        }
        #endregion IWoodWallComponent implementation

        #region IShiftInWall implementation

        /// <summary>
        /// Creates a copy of this junction that keeps the current butting region.
        /// </summary>
        /// <returns>New junction</returns>
        public override IEntity CreateCopy()
        {
            // The copy freezes the current fabrication region into buttAllRegion. The object
            // initializer can set the private field because it runs inside the same class.
            return new Junction(this) { buttAllRegion = FabricationAllRegion };
        }

        public override bool Shift(float distance, float wallStart, float wallEnd)
        {
            float start, end;
            this.Extents(out start, out end);
            float inStart = start + distance;
            float inEnd = end + distance;

            // A move that would take the junction completely off the wall, or to within a
            // sixteenth-inch tolerance of an end, snaps it to that end and marks it user-modified.
            // Example: extents 2–6 moved by -7 with wallStart 0 give inEnd -1 and snap to the
            // start.
            if (inEnd < wallStart || 
                    Math.Abs(inEnd - wallStart) < Units.TolSixteenthInchToInternal - Units.ToleranceDistance ||
                inStart > wallEnd ||
                    Math.Abs(inStart - wallEnd) < Units.TolSixteenthInchToInternal - Units.ToleranceDistance)
            {
                var pivotPoint = (inStart < wallStart) ? WallInputEnd.Start : WallInputEnd.End;
                UpdateLocationToEndOfWall(pivotPoint, wallStart, wallEnd);
                UserModified = true;
            }
            else
            {
                // Partly outside the wall still moves the junction but marks it user-modified.
                if (inStart.IsLessThan(wallStart, Units.ToleranceDistance) ||
                    inEnd.IsGreaterThan(wallEnd, Units.ToleranceDistance))
                {
                    UserModified = true;
                }
                Shift(distance);
                if (!IsManuallyInput)
                {
                    // Automatic junctions record the drag, and FabricateJunctionTemplate applies
                    // it to the template. Manual junctions move their regions instead.
                    shiftOffset += distance;
                }
            }
            UserChangedJunction = true;
            return true;
        }

        public override void Shift(float distance)
        {
            // Only manual junctions hold regions that can be moved directly.
            if (IsManuallyInput)
            {
                ShiftButtRegions(distance, false);
            }
        }

        private void ShiftButtRegions(float distance, bool reversed)
        {
            // Reversed re-locates each region with ReverseLocation instead of moving it, for walls
            // whose direction flips.
            if (buttAllRegion != null)
            {
                if (reversed)
                {
                    buttAllRegion.ReverseLocation(distance);
                }
                else
                {
                    buttAllRegion.Move(distance);
                }
            }
            if (buttPrimaryRegion != null)
            {
                if (reversed)
                {
                    buttPrimaryRegion.ReverseLocation(distance);
                }
                else
                {
                    buttPrimaryRegion.Move(distance);
                }
            }
            if (buttSecondaryRegion != null)
            {
                if (reversed)
                {
                    buttSecondaryRegion.ReverseLocation(distance);
                }
                else
                {
                    buttSecondaryRegion.Move(distance);
                }
            }
        }

        /// <summary>
        /// Automatic junctions are currently deleted when they are to long and have the IsNotAttachedTo IsSpanning or IsSplit or DirtyEndLocation.
        /// </summary>
        /// <returns>True</returns>
        public override bool CanBePartiallyMovedOutsideWall()
        {
            return true;
        }

        #endregion IShiftInWall implementation

        #region IStartEndComponent implementation

        public bool AllowDeletion
        {
            // Automatic junctions can be deleted only when ForceDeletion is set. Delete otherwise
            // resets them.
            get { return IsManuallyInput || ForceDeletion; }
        }

        /// <summary>
        /// Attempt to delete this component. 
        /// </summary>
        /// <returns>TRUE if junction was able to be deleted.</returns>
        public bool Delete()
        {
            // Returns true in both branches unless removal from the parent fails. A reset clears
            // the template, the members and the cached regions but keeps the junction.
            if (AllowDeletion)
            {
                return RemoveFromParentContainer();
            }
            else // Mimic a reset, We can't delete it, but we can remove the template and re-create the junction.
            {
                Properties.DeleteTemplate();
                InternalEntities.Clear();
                EntityChanged(this);
                _regions.Clear();
                return true;
            }
        }

        #endregion IStartEndComponent implementation

        #region IDistributableOnWoodWallBreak implementation

        public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            // A junction carried into the new wall re-homes its connections there. If none can be
            // re-homed it is queued for deletion, taken off the move list, and false is returned.
            if (DistributeComponentOnBreak(source, destination, breakData))
            {
                if (source != destination && !IsManuallyInput)
                {
                    // This will HAVE to be fabricated anyway; delete it now.
                    if (!DistributeAutomaticConnections(source, destination, breakData.offsetAdjustment, false))
                    {
                        breakData.EntitiesToDelete.Add(this);
                        breakData.EntitiesToMove.Remove(this);
                        return false;       // We're deleting it.
                    }
                }
            }
            _regions.Clear();
            return true;
        }

        private bool DistributeComponentOnBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            float start, end;
            this.Extents(out start, out end);
            
            // Moves the junction to the new wall when more of it lies past the source wall's end.
            // Example: length 100 and extents 98–104 give 2 on the left and 4 on the right, so it
            // moves.
            float wallLength = source.RefSegment.Length();
            // distance from start of component to end of source wall
            float availableLeftSideWidth = wallLength - start;
            // part of the component past the end of source wall
            float availableRightSideWidth = end - wallLength;

            // push ends to break juction from a bigger side
            if (availableRightSideWidth > availableLeftSideWidth)
            {
                breakData.EntitiesToMove.Add(this);
                TranslatePositionIntoNewWall(breakData.offsetAdjustment, false);
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void TranslatePositionIntoNewWall(float distance, bool reversed)
        {
            if (IsManuallyInput)
            {
                ShiftButtRegions(distance, reversed);
            }
            base.TranslatePositionIntoNewWall(distance, reversed);
        }

        private bool DistributeAutomaticConnections(IWoodWall source, IWoodWall destination, float offset, bool reversed)
        {
            bool retVal = false;
            IJob job = source.ContainingJob;
            ConnectionObject well = default(ConnectionObject);
            // Iterates backward, so RemoveAt(i) and the Add at the end never touch an index still
            // to be visited.
            for (int i = ConnectionObjects.Count - 1; i >= 0; --i)
            {
                JunctionConnectionObject conn = ConnectionObjects[i] as JunctionConnectionObject;
                if (conn != null && conn.Supported is IWall && conn.Supporter is IWall)
                {
                    IWall testWall = null;
                    if (conn.Supported == source)
                    {
                        testWall = conn.Supporter as IWall;
                    }
                    else if (conn.Supporter == source)
                    {
                        testWall = conn.Supported as IWall;
                    }
                    if (testWall != null)
                    {
                        // The old connection is taken off the source wall before the destination
                        // is checked.
                        source.WallConnections_Remove(conn);
                        // match conneciton objects to the conns they used
                        
                        if (CommonWallUtilities.EntitiesConnected((IStructural)testWall, destination, true, out well, job))
                        {
                            float newStart;
                            float newEnd;
                            // Reversed mirrors the span about the offset. Example: offset 100 and
                            // a connection at 10–14 give 86–90.
                            if (reversed)
                            {
                                newStart = offset - conn.End;
                                newEnd = offset - conn.Start;
                            }
                            else
                            {
                                newStart = conn.Start + offset;
                                newEnd = conn.End + offset;
                            }
                            JunctionConnectionObject newJuncConn = new JunctionConnectionObject(well, newStart, newEnd, conn.PrimarySide);
                            newJuncConn.Status = ConnectionStatus.Remember;
                            
                            ConnectionObjects.RemoveAt(i);
                            ConnectionObjects.Add(newJuncConn);

                            (well.Supported as IWall).WallConnections_Add(newJuncConn);
                            (well.Supporter as IWall).WallConnections_Add(newJuncConn);
                            retVal = true;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Distributes this junction when walls are merged.
        /// </summary>
        /// <returns>True if the Junction should be kept.  False if it should be deleted</returns>
        public override bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
        {
            // Manual or user-moved junctions use the common merge path. Automatic junctions coming
            // from another wall are copied into the destination and kept only if their connections
            // can be re-homed.
            if (IsManuallyInput || UserModified)
            {
                CommonWall.CommonWallMergeDistributor.DistributeComponentOnMerge(this, destination, source, mergeData, reversed);
            }
            else if (source != destination && !mergeData.isReplacing)
            {
                Junction newInst = CreateCopy() as Junction;
                destination.AddEntity(newInst);
                if (newInst.DistributeAutomaticConnections(source, destination, mergeData.offsetAdjustment, reversed))
                {
                    newInst.TranslatePositionIntoNewWall(mergeData.offsetAdjustment, reversed);
                }
                else
                {
                    newInst.Delete();
                    return false;
                }
            }
            _regions.Clear();
            return true;
        }

        #endregion IDistributableOnWoodWallMerge implementation

        #region ISplittable implementation

        /// <summary>
        /// Seems to always say yes; possibly to sever it's connection here.  Possibly that just tells error handling to be ready to report junctions that can't be deleted
        /// </summary>
        public override bool Cut()
        {
            // Always say yes, we'll remove it later if it isn't needed.
            return true;
        }

        #endregion ISplittable implementation

        #region ICopyPaste implementation

        public override IModify Copy()
        {
            return new Junction(this);
        }

        #endregion ICopyPaste implementation

        #region IGeometricModify implementation

        public override bool GeometricTransform(ITransform transform)
        {
            // A junction without a template refuses the transform and returns false. Mirroring
            // negates the template shift for butting junctions when the plate settings do not
            // mirror junctions.
            if (Template != null)
            {
                if (transform.IsMirrored())
                {
                    PlateInterferenceSettings plateSettings = ContainingJob.CreatePropertiesType<DisplayPlateInterferenceSettings>().Properties as PlateInterferenceSettings;
                    if (junctionType == JunctionType.Butting && !plateSettings.MirrorJunctionsOnMirrorWall)
                    {
                        Template.Shift = Template.Shift * -1;
                        EntityChanged(Template, EntityChangeType.UPDATE);
                    }
                }
                return base.GeometricTransform(transform);
            }
            return false;
        }
        #endregion IGeometricModify implementation

        #region IPlanCheckerEntity Members

        public override string[] PlanCheckerAvailableSubTypes
        {
            get
            {
                return new string[] 
                {
                    Strings.Text(Strings.ID.STRING_AUTO_JUNCTION_TEXT),
                    Strings.Text(Strings.ID.STRING_GENERIC_BUTTING_JUNCTION_TEXT),
                    Strings.Text(Strings.ID.STRING_MANUAL_BUTTING_JUNCTION_TEXT)
                };
            }
        }

        public override int PlanCheckerInstanceSubType
        {
            get
            {
                // Indexes into PlanCheckerAvailableSubTypes: 2 for manual, 0 for automatic
                // butting, 1 for any corner type, and -1 for None.
                int retVal = -1;
                if(IsManuallyInput)
                {
                    retVal = 2;
                }
                else
                {
                    switch(junctionType)
                    {
                        case JunctionType.Butting:
                            retVal = 0;
                            break;
                        case JunctionType.EndCorner:
                        case JunctionType.EndMidJunctionBreak:
                        case JunctionType.EndSideBreak:
                        case JunctionType.StartCorner:
                        case JunctionType.StartMidJunctionBreak:
                        case JunctionType.StartSideBreak:
                            retVal = 1;
                            break;
                    }
                }
                return retVal;
            }
        }
        public override Mask UseEntityMask
        {
            get 
            {
                return Types.MaskDetail(FamilyType.Elevation, WoodWallLineID.WoodWallMemberPlan);
            }
        }

        public override LineSeg RefSegForPlanCheckerHighlight
        {
            get 
            {
                IWall parentWall = ParentWall;
                if (parentWall != null)
                {
                    return parentWall.RefSegment;
                }
                return new LineSeg();
            }
        }

        public LormeNix.DisplayProperties.DisplayPropertiesBase PlanCheckerProperties
        {
            get
            {
                return new DisplayJunctionProperties();
            }
        }
        #endregion IPlanCheckerEntity Members

        /// <summary>
        /// user edited junctions need immediate notification for previewability; All others should be deferred until after wall itself fabricates it's members
        /// </summary>
        public override bool NeedsValidation
        {
            get
            {
                return IsManuallyInput || base.NeedsValidation;
            }
        }

        private void SetTemplateOwner()
        {
            // The cast requires the template to be a JunctionSimulatorTemplate.
            if (Template != null)
            {
                ((JunctionSimulatorTemplate)Template).ContainingComponentEntity = this;
            }
        }

        #region Serialization

        public override void OnDeserialization(object sender)
        {
            // Relinks the template, tags ladder-location templates with the flat-stud-ladder
            // interference type, and on older files deletes the junction if any connection no
            // longer involves its wall.
            base.OnDeserialization(sender);
            SetTemplateOwner();
            if (Template != null && Template.JunctionProperties.JunctionType == JunctionFabricationType.LadderLocation)
            {
                Template.JunctionProperties.AutoInterferenceCompType = AutoInterferenceComponentType.FlatStudLadder;
            }
            if (FileSerializedVersion <= (byte)SerializedVersion.ConnectionReferences)
            {
                // connections that no longer reference this wall make the junction invalid
                foreach (ConnectionObject conn in ConnectionObjects)
                {
                    if (conn.Supported != parentWall && conn.Supporter != parentWall)
                    {
                        ForceDeletion = true;
                        Delete();
                        break;
                    }
                }
            }
            // Stamping the current version stops the older check from running again on this
            // instance.
            FileSerializedVersion = (byte)SerializedVersion.Current;
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Saving always writes the current version.
            FileSerializedVersion = (byte)SerializedVersion.Current;
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion Serialization

        #region IOptionModify implementation

        public string ChangedInOption
        {
            get { return _changedInOption; }
            set { _changedInOption = value; }
        }

        public OptionChangeType ChangeTypeInOption
        {
            get { return _changeTypeInOption; }
            set { _changeTypeInOption = value; }
        }

        public override bool Optionable
        {
            get { return true; }
        }

        public IOptionModifyState GetEntityState()
        {
            // The option state holds a copy of the properties, so later edits do not change the
            // saved state.
            JunctionOptionState state = new JunctionOptionState(this);
            state.Add(new OptionModifyPropertyData(0, new JunctionProperties(Properties)));
            return state;
        }

        public void ApplyStateModifications(IOptionModifyState newState)
        {
        }

        #endregion IOptionModify implementation

        private JunctionSimulatorTemplateCollection LibraryCollection
        {
            get
            {
                // Fetched from the job on every access. Callers that use it more than once keep it
                // in a local variable.
                return ContainingJob.CreateFromLibrary(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection;
            }
        }

        /// <summary>
        /// Pairs two boundary lines of one region. The fit checks take a point as inside when it
        /// lies between line1 and line2.
        /// </summary>
        private struct MemberRegionLines
        {
            public LineEq line1;
            public LineEq line2;

            public MemberRegionLines(LineEq l1, LineEq l2)
            {
                line1 = l1;
                line2 = l2;
            }
        }

        /// <summary>
        /// Two lines for each end of a stud, in the form the stud factory's six-line overload
        /// expects.
        /// </summary>
        private struct MemberWallLines
        {
            public LineEq start1;
            public LineEq start2;
            public LineEq end1;
            public LineEq end2;

            public MemberWallLines(LineEq s1, LineEq s2, LineEq e1, LineEq e2)
            {
                start1 = s1;
                start2 = s2;
                end1 = e1;
                end2 = e2;
            }
        }
    }

}
#pragma warning restore 618
