/*
 * Imports report or scheme packages from a file path without the normal import UI, turning
 * command-line style options into ImportControlOptions. ImportPackage first makes sure a WPF
 * Application and the integration resources exist, then picks DoImportReport or DoImportScheme by
 * file extension. Each of those loads the package into an ArchiveContext, resolves the category
 * choice, then the overwrite and user-settings responses, and only then runs the import, so a
 * failure along the way stops before anything is imported. Messages are gathered in one
 * StringBuilder shared by every step and handed back through statusMessages.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Common;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace LormeNix.Reporting.UI
{
    /// <summary>
    /// Enumerates the common options for CategoryOption
    /// </summary>
    public static class CategoryOptionsExtensions
    {
        /// <summary>
        /// Determines whether the specified options are set.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="flag">The option.</param>
        /// <returns>true if set else false</returns>
        public static bool IsSet(this ReportingImportOptions.CategoryOptions options, ReportingImportOptions.CategoryOptions flag)
        {
            // True only when every bit of flag is present in options; for Original|None (9) and
            // flag None (8), 9 & 8 = 8, so it is set. A flag of Undefined (0) always tests as set,
            // since x & 0 == 0.
            return (options & flag) == flag;
        }
    }

    /// <summary>
    /// Class to hold the values for the import options.
    /// </summary>
    public class ReportingImportOptions
    {
        /// <summary>
        /// Enumerates flag values for the Import CategoryOption
        /// </summary>
        [System.Flags]
        public enum CategoryOptions
        {
            /// <summary>
            /// Undefined
            /// </summary>
            Undefined = 0,

            /// <summary>
            /// Add to orginal category or use orginal category when prompting
            /// </summary>
            Original = 1,

            /// <summary>
            /// Add to specified category or use specified category when prompting
            /// </summary>
            Specified = 2,

            /// <summary>
            /// Add to first default category or use first default category when prompting
            /// </summary>
            UseDefault = 4,

            /// <summary>
            /// Add to no category (no category)
            /// </summary>
            None = 8
        }

        /// <summary>
        /// Enumerations for the defauylt response.
        /// </summary>
        public enum DefaultResponse
        {
            /// <summary>
            /// Prompt
            /// </summary>
            Prompt = 0,

            /// <summary>
            /// Yes
            /// </summary>
            Yes = 1,

            /// <summary>
            /// No
            /// </summary>
            No = 2
        }

        private CategoryOptions _categoryOption;
        private string _categoryName;
        private DefaultResponse _overwriteExistingDataResponse;
        private DefaultResponse _includeUserSettingsResponse;

        /// <summary>
        /// Gets or sets the category option.
        /// </summary>
        /// <value>The category option.</value>
        public CategoryOptions CategoryOption
        {
            get { return _categoryOption; }
            set { _categoryOption = value; }
        }

        /// <summary>
        /// Gets or sets the name of the category.
        /// </summary>
        /// <value>The name of the category.</value>
        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }

        /// <summary>
        /// Gets or sets the overwrite existing data response.
        /// </summary>
        /// <value>The overwrite existing data response.</value>
        public DefaultResponse OverwriteExistingDataResponse
        {
            get { return _overwriteExistingDataResponse; }
            set { _overwriteExistingDataResponse = value; }
        }

        /// <summary>
        /// Gets or sets the include user settings response.
        /// </summary>
        /// <value>The include user settings response.</value>
        public DefaultResponse IncludeUserSettingsResponse
        {
            get { return _includeUserSettingsResponse; }
            set { _includeUserSettingsResponse = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingImportOptions"/> class.
        /// Sets all options to undefined/unset
        /// </summary>
        public ReportingImportOptions()
        {
            CategoryName = null;
            // With Undefined no category branch matches, so a caller must set at least one
            // CategoryOptions flag or the category step fails, nothing is imported and the status
            // message is empty.
            CategoryOption = CategoryOptions.Undefined;
            // Prompt for both responses makes ResolveInteractiveResponseOptions switch the import
            // into interactive mode.
            OverwriteExistingDataResponse = DefaultResponse.Prompt;
            IncludeUserSettingsResponse = DefaultResponse.Prompt;
        }
    }

    /// <summary>
    /// Holds exported functions to import a report or scheme package using command
    /// line syntax.
    /// </summary>
    public static class ReportingImportHelper
    {
        /// <summary>
        /// Set only after every initialization step has run, so if one of them throws, the next
        /// ImportPackage call repeats the whole sequence.
        /// </summary>
        private static bool _initializationDone;

        /// <summary>
        /// Imports the package via command line arguments.
        /// </summary>
        /// <param name="packagePath">The package path.</param>
        /// <param name="importOptions">The import options.</param>
        /// <param name="statusMessages">The status messages.</param>
        /// <returns>true if successful else no where near successful</returns>
        public static bool ImportPackage(string packagePath, ReportingImportOptions importOptions, out string statusMessages)
        {
            // Runs before the file check, so the application and resources are set up even when
            // the path turns out not to exist.
            InitializeApplication();

            bool retStatus;
            StringBuilder statusBuilder = new StringBuilder();

            if (File.Exists(packagePath))
            {
                // The extension comparison ignores case, so report.MIIREP is treated as a report;
                // a null extension becomes empty and falls to the default branch.
                switch ((Path.GetExtension(packagePath) ?? string.Empty).ToLowerInvariant())
                {
                    case ".miirep":
                        retStatus = DoImportReport(packagePath, importOptions, statusBuilder);
                        break;
                    case ".miischeme":
                        retStatus = DoImportScheme(packagePath, importOptions, statusBuilder);
                        break;
                    // Translation packages are recognised but only reported back as not supported,
                    // returning false.
                    case ".miitran":
                        statusBuilder.AppendFormat(ReportingResourceHelper.GetResourceString("AppArgument_TranslationImportNotImplemented"), packagePath);
                        retStatus = false;
                        break;
                    default:
                        statusBuilder.AppendFormat(ReportingResourceHelper.GetResourceString("AppArgument_ImportBadOrMissingType"), packagePath);
                        retStatus = false;
                        break;
                }
            }
            else
            {
                statusBuilder.AppendFormat(ReportingResourceHelper.GetResourceString("AppArgument_ImportMissingFile"), packagePath);
                retStatus = false;
            }

            // statusMessages is assigned on every path; after a successful import it is empty
            // because the category step clears the builder and the later steps add nothing on
            // success.
            statusMessages = statusBuilder.ToString();
            return retStatus;
        }

        private static void InitializeApplication()
        {
            if (!_initializationDone)
            {
                // Reuses the host's WPF Application if one exists; otherwise creates one with
                // OnExplicitShutdown so that closing a window opened during import does not end
                // it.
                Application app = System.Windows.Application.Current;
                if (app == null)
                {
                    app = new System.Windows.Application();
                    app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                }

                // Because of the _initializationDone guard, these setup calls and the style fix
                // below complete at most once per process from this helper.
                FusionIntegrationHelper.InitializeObsoleteFusionInfrastructureResources(app);
                FusionIntegrationHelper.InitializeValidation();
                FusionIntegrationHelper.InitializeInfrastructure();
                FusionIntegrationHelper.InitializeCommonResources();
                FusionIntegrationHelper.InitializeDataForViewer();

                WindowHelper.FixupTextBoxStyles(ResourceKeys.NewUIRequiredTextBoxStyleKey);

                _initializationDone = true;
            }
        }

        private static bool DoImportReport(string packagePath, ReportingImportOptions importOptions, StringBuilder statusBuilder)
        {
            ReportDefinitionManagerBC reportDefMgr = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
            // The ArchiveContext holds everything read from the package; only its
            // ReportDefinitions count decides whether an import is attempted.
            ArchiveContext entitesToImport = reportDefMgr.ImportFromPackage(packagePath);

            if (entitesToImport.ReportDefinitions.Count > 0)
            {
                ImportControlOptions controlOptions = new ImportControlOptions();

                // Category resolution runs before the response options, and either one returning
                // false ends the import with its messages already in statusBuilder.
                if (!ResolveReportCategoryOption(entitesToImport, importOptions, controlOptions, statusBuilder))
                {
                    return false;
                }

                // Reached only after a category choice was found; the response step decides
                // whether the import may prompt.
                if (!ResolveInteractiveResponseOptions(entitesToImport, importOptions, controlOptions, statusBuilder))
                {
                    return false;
                }

                // A null result is treated as a cancelled import, while a non-empty collection
                // lists the rules that blocked it; only an empty collection counts as success.
                ICollection<BrokenRule> results = ImportHelper.ImportReportPackage(entitesToImport, controlOptions);
                if (results == null)
                {
                    statusBuilder.Append(ReportingResourceHelper.GetResourceString("ImportCancelled"));
                    return false;
                }

                if (results.Count > 0)
                {
                    // statusBuilder was cleared by the category step, so the failure heading
                    // starts the message.
                    FormatBrokenRules(statusBuilder, results);

                    return false;
                }
            }
            else
            {
                // A package with no report definitions fails here without any category or response
                // handling.
                statusBuilder.AppendFormat(ReportingResourceHelper.GetResourceString("AppArgument_ImportNoReportsInPackage"), packagePath);
                return false;
            }

            return true;
        }

        private static bool DoImportScheme(string packagePath, ReportingImportOptions importOptions, StringBuilder statusBuilder)
        {
            OutputSchemeManagerBC schemeMgr = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
            // Mirrors DoImportReport but uses the scheme manager, checks Schemes, and resolves
            // categories against scheme categories.
            ArchiveContext entitesToImport = schemeMgr.ImportFromPackage(packagePath);

            if (entitesToImport.Schemes.Count > 0)
            {
                ImportControlOptions controlOptions = new ImportControlOptions();

                if (!ResolveSchemeCategoryOption(entitesToImport, importOptions, controlOptions, statusBuilder))
                {
                    return false;
                }

                if (!ResolveInteractiveResponseOptions(entitesToImport, importOptions, controlOptions, statusBuilder))
                {
                    return false;
                }

                // Same meaning of the result as for reports: null for cancelled, non-empty for
                // broken rules, empty for success.
                ICollection<BrokenRule> results = ImportHelper.ImportSchemePackage(entitesToImport, controlOptions);
                if (results == null)
                {
                    statusBuilder.Append(ReportingResourceHelper.GetResourceString("ImportCancelled"));
                    return false;
                }

                if (results.Count > 0)
                {
                    FormatBrokenRules(statusBuilder, results);

                    return false;
                }
            }
            else
            {
                // No schemes means no import and no category or response handling.
                statusBuilder.AppendFormat(ReportingResourceHelper.GetResourceString("AppArgument_ImportNoSchemesInPackage"), packagePath);
                return false;
            }

            return true;
        }

        private static bool ResolveReportCategoryOption(ArchiveContext entitesToImport, ReportingImportOptions importOptions, ImportControlOptions controlOptions, StringBuilder statusBuilder)
        {
            // Reset first so that any path which does not set them, including the None fallback,
            // leaves no restore, no existing-category add and no category.
            controlOptions.RestoreCatagory = false;
            controlOptions.AddToExistingCategory = false;
            controlOptions.ReportDefinitionCategory = null;
            bool isHandled = false;

            // First handle the original option.  If set and requested, full stop.  No further analysis required.
            // Note: that None takes precedence over original, to be handled further below.
            if (importOptions.CategoryOption.IsSet(ReportingImportOptions.CategoryOptions.Original))
            {
                // Original succeeds only if the package itself carries report categories;
                // otherwise a message is recorded and the later options are tried.
                if (entitesToImport.ReportCategories.Count > 0)
                {
                    controlOptions.RestoreCatagory = true;
                    isHandled = true;
                }
                else
                {
                    statusBuilder.Append(ReportingResourceHelper.GetResourceString("AppArgument_SavedCategoryNotAvailable"));
                    controlOptions.RestoreCatagory = false;
                    isHandled = false;
                }
            }

            // Now handle the select category cases...explicit name takes precedence over default...none irrelevant at this point.
            if (!isHandled)
            {
                if (importOptions.CategoryOption.IsSet(ReportingImportOptions.CategoryOptions.Specified) || importOptions.CategoryOption.IsSet(ReportingImportOptions.CategoryOptions.UseDefault))
                {
                    // Existing categories are loaded once and shared by the Specified and
                    // UseDefault checks.
                    var categories = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().GetAllItems() as System.Collections.Generic.List<ReportDefinitionCategory>;
                    if (importOptions.CategoryOption.IsSet(ReportingImportOptions.CategoryOptions.Specified))
                    {
                        // Names are matched exactly and with case; the first match wins if several
                        // share a name.
                        controlOptions.ReportDefinitionCategory = categories.FirstOrDefault(c => c.Name == importOptions.CategoryName);
                        if (controlOptions.ReportDefinitionCategory != null)
                        {
                            controlOptions.AddToExistingCategory = true;
                            isHandled = true;
                        }
                        else
                        {
                            isHandled = false;

                            // A line break is added only when an earlier message exists, so
                            // messages are separated rather than starting with a blank line.
                            if (statusBuilder.Length > 0)
                                statusBuilder.AppendLine();

                            statusBuilder.AppendFormat(ReportingResourceHelper.GetResourceString("AppArgument_CategoryNotExist"), importOptions.CategoryName);
                        }
                    }

                    // UseDefault acts as a fallback: with Specified|UseDefault and a name that
                    // does not exist, the not-found message is recorded and then the category with
                    // the lowest Sequence is chosen.
                    if (!isHandled && importOptions.CategoryOption.IsSet(ReportingImportOptions.CategoryOptions.UseDefault))
                    {
                        // OrderBy is stable, so among equal Sequence values the first one in the
                        // loaded list is taken; an empty list gives null.
                        controlOptions.ReportDefinitionCategory = categories.OrderBy(c => c.Sequence).FirstOrDefault(); ;
                        if (controlOptions.ReportDefinitionCategory != null)
                        {
                            controlOptions.AddToExistingCategory = true;
                            isHandled = true;
                        }
                        else
                        {
                            if (statusBuilder.Length > 0)
                                statusBuilder.AppendLine();

                            statusBuilder.Append(ReportingResourceHelper.GetResourceString("AppArgument_DefaultCategoryNotExist"));
                            isHandled = false;
                        }
                    }
                }
            }

            // No matter what, none always works....
            if (!isHandled)
            {
                // None adds no settings here; it only turns the result into success, leaving the
                // reset values from the top in controlOptions.
                isHandled = importOptions.CategoryOption.IsSet(ReportingImportOptions.CategoryOptions.None);
            }

            // Wipe out messsages on success...
            if (isHandled)
            {
                // Messages from options that failed before a later one succeeded are dropped; for
                // example Original|None with no saved categories returns true with an empty
                // builder.
                statusBuilder.Length = 0;
            }

            // False means no requested option could be met, and statusBuilder then holds the
            // reasons, or nothing when no flag was set.
            return isHandled;
        }

        private static bool ResolveSchemeCategoryOption(ArchiveContext entitesToImport, ReportingImportOptions importOptions, ImportControlOptions controlOptions, StringBuilder statusBuilder)
        {
            controlOptions.RestoreCatagory = false;
            controlOptions.AddToExistingCategory = false;
            // Same reset as for reports, applied to the scheme category property.
            controlOptions.OutputSchemeCatagory = null;
            bool isHandled = false;

            // First handle the original option.  If set and requested, full stop.  No further analysis required.
            // Note: that None takes precedence over original, to be handled further below.
            if (importOptions.CategoryOption.IsSet(ReportingImportOptions.CategoryOptions.Original))
            {
                // Checks SchemeCategories from the package instead of report categories.
                if (entitesToImport.SchemeCategories.Count > 0)
                {
                    controlOptions.RestoreCatagory = true;
                    isHandled = true;
                }
                else
                {
                    statusBuilder.Append(ReportingResourceHelper.GetResourceString("AppArgument_SavedCategoryNotAvailable"));
                    controlOptions.RestoreCatagory = false;
                    isHandled = false;
                }
            }

            // Now handle the select category cases...explicit name takes precedence over default...none irrelevant at this point.
            if (!isHandled)
            {
                if (importOptions.CategoryOption.IsSet(ReportingImportOptions.CategoryOptions.Specified) || importOptions.CategoryOption.IsSet(ReportingImportOptions.CategoryOptions.UseDefault))
                {
                    // Scheme categories are loaded once and shared by both checks below; matching
                    // and ordering follow the report rules.
                    var categories = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().GetAllItems() as System.Collections.Generic.List<SchemeCategory>;
                    if (importOptions.CategoryOption.IsSet(ReportingImportOptions.CategoryOptions.Specified))
                    {
                        controlOptions.OutputSchemeCatagory = categories.FirstOrDefault(c => c.Name == importOptions.CategoryName);
                        if (controlOptions.OutputSchemeCatagory != null)
                        {
                            controlOptions.AddToExistingCategory = true;
                            isHandled = true;
                        }
                        else
                        {
                            isHandled = false;

                            if (statusBuilder.Length > 0)
                                statusBuilder.AppendLine();

                            statusBuilder.AppendFormat(ReportingResourceHelper.GetResourceString("AppArgument_CategoryNotExist"), importOptions.CategoryName);
                        }
                    }

                    if (!isHandled && importOptions.CategoryOption.IsSet(ReportingImportOptions.CategoryOptions.UseDefault))
                    {
                        // Lowest Sequence wins, as for report categories.
                        controlOptions.OutputSchemeCatagory = categories.OrderBy(c => c.Sequence).FirstOrDefault(); ;
                        if (controlOptions.OutputSchemeCatagory != null)
                        {
                            controlOptions.AddToExistingCategory = true;
                            isHandled = true;
                        }
                        else
                        {
                            if (statusBuilder.Length > 0)
                                statusBuilder.AppendLine();

                            statusBuilder.Append(ReportingResourceHelper.GetResourceString("AppArgument_DefaultCategoryNotExist"));
                            isHandled = false;
                        }
                    }
                }
            }

            // No matter what, none always works....
            if (!isHandled && importOptions.CategoryOption.IsSet(ReportingImportOptions.CategoryOptions.None))
            {
                // Unlike the report version, None here also sets AddToExistingCategory with a null
                // scheme category, so ImportControlOptions receives that combination.
                isHandled = true;
                controlOptions.OutputSchemeCatagory = null;
                controlOptions.AddToExistingCategory = true;
            }

            // Wipe out messsages on success...
            if (isHandled)
            {
                statusBuilder.Length = 0;
            }

            return isHandled;
        }

        private static bool ResolveInteractiveResponseOptions(ArchiveContext entitesToImport, ReportingImportOptions importOptions, ImportControlOptions controlOptions, StringBuilder statusBuilder)
        {
            // InteractiveMode starts false and is switched on if either response is Prompt or an
            // unknown value; it is never switched back off.
            controlOptions.InteractiveMode = false;

            switch (importOptions.OverwriteExistingDataResponse)
            {
                case ReportingImportOptions.DefaultResponse.Yes:
                    controlOptions.OverwriteExistingData = true;
                    break;
                case ReportingImportOptions.DefaultResponse.No:
                    controlOptions.OverwriteExistingData = false;
                    break;
                case ReportingImportOptions.DefaultResponse.Prompt:
                default:
                    // With Prompt, OverwriteExistingData is not assigned and keeps whatever value
                    // the new ImportControlOptions started with.
                    controlOptions.InteractiveMode = true;
                    break;
            }

            switch (importOptions.IncludeUserSettingsResponse)
            {
                case ReportingImportOptions.DefaultResponse.Yes:
                    controlOptions.ProcessReportingSettings = true;
                    break;
                case ReportingImportOptions.DefaultResponse.No:
                    controlOptions.ProcessReportingSettings = false;
                    break;
                case ReportingImportOptions.DefaultResponse.Prompt:
                default:
                    // Same rule for user settings: Prompt leaves ProcessReportingSettings
                    // unassigned, and Yes for overwrite with Prompt for settings still makes the
                    // whole import interactive.
                    controlOptions.InteractiveMode = true;
                    break;
            }

            // Always returns true, so the callers' check on this result never stops an import.
            return true;
        }

        private static void FormatBrokenRules(StringBuilder statusBuilder, ICollection<BrokenRule> brokenRules)
        {
            // The heading is appended directly, then each rule goes on its own line.
            statusBuilder.Append(ReportingResourceHelper.GetResourceString("ImportFailedHeading"));
            foreach (BrokenRule rule in brokenRules)
            {
                statusBuilder.AppendLine();
                // Each ErrorMessage is used as a format string with PropertyName as argument {0};
                // for "{0} is required" and "Name" the line reads "Name is required".
                statusBuilder.AppendFormat(rule.ErrorMessage, rule.PropertyName);
            }
        }
    }
}
