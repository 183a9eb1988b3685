using System;
using System.Drawing;

namespace Daldaren.Shared.DisplayProperties.ObjectJustification
{
    /// <summary>
    /// The objects whose justification pictures are drawn.
    /// </summary>
    public enum Locations
    {
        ledger,
        // The corners of a post's front face that its justification picture offers (part 314).
        FrontTopLeft = 1,
        FrontTopRight = 2,
        FrontBottomLeft = 4,
        FrontBottomRight = 8,
        // Every location (part 307's beam).
        All = FrontTopLeft | FrontTopRight | FrontBottomLeft | FrontBottomRight,
        // The edges, center and docks a mech zone's picture offers (part 318), bits of their own.
        Bottom = 16,
        Center = 32,
        DockBottom = 64,
        DockLeft = 128,
        DockNone = 256,
        DockRight = 512,
        DockTop = 1024,
        Left = 2048,
        Right = 4096,
        Top = 8192,
    }

    /// <summary>
    /// Where an object sits across its reference line (none named: centered on it).
    /// </summary>
    public enum LateralPosition
    {
        Left = 1,
        Right = 2,
        OVER,
        // A beam's section (part 307): centered, or placed by the user.
        Center,
        Custom,
        // Part 088's framing sets: the justification left as the member has it.
        NoChange,
    }

    /// <summary>
    /// How an object sits against its reference face (none named: on it).
    /// </summary>
    public enum MedialPosition
    {
        InFaceUp = 1,
        OutFaceUp = 2,
        // A beam's edge (part 307): top, bottom (flush), or placed by the user.
        Top,
        Bottom,
        Custom,
        // A CAD profile's justification (part 193): centered, or at the far limit.
        Center,
        LimitPosition2,
        // Part 088's framing sets: on the positive (top) or negative (bottom) side of the reference.
        Positive,
        Negative
    }

    /// <summary>
    /// An object's justification, across (horizontal) and along (vertical) its reference, shown on
    /// a picture of the object (its outline, an image of its material from the given resource
    /// namespace) at the locations offered. Each side's position is of the enumeration its
    /// object's properties keep it in (part 314's post).
    /// </summary>
    [Serializable]
    public class Justification
    {
        public JustificationSide horizontalJustification = new JustificationSide();
        public JustificationSide verticalJustification = new JustificationSide();

        protected Justification(Point[] outline, string imageName, string imageNamespace, bool editable)
        {
            Outline = outline;
            ImageName = imageName;
            ImageNamespace = imageNamespace;
            Editable = editable;
        }

        public Justification(Locations location, Point[] outline, string imageName, string imageNamespace, bool editable)
            : this(outline, imageName, imageNamespace, editable)
        {
            Location = location;
        }

        public Locations Location { get; }

        public Point[] Outline { get; }

        public string ImageName { get; }

        public string ImageNamespace { get; }

        public bool Editable { get; }

        /// <summary>Whether the picture shows the material image (part 318's mech zone sets it).</summary>
        public bool ImageDrawFlag { get; set; }

        /// <summary>The size of the picture's control.</summary>
        public System.Drawing.Size ControlSize { get; set; }

        public override string ToString()
        {
            return horizontalJustification.Position + ", " + verticalJustification.Position;
        }
    }

    /// <summary>
    /// One side of a justification: its position.
    /// </summary>
    [Serializable]
    public class JustificationSide
    {
        public Enum Position { get; set; }
    }

    /// <summary>
    /// Where an object sits across its reference line.
    /// </summary>
    [Serializable]
    public class LateralJustification
    {
        public LateralPosition Position { get; set; }
    }

    /// <summary>
    /// How an object sits against its reference face.
    /// </summary>
    [Serializable]
    public class MedialJustification
    {
        public MedialPosition Position { get; set; }
    }

    /// <summary>
    /// An object's justification to its reference sides: across (horizontal) and against the face
    /// (vertical), shown on a picture of the object (the outline, an image of its material from
    /// the given resource namespace) where the user picks them.
    /// </summary>
    [Serializable]
    public class RefSidesJustification : Justification
    {
        public new LateralJustification horizontalJustification = new LateralJustification();
        public new MedialJustification verticalJustification = new MedialJustification();

        public RefSidesJustification(Locations location, Point[] outline, string imageName, string imageNamespace,
            bool addXButton, bool addCOMButton, bool addCOMLineButton)
            : base(location, outline, imageName, imageNamespace, true)
        {
            AddXButton = addXButton;
            AddCOMButton = addCOMButton;
            AddCOMLineButton = addCOMLineButton;
        }

        /// <summary>
        /// The picture's extra choices (part 307 names them): centered (X), at the centre of mass,
        /// and on the centre-of-mass line.
        /// </summary>
        public bool AddXButton { get; }

        public bool AddCOMButton { get; }

        public bool AddCOMLineButton { get; }

        public override string ToString()
        {
            return horizontalJustification.Position + ", " + verticalJustification.Position;
        }
    }
}
