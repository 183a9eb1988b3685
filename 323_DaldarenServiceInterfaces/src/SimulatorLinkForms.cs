using System;
using System.Collections.Generic;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A link's forms as part 204's simulator templates make it: to a line kind of an entity
    /// (a template's base line or another member's side), or a copy of another link. A link of a
    /// kind follows the entity's lines of that kind as the entity gives them now.
    /// </summary>
    public partial class SimulatorLink
    {
        public SimulatorLink()
        {
        }

        public SimulatorLink(IEntity linkedEntity, Enum linkType)
        {
            LinkedEntity = linkedEntity;
            LinkType = linkType;
        }

        public SimulatorLink(SimulatorLink toCopy)
        {
            if (toCopy != null)
            {
                LinkedEntity = toCopy.LinkedEntity;
                LinkType = toCopy.LinkType;
                LinkLines.AddRange(toCopy.LinkLines);
                Offset = toCopy.Offset;
            }
        }

        /// <summary>The kind of line of the linked entity the link is to (none: the lines it holds).</summary>
        public Enum LinkType { get; set; }

        /// <summary>
        /// The lines the link follows: those the linked entity gives for the link's kind, else the
        /// lines the link holds.
        /// </summary>
        public List<LineSeg> ResolvedLines
        {
            get
            {
                IBaseLinkInSimulator linked = LinkedEntity as IBaseLinkInSimulator;
                if (linked != null && LinkType != null)
                {
                    List<LineSeg> lines = linked.ResolveLink(LinkType);
                    if (lines != null && lines.Count > 0)
                        return lines;
                }
                return new List<LineSeg>(LinkLines);
            }
        }
    }

    public partial class HighlightInSimulator
    {
        /// <param name="seg">The line shown.</param>
        /// <param name="link">What linking to the line links to.</param>
        /// <param name="createEquation">Whether the line is taken as endless.</param>
        public HighlightInSimulator(LineSeg seg, SimulatorLink link, bool createEquation)
        {
            MySeg = seg;
            Link = link;
            CreateEquation = createEquation;
        }

        /// <param name="seg">The line shown.</param>
        /// <param name="link">What linking to the line links to.</param>
        /// <param name="memberPoly">The outline of the member the line is a side of.</param>
        public HighlightInSimulator(LineSeg seg, SimulatorLink link, PolygonN memberPoly)
        {
            MySeg = seg;
            Link = link;
            MemberPoly = memberPoly;
        }

        /// <summary>The other lines of the same link, shown with it.</summary>
        public List<LineSeg> ConnectedLineSegs { get; } = new List<LineSeg>();
    }
}
