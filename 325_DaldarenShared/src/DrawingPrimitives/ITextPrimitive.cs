namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// A primitive that draws text (a text string and the scalable text strings): the report
    /// renderer (part 186) draws these with its text fonts and scales rather than as lines.
    /// </summary>
    public interface ITextPrimitive
    {
    }

    public partial class TextString : ITextPrimitive
    {
    }
}
