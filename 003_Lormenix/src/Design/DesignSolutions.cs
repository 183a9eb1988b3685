using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.LoadingDefinitions;
using LormeNix.Support;

namespace Lormenix.Design
{
    // The design solution of a member: one product design solution per product a design engine
    // tried, each with its results, notes and the engine's calculations (which let it be reported
    // again). Solutions are built with the builders below.

    public enum DesignNoteMessageType
    {
        None,
        Info,
        Warning,
        Error,
        Failure,
        // The kinds of the single member design engine (part 184): details of a check, a material
        // that cannot be designed, a trace; and its names of the first ones.
        Details,
        MaterialError,
        Trace,
    }

    /// <summary>
    /// A note of a design (where it is shown and its kind are given with it; no reader asks yet).
    /// </summary>
    public sealed class Note
    {
        private Note(string text, DesignNoteMessageType severity)
        {
            Text = text;
            Severity = severity;
        }

        public string Text { get; private set; }

        public DesignNoteMessageType Severity { get; private set; }

        public static Note NewInstance(string text, bool isStandardNote, bool showNoteOnDesigns, DesignNoteMessageType severity = DesignNoteMessageType.None)
        {
            return new Note(text, severity);
        }
    }

    /// <summary>
    /// A product's design status. Undesigned (also read as NotDesigned and Unknow) is zero: the
    /// material selectors (part 328) take a zero status as "not designed" and show each status
    /// by its value as an image index.
    /// </summary>
    public enum MaterialDesignStatus
    {
        Undesigned,
        Pass,
        Fail,
    }

    public enum FastenerPattern
    {
        NoPattern,
        Aligned,
        Staggered,
    }

    /// <summary>
    /// The multi-ply connection a design found: its description, rows, spacing and pattern.
    /// </summary>
    public sealed class ConnectionResults
    {
        private float _spacing;

        private ConnectionResults()
        {
        }

        public string Description { get; private set; }

        public int Rows { get; private set; }

        public FastenerPattern Pattern { get; private set; }

        public float Spacing(LengthMeasurementUnit lengthUnit)
        {
            return _spacing.ConvertToExternal(lengthUnit);
        }

        public static ConnectionResults NewInstance(string description, int rows, float spacing, LengthMeasurementUnit lengthUnit, FastenerPattern pattern)
        {
            return new ConnectionResults { Description = description, Rows = rows, _spacing = spacing.ConvertToInternal(lengthUnit), Pattern = pattern };
        }
    }

    /// <summary>
    /// What a design engine keeps of its calculation: the serialized calculation (Tag) and the
    /// connection found.
    /// </summary>
    public sealed class DesignCalculations
    {
        private DesignCalculations()
        {
        }

        public byte[] Tag { get; private set; }

        public ConnectionResults ConnectionResults { get; private set; }

        public static DesignCalculations NewInstance(Guid designEngineKey, string description, byte[] tag, ConnectionResults connectionResults)
        {
            return new DesignCalculations { Tag = tag, ConnectionResults = connectionResults };
        }
    }

    public interface IProductDesignSolution
    {
        IProduct Product { get; }

        MaterialDesignStatus DesignStatus { get; }

        IEnumerable<Note> Notes { get; }

        DesignCalculations Calculations { get; }
    }

    /// <summary>
    /// The design of one product. ProductNotes are the notes given to this product; the member has
    /// no notes of its own, so Notes are the same.
    /// </summary>
    public abstract class ProductDesignSolution : IProductDesignSolution
    {
        internal readonly List<Note> notes = new List<Note>();

        public IProduct Product { get; internal set; }

        public MaterialDesignStatus DesignStatus { get; internal set; }

        public DesignCalculations Calculations { get; internal set; }

        public IEnumerable<Note> ProductNotes
        {
            get { return notes; }
        }

        public IEnumerable<Note> Notes
        {
            get { return notes; }
        }
    }

    /// <summary>
    /// A spanning horizontal member: moments and shears (governing first), deflections, supports,
    /// holes, accessories and the ply-to-ply connection.
    /// </summary>
    public sealed class HorizontalSpanningSolution : ProductDesignSolution
    {
        internal readonly List<Moment> moments = new List<Moment>();
        internal readonly List<Shear> shears = new List<Shear>();
        internal readonly List<SupportSolution> supports = new List<SupportSolution>();
        internal readonly List<HoleSolution> holes = new List<HoleSolution>();

