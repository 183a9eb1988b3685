using System;
using System.Windows;

namespace LormeNix.Foundation.UI.Themes
{
    /// <summary>
    /// The suite's one theme, shared by every window of the process: which colour scheme is
    /// loaded, if any.
    /// </summary>
    public sealed class ThemeManager
    {
        private static readonly ThemeManager _instance = new ThemeManager();

        private ColorScheme? _colorScheme;

        private ThemeManager()
        {
        }

        /// <summary>
        /// Raised when another colour scheme is loaded (the shells then theme their ribbons again).
        /// </summary>
        public event EventHandler ThemeChanged;

        public static ThemeManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The colour scheme loaded; null until one is.
        /// </summary>
        public ColorScheme? ColorScheme
        {
            get { return _colorScheme; }
        }

        /// <summary>
        /// The theme loaded, named after its colour scheme; null until one is.
        /// </summary>
        public Theme CurrentTheme
        {
            get { return _colorScheme.HasValue ? new Theme(ConvertColorSchemeToThemeString(_colorScheme.Value)) : null; }
        }

        /// <summary>
        /// The name under which a colour scheme's theme is stored in the user's settings.
        /// </summary>
        public string ConvertColorSchemeToThemeString(ColorScheme colorScheme)
        {
            return colorScheme.ToString();
        }

        /// <summary>
        /// The colour scheme of a stored theme name; null where the name is none of them.
        /// </summary>
        public ColorScheme? ConvertThemeStringToColorScheme(string themeName)
        {
            ColorScheme colorScheme;
            return System.Enum.TryParse(themeName, true, out colorScheme) && System.Enum.IsDefined(typeof(ColorScheme), colorScheme) ? colorScheme : (ColorScheme?)null;
        }

        /// <summary>
        /// Loads the colour scheme.
        /// </summary>
        public void Load(ColorScheme colorScheme)
        {
            SetColorScheme(colorScheme);
        }

        public bool IsThemeSet()
        {
            return _colorScheme.HasValue;
        }

        /// <summary>
        /// Loads the default colour scheme, blue. A scheme already loaded stays unless reload is
        /// set.
        /// </summary>
        public void LoadDefault(bool reload)
        {
            if (reload || !_colorScheme.HasValue)
            {
                SetColorScheme(Themes.ColorScheme.Blue);
            }
        }

        /// <summary>
        /// Gives a shell's ribbon, with its backstage, the loaded theme; a ribbon keeps its own
        /// until one is loaded.
        /// </summary>
        public void SetRibbonBackstageTheme(DependencyObject ribbon)
        {
            if (ribbon != null && _colorScheme.HasValue)
            {
                ActiproSoftware.Windows.Themes.ThemeManager.SetTheme(ribbon, ConvertColorSchemeToThemeString(_colorScheme.Value));
            }
        }

        private void SetColorScheme(ColorScheme colorScheme)
        {
            bool changed = _colorScheme != colorScheme;
            _colorScheme = colorScheme;
            if (changed)
            {
                ThemeChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
