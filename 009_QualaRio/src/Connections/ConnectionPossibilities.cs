/*
 * Collects every connection option for a member: the full-length possibilities with their demand
 * and linear-load tag, and one ConcentratedConnectionsPossibilities per concentrated load. It also
 * stores an on-centre spacing value. The loading type is NONE only when there is neither
 * full-length demand nor any concentrated load. Clone copies each nested possibilities object
 * through its own Clone, so edits to one copy's lists do not reach the other.
 */
using QualaRio.Connections.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using AlveRen;

namespace QualaRio.Connections
{
    [Serializable]
    public class ConnectionPossibilities
    {
        internal FullLengthConnectionPossibilities fullLength = new FullLengthConnectionPossibilities();
        /// <summary>
        /// Spacing value stored with the possibilities and copied by Clone.
        /// </summary>
        internal double detectedOCS;

        internal List<ConcentratedConnectionsPossibilities> concentratedConnections = new List<ConcentratedConnectionsPossibilities>();

        public IEnumerable<IFullLengthConnection> GetFullLengthConnections()
        {
            return this.fullLength.fullLengthConnections;
        }
        public FactoredDOL GetFullLengthLoad()
        {
            return this.fullLength.fullLengthDemand;
        }
        public string GetFullLengthLinearTags()
        {
            return this.fullLength.linearLoadTag;
        }
        public IEnumerable<ConcentratedConnectionsPossibilities> GetConcentratedConnections()
        {
            return this.concentratedConnections;
        }

        public ConnectionResults.LoadingTypeEnum GetLoadingType()
        {
            ConnectionResults.LoadingTypeEnum loadingType = ConnectionResults.LoadingTypeEnum.LoadsNotSpotLocated;
            // Reads fullLengthDemand directly, so the full-length demand must be set before this
            // is called. Any nonzero demand or any concentrated entry gives LoadsNotSpotLocated.
            if (this.fullLength.fullLengthDemand.value == 0 && this.concentratedConnections.Count() == 0)
            {
                loadingType = ConnectionResults.LoadingTypeEnum.NONE;
            }
            return loadingType;
        }

        internal ConnectionPossibilities Clone()
        {
            // FullLength.Clone also clones its demand, which must therefore not be null.
            ConnectionPossibilities clone = new ConnectionPossibilities()
            {
                fullLength = this.fullLength.Clone(),
                concentratedConnections = new List<ConcentratedConnectionsPossibilities>(),
                detectedOCS = this.detectedOCS
            };
            foreach (ConcentratedConnectionsPossibilities cony in this.concentratedConnections)
            {
                clone.concentratedConnections.Add(cony.Clone());
            }

            return clone;
        }
    }
}
