/*
 * Chooses, for one member, a full-length connection and a concentrated connection for each valid
 * concentrated load, keeping the member's earlier choices where the new possibilities still allow
 * them. KeepOrSelect drives this in order: it settles the full-length connection first, then
 * narrows the concentrated options to match it. For each load, it then reuses the earlier
 * concentrated connection (found by location, then by tag) or picks a new best one. Loads that
 * land on the same connection are merged, and the connections are lettered. The two UserSelect
 * methods cut the possibilities down to a user's chosen connection ID and then run the same
 * KeepOrSelect path.
 */
using QualaRio.Interfaces;
using AlveRen;
using System;
using System.Collections.Generic;
using System.Linq;
using static QualaRio.Interfaces.ILoad;

namespace QualaRio.Connections.Utils
{
    public class ConnectionMemberUtil
    {
        /// <summary>
        /// Using the existing selection of a member, select the new options
        /// </summary>
        /// <param name="existing"></param>
        /// <param name="possibilities"></param>
        /// <returns></returns>
        public static ConnectionMemberResults KeepOrSelect(ConnectionMemberResults existing, ConnectionPossibilities possibilities, bool isUS, ConnectorVendorEnum fastenerVendor, string fastenerPreference, double memberLength)
        {
            //start a new one from scratch, what are the results for this member?
            var member = new ConnectionMemberResults();

            //first, check to see if the exisitng full length connection is in the results.
            var newPossibilities = possibilities;
            // The full-length choice runs only when full-length possibilities exist. Otherwise
            // member.fullLengthConnection is not set here, and FilterSelectedFullLength below
            // receives that unset value.
            if (possibilities.fullLength.fullLengthConnections != null && possibilities.fullLength.fullLengthConnections.Count > 0)
            {
                Models.FullLengthConnectionPattern fullLength = null;
                // The existing connection is kept only if a possibility with the same ID is still
                // offered; a match skips all three fallback steps below.
                if (existing.fullLengthConnection != null)
                    fullLength = possibilities.fullLength.fullLengthConnections.FirstOrDefault(x => x.ID() == existing.fullLengthConnection.ID());

                //no results means not feasible
                if (fullLength == null)
                    newPossibilities = RemoveObsolete(newPossibilities, existing);

                // The fallbacks run in order. Unavailable fasteners are dropped first, except the
                // existing one, matched by gid. PreferExisting then works on that reduced set, and
                // the choice is made from its result. newPossibilities starts as the caller's
                // object, but RemoveObsolete returns results.Clone(), so later steps work on that
                // clone.
                if (fullLength == null)
                    newPossibilities = ConnectionResultFullLengthUtil.PreferExisting(existing, newPossibilities, fastenerVendor);

                //no results for full length, and nothing preferrered. Select one.
                if (fullLength == null)
                    fullLength = SelectFullLength(member, newPossibilities, fastenerPreference);

                //we've selected the new connection   
                member.fullLengthConnection = fullLength;
            }
            //new possibilities need to filter the concentrated connections


            //fullLength exists, make sure the concentrated connections are bigger
            //based on a rule they are the same vendor
            //if there are no full length connections, there could be new concentrated connections 
            //- so select from possibilities
            newPossibilities = ConnectionResultFullLengthUtil.FilterSelectedFullLength(newPossibilities, member.fullLengthConnection, isUS);
            // Only valid loads get a connection. Each one reuses the connection that held a load
            // at the same spot, when its ID is still offered. Otherwise the choice goes through
            // PreferExisting and SelectConcentrated.
            foreach (var concentrated in newPossibilities.GetConcentratedConnections())
            {
                if (concentrated.status == ConcentratedConnectionsPossibilities.ConnectionStatus.valid)
                {
                    var concentratedPossibilities = concentrated;
                    //we need to add loads to any existing concentrated connections
                    MemberConcentratedConnection selected = null;
                    // existing must not be null here. A load with no earlier match goes straight
                    // to a fresh selection, without PreferExisting.
                    MemberConcentratedConnection existingConcentrated = FindConcentrated(existing, concentratedPossibilities, memberLength);
                    if (existingConcentrated != null)
                    {
                        //if the membership is already selected and still feasible, retain it
                        if (concentratedPossibilities.connections.Any(x => x.ID() == existingConcentrated.connection.ID()))
                            selected = FindOrAdd(member, existingConcentrated.connection);
                        else
                            //steel connections don't follow the full length connection's vendor
                            concentratedPossibilities = ConnectionResultConcentratedUtil.PreferExisting(existingConcentrated, concentratedPossibilities, fastenerVendor);
                    }

                    if (selected == null)
                    {
                        var best = ConnectionResultConcentratedUtil.SelectConcentrated(concentratedPossibilities, isUS, fastenerPreference);
                        // FindOrAdd merges loads: two loads whose best connection has the same ID
                        // share one entry, and both loads are appended to it.
                        selected = FindOrAdd(member, best);
                    }

                    // The attached load comes from concentratedPossibilities, which may be the
                    // PreferExisting result rather than the loop item.
                    if (selected != null)
                        selected.loads.Add(CreateConnectionLoad(concentratedPossibilities, memberLength));
                }
            }

            //each concentrated connection should add it's load to the existing connection
            SetConnectionTag(member);

            return member;
        }

