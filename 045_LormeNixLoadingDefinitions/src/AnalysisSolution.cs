using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Support;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The analysis of one load fragment: the solution at each node, the shear diagram along the
    /// member and the bending stiffness (EI) it was solved with. The moment diagram is the shear
    /// integrated along the member (sagging positive, a fixed node's reaction moment a jump); the
    /// deflection diagram is the moment over EI integrated twice, held to the displacements the
    /// analysis found at the first and last nodes (upward positive). Positions along the member are
    /// the nodes' horizontal ones over cosSlope.
    /// </summary>
    public class AnalysisSolution
    {
        private Diagram<Polynomial> moment;
        private Diagram<Polynomial> deflection;

        public AnalysisSolution(List<AnalysisNodeSolution> nodeSolutions, Diagram<Polynomial> shear, float ei)
            : this(nodeSolutions, shear, ei, 1f)
        {
        }

        public AnalysisSolution(List<AnalysisNodeSolution> nodeSolutions, Diagram<Polynomial> shear, float ei, float cosSlope)
        {
            NodeSolutions = nodeSolutions;
            Shear = shear;
            EI = ei;
            CosSlope = cosSlope;
        }

        public List<AnalysisNodeSolution> NodeSolutions { get; private set; }

        public Diagram<Polynomial> Shear { get; private set; }

        public float EI { get; private set; }

        public float CosSlope { get; private set; }

        public Diagram<Polynomial> Moment
        {
            get { return moment ?? (moment = CreateMomentDiagram()); }
        }

        public Diagram<Polynomial> Deflection
        {
            get { return deflection ?? (deflection = CreateDeflectionDiagram()); }
        }

        private Diagram<Polynomial> CreateMomentDiagram()
        {
            List<float> keys = Shear.Bounds.ToList();
            var equations = new List<Polynomial>();
            float atStart = 0f;
            for (int i = 0; i < Shear.NumberOfEquations; i++)
            {
                float start = keys[i];
                atStart -= NodeMomentAt(start);
                Polynomial equation = Integral(Shear.GetEquation(i), start, atStart);
                equations.Add(equation);
                atStart = equation.Y(keys[i + 1]);
            }
            return new Diagram<Polynomial>(keys, equations);
        }

        private float NodeMomentAt(float location)
        {
            return NodeSolutions.Where(node => Math.Abs(node.Location / CosSlope - location) < FragmentUtility.ToleranceDistance_Feet).Sum(node => node.Moment);
        }

        private Diagram<Polynomial> CreateDeflectionDiagram()
        {
            Diagram<Polynomial> moments = Moment;
            List<float> keys = moments.Bounds.ToList();
            var slopes = new List<Polynomial>();
            var deflections = new List<Polynomial>();
            float slope = 0f, deflectionAtStart = 0f;
            for (int i = 0; i < moments.NumberOfEquations; i++)
            {
                Polynomial slopeEquation = Integral(moments.GetEquation(i) * (1f / EI), keys[i], slope);
                Polynomial deflectionEquation = Integral(slopeEquation, keys[i], deflectionAtStart);
                slopes.Add(slopeEquation);
                deflections.Add(deflectionEquation);
                slope = slopeEquation.Y(keys[i + 1]);
                deflectionAtStart = deflectionEquation.Y(keys[i + 1]);
            }
            if (deflections.Count == 0 || NodeSolutions.Count == 0)
            {
                return new Diagram<Polynomial>(keys, deflections);
            }

            // The free line c0 + c1 x that takes the deflections to the analysis's node values.
            var particular = new Diagram<Polynomial>(keys, deflections);
            AnalysisNodeSolution first = NodeSolutions.First();
            AnalysisNodeSolution last = NodeSolutions.Last();
            float x0 = first.Location / CosSlope, x1 = last.Location / CosSlope;
            float c1, c0;
            if (Math.Abs(x1 - x0) > FragmentUtility.ToleranceDistance_Feet)
            {
                c1 = ((last.Displacement - particular.Y(x1)) - (first.Displacement - particular.Y(x0))) / (x1 - x0);
            }
            else
            {
                c1 = first.Rotation - new Diagram<Polynomial>(keys, slopes).Y(x0);
            }
            c0 = first.Displacement - particular.Y(x0) - c1 * x0;
            var line = new Polynomial(new[] { c0, c1 });
            return new Diagram<Polynomial>(keys, deflections.Select(equation => equation + line));
        }

        /// <summary>The integral of an equation that takes the value atStart at start.</summary>
        private static Polynomial Integral(Polynomial equation, float start, float atStart)
        {
            var coefficients = new float[equation.Size + 1];
            for (int power = 0; power < equation.Size; power++)
            {
                coefficients[power + 1] = equation.Constant(power) / (power + 1);
            }
            var integral = new Polynomial(coefficients);
            coefficients[0] = atStart - integral.Y(start);
            return new Polynomial(coefficients);
        }
    }

    /// <summary>
    /// Sums the analyses of several fragments, each scaled by its factor: the node solutions node
    /// by node, the shear diagrams over the keys of all (a diagram adds nothing outside its own).
    /// </summary>
    public class AnalysisSolutionBuilder : ILoadObjectBuilder<AnalysisSolution>
    {
        private readonly float ea;
        private readonly float ei;
        private readonly AnalysisNodeSolutionBuilder nodes = new AnalysisNodeSolutionBuilder();
        private readonly List<KeyValuePair<Diagram<Polynomial>, float>> shears = new List<KeyValuePair<Diagram<Polynomial>, float>>();
        private float cosSlope = 1f;

        public AnalysisSolutionBuilder(float ea, float ei)
        {
            this.ea = ea;
            this.ei = ei;
        }

        public void Add(IEnumerable<AnalysisSolution> loadObject, float scale)
        {
            foreach (AnalysisSolution solution in loadObject)
            {
                nodes.Add(new[] { solution.NodeSolutions }, scale);
                shears.Add(new KeyValuePair<Diagram<Polynomial>, float>(solution.Shear, scale));
                cosSlope = solution.CosSlope;
            }
        }

        public void Add(IEnumerable<AnalysisSolution> loadObject)
        {
            Add(loadObject, 1f);
        }

        public AnalysisSolution Create()
        {
            List<float> keys = new List<float>();
            foreach (float key in shears.SelectMany(shear => shear.Key.Bounds).OrderBy(key => key))
            {
                if (keys.Count == 0 || key - keys[keys.Count - 1] > FragmentUtility.ToleranceDistance_Feet)
                {
                    keys.Add(key);
                }
            }
            var equations = new List<Polynomial>();
            for (int i = 0; i + 1 < keys.Count; i++)
            {
                float middle = (keys[i] + keys[i + 1]) / 2f;
                Polynomial sum = new Polynomial(new[] { 0f });
                foreach (KeyValuePair<Diagram<Polynomial>, float> shear in shears)
                {
                    if (shear.Key.NumberOfEquations > 0 && middle > shear.Key.Bounds.First() && middle < shear.Key.DiagramExtent)
                    {
                        sum = sum + shear.Key.GetEquationAtX(middle) * shear.Value;
                    }
                }
                equations.Add(sum);
            }
            if (keys.Count == 1)
            {
                keys.Clear();
            }
            var solution = new AnalysisSolution(nodes.Create().ToList(), new Diagram<Polynomial>(keys, equations), ei, cosSlope);
            shears.Clear();
            return solution;
        }

        public ILoadObjectBuilder<AnalysisSolution> Copy()
        {
            return new AnalysisSolutionBuilder(ea, ei);
        }
    }

    /// <summary>
    /// Sums analog loads: every load of every object added, scaled by its factor.
    /// </summary>
    public class AnalogLoadObjectBuilder : ILoadObjectBuilder<IEnumerable<IAnalogLoad>>
    {
        private List<IAnalogLoad> loads = new List<IAnalogLoad>();

        public void Add(IEnumerable<IEnumerable<IAnalogLoad>> loadObject, float scale)
        {
            foreach (IAnalogLoad load in loadObject.SelectMany(analogLoads => analogLoads))
            {
                var concentrated = load as IConcentratedAnalogLoad;
                var distributed = load as IDistributedAnalogLoad;
                if (concentrated != null)
                {
                    loads.Add(new ConcentratedAnalogLoad(concentrated.Location, concentrated.MagnitudeNormal * scale, concentrated.MagnitudeAxial * scale));
                }
                else if (distributed != null)
                {
                    loads.Add(new DistributedAnalogLoad(distributed.Start, distributed.End, distributed.StartMagnitudeNormal * scale, distributed.StartMagnitudeAxial * scale,
                        distributed.EndMagnitudeNormal * scale, distributed.EndMagnitudeAxial * scale));
                }
            }
        }

        public void Add(IEnumerable<IEnumerable<IAnalogLoad>> loadObject)
        {
            Add(loadObject, 1f);
        }

        public IEnumerable<IAnalogLoad> Create()
        {
            List<IAnalogLoad> result = loads;
            loads = new List<IAnalogLoad>();
            return result;
        }

        public ILoadObjectBuilder<IEnumerable<IAnalogLoad>> Copy()
        {
            return new AnalogLoadObjectBuilder();
        }
    }
}
