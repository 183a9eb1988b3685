using System.Collections;
using Daldaren.ServiceInterfaces;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// A connector (hanger) where members bear on one supporter: its bearings and skew, the
    /// supporter and the supported members (part 054's hanger engines and part 185 read them).
    /// </summary>
    public class ConnectorGeom : IConnectorGeom
    {
        public ConnectorGeom(BearingsCollection bearings, float skewAngle)
        {
            MyBearings = bearings;
            SkewAngle = skewAngle;
        }

        public BearingsCollection MyBearings { get; }

        public float SkewAngle { get; }

        public IConnectorGeomProperties Properties { get; set; }

        public Daldaren.Shared.DisplayProperties.ConnectorProductType ProductType { get; set; }

        /// <summary>Where the connector stands: the middle of its bearings.</summary>
        public Daldaren.Geometry.Point3D Location
        {
            get { return ConnectorGeomLocation.FromBearings(MyBearings); }
        }

        /// <summary>The connector's kind, as its settings give it.</summary>
        public Daldaren.Shared.DisplayProperties.ConnectorType ConnectorType
        {
            get { return Properties != null ? Properties.Type : default(Daldaren.Shared.DisplayProperties.ConnectorType); }
        }

        /// <summary>The connector's name: its selected design's hanger, else its kind.</summary>
        public string EntityName
        {
            get { return Properties?.SolutionList?.SelectedDesign?.HangerName ?? GetType().Name; }
        }

        public SupporterStructure Supporter { get; set; }

        /// <summary>Whether the connector is suppressed (left out of the exports); set by its owner.</summary>
        public bool IsSuppressed { get; set; }

        /// <summary>The price and cost of one connector, the ID of its material and the state it is
        /// shown in (the search-and-view rows read them); set by its owner.</summary>
        public float UnitPrice { get; set; }

        public float UnitCost { get; set; }

        public System.Guid ConnectorID { get; set; }

        public Daldaren.ServiceInterfaces.SearchAndView.ModelData.ModelState ModelState { get; set; }

        /// <summary>The supported members' ends (<see cref="SupportedStructure"/>).</summary>
        public ArrayList Supported { get; } = new ArrayList();

        /// <summary>
        /// The top and bottom of the supporter and of the supported member where they meet: each
        /// member's top and bottom height.
        /// </summary>
        public static void FindMemberExtentsAtConnection(SupporterStructure supporter, SupportedStructure supported,
            out float supporterTop, out float supporterBottom, out float supportedTop, out float supportedBottom)
        {
            supporterTop = supporter.Structure.TopHeight;
            supporterBottom = supporter.Structure.BottomHeight;
            supportedTop = supported.Structure.TopHeight;
            supportedBottom = supported.Structure.BottomHeight;
        }
    }
}
