using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Support
{
    /// <summary>
    /// A piecewise diagram along a member: equation j holds from key j to key j + 1, so n keys
    /// carry n - 1 equations.
    /// </summary>
    public class Diagram<T> where T : Polynomial
    {
        private readonly List<float> keys;
        private readonly List<T> equations;

        public Diagram(IEnumerable<float> keys, IEnumerable<T> equations)
        {
            this.keys = keys.ToList();
            this.equations = equations.ToList();
        }

        public int NumberOfEquations
        {
            get { return equations.Count; }
        }

        /// <summary>The keys between which the equations hold, first to last.</summary>
        public IEnumerable<float> Bounds
        {
            get { return keys; }
        }

        /// <summary>Where the diagram ends: its last key (0 when it has none).</summary>
        public float DiagramExtent
        {
            get { return keys.Count == 0 ? 0f : keys[keys.Count - 1]; }
        }

        public T GetEquation(int index)
        {
            return equations[index];
        }

        public float GetEquationStartLocation(int index)
        {
            return keys[index];
        }

        public float GetEquationEndLocation(int index)
        {
            return keys[index + 1];
        }

        /// <summary>
        /// The equation whose range holds x; at a key the later equation, and past either end the
        /// nearest one. None when the diagram has no equations.
        /// </summary>
        public T GetEquationAtX(float x)
        {
            int index = 0;
            while (index < equations.Count - 1 && x >= keys[index + 1])
            {
                index++;
            }
            return equations.Count == 0 ? null : equations[index];
        }

        /// <summary>The diagram's value at x.</summary>
        public float Y(float x)
        {
            return GetEquationAtX(x).Y(x);
        }
    }
}
