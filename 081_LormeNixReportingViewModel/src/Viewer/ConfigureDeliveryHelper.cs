/*
 * Opens the delivery-definition configuration dialog and provides small helpers around it.
 * ConfigureDeliveryDefinition collects context symbols and a default file extension from report
 * definitions, hands them to a new ConfigureDeliveryDefinitionViewModel, and shows that in a modal
 * ConfigureDeliveryDefinitionWindow, reporting whether the user accepted. The two
 * report-definition methods gather non-null definitions from output reports, the kind of list
 * passed as allReports. CopyValidationErrors validates a child view model and appends its broken
 * rules to a parent view model.
 */
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.ReportEngine;
using LormeNix.Reporting.View.Viewer;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public static class ConfigureDeliveryHelper
    {
        /// <summary>
        /// Forwards every argument unchanged to the full overload, passing false for
        /// showFullConfiguration.
        /// </summary>
        public static bool ConfigureDeliveryDefinition(DeliveryDefinition definitionToConfigure, ConfigureDeliveryDefinitionViewModel.ConfigurationType configurationType, ReportDefinition defaultReport, IList<ReportDefinition> allReports, bool allowUnmappedLogicalFields, bool showAttachToPrevious)
        {
            return ConfigureDeliveryDefinition(definitionToConfigure, configurationType, defaultReport, allReports, allowUnmappedLogicalFields, false, showAttachToPrevious);
        }

        /// <summary>
        /// Returns true only when definitionToConfigure is non-null and the dialog closes with a
        /// true result. A null definition skips the dialog entirely and returns false.
        /// </summary>
        public static bool ConfigureDeliveryDefinition(DeliveryDefinition definitionToConfigure, ConfigureDeliveryDefinitionViewModel.ConfigurationType configurationType, ReportDefinition defaultReport, IList<ReportDefinition> allReports, bool allowUnmappedLogicalFields, bool showFullConfiguration, bool showAttachToPrevious)
        {
            if (definitionToConfigure != null)
            {
                // get the symbols available from the report definitions passed in
                // get the default file extension, based on the default report
                string reportAssemblyReference = null;
                ICollection<ReportEngine.DataContext.DataContextSymbol> symbols = null;

                IList<ReportDefinition> reportsToUseForGettingSymbols;

                // A scheme delivery target reads symbols from every report in allReports. Any
                // other configuration type searches only defaultReport, wrapped in a one-element
                // array.
                if (configurationType == ConfigureDeliveryDefinitionViewModel.ConfigurationType.SchemeDeliveryTarget)
                {
                    reportsToUseForGettingSymbols = allReports;
                }
                else
                {
                    reportsToUseForGettingSymbols = new[] { defaultReport };
                }

                // reportAssemblyReference holds the default XML file extension for defaultReport,
                // and the view model receives it under that name.
                reportAssemblyReference = ReportEngineHelper.GetDefaultXmlFileExtension(defaultReport);
                symbols = EntityContextSymbolsHelper.RetrieveSymbolsFromReports(defaultReport, reportsToUseForGettingSymbols);

                ConfigureDeliveryDefinitionWindow configureDeliveryDefinitionWindow = new ConfigureDeliveryDefinitionWindow();
                // Splash-screen suppression is set up before the modal dialog opens.
                // RestoreSplashScreen is called only on the accepted path.
                FusionIntegrationHelper.SuppressSplashScreenOnIdle(configureDeliveryDefinitionWindow);

                configureDeliveryDefinitionWindow.DataContext = new ConfigureDeliveryDefinitionViewModel(configurationType, definitionToConfigure, symbols, reportAssemblyReference, allowUnmappedLogicalFields, showFullConfiguration, showAttachToPrevious);

                // ShowDialog returns a nullable bool, so comparing with true treats both false and
                // null as not accepted.
                if (configureDeliveryDefinitionWindow.ShowDialog() == true)
                {
                    FusionIntegrationHelper.RestoreSplashScreen();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the order of SortedOutputReports and skips output reports that have no
        /// ReportDefinition. A null scheme gives an empty list, never null.
        /// </summary>
        public static IList<ReportDefinition> GetReportDefinitionsInScheme(OutputScheme scheme)
        {
            List<ReportDefinition> reportDefinitions = new List<ReportDefinition>();

            if (scheme != null)
            {
                foreach (OutputReport outputReport in scheme.SortedOutputReports)
                {
                    if (outputReport.ReportDefinition != null)
                    {
                        reportDefinitions.Add(outputReport.ReportDefinition);
                    }
                }
            }

            return reportDefinitions;
        }

        /// <summary>
        /// Also drops definitions whose Template is null or empty, and a null sequence gives an
        /// empty list. Duplicates are kept, so two output reports sharing one definition add it
        /// twice.
        /// </summary>
        public static IList<ReportDefinition> GetReportDefinitions(IEnumerable<OutputReport> outputReports)
        {
            List<ReportDefinition> reportDefinitions = new List<ReportDefinition>();
            if (outputReports != null)
            {
                foreach (OutputReport outputReport in outputReports)
                {
                    if (outputReport.ReportDefinition != null && !string.IsNullOrEmpty(outputReport.ReportDefinition.Template))
                    {
                        reportDefinitions.Add(outputReport.ReportDefinition);
                    }
                }
            }

            return reportDefinitions;
        }

        /// <summary>
        /// Validate runs first so the child's Errors reflect its current state. Each broken rule is
        /// then appended to the parent's Errors without clearing what the parent already holds.
        /// Both arguments must be non-null.
        /// </summary>
        public static void CopyValidationErrors(BaseViewModel<DeliveryDefinition> childViewModel, BaseViewModel<DeliveryDefinition> parentViewModel)
        {
            childViewModel.Validate();
            if (childViewModel.HasErrors)
            {
                foreach (BrokenRule error in childViewModel.Errors)
                {
                    parentViewModel.Errors.Add(error);
                }
            }
        }
    }
}
