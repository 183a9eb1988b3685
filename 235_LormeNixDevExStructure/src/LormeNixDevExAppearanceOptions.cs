using DevExpress.Utils;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Offers access to the DevExpress class AppearanceOptions, which parts of an appearance are used.
    /// </summary>
    public class LormeNixDevExAppearanceOptions
    {
        private readonly AppearanceOptions _wrappedAppearanceOptions;

        public LormeNixDevExAppearanceOptions(AppearanceOptions wrapped)
        {
            _wrappedAppearanceOptions = wrapped;
        }

        internal AppearanceOptions WrappedAppearanceOptions => _wrappedAppearanceOptions;

        public bool UseForeColor
        {
            get { return _wrappedAppearanceOptions.UseForeColor; }
            set { _wrappedAppearanceOptions.UseForeColor = value; }
        }

        /// <summary>
        /// Whether the appearance's text options (alignment, wrapping, trimming) are used.
        /// </summary>
        public bool UseTextOptions
        {
            get { return _wrappedAppearanceOptions.UseTextOptions; }
            set { _wrappedAppearanceOptions.UseTextOptions = value; }
        }
    }
}
