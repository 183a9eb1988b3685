using System;
using System.Collections.Generic;
using System.Reflection;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ViewModel;
using LormeNix.Reporting.ViewModel.FrameImage;
using LormeNix.Reporting.ViewModel.Viewer;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The report viewer's view models (part 081): the switches the viewer is started with. The
    /// viewer runs without its window (-NoUI) only to submit a scheme, so a report submitted so is
    /// refused, as the parser's own rule says; the user switch lasts one parse. Then the designer's
    /// border edges, the frame image settings lists and the multi-value list editors.
    /// </summary>
    public class ReportViewModelTests
    {
        [Fact]
        public void SubmittingAReportWithoutTheWindowIsRefused()
        {
            Assert.False(CommandLineManager.Instance.ParseCommandLineArguments(new[] { "-SR", "Trusses", "-NoUI" }));
            Assert.True(CommandLineManager.Instance.HasHeadlessOption);
            Assert.False(CommandLineManager.Instance.ParseCommandLineArguments(new[] { "-SR", "-NoUI" }));
            Assert.False(CommandLineManager.Instance.CanContinue);
        }

        [Fact]
        public void SubmittingASchemeWithoutTheWindowParses()
        {
            Assert.True(CommandLineManager.Instance.ParseCommandLineArguments(new[] { "-SS", "Daily", "-NoUI" }));
            Assert.True(CommandLineManager.Instance.CanContinue);
        }

        [Fact]
        public void ASchemeSubmissionWithoutItsNameIsRefused()
        {
            Assert.False(CommandLineManager.Instance.ParseCommandLineArguments(new[] { "-SS", "-NoUI" }));
        }

        [Fact]
        public void TwoCommandsAreRefused()
        {
            Assert.False(CommandLineManager.Instance.ParseCommandLineArguments(new[] { "-SS", "Daily", "-SR", "Trusses", "-NoUI" }));
        }

        [Fact]
        public void TheUserSwitchDoesNotOutliveItsParse()
        {
            Assert.True(CommandLineManager.Instance.ParseCommandLineArguments(new[] { "-SS", "Daily", "-NoUI", "-MU" }));
            Assert.True(CommandLineManager.Instance.ParseCommandLineArguments(new[] { "-SS", "Daily", "-NoUI" }));
            Assert.False(CommandLineManager.Instance.IsLormeNixUser);

            Assert.True(ComposerCommandLineManager.Instance.ParseCommandLineArguments(new[] { "-MU" }));
            Assert.True(ComposerCommandLineManager.Instance.ParseCommandLineArguments(new[] { "-NOSPLASH" }));
            Assert.False(ComposerCommandLineManager.Instance.IsLormeNixUser);
        }

        // Two selected styles that both leave an edge's colour unset fold into one empty value,
        // so the border dialog does not show the edge as having several values.
        [Fact]
        public void TwoUnsetBorderEdgesAreOneValue()
        {
            MethodInfo merge = typeof(CommandLineManager).Assembly.GetType("LormeNix.Reporting.ViewModel.Designer.EditBorderViewModel+BorderEdgeInfo")
                .GetMethod("MergeExpressions", BindingFlags.Static | BindingFlags.NonPublic);
            var arguments = new object[] { null, null, false };
            arguments[0] = merge.Invoke(null, arguments);
            Assert.Equal(string.Empty, merge.Invoke(null, arguments));
            Assert.False((bool)arguments[2]);
        }

        // The frame image settings lists are sorted by upper-cased name and written back whole on
        // apply, so an entry dropped from the list would be deleted from the settings.
        [Fact]
        public void SettingsNamedAlikeButForCaseAreAllListed()
        {
            var settings = new FrameSettings();
            settings.Entities.Add(new ColourScheme(settings, "Steel"));
            settings.Entities.Add(new ColourScheme(settings, "STEEL"));
            settings.Entities.Add(new DimensionDefinition(settings) { DisplayName = "Width" });
            settings.Entities.Add(new DimensionDefinition(settings) { DisplayName = "WIDTH" });
            Assert.Equal(2, new ColourSchemesViewModel(settings, null).ColourSchemes.Count);
            Assert.Equal(2, new DimensionDefinitionsViewModel(settings, null).Dimensions.Count);
        }

        public void AnEmptyEntryOfANullableListIsAccepted()
        {
            // A nullable whole-number list holding 1 and an empty entry, in the viewer's editor
            // for each parameter mode.
            var parameter = new InputParameter(null, null, null, null, "Ids", "Ids", TypeCode.Int32, true, false, null, null, null, true, false, true, null, null, false, false, false, null, SettingAndParameterMode.Legacy);
            parameter.Value = new List<object> { 1, null };
            Assert.Empty(new EditMultiValueListViewModel(parameter).Validate());

            parameter = new InputParameter(null, null, null, null, "Ids", "Ids", TypeCode.Int32, true, false, null, null, null, true, false, true, null, null, false, false, false, null, SettingAndParameterMode.Extended);
            parameter.Value = new List<object> { 1, null };
            var editor = new EditMultiValueListExViewModel(parameter);
            editor.OkCommand.Execute(null);
            Assert.Equal(new object[] { 1, null }, editor.DefinedValues);
        }
    }
}
