/*
 * Holds a text marking for a part and writes it as a TextOutput element, with the layout chosen by
 * file version and some attributes gated by flags. Four flags start false in the constructor; the
 * Enable methods, or direct writes to the public fields, switch on TextHeight, TextPlacement,
 * Angle and FontSize output. Part.SortOperations orders text outputs by LengthMeas.
 */
using System;
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class TextOutput : Operation
    {
        public TextOutput() : base()
        {
            this.TextHeightSpecified = false;
            this.TextPlacementSpecified = false;
            this.AngleSpecified = false;
            this.FontSizeSpecified = false;

        }

        /// <summary>
        /// Each Enable method only sets its flag to true; nothing in this class clears it again.
        /// </summary>
        public void EnableTextHeight()
        {
            this.TextHeightSpecified = true;
        }

        public void EnableTextPlacement()
        {
            this.TextPlacementSpecified = true;
        }

        public void EnableAngle()
        {
            this.AngleSpecified = true;
        }

        public void EnableFontSize()
        {
            this.FontSizeSpecified = true;
        }

        public bool TextHeightSpecified;
        public bool TextPlacementSpecified;
        public bool AngleSpecified;
        public bool FontSizeSpecified;

        public string Text
        {
            get;
            set;
        }

        public int ReferenceSide
        {
            get;
            set;
        }

        public string LengthMeas
        {
            get;
            set;
        }

        public string CrossMeas
        {
            get;
            set;
        }

        public EnumTextDirection TextDirection
        {
            get;
            set;
        }

        public EnumOrientation TextAlignment
        {
            get;
            set;
        }

        public string TextHeight
        {
            get;
            set;
        }

        public EnumTextPlacement TextPlacement
        {
            get;
            set;
        }

        public string Angle
        {
            get;
            set;
        }

        public EnumFontSize FontSize
        {
            get;
            set;
        }

        public XElement ToXml(string fileVersion)
        {
            XElement root = new XElement("TextOutput");
            if (!fileVersion.Equals("2.1"))
            {
                root.Add(new XAttribute("Text", this.Text));
                root.Add(new XAttribute("ReferenceSide", this.ReferenceSide.ToString()));
                root.Add(new XAttribute("LengthMeas", this.LengthMeas));
                root.Add(new XAttribute("CrossMeas", this.CrossMeas));
                // Enums passed as objects are written by their member names.
                root.Add(new XAttribute("TextDirection", this.TextDirection));
                root.Add(new XAttribute("TextAlignment", this.TextAlignment));
                // TextPlacement and FontSize are written only in the non-2.1 layout, and only when
                // their flags are on.
                if (this.TextPlacementSpecified)
                {
                    root.Add(new XAttribute("TextPlacement", this.TextPlacement));
                }
                if (this.FontSizeSpecified)
                {
                    root.Add(new XAttribute("FontSize", this.FontSize.ToString()));
                }
            }
            else
            {
                // For 2.1, ReferenceSide becomes FrameId and LengthMeas and CrossMeas become X and
                // Y; placement is fixed at pmMax and pmCenter, TextAlignment is not written, and
                // Version marks the format.
                root.Add(new XAttribute("Text", this.Text));
                root.Add(new XAttribute("FrameId", this.ReferenceSide.ToString()));
                root.Add(new XAttribute("X", this.LengthMeas));
                root.Add(new XAttribute("Y", this.CrossMeas));
                root.Add(new XAttribute("PlacementX", "pmMax"));
                root.Add(new XAttribute("PlacementY", "pmCenter"));
                root.Add(new XAttribute("TextDirection", this.TextDirection));
                root.Add(new XAttribute("TextParameterUse", "ManualInput"));
                root.Add(new XAttribute("Version", "2.1"));
            }
            // These two run after either branch, so TextHeight and Angle appear in both layouts
            // when enabled and always come last; an enabled but null value makes XAttribute throw.
            if (this.TextHeightSpecified)
            {
                root.Add(new XAttribute("TextHeight", this.TextHeight));
            }
            if (this.AngleSpecified)
            {
                root.Add(new XAttribute("Angle", this.Angle));
            }
            return root;
        }
    }
}
