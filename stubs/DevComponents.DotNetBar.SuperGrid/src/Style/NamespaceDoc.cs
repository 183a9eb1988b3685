// Stand-in for the DevComponents.DotNetBar.SuperGrid.Style namespace (DevComponents.DotNetBar.SuperGrid): part 020 imports
// it (ScreenLayouts/CustomizeRibbonsDisplayProperties.cs) and calls no type of it; this holder makes it exist.
namespace DevComponents.DotNetBar.SuperGrid.Style
{
    public static class NamespaceDoc
    {
    }
}
