/*
 * Holds the webbing settings for one horizontal stretch of a floor truss: the range it covers as a
 * 2D segment, web distances from each side, opening and panel limits, web pattern and direction,
 * strongback and gable stud settings, and fixed-chase options. Each setting is a plain field
 * behind a pass-through property. AreSame compares two zones, matching float distances within
 * Tolerance.Distance, and Copy duplicates every field. ReverseLeftRight builds a mirrored copy
 * across a span by calling Copy and then swapping the side-dependent values. Serialization goes
 * through SerializationHelper, and the reading constructor replaces enum values it does not
 * recognise with defaults.
 */
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using System;
using System.Runtime.Serialization;


namespace LormeNix.Truss
{
    /// <summary>
    /// "Structure floor zone" is information related to the web configuration in a "floor zone"
    /// Therefore, the major property is the horizontal distance range that the zone covers on the floor.
    /// We're storing the distance "range" as a line segment in case we want to allow horizontal flooring zones that aren't level.
    /// </summary>
    [Serializable]
    public class StructureFloorZone : ISerializable
    {
        /// <summary>
        /// Every distance and count starts at zero and every flag is off except the floating-chase
        /// option. The segment is new and empty, so a zone made here covers no range until
        /// FloorZoneSegment is set.
        /// </summary>
        public StructureFloorZone()
        {
            defineInitialWebLocation = false;
            floorZoneSegment = new LineSeg2D();
            leftWebDistance = 0.0f;
            maximumOpening = 0.0f;
            maximumPanelDistance = 0.0f;
            useAltHorizontalWebLength = false;
            altHorizontalWebLength = 0.0f;

            minimumOpening = 0.0f;
            numberOfWebsToDouble = 0;
            rightWebDistance = 0.0f;
            webbingDirection = WebbingDirectionEnum.WebFromLeft;
            webbingPattern = WebPatternTypeEnum.HybridWarren;
            webStartLocation = WebStartLocationEnum.MidOfFirstPanel;
            // The end location starts equal to the start location, which is also what the
            // deserializing constructor falls back to for an unrecognised end location.
            webEndLocation = WebStartLocationEnum.MidOfFirstPanel;  // default of the start
            useAlternateFloatingChaseLocation = true;
            gableStudOffset = 0.0f;
            gableStudSpacing = 0.0f;
            strongbackVerticaLocationAtChase = StrongbackVerticalLocationEnum.BeforeVertFirst;
            includeStrongbacks = IncludeStrongbackEnum.IncludeStrongbacks;
            includeStrongbacksAtChase = IncludeStrongbackEnum.IncludeStrongbacks;
            strongbackVerticalReductionHeight = 0.0f;
            maximumStrongbackSpacing = 0.0f;
            numberOfWebs = 0;
            isOppositeEndToBearing = false;
            includeGableVerticals = false;

            fixedChaseWebbingDirection = FixedChaseWebbingDirectionEnum.Vertical;
            fixedDiagonalCount = 0;
            fixedEnd = FixedEndEnum.Left;
            hybridWebbing = HybridWebbingOption.NearestPanel;
            addVertAtKwebDiagonal = false;
            squareCutShorterThan = 0.0f;
        }

        public bool IncludeGableVerticals
        {
            get { return includeGableVerticals; }
            set { includeGableVerticals = value; }
        }

        public HybridWebbingOption HybridWebbing
        {
            get { return hybridWebbing; }
            set { hybridWebbing = value; }
        }

        public FixedChaseWebbingDirectionEnum WebbingDirectionAtFixedChase
        {
            get { return fixedChaseWebbingDirection; }
            set { fixedChaseWebbingDirection = value; }
        }

        public int FixedDiagonalCount
        {
            get { return fixedDiagonalCount; }
            set { fixedDiagonalCount = value; }
        }

        public FixedEndEnum FixedEnd
        {
            get { return fixedEnd; }
            set { fixedEnd = value; }
        }

        public bool IsOppositeEndToBearing
        {
            get { return isOppositeEndToBearing; }
            set { isOppositeEndToBearing = value; }
        }

