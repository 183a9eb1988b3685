using System;
using ActiproSoftware.Products.Editors;
using LormeNix.AddIn.Resources;
using LormeNix.AddIn.Resources.EngineeringProcess;
using LormeNix.AddIn.Resources.IFC;
using LormeNix.BuildingCode.NorthAmerica.Resources;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Integration.Nimbus.Resources;
using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.Reporting.Resources;
using Xunit;
using DisplayNameStringID = LormeNix.BuildingCode.NorthAmerica.Resources.DisplayNameStrings.DisplayNameStringID;

namespace Suite.Tests
{
    // The string and resource libraries as the suite finds them in its Programs folder (bin/):
    // Strings creates every StringFactory of the LormeNix.*.Resources*dll libraries, and
    // GlobalResources reads every resource class they hold.
    public class StringResourceLibrariesTests
    {
        [Fact]
        public void Text_by_id_comes_from_each_librarys_string_table()
        {
            Assert.Equal("No Client Selected", NimbusStrings.Caption_MissingClient.Text());
            Assert.Equal("Beam", LormeNix.AddIn.Resources.IFC.AddInStrings.Text(IFCStrings.Generic_Beam));
            Assert.Equal("Concrete ({0})", LormeNix.AddIn.Resources.AddInStrings.Text(ConcreteStrings.Concrete));
            // A member that the designer lacks has its text in the table all the same.
            Assert.Equal("Do Area Input Prompt", LormeNix.AddIn.Resources.AddInStrings.Text(ConcreteStrings.InputConcreteCommand_DoAreaInput_Prompt));
            Assert.Equal("Detail Then Splice", Strings.Text(IntegrationInterfacesString.CustomDetailSplicingMethods_DetailThenSplice));
            Assert.Equal("Adjust Strong Axis", Strings.Text(EngineeringProcessStrings.Command_AdjustStrongAxis));
        }

        [Fact]
        public void An_id_with_no_text_answers_its_own_name()
        {
            Assert.Equal("999", ((NimbusStrings)999).Text());
        }

        [Fact]
        public void A_key_is_found_by_scanning_the_resource_libraries()
        {
            Assert.Equal("No Client Selected", GlobalResources.GetString("Caption_MissingClient"));
            // The reporting library, whose helper holds WPF-typed statics, joins the scan without breaking it.
            Assert.Equal("Unable to Open Document: {0}", GlobalResources.GetString("ComposerMainWindow_OpenError"));
        }

        [Fact]
        public void Building_code_display_names_are_found_under_their_library_names()
        {
            Assert.Equal("Left", DisplayNameStrings.Text(DisplayNameStringID.MeasureFromEnum_Left));
            Assert.Equal("Wall Bracing Checks", Strings.Text(BuildingCodeStrings.Property_WallBracingChecks));
        }

        [Fact]
        public void Reporting_string_is_its_text_or_else_the_key()
        {
            Assert.Equal("Unable to Open Document: {0}", ReportingResourceHelper.GetResourceString("ComposerMainWindow_OpenError"));
            Assert.Equal("No_Such_Reporting_Key", ReportingResourceHelper.GetResourceString("No_Such_Reporting_Key"));
        }

        [Fact]
        public void Exception_message_joins_the_outer_and_inner_messages()
        {
            var ex = new InvalidOperationException("outer", new ArgumentException("inner"));
            string line = ReportingResourceHelper.GetResourceString("ErrorMessageHelper_InnerExceptionLine");
            Assert.Equal(string.Join(Environment.NewLine, "outer", "", line, "inner", ""), ErrorMessageHelper.BuildCompleteExceptionMessage(ex));
            Assert.Equal("", ErrorMessageHelper.BuildCompleteExceptionMessage(null));
        }

