// Members of the connector and bearing contracts that part 185's model extractor reads when it makes
// a connector an attachable: its kind and name, the bearing's hanger condition (which member is the
// connector's parent), and the designs that give the connection's labels and places.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IBearing
    {
        /// <summary>
        /// Whether the supported member hangs on the side of its supporter (a hanger), rather than
        /// bearing on top of it.
        /// </summary>
        bool HangerCondition { get; }
    }

    public partial interface IConnectorGeom
    {
        /// <summary>The connector's kind (a hanger tie hole is made a hold-down attachable).</summary>
        Daldaren.Shared.DisplayProperties.ConnectorType ConnectorType { get; }

        /// <summary>The connector's name, as a broken rule reports it.</summary>
        string EntityName { get; }

        /// <summary>The price and cost of one connector (the search-and-view rows show them).</summary>
        float UnitPrice { get; }

        float UnitCost { get; }

        /// <summary>The ID of the connector's material (its part code is read by it).</summary>
        System.Guid ConnectorID { get; }

        /// <summary>The state the connector is shown in.</summary>
        Daldaren.ServiceInterfaces.SearchAndView.ModelData.ModelState ModelState { get; }
    }

    public partial interface IConnectorGeomProperties
    {
        /// <summary>The connector's designs and the one selected (null before any is found).</summary>
        Daldaren.Shared.ConnectorList SolutionList { get; }
    }

    /// <summary>A connector that the connector design engines have designed: how many designs it has.</summary>
    public interface IDesignConnectorGeom : IConnectorGeom
    {
        int DesignCount { get; }
    }
}
