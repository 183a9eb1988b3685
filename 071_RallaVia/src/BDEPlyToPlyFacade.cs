/*
 * Turns a ply-to-ply connection analysis into the solution objects exposed through
 * IPlyToPlySolution. CreatePlyToPlySolutions runs the connection algorithm for one member and lets
 * ConnectionMemberUtil pick the selected connections. It then bundles the helper, all
 * possibilities and that selection into one parameter object. Every class below reads from this
 * same bundle: the spanning set wraps each full-length connection, and one localized set is built
 * per concentrated-connection group, each wrapping its own candidates. A candidate is marked
 * preferred when it matches the selection, and each problem object writes a status message when
 * its connection is missing or invalid.
 */
using System.Collections.Generic;
using System.Linq;
using Lormenix.Design.PlyToPlyDesign;
using AlveRen;
using QualaRio.Connections;
using QualaRio.Connections.Interface;
using QualaRio.Models;
using QualaRio.Connections.Utils;
using System;
using Lormenix.Design;
using BCUnits;
using System.Runtime.InteropServices;
using QualaRio.Interfaces;

namespace RallaVia
{
    internal class BDEPlyToPlyFacade
    {
        /// <summary>
        /// Builds the complete solution tree for the first member payload of the first folder in
        /// the report header; other folders or payloads are not read here. The order matters: the
        /// helper must exist before the algorithm, and the possibilities must be calculated before
        /// KeepOrSelect can choose from them.
        /// </summary>
        internal static IPlyToPlySolution CreatePlyToPlySolutions(ReportDescriptionHeader rdh, Solution solution)
        {
            MemberModel thisMember = new MemberModel(rdh.payloadHeader.analysisProblem.folderColl[0].memberPayloadColl[0]);
            ConnectionHelperBase connectionHelper = ConnectionHelper.GetHelper(rdh, thisMember, solution);
            ConnectionAlgorithm GBSAlgorithm = new ConnectionAlgorithm(connectionHelper);
            ConnectionPossibilities possibilities = GBSAlgorithm.Calculate();

            // The locale comparison is made once here for KeepOrSelect; the candidate classes
            // repeat the same comparison when they compute capacity.
            bool IsUS = (connectionHelper.locale == "US");
            ConnectionMemberResults Results = new ConnectionMemberResults();
            // KeepOrSelect receives an empty results object and its return value replaces it;
            // these returned results later decide each candidate's PreferredSolution flag and the
            // spanning problem's status.
            Results = ConnectionMemberUtil.KeepOrSelect(Results, possibilities, IsUS, connectionHelper.fastenerVendor, connectionHelper.fastenerPref, connectionHelper.memberLength);

            BDEPlyToPlyParameters parameters = new BDEPlyToPlyParameters();
            parameters.helper = connectionHelper;
            parameters.possibilities = possibilities;
            parameters.results = Results;

            return new BDEPlyToPlySolutions(parameters);
        }
    }

    /// <summary>
    /// Plain bundle passed to every constructor below, so all solution objects read the same
    /// helper, possibilities and selected results.
    /// </summary>
    internal class BDEPlyToPlyParameters
    {
        internal ConnectionHelperBase helper;
        internal ConnectionPossibilities possibilities;
        internal ConnectionMemberResults results;
    }

    [Serializable]
    class BDEPlyToPlySolutions : IPlyToPlySolution
    {
        List<BDEConcentratedProblemSolutionSet> localized;

        /// <summary>
        /// Builds everything eagerly: first one spanning set for the full-length connections, then
        /// one localized set per concentrated-connection group, in the order
        /// GetConcentratedConnections yields them.
        /// </summary>
        internal BDEPlyToPlySolutions(BDEPlyToPlyParameters param)
        {
            FullLengthData = new BDESpanningProblemSolutionSet(param);
            localized = new List<BDEConcentratedProblemSolutionSet>();
            foreach (ConcentratedConnectionsPossibilities local in param.possibilities.GetConcentratedConnections())
            {
                localized.Add(new BDEConcentratedProblemSolutionSet(local, param));
            }
        }

        public IProblemSolutionSet<IProblemInfo, ISolution<ISpanningPatternInfo>> FullLengthData { get; private set;}

        public IEnumerable<IProblemSolutionSet<ILocalizedProblemInfo, ISolution<ILocalizedPatternInfo>>> LocalizedData
        {
            get { return localized; }
        }
        /// <summary>
        /// Both properties return null rather than an empty sequence, so consumers must check for
        /// null before enumerating them.
        /// </summary>
        public IEnumerable<IConcentratedSideLoadInfo> ConcentratedSideLoads { get { return null; } }
        public IEnumerable<ISolution> GeneralSolutions { get { return null; } }

    }
    [Serializable]
    class BDEConcentratedProblemSolutionSet : IProblemSolutionSet<ILocalizedProblemInfo, ISolution<ILocalizedPatternInfo>>
    {
        List<BDEConcentratedConnection> candidates;

