
namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Lets the user more info
    /// </summary>
    public sealed class DrawingNote
    {
        #region Constructors

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public DrawingNote()
        {
        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        public DrawingNote(int? penColor, Point2D insertPoint, int? size, 
            string fontName, uint? ntmFlag, int? stringHeight, int? stringWidth, 
            int? rotationAngle, bool? printEngineering, bool? printShop, 
            bool? printEstimate, string textString)
        {
            // Every argument is stored as given; nullable values stay null when not supplied, so
            // consumers must treat null as "unset" rather than as zero or false. The extension
            // rectangle is not a parameter here and is left null until assigned separately.
            this.PenColor = penColor;
            this.InsertPoint = insertPoint;
            this.Size = size;
            this.FontName = fontName;
            this.NtmFlag = ntmFlag;
            this.StringHeight = stringHeight;
            this.StringWidth = stringWidth;
            // The rotation angle is kept as an integer, so any fractional angle must be rounded by
            // the caller before construction.
            this.RotationAngle = rotationAngle;
            // The three print flags are independent; a note may be enabled for any combination of
            // engineering, shop and estimate output, or for none.
            this.PrintEngineering = printEngineering;
            this.PrintShop = printShop;
            this.PrintEstimate = printEstimate;
            this.TextString = textString;
        }
        #endregion Constructors
        #region public Properties

        /// <summary>
        /// gets or sets PenColor
        /// </summary>
        public int? PenColor { get; set; }

        /// <summary>
        /// gets or sets Insertion Point
        /// </summary>
        public Point2D InsertPoint { get; set; }

        /// <summary>
        /// gets or sets Size
        /// </summary>
        public int? Size { get; set; }

        /// <summary>
        /// gets or sets font name
        /// </summary>
        public string FontName { get; set; }

        /// <summary>
        /// gets or sets NTM Flag
        /// </summary>
        public uint? NtmFlag { get; set; }

        /// <summary>
        /// gets or sets string height
        /// </summary>
        public int? StringHeight { get; set; }

        /// <summary>
        /// gets or sets string width
        /// </summary>
        public int? StringWidth { get; set; }

        /// <summary>
        /// gets or sets rotation angle
        /// </summary>
        public int? RotationAngle { get; set; }

        /// <summary>
        /// gets or sets PrintEngineering
        /// </summary>
        public bool? PrintEngineering { get; set; }

        /// <summary>
        /// gets or sets PrintShop
        /// </summary>
        public bool? PrintShop { get; set; }

        /// <summary>
        /// gets or sets PrintEstimate
        /// </summary>
        public bool? PrintEstimate { get; set; }

        /// <summary>
        /// gets or sets text string
        /// </summary>
        public string TextString { get; set; }

        /// <summary>
        /// gets or sets the extnsion rectangle for the note
        /// </summary>
        public Rect2D extRect { get; set; }
        #endregion public Properties
    }
}
