/*
 * Holds the settings of a lap operation and writes them as XML, choosing the layout from the file
 * version passed to ToXml. For any version other than exactly 2.1 it writes a Lap element with
 * every property; for 2.1 it writes only a bare Lap-Deprecated element. Part.SortOperations orders
 * laps by their LengthMeas.
 */
using System;
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class Lap : Operation
    {
        public Lap() : base()
        {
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

        public string CrossMeas1
        {
            get;
            set;
        }

        public string CrossMeas2
        {
            get;
            set;
        }

        public string Length
        {
            get;
            set;
        }

        public string LengthOrientation
        {
            get;
            set;
        }

        public string Angle
        {
            get;
            set;
        }

        public string Bevel
        {
            get;
            set;
        }

        public string Rotation
        {
            get;
            set;
        }

        public bool SplinterFree
        {
            get;
            set;
        }

        public XElement ToXml(string fileVersion)
        {
            XElement root = null;
            // string.Equals is an ordinal, case-sensitive match, so only the exact text 2.1 picks
            // the else branch; a null fileVersion throws NullReferenceException here.
            if (!fileVersion.Equals("2.1"))
            {
                root = new XElement("Lap");
                root.Add(new XAttribute("ReferenceSide", this.ReferenceSide.ToString()));
                root.Add(new XAttribute("LengthMeas", this.LengthMeas));
                root.Add(new XAttribute("CrossMeas1", this.CrossMeas1));
                root.Add(new XAttribute("CrossMeas2", this.CrossMeas2));
                root.Add(new XAttribute("Length", this.Length));
                root.Add(new XAttribute("LengthOrientation", this.LengthOrientation));
                root.Add(new XAttribute("Angle", this.Angle));
                root.Add(new XAttribute("Bevel", this.Bevel));
                root.Add(new XAttribute("Rotation", this.Rotation));
                root.Add(new XAttribute("SplinterFree", this.SplinterFree.ToString()));
            }
            else
            {
                // No attributes are added in this branch, so none of the lap's properties reach
                // the output.
                root = new XElement("Lap-Deprecated");
            }
            return root;
        }
    }
}
