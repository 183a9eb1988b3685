/*
 * Models a framed wall opening built around a rough opening hole. It derives the opening's
 * horizontal extents from the hole plus the king stud and trimmer plies, and builds the header
 * bounding polygon and the header assembly rectangle. It also computes the bottom plate trims used
 * when king studs reach the wall ends, the first-cripple dimension line, and a label tier for
 * openings stacked in the bottom plate view. The rough opening and the properties are serialized,
 * while the cripple region collections and the fabrication flags are NonSerialized and recreated
 * lazily or reset. Many results switch on UserModified (member geometry versus property-driven
 * geometry) and on whether the parent wall starts at its right end, which mirrors elevation X
 * values.
 */
using System;
using System.Collections.Generic;

using Daldaren.Commonwall;
using Daldaren.CommonwallUtilities;
using Daldaren.Commonwall.Utilities;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;

using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.Entity
{
    #region opening entity

    [Serializable]
    public partial class OpeningAssembly : WoodWallComponentEntity, IOpeningAssembly, IEntity, System.ICloneable
    {

        #region data fields

        /// <summary>
        /// Left null by the default constructor; the Properties getter creates a default instance
        /// on first read, so code inside this class should read Properties rather than this field.
        /// </summary>
        private OpeningAssemblyProperties properties;

        /// <summary>
        /// The default constructor creates an empty RoughOpening, the region constructor stores the
        /// instance it is given, and the copy constructor builds a new RoughOpening from the
        /// source's one.
        /// </summary>
        private RoughOpening roughOpening;

        //Cripple Regions
        [NonSerialized()]
        private Region2DCollection topCrippleRegions;
        /// <summary>
        /// These cripple collections, like the top one above, are NonSerialized, so they are null
        /// after deserialization; their public getters recreate empty collections on demand instead
        /// of returning null.
        /// </summary>
        [NonSerialized()]
        private Region2DCollection bottomCrippleRegions;
        [NonSerialized()]
        private Region2DCollection fillerCrippleRegions;

        // the height of the trimmers from the start of the opening hole
        // this will vary for sill heights
        [NonSerialized()]
        private float trimmerHeight;

        //Shared header related fields
        private bool fabricateLeftKingStud = true;
        /// <summary>
        /// Both king stud flags start true and are carried over by the copy constructor.
        /// </summary>
        private bool fabricateRightKingStud = true;

        //Used in SharingHeaders process to reference each other (left opening saves refernce of right and vice versa)
        private IOpeningAssembly openingContainingSharedHeader;

        /// <summary>
        /// When this is set, DependantOpeningsUserModified also inspects DependentOpenings; the
        /// copy constructor copies it along with the shared-header reference.
        /// </summary>
        private bool shareHeader;

        /// <summary>
        /// Plain backing values for HeaderTop and HeaderBottom; nothing here checks that top lies
        /// above bottom.
        /// </summary>
        private float headerTop;
        private float headerBottom;

        private List<IWoodWallMember> criticalSupportStuds;

        //Regions representing cripple extensions to the header
        //these regions contain a buffered cripple component if it exists
        [NonSerialized()]
        private Region2DCollection extendedHeaderCrippleRegions;
        //these regions contain (HeaderTop-ActualHeaderTop) in the y value located at the 
        //opening assmebly component gap MeasuredFrom location or above a buffered cripple above that gap location
        [NonSerialized()]
        private Region2DCollection extendedFillerCrippleRegions;

        /// <summary>
        /// NonSerialized flags come back false after deserialization, whatever they held when
        /// saved.
        /// </summary>
        [NonSerialized()]
        private bool lateFabricationFlag;

        [NonSerialized()]
        private bool _lateFabricating;
        [NonSerialized()]
        private bool _headerRightHandled;
        [NonSerialized()]
        private bool _headerLeftHandled;
        [NonSerialized()]
        private bool _commonStudsFabricated;

        /// <summary>
        /// Every constructor shown sets this to 4, including the copy constructor, so a copy never
        /// keeps the source's value.
        /// </summary>
        private byte FileSerializedVersion;
        private MessageCollection messageList;
        private bool isPassive;
        private ILabel bottomPlateViewLabel;
        private string _changedInOption;
        private OptionChangeType _changeTypeInOption;

        #endregion data fields

        #region properties

        //Beware! Setter provides a side effect by inheriting fostered studs if value == true
        public override bool UserModified
        {
            get
            {
                return base.UserModified;
            }
            set
            {
                // The fostered-member step runs only on a change from false to true; setting true
                // while already true, or setting false, only updates the base flag.
                if (value == true && value != base.UserModified)
                {
                    AssumeOringinalParentComponentOfFosteredMembers();
                }
                base.UserModified = value;
            }
        }

        public OpeningAssemblyProperties Properties
        {
            get
            {
                // Lazy creation means reading Properties never returns null, even on an instance
                // built by the default constructor.
                if (properties == null)
                    properties = new OpeningAssemblyProperties();
                
                return properties;
            }
            set
            {
                properties = (OpeningAssemblyProperties)value;
            }
        }

        public float HeaderTop
        {
            get { return headerTop; }
            set { headerTop = value; }
        }

        public float HeaderBottom
        {
            get { return headerBottom; }
            set { headerBottom = value; }
        }

        /// <summary>
        /// Returns true when this opening is user modified or, only when ShareHeader is set, when
        /// any dependent opening is; with ShareHeader false, modified dependents are ignored and
        /// the result is false.
        /// </summary>
        public bool DependantOpeningsUserModified()
        {
            if (UserModified)
                return true;

            if (ShareHeader)
            {
                foreach (OpeningAssembly opening in DependentOpenings)
                {
                    if (opening.UserModified)
                        return true;
                }
                return false;
            }
            return false;
        }

        private Region2DCollection ExtendedHeaderCrippleRegions
        {
            get
            {
                // The backing field is NonSerialized, so this lazy creation also covers instances
                // that have just been deserialized.
                if (extendedHeaderCrippleRegions == null) { extendedHeaderCrippleRegions = new Region2DCollection(); }
                return extendedHeaderCrippleRegions;
            }
        }

        private Region2DCollection ExtendedFillerCrippleRegions
        {
            get
            {
                if (extendedFillerCrippleRegions == null) { extendedFillerCrippleRegions = new Region2DCollection(); }
                return extendedFillerCrippleRegions;
            }
        }

        private IMemberProblem HeaderProblem
        {
            get
            {
                // Stays null when the opening has no header, so callers get null rather than an
                // exception.
                IMemberProblem problem = null;
                IHeader header = Header;
                if (header != null)
                {
                    problem = header.MemberProblem;
                }
                return problem;
            }
        }

        public FPoint[] HeaderPoly
        {
            get
            {
                // Min and max sentinels start at the opposite extremes so that the first header
                // member found replaces all four values.
                float minStartX = float.MaxValue;
                float maxEndX = float.MinValue;
                float minHeaderBottom = float.MaxValue;
                float maxHeaderTop = float.MinValue;
                // A truss header supplies its own polygon, and the member scan below is skipped.
                if (Header is WoodWallTrussHeader)
                {
                    return ((WoodWallTrussHeader)Header).HeaderPoly;
                }
                // Only members whose Type is Header contribute; cripples and other header-related
                // members do not widen the box.
                foreach (IWoodWallMember stud in EntityEnumerableUtilities.Filter(Entities, true, typeof(IWoodWallMember)))
                {
                    if (stud.Type == MemberType.Header)
                    {
                        float startX;
                        float endX;
                        stud.XExtents(out startX, out endX);
                        minStartX = Math.Min(minStartX, startX);
                        maxEndX = Math.Max(maxEndX, endX);
                        minHeaderBottom = Math.Min(minHeaderBottom, stud.BottomHeight);
                        maxHeaderTop = Math.Max(maxHeaderTop, stud.TopHeight);
                    }
                }
                // If no header member was found, minStartX is still float.MaxValue, and the getter
                // returns null instead of an inverted box.
                if (minStartX != float.MaxValue)
                {
                    // Corners run top-left, top-right, bottom-right, bottom-left; for example, two
                    // header plies spanning X 10 to 50 with heights 80 to 90 give (10,90),
                    // (50,90), (50,80), (10,80).
                    return new FPoint[] {
                        new FPoint(minStartX, maxHeaderTop),
                        new FPoint(maxEndX, maxHeaderTop),
                        new FPoint(maxEndX, minHeaderBottom),
                        new FPoint(minStartX, minHeaderBottom)};
                }
                else
                {
                    return null;
                }
            }
        }

        public Region2DCollection MaterialRegionsWithoutHeaderMaterial
        {
            get
            {
                // A new collection is built on every read, so callers may change it without
                // affecting the members.
                Region2DCollection ret = new Region2DCollection();
                foreach (IWoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IWoodWallMember), true))
                {
                    // Excludes header, header top, bottom and filler cripple, header sheeting and
                    // beam pocket members; all other members contribute their regions.
                    if (member.Type != MemberType.Header && member.Type != MemberType.HeaderTopCripple && member.Type != MemberType.HeaderBottomCripple && member.Type != MemberType.HeaderSheeting && member.Type != MemberType.BeamPocket && member.Type != MemberType.HeaderFillerCripple)
                    {
                        ret.AddRange(member.Regions);
                    }
                }
                if (roughOpening != null)
                {
                    PolygonN cutThroughRO;
                    PolygonN cutAboveRO;
                    PolygonN cutBelowRO;
                    // The hole is measured against the parent wall cast to CommonWall, and the
                    // final false argument is passed through to the rough opening's calculation.
                    roughOpening.CalcAbsoluteOpeningHolePolygon(parentWall as CommonWall, out cutThroughRO, out cutAboveRO, out cutBelowRO, false);
                    // When the hole yields both an above piece and a below piece, their two
                    // bounding boxes are added; otherwise the single cut-through box is added.
                    if (cutAboveRO != null && cutBelowRO != null)
                    {
                        ret.Add(new Region2D(cutAboveRO.CalcBounds()));
                        ret.Add(new Region2D(cutBelowRO.CalcBounds()));
                    }
                    else
                    {
                        ret.Add(new Region2D(cutThroughRO.CalcBounds()));
                    }
                }
                return ret;
            }
        }

        //Cripple Regions
        public Region2DCollection TopCrippleRegions
        {
            get
            {
                // Lazily created because the field is NonSerialized; the same instance is returned
                // on later reads so that additions persist.
                if (topCrippleRegions == null) { topCrippleRegions = new Region2DCollection(); }
                return topCrippleRegions;
            }
        }
        public Region2DCollection AllTopCrippleRegions
        {
            get
            {
                return new Region2DCollection();
            }
        }

        public Region2DCollection BottomCrippleRegions
        {
            get
            {
                if (bottomCrippleRegions == null) { bottomCrippleRegions = new Region2DCollection(); }
                return bottomCrippleRegions;
            }
        }
        public Region2DCollection AllBottomCrippleRegions
        {
            get
            {
                return new Region2DCollection();
            }
        }

        public Region2DCollection FillerCrippleRegions
        {
            get
            {
                if (fillerCrippleRegions == null) { fillerCrippleRegions = new Region2DCollection(); }
                return fillerCrippleRegions;
            }
        }
        public Region2DCollection AllFillerCrippleRegions
        {
            get
            {
                return new Region2DCollection();
            }
        }

        public float RoughOpeningStart
        {
            get
            {
                float start, end;
                // Uses GetOpeningExtents and returns only its start value, discarding the end.
                GetOpeningExtents(out start, out end);
                return start;
            }
        }

        #region Properties to handle the King Studs and Trimmers extension to the bottom plate
        
        //IOpeningAssembly extended methods
        //start
        
        /// <summary>
        /// Trims the bottom plate start using the king stud info stored on this opening assembly entity
        /// </summary>
        /// <returns>true when the bottom plate's start & end are successfully trimmed</returns>
        public bool TrimBottomPlateStartEnd(out float btmPlateStartTrim)
        {
            // The output defaults to 0 and the method returns false whenever the start king studs
            // are not extended to the bottom of the wall.
            btmPlateStartTrim = 0.0f;
            if (ExtendStartKingStudsToBtmOfWall)
            {
                float openingStartX, openingEndX;
                GetOpeningExtents(out openingStartX, out openingEndX);

                NonDesignMaterialSelection kingStudPocketMaterial;
                NonDesignMaterialSelection trimmerPocketMaterial;
                float secondTrimmerStart, secondTrimmerEnd;
                float kingStudEndWithPocket, kingStudStartWithPocket;
                GetJackStudInfoFromProps(openingStartX, openingEndX, out kingStudPocketMaterial, out trimmerPocketMaterial,
                    out secondTrimmerStart, out secondTrimmerEnd, out kingStudEndWithPocket, out kingStudStartWithPocket);

                // GetJackStudInfoFromProps gives the trimmer start (the opening start less the
                // trimmers' width) and that width, so the trim is the opening start, as the end
                // trim below is the opening end.
                btmPlateStartTrim = secondTrimmerStart + kingStudEndWithPocket;

                // true tells the caller that btmPlateStartTrim holds a computed trim; on false the
                // caller gets 0.
                return true;
            }
            //if last OpeningAssembly prop state was not ExtendKingStudTrimmerThruBtmPlate
            else
                return false;
        }
        
        public bool TrimBottomPlateEndEnd(out float btmPlateEndTrim)
        {
            btmPlateEndTrim = 0.0f;
            // Mirrors the start version: false with a 0 trim unless the end king studs reach the
            // bottom of the wall.
            if (ExtendEndKingStudsToBtmOfWall)
            {
                float openingStartX, openingEndX;
                GetOpeningExtents(out openingStartX, out openingEndX);

                NonDesignMaterialSelection kingStudPocketMaterial;
                NonDesignMaterialSelection trimmerPocketMaterial;
                float secondTrimmerStart, secondTrimmerEnd;
                float kingStudEndWithPocket, kingStudStartWithPocket;
                GetJackStudInfoFromProps(openingStartX, openingEndX, out kingStudPocketMaterial, out trimmerPocketMaterial,
                    out secondTrimmerStart, out secondTrimmerEnd, out kingStudEndWithPocket, out kingStudStartWithPocket);

                // The end trim is taken directly as the second trimmer end reported by
                // GetJackStudInfoFromProps.
                btmPlateEndTrim = secondTrimmerEnd;

                return true;
            }
            //if last OpeningAssembly prop state was not ExtendKingStudTrimmerThruBtmPlate
            else
                return false;
        }
        //IOpeningAssembly extended methods
        //end

        //OpeningAssembly extended properties
        //start
        private bool IsValidOpeningPropsToExtendEndStudsToBtmOfWall
        {
            // Casts ParentWall to IWoodWall directly, so the parent wall must be a wood wall
            // whenever this is read.
            get
            {
                //regardless of opening type, if regular or combination, the properties apply to both sides of window/door/combo
                return (((IWoodWall)(ParentWall)).Properties.WoodWallOpeningProperties.ExtendKingStudTrimmerThruBtmPlate &&
                        (roughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Regular ||
                         (IsCombination && !IsComboWindowLocOnLeft)));
            }
        }
        /// <summary>
        /// To return ExtendStartKingStudsToBtmOfWall
        /// </summary>
        private bool ExtendStartKingStudsToBtmOfWall
        {
            get
            {
                // The king stud extents and wall offsets are computed only after the property
                // check passes.
                if (IsValidOpeningPropsToExtendEndStudsToBtmOfWall)
                {
                    float kingStudEndWithPocket, kingStudStartWithPocket;
                    GetKingStudExtents(out kingStudEndWithPocket, out kingStudStartWithPocket);

                    IWoodWall wall_del0 = ParentWall as IWoodWall;
                    // The margin is the wall's start end-angle projected offset plus the component
                    // tolerance, so a king stud slightly inside an angled wall start still counts
                    // as at the start.
                    float startMarginalOffset = StartOfWallEndAngleProjectedOffset(wall_del0)   +
                                                Shared.DefaultConstants.Walls.TolStartOrEndComponent;

                    // Passes the kingStudEndWithPocket value from GetKingStudExtents as the
                    // position compared against the start of the wall.
                    return IsBeforeOrAtStartOfWall(wall_del0, kingStudEndWithPocket, startMarginalOffset);
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// To return ExtendEndKingStudsToBtmOfWall
        /// </summary>
        private bool ExtendEndKingStudsToBtmOfWall
        {
            get
            {
                // Same gate as the start side; with the wall option off, or a combination whose
                // window is on the left, this returns false.
                if (IsValidOpeningPropsToExtendEndStudsToBtmOfWall)
                {
                    float kingStudEndWithPocket, kingStudStartWithPocket;
                    GetKingStudExtents(out kingStudEndWithPocket, out kingStudStartWithPocket);

                    IWoodWall wall_del0 = ParentWall as IWoodWall;
                    // The end margin uses the wall's end end-angle projected offset plus the same
                    // component tolerance.
                    float endMarginalOffset = EndOfWallEndAngleProjectedOffset(wall_del0)   +
                                              Shared.DefaultConstants.Walls.TolStartOrEndComponent;

                    // Uses the kingStudStartWithPocket value for the end-of-wall comparison.
                    return IsAfterOrAtEndOfWall(wall_del0, kingStudStartWithPocket, endMarginalOffset);
                }
                else
                    return false;
            }
        }

        private bool IsCombination
        {
            // Reads ContainedRoughOpening; IsValidOpeningPropsToExtendEndStudsToBtmOfWall reads
            // the roughOpening field for the regular-type test.
            get { return (ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Combination); }
        }

        private bool IsComboWindowLocOnLeft //if false, window is on right
        {
            get
            {
                RoughOpeningProperties.CombinationWindowLocationType windowLocType = ContainedRoughOpening.Properties.CombinationWindowLocation;
                // True for a Right window on a wall starting at its right end, or a Left window on
                // a wall not starting there; for example, Right on an unmirrored wall gives false.
                return (((windowLocType == RoughOpeningProperties.CombinationWindowLocationType.Right) &&
                         (parentWall.StartsAtRightEnd)) ||
                        ((windowLocType == RoughOpeningProperties.CombinationWindowLocationType.Left) &&
                         (!parentWall.StartsAtRightEnd)));
            }
        }
        //OpeningAssembly extended properties
        //end
        #endregion

        #endregion properties

        #region Constructors

        public OpeningAssembly() : base()
        {
            // Properties stays null here and is created on first access through the getter.
            roughOpening = new RoughOpening();
            FileSerializedVersion = 4;
        }

        /// <summary>
        /// Creates an OpeningAssembly with the specified regions and rough opening properties
        /// </summary>
        /// <param name="props">properties of this entity</param>
        /// <param name="ro">properties for the associated rough opening</param>
        public OpeningAssembly(Region2DCollection regions, OpeningAssemblyProperties props,
            RoughOpening ro) : base(regions)
        {
            // Stores a new OpeningAssemblyProperties built from props, not the passed instance, so
            // later edits to props do not reach this opening.
            this.Properties = new OpeningAssemblyProperties(props);
            // The rough opening passed in is assigned as given.
            roughOpening = ro;
            FileSerializedVersion = 4;
        }

        /// <summary>
        /// Creates an opening that is a copy of the one passed in
        /// </summary>
        /// <param name="openingToCopy"></param>
        protected OpeningAssembly(OpeningAssembly openingToCopy) : base(openingToCopy)
        {
            // Shared-header state is carried over; the shared-header reference points at the same
            // opening object as the source's reference.
            this.fabricateLeftKingStud = openingToCopy.fabricateLeftKingStud;
            this.fabricateRightKingStud = openingToCopy.fabricateRightKingStud;
            this.shareHeader = openingToCopy.shareHeader;
            this.openingContainingSharedHeader = openingToCopy.openingContainingSharedHeader;
            // The properties and the rough opening are rebuilt through their copy constructors
            // rather than shared with the source.
            this.properties = new OpeningAssemblyProperties(openingToCopy.properties);
            roughOpening = new RoughOpening(openingToCopy.roughOpening);
            // The source's Label is copied onto the new rough opening, with this opening passed to
            // CreateCopy.
            if (openingToCopy.Label != null)
                roughOpening.Label = (ILabel)openingToCopy.Label.CreateCopy(this);
            if (openingToCopy.ElevationLabel != null)
                this.ElevationLabel = (ILabel)openingToCopy.ElevationLabel.CreateCopy(this);
            if (openingToCopy.bottomPlateViewLabel != null)
                this.BottomPlateViewLabel = openingToCopy.bottomPlateViewLabel.CreateCopy(this);
            // Runs after the base copy, removing fostered entities from the new opening with false
            // as the second argument.
            RemoveFosteredEntities(this, false);
            FileSerializedVersion = 4;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        ///  returns the start and end extents of the opening.
        /// </summary>
        /// <param name="start">the start of the opening</param>
        /// <param name="end">the end of the opening</param>
        public override void Extents(out float start, out float end)
        {
            // Once the user has modified the opening, its extents come from the base
            // implementation rather than from the properties.
            if (UserModified)
            {
                base.Extents(out start, out end);
                return;
            }

            // Property-driven extents start from the absolute hole extents on the parent wall.
            Polygon4 poly = ContainedRoughOpening.CalcAbsoluteOpeningHoleExtents(parentWall as CommonWall);
            // Widens each side by plies times material width: with a hole left edge at 100, two
            // 1.5 king studs and one 1.5 trimmer on the start side, start = 100 - 3 - 1.5 = 95.5.
            start = poly.Left() - (StartmostKingStudPly * CommonWallUtilities.GetMaterialWidth(Properties.KingStudMat.Startmost.SelectedInstanceMaterial)) -
                (StartmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(Properties.TrimmerMat.Startmost.SelectedInstanceMaterial));
            end = poly.Right() + (EndmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(Properties.TrimmerMat.Endmost.SelectedInstanceMaterial)) +
                (EndmostKingStudPly * CommonWallUtilities.GetMaterialWidth(Properties.KingStudMat.Endmost.SelectedInstanceMaterial));
        }

        public void GetOpeningExtentsExceptHeader(out float start, out float end)
        {
            // Starts from the bare hole and only ever widens it, so the result is never narrower
            // than the rough opening.
            Polygon4 poly = ContainedRoughOpening.CalcAbsoluteOpeningHoleExtents(parentWall as CommonWall);
            start = poly.Left();
            end = poly.Right();
            // now iterate through the members of the opening to 
            // calculate the member extents
            if (InternalEntities.Count > 0)
            {
                // The member scan is skipped when the internal entities hold no wall member.
                if (EntityEnumerableUtilities.Contains(InternalEntities, typeof(IWallMember), true))
                {
                    foreach (IWallMember member in EntityEnumerableUtilities.Filter(InternalEntities, true, typeof(IWallMember)))
                    {
                        // do not check header member here, becaue
                        // we don't every want to make our opening
                        // overlap another one
                        if (!(member.Parent is IHeader))
                        {
                            float memberStart;
                            float memberEnd;
                            member.XExtents(out memberStart, out memberEnd);
                            // Each non-header member can push the start left or the end right;
                            // members lying inside the hole change nothing.
                            if (memberStart < start)
                            {
                                start = memberStart;
                            }
                            if (memberEnd > end)
                            {
                                end = memberEnd;
                            }
                        }
                    }
                }
            }
        }

        public Region2DCollection SetUpForTopCrippleComponent(Region2DCollection currentInterferingCompRegions, float interferingCompLeftX, float interferingCompRightX)
        {
            // Works on a copy of the input, so the caller's collection is left unchanged.
            Region2DCollection extendedInterferingCompRegions = new Region2DCollection(currentInterferingCompRegions);

            // With no interfering regions or no top cripple regions, the else branch returns an
            // empty collection.
            if (extendedInterferingCompRegions.Count > 0 && TopCrippleRegions != null && TopCrippleRegions.Count > 0)
            {
                float topCrippleExtentYB = TopCrippleRegions.BottomMostY;
                extendedInterferingCompRegions = extendedInterferingCompRegions.GetEverythingAbove(topCrippleExtentYB);
                float topCrippleExtentYT = TopCrippleRegions.TopMostY;
                // The interfering regions are clipped to the vertical band between the lowest and
                // highest top cripple Y.
                extendedInterferingCompRegions = extendedInterferingCompRegions.GetEverythingBelow(topCrippleExtentYT);

                //check to see if full height members should be removed as they interfere
                for (int i = 0; i < InternalEntities.Count; i++)
                {
                    // Only members of type TopCripple are candidates for removal.
                    if (InternalEntities[i] is WoodWallMember && ((WoodWallMember)InternalEntities[i]).Type == MemberType.TopCripple)
                    {
                        LineEq left = ((WoodWallMember)InternalEntities[i]).LeftLine;
                        LineEq right = ((WoodWallMember)InternalEntities[i]).RightLine;
                        // The -C/A value of each side line is taken as that member's left or right
                        // X position.
                        float memberX1 = -left.C / left.A;
                        float memberX2 = -right.C / right.A;
                        // A side must lie strictly inside the interfering span shrunk by the
                        // tolerance; with a span of 10 to 50, a side at exactly 10 does not
                        // qualify, while one at 30 does.
                        if ((memberX1 > interferingCompLeftX + Units.ToleranceDistance && memberX1 < interferingCompRightX - Units.ToleranceDistance) //start of member sits between start and end of header included an additional tolerance
                            ||
                            (memberX2 > interferingCompLeftX + Units.ToleranceDistance && memberX2 < interferingCompRightX - Units.ToleranceDistance))//end of member sits between start and end of header included an additional tolerance
                        {
                            // A candidate is removed only if it also overlaps one of the clipped
                            // regions in both X and height, within tolerance.
                            bool shouldRemoveIT = false;
                            foreach (Region2D reg in extendedInterferingCompRegions)
                            {
                                if (((float)memberX1).IsLessThan(reg.XEnd, Units.ToleranceDistance) &&
                                    ((float)memberX2).IsGreaterThan(reg.XStart, Units.ToleranceDistance))
                                {
                                    // The member counts as overlapping when its height range meets
                                    // the region's, or when the region's height range covers the
                                    // member.
                                    if ((((float)(((WoodWallMember)InternalEntities[i]).TopHeight)).IsGreaterThanOrEqual(reg.YBtm, Units.ToleranceDistance)
                                        && ((float)((WoodWallMember)InternalEntities[i]).BottomHeight).IsLessThanOrEqual(reg.YTop, Units.ToleranceDistance))
                                        ||
                                        ((float)reg.YTop).IsGreaterThanOrEqual(((WoodWallMember)InternalEntities[i]).TopHeight, Units.ToleranceDistance)
                                        && ((float)reg.YBtm).IsLessThanOrEqual(((WoodWallMember)InternalEntities[i]).BottomHeight, Units.ToleranceDistance))
                                    {
                                        //==================Does reg1 sit outside of reg2 yet SHARE height with reg2? if so, regard reg1 as part of reg2 OR
                                        //==================Does reg1 sit inside of reg2 yet SHARE height with reg2? if so, regard reg1 as part of reg2

                                        //then WE SHOULD REMOVE THIS ENTITY
                                        shouldRemoveIT = true;
                                        break;
                                    }
                                }

                            }
                            //we should remove the member
                            if (shouldRemoveIT)
                            {
                                // After the removal, i is stepped back so that the entity shifted
                                // into slot i is not skipped.
                                RemoveEntity(((WoodWallMember)InternalEntities[i]));
                                i--;
                            }
                        }
                    }

                }
            }
            else
            {
                // Clearing the copy makes the method return an empty collection instead of the
                // unclipped input.
                extendedInterferingCompRegions.Clear();
            }
            return extendedInterferingCompRegions;
        }

        public Region2DCollection SetUpForBottomCrippleComponent(Region2DCollection currentInterferingCompRegions, float interferingCompLeftX, float interferingCompRightX)
        {
            // Same shape as the top cripple set-up, applied to bottom cripples and the bottom
            // cripple band.
            Region2DCollection extendedInterferingCompRegions = new Region2DCollection(currentInterferingCompRegions);

            // Empty inputs again produce an empty result collection.
            if (extendedInterferingCompRegions.Count > 0 && BottomCrippleRegions != null && BottomCrippleRegions.Count > 0)
            {
                float bottomCrippleExtentYB = BottomCrippleRegions.BottomMostY;
                extendedInterferingCompRegions = extendedInterferingCompRegions.GetEverythingAbove(bottomCrippleExtentYB);
                float bottomCrippleExtentYT = BottomCrippleRegions.TopMostY;
                extendedInterferingCompRegions = extendedInterferingCompRegions.GetEverythingBelow(bottomCrippleExtentYT);

                //check to see if full height members should be removed as they interfere
                for (int i = 0; i < InternalEntities.Count; i++)
                {
                    if (InternalEntities[i] is WoodWallMember && ((WoodWallMember)InternalEntities[i]).Type == MemberType.BottomCripple)
                    {
                        LineEq left = ((WoodWallMember)InternalEntities[i]).LeftLine;
                        LineEq right = ((WoodWallMember)InternalEntities[i]).RightLine;
                        float memberX1 = -left.C / left.A;
                        float memberX2 = -right.C / right.A;
                        // Unlike the top version, any bottom cripple with a side strictly inside
                        // the tolerance-shrunk span is removed, with no test against the clipped
                        // regions.
                        if ((memberX1 > interferingCompLeftX + Units.ToleranceDistance && memberX1 < interferingCompRightX - Units.ToleranceDistance) //start of member sits between start and end of header included an additional tolerance
                            ||
                            (memberX2 > interferingCompLeftX + Units.ToleranceDistance && memberX2 < interferingCompRightX - Units.ToleranceDistance))//end of member sits between start and end of header included an additional tolerance
                        {
                            // i is stepped back after the removal, as in the top cripple loop.
                            RemoveEntity(((WoodWallMember)InternalEntities[i]));
                            i--;
                        }
                    }

                }
            }
            else
            {
                extendedInterferingCompRegions.Clear();
            }
            return extendedInterferingCompRegions;
        }

        public PolygonN GetHeaderAssemblyPolygon()
        {
            PolygonN headerAssemblyPoly = null;
            // Returns null when no header is required or the opening has no parent wall.
            if (RequiresHeader && parentWall != null)
            {
                float startX, endX, bottomY, topY;
                GetCompleteHeaderAssemblyExtentsFromProperties(out startX, out endX, out bottomY, out topY);
                // The rectangle comes from the property-based complete header assembly extents and
                // runs bottom-left, bottom-right, top-right, top-left.
                headerAssemblyPoly = new PolygonN();
                headerAssemblyPoly.AddPoint(new FPoint(startX, bottomY));
                headerAssemblyPoly.AddPoint(new FPoint(endX, bottomY));
                headerAssemblyPoly.AddPoint(new FPoint(endX, topY));
                headerAssemblyPoly.AddPoint(new FPoint(startX, topY));
            }
            return headerAssemblyPoly;
        }

        // examines whether or not the passed in opening overlaps this opening in any way
        // also checks that this opening is not the specified opening
        public bool IsVerticallyStacked(IOpeningAssembly other)
        {
            bool isVerticallyStacked = false;

            // Openings on different walls, and an opening compared with itself, are never stacked.
            if (ParentWall == other.ParentWall && this != other)
            {
                Polygon4 thisPoly = ContainedRoughOpening.CalcAbsoluteOpeningHoleExtents(ParentWall as CommonWall);
                Polygon4 otherPoly = other.ContainedRoughOpening.CalcAbsoluteOpeningHoleExtents(other.ParentWall as CommonWall);
                // The comparisons are strict, so holes that only touch edges do not count as
                // overlapping.
                bool horizConflict = thisPoly.Left() < otherPoly.Right() && thisPoly.Right() > otherPoly.Left();
                bool vertConflict = thisPoly.Bottom() < otherPoly.Top() && thisPoly.Top() > otherPoly.Bottom();

                // Stacked means sharing some horizontal span while their heights do not overlap,
                // so either opening may be the upper one.
                isVerticallyStacked = horizConflict && !vertConflict;
            }
            return isVerticallyStacked;
        }

        public bool IsVerticallyStackedOverOpening(IOpeningAssembly other)
        {
            bool isVerticallyStacked = false;

            if (ParentWall == other.ParentWall && this != other)
            {
                Polygon4 thisPoly = ContainedRoughOpening.CalcAbsoluteOpeningHoleExtents(ParentWall as CommonWall);
                Polygon4 otherPoly = other.ContainedRoughOpening.CalcAbsoluteOpeningHoleExtents(other.ParentWall as CommonWall);
                bool horizConflict = thisPoly.Left() < otherPoly.Right() && thisPoly.Right() > otherPoly.Left();
                // Unlike IsVerticallyStacked, this one is directional: this hole's bottom must lie
                // strictly above the other hole's top.
                bool vertConflict = thisPoly.Bottom() > otherPoly.Top();

                isVerticallyStacked = horizConflict && vertConflict;
            }
            return isVerticallyStacked;
        }

        public int BottomPlateViewStackedLabelTier()
        {
            int stackedTier = 0;
            // A pinned bottom plate view label always gets tier 0 and nothing else is checked.
            if (!BottomPlateViewLabel.IsPinned)
            {
                // Scans every opening assembly on the parent wall; the method itself rejects this
                // opening and openings on other walls.
                foreach (OpeningAssembly opening in EntityEnumerableUtilities.GetAllEntitiesOfType(ParentWall, typeof(IOpeningAssembly), false))
                {
                    if (this.IsVerticallyStackedOverOpening(opening))
                    {
                        // An opening below that has a pinned bottom plate view label does not
                        // raise this opening's tier.
                        bool stackedBelowPinnedOpening = false;
                        if (opening != null)
                        {
                            foreach (ILabel checkPinnedOpLabel in opening.GetLabelsForView(ViewType.Model))
                            {
                                if (checkPinnedOpLabel.SubViewCreatedIn == SubViewType.BottomPlateView && checkPinnedOpLabel.IsPinned)
                                {
                                    stackedBelowPinnedOpening = true;
                                    break;
                                }
                            }
                        }

                        if (!stackedBelowPinnedOpening)
                        {
                            // Each level of recursion moves to an opening lying wholly below the
                            // current one. With A over B over C and none pinned, C gets 0, B gets
                            // 1 and A gets 2; if B is pinned and A lies only over B, A gets 0.
                            stackedTier = Math.Max(stackedTier, opening.BottomPlateViewStackedLabelTier() + 1);
                        }
                    }
                }
            }
            return stackedTier;
        }

        private bool IsOverlappedHorizontally(OpeningAssembly other)
        {
            bool isHorizontallyOverlapped = false;

            // Only horizontal overlap is tested, with strict comparisons, for a different opening
            // on the same wall.
            if (ParentWall == other.ParentWall && this != other)
            {
                Polygon4 thisPoly = ContainedRoughOpening.CalcAbsoluteOpeningHoleExtents(ParentWall as CommonWall);
                Polygon4 otherPoly = other.ContainedRoughOpening.CalcAbsoluteOpeningHoleExtents(other.ParentWall as CommonWall);
                isHorizontallyOverlapped = thisPoly.Left() < otherPoly.Right() && thisPoly.Right() > otherPoly.Left();
            }
            return isHorizontallyOverlapped;
        }

        /// <summary>
        /// returns the number of startmost king stud plies
        /// </summary>
        public int StartmostKingStudPly
        {
            get { return Properties.KingStudPly.StartPly; }
        }

        /// <summary>
        /// returns the number of endmost king stud plies
        /// </summary>
        public int EndmostKingStudPly
        {
            get { return Properties.KingStudPly.EndPly; }
        }

        /// <summary>
        /// returns the number of startmost trimmer plies
        /// </summary>
        public int StartmostTrimmerPly
        {
            get { return Properties.TrimmerPly.StartPly; }
        }

        /// <summary>
        /// returns the number of endmost trimmer plies
        /// </summary>
        public int EndmostTrimmerPly
        {
            get { return Properties.TrimmerPly.EndPly; }
        }

        public LineSeg FirstCrippleDimensionSeg(MemberType crippleType, FirstCrippleDimensionFrom dimensionCrippleFrom, LeftOrRight measureFromDirection)
        {
            // Collects every internal wall member of the requested cripple type before the flush
            // cripples are dropped.
            EntityCollection allCripples = new EntityCollection();
            //iterate all like cripples and add
            foreach (IWoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(IWoodWallMember), true))
            {
                if (member.Type == crippleType)
                {
                    allCripples.Add(member);
                }
            }

            //sort all like criples
            allCripples.Sort(new WallMemberComparerAscendingSmallestX());

            float startXFlushCripple;
            float endXFlushCripple;

            // Flush locations are computed per cripple type; runs of cripples contiguous with the
            // start or end flush are removed before a nearest cripple is chosen.
            GetFlushCrippleLocations(crippleType, out startXFlushCripple, out endXFlushCripple);
            RemoveStartFlushCripples(allCripples, startXFlushCripple);
            RemoveEndFlushCripples(allCripples, endXFlushCripple);

            // If every cripple was flush or contiguous with a flush one, nothing is dimensioned
            // and null is returned.
            if (allCripples.Count > 0)
            {
                float dimensionCrippleFromX, dimensionCrippleToX;

                // Measuring from the header uses the bare hole for bottom and filler cripples and
                // the complete header extents for other types; otherwise the full opening extents
                // are used.
                if (dimensionCrippleFrom == FirstCrippleDimensionFrom.Header)
                {
                    if (crippleType == MemberType.BottomCripple || crippleType == MemberType.FillerCripple)
                    {
                        Polygon4 poly = roughOpening.CalcAbsoluteOpeningHoleExtents(ParentWall as CommonWall);
                        dimensionCrippleFromX = poly.Left();
                        dimensionCrippleToX = poly.Right();
                    }
                    else
                        GetCompleteHeaderExtents(out dimensionCrippleFromX, out dimensionCrippleToX);
                }
                else
                    Extents(out dimensionCrippleFromX, out dimensionCrippleToX);

                float dimensionFromX, nearestCrippleDimensionExtensionX;
                IWoodWallMember nearestCripple;
                // On a wall starting at its right end the first sorted cripple and its SmallestX
                // are used, both X values passed through MirrorElevation; otherwise the last
                // cripple and the reference end are used.
                if (measureFromDirection == LeftOrRight.Left)
                {
                    if (parentWall.StartsAtRightEnd)
                    {
                        nearestCripple = allCripples[0] as IWoodWallMember;
                        dimensionFromX = ParentWall.MirrorElevation(dimensionCrippleFromX);
                        nearestCrippleDimensionExtensionX = ParentWall.MirrorElevation(nearestCripple.SmallestX);
                    }
                    else
                    {
                        nearestCripple = allCripples[allCripples.Count - 1] as IWoodWallMember;
                        dimensionFromX = dimensionCrippleToX;
                        nearestCrippleDimensionExtensionX = nearestCripple.GreatestX;
                    }
                }
                else
                {
                    // Right measuring uses the last cripple and mirrored GreatestX on a
                    // right-starting wall, or the first cripple and its SmallestX with the
                    // reference start otherwise.
                    if (parentWall.StartsAtRightEnd)
                    {
                        nearestCripple = allCripples[allCripples.Count - 1] as IWoodWallMember;
                        dimensionFromX = ParentWall.MirrorElevation(dimensionCrippleToX);
                        nearestCrippleDimensionExtensionX = ParentWall.MirrorElevation(nearestCripple.GreatestX);
                    }
                    else
                    {
                        nearestCripple = allCripples[0] as IWoodWallMember;
                        dimensionFromX = dimensionCrippleFromX;
                        nearestCrippleDimensionExtensionX = nearestCripple.SmallestX;
                    }
                }
                // The line is drawn at half the cripple's longest length below its top; a cripple
                // with top 100 and longest length 20 gives Y 90.
                float dimY = nearestCripple.TopHeight - nearestCripple.LongestLength() / 2;

                return new LineSeg(new FPoint(dimensionFromX, dimY), new FPoint(nearestCrippleDimensionExtensionX, dimY));
            }
            return null;
        }

        /// <summary>
        /// Removes the the cripples that are on the flush of the opening or header to full height 
        /// and all cripples in a contiguous line with them.
        /// Cripple regions (listed on this entity ) should be removed because they are cripples 
        /// not just being removed for fabrication
        /// </summary>
        private void RemoveStartFlushCripples(EntityCollection cripples, float flushLocation)
        {
            // float.MaxValue ensures the first cripple can only be removed by the flush test,
            // since no previous removed end exists yet.
            float endX = float.MaxValue;
            bool removeIt = false;

            // Iterates over a copy because cripples are removed from the list that is passed in.
            foreach (IWoodWallMember cripple in new EntityCollection(cripples))
            {
                //if its flush remove anyway
                if (Math.Abs(cripple.SmallestX - flushLocation) < Units.ToleranceDistance)
                    removeIt = true;
                //even if not flush but still contiguous, remove it
                else if (Math.Abs(endX - cripple.SmallestX) < Units.ToleranceDistance)
                    removeIt = true;
                else
                    removeIt = false;

                //break as soon as you find a non-flush cripple
                if (!removeIt)
                {
                    // Removal stops at the first cripple that is neither flush nor touching the
                    // previous removed one. With flush at 20 and cripples 20-21.5, 21.5-23 and
                    // 30-31.5, the first two go and the third stays.
                    break;
                }
                //only on flush cripples, remove from all collections
                else
                {
                    cripples.Remove(cripple);
                    // Remembering the removed cripple's GreatestX lets the next cripple qualify if
                    // its SmallestX starts there within tolerance.
                    endX = cripple.GreatestX;
                }
            }
        }

        #endregion Methods
    }

    #endregion opening entity


}
