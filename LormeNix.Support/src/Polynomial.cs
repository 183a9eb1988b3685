using System;
using System.Linq;

namespace LormeNix.Support
{
    /// <summary>
    /// A polynomial in x held by its coefficients, lowest power first: { 5, -5 } is 5 - 5x.
    /// </summary>
    public class Polynomial
    {
        private readonly float[] coefficients;

        public Polynomial(float[] coefficients)
        {
            this.coefficients = (float[])coefficients.Clone();
        }

        public Polynomial(Polynomial other)
            : this(other.coefficients)
        {
        }

        /// <summary>The value at x.</summary>
        public float Y(float x)
        {
            double y = 0;
            for (int i = coefficients.Length - 1; i >= 0; i--)
            {
                y = y * x + coefficients[i];
            }
            return (float)y;
        }

        /// <summary>True when every coefficient matches within 1e-4, a missing one counting as 0.</summary>
        public bool SameEquation(Polynomial other)
        {
            int count = Math.Max(coefficients.Length, other.coefficients.Length);
            return Enumerable.Range(0, count).All(i => Math.Abs(Coefficient(i) - other.Coefficient(i)) < 1e-4f);
        }

        private float Coefficient(int power)
        {
            return power < coefficients.Length ? coefficients[power] : 0f;
        }

        /// <summary>The number of coefficients: the order plus one.</summary>
        public int Size
        {
            get { return coefficients.Length; }
        }

        /// <summary>The coefficient of x to the given power (0 past the last).</summary>
        public float Constant(int power)
        {
            return Coefficient(power);
        }

        /// <summary>The derivative: { 5, -5 } gives { -5 }; a constant gives { 0 }.</summary>
        public Polynomial GetDerivative()
        {
            if (coefficients.Length <= 1)
            {
                return new Polynomial(new float[] { 0f });
            }
            return new Polynomial(Enumerable.Range(1, coefficients.Length - 1).Select(i => i * coefficients[i]).ToArray());
        }

        public static Polynomial operator *(Polynomial a, float factor)
        {
            return new Polynomial(a.coefficients.Select(c => c * factor).ToArray());
        }

        public static Polynomial operator +(Polynomial a, Polynomial b)
        {
            return Combine(a, b, 1f);
        }

        public static Polynomial operator -(Polynomial a, Polynomial b)
        {
            return Combine(a, b, -1f);
        }

        private static Polynomial Combine(Polynomial a, Polynomial b, float sign)
        {
            int count = Math.Max(a.coefficients.Length, b.coefficients.Length);
            return new Polynomial(Enumerable.Range(0, count).Select(i => a.Coefficient(i) + sign * b.Coefficient(i)).ToArray());
        }
    }
}
