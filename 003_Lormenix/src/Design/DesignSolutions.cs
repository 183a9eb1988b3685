using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;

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
    }

    /// <summary>
    /// A note of a design (where it is shown and its kind are given with it; no reader asks yet).
    /// </summary>
    public sealed class Note
    {
        private Note(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public static Note NewInstance(string text, bool includeInDesignSummary, bool includeInMemberReport, DesignNoteMessageType messageType = DesignNoteMessageType.None)
        {
            return new Note(text);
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
        NotDesigned = Undesigned,
        Unknow = Undesigned,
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

    public abstract class ProductDesignSolutionBuilder<TSolution> : ProductDesignSolutionBuilder where TSolution : ProductDesignSolution, new()
    {
        internal readonly TSolution solution = new TSolution();

        internal override ProductDesignSolution Solution { get { return solution; } }

        public TSolution CreateSolution()
        {
            Finish();
            return solution;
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

    public interface IDesignSolution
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

        public IProductDesignSolution GetProductDesignSolution(Guid materialId, bool isRotated, int plies, float onCenterSpacing, LengthMeasurementUnit lengthUnit)
        {
            return _solutions.FirstOrDefault(s => s.Product != null
                && s.Product.MaterialDetails.ID == materialId
                && s.Product.IsRotated == isRotated
                && s.Product.Plies == plies
                && Math.Abs(s.Product.OnCenterSpacing(lengthUnit) - onCenterSpacing) < SpacingTolerance);
        }
    }

    /// <summary>
    /// Gathers the product solutions of a member; creating the member's solution starts the builder
    /// afresh, so one builder can serve several members.
    /// </summary>
    public sealed class SolutionBuilder
    {
        private readonly List<IProductDesignSolution> _solutions = new List<IProductDesignSolution>();

        public void AddProductDesignSolution(IProductDesignSolution solution)
        {
            _solutions.Add(solution);
        }

        public MemberDesignSolution CreateMemberDesignSolution()
        {
            var solution = new MemberDesignSolution(_solutions);
            _solutions.Clear();
            return solution;
        }
    }
}
