using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// The connector (hanger) at a support of a solid member, in the member's elevation view (part
// 087), which no part holds: written from its caller.
namespace Daldaren.Entity
{
    /// <summary>
    /// Shows a connector in a solid member's elevation view: the connector draws itself there
    /// when it can.
    /// </summary>
    public class ConnectorGeomElevationWrapper : EntityBase, IDraw
    {
        public ConnectorGeomElevationWrapper(IConnectorGeom connectorGeom)
        {
            ConnectorGeom = connectorGeom;
        }

        public IConnectorGeom ConnectorGeom { get; }

        public override string EntityName
        {
            get { return ConnectorGeom is IEntity entity ? entity.EntityName : EntityTypeName; }
        }

        public override string EntityTypeName
        {
            get { return "Connector"; }
        }

        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            return ConnectorGeom is IDraw draw ? draw.GetDrawingBuffer(viewType, args) : new DrawingBuffer();
        }
    }
}
