using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 307 (PropertiesBeam.dll): a beam label template typed in the grid is stored with the
    // suite's internal tokens; a custom beam's labels offer no ply token.
    public class BeamPropertiesTests
    {
        private static DisplayLabelTemplateBuilder Typed(DisplayBeamLabelSettings display, string template)
        {
            DisplayLabelTemplateBuilder builder = display.DisplayTemplate;
            builder.Template = template;
            return builder;
        }

        [Fact]
        public void BeamLabelTemplateIsStoredWithInternalTokens()
        {
            var display = new DisplayBeamLabelSettings();

            display.DisplayTemplate = Typed(display, "B <Ply>-<RoundedLength>");

            Assert.Equal("B %Ply%-%RoundedLength%", display.BeamLabelSettings.Template);
            Assert.Equal("B <Ply>-<RoundedLength>", display.DisplayTemplate.Template);
        }

        [Fact]
        public void CustomBeamLabelLeavesThePlyTokenAsTyped()
        {
            var display = new DisplayCustomBeamLabelSettings();

            display.DisplayTemplate = Typed(display, "<Ply>-<RoundedLength>");

            Assert.Equal("<Ply>-%RoundedLength%", display.BeamLabelSettings.Template);
        }
    }
}
