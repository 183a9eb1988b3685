/*
 * Single creation point used by DesignConnector. The DesignOutput constructor throws
 * ArgumentException when the model has no matching material.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    using Daldaren.ServiceInterfaces;

    internal static class DesignOutputFactory
    {
        public static IConnectorDesignEngineOutput CreateInstance(IConnectorGeom connectorGeom, OutputDataValues outputData, IJobPortalEx jobPortal)
        {
            return new DesignOutput(connectorGeom, outputData, jobPortal);
        }
    }
}
