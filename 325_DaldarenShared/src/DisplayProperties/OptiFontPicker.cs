namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A drawn text's font in the property grid: it wraps the font it is given, and the grid's
    /// setter stores that font object back.
    /// </summary>
    public class OptiFontPicker
    {
        public OptiFontPicker(OptiFont font)
        {
            Font = font;
        }

        public OptiFont Font { get; }
    }
}
