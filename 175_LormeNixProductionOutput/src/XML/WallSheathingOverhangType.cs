/*
 * Names the four wall-panel sides at which a sheathing holdback or overhang can be marked.
 */
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Production.Output.XML
{
    /// <summary>
    /// Silences the identifier-naming analysis rule for these value names.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "uint", Justification = "These names match the enumerated values.")]
    public enum WallSheathingOverhangType
    {
        LeftHoldbackOverhang,
        RightHoldbackOverhang,
        BottomHoldbackOverhang,
        TopHoldbackOverhang
    }
}