        /// <summary>
        /// Removes full-length and concentrated options whose fastener status is not Available,
        /// unless the option has the same gid as a connection existing already uses. With existing
        /// null, every unavailable option is removed. An existing with no concentrated connections
        /// keeps no unavailable concentrated option.
        /// </summary>
        public static ConnectionPossibilities RemoveObsolete(ConnectionPossibilities results, ConnectionMemberResults existing = null)
        {
            ConnectionPossibilities clone = results.Clone();
            //preserve the existing connections, even if they are obsolete.
            clone.fullLength.fullLengthConnections.RemoveAll(conn => conn.fastener.Status != ConnectionFastenerModel.FastenerStatus.Available &&
            (existing == null || existing.fullLengthConnection == null || existing.fullLengthConnection.gid != conn.gid));
            clone.concentratedConnections.ForEach(conc => conc.connections.RemoveAll(conn => conn.fastener.Status != ConnectionFastenerModel.FastenerStatus.Available &&
                    (existing == null || existing.concentratedConnections.All(z => z.connection.gid != conn.gid))
            )
            );
            return clone;
        }

        /// <summary>
        /// Keeps only the full-length option with connectionID. If the existing one has that ID, it
        /// is kept; otherwise the fallback steps run with only that option to choose from. An ID
        /// that matches nothing empties the list, so KeepOrSelect assigns no full-length
        /// connection.
        /// </summary>
        public static ConnectionMemberResults UserSelectFullLength(ConnectionMemberResults existing, ConnectionPossibilities possibilities, int connectionID, bool isUS, ConnectorVendorEnum fastenerVendor, string fastenerPreference, double memberLength)
        {
            var newPossibilities = possibilities.Clone();
            newPossibilities.fullLength.fullLengthConnections.RemoveAll(x => x.ID() != connectionID);

            return KeepOrSelect(existing, newPossibilities, isUS, fastenerVendor, fastenerPreference, memberLength);
        }

        /// <summary>
        /// A non-empty loadTag narrows only the load with that tag; a tag matching no load makes
        /// FirstOrDefault return null, and the next call throws. An empty loadTag narrows every
        /// load's options to connectionID. A null loadTag throws on Length.
        /// </summary>
        public static ConnectionMemberResults UserSelectConcentrated(ConnectionMemberResults existing, ConnectionPossibilities possibilities, string loadTag, int connectionID, bool isUS, ConnectorVendorEnum fastenerVendor, string fastenerPreference, double memberLength)
        {
            var newPossibilities = possibilities.Clone();
            if (loadTag.Length > 0)
                newPossibilities.concentratedConnections.FirstOrDefault(x => x.GetLoadTag() == loadTag).connections
                    .RemoveAll(x => x.ID() != connectionID);
            else
            {
                foreach (var load in newPossibilities.GetConcentratedConnections())
                {
                    load.connections.RemoveAll(x => x.ID() != connectionID);
                }
            }
            return KeepOrSelect(existing, newPossibilities, isUS, fastenerVendor, fastenerPreference, memberLength);
        }

        private static Models.FullLengthConnectionPattern SelectFullLength(ConnectionMemberResults member, ConnectionPossibilities possibilities, string fastenerPreference)
        {
            // The fastener preference is a soft filter: if it leaves no full-length option, the
            // choice is made from the unfiltered possibilities.
            ConnectionPossibilities filtered = ConnectionResultFastenerUtil.FilterPreferredFasteners(possibilities, fastenerPreference);
            if (filtered.GetFullLengthConnections().Count() > 0)
            {
                return ConnectionResultFullLengthUtil.SelectFullLengthConnection(filtered);
            }

            return ConnectionResultFullLengthUtil.SelectFullLengthConnection(possibilities);
        }