        public IEnumerable<Moment> MomentSolutions { get { return moments; } }

        public IEnumerable<Shear> ShearSolutions { get { return shears; } }

        public IEnumerable<SupportSolution> SupportSolutions { get { return supports; } }

        public IEnumerable<HoleSolution> HoleSolutions { get { return holes; } }

        public DeflectionResults LiveLoadDeflection { get; internal set; }

        public DeflectionResults TotalLoadDeflection { get; internal set; }

        public CvcSolution CvcSolution { get; internal set; }

        public AccessoryDetails Accessories { get; internal set; }

        public IPlyToPlySolution PlyToPlySolution { get; internal set; }

        // What the single member design engine (part 184) reports further: the unbraced lengths,
        // the moments and deflections each way, the permanent, elastic, cantilever and bare joist
        // deflections, the results under each load combination, and the ply-to-ply fastening of
        // each zone of the member.

        public float TopUnbracedLength { get; internal set; }

        public float BottomUnbracedLength { get; internal set; }

        public Moment PositiveMoment { get; internal set; }

        public Moment NegativeMoment { get; internal set; }

        public DeflectionResults PermanentDeflection { get; internal set; }

        public DeflectionResults ElasticDeflection { get; internal set; }

        public DeflectionResults PositiveTotalLoadDeflection { get; internal set; }

        public DeflectionResults NegativeTotalLoadDeflection { get; internal set; }

        public DeflectionResults PositiveLiveLoadDeflection { get; internal set; }

        public DeflectionResults NegativeLiveLoadDeflection { get; internal set; }

        public DeflectionResults CantileverLoadDeflection { get; internal set; }

        internal readonly List<DeflectionResults> bareJoistDeflections = new List<DeflectionResults>();

        public IEnumerable<DeflectionResults> BareJoistLoadDeflections { get { return bareJoistDeflections; } }

        internal readonly Dictionary<LoadCombinationIdentifier, LoadingDesignResults> combinationResults = new Dictionary<LoadCombinationIdentifier, LoadingDesignResults>();

        public Dictionary<LoadCombinationIdentifier, LoadingDesignResults> DesignResultsPerLoadCombination { get { return combinationResults; } }

        public IReadOnlyDictionary<LineSeg2D, ConnectorResultsPerFastenerTypeCollection> PlyToPlySolutions { get; internal set; }

        public IEnumerable<string> QPrimeRTraceSupportIds { get; internal set; }
    }

    /// <summary>
    /// The results of a spanning member under one load combination: shear, moments each way, the
    /// deflections of each consideration and the supports.
    /// </summary>
    public sealed class LoadingDesignResults
    {
        internal readonly List<SupportSolution> supports = new List<SupportSolution>();
        internal readonly Dictionary<DeflectionConsideration, DeflectionResults[]> deflections = new Dictionary<DeflectionConsideration, DeflectionResults[]>();

        public Shear Shear { get; internal set; }

        public Moment PositiveMoment { get; internal set; }

        public Moment NegativeMoment { get; internal set; }

        public IEnumerable<SupportSolution> SupportSolutions { get { return supports; } }

        /// <summary>The cantilever length, cantilever span and other span deflections of a consideration.</summary>
        public IReadOnlyDictionary<DeflectionConsideration, DeflectionResults[]> Deflections { get { return deflections; } }
    }

    /// <summary>
    /// What a deflection is taken under: the total load at its location, a cantilever, a bare joist
    /// under live load, the elastic (non-creep) part, the live load alone. LIVE, ELASTIC and
    /// BARE_JOIST name the considerations whose governing combination is kept apart.
    /// </summary>
    public enum DeflectionConsideration
    {
        LOCATION,
        CANTILEVER,
        BARELL,
        ELASTICLOCATION,
        LLOCATION,
    }

    /// <summary>
    /// A fully supported horizontal member, passing while its critical loads do.
    /// </summary>
    public sealed class HorizontalCapacitySolution : ProductDesignSolution
    {
    }

