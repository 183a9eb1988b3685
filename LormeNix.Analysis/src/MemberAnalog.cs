using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.Support;

namespace LormeNix.Analysis
{
    /// <summary>
    /// A member as a beam of elements between consecutive nodes, with two degrees of freedom at
    /// each node: vertical displacement, then rotation. A supporting node (Pinned, NoneFree,
    /// EndFixed) holds its displacement and an EndFixed node its rotation too. Displacements holds,
    /// per node and degree of freedom, 0 for a held one and otherwise its 1-based equation number,
    /// counted node by node. The member's ends are nodes too.
    /// </summary>
    public sealed class MemberAnalog
    {
        // 1/32 inch: a support within it of an end stands at the end.
        private const float EndTolerance_Feet = 0.0026041667f;

        private readonly float length;
        private readonly float slope;
        private readonly List<INode> nodes;

        private MemberAnalog(float length, float slope, IEnumerable<INode> nodes, LengthMeasurementUnit lengthUnit, AngleMeasurementUnit angleUnit)
        {
            this.length = length.ConvertToInternal(lengthUnit);
            this.slope = slope.ConvertToInternal(angleUnit);
            this.nodes = nodes.OrderBy(node => node.Location(LengthMeasurementUnit.Feet)).ToList();
            // The analog runs from the member's start to its end (the load fragments are clamped
            // to that range): an end that no support reaches gets a cantilever node of its own.
            float lengthInFeet = length.ConvertToInternal(lengthUnit).ConvertToExternal(LengthMeasurementUnit.Feet);
            if (this.nodes.Count > 0 && this.nodes[0].Location(LengthMeasurementUnit.Feet) > EndTolerance_Feet)
            {
                this.nodes.Insert(0, Node.NewInstance(0f, SupportFixity.Cantilever, false, LengthMeasurementUnit.Feet));
            }
            if (this.nodes.Count > 0 && this.nodes[this.nodes.Count - 1].Location(LengthMeasurementUnit.Feet) < lengthInFeet - EndTolerance_Feet)
            {
                this.nodes.Add(Node.NewInstance(lengthInFeet, SupportFixity.Cantilever, false, LengthMeasurementUnit.Feet));
            }

            Displacements = new int[this.nodes.Count, DispPerNode];
            int equation = 0;
            for (int i = 0; i < this.nodes.Count; i++)
            {
                SupportFixity fixity = this.nodes[i].Fixity;
                bool displacementHeld = fixity == SupportFixity.Pinned || fixity == SupportFixity.NoneFree || fixity == SupportFixity.EndFixed;
                Displacements[i, 0] = displacementHeld ? 0 : ++equation;
                Displacements[i, 1] = fixity == SupportFixity.EndFixed ? 0 : ++equation;
            }
            TotalDOF = equation;

            // The half bandwidth is the largest gap between two equation numbers of one element.
            for (int element = 0; element < TotalElements; element++)
            {
                int[] equations = { Displacements[element, 0], Displacements[element, 1], Displacements[element + 1, 0], Displacements[element + 1, 1] };
                int[] free = equations.Where(e => e != 0).ToArray();
                if (free.Length > 0)
                {
                    HalfBW = Math.Max(HalfBW, free.Max() - free.Min());
                }
            }
        }

        public static MemberAnalog NewInstance(float length, float slope, IEnumerable<INode> nodes, LengthMeasurementUnit lengthUnit, AngleMeasurementUnit angleUnit)
        {
            return new MemberAnalog(length, slope, nodes, lengthUnit, angleUnit);
        }

        public float Length(LengthMeasurementUnit lengthUnit)
        {
            return length.ConvertToExternal(lengthUnit);
        }

        public float Slope(AngleMeasurementUnit angleUnit)
        {
            return slope.ConvertToExternal(angleUnit);
        }

        /// <summary>The nodes in order of location.</summary>
        public IEnumerable<INode> Nodes
        {
            get { return nodes; }
        }

        public int DispPerNode
        {
            get { return 2; }
        }

        public int TotalElements
        {
            get { return nodes.Count - 1; }
        }

        public int TotalDisplacements
        {
            get { return nodes.Count * DispPerNode; }
        }

        /// <summary>The number of free degrees of freedom, the equations to solve.</summary>
        public int TotalDOF { get; private set; }

        public int HalfBW { get; private set; }

        public int[,] Displacements { get; private set; }
    }
}
