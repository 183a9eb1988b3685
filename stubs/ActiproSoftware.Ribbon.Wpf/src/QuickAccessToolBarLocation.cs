// Stand-in for ActiproSoftware.Ribbon.Wpf: where the ribbon's quick access toolbar stands, as the
// reporting settings (part 057) keep it; None is what a setting that cannot be read gives.
namespace ActiproSoftware.Windows.Controls.Ribbon
{
    public enum QuickAccessToolBarLocation
    {
        None,
        Above,
        Below,
        Unspecified,
        OutsideRibbon,
    }
}
