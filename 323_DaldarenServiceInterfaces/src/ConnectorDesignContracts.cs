using System.Collections.Generic;
using Daldaren.Materials;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The design method a connector is designed by: ASD or LSD from the building code (part 323's
    /// BuildingCodeStructureExtensions), and the North American hanger engines' methods (part 054).
    /// The engines validate against their connector method (ConMsUs, ConMsCan; the Canadian input
    /// factory's Canada) while their platform helper picks the engine file by the LSD region
    /// (LsdUs, LsdCan): each pair names one value.
    /// </summary>
    public enum ConnectorDesignMethod
    {
        ASD,
        LSD,
        LsdUs,
        LsdCan,
    }

    /// <summary>
    /// The supporter's flange offset a connector is designed for; OTHER rules out top-flange hangers.
    /// </summary>
    public enum FLANGE_OFFSET
    {
        NONE,
        OTHER,
        // The concealed flange: the only one the Canadian hanger engine designs (part 054).
        CONCEALED,
    }

    /// <summary>
    /// The choices a connector design runs under.
    /// </summary>
    public class ControlData
    {
        public ConnectorDesignMethod ConnDesignMethod;
        public FLANGE_OFFSET FlangeOffset;
        public bool ignoreReactions;
    }

    /// <summary>
    /// A connector (hanger) at a bearing between a supporter and a supported member.
    /// </summary>
    public partial interface IConnectorGeom
    {
        BearingsCollection MyBearings { get; }

        float SkewAngle { get; }

        IConnectorGeomProperties Properties { get; }

        Daldaren.Shared.DisplayProperties.ConnectorProductType ProductType { get; }

        /// <summary>Where the connector stands in the model: the middle of its bearings' centroids
        /// (null while it has no bearing).</summary>
        Daldaren.Geometry.Point3D Location { get; }

        /// <summary>Whether the connector is suppressed: left out of the model's exports (part 185
        /// maps no suppressed connector).</summary>
        bool IsSuppressed { get; }
    }

    /// <summary>The place of a connector, from the bearings it stands at.</summary>
    public static class ConnectorGeomLocation
    {
        /// <summary>The mean of the bearings' world centroids; null for no bearing.</summary>
        public static Daldaren.Geometry.Point3D FromBearings(BearingsCollection bearings)
        {
            if (bearings == null || bearings.Count == 0)
                return null;
            float x = 0f, y = 0f, z = 0f;
            foreach (IBearing bearing in bearings)
            {
                Daldaren.Geometry.Point3D centroid = bearing.WorldCentroid;
                x += centroid.X;
                y += centroid.Y;
                z += centroid.Z;
            }
            return new Daldaren.Geometry.Point3D(x / bearings.Count, y / bearings.Count, z / bearings.Count);
        }
    }

    /// <summary>
    /// A connector's settings: the consider lists it is chosen from, its flange and product type, and
    /// the material application its connectors belong to.
    /// </summary>
    public partial interface IConnectorGeomProperties
    {
        Daldaren.Shared.DisplayProperties.HangerConsiderListCollection ConsiderList { get; }

        FlangeOptions Flange { get; }

        Daldaren.Shared.DisplayProperties.ConnectorProductType ProductType { get; }

        MaterialApplicationCategory GetApplicationCategory();

        /// <summary>
        /// The connector's kind (metal or other), read by the model extractor to sort the attached connectors.
        /// </summary>
        Daldaren.Shared.DisplayProperties.ConnectorType Type { get; }
    }

    /// <summary>
    /// A connector design engine: whether it can design a connector, and its solutions.
    /// </summary>
    public interface IConnectorDesignEngine
    {
        bool DesignEngineValid(IConnectorGeom connectorGeom, ControlData controlData);

        bool DesignConnector(IConnectorGeom connectorGeom, ControlData controlData, IJobPortalEx jobPortal, out IList<IConnectorDesignEngineOutput> designEngineOutput);
    }

    /// <summary>
    /// One solution of a connector design engine: the stocked material and its prices.
    /// </summary>
    public interface IConnectorDesignEngineOutput
    {
        IInventoryMaterial Material { get; }

        decimal GetCostPrice(IJobPortalEx jobPortal);

        decimal GetInstallPrice(IJobPortalEx jobPortal);

        decimal GetSellPrice(IJobPortalEx jobPortal);
    }
}