        [Fact]
        public void SI_names_map_to_the_suites_names_and_unknown_names_pass()
        {
            Assert.Equal("pack://application:,,,/LormeNix.Reporting.View;component/Images/a.png",
                         SIReportingHelper.FixupPackUri("pack://application:,,,/LormeNix.Reporting.ViewSI;component/Images/a.png"));
            Assert.Equal("LormeNix.Reporting.Controls", SIReportingHelper.FixupAssemblyName("LormeNix.Reporting.ControlsSI"));
            Assert.Equal("Other.Assembly", SIReportingHelper.FixupAssemblyName("Other.Assembly"));
            // Only the whole name maps: a full display name passes unchanged.
            Assert.Equal("LormeNix.Reporting.ControlsSI, Version=1.0.0.0", SIReportingHelper.FixupAssemblyName("LormeNix.Reporting.ControlsSI, Version=1.0.0.0"));
        }

        [Fact]
        public void SI_type_names_and_xml_namespaces_map_inside_generic_arguments_and_declarations()
        {
            string listOfHelper = "System.Collections.Generic.List`1[[LormeNix.Reporting.Resources.ErrorMessageHelper, LormeNix.Reporting.ResourcesSI]], mscorlib";
            Assert.Equal("System.Collections.Generic.List`1[[" + typeof(ErrorMessageHelper).AssemblyQualifiedName + "]], mscorlib",
                         SIReportingHelper.FixupAssemblyQualifiedTypeName(listOfHelper));

            Assert.Equal("<a xmlns:v=\"clr-namespace:X;assembly=LormeNix.Reporting.View\" xmlns:w=\"clr-namespace:Y;assembly=LormeNix.Reporting.ViewSIx\"/>",
                         SIReportingHelper.FixupXmlNamespaceDeclarations("<a xmlns:v=\"clr-namespace:X;assembly=LormeNix.Reporting.ViewSI\" xmlns:w=\"clr-namespace:Y;assembly=LormeNix.Reporting.ViewSIx\"/>"));
        }

        [Fact]
        public void Nosplash_stops_every_splash_and_noUI_only_the_viewers()
        {
            Assert.True(SplashScreenHelper.SplashScreenWanted(null, SplashScreenHelper.SplashToDisplay.Designer));
            Assert.False(SplashScreenHelper.SplashScreenWanted(new[] { "-NOSPLASH" }, SplashScreenHelper.SplashToDisplay.ComposerBuiltIn));
            Assert.False(SplashScreenHelper.SplashScreenWanted(new[] { "x", "-noui" }, SplashScreenHelper.SplashToDisplay.ViewerBuiltIn));
            Assert.True(SplashScreenHelper.SplashScreenWanted(new[] { "-noUI" }, SplashScreenHelper.SplashToDisplay.DesignerBuiltIn));
        }

        [Fact]
        public void Actipro_string_tables_take_the_reporting_texts_but_the_edit_box_placeholder()
        {
            ActiproResourceLocalization.UpdateActiproStringResources();

            Assert.Equal(ReportingResourceHelper.GetResourceString("Actipro_Ribbon_UIApplicationButtonLabelText"),
                         ActiproSoftware.Products.Ribbon.SR.GetString(ActiproSoftware.Products.Ribbon.SRName.UIApplicationButtonLabelText));
            Assert.Equal(ReportingResourceHelper.GetResourceString("Actipro_Dock_ExAutoHideHostControlNotFound"),
                         ActiproSoftware.Products.Docking.SR.GetString(ActiproSoftware.Products.Docking.SRName.ExAutoHideHostControlNotFound));
            Assert.Equal(ReportingResourceHelper.GetResourceString("Actipro_PropGrid_UICommandCopyNameText"),
                         ActiproSoftware.Products.Grids.SR.GetString(ActiproSoftware.Products.Grids.SRName.UICommandCopyNameText));
            Assert.Equal(ReportingResourceHelper.GetResourceString("Actipro_Editors_UICalculatorButtonClearText"), SR.GetString(SRName.UICalculatorButtonClearText));
            Assert.Null(SR.GetString(SRName.UIPartEditBoxPlaceholderText));
            // An empty text leaves the control its own.
            Assert.Null(SR.GetString(SRName.UICalculatorButtonDecimalSeparatorText));
        }
    }
}
