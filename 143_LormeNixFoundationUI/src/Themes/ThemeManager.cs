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
                _colorScheme = Themes.ColorScheme.Blue;
            }
        }
    }
}
