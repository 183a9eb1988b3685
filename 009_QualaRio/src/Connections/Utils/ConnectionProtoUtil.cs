/*
 * Converts connection designs between the design engine's in-memory patterns and the protobuf
 * member payload, and writes connection results and design notes into the report header. On the
 * way in, a full-length pattern is resolved by narrowing the shared catalogue from
 * ConnectionDataReader.Instance step by step, and side-load connections are matched by
 * description, type, plies and connector count. Load tags are parsed from comma- and plus-joined
 * strings into grouped concentrated loads; GetLoadTag rebuilds the same string on the way out.
 * Lengths are held in meters internally and in inches in the proto fields, so every crossing
 * divides or multiplies by MetersPerInch. The report methods find the member's Solution by
 * comparing GUID byte arrays decoded to strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BCUnits;
using AlveRen;
using CSUtil;
using ProtoBuf;
using QualaRio.Interfaces;
using QualaRio.Connections.Models;
using QualaRio.Connections.Interface;
using static QualaRio.Connections.ConnectionHelperBase;

namespace QualaRio.Connections.Utils
{
    // This class manages the transformation of connections to and from the Proto API
    public class ConnectionProtoUtil {

        /// <summary>
        /// Meters in one inch: dividing converts an internal meter value to the inches held in the
        /// proto, and multiplying goes back. The same number also serves as the match tolerance in
        /// the lookups below.
        /// </summary>
        private const double MetersPerInch = 0.0254;

        // creates our objects from the protos
        public static ConnectionMemberResults FromProto(MemberPayload memberPayload, List<IConnectionLoad> loads, double memberLength) {
            // The full-length result uses an 'as' cast, so any IFullLengthConnection that is not a
            // FullLengthConnectionPattern ends up stored as null, just like a missing or
            // NOCONNECTION input.
            ConnectionMemberResults results = new ConnectionMemberResults {
                fullLengthConnection = FullLengthFromProto(memberPayload, memberPayload.connectionsInput) as FullLengthConnectionPattern,
                concentratedConnections = ConcentratedFromProto(memberPayload.horizontalMemberPayload, loads, memberLength)
            };

            return results;
        }

        /// <summary>
        /// Returns null when there is no input or it is flagged NOCONNECTION.
        /// FullLengthToProtoResults writes that flag when no pattern fits, so a member stored that
        /// way reads back as having no full-length connection.
        /// </summary>
        public static IFullLengthConnection FullLengthFromProto(MemberPayload payload, ConnectionInput connectionsInput) {
            if (connectionsInput == null) { return null; }
            if (connectionsInput.connectionType == ConnectionTypeEnum.NOCONNECTION) { return null; }

            ConnectionDataReader.Instance.getFullLengthPatterns();
            // The stagger flag is not read from the proto. It is true only when emfID is one of
            // the listed IDs, and it takes part in the rows-and-stagger step of the pattern
            // search.
            bool bRequireStagger = connectionsInput.emfID == 31404 || // generic hanger in doubled 2x plies
                connectionsInput.emfID == 31410 ||                 // Generic hangers
                connectionsInput.emfID == 31403 ||                 // Generic hanger in doubled 2x plies
                connectionsInput.emfID == 31409 ||                 // Generic hangers
                connectionsInput.emfID == 31405 ||                 // 16d nail spiked in doubled 2x plies
                connectionsInput.emfID == 31406 ||                 // 16d nail spiked in solid plies
                connectionsInput.emfID == 31407 ||                 // 16d nail spiked in doubled 2x plies
                connectionsInput.emfID == 31408 ||                 // 16d nail spiked in solid plies
                connectionsInput.emfID == 31419 ||                 // Screw
                connectionsInput.emfID == 31454 ||                 // Screw End
                connectionsInput.emfID == 31420;                   // Screw

            // Every member type other than MT_COLUMN is treated as a floor beam when patterns are
            // filtered.
            TypeOfMember tm = TypeOfMember.FloorBeam;
            if (payload.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.MT_COLUMN) {
                tm = TypeOfMember.Column;
            }

            return FullLengthFromProto(tm, connectionsInput.numPlies, connectionsInput.plyThickness, connectionsInput.numRows, connectionsInput.ocSpacing, bRequireStagger, connectionsInput.description, connectionsInput.connectionType);
        }

        /// <summary>
        /// Narrows the catalogue in stages and returns as soon as exactly one candidate is left:
        /// first member type, fastener type, plies and ply thickness, then description, then rows
        /// and stagger, then spacing. A stage that leaves zero candidates empties every later
        /// stage, so the result is null. A stage that leaves several passes them on. Several
        /// matches after the spacing stage throw an exception.
        /// </summary>
        private static FullLengthConnectionPattern FullLengthFromProto(TypeOfMember typeMember, int plies, double plyThickness, int rows, double spacing, 
                                                                        bool staggered, string fastenerDescription, ConnectionTypeEnum fastenerType) {
            var allPatterns = ConnectionDataReader.Instance.getFullLengthPatterns();
            // Ply thickness is compared in inches. A pattern of 0.04445 m is 1.75 in, so it
            // matches a proto value of 1.76 because the difference of 0.01 is under 0.0254.
            var allConnectionsForType = allPatterns.Where(conn => conn.typeMember == typeMember && conn.fastener.ConnectionType == fastenerType &&
                                                                conn.plies == plies && Math.Abs(conn.plyThickness / MetersPerInch - plyThickness) < MetersPerInch).ToList();
            if (allConnectionsForType.Count == 1) {
                return allConnectionsForType.First();
            }

            var allConnectionsForDescription = allConnectionsForType.Where(conn => conn.FastenerDescription() == fastenerDescription).ToList();
            if (allConnectionsForDescription.Count == 1) {
                return allConnectionsForDescription.First();
            }

            var allConnectionsForConfiguration = allConnectionsForDescription.Where(conn => conn.rows == rows && conn.staggered == staggered).ToList();
            if (allConnectionsForConfiguration.Count == 1) {
                return allConnectionsForConfiguration.First();
            }

            // Spacing is compared in the same way. A pattern with OCS() of 0.6096 m is 24 in, so
            // it matches a requested 24.0.
            var allConnectionsForSpacing = allConnectionsForConfiguration.Where(conn => Math.Abs(conn.OCS() / MetersPerInch - spacing) < MetersPerInch).ToList();
            if (allConnectionsForSpacing.Count == 1) {
                return allConnectionsForSpacing.First();
            } else if (allConnectionsForSpacing.Count > 1) {
                throw new Exception("too many choices");
            }

            return null;
        }

        /// <summary>
        /// Returns an empty list for a member without a horizontal payload. Otherwise it returns
        /// one entry per side-load connection whose connection field is set, and keeps the proto
        /// order.
        /// </summary>
        public static List<MemberConcentratedConnection> ConcentratedFromProto(HorizontalMemberPayloadDTO horizontalMemberPayload, List<IConnectionLoad> loads, double memberLength) {
            List<MemberConcentratedConnection> conns = new List<MemberConcentratedConnection>();
            if (horizontalMemberPayload == null) { return conns; }
            // The filter is required, because ConcentratedPatternFromProto reads proto.connection
            // without checking it.
            foreach (SideLoadConnection conn in horizontalMemberPayload.sideLoadConnectionColl.Where(x => x.connection != null)) {
                MemberConcentratedConnection connection = new MemberConcentratedConnection {
                    tag = conn.sideloadconnectionTag,
                    loads = ConcentratedLoadFromProto(conn.loadTag, loads, memberLength),
                    connection = ConcentratedPatternFromProto(conn) as ConcentratedConnectionPattern
                };
                conns.Add(connection);
            }

            return conns;
        }

        /// <summary>
        /// Takes the first catalogue pattern that matches the description, fastener type, plies and
        /// connector count, or returns null. ConcentratedToProto writes numRows from
        /// GetConnectors(), so a pattern written out this way matches on the way back in.
        /// </summary>
        public static IConcentratedConnection ConcentratedPatternFromProto(SideLoadConnection proto) {
            ConcentratedConnectionPattern pattern = ConnectionDataReader.Instance.getConcentratedPatterns().FirstOrDefault(x => x.FastenerDescription() == proto.connection.description && x.fastener.ConnectionType == proto.connection.connectionType &&
                                                                                          x.plies == proto.connection.numPlies && x.GetConnectors() == proto.connection.numRows);
            return pattern;
        }

        /// <summary>
        /// Parses a tag string such as "L1,L2+L3" into one MemberConcentratedLoad per comma block.
        /// Each block is added even when none of its tags match a load; it then has an empty load
        /// list and the default location.
        /// </summary>
        private static List<MemberConcentratedLoad> ConcentratedLoadFromProto(string loadTag, List<IConnectionLoad> loads, double memberLength) {
            List<MemberConcentratedLoad> memberConcentrated = new List<MemberConcentratedLoad>();
            string[] connectionTags = loadTag.Split(',');
            for (int i = 0; i < connectionTags.Length; i++) {
                string tagBlock = connectionTags[i];
                MemberConcentratedLoad load = new MemberConcentratedLoad();
                if (tagBlock.Contains('+') == true) {
                    // this "dual connection" will constrain loads to the same "dual" relationship
                    // the middle of the dual connection is the middle of the load positions
                    string[] splitTags = tagBlock.Split('+');
                    // Min starts at MaxValue and max at 0, so that the first matched load sets
                    // both bounds. If no tag in the block matches, the location works out to half
                    // of double.MaxValue.
                    double minFromMember = double.MaxValue;
                    double maxFromMember = 0.0;
                    foreach (string tag in splitTags) {
                        // Tags are matched by comparing each load's Tag().ToString() with the text
                        // as split, without trimming, so a space after a '+' prevents a match.
                        IConnectionLoad connectionLoad = loads.FirstOrDefault(x => x.Tag().ToString() == tag);
                        if (connectionLoad != null) {
                            load.loads.Add(connectionLoad);
                            double val = connectionLoad.Start(memberLength);
                            minFromMember = Math.Min(minFromMember, val);
                            maxFromMember = Math.Max(maxFromMember, val);
                        }
                    }
                    // Example: L2 starting at 2.0 and L3 at 3.0 put the combined load at 2.5,
                    // midway between the extreme starts. Loads that lie between them do not move
                    // it.
                    load.location = (minFromMember + maxFromMember) / 2.0;
                } else {
                    IConnectionLoad connectionLoad = loads.FirstOrDefault(x => x.Tag().ToString() == tagBlock);
                    if (connectionLoad != null) {
                        load.loads.Add(connectionLoad);
                        load.location = connectionLoad.Start(memberLength);
                    }
                }

                memberConcentrated.Add(load);
            }

            return memberConcentrated;
        }

        /// <summary>
        /// Writes both connection kinds back onto the payload. Each half first clears what the
        /// payload held, so the payload ends up showing only memberResults.
        /// </summary>
        internal static void ToProto(ConnectionMemberResults memberResults, MemberPayload memberPayload) {
            FullLengthToProto(memberResults.fullLengthConnection, memberPayload);
            ConcentratedToProto(memberResults.concentratedConnections, memberPayload);
        }

        private static void FullLengthToProto(FullLengthConnectionPattern connection, MemberPayload memberPayload) {
            // The input is cleared before the null check, so a null connection removes any earlier
            // full-length input instead of leaving it in place.
            memberPayload.connectionsInput = null;
            if (connection == null) { return; }
            ConnectionProtoConverter.ConvertConnectionsToAPI(connection, memberPayload);
        }

        public static void ConcentratedToProto(IEnumerable<MemberConcentratedConnection> connections, MemberPayload memberPayload) {
            if (memberPayload.horizontalMemberPayload == null) { return; } // found a couple members with payload problems

            // The collection is rebuilt from scratch. Each connection must have a non-null
            // pattern, because its fastener, plies and capacity are read directly.
            memberPayload.horizontalMemberPayload.sideLoadConnectionColl.Clear();
            foreach (MemberConcentratedConnection conn in connections) {
                var type = conn.connection.fastener.ConnectionType;
                SideLoadConnection proto = new SideLoadConnection {
                    sideloadconnectionTag = conn.tag, // individual IP: B1-1/4, B2-1/4, for example
                    loadTag = GetLoadTag(conn), // identifier of the load on this member that this sideload connection is for
                    ID = conn.connection.ID(),
                    connection = new ConnectionInput {
                        connectionType = type,
                        capacity = conn.connection.capacityUS,
                        diameter = conn.connection.fastener.Diameter / MetersPerInch,
                        plyThickness = conn.connection.plyThickness / MetersPerInch,
                        numPlies = conn.connection.plies,
                        numRows = conn.connection.GetConnectors(),
                        vendor = conn.connection.fastener.Vendor,
                        description = conn.connection.FastenerDescription()
                    }
                };
                memberPayload.horizontalMemberPayload.sideLoadConnectionColl.Add(proto);
            }
        }

        /// <summary>
        /// Inverse of ConcentratedLoadFromProto: tags within a block are joined with '+' and blocks
        /// with ','. Example: blocks [L1] and [L2, L3] build ",L1,L2+L3", and the leading comma is
        /// trimmed to give "L1,L2+L3". An empty inner block contributes an empty segment between
        /// commas.
        /// </summary>
        internal static string GetLoadTag(MemberConcentratedConnection connection) {
            return connection.loads.Aggregate("", (cumul, block) => cumul + "," + block.loads.Aggregate("", (sum, load) => sum + "+" + load.Tag().ToString()).TrimStart('+')).TrimStart(',');
        }

        /// <summary>
        /// Matches by substring and checks Simpson, then USP, then TrussLok or Master, so "Master"
        /// maps to kFastenerTrussLok. A null or unrecognised name gives kFastenerNeutral.
        /// </summary>
        private static ConnectorVendorEnum GetVendor(string vendor) {
            if (vendor != null) {
                if (vendor.Contains("Simpson")) { return ConnectorVendorEnum.kFastenerSimpson; }
                if (vendor.Contains("USP")) { return ConnectorVendorEnum.kFastenerUSP; }
                if (vendor.Contains("TrussLok") || vendor.Contains("Master")) { return ConnectorVendorEnum.kFastenerTrussLok; }
            }
            return ConnectorVendorEnum.kFastenerNeutral;
        }

        #region Convert to ReportGeneratedHeader
        /// <summary>
        /// Does nothing when no solution carries this member's GUID. Otherwise it replaces the
        /// solution's connection results with a new object before filling them in.
        /// </summary>
        internal static void FullLengthToProtoResults(ReportGeneratedHeader rgh, MemberPayload memberPayload, ConnectionPossibilities results, double memberDepth) {
            string guid = (CSUtil.StringUtil.GetStringFromByteArray(memberPayload.GUID));
            Solution solution = rgh.solutionHeader.solutionColl.FirstOrDefault(x => (CSUtil.StringUtil.GetStringFromByteArray(x.payloadGUID) == guid));
            if (solution == null) { return; }

            ConnectionResults connResult = solution.connectionResults = new ConnectionResults();

            // if no results, we're done
            if (results.fullLength.fullLengthConnections.Any() == false) {
                // When no full-length pattern fits, the member input is set to NOCONNECTION. The
                // result records only the demand, the linear-load tag as its description, and
                // loading type NONE.
                memberPayload.connectionsInput = new ConnectionInput { connectionType = ConnectionTypeEnum.NOCONNECTION };
                connResult.strDescription = CSUtil.StringUtil.GetByteArrayFromString(results.fullLength.linearLoadTag);
                connResult.sideLoading = results.fullLength.fullLengthDemand.value;
                connResult.loadingType = ConnectionResults.LoadingTypeEnum.NONE; // unknown, may or may not appear in the report
                connResult.connectionType = ConnectionTypeEnum.NOCONNECTION;
                return;
            }

            // the calc collated all the patterns into one; but is missing the loadduration
            LoadResults loadRes = new LoadResults() {
                Dol = results.fullLength.fullLengthDemand,
                LoadingType = ConnectionResults.LoadingTypeEnum.ALL,
                PointLoadsTag = ""
            };

            // The loading type is set before the null check below, so a member without connection
            // input still gets it, but no other pattern fields.
            connResult.loadingType = results.GetLoadingType();

            // build the result
            var responseConn = memberPayload.connectionsInput;
            if (responseConn == null) { return; }
            connResult.connectionType = responseConn.connectionType;
            connResult.sideLoading = results.fullLength.fullLengthDemand.value;
            connResult.strDescription = CSUtil.StringUtil.GetByteArrayFromString(responseConn.description);
            // The proto spacing is in inches and is converted to meters for the result.
            connResult.ocSpacing = responseConn.ocSpacing * MetersPerInch; 
            connResult.numRows = responseConn.numRows;
            // Only emfID 31419 is reported as continuous screw; every other ID is reported as
            // bolt.
            connResult.patternType = responseConn.emfID == 31419 ? PatternTypeEnum.SCREW_CONTINUOUS : PatternTypeEnum.BOLT;
        }
        #endregion

        #region Note
        /// <summary>
        /// Adds cautions for concentrated side loads, then a note when no full-length connection
        /// was chosen. Members without a horizontal payload get no notes.
        /// </summary>
        internal static void ExportNotesToProtoResults(ReportGeneratedHeader rgh, MemberPayload member, ConnectionPossibilities calculation, ConnectionMemberResults results) {

            if (member.horizontalMemberPayload == null) { return; }

            string guid = CSUtil.StringUtil.GetStringFromByteArray(member.GUID);
            Solution solution = rgh.solutionHeader.solutionColl.FirstOrDefault(x => CSUtil.StringUtil.GetStringFromByteArray(x.payloadGUID) == guid);
            string left = "";
            string right = "";
            // The first and last supports in the collection name the left and right bearings used
            // in the notch cautions. With no supports both stay empty, and those cautions are
            // formatted without a bearing.
            if (member.horizontalMemberPayload != null && member.horizontalMemberPayload.supportColl.Any()) {
                left = member.horizontalMemberPayload.supportColl.First().name;
                right = member.horizontalMemberPayload.supportColl.Last().name;
            }


            // these have priority
            AddCaution(solution, calculation.concentratedConnections, ConcentratedConnectionsPossibilities.ConnectionStatus.load_too_large, Resources.Web.CONCENTRATEDSIDELOADSEXCEEDAVAILABLECONNECTIONCAPACITYPLEASECONSULTATECHNICALREPRESENTATIVEORPROFESSIONALOFRECORD);
            AddCaution(solution, calculation.concentratedConnections, ConcentratedConnectionsPossibilities.ConnectionStatus.invalid_position_end, Resources.Web.CONCENTRATEDSIDELOADSARECLOSERTHAN18FROMENDOFMEMBER);
            AddCaution(solution, calculation.concentratedConnections, ConcentratedConnectionsPossibilities.ConnectionStatus.invalid_position_notch_left, Resources.Web.CONCENTRATEDSIDELOADINTERFEREWITHANOTCHORBEVELCUTATBEARING, left);
            AddCaution(solution, calculation.concentratedConnections, ConcentratedConnectionsPossibilities.ConnectionStatus.invalid_position_notch_right, Resources.Web.CONCENTRATEDSIDELOADINTERFEREWITHANOTCHORBEVELCUTATBEARING, right);

            //This note only applies if distributed side load > 0 or if member has one or more concentrated loads that cannot be  linearized or otherwise accounted for
            if (results.fullLengthConnection == null) {
                string side = "";
                if (solution.connectionResults.sideLoading > 0) {
                    side = CSUtil.StringUtil.GetStringFromByteArray(solution.connectionResults.strDescription);
                }
                string itemDescription = string.Format(Resources.Web.DistributedSideLoadAndOrLinearizedConcentratedSideLoadsExceeds, side);
                itemDescription += " " + Resources.Web.PleaseConsultATechnicalRepresentative;
                var note1 = new RenteVio.Note {
                    messageType = RenteVio.Note.DesignNoteMessageTypeEnum.INFORMATIONAL_LEVEL,
                    includeInMemberReportDesignNotes = true,
                    strText = CSUtil.StringUtil.GetByteArrayFromString(itemDescription)
                };
                solution.noteColl.Add(note1);
            }
        }

        /// <summary>
        /// Collects the load tags of every possibility that has the given status and joins them
        /// with ", ". For example, tags A and B give "A, B". A note is added only if at least one
        /// matched.
        /// </summary>
        private static void AddCaution(Solution solution, List<ConcentratedConnectionsPossibilities> concentratedConnections, 
                                        ConcentratedConnectionsPossibilities.ConnectionStatus status, string message, string bearing = "") {
            string collected = concentratedConnections.Where(x => x.status == status).Aggregate("", (total, next) => total + ", " + next.GetLoadTag()).TrimStart(',', ' ');
            if (collected.Length > 0) {
                // An empty bearing formats the message with the tag list alone; otherwise the
                // bearing name is passed as the second argument.
                string itemDescription = bearing.Length == 0 ? string.Format(message, collected) : string.Format(message, collected, bearing);
                var note2 = new RenteVio.Note {
                    messageType = RenteVio.Note.DesignNoteMessageTypeEnum.INFORMATIONAL_LEVEL,
                    includeInMemberReportDesignNotes = true,
                    strText = CSUtil.StringUtil.GetByteArrayFromString(itemDescription)
                };
                solution.noteColl.Add(note2);
            }
        }

        #endregion

        #region Oldcode
        /// <summary>
        /// Builds a connection input from older framer values. A member with a vertical payload is
        /// treated as a column. Product width and spacing arrive in meters and are converted to
        /// inches before the shared lookup. The fastener's own description and type replace the
        /// caller's text in the search. Returns null when rows is zero or no pattern fits.
        /// </summary>
        public static ConnectionInput FromOldFramer(MemberPayload payload, int rows, double spacing, bool staggered, string fastenerDescription) {
            if (rows == 0) { return null; }

            ConnectionDataReader.Instance.getFullLengthPatterns();
            ConnectionFastenerModel fastener = ConnectionFastenerCollection.GetFastener(fastenerDescription);

            TypeOfMember tm = TypeOfMember.FloorBeam;
            if (payload.verticalMemberPayload != null) {
                tm = TypeOfMember.Column;
            }
            // The shared lookup can throw when several patterns still match after the spacing
            // stage.
            FullLengthConnectionPattern fastener2 = FullLengthFromProto(tm, payload.product.plies, payload.product.productWidth / MetersPerInch, rows, spacing / MetersPerInch, staggered, fastener.Description, fastener.ConnectionType);

            if (fastener2 != null) { return ConnectionProtoConverter.ConvertConnectionsToAPI(fastener2); }
            return null;
        }
        #endregion

        #region Strings
        /// <summary>
        /// Maps each connection type to its string name. Any value not listed, NOCONNECTION
        /// included, becomes "kNoConnection".
        /// </summary>
        public static string ConnectionType(ConnectionTypeEnum connectionType) {
            switch (connectionType) {
                case ConnectionTypeEnum.THROUGHBOLT: return "kThroughBolt";
                case ConnectionTypeEnum.THROUGHBOLTSTAGGERED: return "kThroughBoltStaggered";
                case ConnectionTypeEnum.COMMONNAILS: return "kCommonNails";
                case ConnectionTypeEnum.BOXNAILS: return "kBoxNails";
                case ConnectionTypeEnum.SCREWS: return "kScrews";
                case ConnectionTypeEnum.SINKERNAILS: return "kSinkerNails";
                case ConnectionTypeEnum.PNEUMATIC: return "kPneumatic";
                default: return "kNoConnection";
            }
        }

        /// <summary>
        /// Inverse of the method above. Matching is exact and case-sensitive, so any unknown string
        /// gives NOCONNECTION.
        /// </summary>
        public static ConnectionTypeEnum ConnectionType(string connectionType) {
            switch (connectionType) { 
                case "kThroughBolt": return ConnectionTypeEnum.THROUGHBOLT;
                case "kThroughBoltStaggered": return ConnectionTypeEnum.THROUGHBOLTSTAGGERED;
                case "kCommonNails": return ConnectionTypeEnum.COMMONNAILS;
                case "kBoxNails": return ConnectionTypeEnum.BOXNAILS;
                case "kScrews": return ConnectionTypeEnum.SCREWS;
                case "kSinkerNails": return ConnectionTypeEnum.SINKERNAILS;
                case "kPneumatic": return ConnectionTypeEnum.PNEUMATIC;
                default: return ConnectionTypeEnum.NOCONNECTION;
            }
        }

        /// <summary>
        /// Vendor names map one to one with the enum. Any value not listed falls back to
        /// "kFastenerNeutral".
        /// </summary>
        public static string Vendor(ConnectorVendorEnum vendor) {
            switch (vendor) {
                case ConnectorVendorEnum.kFastenerSimpson: return "kFastenerSimpson";
                case ConnectorVendorEnum.kFastenerUSP: return "kFastenerUSP";
                case ConnectorVendorEnum.kFastenerTrussLok: return "kFastenerTrussLok";
                case ConnectorVendorEnum.kFastenerMaster: return "kFastenerMaster";
                default: return "kFastenerNeutral";
            }
        }
        /// <summary>
        /// Unlike GetVendor, this mapping needs the exact name, so "kFastenerMaster" keeps its own
        /// enum value here.
        /// </summary>
        public static ConnectorVendorEnum Vendor(string vendor) {
            switch (vendor) {
                case "kFastenerSimpson": return ConnectorVendorEnum.kFastenerSimpson;
                case "kFastenerUSP": return ConnectorVendorEnum.kFastenerUSP;
                case "kFastenerTrussLok": return ConnectorVendorEnum.kFastenerTrussLok;
                case "kFastenerMaster": return ConnectorVendorEnum.kFastenerMaster;
                default: return ConnectorVendorEnum.kFastenerNeutral;
            }
        }
        #endregion

    }
}