    /// <summary>
    /// A column, passing while its slenderness, deflections, interaction formulas and crushing do.
    /// </summary>
    public sealed class ColumnSolution : ProductDesignSolution
    {
    }

    /// <summary>
    /// Builds a product design solution. Its status is Pass unless a result added fails, or the
    /// engine's own verdict is given with OverridePassFail.
    /// </summary>
    public abstract class ProductDesignSolutionBuilder
    {
        private bool? _passOverride;
        private bool _resultsPass = true;

        internal void Restart()
        {
            _passOverride = null;
            _resultsPass = true;
        }

        internal abstract ProductDesignSolution Solution { get; }

        public void SetProduct(IProduct product)
        {
            Solution.Product = product;
        }

        public void OverridePassFail(bool pass)
        {
            _passOverride = pass;
        }

        public void SetDesignCalculations(DesignCalculations calculations)
        {
            Solution.Calculations = calculations;
        }

        public void AddNote(Note note)
        {
            Solution.notes.Add(note);
        }

        internal T Result<T>(T result, bool pass)
        {
            _resultsPass &= pass;
            return result;
        }

        internal void Finish()
        {
            Solution.DesignStatus = (_passOverride ?? _resultsPass) ? MaterialDesignStatus.Pass : MaterialDesignStatus.Fail;
        }
    }

    /// <summary>
    /// Creating the solution starts the builder afresh, so one builder can serve several products.
    /// </summary>
    public abstract class ProductDesignSolutionBuilder<TSolution> : ProductDesignSolutionBuilder where TSolution : ProductDesignSolution, new()
    {
        internal TSolution solution = new TSolution();

        internal override ProductDesignSolution Solution { get { return solution; } }

        public TSolution CreateSolution()
        {
            Finish();
            TSolution created = solution;
            solution = new TSolution();
            Restart();
            return created;
        }
    }

    public sealed class HorizontalSpanningSolutionBuilder : ProductDesignSolutionBuilder<HorizontalSpanningSolution>
    {
        public void AddMoment(Moment moment) { solution.moments.Add(Result(moment, moment.Pass)); }

        public void AddShear(Shear shear) { solution.shears.Add(Result(shear, shear.Pass)); }

        public void AddLiveLoadDeflection(DeflectionResults deflection) { solution.LiveLoadDeflection = Result(deflection, deflection.Pass); }

        public void AddTotalLoadDeflection(DeflectionResults deflection) { solution.TotalLoadDeflection = Result(deflection, deflection.Pass); }

        public void SetCvcSolution(CvcSolution cvcSolution) { solution.CvcSolution = cvcSolution; }

        public void AddSupportSolution(SupportSolution support) { solution.supports.Add(Result(support, support.Pass)); }

        public void AddHoleSolution(HoleSolution hole) { solution.holes.Add(Result(hole, hole.Pass)); }

        public void AddCriticalConcentratedLoad(CriticalConcentratedLoad load) { Result(load, load.Pass); }

        public void AddCriticalDistributedLoad(CriticalDistributedLoad load) { Result(load, load.Pass); }

        public void SetAccessories(AccessoryDetails accessories) { solution.Accessories = accessories; }

        public void SetPlyToPlySolution(IPlyToPlySolution plyToPlySolution) { solution.PlyToPlySolution = plyToPlySolution; }

        public void SetTopUnbracedLength(float length) { solution.TopUnbracedLength = length; }

        public void SetBottomUnbracedLength(float length) { solution.BottomUnbracedLength = length; }

        public void AddPositiveMoment(Moment moment) { solution.PositiveMoment = Result(moment, moment.Pass); }

        public void AddNegativeMoment(Moment moment) { solution.NegativeMoment = Result(moment, moment.Pass); }

        // A deflection not found (null) is not set and does not fail the product.

        public void SetPermanentDeflection(DeflectionResults deflection) { solution.PermanentDeflection = Checked(deflection); }

        public void SetElasticDeflection(DeflectionResults deflection) { solution.ElasticDeflection = Checked(deflection); }

