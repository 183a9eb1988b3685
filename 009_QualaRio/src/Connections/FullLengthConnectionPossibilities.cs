/*
 * The full-length connection candidates for a member, with the factored demand that drives them
 * and a tag naming the linear loads involved.
 */
using QualaRio.Connections.Models;
using System;
using System.Collections.Generic;

namespace QualaRio.Connections
{
    [Serializable]
    public class FullLengthConnectionPossibilities
    {
        internal List<FullLengthConnectionPattern> fullLengthConnections = new List<FullLengthConnectionPattern>();
        internal FactoredDOL fullLengthDemand;
        internal string linearLoadTag;
        /// <summary>
        /// The demand is cloned, so it must not be null. The pattern list is new, but it holds the
        /// same pattern elements.
        /// </summary>
        internal FullLengthConnectionPossibilities Clone()
        {
            FullLengthConnectionPossibilities clone = new FullLengthConnectionPossibilities()
            {
                fullLengthConnections = new List<FullLengthConnectionPattern>(),
                fullLengthDemand = this.fullLengthDemand.Clone(),
                linearLoadTag = this.linearLoadTag
            };
            clone.fullLengthConnections.AddRange(this.fullLengthConnections);
            return clone;
        }
    }
}
