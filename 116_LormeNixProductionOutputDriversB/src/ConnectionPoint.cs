/*
 * Describes a marking operation and writes it as XML, with a separate set of properties for each
 * of the two output formats. For file version "2.1" it emits a Layout element from FrameId,
 * TranslationX/Y, Height, DoubleMarkingDistance, LayoutTypeV2 and Text. For any other version it
 * emits LayoutLine from ReferenceSide, Underscore, LengthMeas, DoubleMarkingDist, ReferenceEdge,
 * Layout and LayoutTypeV1. The properties are internal, so only code in the same assembly can fill
 * them, and only the set for the target version needs values.
 */
using System;
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class ConnectionPoint : Operation
    {
        // Reference side where this bvx -> operation will be placed
        internal int ReferenceSide { get; set; }

        // Combination of 0 and + (plus is not allowed cut out), possible length: 1-4 characters
        internal string Underscore { get; set; }

        // Position of machining in longitudinal member
        internal double LengthMeas { get; set; }

        // Distance from double marking
        internal double DoubleMarkingDist { get; set; }

        // Start or End double marking
        internal string ReferenceEdge { get; set; }

        internal string Layout { get; set; }

        internal string LayoutTypeV1 { get; set; }

        internal int FrameId { get; set; }

        internal double TranslationX { get; set; }

        internal int TranslationY { get; set; }

        internal double Height { get; set; }

        internal double DoubleMarkingDistance { get; set; }

        internal string LayoutTypeV2 { get; set; }

        internal string Text { get; set; }

        public XElement ToXml(string fileVersion)
        {
            XElement element = fileVersion.Equals("2.1") ? new XElement("Layout") : new XElement("LayoutLine");

            if (fileVersion.Equals("2.1"))
            {
                // The alignment values are fixed to Left and Bottom, and a Version attribute of
                // "2.1" is added. XAttribute formats the double values in XML form, independent of
                // the current culture.
                element.Add(
                    new XAttribute("FrameId", FrameId),
                    new XAttribute("X", TranslationX),
                    new XAttribute("Y", TranslationY),
                    new XAttribute("AlignDimensionX", "Left"),
                    new XAttribute("AlignDimensionY", "Bottom"),
                    new XAttribute("Height", Height),
                    new XAttribute("DoubleMarkingDistance", DoubleMarkingDistance),
                    new XAttribute("LayoutType", LayoutTypeV2),
                    new XAttribute("Text", Text),
                    new XAttribute("Version", "2.1")
                );
            }
            else
            {
                element.Add(
                    new XAttribute("ReferenceSide", ReferenceSide),
                    new XAttribute("Underscore", Underscore),
                    new XAttribute("LengthMeas", LengthMeas),
                    new XAttribute("DoubleMarkingDist", DoubleMarkingDist),
                    new XAttribute("ReferenceEdge", ReferenceEdge),
                    new XAttribute("Layout", Layout),
                    new XAttribute("LayoutType", LayoutTypeV1)
                );
            }

            return element;
        }
    }
}
