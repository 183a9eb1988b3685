/*
 * Two enumerations, one for a corner cut position on a panel and one for a sheathing design mode,
 * each starting with None.
 */
namespace LormeNix.Production.Output.Enums
{
    public enum PanelCutPosition
    {
        None,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum SheathingDesign
    {
        None,
        AsDesigned,
        PredefinedSizes
    }
}