        public void AddPositiveTotalLoadDeflection(DeflectionResults deflection) { solution.PositiveTotalLoadDeflection = Checked(deflection); }

        public void AddNegativeTotalLoadDeflection(DeflectionResults deflection) { solution.NegativeTotalLoadDeflection = Checked(deflection); }

        public void AddPositiveLiveLoadDeflection(DeflectionResults deflection) { solution.PositiveLiveLoadDeflection = Checked(deflection); }

        public void AddNegativeLiveLoadDeflection(DeflectionResults deflection) { solution.NegativeLiveLoadDeflection = Checked(deflection); }

        public void AddCantileverLoadDeflection(DeflectionResults deflection) { solution.CantileverLoadDeflection = Checked(deflection); }

        public void AddBareJoistLoadDeflection(DeflectionResults deflection)
        {
            if (deflection != null)
                solution.bareJoistDeflections.Add(Checked(deflection));
        }

        private DeflectionResults Checked(DeflectionResults deflection)
        {
            return deflection == null ? null : Result(deflection, deflection.Pass);
        }

        /// <summary>Set false when the plies of a multi-ply member cannot carry a load between them.</summary>
        public bool PassMultiplePlyCheck { set { Result(value, value); } }

        /// <summary>Set false when the member has more plies than the product allows.</summary>
        public bool PassMaxPliesCheck { set { Result(value, value); } }

        public void SetPlyToPlySolutions(IDictionary<LineSeg2D, ConnectorResultsPerFastenerTypeCollection> sectionSolutions)
        {
            solution.PlyToPlySolutions = new Dictionary<LineSeg2D, ConnectorResultsPerFastenerTypeCollection>(sectionSolutions);
        }

        public void SetShearSolutionForLoadCombination(Shear shear, LoadCombinationIdentifier combination) { ResultsUnder(combination).Shear = shear; }

        public void SetMomentSolutionsForLoadCombination(Moment positiveMoment, Moment negativeMoment, LoadCombinationIdentifier combination)
        {
            LoadingDesignResults results = ResultsUnder(combination);
            results.PositiveMoment = positiveMoment;
            results.NegativeMoment = negativeMoment;
        }

        public void SetDeflectionSolutionsForLoadCombination(DeflectionResults cantileverLength, DeflectionResults cantileverSpan, DeflectionResults span, LoadCombinationIdentifier combination, DeflectionConsideration consideration)
        {
            ResultsUnder(combination).deflections[consideration] = new[] { cantileverLength, cantileverSpan, span };
        }

        public void AddSupportSolutionForLoadCombination(SupportSolution support, LoadCombinationIdentifier combination) { ResultsUnder(combination).supports.Add(support); }

        /// <summary>The supports whose secondary bearing (Q'r) was checked, for the design trace.</summary>
        public void AddQPrimeRNote_Trace(IEnumerable<string> supportIds) { solution.QPrimeRTraceSupportIds = supportIds.ToList(); }

        private LoadingDesignResults ResultsUnder(LoadCombinationIdentifier combination)
        {
            LoadingDesignResults results;
            if (!solution.combinationResults.TryGetValue(combination, out results))
            {
                results = new LoadingDesignResults();
                solution.combinationResults.Add(combination, results);
            }
            return results;
        }
    }

    public sealed class HorizontalCapacitySolutionBuilder : ProductDesignSolutionBuilder<HorizontalCapacitySolution>
    {
        public void AddCriticalConcentratedLoad(CriticalConcentratedLoad load) { Result(load, load.Pass); }

        public void AddCriticalDistributedLoad(CriticalDistributedLoad load) { Result(load, load.Pass); }
    }

    /// <summary>
    /// A column's results only decide its pass.
    /// </summary>
    public sealed class ColumnSolutionBuilder : ProductDesignSolutionBuilder<ColumnSolution>
    {
        public void SetBeamSlendernessRatio(SlendernessRatio ratio) { Result(ratio, ratio.Pass); }

        public void SetColumnSlendernessRatio(SlendernessRatio ratio) { Result(ratio, ratio.Pass); }

        public void SetDeflectionInStrongAxis(DeflectionResults deflection) { Result(deflection, deflection.Pass); }

