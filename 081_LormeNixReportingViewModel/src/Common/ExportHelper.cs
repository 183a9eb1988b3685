/*
 * Exports either one report definition or a set of report blocks to a package file chosen in a
 * save dialog. Each export checks its input and opens the dialog in the last export folder. It
 * then records the chosen folder and builds an archive context with categories plus an optional
 * selected category. GetExportOptions then asks whether owner-specific reporting settings go in,
 * and the context is serialized. Both exports return true only when serialization succeeds, and
 * null when the dialog or prompt is cancelled or serialization returns false.
 */
using System.IO;
using System.Windows;
using Microsoft.Win32;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ConfirmationMessages;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using System.Collections.Generic;
using System;

namespace LormeNix.Reporting.ViewModel.Common
{
    public static class ExportHelper
    {
        /// <summary>
        /// Check context if it contains reporting settings which should be exported and if yes, prompt user as to whether or not they should be exported
        /// </summary>
        /// <param name="exportContext">Export context</param>
        /// <returns><c>Export control options</c>, or null if the user cancelled</returns>
        public static ExportControlOptions GetExportOptions(ArchiveContext exportContext)
        {
            // Returned unchanged when the context has no reporting settings, so no prompt is shown
            // in that case.
            ExportControlOptions options = new ExportControlOptions();

            if (exportContext.ReportingSettings.Count > 0)
            {
                MessageBoxResult result = MessageBox.Show(
                    ReportingResourceHelper.GetResourceString("Export_Include_OwnerSpecificSettings"),
                    ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Asterisk);

                if (result == MessageBoxResult.Cancel)
                {
                    return null;
                }

                // Yes includes the settings and No excludes them; Cancel was already handled by
                // returning null.
                options.ProcessReportingSettings = result == MessageBoxResult.Yes;
            }

            return options;
        }
        /// <summary>
        /// Open a file save dialog to choose the package file
        /// and export the report definition, its categories and the given category to it.
        /// </summary>
        /// <param name="reportDefinition">report definition to export</param>
        /// <param name="reportDefinitionCategory">Selected report definitition category to add to the exported objects</param>
        /// <param name="fromComposer">Whether the export is started from the composer</param>
        public static bool? InteractiveReportDefinitionExport(ReportDefinition reportDefinition, ReportDefinitionCategory reportDefinitionCategory, bool fromComposer )
        {
            // Only the definition is required; a null category just skips adding the selected
            // category.
            if (reportDefinition == null)
            {
                throw new System.ArgumentNullException("reportDefinition", "Report definition can not be null");
            }

            bool? retval = null;

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.RestoreDirectory = true;
            dlg.Filter = ReportingResourceHelper.GetResourceString("LormeNix_ReportPackageFile_Filter");
            dlg.FileName = reportDefinition.Name;
            dlg.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousExportPath,
                                                                   PathHelper.DocumentsFolder);

            // The dialog is owned by the active window; only a true result continues, and false or
            // null leaves the return value null.
            bool? result = dlg.ShowDialog(Helper.WindowHelper.GetActiveWindow());
            if (result == true)
            {
                string fileName = dlg.FileName;
                // The folder is remembered before serialization, so it is updated even if the user
                // later cancels the settings prompt or the export fails.
                ReportDesignerSettings.Instance.PreviousExportPath = Path.GetDirectoryName(fileName);
                
                List<ReportDefinition> definitions = new List<ReportDefinition>();
                definitions.Add(reportDefinition);

                ArchiveContext exportContext = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().CreateExportContext(definitions);
                exportContext.AddCategories();

                if (reportDefinitionCategory != null)
                {
                    exportContext.AddReportCategory((ReportDefinitionCategory)reportDefinitionCategory);
                }

                ExportControlOptions exportControlOptions = GetExportOptions(exportContext);

                // Short-circuit evaluation means Serialize is never called when the settings
                // prompt was cancelled.
                if (exportControlOptions != null && ArchiveSerializer.Serialize(fileName, exportContext, exportControlOptions))
                {

                    retval = true;

                    // fromComposer picks the composer or designer completion confirmation.
                    ShowExportCompleteMessage(
                        fromComposer ? 
                        ConfirmationUsage.ConfirmComposerExportComplete : ConfirmationUsage.ConfirmDesignerExportComplete );
                }
            }
            return retval;
        }


        /// <summary>
        /// Open a file save dialog to choose the package file
        /// and export the report blocks, their categories and the given category to it.
        /// </summary>
        /// <param name="blocks"><c>Report blocks</c> to export</param>
        /// <param name="reportBlockCategory">Selected report block category to add to the exported objects</param>
        public static bool? InteractiveReportBlocksExport(ICollection<ReportBlock> blocks, ReportBlockCategory reportBlockCategory)
        {
            if (blocks == null)
            {
                throw new ArgumentNullException("blocks", "The Report Blocks collection can not be null");
            }

            bool? retval = null;

            // An empty collection returns null without showing any dialog.
            if (blocks.Count > 0)
            {

                // The loop only takes the first block, whose name becomes the default file name.
                ReportBlock block = null;
                foreach (ReportBlock aBlock in blocks)
                {
                    block = aBlock;
                    break;
                }

                SaveFileDialog dlg = new SaveFileDialog();
                dlg.RestoreDirectory = true;
                dlg.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousExportPath, PathHelper.DocumentsFolder);
                dlg.Filter = ReportingResourceHelper.GetResourceString("LormeNix_BlockPackageFile_Filter");
                dlg.FileName = block.Name;

                bool? result = dlg.ShowDialog(Helper.WindowHelper.GetActiveWindow());
                if (result == true)
                {
                    string fileName = dlg.FileName;
                    ReportDesignerSettings.Instance.PreviousExportPath = System.IO.Path.GetDirectoryName(fileName);

                    // All blocks in the collection are exported, not just the first one used for
                    // the file name.
                    ArchiveContext exportContext = ReportBlockManagerBC.CreateExportContext(blocks);
                    exportContext.AddCategories();

                    if (reportBlockCategory != null)
                    {
                        exportContext.AddBlockCategory(reportBlockCategory);
                    }

                    ExportControlOptions exportControlOptions = GetExportOptions(exportContext);

                    if (exportControlOptions != null && ArchiveSerializer.Serialize(fileName, exportContext, exportControlOptions))
                    {

                        retval = true;

                        // Block exports always show the designer completion confirmation.
                        ShowExportCompleteMessage(ConfirmationUsage.ConfirmDesignerExportComplete);
                    }
                }
            }
            return retval;
        }

        public static void ShowExportCompleteMessage(ConfirmationUsage usage)
        {
            ConfirmationViewModel.Show(usage);
        }
    }
}
