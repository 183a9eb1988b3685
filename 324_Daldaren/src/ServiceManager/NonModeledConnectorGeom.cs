using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

// The connector (hanger) at a support placed by hand on a non-modelled solid (part 087), which no
// part holds: written from its caller.
namespace Daldaren.ServiceManager
{
    /// <summary>
    /// A connector at a support of a non-modelled solid: it hangs the solid at no modelled bearing,
    /// and keeps what the connector design engines found for it until the solid's member problem
    /// is reset.
    /// </summary>
    public class NonModeledConnectorGeom : IConnectorGeom, IDesignConnectorGeom
    {
        private readonly List<IConnectorDesignEngineOutput> _designOutput = new List<IConnectorDesignEngineOutput>();

        public NonModeledConnectorGeom(IConnectorGeomProperties properties)
        {
            Properties = properties;
        }

        public BearingsCollection MyBearings { get; } = new BearingsCollection();

        public float SkewAngle { get; set; }

        /// <summary>Whether the connector is suppressed (left out of the exports); set by its owner.</summary>
        public bool IsSuppressed { get; set; }

        /// <summary>The price and cost of one connector, the ID of its material and the state it is
        /// shown in (the search-and-view rows read them); set by its owner.</summary>
        public float UnitPrice { get; set; }

        public float UnitCost { get; set; }

        public System.Guid ConnectorID { get; set; }

        public Daldaren.ServiceInterfaces.SearchAndView.ModelData.ModelState ModelState { get; set; }

        public IConnectorGeomProperties Properties { get; }

        public ConnectorProductType ProductType
        {
            get { return Properties.ProductType; }
        }

        /// <summary>Where the connector stands: the middle of its bearings.</summary>
        public Daldaren.Geometry.Point3D Location
        {
            get { return ConnectorGeomLocation.FromBearings(MyBearings); }
        }

        /// <summary>The connector's kind, as its settings give it.</summary>
        public ConnectorType ConnectorType
        {
            get { return Properties != null ? Properties.Type : default(ConnectorType); }
        }

        /// <summary>The connector's name: its selected design's hanger, else its kind.</summary>
        public string EntityName
        {
            get { return Properties?.SolutionList?.SelectedDesign?.HangerName ?? GetType().Name; }
        }

        /// <summary>How many designs the engines found for the connector.</summary>
        public int DesignCount
        {
            get { return _designOutput.Count; }
        }

        /// <summary>
        /// What the design engines found for the connector.
        /// </summary>
        public IList<IConnectorDesignEngineOutput> DesignOutput
        {
            get { return _designOutput; }
        }

        /// <summary>
        /// Drops the connector's design, so that the next engineering designs it afresh.
        /// </summary>
        public void ResetEngineeringDesign()
        {
            _designOutput.Clear();
        }
    }
}
