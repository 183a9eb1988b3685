using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.Utilities.GraphicsHelper.Graphics
{
    /// <summary>How a line is filled in: the base of the brushes a graphics context fills with.</summary>
    public abstract class Brush
    {
    }

    /// <summary>A brush of one colour.</summary>
    public class SolidBrush : Brush
    {
        public SolidBrush(Colour colour)
        {
            Colour = colour;
        }

        public Colour Colour { get; }
    }

    /// <summary>A pen: the thickness (points) and colour of a line, its dashes and its ends and joins.</summary>
    public class Pen
    {
        public Pen(double thickness, Colour colour)
        {
            Thickness = thickness;
            Colour = colour;
        }

        public double Thickness { get; set; }
        public Colour Colour { get; set; }
        /// <summary>Dash and gap lengths, in multiples of the thickness; null for a solid line.</summary>
        public double[] DashStyle { get; set; }
        public PenEndCap EndStyle { get; set; }
        public PenJoinCap JoinStyle { get; set; }
    }

    /// <summary>A font: its face name, height (points), weight (400 normal, 700 bold), style and angle (degrees).</summary>
    public class Font
    {
        public Font(string name, double height)
        {
            Name = name;
            Height = height;
            Weight = 400.0;
        }

        public string Name { get; set; }
        public double Height { get; set; }
        public double Weight { get; set; }
        public bool IsItalic { get; set; }
        public bool IsUnderlined { get; set; }
        public bool IsStrikeThrough { get; set; }
        public double Angle { get; set; }

        public object Clone() => MemberwiseClone();
    }
}
