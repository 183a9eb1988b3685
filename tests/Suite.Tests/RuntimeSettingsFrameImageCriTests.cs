using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.CommonCris.Suite;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The runtime settings frame image item (part 123): the report's settings applied to a copy of
    /// the frame image settings' diagram style, as the item hands them to the renderer.
    /// </summary>
    public class RuntimeSettingsFrameImageCriTests
    {
        private sealed class NoFrame : BaseFrameDimensionInfo
        {
        }

        // The item's output as it hands it to the renderer (its drawing is WPF's, which Mono lacks).
        private sealed class Item : RuntimeSettingsFrameImageCri
        {
            public FrameOutputContext Output(Guid styleId) =>
                DefineOutputData(new Rectangle(0, 0, 600, 300), null, new Dictionary<string, object>(), styleId, new NoFrame());
        }

        private static readonly Guid StyleId = new Guid("5C0F6E1A-7B42-4D39-9E51-2A8C3F7D1B64");

        // The frame image settings as the reporting managers hold them once loaded: a member text
        // style, and a style whose cross brace dimensions are the supplier's the item always works
        // on (the nib, on its nogging member point, the raked overhangs, the right vertical) and the
        // overall length and height.
        private static FrameSettings HeldSettings(params string[] dimensions)
        {
            var settings = new FrameSettings(new FrameImageSettingsContext((string)null));
            settings.Entities.Add(new MemberTextStyle(settings) { Id = Guid.NewGuid(), DisplayName = "LormeNix Standard" });
            var style = new DiagramStyle(settings) { Id = StyleId };
            var set = new DimensionSet { SetType = DimensionSetType.CrossBrace, Dimensions = new List<DimensionInstance>() };
            foreach (string name in dimensions)
            {
                var definition = new DimensionDefinition(settings) { DisplayName = name };
                definition.Points.Add(DimensionPointStyle.Create(FramePoint.NoggingMember));
                set.Dimensions.Add(new DimensionInstance(settings) { Id = Guid.NewGuid(), Definition = definition });
            }
            style.DimensionSets.Add(set);
            settings.Entities.Add(style);
            typeof(FrameImageSettingsManager).GetProperty(nameof(FrameImageSettingsManager.FrameImageSettings)).SetValue(null, settings);
            // The system settings as first read from the reporting database (which can't be had):
            // all their defaults.
            typeof(SystemSettings).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, FormatterServices.GetUninitializedObject(typeof(SystemSettings)));
            return settings;
        }

        [Fact]
        public void ReportSettingsDrawTheStyleWithLabelsAndOnlyTheDimensionsTheyShow()
        {
            FrameSettings held = HeldSettings("Nib", "Raked Overhangs", "Right Vertical Dimension", "Overall Truss Length", "Overall Truss Height");
            var item = new Item();
            List<CriSettingDefinition> definitions = item.GetSettingDefinitions();
            Assert.Equal(new[] { "LormeNix Standard" }, definitions.Single(d => d.Name == "Member text style").SelectFromValues);

            item.ApplySettings(new Dictionary<string, object> { ["Member Label"] = true, ["Dim overall"] = true });
            FrameOutputContext output = item.Output(StyleId);

            Assert.Equal(OutputMode.Wpf, output.RenderTarget.OutputMode);
            var drawn = (FrameSettings)output.ImageSettings;
            DiagramStyle style = drawn.DiagramStyles.Single(s => s.Id == StyleId);
            Assert.Equal(ShowMemberFilter.All, style.ShowMemberText);
            Assert.Equal(new[] { "Overall Truss Length" }, style.DimensionSets[0].Dimensions.Select(d => d.Definition.DisplayName));
            // The report's font (the default, Arial) goes to the points the renderer makes.
            Assert.Equal("Arial", drawn.DefaultPointStyle.PointOptions.GetStringPropertyValue("FontName"));
            // The held settings are not changed by a report's options.
            Assert.Equal(5, held.DiagramStyles.Single().DimensionSets[0].Dimensions.Count);
            Assert.Empty(held.DefaultDimensionInstance.Definition.Points);
            Assert.NotSame(held, drawn);
        }

        [Fact]
        public void BeamPocketWidthsOnAStyleWithoutFloorDimensionsDrawIt()
        {
            HeldSettings("Nib", "Raked Overhangs", "Right Vertical Dimension");
            var item = new Item();
            item.ApplySettings(new Dictionary<string, object> { ["Dim beam pocket width"] = true });

            DiagramStyle style = ((FrameSettings)item.Output(StyleId).ImageSettings).DiagramStyles.Single(s => s.Id == StyleId);
            Assert.True(style.StyleProperties.GetBoolPropertyValue("ShowBeamPocketWidths"));
            Assert.Equal(DimensionSetType.CrossBrace, Assert.Single(style.DimensionSets).SetType);
        }

        [Fact]
        public void StyleWithoutTheSuppliersNibDimensionIsRefused()
        {
            HeldSettings("Raked Overhangs", "Right Vertical Dimension");
            var item = new Item();
            item.ApplySettings(new Dictionary<string, object>());

            var error = Assert.Throws<Exception>(() => item.Output(StyleId));
            Assert.Contains("Nib", error.Message);
            Assert.Contains("Dim nib", error.Message);
        }
    }
}
