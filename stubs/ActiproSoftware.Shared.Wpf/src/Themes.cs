// Stand-in for the theme manager of ActiproSoftware.Shared.Wpf: theme catalogs registered by name,
// the resource dictionaries a catalog lists for its themes, tinted catalogs that recolour groups
// of a base theme, the theme set on an element and the application's current theme. It applies no styles: the stand-in controls
// draw with WPF's own.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Themes
{
    public enum ThemeName
    {
        OfficeBlue,
        Classic,
        Royale,
        HighContrast,
        Windows7Aero,
        Windows7Blue,
        Windows7Olive,
        Windows7Silver,
        Windows8,
        Office2013Light,
        Office2016Colorful,
        Office2016Dark,
        Office2016BlueWhite,
    }

    /// <summary>A resource dictionary that applies while one of its themes is active.</summary>
    public class ThemedResourceDictionaryReference
    {
        public Uri LocationUri { get; set; }

        public IEnumerable<string> Themes { get; set; }
    }

    public abstract class ThemeCatalogBase
    {
        public abstract IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences { get; }
    }

    public class TintGroup
    {
        public TintGroup(string name, Color tintColor)
        {
            Name = name;
            TintColor = tintColor;
        }

        public string Name { get; }

        public Color TintColor { get; }
    }

    public class TintGroupCollection : Collection<TintGroup>
    {
        /// <summary>Adds a group of each name, all tinted with one colour.</summary>
        public void AddRange(IEnumerable<string> groupNames, Color tintColor)
        {
            foreach (string name in groupNames)
                Add(new TintGroup(name, tintColor));
        }
    }

    /// <summary>Named sets of tint groups, each the parts of a control that share a colour.</summary>
    public static class TintGroupSets
    {
        public static readonly IEnumerable<string> ApplicationMenu = new[] { "ApplicationMenu" };
    }

    /// <summary>A theme named by the catalog, built from a base theme with some groups tinted.</summary>
    public class TintedThemeCatalog : ThemeCatalogBase
    {
        public TintedThemeCatalog(string themeName, string baseThemeName)
        {
            ThemeName = themeName;
            BaseThemeName = baseThemeName;
        }

        public string ThemeName { get; }

        public string BaseThemeName { get; }

        public TintGroupCollection TintGroups { get; } = new TintGroupCollection();

        /// <summary>A tinted theme loads no dictionaries of its own: it recolours its base theme.</summary>
        public override IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences
        {
            get { return new ThemedResourceDictionaryReference[0]; }
        }
    }

    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.RegisterAttached("Theme", typeof(string), typeof(ThemeManager));

        private static readonly Dictionary<string, ThemeCatalogBase> _catalogs = new Dictionary<string, ThemeCatalogBase>();

        /// <summary>Registers the catalog under the name; a second registration replaces the first.</summary>
        public static void RegisterThemeCatalog(string name, ThemeCatalogBase catalog)
        {
            if (catalog == null)
                throw new ArgumentNullException(nameof(catalog));
            lock (_catalogs)
                _catalogs[name] = catalog;
        }

        /// <summary>The theme the application's windows take, by name.</summary>
        public static string CurrentTheme { get; set; }

        public static void SetTheme(DependencyObject obj, string themeName)
        {
            obj.SetValue(ThemeProperty, themeName);
        }
    }
}

namespace ActiproSoftware.Windows.Themes
{
    /// <summary>The keys of the theme's brushes that the reporting controls (part 022) and windows (part 100) look up.</summary>
    public static class AssetResourceKeys
    {
        public static readonly ComponentResourceKey EditBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "EditBackgroundDisabledBrushKey");
        public static readonly ComponentResourceKey ListItemBackgroundSelectedFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ListItemBackgroundSelectedFocusedBrushKey");
        public static readonly ComponentResourceKey ListItemBackgroundSelectedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ListItemBackgroundSelectedNormalBrushKey");
        public static readonly ComponentResourceKey ListItemBorderSelectedFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ListItemBorderSelectedFocusedBrushKey");
        public static readonly ComponentResourceKey ListItemBorderSelectedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ListItemBorderSelectedNormalBrushKey");
        public static readonly ComponentResourceKey ListItemForegroundSelectedFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ListItemForegroundSelectedFocusedBrushKey");
        public static readonly ComponentResourceKey ListItemForegroundSelectedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ListItemForegroundSelectedNormalBrushKey");
        public static readonly ComponentResourceKey ListItemInnerBorderSelectedFocusedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ListItemInnerBorderSelectedFocusedBrushKey");
        public static readonly ComponentResourceKey ListItemInnerBorderSelectedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ListItemInnerBorderSelectedNormalBrushKey");
        public static readonly ComponentResourceKey RibbonToolBarTrayBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "RibbonToolBarTrayBackgroundNormalBrushKey");
        public static readonly ComponentResourceKey ToolTipBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolTipBackgroundNormalBrushKey");
        public static readonly ComponentResourceKey ToolTipBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolTipBorderNormalBrushKey");
    }
}
