using System;
using System.Drawing;

namespace Daldaren.Shared.DisplayProperties.ObjectJustification
{
    /// <summary>
    /// The objects whose justification pictures are drawn.
    /// </summary>
    public enum Locations
    {
        ledger
    }

    /// <summary>
    /// Where an object sits across its reference line (none named: centered on it).
    /// </summary>
    public enum LateralPosition
    {
        Left = 1,
        Right = 2,
        OVER
    }

    /// <summary>
    /// How an object sits against its reference face (none named: on it).
    /// </summary>
    public enum MedialPosition
    {
        InFaceUp = 1,
        OutFaceUp = 2
    }

    /// <summary>
    /// The justification of one side of an object.
    /// </summary>
    [Serializable]
    public abstract class Justification
    {
    }

    /// <summary>
    /// Where an object sits across its reference line.
    /// </summary>
    [Serializable]
    public class LateralJustification : Justification
    {
        public LateralPosition Position { get; set; }
    }

    /// <summary>
    /// How an object sits against its reference face.
    /// </summary>
    [Serializable]
    public class MedialJustification : Justification
    {
        public MedialPosition Position { get; set; }
    }

    /// <summary>
    /// An object's justification to its reference sides: across (horizontal) and against the face
    /// (vertical), shown on a picture of the object (the outline, an image of its material from
    /// the given resource namespace) where the user picks them.
    /// </summary>
    [Serializable]
    public class RefSidesJustification
    {
        public LateralJustification horizontalJustification = new LateralJustification();
        public MedialJustification verticalJustification = new MedialJustification();

        public RefSidesJustification(Locations location, Point[] outline, string imageName, string imageNamespace,
            bool horizontalEditable, bool verticalEditable, bool showImage)
        {
            Location = location;
            Outline = outline;
            ImageName = imageName;
            ImageNamespace = imageNamespace;
            HorizontalEditable = horizontalEditable;
            VerticalEditable = verticalEditable;
            ShowImage = showImage;
        }

        public Locations Location { get; }

        public Point[] Outline { get; }

        public string ImageName { get; }

        public string ImageNamespace { get; }

        public bool HorizontalEditable { get; }

        public bool VerticalEditable { get; }

        public bool ShowImage { get; }

        public override string ToString()
        {
            return horizontalJustification.Position + ", " + verticalJustification.Position;
        }
    }
}
