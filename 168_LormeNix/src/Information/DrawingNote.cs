using System;
using LormeNix.Defaults;
using LormeNix.Geometry;
using System.Drawing;
using LormeNix.TrussBase;

namespace LormeNix.Information
{
	/// <summary>
	/// This class will contain the definition of the drawing notes that will be defined in the ALMEDEX
	/// </summary>
	[Serializable]
    public class DrawingNote : IDrawingNote, ICloneable
    {
		#region _Private_Properties_
		/// <summary>
		/// Plain field storage; the setters below do no validation, so any range checks are up to
		/// the callers.
		/// </summary>
		private int penColor;
		private Point2D insertPoint;
		private int size;
		private string fontName;
		private uint ntmFlag;
		private int stringHeight;
		private int stringWidth;
		private int rotationAngle;
		private bool printEngineering;
		private bool printShop;
		private bool printEstimate;
		private string textString;
		private Rectangle textRect;
        #endregion

        #region _Public_Properties_

        /// <summary>
        /// Gets or sets the pen color
        /// </summary>
        public int PenColor
        {
            get
            {
                return this.penColor;
            }
            set
            {
                this.penColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the insertion point
        /// </summary>
        public Point2D InsertPoint
        {
            get
            {
                return this.insertPoint;
            }
            set
            {
                this.insertPoint = value;
            }
        }

        /// <summary>
        /// Gets or sets the size
        /// </summary>
        public int Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }

        /// <summary>
        /// Gets or sets the font name
        /// </summary>
        public string FontName
        {
            get
            {
                return this.fontName;
            }
            set
            {
                this.fontName = value;
            }
        }

        /// <summary>
        /// Gets or sets the Ntm flag
        /// </summary>
        public uint NtmFlag
        {
            get
            {
                return this.ntmFlag;
            }
            set
            {
                this.ntmFlag = value;
            }
        }

        /// <summary>
        /// Gets or sets the string height
        /// </summary>
        public int StringHeight
        {
            get
            {
                return this.stringHeight;
            }
            set
            {
                this.stringHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the string width
        /// </summary>
        public int StringWidth
        {
            get
            {
                return this.stringWidth;
            }
            set
            {
                this.stringWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the rotation angle
        /// </summary>
        public int RotationAngle
        {
            get
            {
                return this.rotationAngle;
            }
            set
            {
                this.rotationAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the print engineering flag
        /// </summary>
        public bool PrintEngineering
        {
            get
            {
                return this.printEngineering;
            }
            set
            {
                this.printEngineering = value;
            }
        }

        /// <summary>
        /// Gets or sets the print shop flag
        /// </summary>
        public bool PrintShop
        {
            get
            {
                return this.printShop;
            }
            set
            {
                this.printShop = value;
            }
        }

        /// <summary>
        /// Gets or sets the print estimate flag
        /// </summary>
        public bool PrintEstimate
        {
            get
            {
                return this.printEstimate;
            }
            set
            {
                this.printEstimate = value;
            }
        }

        /// <summary>
        /// Gets or sets the text string
        /// </summary>
        public string TextString
        {
            get
            {
                return this.textString;
            }
            set
            {
                this.textString = value;
            }
        }

        /// <summary>
        /// Gets or sets the text rectangle
        /// </summary>
        public Rectangle TextRect
        {
            get
            {
                return this.textRect;
            }
            set
            {
                this.textRect = value;
            }
        }
        #endregion

        #region _Constructor_
        /// <summary>
        /// Constructor (default)
        /// </summary>
        public DrawingNote()
        {
            this.Initialize();
        }

		/// <summary>
		/// Initializes the class variables
		/// </summary>
		public virtual void Initialize()
		{
			this.PenColor = 0;
            // A fresh point per instance keeps notes from sharing one insertion point object.
            this.InsertPoint = new Point2D(0.0f, 0.0f);
			this.Size = 0;
			// Font name and text start as empty strings rather than null.
			this.FontName = "";
			this.NtmFlag = 0;
			this.StringHeight = 0;
			this.StringWidth = 0;
			this.RotationAngle = 0;
			this.PrintEngineering = false;
			this.PrintShop = false;
			this.PrintEstimate = false;
			this.TextString = "";
			// An empty Rectangle has zero location and size.
			this.TextRect = new Rectangle();
		}

        /// <summary>
        /// Create a copy of the drawing note interface.
        /// </summary>
        /// <returns>Returns the clone of the class</returns>
        public virtual object Clone()
        {
            // MemberwiseClone is shallow, so InsertPoint is shared with the clone when Point2D is
            // a reference type. The strings are immutable, and Rectangle is a value type that gets
            // copied.
            return this.MemberwiseClone() as DrawingNote;
        }

        /// <summary>
        /// Make a copy of a DrawingNote object.
        /// </summary>
        /// <param name="from">Specified DrawingNote.</param>
        public virtual void Copy(DrawingNote from)
        {
            // A null or self source returns without changing anything.
            if (null == from || ReferenceEquals(this, from))
            {
                return;
            }

			this.PenColor = from.PenColor;
			// Assigns the point reference itself rather than building a new point, the same
			// sharing that Clone has.
			this.InsertPoint = from.InsertPoint;
			this.Size = from.Size;
			this.FontName = from.FontName;
			this.NtmFlag = from.NtmFlag;
			this.StringHeight = from.StringHeight;
			this.StringWidth = from.StringWidth;
			this.RotationAngle = from.RotationAngle;
			this.PrintEngineering = from.PrintEngineering;
			this.PrintShop = from.PrintShop;
			this.PrintEstimate = from.PrintEstimate;
			this.TextString = from.TextString;
			this.TextRect = from.TextRect;
        }
        #endregion
    }
}
