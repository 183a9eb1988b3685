/*
 * Holds a sloping birdsmouth cut and writes it to XML in one of two shapes chosen by file version.
 * Any version other than exactly 2.1 gives a SlopingBirdsMouth element with one attribute per
 * property. Version 2.1 writes the same cut under the element name HipRafterBirdsMouth, renaming
 * position fields to X and Y, turning RidgeOrientation into a Start or End position and adding
 * fixed depth-type and infinite-width attributes. Part.SortOperations orders these by LengthMeas.
 */
using System;
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class SlopingBirdsMouth : Operation
    {
        public SlopingBirdsMouth() : base()
        {

        }

        public int ReferenceSide
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as free text; the 2.1 output only checks whether it equals Left.
        /// </summary>
        public string RidgeOrientation
        {
            get;
            set;
        }

        public string Bevel
        {
            get;
            set;
        }

        public string AngleLeft
        {
            get;
            set;
        }

        public string AngleRight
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

        public string HipHeight
        {
            get;
            set;
        }

        public string BirdsmouthDepthPlumb
        {
            get;
            set;
        }

        public string PurlinWidthLeft
        {
            get;
            set;
        }

        public string PurlinWidthRight
        {
            get;
            set;
        }

        public bool ReliefCut
        {
            get;
            set;
        }

        public XElement ToXml(string fileVersion)
        {
            XElement root = null;
            // Ordinal, case-sensitive comparison; a null fileVersion throws before either element
            // is built.
            if (!fileVersion.Equals("2.1"))
            {
                root = new XElement("SlopingBirdsMouth");

                root.Add(new XAttribute("ReferenceSide", this.ReferenceSide.ToString()));
                root.Add(new XAttribute("RidgeOrientation", this.RidgeOrientation));
                root.Add(new XAttribute("Bevel", this.Bevel));
                root.Add(new XAttribute("AngleLeft", this.AngleLeft));
                root.Add(new XAttribute("AngleRight", this.AngleRight));
                root.Add(new XAttribute("LengthMeas", this.LengthMeas));
                root.Add(new XAttribute("CrossMeas", this.CrossMeas));
                root.Add(new XAttribute("HipHeight", this.HipHeight));
                root.Add(new XAttribute("BirdsmouthDepthPlumb", this.BirdsmouthDepthPlumb));
                root.Add(new XAttribute("PurlinWidthLeft", this.PurlinWidthLeft));
                root.Add(new XAttribute("PurlinWidthRight", this.PurlinWidthRight));
                // Passed as a bool rather than a string, so LINQ to XML writes it in XML form,
                // lowercase true or false.
                root.Add(new XAttribute("ReliefCut", this.ReliefCut));
            }
            else
            {
                // The 2.1 branch drops ReliefCut and writes no Version attribute, unlike SawCut
                // and TextOutput.
                root = new XElement("HipRafterBirdsMouth");

                root.Add(new XAttribute("FrameId", this.ReferenceSide.ToString()));
                // Exactly Left maps to Start; Right, any other text or a different case maps to
                // End, and a null value throws.
                root.Add(new XAttribute("Position", this.RidgeOrientation.Equals("Left") ? "Start" : "End"));
                root.Add(new XAttribute("Bevel", this.Bevel));
                root.Add(new XAttribute("AngleLeft", this.AngleLeft));
                root.Add(new XAttribute("AngleRight", this.AngleRight));
                root.Add(new XAttribute("X", this.LengthMeas));
                root.Add(new XAttribute("Y", this.CrossMeas));
                root.Add(new XAttribute("HipHeight", this.HipHeight));
                // BirdsmouthDepthPlumb is always labelled as a plumb depth from the top side, and
                // both purlin widths are flagged infinite with the text True.
                root.Add(new XAttribute("BirdsmouthDepthType", "PlumbFromTopSide"));
                root.Add(new XAttribute("BirdsmouthDepthValue", this.BirdsmouthDepthPlumb));
                root.Add(new XAttribute("PurlinWidthLeft", this.PurlinWidthLeft));
                root.Add(new XAttribute("PurlinWidthLeftInfinite", "True"));
                root.Add(new XAttribute("PurlinWidthRight", this.PurlinWidthRight));
                root.Add(new XAttribute("PurlinWidthRightInfinite", "True"));

            }
            return root;
        }
    }
}
