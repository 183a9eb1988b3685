/*
 * Totals fastener counts across a connector piece's fixings, one entry per fastener, keeping only
 * fixings whose trimmed connection-part ID starts with a prefix, ignoring case. The two public
 * methods differ only in the prefix they pass.
 */
using System.Collections.Generic;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.API.BusinessLogic
{
    internal static class MaterialConnectorLogic
    {
        private static Dictionary<IFastener, int> GetMemberFasteners(IConnectorPiece connectorPiece, string startWith)
        {
            var result = new Dictionary<IFastener, int>();

            // A null piece yields an empty dictionary rather than null.
            if (connectorPiece == null)
                return result;

            foreach (var fixingInfo in connectorPiece.Fixings)
            {
                // This cast throws if a fixing is not a ConnectionFixingInfo.
                var fixing = (LormeNix.MaterialManagement.BusinessEntities.ConnectionFixingInfo)fixingInfo;
                // Trimming and the case-insensitive match let " g2" match "G".
                if (fixing.ConnectionPartsID.Trim().StartsWith(startWith, true, System.Globalization.CultureInfo.InvariantCulture))
                {
                    // Repeated fasteners are summed, so counts 4 and 2 give 6.
                    if (result.ContainsKey(fixing.Fastener))
                    {
                        result[fixing.Fastener] += fixing.Count;
                    }
                    else
                    {
                        result.Add(fixing.Fastener, fixing.Count);
                    }
                }
            }

            return result;
        }

        public static Dictionary<IFastener, int> GetSupportingMemberFasteners(IConnectorPiece connectorPiece)
        {
            return MaterialConnectorLogic.GetMemberFasteners(connectorPiece, "G");
        }
        public static Dictionary<IFastener, int> GetSupportedMemberFasteners(IConnectorPiece connectorPiece)
        {
            return MaterialConnectorLogic.GetMemberFasteners(connectorPiece, "T");
        }
    }
}
