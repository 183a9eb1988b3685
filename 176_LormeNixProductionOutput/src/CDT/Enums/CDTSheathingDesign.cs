/*
 * Sheathing layout choice: none, as designed, or predefined sheet sizes.
 */
namespace LormeNix.Production.Output.CDT.Enums
{
    public enum CDTSheathingDesign
    {
        None,
        AsDesigned,
        PredefinedSizes
    }
}