        public bool DefineInitialWebLocation
        {
            get { return defineInitialWebLocation; }
            set { defineInitialWebLocation = value; }
        }

        public LineSeg2D FloorZoneSegment
        {
            get { return floorZoneSegment; }
            set { floorZoneSegment = value; }
        }

        public float LeftWebDistance
        {
            get { return leftWebDistance; }
            set { leftWebDistance = value; }
        }

        public float MaximumOpening
        {
            get { return maximumOpening; }
            set { maximumOpening = value; }
        }

        public float MaximumPanelDistance
        {
            get { return maximumPanelDistance; }
            set { maximumPanelDistance = value; }
        }

        public bool UseAltHorizontalWebLength
        {
            get { return useAltHorizontalWebLength; }
            set { useAltHorizontalWebLength = value; }
        }

        public float AltHorizontalWebLength
        {
            get { return altHorizontalWebLength; }
            set { altHorizontalWebLength = value; }
        }

        public float MinimumOpening
        {
            get { return minimumOpening; }
            set { minimumOpening = value; }
        }

        public int NumberOfWebsToDouble
        {
            get { return numberOfWebsToDouble; }
            set { numberOfWebsToDouble = value; }
        }

        public float RightWebDistance
        {
            get { return rightWebDistance; }
            set { rightWebDistance = value; }
        }


        public WebbingDirectionEnum WebbingDirection
        {
            get { return webbingDirection; }
            set { webbingDirection = value; }
        }

        public WebPatternTypeEnum WebbingPattern
        {
            get { return webbingPattern; }
            set { webbingPattern = value; }
        }

        public WebStartLocationEnum WebStartLocation
        {
            get { return webStartLocation; }
            set { webStartLocation = value; }
        }

        public WebStartLocationEnum WebEndLocation
        {
            get { return webEndLocation; }
            set { webEndLocation = value; }
        }


        public bool UseAlternateFloatingChaseLocation
        {
            get { return useAlternateFloatingChaseLocation; }
            set { useAlternateFloatingChaseLocation = value; }
        }

        public float GableStudOffset
        {
            get { return gableStudOffset; }
            set { gableStudOffset = value; }
        }

        public float GableStudSpacing
        {
            get { return gableStudSpacing; }
            set { gableStudSpacing = value; }
        }

        public StrongbackVerticalLocationEnum StrongbackVerticalLocationAtChase
        {
            get { return strongbackVerticaLocationAtChase; }
            set { strongbackVerticaLocationAtChase = value; }
        }

        public IncludeStrongbackEnum IncludeStrongbacks
        {
            get { return includeStrongbacks; }
            set { includeStrongbacks = value; }
        }

        public IncludeStrongbackEnum IncludeStrongbacksAtChase
        {
            get { return includeStrongbacksAtChase; }
            set { includeStrongbacksAtChase = value; }
        }

        public float StrongbackVerticalReductionHeight
        {
            get { return strongbackVerticalReductionHeight; }
            set { strongbackVerticalReductionHeight = value; }
        }

        public float MaximumStrongbackSpacing
        {
            get { return maximumStrongbackSpacing; }
            set { maximumStrongbackSpacing = value; }
        }

        public int NumberOfWebs
        {
            get { return numberOfWebs; }
            set { numberOfWebs = value; }
        }

        public bool AddVertAtKwebDiagonal
        {
            get { return addVertAtKwebDiagonal; }
            set { addVertAtKwebDiagonal = value; }
        }
        public float SquareCutShorterThan
        {
            get { return squareCutShorterThan; }
            set { squareCutShorterThan = value; }
        }

