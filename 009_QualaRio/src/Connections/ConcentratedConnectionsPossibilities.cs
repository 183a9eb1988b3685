/*
 * Holds the candidate concentrated connection patterns for one load, together with that load, its
 * factored demand, an activation threshold and a status for the load's position. A
 * ConnectionBlockLoad stands for several loads grouped together, and every accessor branches on
 * it. For a block, the location is the midpoint of its span, the locations are its true start and
 * end, the loads are its original members, and the tag is its description. Clone gives an
 * independent list of patterns and shares everything else.
 */
using QualaRio.Connections.Interface;
using QualaRio.Connections.Models;
using QualaRio.Interfaces;
using System;
using System.Collections.Generic;

namespace QualaRio.Connections
{
    [Serializable]
    public class ConcentratedConnectionsPossibilities
    {
        /// <summary>
        /// Candidate patterns for this load; GetConnections exposes the same list through the
        /// IConcentratedConnection interface.
        /// </summary>
        internal List<ConcentratedConnectionPattern> connections = new List<ConcentratedConnectionPattern>();
        internal IConnectionLoad load;
        internal double activationThreshold;
        internal FactoredDOL factoredLoad;
        internal ConnectionStatus status;

        public double GetLocation(double memberLength)
        {
            if (!(this.load is ConnectionBlockLoad))
            {
                return this.load.Start(memberLength);
            }
            else
            {
                // A block spanning 2.0 to 3.0 on the member reports 2.5.
                return (this.load.Start(memberLength) + this.load.End(memberLength)) / 2;
            }
        }

        public Tuple<double, double> GetLocations(double memberLength)
        {
            if (this.load is ConnectionBlockLoad)
            {
                return Tuple.Create(this.load.Start(memberLength), this.load.End(memberLength));
            }
            else
            {
                // A single load is a point here, so start is returned twice to give the same tuple
                // shape as a block.
                return Tuple.Create(this.load.Start(memberLength), this.load.Start(memberLength));
            }
        }

        public List<IConnectionLoad> GetLoads()
        {
            if (!(this.load is ConnectionBlockLoad))
            {
                return new List<IConnectionLoad> { load };
            }
            else
            {
                // The caller receives the block's own list, not a copy.
                return (this.load as ConnectionBlockLoad).OriginalLoads;
            }
        }

        public ConnectionStatus GetStatus()
        {
            return this.status;
        }

        public string GetLoadTag()
        {
            if (!(this.load is ConnectionBlockLoad))
            {
                return this.load.Tag().ToString();
            }
            else
            {
                // A block has no single numeric tag, so its description stands in as the label.
                return this.load.Description();
            }
        }

        public double GetActivationThreshold()
        {
            return this.activationThreshold;
        }

        public FactoredDOL GetFactoredLoad()
        {
            return this.factoredLoad;
        }

        public IEnumerable<IConcentratedConnection> GetConnections()
        {
            return this.connections;
        }

        internal ConcentratedConnectionsPossibilities Clone()
        {
            ConcentratedConnectionsPossibilities clone = new ConcentratedConnectionsPossibilities()
            {
                status = this.status,
                load = this.load,
                factoredLoad = this.factoredLoad,
                activationThreshold = this.activationThreshold,
                connections = new List<ConcentratedConnectionPattern>(),
            };
            // The new list holds the same pattern elements, so adding or removing patterns on the
            // clone leaves the original list untouched.
            clone.connections.AddRange(this.connections);
            return clone;
        }

        public enum ConnectionStatus
        {
            valid,
            load_too_large,
            invalid_position_end,
            invalid_position_notch_left,
            invalid_position_notch_right,
            /// <summary>
            /// Set explicitly to 10, so it does not follow on from the position statuses, which run
            /// 0 to 4.
            /// </summary>
            another_fastener = 10,
        }
    }
}
