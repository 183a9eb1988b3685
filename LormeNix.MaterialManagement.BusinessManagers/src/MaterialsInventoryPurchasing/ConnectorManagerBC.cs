using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// The manager controller of connectors (hangers and the like): the fasteners its pieces
    /// drive into the supporting member (the header: face, top and unsided fixings) and into the
    /// supported member (the carried member: side and seat fixings), and the material it is made of.
    /// </summary>
    public static class ConnectorManagerBC
    {
        public static Dictionary<IFastener, int> GetSupportingMemberFasteners(Connector connector)
        {
            return CountFasteners(connector, side => !IsSupportedSide(side));
        }

        public static Dictionary<IFastener, int> GetSupportedMemberFasteners(Connector connector)
        {
            return CountFasteners(connector, IsSupportedSide);
        }

        /// <summary>
        /// The material of the connector's first piece, or null when it has none.
        /// </summary>
        public static IMaterial GetMemberMaterial(Connector connector)
        {
            if (connector == null)
                return null;
            var piece = connector.ConnectorPieces.OfType<ConnectorPiece>().FirstOrDefault(p => p.MemberMaterial != null);
            return piece == null ? null : piece.MemberMaterial as IMaterial;
        }

        private static bool IsSupportedSide(SideEnum side)
        {
            return side == SideEnum.Left || side == SideEnum.Right || side == SideEnum.Bottom;
        }

        private static Dictionary<IFastener, int> CountFasteners(Connector connector, System.Func<SideEnum, bool> onSide)
        {
            var counts = new Dictionary<IFastener, int>();
            if (connector == null)
                return counts;
            foreach (var fixing in connector.ConnectorPieces.OfType<ConnectorPiece>().SelectMany(p => p.Fixings).OfType<ConnectionFixingInfo>())
            {
                if (fixing.Fastener == null || !onSide(fixing.Side))
                    continue;
                int count;
                counts.TryGetValue(fixing.Fastener, out count);
                counts[fixing.Fastener] = count + fixing.Count;
            }
            return counts;
        }
    }
}
