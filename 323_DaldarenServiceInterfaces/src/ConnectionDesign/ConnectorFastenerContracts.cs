using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How a hanger's flanges sit on the supporter.
    /// </summary>
    public enum FlangeOptions
    {
        FaceMount,
        Concealed,
        FlatFlange,
        ReversedFlange,
        FillerFlanged,
    }

    /// <summary>
    /// Where a connector's fasteners go.
    /// </summary>
    public enum FastenerLocations
    {
        Undefined,
        Supporter,
        Supported,
        PanWeb,
        Top,
        Face,
    }

    /// <summary>
    /// What a set of fastener details is for.
    /// </summary>
    public enum FastenerApplications
    {
        Unknown,
        Connectors,
    }

    /// <summary>
    /// A count of one fastener at one location of a connector.
    /// </summary>
    public class FastenerDetail
    {
        public FastenerDetail(FastenerLocations location, int quantity, string name)
        {
            Location = location;
            Quantity = quantity;
            Name = name;
        }

        public FastenerLocations Location { get; }

        public int Quantity { get; }

        public string Name { get; }
    }

    /// <summary>
    /// The fastener details of a connector design.
    /// </summary>
    public class FastenerDetailCollection : List<FastenerDetail>
    {
        public FastenerDetailCollection(FastenerApplications application)
        {
            Application = application;
        }

        public FastenerApplications Application { get; }
    }
}

namespace Daldaren.ServiceInterfaces.Costing
{
    /// <summary>
    /// A connector's prices in a job: its material cost and its installed price.
    /// </summary>
    public class ConnectorJobCost
    {
        public double CostPrice { get; set; }

        public double InstallPrice { get; set; }
    }
}
