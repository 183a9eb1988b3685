/*
 * Writes a full-length connection into a member payload as a ConnectionInput. A payload that
 * already has connection input is left as it is. A missing pattern, a missing fastener, or a
 * NOCONNECTION type produce no input. Otherwise the description, ID, type, spacing, ply thickness,
 * plies and rows are copied over, with lengths converted from metres to inches.
 */
using QualaRio.Connections.Models;
using QualaRio.Interfaces;
using AlveRen;
using System;

namespace QualaRio.Connections
{
    [Serializable]
    internal class ConnectionProtoConverter
    {
        public static MemberPayload ConvertConnectionsToAPI(FullLengthConnectionPattern connModel, MemberPayload memberPayload)
        {
            // Existing connection input takes priority and is never overwritten.
            if (memberPayload.connectionsInput != null) 
            {
                return memberPayload; 
            }

            if (connModel == null || connModel.fastener == null || connModel.fastener.ConnectionType == ConnectionTypeEnum.NOCONNECTION)
            {
                return memberPayload; 
            }

            memberPayload.connectionsInput = ConvertConnectionsToAPI(connModel);
            return memberPayload;
        }

        /// <summary>
        /// Returns null, not an empty input, when there is nothing to convert.
        /// </summary>
        internal static ConnectionInput ConvertConnectionsToAPI(FullLengthConnectionPattern connModel)
        {
            if (connModel == null || connModel.fastener == null || connModel.fastener.ConnectionType == ConnectionTypeEnum.NOCONNECTION)
            {
                return null; 
            }

            ConnectionInput connection = new ConnectionInput()
            {
                description = connModel.FastenerDescription()
            };

            // Staggered and non-staggered patterns get different fixed IDs.
            int emfID = (connModel.staggered ? 31419 : 31458);
                
            connection.emfID = emfID;
            
            connection.connectionType = connModel.fastener.ConnectionType;
            // Dividing by 0.0254 turns metres into inches; 0.4064 m of spacing becomes 16 inches.
            connection.ocSpacing = connModel.OCS()/0.0254; //inches
            connection.plyThickness = connModel.plyThickness/0.0254; //inches
            connection.numPlies = connModel.plies;
            connection.numRows = connModel.rows;

            return connection;
        }
    }
}
