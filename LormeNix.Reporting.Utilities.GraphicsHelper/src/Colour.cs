using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.Utilities.GraphicsHelper
{
    /// <summary>
    /// A colour as red, green, blue and alpha (opacity) components of 0 to 255.
    /// </summary>
    public struct Colour : IComparable<Colour>, IEquatable<Colour>
    {
        public Colour(byte red, byte green, byte blue)
            : this(red, green, blue, 255)
        {
        }

        public Colour(byte red, byte green, byte blue, byte alpha)
        {
            Red = red;
            Green = green;
            Blue = blue;
            Alpha = alpha;
        }

        /// <summary>A named colour (such as "Red" or "DarkGreen"); an unknown name gives black.</summary>
        public Colour(string name)
        {
            System.Drawing.Color known = System.Drawing.Color.FromName(name ?? string.Empty);
            Red = known.R;
            Green = known.G;
            Blue = known.B;
            Alpha = known.IsKnownColor ? known.A : (byte)255;
        }

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public byte Alpha { get; }

        public static Colour Black => new Colour(0, 0, 0);
        public static Colour White => new Colour(255, 255, 255);
        public static Colour Transparent => new Colour(255, 255, 255, 0);

        /// <summary>Orders colours by red, green, blue and then alpha.</summary>
        public static readonly IComparer<Colour> CompareByAllComponents = Comparer<Colour>.Create((a, b) => a.CompareTo(b));

        public int CompareTo(Colour other)
        {
            int result = Red.CompareTo(other.Red);
            if (result == 0) result = Green.CompareTo(other.Green);
            if (result == 0) result = Blue.CompareTo(other.Blue);
            if (result == 0) result = Alpha.CompareTo(other.Alpha);
            return result;
        }

        public bool Equals(Colour other) => CompareTo(other) == 0;
        public override bool Equals(object obj) => obj is Colour other && Equals(other);
        public override int GetHashCode() => (Alpha << 24) | (Red << 16) | (Green << 8) | Blue;
        public static bool operator ==(Colour a, Colour b) => a.Equals(b);
        public static bool operator !=(Colour a, Colour b) => !a.Equals(b);
        public override string ToString() => $"#{Alpha:X2}{Red:X2}{Green:X2}{Blue:X2}";
    }
}
