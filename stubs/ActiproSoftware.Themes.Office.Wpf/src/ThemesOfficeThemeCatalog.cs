// Stand-in for ActiproSoftware.Themes.Office.Wpf: the catalog of the Office themes, registered with
// the theme manager under the name "Office". It lists no dictionaries: the stand-in controls draw
// with WPF's own styles.
using System.Collections.Generic;

namespace ActiproSoftware.Windows.Themes
{
    public class ThemesOfficeThemeCatalog : ThemeCatalogBase
    {
        public override IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences
        {
            get { return new ThemedResourceDictionaryReference[0]; }
        }

        public static void Register()
        {
            ThemeManager.RegisterThemeCatalog("Office", new ThemesOfficeThemeCatalog());
        }
    }
}
