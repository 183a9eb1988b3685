namespace LormeNix.Common.BusinessManagers.ConditionalFormatting
{
    /// <summary>
    /// The reader of a grid's conditional formats, which the program resolves through Unity.
    /// </summary>
    public interface IConditionalFormattingParser
    {
    }

    public sealed class ConditionalFormattingParser : IConditionalFormattingParser
    {
    }
}
