/*
 * Holds strapping settings as seven independent nullable values: an Exists flag, a size name,
 * thickness, width, spacing, a spring constant and an E_05 value. Nothing ties the flag to the
 * others, so dimensions may be stored while Exists is false or null.
 */
#nullable enable
namespace LormeNix.Serialization.Truss
{
    public sealed class Strapping
    {
        public double? SpringConstant { get; set; }
        public bool? Exists { get; set; }
        public string? Size { get; set; }
        public double? Thick { get; set; }
        public double? Width { get; set; }
        public double? E_05 { get; set; }
        public double? Spacing { get; set; }

        public Strapping()
        {
        }

        public Strapping(
            double? springConstant,
            bool? exists,
            string? size,
            double? thick,
            double? width,
            double? e_05,
            double? spacing)
        {
            SpringConstant = springConstant;
            Exists = exists;
            Size = size;
            Thick = thick;
            Width = width;
            E_05 = e_05;
            Spacing = spacing;
        }
    }
}
