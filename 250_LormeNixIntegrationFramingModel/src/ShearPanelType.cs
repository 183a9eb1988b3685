/*
 * Tells a shear panel kind from a shear brace kind; the panel, value 0, is the default.
 */
namespace LormeNix.Integration.FramingModel
{
    public enum ShearPanelType
    {
        HardyFramePanel,
        HardyFrameBrace
    }
}
