using PdfSharpCore.Fonts;
using PdfSharpCore.Utils;

namespace LormeNix.Reporting.ReportEngine.AzureHelper
{
    /// <summary>
    /// The fonts of PDF output on an Azure host, which has few of the fonts a report names: the
    /// fonts installed on the host, and the default font in place of a family it lacks.
    /// </summary>
    public sealed class AzureFontResolver : IFontResolver
    {
        private readonly FontResolver _installed = new FontResolver();

        /// <summary>
        /// Makes this resolver the one PDF output uses, once.
        /// </summary>
        public static void Apply()
        {
            if (!(GlobalFontSettings.FontResolver is AzureFontResolver))
                GlobalFontSettings.FontResolver = new AzureFontResolver();
        }

        public string DefaultFontName { get { return _installed.DefaultFontName; } }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return _installed.ResolveTypeface(familyName, isBold, isItalic)
                ?? _installed.ResolveTypeface(DefaultFontName, isBold, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            return _installed.GetFont(faceName);
        }
    }
}