        /// <summary>
        /// The problem info describes the group's loads and status, and the candidate list holds
        /// one wrapper per connection the group offers, in the order GetConnections yields them.
        /// </summary>
        internal BDEConcentratedProblemSolutionSet( ConcentratedConnectionsPossibilities possibilities, BDEPlyToPlyParameters param)
        {
            ProblemInfo = new BDELocatedProblem(possibilities, param);
            candidates = new List<BDEConcentratedConnection>();
            foreach (IConcentratedConnection conn in possibilities.GetConnections())
            {
                candidates.Add(new BDEConcentratedConnection(conn, possibilities,param));
            }

        }
        public ILocalizedProblemInfo ProblemInfo { get; private set; }
        public IEnumerable<ISolution<ILocalizedPatternInfo>> CandidateSolutions 
        { 
            get { return candidates; }
        }
    }

    [Serializable]
    internal class BDEConcentratedConnection : BDEBaseConnection, ISolution<ILocalizedPatternInfo>
    {
        internal BDEConcentratedConnection(IConcentratedConnection conn, ConcentratedConnectionsPossibilities possibilities, BDEPlyToPlyParameters param)
        {
            // Capacity is computed with the flag from comparing the helper's locale to "US", and
            // the result is narrowed to float.
            Capacity = (float)conn.CalculateCapacity(param.helper.locale == "US");
            FastenerInfo = new BDEFastenerInfo(conn.FastenerID(), conn.FastenerDescription());
            PatternInfo = new BDELocalizedPatternInfo(conn);
            // Preferred only when some selected concentrated connection uses the same pattern ID
            // as this candidate and also carries a load whose tag equals this group's load tag. A
            // matching pattern alone is not enough, so the same pattern offered in another group
            // stays unpreferred unless that group's load is in the selection.
            PreferredSolution = param.results.GetConcentratedConnections().Any(
                x => ((x.GetConnectionPattern().ID() == conn.ID()) 
                    && x.GetLoadsInConnection().Any(y => y.GetTag() == possibilities.GetLoadTag()))
            );
        }
        public ILocalizedPatternInfo PatternInfo { get; internal set; }
    }

    [Serializable]
    class BDESpanningProblemSolutionSet : IProblemSolutionSet<IProblemInfo,ISolution<ISpanningPatternInfo>>
    {
        List<ISolution<ISpanningPatternInfo>> candidates;

        /// <summary>
        /// Wraps every full-length connection offered by the possibilities; the problem info is
        /// built first and carries the status message when no full-length connection was selected.
        /// </summary>
        internal BDESpanningProblemSolutionSet (BDEPlyToPlyParameters param)
        {
            ProblemInfo = new BDESpanningProblem(param);
            candidates = new List<ISolution<ISpanningPatternInfo>>();
            foreach (IFullLengthConnection conn in param.possibilities.GetFullLengthConnections())
            {
                candidates.Add(new BDESpanningConnection(conn, param));
            }
        }

        public IProblemInfo ProblemInfo { get; private set; }
        public IEnumerable<ISolution<ISpanningPatternInfo>> CandidateSolutions 
        { 
            get { return candidates; } 
        }

    }

    [Serializable]
    internal class BDESpanningConnection : BDEBaseConnection, ISolution<ISpanningPatternInfo>
    {
        internal BDESpanningConnection(IFullLengthConnection conn, BDEPlyToPlyParameters param)
        {
            Capacity = (float)conn.CalculateCapacity(param.helper.locale == "US");
            FastenerInfo = new BDEFastenerInfo(conn.FastenerID(), conn.FastenerDescription());
            PatternInfo = new BDESpanningPatternInfo(conn, param); ;
            // The null check comes first because the results may hold no full-length connection;
            // in that case no spanning candidate is preferred.
            PreferredSolution = (param.results.GetFullLengthConnection() != null && param.results.GetFullLengthConnection().ID() == conn.ID());
        }
        public ISpanningPatternInfo PatternInfo { get; internal set; }
    }

    /// <summary>
    /// Shared state for both candidate kinds; the derived constructors fill these through the
    /// internal setters.
    /// </summary>
    [Serializable]
    internal class BDEBaseConnection
    {
        public float Capacity { get; internal set; }
        public IFastenerInfo FastenerInfo { get; internal set; }
        public bool PreferredSolution { get; internal set; }

        [Serializable]
        internal class BDEFastenerInfo : IFastenerInfo
        {
            internal BDEFastenerInfo(Guid id, string description)
            {
                ID = id;
                FastenerDescription = description;
                // Notes is null for every fastener built here, not an empty sequence.
                Notes = null;
            }
            public Guid ID { get; private set; }           
            public IEnumerable<string> Notes { get; private set; }
            public string FastenerDescription {get; private set; } 
        }

