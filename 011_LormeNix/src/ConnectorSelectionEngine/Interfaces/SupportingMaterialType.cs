/*
 * Uses the same material names and numbers as SupportedMaterialType.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public enum SupportingMaterialType
    {
        Unknown = 0,
        SPF = 1,
        HF = 2,
        DF = 3,
        SYP = 4,
        LVL = 5,
        PSL = 6,
        LSL = 7,
        Glulam = 8,
    }
}
