/*
 * Stores one opening's outline as a list of edge points, written inside an OpeningGeometry element
 * with one EdgePoint child per point; the list reference is kept, not copied.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using System.Collections.Generic;

namespace FloorSystems.OAFFloorSystems
{
    [XmlRepresentable]
    class OAFOpening : IOAFOpening
    {
        internal OAFOpening(List<FEMPoint> edgePoints)
        {
            this.EdgePoints = edgePoints;
        }

        [XmlEnumerableElement(Name = "OpeningGeometry", ChildName = "EdgePoint")]
        public IEnumerable<FEMPoint> EdgePoints { get; }
    }
}