        [Serializable]
        internal class BDEBasePatternInfo
        {
            /// <summary>
            /// Filled by the derived constructors; Dimensions exposes this same list, so entries
            /// added to it show up there.
            /// </summary>
            internal List<IDimension> dimensionList = new List<IDimension>();
            public IEnumerable<IDimension> Dimensions { get { return dimensionList; } }
            public string Name { get; internal set; }
            public IEnumerable<string> Notes { get; internal set; }

            [Serializable]
            internal class BDEDimension : IDimension
            {
                internal BDEDimension(string label, double value)
                {
                    Label = label;
                    // Values arrive as double and are narrowed to float.
                    Value  = (float)value;
                }
                public string Label { get; private set; }

                public float Value { get; private set; }
            }

        }

        [Serializable]
        internal class BDESpanningPatternInfo : BDEBasePatternInfo, ISpanningPatternInfo
        {
            internal BDESpanningPatternInfo(IFullLengthConnection conn, BDEPlyToPlyParameters param)
            {
                AlveRen.ConnectionResults.LoadingTypeEnum loadingType = param.possibilities.GetLoadingType();
                // The loading type and the member's total depth come from the shared bundle, so
                // they are the same for every full-length candidate; only the connection differs.
                List<ConnectionNotesUtil.ConnectionDimension> dimensions = ConnectionNotesUtil.GetDimensions(conn, loadingType, param.helper.memberProduct.TotalDepth(false), false);
                Name = ConnectionImageUtil.GetFullLengthImageFile(conn);
                // The fastening note uses the full-length load value, so every spanning candidate
                // is described against the same demand.
                Notes = ConnectionNotesUtil.GetFasteningNote(conn, loadingType, param.possibilities.GetFullLengthLoad().value, false);
                Rows = conn.Rows();
                Staggered = conn.Staggered();
                OnCenterSpacing = (float)conn.OCS();
                dimensions.ForEach( x => { dimensionList.Add(new BDESpanningPatternInfo.BDEDimension(x.Variable, x.Value)); } );
            }
            public int Rows { get; internal set; }
            public bool Staggered { get; internal set; }
            public float OnCenterSpacing { get; internal set; }
        }

        [Serializable]
        internal class BDELocalizedPatternInfo : BDEBasePatternInfo, ILocalizedPatternInfo
        {
            internal BDELocalizedPatternInfo(IConcentratedConnection conn)
            {
                // Each tuple from GetDimensions is read with Item2 as the label and Item1 as the
                // value, the reverse of the BDEDimension parameter order.
                ConnectionNotesUtil.GetDimensions( conn, false ).ForEach( x => { dimensionList.Add( new BDEDimension( x.Item2, x.Item1 ) ); } );
                Name = ConnectionImageUtil.GetConcentratedImageFile(conn);
                Notes = ConnectionNotesUtil.GetFasteningNotes(conn);
                // FastenerQuantity is the connector count reported by this concentrated
                // connection.
                FastenerQuantity = conn.GetConnectors();
            }
            public int FastenerQuantity { get; internal set; }
        }
    }

    /// <summary>
    /// Common fields for both problem kinds; DesignStatus holds an empty string when no status
    /// message applies, and formatted text otherwise.
    /// </summary>
    [Serializable]
    internal class BDEBaseProblem
    {
        public float DemandLoad { get; protected set; }
        public float LoadDuration { get; protected set; }
        public string DesignStatus { get; protected set; }
    }

    [Serializable]
    class BDESpanningProblem : BDEBaseProblem, IProblemInfo
    {
        internal BDESpanningProblem(BDEPlyToPlyParameters param)
        {
            FactoredDOL dol = param.possibilities.GetFullLengthLoad();
            LoadDuration = (float)dol.DOL();
            DemandLoad = (float)dol.value;
            DesignStatus = "";
            // When the selection holds no full-length connection, the status message names the
            // loads listed for the full-length case.
            if (param.results.GetFullLengthConnection() == null)
            {
                string loads = param.possibilities.GetFullLengthLinearTags();
                // Keeps each load from the helper's collection whose tag text occurs anywhere in
                // the linear-tag string, wraps each as a load tag and joins their exports. The
                // fold starts from an empty string and prefixes every entry with ", ", so
                // TrimStart removes only that leading separator; two loads give text such as "(a,
                // Top), (b, Bottom)".
                string export = param.helper.loadcoll.Where(x => loads.Contains(x.Tag().ToString().ToString())).ToList().Select(x => new BDELocatedProblem.BDELoadTag(x)).ToList().Aggregate("", (total, next) => total + ", " + next.Export()).TrimStart(new char[] { ',', ' ' });

                string formatString = Resources.Web.DistributedSideLoadAndOrLinearizedConcentratedSideLoadsExceeds;
                string status = string.Format(formatString, export);
                // The consult message is appended after a single space to the formatted text.
                status += (" " + Resources.Web.PleaseConsultATechnicalRepresentative);
                DesignStatus = status;
            }
        }
    }

