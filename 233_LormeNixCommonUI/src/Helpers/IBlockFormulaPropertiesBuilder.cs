namespace LormeNix.Common.UI.Helpers
{
    /// <summary>
    /// Decides whether a formula's text reads properties that a labor cost formula may not read
    /// (see <see cref="BlockFormulaPropertiesBuilder"/>).
    /// </summary>
    public interface IBlockFormulaPropertiesBuilder
    {
        bool IsFormulaInvalid(string instruction);
    }
}