        public void SetDeflectionInWeakAxis(DeflectionResults deflection) { Result(deflection, deflection.Pass); }

        public void AddInteractionFormula(InteractionResults interaction) { Result(interaction, interaction.Pass); }

        public void SetCrushingResults(CrushingResults crushing) { Result(crushing, crushing.Pass); }
    }

    public interface IDesignSolution : IDesignStatusResults
    {
        /// <summary>
        /// The solution of the product of that material, rotation, plies and spacing, or null.
        /// </summary>
        IProductDesignSolution GetProductDesignSolution(Guid materialId, bool isRotated, int plies, float onCenterSpacing, LengthMeasurementUnit lengthUnit);
    }

    /// <summary>
    /// The design of a member: the solutions of the products tried for it.
    /// </summary>
    public sealed class MemberDesignSolution : IDesignSolution
    {
        private const float SpacingTolerance = 0.0001f;
        private readonly List<IProductDesignSolution> _solutions;

        internal MemberDesignSolution(IEnumerable<IProductDesignSolution> solutions)
        {
            _solutions = solutions.ToList();
        }

        internal MemberDesignSolution(IEnumerable<IProductDesignSolution> solutions, IEnumerable<Note> notes, IEnumerable<KeyValuePair<ISupport, object>> reactions)
            : this(solutions)
        {
            Notes = notes.ToList();
            Reactions = reactions.ToList();
        }

        public IEnumerable<IProductDesignSolution> ProductDesignSolutions { get { return _solutions; } }

        /// <summary>The notes of the member as a whole (for example, why no product was designed).</summary>
        public IEnumerable<Note> Notes { get; private set; } = Enumerable.Empty<Note>();

        /// <summary>The unfactored reactions found at each support.</summary>
        public IEnumerable<KeyValuePair<ISupport, object>> Reactions { get; private set; } = Enumerable.Empty<KeyValuePair<ISupport, object>>();

        public IProductDesignSolution GetProductDesignSolution(Guid materialId, bool isRotated, int plies, float onCenterSpacing, LengthMeasurementUnit lengthUnit)
        {
            return _solutions.FirstOrDefault(s => s.Product != null
                && s.Product.MaterialDetails.ID == materialId
                && s.Product.IsRotated == isRotated
                && s.Product.Plies == plies
                && Math.Abs(s.Product.OnCenterSpacing(lengthUnit) - onCenterSpacing) < SpacingTolerance);
        }

        /// <summary>
        /// The design status of the product at those plies and spacing (flat: the product laid on
        /// its side, as a rotated product is); undesigned when the member's design did not try it.
        /// </summary>
        public MaterialDesignStatus GetProductDesignStatus(Guid productId, bool isFlat, byte plies, float spacing, LengthMeasurementUnit spacingUnit)
        {
            IProductDesignSolution solution = GetProductDesignSolution(productId, isFlat, plies, spacing, spacingUnit);
            return solution == null ? MaterialDesignStatus.Undesigned : solution.DesignStatus;
        }
    }

    /// <summary>
    /// Gathers the product solutions of a member; creating the member's solution starts the builder
    /// afresh, so one builder can serve several members.
    /// </summary>
    public sealed class SolutionBuilder
    {
        private readonly List<IProductDesignSolution> _solutions = new List<IProductDesignSolution>();
        private readonly List<Note> _notes = new List<Note>();
        private readonly List<KeyValuePair<ISupport, object>> _reactions = new List<KeyValuePair<ISupport, object>>();

        public void AddProductDesignSolution(IProductDesignSolution solution)
        {
            _solutions.Add(solution);
        }

        public void AddNote(Note note)
        {
            _notes.Add(note);
        }

        /// <summary>
        /// A reaction at a support (the truss model's IModeledReaction, of an assembly above this one).
        /// </summary>
        public void AddReaction(object reaction, ISupport support)
        {
            _reactions.Add(new KeyValuePair<ISupport, object>(support, reaction));
        }

        public MemberDesignSolution CreateMemberDesignSolution()
        {
            var solution = new MemberDesignSolution(_solutions, _notes, _reactions);
            _solutions.Clear();
            _notes.Clear();
            _reactions.Clear();
            return solution;
        }
    }
}