    [Serializable]
    internal class BDELocatedProblem : BDEBaseProblem, ILocalizedProblemInfo
    {
        /// <summary>
        /// Load tags for every load in this group, in the order GetLoads yields them; IncludedLoads
        /// exposes this list.
        /// </summary>
        internal List<ILoadTag> point = new List<ILoadTag>();
        internal BDELocatedProblem( ConcentratedConnectionsPossibilities concentrated, BDEPlyToPlyParameters param)
        {
            Location = (float)concentrated.GetLocation(10);
            // Defaults kept by every status other than valid: zero demand, a load duration of 1
            // and an infinite activation threshold, so a non-valid group never reports a finite
            // threshold.
            DemandLoad = 0;
            LoadDuration = 1;
            ActivationThreshold = float.PositiveInfinity;
            DesignStatus = "";
            string export = "";
            foreach( IConnectionLoad load in concentrated.GetLoads() )
            {
                BDELoadTag tag = new BDELoadTag(load);
                point.Add(tag);
                // Each tag adds a ", " prefix; the TrimStart below removes only the first one,
                // because each export begins with "(".
                export += ", " + tag.Export();
            }
            export = export.TrimStart(new char[] { ',', ' ' });
            // Each invalid status formats the joined load list into its own message; both notch
            // cases share one message and differ only by the side passed as the second argument.
            // Only the valid case replaces the defaults with the factored load and activation
            // threshold, and a status not listed leaves DesignStatus empty.
            switch (concentrated.GetStatus())
            {
                case ConcentratedConnectionsPossibilities.ConnectionStatus.load_too_large:
                    string format1 = Resources.Web.CONCENTRATEDSIDELOADSEXCEEDAVAILABLECONNECTIONCAPACITYPLEASECONSULTATECHNICALREPRESENTATIVEORPROFESSIONALOFRECORD;
                    DesignStatus = string.Format(format1, export);
                    break;
                case ConcentratedConnectionsPossibilities.ConnectionStatus.invalid_position_end:
                    string format2 = Resources.Web.CONCENTRATEDSIDELOADSARECLOSERTHAN18FROMENDOFMEMBER;
                    DesignStatus = string.Format(format2, export);
                    break;
                case ConcentratedConnectionsPossibilities.ConnectionStatus.invalid_position_notch_left:
                    string format3 = Resources.Web.CONCENTRATEDSIDELOADINTERFEREWITHANOTCHORBEVELCUTATBEARING;
                    DesignStatus = string.Format(format3, export, "Left");
                    break;
                case ConcentratedConnectionsPossibilities.ConnectionStatus.invalid_position_notch_right:
                    string format4 = Resources.Web.CONCENTRATEDSIDELOADINTERFEREWITHANOTCHORBEVELCUTATBEARING;
                    DesignStatus = string.Format(format4, export, "Right");
                    break;
                case ConcentratedConnectionsPossibilities.ConnectionStatus.valid:
                    FactoredDOL dolConc = concentrated.GetFactoredLoad();
                    LoadDuration = (float)dolConc.DOL();
                    DemandLoad = (float)dolConc.value;
                    ActivationThreshold = (float)concentrated.GetActivationThreshold();
                    break;
            }
        }
        
        [Serializable]
        internal class BDELoadTag : ILoadTag
        {
            internal BDELoadTag(IConnectionLoad load)
            {
                    Location = (float)load.Start();
                    // Only the bottom and top sides are mapped; any other side value leaves
                    // SideOfMember at the enum's default value.
                    switch (load.SideLoadSide())
                    {
                        case SideLoadTypeEnum.BOTTOM_SIDE:
                            SideOfMember = MemberFace.Bottom;
                            break;
                        case SideLoadTypeEnum.TOP_SIDE:
                            SideOfMember = MemberFace.Top;
                            break;
                    }
            }
            internal string Export()
            {
                // Produces "(location, side)", with the location rendered by BCUnitTool in the
                // feet-and-inches format chosen here and the side as its enum name.
                return "(" + BCUnitTool.GetString(Location, BCUnitTool.UnitsType.kImpFtWInchesFmt, 0, true, true, BCUnitTool.Tens.Zero) + ", " + SideOfMember.ToString() + ")";
            }
            public float Location { get; private set; }

            public MemberFace SideOfMember { get; private set; }
        }

        public float Location { get; private set; }

        public IEnumerable<ILoadTag> IncludedLoads
        {
            get { return point; }
        }

        public float ActivationThreshold { get; private set; }
    }
}