        /// <summary>
        /// Returns true only when every setting matches. Enums, flags and counts must be equal, and
        /// each float distance must give 0 from Tolerance.Compare with Tolerance.Distance. Passing
        /// webbingPropertiesOnly as true skips the floor zone segment, so two zones at different
        /// floor positions with the same webbing still match. other must not be null, because its
        /// members are read without a check.
        /// </summary>
        public bool AreSame(StructureFloorZone other, bool webbingPropertiesOnly = false)
        {
            if (isOppositeEndToBearing != other.IsOppositeEndToBearing)
                return false;

            if (defineInitialWebLocation != other.DefineInitialWebLocation)
                return false;

            // The segment is the only setting gated by webbingPropertiesOnly; every later check
            // runs in both modes.
            if (!webbingPropertiesOnly)
                // we shouldn't really bother checking the rest - if the location doesn't match, this call doesn't make sense
                if (!LineSeg2DUtils.AreSame(floorZoneSegment, other.floorZoneSegment))
                    return false;

            if (Tolerance.Compare(leftWebDistance, other.leftWebDistance, Tolerance.Distance) != 0)
                return false;

            if (Tolerance.Compare(maximumOpening, other.MaximumOpening, Tolerance.Distance) != 0)
                return false;

            if (Tolerance.Compare(minimumOpening, other.MinimumOpening, Tolerance.Distance) != 0)
                return false;


            if (Tolerance.Compare(maximumPanelDistance, other.MaximumPanelDistance, Tolerance.Distance) != 0)
                return false;


            if (useAltHorizontalWebLength != other.useAltHorizontalWebLength)
                return false;

            if (Tolerance.Compare(altHorizontalWebLength, other.AltHorizontalWebLength, Tolerance.Distance) != 0)
                return false;

            if (numberOfWebsToDouble != other.NumberOfWebsToDouble)
                return false;

            if (Tolerance.Compare(rightWebDistance, other.RightWebDistance, Tolerance.Distance) != 0)
                return false;

            if (webbingDirection != other.WebbingDirection)
                return false;

            if (webbingPattern != other.WebbingPattern)
                return false;

            // The K-web vertical flag counts only when this zone's pattern is HybridWarren. The
            // check just above already made both patterns equal, so zones with any other pattern
            // match whatever that flag holds.
            if ((webbingPattern == WebPatternTypeEnum.HybridWarren) && addVertAtKwebDiagonal != other.AddVertAtKwebDiagonal)
                return false;

            if (webStartLocation != other.WebStartLocation)
                return false;

            if (webEndLocation != other.webEndLocation)
                return false;

            // The alternate floating chase location matters only for Chase_Floating webbing; for
            // any other direction a difference in that flag is ignored.
            if (webbingDirection == WebbingDirectionEnum.Chase_Floating && useAlternateFloatingChaseLocation != other.UseAlternateFloatingChaseLocation)
                return false;

            if (Tolerance.Compare(gableStudOffset, other.GableStudOffset, Tolerance.Distance) != 0)
                return false;

            if (Tolerance.Compare(gableStudSpacing, other.GableStudSpacing, Tolerance.Distance) != 0)
                return false;

            if (Tolerance.Compare(strongbackVerticalReductionHeight, other.StrongbackVerticalReductionHeight, Tolerance.Distance) != 0)
                return false;

            if (includeStrongbacks != other.IncludeStrongbacks)
                return false;

            if (includeStrongbacksAtChase != other.IncludeStrongbacksAtChase)
                return false;

            if (strongbackVerticaLocationAtChase != other.StrongbackVerticalLocationAtChase)
                return false;

            if (Tolerance.Compare(maximumStrongbackSpacing, other.MaximumStrongbackSpacing, Tolerance.Distance) != 0)
                return false;

            if (numberOfWebs != other.NumberOfWebs)
                return false;

            if(includeGableVerticals != other.IncludeGableVerticals)
                return false;

            if (fixedChaseWebbingDirection !=  other.fixedChaseWebbingDirection)
                return false;

            if (fixedDiagonalCount != other.fixedDiagonalCount)
                return false;

            if (fixedEnd != other.fixedEnd)
                return false;

            if (hybridWebbing != other.hybridWebbing)
                return false;

            if(Tolerance.Compare(squareCutShorterThan,other.squareCutShorterThan,Tolerance.Distance) != 0)
                return false;

            return true;
        }

