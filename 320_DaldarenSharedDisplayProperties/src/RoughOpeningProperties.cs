using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a wood wall's rough opening (part 204's RoughOpening): what it is for, its
    /// size, the height of its top above the wall's bottom, its shape and where its header goes.
    /// Written from its callers so far (the wall estimate formulas, the opening members and their
    /// fabrication); its template and door swing settings come with their types.
    /// </summary>
    [Serializable]
    public partial class RoughOpeningProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>What the opening is for; the names are read by Enum.GetName.</summary>
        public enum OpeningType
        {
            None,
            Door,
            Window,
            Combination,
            NoRoughOpening,
            // Part 204's kinds: a regular (plain, not combination) opening, an angled, an arched, a
            // framed and a PRO opening.
            Regular,
            Angled,
            Arched,
            Framed,
            PRO,
        }

        /// <summary>
        /// The outline of the opening's top: square, a full arch (its framing pads split in two at
        /// the arch's middle, so jack studs carry them) or a half arch (one pad over the whole
        /// arch, against a king stud on the side the arch is justified to).
        /// </summary>
        public enum OpeningShape
        {
            Rectangle,
            Arch1,
            Arch2,
        }

        /// <summary>The side a half arch's high end stands on.</summary>
        public enum HalfArchJustifications
        {
            Left,
            Right
        }

        /// <summary>The side of a combination opening that its window stands on.</summary>
        public enum CombinationWindowLocationType
        {
            Left,
            Right
        }

        public RoughOpeningProperties()
        {
        }

        public RoughOpeningProperties(RoughOpeningProperties source)
        {
            Type = source.Type;
            RoughOpeningWidth = source.RoughOpeningWidth;
            RoughOpeningHeight = source.RoughOpeningHeight;
            RoughOpeningTopHeight = source.RoughOpeningTopHeight;
            MemberProductionScheme = source.MemberProductionScheme;
            Shape = source.Shape;
            HalfArchJustification = source.HalfArchJustification;
            CombinationWindowLocation = source.CombinationWindowLocation;
            HeaderLocation = source.HeaderLocation;
            SheetThroughOpening = source.SheetThroughOpening;
            RoutOpening = source.RoutOpening;
            TemporarySheetingNailer = source.TemporarySheetingNailer;
            TemporarySheetingNailerIncludeInSubassy = source.TemporarySheetingNailerIncludeInSubassy;
            CopyOpeningFrom(source);
            CopyReportedFrom(source);
        }

        public OpeningType Type { get; set; }

        public float RoughOpeningWidth { get; set; }

        public float RoughOpeningHeight { get; set; }

        /// <summary>The height of the opening's top above the wall's bottom.</summary>
        public float RoughOpeningTopHeight { get; set; }

        /// <summary>How the opening's members are produced, by member type (null: as its wall's).</summary>
        public WallMemberProductionScheme MemberProductionScheme { get; set; }

        public OpeningShape Shape { get; set; }

        /// <summary>The side a half arch (<see cref="OpeningShape.Arch2"/>) is justified to.</summary>
        public HalfArchJustifications HalfArchJustification { get; set; }

        /// <summary>The side of a combination opening that its window stands on.</summary>
        public CombinationWindowLocationType CombinationWindowLocation { get; set; }

        /// <summary>Where the opening assembly builds its header (read by OpeningAssembly.HeaderLocation).</summary>
        public MemberWallFacingSide HeaderLocation { get; set; }

        public override void InitializeDefaultValues()
        {
        }

        /// <summary>
        /// Sets the opening's top at the height given (a template's wall opening height, or the
        /// line a window's top is linked to).
        /// </summary>
        public void SetHeight(float topHeight)
        {
            RoughOpeningTopHeight = topHeight;
        }

        /// <summary>Whether the wall's sheathing runs on over the opening (to be cut out later).</summary>
        public bool SheetThroughOpening { get; set; }

        /// <summary>Whether sheathing run over the opening is routed out at the mill.</summary>
        public bool RoutOpening { get; set; }

        /// <summary>Whether sheathing run over the opening gets a temporary nailer across it.</summary>
        public bool TemporarySheetingNailer { get; set; }
    }
}
