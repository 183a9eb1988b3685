using System;
using System.Collections.Generic;

namespace Daldaren.Shared
{
    /// <summary>
    /// One designed connector (hanger) of a connection: its product, supplier, cost, mount and the
    /// fit to the supported member that the sort criteria compare.
    /// </summary>
    [Serializable]
    public partial class ConnectorDesign
    {
        public string HangerID { get; set; }

        public string HangerName { get; set; }

        public string SupplierID { get; set; }

        public float CostPrice { get; set; }

        public DisplayProperties.ConnectorType ConnectorType { get; set; }

        public bool LeftFlangeIsInverted { get; set; }

        public bool RightFlangeIsInverted { get; set; }

        public float HangerHeight { get; set; }

        public float SupportedMemberDepth { get; set; }

        public bool WebStiffeners { get; set; }

        public bool Filler { get; set; }

        public bool BackerBlocks { get; set; }
    }

    /// <summary>
    /// The designs of a connection, one of them selected.
    /// </summary>
    public interface IConnectorList
    {
        ConnectorDesign SelectedDesign { get; set; }
    }

    /// <summary>
    /// The designs of a connection (the solution list) and the one selected.
    /// </summary>
    [Serializable]
    public class ConnectorList : List<ConnectorDesign>, IConnectorList
    {
        /// <summary>
        /// Where the designs come from.
        /// </summary>
        public enum ConnectorDesignType
        {
            Imported
        }

        public ConnectorList(ConnectorDesignType designType)
        {
            DesignType = designType;
        }

        public ConnectorDesignType DesignType { get; }

        public ConnectorDesign SelectedDesign { get; set; }
    }

    /// <summary>
    /// The designs of a connection imported from another program.
    /// </summary>
    [Serializable]
    public class ImportedConnectorList : ConnectorList
    {
        public ImportedConnectorList(ConnectorDesignType designType) : base(designType)
        {
        }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a connector hangs on its supporting member.
    /// </summary>
    public enum ConnectorType
    {
        FaceMount,
        TopMount,
        // Read by part 054 under these names: a face-fixed hanger, a top-flange hanger.
        Hanger = FaceMount,
        // Part 185: a metal connector (a kind of its own).
        Metal = 2,
        // Part 185: a hanger tie hole (its connector is made a generic attachable).
        HangerTieHole = 3
    }
}