        /// <summary>
        /// Overwrites every field of this zone from the given one, while null or this same instance
        /// leaves the zone unchanged. The segment is rebuilt through the LineSeg2D constructor
        /// instead of being assigned. ReverseLeftRight relies on this method to carry over every
        /// setting it does not flip itself.
        /// </summary>
        public void Copy(StructureFloorZone from)
        {
            if (from == null) return;
            if (ReferenceEquals(this, from)) return;

            defineInitialWebLocation = from.DefineInitialWebLocation;
            floorZoneSegment = new LineSeg2D(from.FloorZoneSegment);
            leftWebDistance = from.LeftWebDistance;
            maximumOpening = from.MaximumOpening;
            maximumPanelDistance = from.MaximumPanelDistance;

            useAltHorizontalWebLength = from.UseAltHorizontalWebLength;
            altHorizontalWebLength = from.AltHorizontalWebLength;

            minimumOpening = from.MinimumOpening;
            numberOfWebsToDouble = from.NumberOfWebsToDouble;
            rightWebDistance = from.RightWebDistance;
            webbingDirection = from.WebbingDirection;
            webbingPattern = from.WebbingPattern;
            webStartLocation = from.WebStartLocation;


            useAlternateFloatingChaseLocation = from.useAlternateFloatingChaseLocation;

            includeStrongbacksAtChase = from.IncludeStrongbacksAtChase;
            includeStrongbacks = from.IncludeStrongbacks;
            gableStudOffset = from.GableStudOffset;
            gableStudSpacing = from.GableStudSpacing;
            strongbackVerticaLocationAtChase = from.StrongbackVerticalLocationAtChase;
            strongbackVerticalReductionHeight = from.StrongbackVerticalReductionHeight;
            maximumStrongbackSpacing = from.MaximumStrongbackSpacing;
            numberOfWebs = from.NumberOfWebs;
            isOppositeEndToBearing = from.IsOppositeEndToBearing;
            includeGableVerticals = from.IncludeGableVerticals;
            webEndLocation = from.webEndLocation;


            fixedChaseWebbingDirection = from.fixedChaseWebbingDirection;
            fixedDiagonalCount = from.fixedDiagonalCount;
            fixedEnd = from.fixedEnd;
            hybridWebbing = from.hybridWebbing;

            addVertAtKwebDiagonal = from.addVertAtKwebDiagonal;
            squareCutShorterThan = from.SquareCutShorterThan;
        }


        // Instead of updating the code to have 2 seperate "first panel" and "second panel" values, I just decided
        // to do this easy "flip" function.
        //
        public StructureFloorZone ReverseLeftRight(float span)
        {
            // Returns a new mirrored zone and leaves this one untouched: it makes a full copy
            // first, then swaps the segment, side distances, start and end locations, web
            // direction and fixed end.
            StructureFloorZone newZone = new StructureFloorZone();
            newZone.Copy(this);

            // Each x maps to span - x and the two endpoints trade places, so the new start is
            // still the left end. For span 20 and a segment from (2,0) to (8,0), the start becomes
            // (20-8,0) = (12,0) and the end becomes (20-2,0) = (18,0). Each y value travels with
            // its point.
            newZone.FloorZoneSegment = new LineSeg2D(new Point2D(span - FloorZoneSegment.End.X, FloorZoneSegment.End.Y),
                                                     new Point2D(span - FloorZoneSegment.Start.X, FloorZoneSegment.Start.Y));

            // The left distance of the mirrored zone is measured from what was the right side, so
            // the two distances trade places. For the same reason the start and end locations
            // below also swap.
            newZone.leftWebDistance = rightWebDistance;  // intentionally reversed
            newZone.rightWebDistance = leftWebDistance;

            newZone.webEndLocation = webStartLocation;
            newZone.webStartLocation = webEndLocation;

            // Only the two side-based directions are swapped; any other direction, such as
            // Chase_Floating, is kept as copied.
            if (webbingDirection == WebbingDirectionEnum.WebFromLeft)
                newZone.webbingDirection = WebbingDirectionEnum.WebFromRight;
            else if (webbingDirection == WebbingDirectionEnum.WebFromRight)
                newZone.webbingDirection = WebbingDirectionEnum.WebFromLeft;

            // Left becomes Right, and any other value becomes Left.
            newZone.FixedEnd = (FixedEnd == FixedEndEnum.Left) ? FixedEndEnum.Right : FixedEndEnum.Left;

            return newZone;
        }


