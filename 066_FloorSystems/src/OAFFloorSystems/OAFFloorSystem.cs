/*
 * Root object of the floor description written to XML. It gathers the floor outline, openings,
 * obstructions, supporting bearings, loads, additional members and floor properties built by the
 * other classes in this folder, and adds a version string. Every collection is stored by reference
 * as passed in and exposed through a get-only property with its own wrapper and child element
 * names.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.LoadingDefinitions;
using Daldaren.RegData;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using System.Collections.Generic;

namespace FloorSystems.OAFFloorSystems
{
    [XmlRepresentable]
    internal class OAFFloorSystem : IOAFSystem
    {
        internal OAFFloorSystem(string name, IEnumerable<FEMPoint> edgePoints, IEnumerable<IOAFOpening> openings, IEnumerable<IOAFObstruction> obstructions,
            IEnumerable<IOAFSupportingBearing> supportingBearings, IEnumerable<IOAFLoad> loads, IEnumerable<IOAFAdditionalMember> additionalMembers, IOAFFloorProperties floorProps)
        {
            this.Name = name;
            this.EdgePoints = edgePoints;
            // A null collection is stored as is; nothing here replaces it with an empty sequence.
            this.Openings = openings;
            this.Obstructions = obstructions;
            this.SupportingBearings = supportingBearings;
            this.Loads = loads;
            this.AdditionalMembers = additionalMembers;
            this.FloorProperties = floorProps;
            // Version is not a parameter: it is read from a new BuildInfo's MISHD at construction,
            // so it comes from the running build rather than from the caller.
            this.Version = new BuildInfo().MISHD;
        }

        [XmlElement]
        public string Name { get; }

        [XmlEnumerableElement(Name = "FloorContainerGeometry", ChildName = "EdgePoint")]
        public IEnumerable<FEMPoint> EdgePoints { get; }

        [XmlEnumerableElement(Name = "Openings", ChildName = "Opening")]
        public IEnumerable<IOAFOpening> Openings { get; }

        [XmlEnumerableElement(Name = "Obstructions", ChildName = "Obstruction")]
        public IEnumerable<IOAFObstruction> Obstructions { get; }

        [XmlEnumerableElement(Name = "SupportingBearings", ChildName = "SupportingBearing")]
        public IEnumerable<IOAFSupportingBearing> SupportingBearings { get; }

        [XmlEnumerableElement(Name = "Loads", ChildName = "Load")]
        public IEnumerable<IOAFLoad> Loads { get; }

        [XmlEnumerableElement(Name = "AdditionalMembers", ChildName = "AdditionalMember")]
        public IEnumerable<IOAFAdditionalMember> AdditionalMembers { get; }

        [XmlElement(Name = "FloorProperties")]
        public IOAFFloorProperties FloorProperties { get; }

        [XmlElement(Name = "Version")]
        public string Version { get; }

    }
}
