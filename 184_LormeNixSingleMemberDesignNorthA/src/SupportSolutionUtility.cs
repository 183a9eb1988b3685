/*
 * Builds bearing solutions for a horizontal member. For each sorted support it takes the non-free
 * nodes and splits the support length among them by vertical reaction. The controlling positive
 * and negative reactions at each node then become SupportSolutions, through I-Joist tables or the
 * design standard. AddSupportsSolutions adds these to a builder with notes, while
 * GetMemberCapcityInformationFromSupportSolutions runs the same path without a builder.
 * DevelopSupportSolutionUtility creates instances and, when the standard considers concentrated
 * loads over supports, prepares the proximity utility the constructor uses to fill its worst-load
 * cache. MaximumNodeReactions must be set before solutions are built.
 */
using LormeNix.Analysis;
using Lormenix.Design;
using Lormenix.Design.Default;
using Lormenix.Design.Resources;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.NorthAmerica;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Geometry.Objects;
using LormeNix.Loading;
using LormeNix.LoadingDefinitions;
using LormeNix.ModeledTruss.Interface;
using LormeNix.SingleMemberAnalysisEngine.NorthAmerica;
using LormeNix.SingleMemberDesignEngine.Payload.NorthAmerica;
using LormeNix.Structure.SingleMemberAnalysis;
using LormeNix.Structure.SingleMemberDesign;
using LormeNix.Support;
using System;
using System.Collections.Generic;
using System.Linq;
using Strings = LormeNix.Infrastructure.Resources.Strings.Strings;
using LoadApplicationDirection = LormeNix.LoadingDefinitions.LoadApplicationDirection;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    /// <summary>
    /// Class to generate supports for design solutions.
    /// </summary>
    internal class SupportSolutionUtility
    {
        #region members
        /// <summary>
        /// The supports to use to generate a design solution.
        /// </summary>
        /// <remarks>As opposed to AnalysisSupports.</remarks>
        private IEnumerable<ISupportedConnection> _supportedWallConnections;

        /// <summary>
        /// The list of notes added to the solution.
        /// </summary>
        private List<Note> notes;

        /// <summary>
        /// Helper dictionary for bearing capacity due to accounting for concentrated loads
        /// </summary>
        private Dictionary<int, Tuple<String, float>> supportFailureInformation;

        /// <summary>
        /// Helper dictionary for notes about secondary bearings
        /// </summary>
        private Dictionary<int, String> secondaryBearingNotes;

        /// <summary>
        /// Utility for applying concentrated load proximity reduction to some supports
        /// </summary>
        private SupportProximityLoadAdditionUtility loadProximityUtility;

        /// <summary>
        /// A cached list of all concentrated point loads that are close to a support (assumes w.c. size)
        /// </summary>
        private readonly List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> worstConcentratedLoads;

        /// <summary>
        /// LDF values for product design cases
        /// </summary>
        private Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap;
        #endregion

        #region properties
        /// <summary>
        /// Gets a copy of worstConcentratedLoads so that any reference types are new objects
        /// </summary>
        /// <returns>A list of new concentrated loading results</returns>
        private List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> GetCopyWorstConcentratedLoads()
        {
            // Returns an empty list rather than null when no cache was built, so callers can
            // enumerate the result without a check.
            List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> copyWorstConcentratedLoads = new List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>>();

            if (worstConcentratedLoads != null)
            {
                foreach (LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad> result in worstConcentratedLoads)
                {
                    // Each entry is a new LoadingResult built from the cached entry's identifier
                    // and load object, so the returned list and its wrappers are separate from the
                    // cache.
                    LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad> copyLoad = new LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>(result.LoadIdentifier, result.LoadObject);
                    copyWorstConcentratedLoads.Add(copyLoad);
                }
            }
            
            return copyWorstConcentratedLoads;
        }

        /// <summary>
        /// Gets designated generated supports.
        /// </summary>
        internal IEnumerable<ISupportedConnection> SupportedWallConnections
        {
            get { return _supportedWallConnections; }
        }

        /// <summary>
        /// Gets the list of design notes generated
        /// </summary>
        internal IList<Note> Notes
        {
            // Created on first read, so code adding notes never meets a null list. The same list
            // is handed to CreateSupportSolution on the non-CSA path, which adds its notes
            // straight into it.
            get { return notes ?? (notes = new List<Note>()); }
        }

        /// <summary>
        /// Gets the utility object for applying load proximity reductions
        /// </summary>
        internal SupportProximityLoadAdditionUtility LoadProximityUtility
        {
            get { return loadProximityUtility; }
        }

        /// <summary>
        /// Gets the LDFs applied to for the product design
        /// </summary>
        internal Dictionary<LoadCombinationIdentifier, float> DefaultProductLdfMap
        {
            get { return defaultProductLdfMap; }
        }
        #endregion

        #region Private  

        private DesignStandard designStandard;
        private ILoadCombinationDefinitionsProvider provider;
        private ProductProperties productProperties;
        private readonly ControllingLoadCombinations identifiers;
        private readonly LoadingResult<LoadCombinationIdentifier, AnalysisSolution> deadCombination;
        /// <summary>
        /// Dead-load weight factor passed to every load duration factor lookup made while building
        /// solutions.
        /// </summary>
        private readonly float wfDead;
        private readonly LoadDurationFactors loadDurationFactors;
        private readonly LoadLineList maximumSideLoadDifferenceSections;
        /// <summary>
        /// Dead-load QPrimeR keyed by a support's midpoint x in feet. The key must equal the
        /// midpoint computed from Start and End exactly, otherwise the lookup falls back to zero.
        /// </summary>
        private readonly Dictionary<float, float> deadLoadQPrimeR;
        /// <summary>
        /// Horizontal member length. IsEndSupport compares support ends with it, and the end
        /// cantilever test measures back from it.
        /// </summary>
        private readonly float horizontalLength;
        /// <summary>
        /// Cosine of the member slope. ReactionsAtXLoc divides horizontal positions by it, and the
        /// concentrated-load search distance is product depth multiplied by it.
        /// </summary>
        private readonly float cosSlope;
        /// <summary>
        /// The design parameters' pass-thru supports. AddSupportsSolutions uses its own argument
        /// instead, so this field is mainly carried into copies.
        /// </summary>
        private IEnumerable<ISupport> passThroughSupports;

        /// <summary>
        /// Largest reaction per node, keyed by node location in feet. CreateSupportSolution calls
        /// ContainsKey on it, so it has to be assigned before solutions are built. Nodes missing
        /// from it get zero.
        /// </summary>
        private Dictionary<float, float> maximumNodeReactions;
        #endregion

        #region private properties

        private DesignStandard DesignStandard { get { return designStandard; } }
        private ILoadCombinationDefinitionsProvider Provider { get { return provider; } }
        private ProductProperties ProductProperties { get { return productProperties; } }
        /// <summary>
        /// These accessors let the copy constructor read the original's state.
        /// </summary>
        public ControllingLoadCombinations Identifiers { get { return identifiers; } }
        public LoadingResult<LoadCombinationIdentifier, AnalysisSolution> DeadCombination { get { return deadCombination; } }
        public float WfDead { get { return wfDead; } }
        public LoadDurationFactors LoadDurationFactors { get { return loadDurationFactors; } }
        public LoadLineList MaximumSideLoadDifferenceSections { get { return maximumSideLoadDifferenceSections; } }
        public Dictionary<float, float> DeadLoadQPrimeR { get { return deadLoadQPrimeR; } }
        private float HorizontalLength { get { return horizontalLength; } }
        private float CosSlope { get { return cosSlope; } }
        private IEnumerable<ISupport> PassThroughSupports { get { return passThroughSupports; } }
        public Dictionary<float, float> MaximumNodeReactions { get { return maximumNodeReactions; } set { maximumNodeReactions = value;} }
        #endregion

        #region ctor

        /// <summary>
        /// Builds an instance with no proximity utility by chaining to the full constructor with
        /// null in that slot.
        /// </summary>
        internal SupportSolutionUtility(HorizontalMemberDesignParameters parameters, ControllingLoadCombinations identifiers, 
            LoadingResult<LoadCombinationIdentifier, AnalysisSolution> deadCombination, float wfDead, 
            LoadDurationFactors loadDurationFactors, LoadLineList maximumSideLoadDifferenceSections, 
            Dictionary<float, float> deadLoadQPrimeR, Dictionary<LoadCombinationIdentifier, float> ldfMap)
            : this(parameters, identifiers, deadCombination, wfDead, loadDurationFactors, maximumSideLoadDifferenceSections,
                deadLoadQPrimeR, null, ldfMap)
        { }

        /// <summary>
        /// Comma-separated ordered support numbers, such as "1, 3", for which the CSA capacity path
        /// ran. AddSupportsSolutions empties it at the start of each run and passes it to the
        /// bearing capacity reduction note.
        /// </summary>
        private string capacityReducedSupports = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="identifiers"></param>
        /// <param name="deadCombination"></param>
        /// <param name="wfDead"></param>
        /// <param name="loadDurationFactors"></param>
        /// <param name="maximumSideLoadDifferenceSections"></param>
        /// <param name="deadLoadQPrimeR"></param>
        /// <param name="loadProximityUtility"></param>
        /// <param name="ldfMap"></param>
        internal SupportSolutionUtility(HorizontalMemberDesignParameters parameters, ControllingLoadCombinations identifiers,
            LoadingResult<LoadCombinationIdentifier, AnalysisSolution> deadCombination, float wfDead,
            LoadDurationFactors loadDurationFactors, LoadLineList maximumSideLoadDifferenceSections, Dictionary<float, float> deadLoadQPrimeR,
            SupportProximityLoadAdditionUtility loadProximityUtility, Dictionary<LoadCombinationIdentifier, float> ldfMap)
        {            
            // Only identifiers is checked. The parameters object is read straight away, so it has
            // to be non-null too.
            if (identifiers == null)
                throw new ArgumentNullException("identifiers");
            //WL 7043888 shared stuff:
            this.designStandard = parameters.DesignStandard;
            this.provider = parameters.Provider;
            this.productProperties = parameters.DefaultProperties;
            this.identifiers = identifiers;
            this.deadCombination = deadCombination;
            this.horizontalLength = parameters.HorizontalLength;
            this.cosSlope = parameters.CosSlope;
            this.passThroughSupports = parameters.PassThruSupports;

            this.loadProximityUtility = loadProximityUtility;
            this.defaultProductLdfMap = ldfMap;

            //end WL 7043888
            this.wfDead = wfDead;
            // Load duration factors are used for every LDF lookup in GetSupportSolutionsHelper,
            // both for the main and the alternative reaction.
            this.loadDurationFactors = loadDurationFactors;
            this.maximumSideLoadDifferenceSections = maximumSideLoadDifferenceSections;
            this.deadLoadQPrimeR = deadLoadQPrimeR;

            // The readonly cache is still null here, so the test depends only on whether the
            // standard considers concentrated loads over supports. The cache search distance uses
            // the product depth.
            if (WorstConcentratedLoadsNeedCaching(designStandard))
                worstConcentratedLoads = PopulateWorstConcentratedLoadCache((float)this.productProperties.Depth, this.Provider);
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="originalSupportSolutionUtility"></param>
        /// <param name="productProperties"></param>
        internal SupportSolutionUtility(SupportSolutionUtility originalSupportSolutionUtility, ProductProperties productProperties)
        {            
            //wl 7043888 share stuff in design parameter object
            this.designStandard = originalSupportSolutionUtility.DesignStandard;
            // The copy takes the original's references as they are, so dictionaries, controlling
            // combinations and the proximity utility are the same instances in both objects. Only
            // productProperties differs.
            this.provider = originalSupportSolutionUtility.Provider;
            this.productProperties = productProperties;
            this.identifiers = originalSupportSolutionUtility.Identifiers;
            this.deadCombination = originalSupportSolutionUtility.DeadCombination;
            this.horizontalLength = originalSupportSolutionUtility.HorizontalLength;
            this.cosSlope = originalSupportSolutionUtility.CosSlope;
            this.passThroughSupports = originalSupportSolutionUtility.PassThroughSupports;

            this.loadProximityUtility = originalSupportSolutionUtility.LoadProximityUtility;
            this.defaultProductLdfMap = originalSupportSolutionUtility.DefaultProductLdfMap;
            //end wl 7043888

            this.wfDead = originalSupportSolutionUtility.WfDead;
            this.loadDurationFactors = originalSupportSolutionUtility.LoadDurationFactors;
            this.maximumSideLoadDifferenceSections = originalSupportSolutionUtility.MaximumSideLoadDifferenceSections;
            this.deadLoadQPrimeR = originalSupportSolutionUtility.DeadLoadQPrimeR;
            // MaximumNodeReactions is carried across, so the copy can build solutions without it
            // being assigned again.
            this.maximumNodeReactions = originalSupportSolutionUtility.MaximumNodeReactions;

            // The worst-load cache is rebuilt because its search distance depends on the new
            // product's depth. Notes and failure data are not carried over.
            if (WorstConcentratedLoadsNeedCaching(designStandard))
                worstConcentratedLoads = PopulateWorstConcentratedLoadCache((float)this.productProperties.Depth, this.Provider);

        }

        /// <summary>
        /// Method that adds a full set of support solutions to a payload
        /// </summary>
        /// <param name="payload">The payload</param>
        /// <param name="builder">The builder instance to create a solution with</param>
        /// <param name="sortedSupports">A sorted list of supports</param>
        /// <param name="sortedSupportedConnections">A sorted list of supported connections</param>
        /// <param name="passThroughSupports">A list of supports without the AnalysedSupport flag</param>
        /// <param name="maxReactions">The maximum reactions</param>
        /// <param name="weightRatio">The weight ratio</param>
        /// <param name="spacingRatio">The spacing ratio</param>
        /// <param name="frags">A list of reaction fragments</param>
        /// <param name="startCantileverReinforcement">The start cantilever reinforcement.</param>
        /// <param name="endCantileverReinforcement">The end cantilever reinforcement.</param>
        /// <param name="memberCapacityInformation">Optional stitched members for compression and QPrimeR</param>
        internal void AddSupportsSolutions(IHorizontalMemberPayload payload, HorizontalSpanningSolutionBuilder builder, 
            IEnumerable<ISupport> sortedSupports, IEnumerable<ISupportedConnection> sortedSupportedConnections,
            IEnumerable<ISupport> passThroughSupports, IList<ReactionForce> maxReactions, float weightRatio, float spacingRatio,
            List<IReactionFragment> frags, CantileverReinforcement startCantileverReinforcement, CantileverReinforcement endCantileverReinforcement, IList<MemberCapacityInformation> memberCapacityInformation,
            LoadCombinationAssembler<AnalysisSolution> assembler, float memberDepth, float minimumEndSupportLength, float minimumIntermediateSupportLength)
        {
            // One-based support number used in notes and failure records. It rises once per
            // support, in sorted order.
            int supportCounter = 1;

            // First() throws on an empty sequence, so at least one support is required. Only the
            // first support's DesignOnSupporting flag decides whether the
            // not-designing-supporting-members note is added.
            ISupport firstSupport = sortedSupports.First();
            if (firstSupport != null && !firstSupport.DesignOnSupporting)
            {
                Note note = SupportSolutionNotes.NotDesingingSupportingMembers();
                Notes.Add(note);
            }

            // Added once per distinct text, because Notes is never cleared and may already hold it
            // from an earlier call on the same instance.
            if (DesignStandard is CsaDesignStandard && payload.IsModelledBeam)
            {
                string noteString = Strings.Text(MemberDesignStrings.ModeledBeamBearingLengthCSA);
                Note note = Note.NewInstance(noteString, true, true, DesignNoteMessageType.Warning);
                if (!Notes.Any(n => n.Text == noteString))
                    Notes.Add(note);
            }

            if (payload.Bracing.CustomMemberBracingUsed)
            {
                string note = Strings.Text(MemberDesignStrings.BracingFactorApplied);
                Notes.Add(Note.NewInstance(note, true, true, DesignNoteMessageType.Warning));
            }

            // Payloads that do not implement ISupportedWallConnections leave the previous value in
            // place; on a new instance that is null.
            if (payload is ISupportedWallConnections)
                _supportedWallConnections = ((ISupportedWallConnections)payload).SupportedWallConnections;

            // make sure the count is cleared
            capacityReducedSupports = string.Empty;
            // Reset so that failure data and secondary-bearing notes from an earlier run do not
            // reach this run's capacity reduction note.
            supportFailureInformation = new Dictionary<int, Tuple<String, float>>();
            secondaryBearingNotes = new Dictionary<int, string>();

            bool hasHangerFireWallSituation = false;
            bool joistQPrimeRApplied = false;
            bool trussQPrimeRApplied = false;

            // The flags are the negation of the payload's consider-secondary-bearing settings. One
            // object is shared by all supports in this run, and its
            // skipped-but-not-under-threshold flags are read after each solution.
            QPrimeConsiderations qPrimeConsiderations = new QPrimeConsiderations(!payload.ConsiderBeamSecondaryBearingCheckJoist, !payload.ConsiderBeamSecondaryBearingCheckTruss);

            // One copy serves the whole run and is passed into every CreateSupportSolution call on
            // the CSA path. The non-CSA path passes null instead.
            List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> localWorstConcentratedLoads = GetCopyWorstConcentratedLoads();

            int counter = 0;
            // With counter, this picks out the first and last supports as end supports. A lone
            // support is both first and last.
            int nbSupports = sortedSupports.Count();
            List<int> unexpectedMinBearingLengthSupports = new List<int>();
            List<int> hangingExceptionFoundBearingLengthSupports = new List<int>();
            // Supports are taken in the given order, which drives both the support numbers and
            // which supports count as ends.
            foreach (ISupport support in sortedSupports)
            {
                counter++;

                // Bearing Length Section : Determine if support is end support or not
                // The 1st (counter == 1) and last one (counter == supports.count) are end supports
                bool isSupportAtEnd = ((counter == 1) || (counter == nbSupports)) ? true : false;

                //add support solutions fpr the nodes of the support determined by support solution utility
                float thisBearingLengthRequired = float.MinValue;
                bool thisAdjustedLengthNote = false;

                // Midpoint in feet; for example, a support from 10.0 to 10.5 ft gives 10.25. It
                // keys the dead QPrimeR lookup and the distance test for supported connections.
                float xLocation = (support.Start(LengthMeasurementUnit.Feet) + support.End(LengthMeasurementUnit.Feet)) / 2;
                float deadLoadQPrimeR;

                if (!DeadLoadQPrimeR.TryGetValue(xLocation, out deadLoadQPrimeR))
                    deadLoadQPrimeR = 0;

                if (this.DesignStandard is CsaDesignStandard)
                {
                    List<ISupportedConnection> nonDirectlyLoadedSupports = new List<ISupportedConnection>();
                    foreach (ISupportedConnection supportedConnection in sortedSupportedConnections)
                    {
                        // A connection counts when its center lies within the product depth of the
                        // midpoint and either it is not limited to direct loads or a concentrated
                        // load from it sits over it. The inner if has no braces, so Add belongs to
                        // it alone.
                        if (Math.Abs(supportedConnection.Center(LengthMeasurementUnit.Feet) - xLocation) <= this.productProperties.Depth)
                            if (!supportedConnection.DirectLoadsOnly || FindConcentratedLoadAtLocation(supportedConnection, localWorstConcentratedLoads).Any())
                                nonDirectlyLoadedSupports.Add(supportedConnection);
                    }

                    // Solutions and notes are grouped by key: a connection's SupportedId, or a
                    // fresh GUID for the independent pass. Only one group per support is kept in
                    // the end.
                    Dictionary<string, List<SupportSolution>> supportSolutions = new Dictionary<string, List<SupportSolution>>();
                    Dictionary<string, List<Note>> notesPerSupport = new Dictionary<string, List<Note>>();
                    // Reassigned inside each CreateSupportSolution call, so it always refers to
                    // the list the running iterator writes into.
                    List<Note> supportNotes = new List<Note>();
                    if (nonDirectlyLoadedSupports.Any())
                    {
                        //CSTD WL7129707.  While we know we should look for support solutions at the support location and
                        //not at all the bearing nodes, apparently it is preferred to have support solutions for all the supports.
                        //therefore we are not going to be following the scheme from non-csa, where we see if there is direct loading and
                        //skip all but nodes directly under loads.

                        foreach (ISupportedConnection nonDirectlyLoadedSupport in nonDirectlyLoadedSupports)
                        {
                            // Several connections can share a SupportedId, and they then fill one
                            // list.
                            if (!supportSolutions.ContainsKey(nonDirectlyLoadedSupport.SupportedId))
                                supportSolutions.Add(nonDirectlyLoadedSupport.SupportedId, new List<SupportSolution>());

                            if (!notesPerSupport.ContainsKey(nonDirectlyLoadedSupport.SupportedId))
                                notesPerSupport.Add(nonDirectlyLoadedSupport.SupportedId, new List<Note>());

                            IEnumerable<INode> nodes = GetNodesRequiringSupportSolution(support, passThroughSupports);
                            // Because CreateSupportSolution is an iterator, notes it adds for a
                            // solution are already in supportNotes when the loop body sees that
                            // solution. The list also keeps earlier solutions' notes from the same
                            // call, hence the duplicate-text filter.
                            foreach (SupportSolution supportSolution in CreateSupportSolution(nodes.ToList(), support, nonDirectlyLoadedSupport,
                                maxReactions, weightRatio, localWorstConcentratedLoads, spacingRatio, wfDead, deadLoadQPrimeR,
                                this.LoadDurationFactors, frags, supportCounter, startCantileverReinforcement, endCantileverReinforcement,
                                supportNotes = new List<Note>(), qPrimeConsiderations, builder, assembler, memberDepth, minimumEndSupportLength, minimumIntermediateSupportLength, isSupportAtEnd))
                            {
                                // Solutions flagged QRControls are left out of the connection's
                                // group, but their QPrimeR flags still count towards the closing
                                // notes.
                                if (!supportSolution.QRControls)
                                {
                                    supportSolutions[nonDirectlyLoadedSupport.SupportedId].Add(supportSolution);
                                    foreach (Note note in supportNotes)
                                    {
                                        if (!notesPerSupport[nonDirectlyLoadedSupport.SupportedId].Any(n => note.Text.Equals(n.Text)))
                                            notesPerSupport[nonDirectlyLoadedSupport.SupportedId].Add(note);
                                    }
                                }

                                // Sticky OR: once any solution sets a flag, the matching note is
                                // added after all supports are done.
                                joistQPrimeRApplied |= qPrimeConsiderations.JoistQPrimeRSkippedButNotUnderThreshold;
                                trussQPrimeRApplied |= qPrimeConsiderations.TrussQPrimeRSkippedButNotUnderThreshold;
                            }
                        }
                    }

                    //Compute independently for support independent of passing a supported connection.
                    {
                        // A fresh GUID key keeps the independent group apart from the connection
                        // groups.
                        Guid guid = Guid.NewGuid();
                        string supportId = guid.ToString();
                        supportSolutions.Add(supportId, new List<SupportSolution>());
                        notesPerSupport.Add(supportId, new List<Note>());

                        IEnumerable<INode> nodes = GetNodesRequiringSupportSolution(support, passThroughSupports);
                        // This pass runs for every CSA support, with or without nearby
                        // connections, so there is always a candidate group. Unlike the connection
                        // groups, it keeps QRControls solutions.
                        foreach (SupportSolution supportSolution in CreateSupportSolution(nodes.ToList(), support, null,
                            maxReactions, weightRatio, localWorstConcentratedLoads, spacingRatio, wfDead, deadLoadQPrimeR,
                            this.LoadDurationFactors, frags, supportCounter, startCantileverReinforcement, endCantileverReinforcement,
                            supportNotes = new List<Note>(), qPrimeConsiderations, builder, assembler, memberDepth, minimumEndSupportLength, minimumIntermediateSupportLength, isSupportAtEnd))
                        {
                            supportSolutions[supportId].Add(supportSolution);
                            foreach (Note note in supportNotes)
                            {
                                if (!notesPerSupport[supportId].Any(n => note.Text.Equals(n.Text)))
                                    notesPerSupport[supportId].Add(note);
                            }

                            joistQPrimeRApplied |= qPrimeConsiderations.JoistQPrimeRSkippedButNotUnderThreshold;
                            trussQPrimeRApplied |= qPrimeConsiderations.TrussQPrimeRSkippedButNotUnderThreshold;
                        }

                        // The group holding the solution with the highest QPrimeRRatio wins, and
                        // the adjusted-length flag comes from that solution. For example, a
                        // connection group peaking at 0.9 beats an independent group at 0.7. On a
                        // tie the first group enumerated keeps the lead.
                        string useSupportId = string.Empty;
                        float maxQPrimeRRatio = float.MinValue;
                        foreach (string key in supportSolutions.Keys)
                        {
                            foreach (SupportSolution supportSol in supportSolutions[key])
                            {
                                // Required bearing length is tracked over all groups, whichever
                                // group is chosen.
                                float bearingLengthRequired = supportSol.BearingLengthRequired(LengthMeasurementUnit.Feet);
                                if (bearingLengthRequired > thisBearingLengthRequired)
                                {
                                    thisBearingLengthRequired = bearingLengthRequired;
                                }

                                if (supportSol.QPrimeRRatio > maxQPrimeRRatio)
                                {
                                    useSupportId = key;
                                    maxQPrimeRRatio = supportSol.QPrimeRRatio;
                                    thisAdjustedLengthNote = supportSol.ShowAdjustedLengthNote;
                                }
                            }
                        }

                        // Empty only when no group produced a solution, since any ratio found
                        // exceeds float.MinValue. In that case the support adds nothing to the
                        // builder.
                        if (!string.IsNullOrWhiteSpace(useSupportId))
                        {
                            foreach (Note note in notesPerSupport[useSupportId])
                            {
                                Notes.Add(note);
                            }

                            // Each kept solution goes to the builder and gets a capacity record:
                            // location in feet, positive control reaction in pounds and its load
                            // duration factor.
                            foreach (SupportSolution supportSolution in supportSolutions[useSupportId])
                            {
                                builder.AddSupportSolution(supportSolution);
                                memberCapacityInformation.Add(new MemberCapacityInformation(supportSolution.Location(LengthMeasurementUnit.Feet),
                                    supportSolution.ControlReactionPos(ForceMeasurementUnit.Pounds), supportSolution.DesignReactionPosLoadDurationFactor,
                                    LengthMeasurementUnit.Feet, ForceMeasurementUnit.Pounds));
                            }

                        }
                    }
                }
                else
                {
                    // Outside CSA no concentrated loads are passed and notes go straight into
                    // Notes. There is no group selection, and every yielded solution is kept.
                    IEnumerable<INode> nodes = GetNodesRequiringSupportSolution(support, passThroughSupports);
                    foreach (SupportSolution supportSolution in CreateSupportSolution(nodes.ToList(), support, null,
                        maxReactions, weightRatio, null, spacingRatio, wfDead, deadLoadQPrimeR,
                        this.LoadDurationFactors, frags, supportCounter, startCantileverReinforcement, endCantileverReinforcement,
                        Notes, qPrimeConsiderations, builder, assembler, memberDepth, minimumEndSupportLength, minimumIntermediateSupportLength, isSupportAtEnd))
                    {
                        float currentBrgLengthRequired = supportSolution.BearingLengthRequired(LengthMeasurementUnit.Feet);
                        if (currentBrgLengthRequired > thisBearingLengthRequired)
                        {
                            thisBearingLengthRequired = currentBrgLengthRequired;
                        }
                        // Solutions are added to the builder in the order the iterator yields
                        // them.
                        builder.AddSupportSolution(supportSolution);

                        memberCapacityInformation.Add(new MemberCapacityInformation(supportSolution.Location(LengthMeasurementUnit.Feet),
                            supportSolution.ControlReactionPos(ForceMeasurementUnit.Pounds), supportSolution.DesignReactionPosLoadDurationFactor,
                            LengthMeasurementUnit.Feet, ForceMeasurementUnit.Pounds));
                    }
                }

                // Once any support's connector reports a fire wall hanger situation the flag stays
                // set. Supports without a connector are skipped.
                if (!hasHangerFireWallSituation && support.Connector != null)
                    hasHangerFireWallSituation = support.Connector.FireWallHangerSituation;

                // The flag is set only on the CSA path, from the chosen solution. The note text is
                // added once.
                if (thisAdjustedLengthNote)
                {
                    string noteString = Strings.Text(MemberDesignStrings.SupportBearingLengthMoveToEndOrHigherCapacityConnector);
                    Note note = Note.NewInstance(noteString, true, true, DesignNoteMessageType.Warning);
                    if (!Notes.Any( n => n.Text == noteString))
                        Notes.Add(note);
                }

                // Any condition other than Expected lists the support number.
                // UnexpectedLengthWithHangingPly also lists it for the hanging-ply note.
                BearingLengthCondition condition = support.BearingCondition;
                if (condition != BearingLengthCondition.Expected)
                {
                    unexpectedMinBearingLengthSupports.Add(supportCounter);

                    if (condition == BearingLengthCondition.UnexpectedLengthWithHangingPly)
                        hangingExceptionFoundBearingLengthSupports.Add(supportCounter);
                }

                supportCounter++;
            }
            //WL7170554 add a note if we reach critical and don't have a message about QPrimeR
            if (capacityReducedSupports != string.Empty && supportFailureInformation.Any())
            {
                // Both inputs are filled only by the CSA branch of GetSupportSolutionsHelper for
                // non-I-Joist products. Failure entries need a reported note location, so this
                // note appears only then.
                List<string> supportIdListForQPrimeR;
                // Besides the note, the helper returns the support ids whose QPrimeR entries go to
                // the builder's trace.
                Note supportNote = SupportSolutionNotes.BearingCapacityReduction(capacityReducedSupports, supportFailureInformation, this.secondaryBearingNotes, out supportIdListForQPrimeR);
                if (supportIdListForQPrimeR.Any())
                    builder.AddQPrimeRNote_Trace(supportIdListForQPrimeR);
                if (supportNote != null)
                    Notes.Add(supportNote);
            }
            if (hasHangerFireWallSituation)
                Notes.Add(SupportSolutionNotes.FireWallHangerUsed());

            // Deduplicated by text, as these notes may already be present from an earlier call.
            if (joistQPrimeRApplied)
            {
                string noteString = Strings.Text(MemberDesignStrings.SupportQPrimeRConsideredJoist);
                if (!Notes.Any(n => n.Text == noteString))
                    Notes.Add(Note.NewInstance(noteString, true, true, DesignNoteMessageType.Warning));
            }
            if (trussQPrimeRApplied)
            {
                string noteString = Strings.Text(MemberDesignStrings.SupportQPrimeRConsideredTruss);
                if (!Notes.Any(n => n.Text == noteString))
                    Notes.Add(Note.NewInstance(noteString, true, true, DesignNoteMessageType.Warning));
            }
            // The hanging-ply note only goes in alongside the general unexpected-length note,
            // listing the subset of supports with that condition.
            if (unexpectedMinBearingLengthSupports.Any())
            {
                Notes.Add(SupportSolutionNotes.BearingLengthUnexpected(unexpectedMinBearingLengthSupports));
                if (hangingExceptionFoundBearingLengthSupports.Any())
                {
                    Notes.Add(SupportSolutionNotes.BearingHasHangingPly(hangingExceptionFoundBearingLengthSupports));
                }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Finds the concentrated loads whose center is in between the start and end of the nodeSolution
        /// </summary>
        /// <param name="supportedConnection">The current analyzed node</param>
        /// <param name="concentratedLoads">The list of concentrated loads and their load combination identifiers</param>
        /// <returns>An enumerable depicting the concentrated loads if any that are in the right location to impact this node</returns>
        internal static IEnumerable<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> FindConcentratedLoadAtLocation(ISupportedConnection supportedConnection, IList<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> concentratedLoads)
        {
            // An iterator: nothing runs until enumerated, and a caller using Any() stops at the
            // first match. A null connection or a blank SupportedId yields nothing.
            string supportedId = string.Empty;
            float start = 0f;
            float end = 0f;

            if (supportedConnection != null)
            {
                supportedId = supportedConnection.SupportedId;
                start = (float)supportedConnection.Start(LengthMeasurementUnit.Feet);
                end = (float)supportedConnection.End(LengthMeasurementUnit.Feet);
                foreach (var loadingResult in concentratedLoads)
                {
                    var concentratedLoad = loadingResult.LoadObject;

                    // A load matches when its SourceId contains the connection's id and its
                    // location lies inside the connection span widened by the distance tolerance
                    // at both ends. For example, a 4.0 to 4.5 ft span accepts loads from 4.0 minus
                    // tolerance up to 4.5 plus tolerance.
                    if (!string.IsNullOrWhiteSpace(supportedId) && concentratedLoad.SourceId.Contains(supportedId)
                        && start <= concentratedLoad.Location + FragmentUtility.ToleranceDistance_Feet
                        && concentratedLoad.Location <= end + FragmentUtility.ToleranceDistance_Feet)
                    {
                        yield return loadingResult;
                    }
                }
            }
        }

        /// <summary>
        /// Helper to create SupportSolutionUtility instances.
        /// Note that the payload argument may be null. In such cases, use
        /// the other constructors to create instances.
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="identifiers"></param>
        /// <param name="deadCombination"></param>
        /// <param name="wfDead"></param>
        /// <param name="loadDurationFactors"></param>
        /// <param name="maximumSideLoadDifferenceSections"></param>
        /// <param name="deadLoadQPrimeR"></param>
        /// <param name="payload"></param>
        /// <param name="ldfMap"></param>
        /// <returns></returns>
        internal static SupportSolutionUtility DevelopSupportSolutionUtility(HorizontalMemberDesignParameters parameters,
            ControllingLoadCombinations identifiers, LoadingResult<LoadCombinationIdentifier, AnalysisSolution> deadCombination,
             float wfDead, LoadDurationFactors loadDurationFactors, LoadLineList maximumSideLoadDifferenceSections, 
             Dictionary<float, float> deadLoadQPrimeR, IHorizontalMemberPayload payload,
            Dictionary<LoadCombinationIdentifier, float> ldfMap)
        {
            //wl 6362706 have to pass the analysis object here and calculate the nodes we are interested
            //in and only keep track of the ones that have bearing as this will  hve the most impact on solution performance.
            if (parameters.DesignStandard.ConsiderConcentratedLoadsOverSupports)
            {
                // The search distance is product depth times slope cosine, the same scaling the
                // worst-load cache uses.
                float productDepth = (float)parameters.DefaultProperties.Depth;

                MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> concentratedMap;
                List<float> concentratedLocations;

                // Nodes are chosen with the same rule as solution building, so pass-thru supports
                // contribute only their first and last nodes.
                IList<INode> nodesForSupports = GetNodesForSupports(parameters.SortedSupports, parameters.PassThruSupports);
                // On this branch the payload is cast to IMemberPayload and its Loads are read, so
                // it has to be a non-null IMemberPayload. A null payload only suits the other
                // branch.
                GetConcentratedLoadingOverSupports(((IMemberPayload)payload).Loads, parameters.CosSlope, nodesForSupports,
                    (productDepth * (float)parameters.CosSlope), out concentratedMap, out concentratedLocations);

                // The proximity utility receives the merged locations in ascending order.
                concentratedLocations.Sort();
                SupportProximityLoadAdditionUtility proximityUtility = new SupportProximityLoadAdditionUtility(concentratedMap,
                    concentratedLocations, nodesForSupports);

                return new SupportSolutionUtility(parameters, identifiers, deadCombination, wfDead, loadDurationFactors,
                    maximumSideLoadDifferenceSections, deadLoadQPrimeR, proximityUtility, ldfMap);
            }

            // Standards that ignore concentrated loads over supports get no proximity utility, and
            // the constructor then builds no cache.
            return new SupportSolutionUtility(parameters, identifiers, deadCombination, wfDead, loadDurationFactors,
                maximumSideLoadDifferenceSections, deadLoadQPrimeR, ldfMap);
        }

        /// <summary>
        /// Returns true if our stiffness method will need to refresh the caches
        /// </summary>
        /// <returns></returns>
        private bool WorstConcentratedLoadsNeedCaching(DesignStandard designStandard)
        {
            // Also false once a cache exists.
            return designStandard.ConsiderConcentratedLoadsOverSupports && worstConcentratedLoads == null;
        }

        /// <summary>
        /// Sets up a worst loads cache at product depth spacings.
        /// </summary>
        /// <param name="productDepth"></param>
        /// <param name="provider"></param>
        private List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> PopulateWorstConcentratedLoadCache(float productDepth,
            ILoadCombinationDefinitionsProvider provider)
        {
            // Delegates to the proximity utility with the product LDF map and a distance of depth
            // times slope cosine. The utility has to be non-null here, which
            // DevelopSupportSolutionUtility provides on the branch where caching applies.
            return LoadProximityUtility.PopulateWorstConcentratedLoadCache(this.DefaultProductLdfMap, designStandard,
                productDepth * this.cosSlope, provider, this.cosSlope);
        }
        #endregion

        #region static helpers

        /// <summary>
        /// Adds the unfactored reaction forces for all supports in the solution.
        /// </summary>
        /// <param name="designParameters">The design parameters.</param>
        /// <param name="solutionBuilder">The solution builder.</param>
        /// <param name="isIJoist">Indicates whether the product is an I-Joist.</param>
        internal static void AddSupportsUnfactoredReactions(SpanningDesignParameters designParameters, SolutionBuilder solutionBuilder, bool isIJoist)
        {
            // Uses only the design parameters' analysis fragments, so no instance state is
            // involved. Each support's end flag follows the same first-or-last rule as
            // AddSupportsSolutions.
            var supports = designParameters.SortedSupports;
            var passThruSupports = designParameters.PassThruSupports;
            int counter = 0;
            int nbSupports = supports.Count();
            foreach (var support in supports)
            {
                counter++;
                bool isSupportAtEnd = ((counter == 1) || (counter == nbSupports)) ? true : false;
                GatherSupportReactions(GetNodesRequiringSupportSolution(support, passThruSupports), support, designParameters, solutionBuilder, isIJoist, isSupportAtEnd);
            }
        }

        /// <summary>
        /// Computes a list of simplified member capacity information objects used for the stitched solution
        /// engine when the designer requests section by section criticality.
        /// </summary>
        /// <param name="payload">The payload</param>
        /// <param name="maxReactions">The max reactions</param>
        /// <param name="weightRatio">The weight ratio</param>
        /// <param name="spacingRatio">The spacing ratio</param>
        /// <param name="reactionFragments">The reaction fragments list</param>
        /// <param name="startCantileverReinforcement">The start reinforcement</param>
        /// <param name="endCantileverReinforcement">The end reinforcement</param>
        /// <param name="designParameters">The design parameter object</param>
        /// <returns></returns>
        internal IEnumerable<MemberCapacityInformation> GetMemberCapcityInformationFromSupportSolutions(IHorizontalMemberPayload payload, 
            IEnumerable<ReactionForce> maxReactions, float weightRatio, float spacingRatio, List<IReactionFragment> reactionFragments, 
            CantileverReinforcement startCantileverReinforcement, CantileverReinforcement endCantileverReinforcement,
            HorizontalMemberDesignParameters designParameters)
        {
            // Resets the failure dictionaries but not capacityReducedSupports. It passes no
            // builder and no assembler, so only the controlling positive and negative solutions
            // come back and nothing is added to a builder.
            IEnumerable<ISupport> sortedSupports = designParameters.SortedSupports;
            IEnumerable<ISupport> passThroughSupports = designParameters.PassThruSupports;
            float productDepth = (float)designParameters.DefaultProperties.Depth;
            float minimumEndSupportLength = (float)designParameters.DefaultProperties.MinimumEndSupportLength;
            float minimumIntermediateSupportLength = (float)designParameters.DefaultProperties.MinimumIntermediateSupportLength;

            IList<MemberCapacityInformation> memberCapacityInformation = new List<MemberCapacityInformation>();
            // make sure the count is cleared
            supportFailureInformation = new Dictionary<int, Tuple<String, float>>();
            secondaryBearingNotes = new Dictionary<int, string>();

            int supportCounter = 0;
            int nbSupports = sortedSupports.Count();
            foreach (ISupport support in sortedSupports)
            {
                supportCounter++;

                // Bearing Length Section : Determine if support is end support or not
                // The 1st (counter == 1) and last one (counter == supports.count) are end supports
                bool isSupportAtEnd = ((supportCounter == 1) || (supportCounter == nbSupports)) ? true : false;

                IEnumerable<INode> nodes = GetNodesRequiringSupportSolution(support, passThroughSupports);

                // A fresh copy of the concentrated-load cache and a fresh QPrimeConsiderations are
                // made for each support. AddSupportsSolutions instead makes one of each per run.
                List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> copyWorstConcentratedLoads = GetCopyWorstConcentratedLoads();
                float xLocation = (support.Start(LengthMeasurementUnit.Feet) + support.End(LengthMeasurementUnit.Feet)) / 2;
                float deadLoadQPrimeR;

                if (!DeadLoadQPrimeR.TryGetValue(xLocation, out deadLoadQPrimeR))
                    deadLoadQPrimeR = 0;

                // Every support is passed number 1, so any failure entries recorded on the CSA
                // path during this pass sit under key 1, and capacityReducedSupports gains only
                // "1".
                int orderedSupportNumber = 1;
                QPrimeConsiderations qPrimeConsiderations = new QPrimeConsiderations(!payload.ConsiderBeamSecondaryBearingCheckJoist, !payload.ConsiderBeamSecondaryBearingCheckTruss);

                foreach (SupportSolution supportSolution in CreateSupportSolution(nodes.ToList(), support,
                    null, maxReactions, weightRatio, copyWorstConcentratedLoads, spacingRatio, WfDead, deadLoadQPrimeR,
                    this.LoadDurationFactors, reactionFragments, orderedSupportNumber,  startCantileverReinforcement,
                    endCantileverReinforcement, new List<Note>(), qPrimeConsiderations, null, null, productDepth,
                    minimumEndSupportLength, minimumIntermediateSupportLength, isSupportAtEnd))
                {
                    // Same record shape as in AddSupportsSolutions: location in feet, positive
                    // control reaction in pounds and its load duration factor.
                    memberCapacityInformation.Add(new MemberCapacityInformation(
                        supportSolution.Location(LengthMeasurementUnit.Feet), 
                        supportSolution.ControlReactionPos(ForceMeasurementUnit.Pounds),
                        supportSolution.DesignReactionPosLoadDurationFactor,
                        LengthMeasurementUnit.Feet, ForceMeasurementUnit.Pounds));
                }
            }

            return memberCapacityInformation;
        }

        /// <summary>
        /// Determines support reactions resulting from supports and adds them to the support.
        /// </summary>
        /// <param name="orderedNodes">The support nodes.</param>
        /// <param name="support">The support.</param>
        /// <param name="designParameters">The design parameters.</param>
        /// <param name="solutionBuilder">The solution builder.</param>
        /// <param name="isIJoist">Indicates whether the product is an I-Joist.</param>
        /// <param name="isSupportAtEnd">Indicates that this support is at the end of the product.</param>
        private static void GatherSupportReactions(IEnumerable<INode> orderedNodes, ISupport support, SpanningDesignParameters designParameters, SolutionBuilder solutionBuilder, bool isIJoist, bool isSupportAtEnd)
        {
            var analysisSolutionFragments = designParameters.AnalysisSolutionFragments;
            float productDepth = (float)designParameters.DefaultProperties.Depth;
            float mimimumEndSupportLength = (float)designParameters.DefaultProperties.MinimumEndSupportLength;
            float minimumIntermediateSupportLength = (float)designParameters.DefaultProperties.MinimumIntermediateSupportLength;

            float supportStrengthPressure = support.Strength(PressureMeasurementUnit.NewtonsPerMillimeterSquared);
            LengthMeasurementUnit lengthUnits = LengthMeasurementUnit.Feet;

            float totalVforce = 0; //used to compute brg length later
            List<float> nodeVForceList = new List<float>(); //used to compute brg length later
            int nBrg = 0; //used as index in nodeVForceList later...
            // Per-node vertical forces come from fragment node solutions matched within the
            // distance tolerance. The list is indexed in node order.
            totalVforce = GetVerticalForces(orderedNodes, analysisSolutionFragments, totalVforce, nodeVForceList);

            foreach (var node in orderedNodes)
            {
                float Lmax;
                float supportLength = GetSupportLength(support, nodeVForceList[nBrg++], totalVforce, isIJoist, isSupportAtEnd, productDepth, mimimumEndSupportLength, minimumIntermediateSupportLength, out Lmax);
                var tolerance = FragmentUtility.ToleranceDistance_Feet;
                var nodeLocation = node.Location(LengthMeasurementUnit.Feet);
                // Reactions are summed over the whole support for every load type, so they are
                // added for the first node only.
                foreach (var loadType in (LoadType[])Enum.GetValues(typeof(LoadType)))
                {
                    // MaxValue and MinValue mark "nothing found yet". The first force of a sign
                    // lifts or lowers the sentinel to zero before adding, so forces 200, 150 and
                    // -40 give a max of 350 and a min of -40. Reactant fragments go to the WS
                    // pair, all others to the plain pair.
                    float analogReactionMin = float.MaxValue;
                    float analogReactionMax = float.MinValue;
                    float analogReactionWSMin = float.MaxValue;
                    float analogReactionWSMax = float.MinValue;
                    var loadOrigin = LoadOrigin.Primary;

                    // Fragments of every load type are scanned on each pass and filtered by type.
                    // loadOrigin ends up as the origin of the last fragment of this type, and it
                    // labels all four totals.
                    foreach (var loadingResult in analysisSolutionFragments)
                    {
                        // ReSharper disable once PossibleInvalidOperationException
                        if ((loadType == loadingResult.LoadIdentifier.LoadType))
                        {
                            loadOrigin = GetLoadOriginFromLoadOriginType(loadingResult.LoadIdentifier.Origin);

                            foreach (var loadSolution in loadingResult.LoadObject.NodeSolutions)
                            {
                                // ReSharper disable once PossibleInvalidOperationException
                                if ((loadSolution.Location + 0.1f >= support.Start(lengthUnits))
                                    && (loadSolution.Location - 0.1f <= support.End(lengthUnits)))
                                {
                                    if (loadOrigin == LoadOrigin.Reactant)
                                    {
                                        if (loadSolution.ForceY > 0.0f)
                                        {
                                            analogReactionWSMax = Math.Max(analogReactionWSMax, 0.0f);
                                            analogReactionWSMax += loadSolution.ForceY;
                                        }
                                        else if (loadSolution.ForceY < 0.0f)
                                        {
                                            analogReactionWSMin = Math.Min(analogReactionWSMin, 0.0f);
                                            analogReactionWSMin += loadSolution.ForceY;
                                        }


                                    }
                                    else
                                    {
                                        if (loadSolution.ForceY > 0.0f)
                                        {
                                            analogReactionMax = Math.Max(analogReactionMax, 0.0f);
                                            analogReactionMax += loadSolution.ForceY;
                                        }
                                        else if (loadSolution.ForceY < 0.0f)
                                        {
                                            analogReactionMin = Math.Min(analogReactionMin, 0.0f);
                                            analogReactionMin += loadSolution.ForceY;
                                        }

                                    }
                                }
                            }
                        }
                    }

                    //Convert to load-based:
                    LoadCaseComponent loadCase = GetLoadCaseFromLoadType(loadType);

                    // The distance tolerance doubles as the force threshold. Totals smaller than
                    // it, and sentinels never touched, produce no reaction.
                    float zeroTol = tolerance;
                    if (analogReactionMax < float.MaxValue && analogReactionMax >= zeroTol)
                    {
                        var reaction = new SolidSupportReaction(loadOrigin, analogReactionMax, loadCase);
                        solutionBuilder.AddReaction(reaction, support);
                    }
                    if (analogReactionMin > float.MinValue && analogReactionMin < -zeroTol)
                    {
                        var reaction = new SolidSupportReaction(loadOrigin, analogReactionMin, loadCase);
                        solutionBuilder.AddReaction(reaction, support);
                    }
                    if (analogReactionWSMax < float.MaxValue && analogReactionWSMax >= zeroTol)
                    {
                        var reaction = new SolidSupportReaction(loadOrigin, analogReactionWSMax, loadCase);
                        solutionBuilder.AddReaction(reaction, support);
                    }
                    if (analogReactionWSMin > float.MinValue && analogReactionWSMin < -zeroTol)
                    {
                        var reaction = new SolidSupportReaction(loadOrigin, analogReactionWSMin, loadCase);
                        solutionBuilder.AddReaction(reaction, support);
                    }
                }
                break;
            }
        }

        /// <summary>
        /// For each node, adds the largest absolute ForceY among fragment node solutions at that
        /// node, comparing positions in inches. totalVforce is the starting sum and callers pass
        /// zero. Node forces of 300 and 600 give a list of 300 and 600 and a total of 900.
        /// </summary>
        private static float GetVerticalForces(IEnumerable<INode> orderedNodes, IEnumerable<LoadingResult<LoadFragmentIdentifier, AnalysisSolution>> analysisSolutionFragments, float totalVforce, List<float> nodeVForceList)
        {
            //get total vertical force
            foreach (var node in orderedNodes)
            {
                float nodeVforce = 0;
                foreach (var loadingResult in analysisSolutionFragments)
                {
                    foreach (var loadSolution in loadingResult.LoadObject.NodeSolutions)
                    {
                        // ReSharper disable once PossibleInvalidOperationException
                        if ((Math.Abs(node.Location(LengthMeasurementUnit.Inches) - (loadSolution.Location * 12)) < (FragmentUtility.ToleranceDistance_Feet * 12)))
                        {
                            nodeVforce = Math.Max(nodeVforce, Math.Abs(loadSolution.ForceY));
                            
                        }
                    }
                }
                nodeVForceList.Add(nodeVforce);
                totalVforce += nodeVforce;
            }
            return totalVforce;
        }

        /// <summary>
        /// Fragment and any unlisted origin type map to Primary, HorizontalDfl to Secondary, and
        /// Reactant to Reactant.
        /// </summary>
        private static LoadOrigin GetLoadOriginFromLoadOriginType(LoadOriginType currentLoadOriginType)
        {
            LoadOrigin loadOrigin;
            switch (currentLoadOriginType)
            {
                case LoadOriginType.Fragment:
                    loadOrigin = LoadOrigin.Primary;
                    break;
                case LoadOriginType.HorizontalDfl:
                    loadOrigin = LoadOrigin.Secondary;
                    break;
                case LoadOriginType.Reactant:
                    loadOrigin = LoadOrigin.Reactant;
                    break;
                default:
                    loadOrigin = LoadOrigin.Primary;
                    break;
            }
            return loadOrigin;
        }

        /// <summary>
        /// Maps each load type to its load case component. Temporary becomes Construction, wind and
        /// earthquake variants map to their named counterparts, and any unlisted type becomes
        /// Unassigned.
        /// </summary>
        private static LoadCaseComponent GetLoadCaseFromLoadType(LoadType currentLoadType)
        {
            LoadCaseComponent loadCaseComponent;
            switch (currentLoadType)
            {
                case LoadType.Dead:
                    loadCaseComponent = LoadCaseComponent.Dead;
                    break;
                case LoadType.Live:
                    loadCaseComponent = LoadCaseComponent.Live;
                    break;
                case LoadType.Snow:
                    loadCaseComponent = LoadCaseComponent.Snow;
                    break;
                case LoadType.Wind:
                    loadCaseComponent = LoadCaseComponent.Wind;
                    break;
                case LoadType.WindSuction:
                    loadCaseComponent = LoadCaseComponent.WindSuction;
                    break;
                case LoadType.Temporary:
                    loadCaseComponent = LoadCaseComponent.Construction;
                    break;
                case LoadType.Maintenance:
                    loadCaseComponent = LoadCaseComponent.Maintenance;
                    break;
                case LoadType.Platform:
                    loadCaseComponent = LoadCaseComponent.Platform;
                    break;
                case LoadType.Rain:
                    loadCaseComponent = LoadCaseComponent.Rain;
                    break;
                case LoadType.Infection:
                    loadCaseComponent = LoadCaseComponent.Infection;
                    break;
                case LoadType.Fluid:
                    loadCaseComponent = LoadCaseComponent.Fluid;
                    break;
                case LoadType.Soil:
                    loadCaseComponent = LoadCaseComponent.Soil;
                    break;
                case LoadType.Thermal:
                    loadCaseComponent = LoadCaseComponent.Thermal;
                    break;
                case LoadType.EarthQuakeX:
                    loadCaseComponent = LoadCaseComponent.EarthQuakeX;
                    break;
                case LoadType.EarthQuakeZ:
                    loadCaseComponent = LoadCaseComponent.EarthQuakeZ;
                    break;
                case LoadType.Vertical:
                    loadCaseComponent = LoadCaseComponent.Vertical;
                    break;
                case LoadType.WindP:
                    loadCaseComponent = LoadCaseComponent.WindParallel;
                    break;
                case LoadType.WindW:
                    loadCaseComponent = LoadCaseComponent.WindCombination;
                    break;
                case LoadType.WindPSuction:
                    loadCaseComponent = LoadCaseComponent.WindSuctionParallel;
                    break;
                case LoadType.WindWSuction:
                    loadCaseComponent = LoadCaseComponent.WindSuctionCombination;
                    break;
                case LoadType.WindCrossingP:
                    loadCaseComponent = LoadCaseComponent.WindParallelCross;
                    break;
                case LoadType.WindCrossingW:
                    loadCaseComponent = LoadCaseComponent.WindCombinationCross;
                    break;
                case LoadType.WindSuctionCrossingP:
                    loadCaseComponent = LoadCaseComponent.WindSuctionParallelCross;
                    break;
                case LoadType.WindSuctionCrossingW:
                    loadCaseComponent = LoadCaseComponent.WindSuctionCombinationCross;
                    break;
                case LoadType.EarthQuakeXP:
                    loadCaseComponent = LoadCaseComponent.EarthquakeXParallel;
                    break;
                case LoadType.EarthQuakeXW:
                    loadCaseComponent = LoadCaseComponent.EarthquakeXCombination;
                    break;
                case LoadType.EarthQuakeZP:
                    loadCaseComponent = LoadCaseComponent.EarthquakeZParallel;
                    break;
                case LoadType.EarthQuakeZW:
                    loadCaseComponent = LoadCaseComponent.EarthquakeZCombination;
                    break;
                default:
                    loadCaseComponent = LoadCaseComponent.Unassigned;
                    break;
            }
            return loadCaseComponent;
        }

        private static float GetSupportLength(ISupport support, float vForce, float totalVFoce, bool isIJoist, bool isSupportAtEnd, float memberDepth, float minimumEndSupportLength, float minimumIntermediateSupportLenght, out float Lmax)
        {
            var realBrgLength = support.End(LengthMeasurementUnit.Feet) - support.Start(LengthMeasurementUnit.Feet);
            // A support with fewer than two default nodes keeps its full length, which is also
            // returned as Lmax.
            if (support.DefaultNodes.Count() < 2)
            {
                Lmax = realBrgLength;
                return realBrgLength;
            }

            //WL7079156 Long Supports should ignore this
            Lmax = memberDepth * 1.5f;
            //Round up to nearest inch.
            Lmax = ((float)Math.Ceiling(Lmax * 12)) / 12;
            // Lmax is 1.5 times memberDepth in feet, rounded up to a whole inch and capped at 2
            // ft. Depth 0.9375 ft gives 1.40625 ft, which is 16.875 in, rounded up to 17 in, or
            // 1.4167 ft.
            Lmax = Math.Min(Lmax, 2.0f);

            // The default floor is 0.125 ft. I-Joists use the product's minimum end or
            // intermediate length instead, chosen by isSupportAtEnd.
            float Lmin = 0.125f;
            if (isIJoist)
            {
                Lmin = isSupportAtEnd ? minimumEndSupportLength : minimumIntermediateSupportLenght;
            }

            // CalcSupportLengthL1
            float supportLength = (float)Math.Max(Lmin, Math.Round(4*realBrgLength*12*vForce/totalVFoce, MidpointRounding.AwayFromZero)/48);

            // The node's share is real length times its force share, rounded to the nearest
            // quarter inch (48 per foot), then raised to Lmin and capped at Lmax. For example, 0.5
            // ft with 300 of 900 lb gives 8/48 = 0.1667 ft.
            return Math.Min(Lmax, supportLength);
        }

        /// <summary>
        /// Create the support solutions.
        /// </summary>
        /// <param name="support">The support.</param>
        /// <param name="reactions">The reactions.</param>
        /// <param name="concentratedLoads">Concentrated loads to be considered</param>
        /// <param name="deadQPrimeR">The dead portion of the QPrimeR</param>
        /// <param name="spanningBuilder">If not null, indicates the builder to add the support solution to based on
        /// the load combination of the control ratio.  If null, the support solution is just returned.</param>
        /// <param name="loadDurationFactors">The load duration factors</param>
        private IEnumerable<SupportSolution> CreateSupportSolution(IEnumerable<INode> orderedNodes, ISupport support,
            ISupportedConnection supportedConnection,
            IEnumerable<ReactionForce> reactions, float weightRatio, 
            List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> concentratedLoads, 
            float spacingRatio, float wfDead, float deadQPrimeR, LoadDurationFactors loadDurationFactors, 
            List<IReactionFragment> frags, int orderedSupportNumber, CantileverReinforcement startCantileverReinforcement,
            CantileverReinforcement endCantileverReinforcement, IList<Note> supportNotes, QPrimeConsiderations qPrimeConsiderations, HorizontalSpanningSolutionBuilder spanningBuilder,
            LoadCombinationAssembler<AnalysisSolution> assembler, float memberDepth, float minimumEndSupportLength, float minimumIntermediateSupportLength, bool isSupportAtEnd)
        {
            // An iterator, so it runs lazily: writes to shared state, builder additions and notes
            // happen only as the caller enumerates.
            bool isIJoist = this.ProductProperties.Product.MaterialDetails is IJoistEwpInfo;
            // Strength of the supporting material in N/mm². It feeds the I-Joist supporter
            // capacity and is passed to the design standard.
            float supportStrengthPressure = support.Strength(PressureMeasurementUnit.NewtonsPerMillimeterSquared);
            LengthMeasurementUnit lengthUnits = LengthMeasurementUnit.Feet;
            ForceMeasurementUnit forceUnits = ForceMeasurementUnit.Pounds;
            // A support with more than one default node is long, and IsEndSupport then judges end
            // status by node position.
            bool isLongSupport = support.DefaultNodes.Count() > 1;

            float totalVforce = 0; //used to compute brg length later
            List<float> nodeVForceList = new List<float>(); //used to compute brg length later
            int nBrg = 0; //used as index in nodeVForceList later...
            // The nodes are enumerated here and again in the loop, so callers pass a materialized
            // list to keep both passes aligned.
            totalVforce = GetVerticalForces(orderedNodes, reactions, totalVforce, nodeVForceList);

            foreach (var node in orderedNodes)
            {
                float Lmax; // use old bearing length bracket
                // nBrg walks the per-node force list in step with the node loop, which relies on
                // both passes seeing nodes in the same order.
                float supportLength = GetSupportLength(support, nodeVForceList[nBrg++], totalVforce, isIJoist, isSupportAtEnd, memberDepth, minimumEndSupportLength, minimumIntermediateSupportLength, out Lmax);
                var tolerance = FragmentUtility.ToleranceDistance_Feet;
                var nodeLocation = node.Location(LengthMeasurementUnit.Feet);

                // Positive and negative reactions found within tolerance of the node's
                // along-member position.
                var reactionForces = ReactionsAtXLoc(nodeLocation, reactions);

                float maximumReaction = 0f;
                if (MaximumNodeReactions.ContainsKey(node.Location(LengthMeasurementUnit.Feet)))
                    maximumReaction = MaximumNodeReactions[node.Location(LengthMeasurementUnit.Feet)];

                MemberDesignUtilities.LoadCombinationIdentifierPair reactionIdentifierPair;
                // A node with no entry leaves the pair null and yields no solution.
                Identifiers.MaximumReactionAtLocations.TryGetValue(nodeLocation, out reactionIdentifierPair);
                
                if (reactionIdentifierPair != null)
                {
                    // Only populate the list of combinations one at a time if the assembler exists
                    IEnumerable<LoadingResult<LoadCombinationIdentifier, AnalysisSolution>> combinations;
                    // With an assembler, every ultimate-limit combination is examined. Without
                    // one, the list holds only the pair's identifiers with no analysis solution,
                    // and the loop below skips them because LoadObject is null.
                    if (assembler != null)
                    {
                        combinations = new List<LoadingResult<LoadCombinationIdentifier, AnalysisSolution>>(this.DesignStandard.CombinationsUsedForUltimateLimitChecks(assembler));
                    }
                    else
                    {
                        combinations = new List<LoadingResult<LoadCombinationIdentifier, AnalysisSolution>>();
                        if (reactionIdentifierPair.PositiveIdentifier != null)
                        {
                            ((List<LoadingResult<LoadCombinationIdentifier, AnalysisSolution>>)combinations).Add(new LoadingResult<LoadCombinationIdentifier, AnalysisSolution>(
                                reactionIdentifierPair.PositiveIdentifier, null));
                        }

                        if (reactionIdentifierPair.NegativeIdentifier != null)
                        {
                            ((List<LoadingResult<LoadCombinationIdentifier, AnalysisSolution>>)combinations).Add(new LoadingResult<LoadCombinationIdentifier, AnalysisSolution>(
                                reactionIdentifierPair.NegativeIdentifier, null));
                        } 
                    }

                    foreach (LoadingResult<LoadCombinationIdentifier, AnalysisSolution> combination in combinations)
                    {
                        if (combination.LoadIdentifier != null && combination.LoadObject != null)
                        {
                            // The controlling identifiers are skipped here because they are
                            // handled below and yielded. The other combinations are only
                            // registered with the builder, never yielded.
                            if (!combination.LoadIdentifier.SameContents(reactionIdentifierPair.PositiveIdentifier)
                                && !combination.LoadIdentifier.SameContents(reactionIdentifierPair.NegativeIdentifier))
                            {
                                AnalysisNodeSolution matchingNodeSolution = combination.LoadObject.NodeSolutions.FirstOrDefault(n =>
                                    Math.Abs(n.Location - nodeLocation) < FragmentUtility.ToleranceDistance_Feet);
                                if (matchingNodeSolution != null)
                                {
                                    // Builds the reaction from this combination's node solution,
                                    // placed at nodeLocation divided by CosSlope.
                                    var reaction = new ReactionForce(matchingNodeSolution.ForceX,
                                        matchingNodeSolution.ForceY, matchingNodeSolution.ForceNormal,
                                        nodeLocation/CosSlope);

                                    var concentratedLoadings = concentratedLoads == null ? null :
                                        new List<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>>(concentratedLoads);

                                    // Before executing, clone the fragments list.
                                    List<IReactionFragment> clonedFragments = frags == null ? null : new List<IReactionFragment>(frags);

                                    // The shared failure data and support list are captured before
                                    // the helper and restored after it, so a non-controlling
                                    // combination leaves no trace in the capacity reduction note.
                                    // Fragments and concentrated loads are handed over as separate
                                    // lists.
                                    var failureInformation = supportFailureInformation == null ?
                                        null : new Dictionary<Int32, Tuple<String, float>>(this.supportFailureInformation);
                                    var secondaryBearingInfo = secondaryBearingNotes == null ?
                                        null : new Dictionary<Int32, String>(this.secondaryBearingNotes);
                                    var notePerSupportId = capacityReducedSupports == null ? null : new string(capacityReducedSupports.ToCharArray());

                                    // These calls pass no alternative reaction and collect notes
                                    // into a throwaway list.
                                    SupportSolution solution = GetSupportSolutionsHelper(qPrimeConsiderations, isIJoist, orderedNodes,
                                        node, support, weightRatio, concentratedLoadings, spacingRatio, wfDead, deadQPrimeR, loadDurationFactors,
                                        combination.LoadIdentifier, reaction, supportLength, Lmax, supportedConnection, isLongSupport,
                                        2.0f/3.0f, supportStrengthPressure, lengthUnits, forceUnits, clonedFragments, orderedSupportNumber, maximumReaction,
                                        startCantileverReinforcement, endCantileverReinforcement, null, null, new List<Note>());
                                    //WL 7043888
                                    supportFailureInformation = failureInformation;
                                    secondaryBearingNotes = secondaryBearingInfo;
                                    capacityReducedSupports = notePerSupportId;

                                    // spanningBuilder is used here without a check, so a builder
                                    // is needed whenever an assembler is given.
                                    spanningBuilder.AddSupportSolutionForLoadCombination(solution, combination.LoadIdentifier);
                                }
                            }
                        }
                    }
                    // Only the side whose identifier is the absolute-maximum one yields a
                    // solution, with the opposite side's identifier and force passed as the
                    // alternative. For example, 1200 lb down controlling with 300 lb uplift yields
                    // one solution carrying both.
                    if (reactionIdentifierPair.PositiveIdentifier != null &&
                        reactionIdentifierPair.AbsoluteMaxIdentifier == reactionIdentifierPair.PositiveIdentifier
                    && reactionForces.PositiveForce != null)
                    {
                        SupportSolution solutionPositiveControls = GetSupportSolutionsHelper(qPrimeConsiderations, isIJoist, orderedNodes,
                            node, support, weightRatio, concentratedLoads, spacingRatio, wfDead, deadQPrimeR, loadDurationFactors,
                            reactionIdentifierPair.PositiveIdentifier, reactionForces.PositiveForce, supportLength, Lmax, supportedConnection, isLongSupport,
                            2.0f/3.0f, supportStrengthPressure, lengthUnits, forceUnits, frags, orderedSupportNumber, maximumReaction,
                            startCantileverReinforcement, endCantileverReinforcement, reactionIdentifierPair.NegativeIdentifier, reactionForces.NegativeForce, supportNotes);
                        if (spanningBuilder != null)
                            spanningBuilder.AddSupportSolutionForLoadCombination(solutionPositiveControls, reactionIdentifierPair.PositiveIdentifier);
                        yield return solutionPositiveControls;
                    }
                    if (reactionIdentifierPair.NegativeIdentifier != null &&
                        reactionIdentifierPair.AbsoluteMaxIdentifier == reactionIdentifierPair.NegativeIdentifier
                    && reactionForces.NegativeForce != null)
                    {
                        // Mirror of the positive case with the sides swapped. A pair whose
                        // absolute-max identifier matches neither side yields nothing for this
                        // node.
                        SupportSolution solutionNegativeControls = GetSupportSolutionsHelper(qPrimeConsiderations,
                            isIJoist, orderedNodes, node, support, weightRatio, concentratedLoads, spacingRatio, wfDead, deadQPrimeR, loadDurationFactors,
                            reactionIdentifierPair.NegativeIdentifier, reactionForces.NegativeForce, supportLength, Lmax, supportedConnection, isLongSupport,
                            2.0f/3.0f, supportStrengthPressure, lengthUnits, forceUnits, frags, orderedSupportNumber, maximumReaction,
                            startCantileverReinforcement, endCantileverReinforcement, reactionIdentifierPair.PositiveIdentifier, reactionForces.PositiveForce, supportNotes);
                        if (spanningBuilder != null)
                            spanningBuilder.AddSupportSolutionForLoadCombination(solutionNegativeControls, reactionIdentifierPair.NegativeIdentifier);
                        yield return solutionNegativeControls;
                    }
                }
                reactionIdentifierPair = null;
            }
        }

        /// <summary>
        /// Adds up the vertical reaction forces which are used for bearing length calculations.
        /// </summary>
        /// <param name="orderedNodes">the ordered nodes</param>
        /// <param name="reactions">the reaction forces</param>
        /// <returns></returns>
        private float GetVerticalForces(IEnumerable<INode> orderedNodes, IEnumerable<ReactionForce> reactions, float totalVforce, List<float> nodeVForceList)
        {
            //get total vertical force
            foreach (var node in orderedNodes)
            {
                // With both signs present the larger magnitude counts, so +800 and -1000 give
                // 1000. With one sign its magnitude counts, and with none zero.
                var nodeLocation = node.Location(LengthMeasurementUnit.Feet);
                ReactionForcePair reactionForces = ReactionsAtXLoc(nodeLocation, reactions);
                float nodeVforce = 0;

                if (reactionForces.NegativeForce != null &&
                    reactionForces.PositiveForce != null)
                {
                    nodeVforce = Math.Max(Math.Abs(reactionForces.PositiveForce.MagnitudeVertical),
                        Math.Abs(reactionForces.NegativeForce.MagnitudeVertical));
                }
                else
                {
                    if (reactionForces.PositiveForce != null)
                    {
                        nodeVforce = Math.Abs(reactionForces.PositiveForce.MagnitudeVertical);
                    }
                    if (reactionForces.NegativeForce != null)
                    {
                        nodeVforce = Math.Abs(reactionForces.NegativeForce.MagnitudeVertical);
                    }
                }
                nodeVForceList.Add(nodeVforce);
                totalVforce += nodeVforce;
            }
            return totalVforce;
        }

        /// <summary>
        /// Creates a support solution.
        /// </summary>
        /// <param name="qPrimeConsiderations">the QPrime considerations</param>
        /// <param name="isIJoist">flag for I-Joist</param>
        /// <param name="orderedNodes">the ordered nodes</param>
        /// <param name="startCantileverReinforcement">The start cantilever reinforcement.</param>
        /// <param name="endCantileverReinforcement">The end cantilever reinforcement.</param>
        /// <returns></returns>
        private SupportSolution GetSupportSolutionsHelper(QPrimeConsiderations qPrimeConsiderations, bool isIJoist, IEnumerable<INode> orderedNodes,
            INode node, ISupport support, float weightRatio, IList<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> concentratedLoads,
            float spacingRatio, float wfDead, float deadQPrimeR, LoadDurationFactors loadDurationFactors,
            LoadCombinationIdentifier reactionIdentifier, ReactionForce reaction, 
            float supportLength, float Lmax, ISupportedConnection supportedConnection, 
            bool isLongSupport, float maximumSupportLength, float supportStrengthPressure,
            LengthMeasurementUnit lengthUnits, ForceMeasurementUnit forceUnits,
            List<IReactionFragment> frags, int orderedSupportNumber, float maximumReaction, 
            CantileverReinforcement startCantileverReinforcement, CantileverReinforcement endCantileverReinforcement,
            LoadCombinationIdentifier altReactionIdentifier, ReactionForce altReaction, IList<Note> supportNotes)
        {
            // A support length below the distance tolerance is treated as a hanger condition,
            // which changes the control length and the checks that follow.
            bool isHangerCondition = supportLength < FragmentUtility.ToleranceDistance_Feet;
            float minSupportLength = 0;
            float requiredBearingLengthWithWebStiffener = 0.0f;
            float nodeLocation = node.Location(LengthMeasurementUnit.Feet);

            // Both sides start at zero with LDF 1 and a null identifier. Only the side matching
            // the main reaction's sign, and the alternative's side, get filled.
            var posControlReaction = 0f;
            float controlSupportLength = supportLength;
            var posDesignReaction = 0f;
            float negControlReaction = 0f;
            float negDesignReaction = 0f;
            float supportStrengthForce = 0;

            float posLoadDurFactor = 1.0f;
            LoadCombinationIdentifier posFactoredReactionID = LoadCombinationIdentifier.NullInstance();
            float negLoadDurFactor = 1.0f;
            LoadCombinationIdentifier negFactoredReactionID = LoadCombinationIdentifier.NullInstance();
            bool designPassed = true;
            float supportCapacityForce = 0;
            float controlForce;
            float maxForceWithWebStiffener = 0;
            // Starts as the vertical reaction. On the non-I-Joist path the standard's design force
            // replaces it.
            float designReaction = reaction.MagnitudeVertical;
            float reactionVerticalAlt = 0.0f;
            float qPrimeRRatio = 0;
            float maximumClearBearingLength = 0;
            float reportControlReaction;
            float altReportControlReaction;
            float reportDesignReaction;
            bool stiffenerNotePresent = false; 
            ISupportSolutionDesignBaseParams supportSolutionDesignParams = null;

            if (altReaction != null)
                reactionVerticalAlt = altReaction.MagnitudeVertical;

            // Support ends in feet feed the end-support test and the cantilever reinforcement
            // tests.
            float xStart = support.Start(LengthMeasurementUnit.Feet);
            float xEnd = support.End(LengthMeasurementUnit.Feet);
            // End status selects the I-Joist table location and which invalid-length note is used.
            bool isEndSupp = IsEndSupport(node, orderedNodes, xStart, xEnd, isLongSupport, this.HorizontalLength);
            SupportLocation location = isEndSupp ? SupportLocation.End : SupportLocation.Intermediate;
            if (isIJoist)
            {
                // Required I-Joist bearing lengths without and with web stiffener for this
                // reaction and location.
                minSupportLength = (float)this.ProductProperties.GetRequiredIJoistBearingLengthForForce(
                    reaction.MagnitudeVertical, location,
                    WebStiffenerAtSupport.Without);
                requiredBearingLengthWithWebStiffener = (float)this.ProductProperties.GetRequiredIJoistBearingLengthForForce(
                    reaction.MagnitudeVertical, location,
                    WebStiffenerAtSupport.With);
                if (isHangerCondition)
                {
                    // Equal lengths get one combined note; otherwise both lengths are reported.
                    if (minSupportLength == requiredBearingLengthWithWebStiffener)
                    {
                        supportNotes.Add(SupportSolutionNotes.BearingLengthsWithAndWithoutWebStiffenersEqual(minSupportLength));
                    }
                    else
                    {
                        supportNotes.Add(SupportSolutionNotes.BearingLengthWithoutWebStiffener(minSupportLength));
                        supportNotes.Add(SupportSolutionNotes.BearingLengthWithWebStiffener(requiredBearingLengthWithWebStiffener));
                    }

                    //set the support length so that it doesn't go past the maximum control length
                    controlSupportLength = GetControlBearingLengthForHangingIJoist(minSupportLength,
                        requiredBearingLengthWithWebStiffener, maximumSupportLength);
                }

                // Capacities are read at the control length. The with-stiffener value later
                // becomes the strength force for positive reactions.
                maxForceWithWebStiffener = (float)this.ProductProperties.GetMaxForceForIJoistBearingLength(
                    controlSupportLength, location, WebStiffenerAtSupport.With);
                controlForce = (float)this.ProductProperties.GetMaxForceForIJoistBearingLength(
                    controlSupportLength, location, WebStiffenerAtSupport.Without);

                // Under CSA the hanger control length is then replaced by the with-stiffener
                // requirement, after the capacities above were read at the earlier length.
                if (this.DesignStandard is CsaDesignStandard)
                {
                    if (isHangerCondition)
                    {
                        // For hanger condition, change bearing length to required bearing length with web stiffener
                        controlSupportLength = requiredBearingLengthWithWebStiffener;
                    }
                }

                if (!isHangerCondition)
                {
                    double cantileverWidthAllowance = 0.0;
                   
                    // Adds one product width to the bearing width when spanning-member
                    // reinforcement reaches across this support. That happens when a start
                    // reinforcement is longer than the support's end x, or an end reinforcement
                    // begins (member length minus its length) before the support's start x.
                    if (startCantileverReinforcement != null)
                    {
                        if (startCantileverReinforcement.Type == CantileverReinforcementType.OnSpanningOnly
                            || startCantileverReinforcement.Type == CantileverReinforcementType.BothHostAndSpanning)
                        {
                            if (startCantileverReinforcement.Length(LengthMeasurementUnit.Feet) > xEnd)
                            {
                                cantileverWidthAllowance = productProperties.Width;
                            }
                        }
                    }
                    if (endCantileverReinforcement != null)
                    {
                        if (endCantileverReinforcement.Type == CantileverReinforcementType.OnSpanningOnly
                            || endCantileverReinforcement.Type == CantileverReinforcementType.BothHostAndSpanning)
                        {
                            if ((this.HorizontalLength - endCantileverReinforcement.Length(LengthMeasurementUnit.Feet)) < xStart)
                            {
                                cantileverWidthAllowance = productProperties.Width;
                            }
                        }
                    }

                    // Supporter capacity is strength pressure times support length times bearing
                    // width, multiplied under CSA by the LDF of the reaction's combination. The
                    // standard's strength check then updates designPassed.
                    if (support.DesignOnSupporting)
                    {
                        if (this.DesignStandard is CsaDesignStandard)
                        {
                            double ldf = MemberDesignUtilities.GetLdf(this.DefaultProductLdfMap, reactionIdentifier);
                            supportCapacityForce = (float)(supportStrengthPressure * supportLength *
                                (this.productProperties.Width + cantileverWidthAllowance) * ldf);
                        }
                        else
                        {
                            supportCapacityForce = (float)(supportStrengthPressure * supportLength *
                                (this.productProperties.Width + cantileverWidthAllowance));
                        }
                        designPassed &= this.DesignStandard.SpanningSupporterStrengthCheck(
                                supportCapacityForce, designReaction, null);
                    }
                    else
                    {
                        supportCapacityForce = 0;
                    }
                }

                // For I-Joists, reporting uses the raw reaction and the table capacity without
                // stiffener, and the alternative uses the same capacity.
                reportDesignReaction = designReaction;
                reportControlReaction = controlForce;
                altReportControlReaction = controlForce;
            }
            else
            {
                float ld = 0.0f;
                string noteLocation = string.Empty;
                bool hasSecondaryBearingNote = false;

                // All non-I-Joist capacity, required length and QPrimeR work is delegated to the
                // design standard. It also fills supportNotes and the out values used for the CSA
                // failure records.
                SpanningSupportCapacityAndRequiredBearingLengthResults spanningSupportCapacityAndRequiredBearingLengthResults = this.DesignStandard.SpanningSupportCapacityAndRequiredBearingLength(productProperties,
                    qPrimeConsiderations, isHangerCondition, isEndSupp, nodeLocation,
                    reaction.MagnitudeVertical,
                    this.HorizontalLength, this.cosSlope,
                    supportStrengthPressure, reactionIdentifier, supportLength, Lmax,
                    supportedConnection, supportNotes,
                    concentratedLoads, this.SupportedWallConnections,
                    this.DefaultProductLdfMap, frags,
                    support.DesignOnSupporting, loadDurationFactors, deadQPrimeR,
                    altReaction == null ? 0 : altReaction.MagnitudeVertical,
                    altReactionIdentifier,
                    out noteLocation, out hasSecondaryBearingNote,
                    out maximumClearBearingLength, out qPrimeRRatio,
                    out ld, out stiffenerNotePresent, out supportSolutionDesignParams);

                // The standard's results overwrite the locals: control and design forces, required
                // length and supporter capacity.
                controlForce = spanningSupportCapacityAndRequiredBearingLengthResults.ControlForce;
                designReaction = spanningSupportCapacityAndRequiredBearingLengthResults.DesignForce;
                minSupportLength = spanningSupportCapacityAndRequiredBearingLengthResults.BrgLengthRequired;
                supportCapacityForce = spanningSupportCapacityAndRequiredBearingLengthResults.SupportStrengthForce;

                //The "factored" concept stops here as it is viewed as only needed for calculating the max support length
                //and the report should not have this information.
                reportControlReaction = spanningSupportCapacityAndRequiredBearingLengthResults.ReportControlForce;
                reportDesignReaction = spanningSupportCapacityAndRequiredBearingLengthResults.ReportDesignForce;

                // The standard's pass or fail only counts when designing on the supporting member.
                if (support.DesignOnSupporting)
                {
                    designPassed &= spanningSupportCapacityAndRequiredBearingLengthResults.DesignPassed;
                }

                altReportControlReaction = controlForce;
                // A hanger with an uplift main reaction and a downward alternative reports the
                // control force unscaled for the alternative.
                if (isHangerCondition && (reaction.MagnitudeVertical < 0 && (altReaction != null && altReaction.MagnitudeVertical > 0)))
                {
                    // This is due to account for case where assumed load combination from UI indicated alt. reaction controls.
                    // The original "factored" concept should account for the invalidity, else there is a disconnect between the bearing length
                    // notes and the lanthier component of the UI for the reaction spec.
                    altReportControlReaction = controlForce;
                }
                else if (altReactionIdentifier != null)
                {
                    //NDS added alternative endpoints for the code to smoothly transition from the leg of x values having possibly different
                    //LDF to the next one.  But when we undo the LDF here for supports, we need to know that and on the other endpoint we then
                    //adjust the bearing length setting.
                    float mainReactionLDF = loadDurationFactors.GetLoadDurationFactor(reactionIdentifier, wfDead, false);
                    float altReactionLDF = loadDurationFactors.GetLoadDurationFactor(altReactionIdentifier, wfDead, false);
                    // Otherwise the control force moves from the main combination's LDF to the
                    // alternative's, so 1000 at LDF 1.0 becomes 1150 at LDF 1.15.
                    altReportControlReaction = (controlForce/mainReactionLDF)*altReactionLDF;
                }

                if (this.DesignStandard is CsaDesignStandard)
                {
                    #region 3217390 Count the support for adding additional notes about support bearing length being reduced
                    // Each support number is appended once, as in "1" then "1, 3". Whether it is
                    // already listed is decided by a substring test on the list text.
                    if (this.capacityReducedSupports == string.Empty)
                    {
                        this.capacityReducedSupports = orderedSupportNumber.ToString();
                    }
                    else
                    {
                        if (!this.capacityReducedSupports.Contains(orderedSupportNumber.ToString()))
                            this.capacityReducedSupports = this.capacityReducedSupports + ", " + orderedSupportNumber.ToString();
                    }
                    #endregion

                    // Ratio expressed as a percentage, so 0.85 becomes 85. Each support keeps the
                    // entry with the highest percentage and its note location, while secondary
                    // bearing notes keep the first location recorded.
                    float supportFailureInformationFail = qPrimeRRatio * 100;
                    if (noteLocation != string.Empty)
                    {
                        //WL 7043888 shared across everything
                        if (!this.supportFailureInformation.ContainsKey(orderedSupportNumber))
                        {
                            this.supportFailureInformation.Add(orderedSupportNumber, new Tuple<String, float>(noteLocation, supportFailureInformationFail));
                        }
                        else
                        {
                            if (this.supportFailureInformation[orderedSupportNumber].Item2 < supportFailureInformationFail)
                            {
                                this.supportFailureInformation[orderedSupportNumber] = new Tuple<String, float>(noteLocation, supportFailureInformationFail);
                            }
                        }
                        if (hasSecondaryBearingNote == true)
                        {
                            if (!this.secondaryBearingNotes.ContainsKey(orderedSupportNumber))
                                this.secondaryBearingNotes.Add(orderedSupportNumber, noteLocation);
                        }
                        //WL7043888 end keep data for all calls
                    }
                }

                // For non-I-Joist hangers the control length becomes the required length, so the
                // later check compares the requirement with the maximum allowed.
                if (isHangerCondition)
                {
                    controlSupportLength = minSupportLength;
                }
            }

            bool reactionsPassed = true;

            // A zero reaction counts as positive. The positive side's strength is the
            // with-stiffener capacity times the LDF, while the negative side uses zero, so
            // CheckReactions falls back to the calculated control reaction.
            if (reaction.MagnitudeVertical >= 0)
            {
                posControlReaction = reportDesignReaction;
                posFactoredReactionID = reactionIdentifier;
                //if I-Joist, make sure we get the right load duration factor for each support.
                posLoadDurFactor = loadDurationFactors.GetLoadDurationFactor(reactionIdentifier, wfDead, false);
                // The positive control reaction holds the report design reaction. The positive
                // design reaction is the report control force passed through
                // CalculatedControlReaction.
                posDesignReaction = CalculatedControlReaction(posLoadDurFactor, reportControlReaction, this.DesignStandard, isIJoist, isHangerCondition);

                //make sure that we use the correct val for web stiffner and no web stiffener.
                supportStrengthForce = maxForceWithWebStiffener * posLoadDurFactor;
                reactionsPassed &= CheckReactions(designReaction, posDesignReaction, supportStrengthForce);
            }
            else
            {
                negControlReaction = reportDesignReaction;
                negFactoredReactionID = reactionIdentifier;
                negLoadDurFactor = loadDurationFactors.GetLoadDurationFactor(reactionIdentifier, wfDead, false);
                supportStrengthForce = 0;
                negDesignReaction = CalculatedControlReaction(negLoadDurFactor, reportControlReaction, this.DesignStandard, isIJoist, isHangerCondition);
                reactionsPassed &= CheckReactions(designReaction, negDesignReaction, supportStrengthForce);
            }

            // The alternative then fills its own side, overwriting that side if the main reaction
            // had the same sign, and is checked as well.
            if (altReaction != null)
            {
                if (altReaction.MagnitudeVertical >= 0)
                {
                    posControlReaction = reactionVerticalAlt;
                    posFactoredReactionID = altReactionIdentifier;
                    //if I-Joist, make sure we get the right load duration factor for each support.
                    posLoadDurFactor = loadDurationFactors.GetLoadDurationFactor(altReactionIdentifier, wfDead, false);
                    posDesignReaction = CalculatedControlReaction(posLoadDurFactor, altReportControlReaction, this.DesignStandard, isIJoist, isHangerCondition);

                    //make sure that we use the correct val for factored bearing length and no stiffener and thus force.
                    supportStrengthForce = maxForceWithWebStiffener * posLoadDurFactor;
                    reactionsPassed &= CheckReactions(designReaction, posDesignReaction, supportStrengthForce);
                }
                else
                {
                    negControlReaction = reactionVerticalAlt;
                    negFactoredReactionID = altReactionIdentifier;
                    negLoadDurFactor = loadDurationFactors.GetLoadDurationFactor(altReactionIdentifier, wfDead, false);
                    negDesignReaction = CalculatedControlReaction(negLoadDurFactor, altReportControlReaction, this.DesignStandard, isIJoist, isHangerCondition);
                    reactionsPassed &= CheckReactions(designReaction, negDesignReaction, supportStrengthForce);
                }
            }

            designPassed &= reactionsPassed;
            // Bearing length is checked only when designing on the supporting member, while the
            // reaction checks above always apply.
            if (support.DesignOnSupporting)
            {
                bool bearingLengthChecksPassed = CheckBearingLength(controlSupportLength, minSupportLength,
                    requiredBearingLengthWithWebStiffener, isIJoist, isEndSupp, isHangerCondition,
                    maximumSupportLength, reactionsPassed, productProperties, supportNotes);

                designPassed &= bearingLengthChecksPassed;
            }

            // The load-case component lists are passed empty.
            SupportSolution solution = SupportSolution.NewInstance(minSupportLength,
                requiredBearingLengthWithWebStiffener, controlSupportLength, nodeLocation, lengthUnits,
                posControlReaction, posDesignReaction, negControlReaction, negDesignReaction,
                supportStrengthForce, forceUnits, posLoadDurFactor, posFactoredReactionID,
                negLoadDurFactor, negFactoredReactionID, new List<LoadCaseComponentSolution>(), new List<LoadCaseComponentSolution>(),
                support, designPassed, supportCapacityForce, maximumReaction, maximumClearBearingLength, qPrimeRRatio, isEndSupp, stiffenerNotePresent,
                supportSolutionDesignParams);
            return solution;
        }

        /// <summary>
        /// Determines the calculated control reaction which is a portion of the control ratio.
        /// </summary>
        /// <param name="durationFactor">The wind and seismic design multiplier.</param>
        /// <param name="controlReaction">The control reaction.</param>
        /// <param name="designStandard">The design standard.</param>
        /// <param name="isIJoist">Indicates whether the product is an I-Joist.</param>
        /// <param name="isHangerCondition">Indicates that a hanger is being used.</param>
        /// <returns>The calculated control reaction.</returns>
        internal static float CalculatedControlReaction(float durationFactor, float controlReaction, DesignStandard designStandard, bool isIJoist, bool isHangerCondition)
        {
            //the duration factor does not affect support strength
            if (!isHangerCondition & isIJoist)
            {
                // Non-hanger I-Joists under CSA or NDS scale the control reaction by the duration
                // factor, for example 2000 times 1.15 gives 2300. Every other case returns it
                // unchanged.
                if (designStandard is CsaDesignStandard || designStandard is NdsDesignStandard)
                {
                    controlReaction = durationFactor*controlReaction;
                    //WL6362706: withoutLdf = withLdf/durationFactor
                }
            }
            return controlReaction;
        }

        private static float GetControlBearingLengthForHangingIJoist(float brgLengthRequired,
            float requiredBearingLengthWithWebStiffener, float maximumSupportLength)
        {
            float controlSupportLength;
            // Picks the first requirement that fits within the maximum plus tolerance: without
            // stiffener, then with stiffener, else the maximum itself. With a 2/3 ft maximum,
            // requirements of 0.75 and 0.5 give 0.5.
            if (brgLengthRequired < maximumSupportLength + FragmentUtility.ToleranceDistance_Feet)
            {
                controlSupportLength = brgLengthRequired;
            }
            else if (requiredBearingLengthWithWebStiffener < maximumSupportLength + FragmentUtility.ToleranceDistance_Feet)
            {
                controlSupportLength = requiredBearingLengthWithWebStiffener;
            }
            else
            {
                controlSupportLength = maximumSupportLength;
            }
            return controlSupportLength;
        }

        private static bool IsEndSupport(INode node, IEnumerable<INode> orderedNodes, float supportStart, float supportEnd, bool isLongSupport, float memberLengthInX)
        {
            //StiffMemberAnalysis incorporates vector from truss to the end, so need to see if there's a cantilever on either end, first node
            //if hangar or external supports, no fixed nodes
            // ReSharper disable once RedundantAssignment
            bool isEndSupp = false;
            float tol = FragmentUtility.ToleranceMinimumCantileverLength_Feet;

            // A support starting within the minimum cantilever tolerance of zero, or ending within
            // it of the member length, may be an end support.
            bool canBeStartEndSupport = supportStart < tol;
            bool canBeEndEndSupport = (supportEnd + tol) > memberLengthInX;

            // On a long support only the first node (at the start) or last node (at the end)
            // counts, compared by reference. A short support's node counts whenever either
            // condition holds.
            if (isLongSupport)
            {
                isEndSupp =
                    ((canBeStartEndSupport && (node == orderedNodes.First())) ||
                    (canBeEndEndSupport && (node == orderedNodes.Last())));
            }
            else
            {
                isEndSupp = (canBeStartEndSupport || canBeEndEndSupport);
            }
            return isEndSupp;
        }

        /// <summary>
        /// Helper class to help simplify coding of tuple-based concepts
        /// </summary>
        public class ReactionForcePair
        {
            public ReactionForce PositiveForce { get; set; }

            public ReactionForce NegativeForce { get; set; }
        }

        protected ReactionForcePair ReactionsAtXLoc(float xLoc, IEnumerable<ReactionForce> reactions)
        {
            // Converts horizontal x to the along-member coordinate of the reactions, so 10 ft with
            // cosSlope 0.8 gives 12.5.
            float xLocInAnalogCoords = xLoc/this.cosSlope;
            ReactionForcePair reactionForcePair = new ReactionForcePair();
            //wl7031364 we should be tolerant not to use exact float comparisons.
            IEnumerable<ReactionForce> reactionsAtX = reactions.Where(reaction => Math.Abs(reaction.Location - xLocInAnalogCoords) < FragmentUtility.ToleranceDistance_Feet);
            // A negative vertical magnitude goes to NegativeForce, zero or positive to
            // PositiveForce. If several reactions match one side, the last one wins.
            foreach (ReactionForce currentReactionForce in reactionsAtX)
            {
                if (currentReactionForce.MagnitudeVertical < 0)
                {
                    reactionForcePair.NegativeForce = currentReactionForce;
                }
                else
                {
                    reactionForcePair.PositiveForce = currentReactionForce;
                }
            }

            return reactionForcePair;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Determine if any type of bearing length checks failed
        /// </summary>
        /// <param name="controlSupportLength"></param>
        /// <param name="minSupportLength"></param>
        /// <param name="requiredBearingLengthWithWebStiffener"></param>
        /// <param name="isIJoist"></param>
        /// <param name="isEndSupport"></param>
        /// <param name="isHangerCondition"></param>
        /// <param name="maxAllowedBearingLength"></param>
        /// <param name="reactionsPassed"></param>
        /// <param name="productProperties"></param>
        /// <param name="supportNotes"></param>
        /// <returns></returns>
        private static bool CheckBearingLength(float controlSupportLength, float minSupportLength,
            float requiredBearingLengthWithWebStiffener, bool isIJoist, bool isEndSupport, bool isHangerCondition,
            float maxAllowedBearingLength, bool reactionsPassed, ProductProperties productProperties, IList<Note> supportNotes)
        {
            bool bearingLengthChecksPassed = true;

            float brgLengthRequested;
            if (isIJoist)
            {
                // For an I-Joist hanger whose plain requirement exceeds the control length while
                // the stiffener requirement fits the maximum, a note says only the web-stiffener
                // option was considered.
                if ((isHangerCondition == true) && (minSupportLength > controlSupportLength)
                    && (requiredBearingLengthWithWebStiffener < (maxAllowedBearingLength + FragmentUtility.ToleranceDistance_Feet)))
                {
                    //It would be possible to add a web stiffener
                    supportNotes.Add(SupportSolutionNotes.OnlyWebStiffenerSupportConsidered);
                }

                //need support notes.
                if (!reactionsPassed)
                {
                    double maxCapacityWithoutWebstiffener;
                    double tmp; //value not needed, need GetRequiredIJoistBearingLengthForForce calculation to get Max Cap Without stiffener
                    SupportLocation location = (isEndSupport ? SupportLocation.End : SupportLocation.Intermediate);
                    // Reads the with-stiffener strength for the long classification, falling back
                    // to medium when that gives zero. The stiffener requirement is compared with
                    // it within the distance tolerance to decide the maximum-exceeded note.
                    productProperties.SupportLengthAndStrength(location, SupportLengthClassification.Long,
                        WebStiffenerAtSupport.With, out maxCapacityWithoutWebstiffener, out tmp);
                    if (maxCapacityWithoutWebstiffener == 0d)
                    {
                        //try medium support length
                        productProperties.SupportLengthAndStrength(location, SupportLengthClassification.Medium,
                            WebStiffenerAtSupport.With, out maxCapacityWithoutWebstiffener, out tmp);
                    }

                    if (Math.Abs(requiredBearingLengthWithWebStiffener - maxCapacityWithoutWebstiffener)
                        < FragmentUtility.ToleranceDistance_Feet)
                    {
                        //e.g. Required bearing length exceeds the maximum allowed value ({0:F5} in.) for I-Joist. Bearing length required with web stiffener = {1:F5} in.
                        supportNotes.Add(SupportSolutionNotes.MaxBearingLengthForIJoistExceeded(
                            minSupportLength, requiredBearingLengthWithWebStiffener));
                    }
                }
                // I-Joists are judged on the with-stiffener requirement, other products on the
                // plain minimum length.
                brgLengthRequested = requiredBearingLengthWithWebStiffener;
            }
            else
            {
                brgLengthRequested = minSupportLength;
            }

            // Hangers fail when the requirement exceeds the maximum allowed length. Other supports
            // fail when it exceeds the control length, with an end or intermediate note.
            if (isHangerCondition == true)
            {
                if (brgLengthRequested > (maxAllowedBearingLength + FragmentUtility.ToleranceDistance_Feet))
                {
                    bearingLengthChecksPassed = false;

                    //can't support enough bearing length for connector, add to notes!
                    Note note = isIJoist ? SupportSolutionNotes.ConnectorSupportLengthForIJoistTooLong :
                        SupportSolutionNotes.ConnectLengthForRectanglarProductTooLong;


                    supportNotes.Add(note);
                }
            }
            else if (brgLengthRequested > controlSupportLength + FragmentUtility.ToleranceDistance_Feet)
            {
                if (isEndSupport)
                {
                    supportNotes.Add(SupportSolutionNotes.EndSupportLengthInvalid(controlSupportLength,
                        minSupportLength));
                }
                else
                {
                    supportNotes.Add(SupportSolutionNotes.IntermediateSupportLengthInvalid(controlSupportLength,minSupportLength));
                }

                bearingLengthChecksPassed = false;
            }

            return bearingLengthChecksPassed;
        }

        /// <summary>
        /// Determine if a reaction is too large for the support
        /// </summary>
        /// <param name="designReaction">the reaction affecting the product</param>
        /// <param name="controlReaction">the support strength at the specificied support, if there's a web stiffner, this parameter should have it multiplied</param>
        /// <param name="controlReactionWebStiffener">the added support strength at the specificied support with a web stiffener</param>
        /// <returns></returns>
        private static bool CheckReactions(float designReaction, float controlReaction, float controlReactionWebStiffener)
        {
            // A nonzero web-stiffener strength replaces the control reaction as the limit, and
            // both limits allow the force tolerance. A design reaction of 1005 against 1000 passes
            // only if that tolerance is at least 5 lb.
            if (controlReactionWebStiffener != 0f)
            {
                return designReaction <= (controlReactionWebStiffener +
                        FragmentUtility.ToleranceForce_Pounds);
            }
            else
            {
                return designReaction <= (controlReaction + FragmentUtility.ToleranceForce_Pounds);
            }
        }

        /// <summary>
        /// Gets all of the associated supports for the nodes
        /// </summary>
        /// <param name="supports"></param>
        /// <param name="passThruSupports"></param>
        /// <returns></returns>
        internal static IList<INode> GetNodesForSupports(IEnumerable<ISupport> supports, IEnumerable<ISupport> passThruSupports)
        {
            List<INode> supportNodes = new List<INode>();

            // Concatenates each support's solution nodes in support order. A pass-thru support
            // with a single non-free node contributes it twice.
            foreach (ISupport support in supports)
            {
                supportNodes.AddRange(GetNodesRequiringSupportSolution(support, passThruSupports));
            }

            return supportNodes;
        }

        /// <summary>
        /// Finds all of the concentrated loads while always testing for them at each support node
        /// </summary>
        /// <param name="loads">The list of all possible loads</param>
        /// <param name="cosSlope">The cosine of the slope</param>
        /// <param name="supportNodes">A list of all relevant nodes</param>
        /// <param name="considerLoadDist">Distance to consider loads away from a support node</param>
        /// <param name="concentratedMap">The concentrated loads taggged to a load fragment identifier</param>
        /// <param name="concentratedLocations">The concentrated locations of concentrated loads</param>
        private static void GetConcentratedLoadingOverSupports(ILoadingContainer loads, float cosSlope, IList<INode> supportNodes, float considerLoadDist, out MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> concentratedMap, out List<float> concentratedLocations)
        {
            // The multimap groups loads by fragment identifier according to
            // LoadFragmentIdentifierComparer.
            concentratedMap = new MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad>(new LoadFragmentIdentifierComparer());
            concentratedLocations = new List<float>();

            //grab all concentrated loads
            foreach (IConcentratedLoad concentratedLoad in loads.GetConcentratedLoads())
            {
                //rotate them first if needed
                float xLocation;
                LoadFragmentIdentifier fragmentIdentifier;
                float magnitude;
                // Each load is resolved, using the slope cosine, into a fragment identifier, a
                // horizontal x and a magnitude in the normal direction.
                ProximityLoadAdditionUtility.IdentifyConcentratedLoad(concentratedLoad, cosSlope,
                    LoadApplicationDirection.Normal, out fragmentIdentifier, out xLocation, out magnitude);

                // Loads farther than considerLoadDist from every support node are dropped.
                if (supportNodes.Any(supportNode => Math.Abs(supportNode.Location(LengthMeasurementUnit.Feet) - xLocation) < considerLoadDist))
                {
                    // The stored load keeps the original source, source id and source type
                    // alongside the resolved position and magnitude.
                    OrientedConcentratedLoad orientedConcentratedLoad = new OrientedConcentratedLoad(xLocation, magnitude,
                        LoadApplicationDirection.Normal, concentratedLoad.Source, concentratedLoad.SourceID, concentratedLoad.LoadSourceType);
                    concentratedMap.Add(fragmentIdentifier, orientedConcentratedLoad);
                    // A location within tolerance times cosSlope of one already stored is not
                    // added again. The list is left unsorted here.
                    if (!concentratedLocations.Any(x => Math.Abs(orientedConcentratedLoad.Location - x) < (FragmentUtility.ToleranceDistance_Feet * cosSlope)))
                        concentratedLocations.Add(orientedConcentratedLoad.Location);
                }
            }
        }

        /// <summary>
        /// Gets the nodes that need to be used to compute support solutions
        /// </summary>
        /// <param name="support">A support</param>
        /// <param name="passThruSupports">The available pass thru support options</param>
        /// <returns>An enumerable of nodes</returns>
        internal static IEnumerable<INode> GetNodesRequiringSupportSolution(ISupport support, IEnumerable<ISupport> passThruSupports)
        {
            // Free nodes are excluded and the rest are ordered by x. As an iterator, this reruns
            // on each enumeration.
            IEnumerable<INode> orderedNodes = support.DefaultNodes.Where(n => n.Fixity != SupportFixity.Free)
                .OrderBy(node => node.Location(LengthMeasurementUnit.Feet));

            //Official rule. For a pass thru support, only take the first and last nodes.
            if (passThruSupports != null && passThruSupports.Contains(support))
            {
                // First() throws when a pass-thru support has no non-free node, and a single such
                // node is returned twice.
                yield return orderedNodes.First();
                yield return orderedNodes.Last();
            }
            else
            {
                foreach (INode node in orderedNodes)
                {
                    yield return node;
                }
            }
        }

        #endregion
    }
}