    #region ISerializable Members
        /// <summary>
        /// Fills the fields through SerializationHelper, then replaces enum values outside the
        /// known sets with defaults. Field initializers still run on this path, so
        /// useAlternateFloatingChaseLocation starts true and the other fields start at their type
        /// defaults before stored values are applied.
        /// </summary>
        public StructureFloorZone(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);

            // versioning...
            //
            if (webEndLocation != WebStartLocationEnum.MidOfLastPanel &&
                webEndLocation != WebStartLocationEnum.MidOfFirstPanel &&
                webEndLocation != WebStartLocationEnum.MidOfInteriorOnly)
            {
                // An unrecognised end location falls back to the start location, so a zone read
                // this way has matching start and end locations.
                webEndLocation = webStartLocation;
            }


            // versioning..
            if (fixedChaseWebbingDirection != FixedChaseWebbingDirectionEnum.Either &&
                fixedChaseWebbingDirection != FixedChaseWebbingDirectionEnum.FlipFlop)
            {
                // Either and FlipFlop are kept; any other value, Vertical included, ends up
                // Vertical.
                fixedChaseWebbingDirection = FixedChaseWebbingDirectionEnum.Vertical;
            }

            if (hybridWebbing != HybridWebbingOption.FirstDiagonalOnly &&
                hybridWebbing != HybridWebbingOption.SecondDiagonalOnly)
            {
                // Only FirstDiagonalOnly and SecondDiagonalOnly are kept; everything else becomes
                // NearestPanel, the same value the parameterless constructor sets.
                hybridWebbing = HybridWebbingOption.NearestPanel;
            }


            // versioning...
            if (fixedEnd != FixedEndEnum.Left &&
                fixedEnd != FixedEndEnum.Right)
            {
                // Only Left or Right is kept and anything else becomes Left, so every zone read
                // here holds one of the two values that ReverseLeftRight flips between.
                fixedEnd = FixedEndEnum.Left;
            }
        }


        /// <summary>
        /// Writes the fields through SerializationHelper; it is the counterpart of the SetFields
        /// call in the deserializing constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion

        private bool defineInitialWebLocation;
        /// <summary>
        /// The distance range of the zone. ReverseLeftRight mirrors its x values, and AreSame skips
        /// it when only webbing properties are compared.
        /// </summary>
        private LineSeg2D floorZoneSegment;
        /// <summary>
        /// This distance and rightWebDistance are a side-dependent pair that ReverseLeftRight
        /// swaps, like webStartLocation and webEndLocation.
        /// </summary>
        private float leftWebDistance;
        private float maximumOpening;
        private float maximumPanelDistance;

        private bool useAltHorizontalWebLength;
        private float altHorizontalWebLength;

        private float minimumOpening;
        private int numberOfWebsToDouble;
        private float rightWebDistance;
        private WebbingDirectionEnum webbingDirection;
        private WebPatternTypeEnum webbingPattern;
        private WebStartLocationEnum webStartLocation;
        private WebStartLocationEnum webEndLocation;
        /// <summary>
        /// This initializer also applies on the deserialization path, because that constructor does
        /// not call the parameterless one.
        /// </summary>
        private bool useAlternateFloatingChaseLocation = true;
        private float gableStudOffset;
        private float gableStudSpacing;
        private IncludeStrongbackEnum includeStrongbacks;
        private IncludeStrongbackEnum includeStrongbacksAtChase;
        private StrongbackVerticalLocationEnum strongbackVerticaLocationAtChase;
        private float strongbackVerticalReductionHeight;
        private float maximumStrongbackSpacing;
        private int numberOfWebs;
        private bool isOppositeEndToBearing;
        private bool includeGableVerticals;
        private FixedChaseWebbingDirectionEnum fixedChaseWebbingDirection;
        private int fixedDiagonalCount;
        private FixedEndEnum fixedEnd;
        private HybridWebbingOption hybridWebbing;
        private bool addVertAtKwebDiagonal;
        private float squareCutShorterThan;
    }
}
