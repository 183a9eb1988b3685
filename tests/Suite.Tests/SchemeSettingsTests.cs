using System.Globalization;
using System.Threading;
using LormeNix.PlugIn.Settings;
using Xunit;

namespace Suite.Tests
{
    // Part 096 (LormeNix.PlugIn.Settings): an output scheme's size lists, kept as "value:label|…"
    // text and read back as numbers in the current culture, pinned here to the invariant one.
    public sealed class SchemeSettingsTests
    {
        private static T InInvariantCulture<T>(System.Func<T> read)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                return read();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // Jobs ---------------------------------------------------------------------------------

        [Fact]
        public void SchemeListsReadTheNumberBeforeEachLabel()
        {
            var scheme = new SchemeDef { PanelHeightList = "[96:a|108:b", SheathingHeightList = "48:x|60:y", SheathingWidthList = "48:x|60.5:y" };
            Assert.Equal(new[] { 96f, 108f }, InInvariantCulture(scheme.PanelHeightValues));
            Assert.Equal(new[] { 48f, 60f }, InInvariantCulture(scheme.SheathingHeightValues));
            Assert.Equal(new[] { 48f, 60.5f }, InInvariantCulture(scheme.SheathingWidthValues));
        }

        // Rules --------------------------------------------------------------------------------

        [Fact]
        public void AnEntryThatDoesNotParseIsSkippedAndNoListIsEmpty()
        {
            var scheme = new SchemeDef { PanelHeightList = "abc:1|120:c", SheathingHeightList = "[48:x" };
            Assert.Equal(new[] { 120f }, InInvariantCulture(scheme.PanelHeightValues));
            // Only the panel heights drop the '['.
            Assert.Empty(InInvariantCulture(scheme.SheathingHeightValues));
            Assert.Empty(InInvariantCulture(scheme.SheathingWidthValues));
            scheme.PanelHeightList = "";
            Assert.Empty(InInvariantCulture(scheme.PanelHeightValues));
        }
    }
}
