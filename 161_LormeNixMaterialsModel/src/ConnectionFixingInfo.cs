/*
 * Carries one fixing within a connection: which connector piece and part it belongs to, which
 * fastener is used and how many, whether it can be removed, its order, its x and y position, and
 * the side it sits on. It is a plain immutable value filled by the constructor and read back
 * through properties. AssemblyWallStripBracing and ConnectorPiece hold arrays of these.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public class ConnectionFixingInfo
    {
        private readonly Guid _id;
        private readonly Guid _connectorPiecesId;
        /// <summary>
        /// Unlike the Guid ids beside it, the parts id is a string.
        /// </summary>
        private readonly string _connectionPartsId;
        private readonly int _count;
        private readonly Guid _fastenerId;
        private readonly bool _isRemovable;
        private readonly int _positionOrder;
        private readonly float _xPosition;
        private readonly float _yPosition;
        private readonly FixingSideType _side;

        public ConnectionFixingInfo(
            Guid id,
            Guid connectorPiecesId,
            string connectionPartsId,
            int count,
            Guid fastenerId,
            bool isRemovable,
            int positionOrder,
            float xPosition,
            float yPosition,
            FixingSideType side)
        {
            _id = id;
            _connectorPiecesId = connectorPiecesId;
            _connectionPartsId = connectionPartsId;
            _count = count;
            _fastenerId = fastenerId;
            _isRemovable = isRemovable;
            _positionOrder = positionOrder;
            _xPosition = xPosition;
            _yPosition = yPosition;
            _side = side;
        }

        public Guid Id => _id;
        public Guid ConnectorPiecesId => _connectorPiecesId;
        public string ConnectionPartsId => _connectionPartsId;
        public int Count => _count;
        public Guid FastenerId => _fastenerId;
        public bool IsRemovable => _isRemovable;
        public int PositionOrder => _positionOrder;
        /// <summary>
        /// The property names PositionX and PositionY differ from the constructor's xPosition and
        /// yPosition, but they return those same values.
        /// </summary>
        public float PositionX => _xPosition;
        public float PositionY => _yPosition;
        public FixingSideType Side => _side;
    }
}
