/*
 * Groups the floor performance options, decking properties and deflection criteria into one object
 * that OAFFloorSystem exposes as its FloorProperties element; it only stores the three references
 * passed in.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;
using Lormenix.Design;
using Daldaren.ServiceInterfaces;

namespace FloorSystems.OAFFloorSystems
{
    [XmlRepresentable]
    public class OAFFloorProperties : IOAFFloorProperties
    {
        public OAFFloorProperties(IFloorPerformance floorPerformance, IOAFDeckingProperties decking, IOAFDeflectionCriteria deflection)
        {
            this.FloorPerformanceOptions = floorPerformance;
            this.Decking = decking;
            this.Deflection = deflection;
        }

        [XmlElement]
        public IFloorPerformance FloorPerformanceOptions { get; }

        [XmlElement]
        public IOAFDeckingProperties Decking { get; }

        [XmlElement]
        public IOAFDeflectionCriteria Deflection { get; }
    }
}
