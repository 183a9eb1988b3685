// LormeNix.Foundation.UI.DisplaySettings, which no part holds: part 109 imports the namespace and
// calls none of its types (its display settings are its own); this class only lets the namespace exist.
namespace LormeNix.Foundation.UI.DisplaySettings
{
    public static class DisplaySettingsNamespace
    {
    }
}