        /// <summary>
        /// Selects without looking at earlier choices. For each valid load that has options, the
        /// first connection in the list from SelectConcentrated is taken, and loads sharing a
        /// connection ID are merged.
        /// </summary>
        private static void SelectConcentrated(ConnectionMemberResults member, ConnectionPossibilities possibilities, bool isUS, string fastenerPreference, double memberLength)
        {
            var filtered = ConnectionResultFullLengthUtil.FilterSelectedFullLength(possibilities, member.fullLengthConnection, isUS);
            //You need to select all concentrated connections. That pesky notching can apply reactions to the supporting members.
            //There may not always be a fastener match.

            foreach (var concentrated in ConnectionResultConcentratedUtil.SelectConcentrated(filtered, isUS, fastenerPreference).GetConcentratedConnections())
            {
                if (concentrated.status == ConcentratedConnectionsPossibilities.ConnectionStatus.valid && concentrated.connections.Count > 0)
                {
                    Models.ConcentratedConnectionPattern best = concentrated.connections.First();
                    MemberConcentratedConnection selected = FindOrAdd(member, best);
                    selected.loads.Add(CreateConnectionLoad(concentrated, memberLength));
                }
            }
            SetConnectionTag(member);
        }

        private static MemberConcentratedConnection FindOrAdd(ConnectionMemberResults member, Models.ConcentratedConnectionPattern selected)
        {
            var existing = member.concentratedConnections.Find(x => x.connection.ID() == selected.ID());
            if (existing != null)
                return existing;

            var newConnection = new MemberConcentratedConnection()
            {
                connection = selected
            };
            member.concentratedConnections.Add(newConnection);
            return newConnection;
        }

        /// <summary>
        /// Letters connections in list order: A to Z, then AA to AZ. After AZ the sequence returns
        /// to AA, so the 53rd connection is also tagged AA.
        /// </summary>
        private static void SetConnectionTag(ConnectionMemberResults member)
        {
            char tag = 'A';
            string prefix = "";

            foreach (var move in member.concentratedConnections)
            {
                move.tag = prefix + tag.ToString();
                if (tag == 'Z')
                {
                    prefix = "A";
                    tag = 'A';
                }
                else
                    tag++;
            }
        }

        private static MemberConcentratedConnection CreateConnection(ConcentratedConnectionsPossibilities concentrated, Models.ConcentratedConnectionPattern best, double memberLength)
        {
            var result = new MemberConcentratedConnection()
            {
                connection = best,
                loads = { CreateConnectionLoad(concentrated, memberLength) }
            };
            return result;
        }

        /// <summary>
        /// The location is worked out from memberLength. The loads are copied into a new list, so
        /// adding to this list later does not touch the list GetLoads returned.
        /// </summary>
        private static MemberConcentratedLoad CreateConnectionLoad(ConcentratedConnectionsPossibilities concentrated, double memberLength)
        {
            MemberConcentratedLoad load = new MemberConcentratedLoad()
            {
                location = concentrated.GetLocation(memberLength),
                loads = new List<IConnectionLoad>()
            };
            load.loads.AddRange(concentrated.GetLoads());
            return load;
        }


        /// <summary>
        /// Location wins over tag. An earlier connection with a load within 0.001 of the new
        /// location is returned first (e.g. 120.0005 matches 120.0), and the load tag is compared
        /// only if none matches. The first match in list order is returned, or null when neither
        /// matches.
        /// </summary>
        private static MemberConcentratedConnection FindConcentrated(ConnectionMemberResults existing, ConcentratedConnectionsPossibilities newConnection, double memberLength)
        {
            var location = newConnection.GetLocation(memberLength);
            foreach (var conc in existing.concentratedConnections)
            {
                if (conc.loads.Any(x => Math.Abs(x.location - location) < 0.001))
                    return conc;
            }

            var tag = newConnection.GetLoadTag();
            foreach (var conc in existing.concentratedConnections)
            {
                if (conc.loads.Any(x => x.GetTag() == tag))
                    return conc;
            }

            return null;
        }
    }
}
