using System;
using System.Drawing;

namespace Daldaren.Shared
{
    /// <summary>
    /// A colour kept by value: two instances of the same colour are equal.
    /// </summary>
    [Serializable]
    public sealed class OptiColor : IEquatable<OptiColor>
    {
        private OptiColor(Color color)
        {
            Color = color;
        }

        public Color Color { get; }

        public static OptiColor NewInstance(Color color)
        {
            return new OptiColor(color);
        }

        public bool Equals(OptiColor other)
        {
            return !ReferenceEquals(other, null) && Color.ToArgb() == other.Color.ToArgb();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as OptiColor);
        }

        public override int GetHashCode()
        {
            return Color.ToArgb();
        }
    }

    public enum OptiDashStyle
    {
        Solid,
    }

    /// <summary>
    /// How a CAD object is drawn: its line and fill colours, dash style, line scale and weight.
    /// Compared by value, since the CAD properties pool their instances by it.
    /// </summary>
    [Serializable]
    public partial class ColorLineStyle : IEquatable<ColorLineStyle>
    {
        public ColorLineStyle()
        {
        }

        public ColorLineStyle(ColorLineStyle other)
        {
            DashStyle = other.DashStyle;
            FillColor = other.FillColor;
            LineColor = other.LineColor;
            LineScale = other.LineScale;
            LineWeight = other.LineWeight;
        }

        public OptiDashStyle DashStyle { get; set; }

        public OptiColor FillColor { get; set; }

        public OptiColor LineColor { get; set; }

        public float LineScale { get; set; }

        public float LineWeight { get; set; }

        public bool Equals(ColorLineStyle other)
        {
            return !ReferenceEquals(other, null)
                && DashStyle == other.DashStyle
                && Equals(FillColor, other.FillColor)
                && Equals(LineColor, other.LineColor)
                && LineScale == other.LineScale
                && LineWeight == other.LineWeight;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ColorLineStyle);
        }

        public override int GetHashCode()
        {
            return DashStyle.GetHashCode() ^ (FillColor?.GetHashCode() ?? 0) ^ (LineColor?.GetHashCode() ?? 0)
                ^ LineScale.GetHashCode() ^ LineWeight.GetHashCode();
        }

        public static bool operator ==(ColorLineStyle left, ColorLineStyle right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(ColorLineStyle left, ColorLineStyle right)
        {
            return !(left == right);
        }
    }
}
