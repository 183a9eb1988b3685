using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Designer;
using LormeNix.Reporting.ViewModel.Viewer;

namespace LormeNix.Reporting.ViewModel {
#pragma warning disable CS1570
/// <summary>
/// Methods for deleting designer objects and all their necessary dependencies and confirmations
/// </summary>
#pragma warning restore CS1570
	public static class DeleteHelper
	{
		/// <summary>
		/// Delete the givin report from the database.
		/// </summary>
		/// <param name="repDef"></param>
		/// <param name="schemesChanged">True if the deletion resulted in any changes to any schemes used by this report definition.</param>
		/// <returns>Returns true if deletion was successful or false if something prevents the deletion</returns>
		public static bool TryDeleteReport(ReportDefinition repDef, out bool schemesChanged)
		{
			// Schemes that use this report are listed first, and the user may change them in the
			// dialog before deleting goes on.
			EntityCollection<OutputScheme> schemesUsedInReportDefinition = OutputSchemeManagerBC.GetSchemesUseReportDefinition(repDef);
			if (schemesUsedInReportDefinition != null && schemesUsedInReportDefinition.Count > 0) {
				var view = new SchemesListUseReportDefinitionWindow();
				SchemesListUseReportDefinitionViewModel viewModel = new SchemesListUseReportDefinitionViewModel(repDef, schemesUsedInReportDefinition);
				view.DataContext = viewModel;
				var dialogResult = view.ShowDialog();
				// This is set before the dialog result is checked, so the caller learns about
				// scheme changes even when the user cancels and nothing is deleted.
				schemesChanged = viewModel.SchemesChanged;
				if (dialogResult != true)
				{
					return false;
				}
			}
			else
			{
				schemesChanged = false;
			}

			// Other reports that reference this one block the delete outright. The user only gets
			// a warning, with no way to confirm.
			var referencedReports = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().GetReferencedReports(new[] { repDef });
			if (referencedReports != null && referencedReports.Count > 0)
			{
				// show the report references as a warning
				string message;
				if (referencedReports.Count == 1)
				{
					message = string.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString("ReportDefinition_Delete_SingleReferenceFormat"),
						repDef.Name, referencedReports[0].Name);
				}
				else
				{
					// All references except the last are quoted and joined with ", ", and the last
					// name goes in as its own format argument. For A, B and C this gives "'A',
					// 'B'" plus "C".
					StringBuilder sb = new StringBuilder();
					int lastReferenceIndex = referencedReports.Count - 1;
					ReportDefinition lastReport = referencedReports[lastReferenceIndex];
					// The loop stops before the last index, so that name is never added to the
					// joined list.
					for (int i = 0; i < lastReferenceIndex; ++i)
					{
						if (i > 0)
						{
							sb.Append(", ");
						}
						sb.Append('\'');
						sb.Append(referencedReports[i].Name);
						sb.Append('\'');
					}
					message = string.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString("ReportDefinition_Delete_MultipleReferenceFormat"),
						repDef.Name, sb.ToString(), lastReport.Name);
				}

				MessageBox.Show(message, ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}
			else
			{
				// The user is asked to confirm only when no other report references this one.
				bool confirmation = MessageBox.Show(ReportingResourceHelper.GetResourceString("ReportDefinition_Delete_Confirm"), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
				if (confirmation)
				{
					ReportDefinitionManagerBC definitionManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
					// Rules broken in the manager's delete are shown, and the report counts as not
					// deleted.
					List<BrokenRule> brokenRules = definitionManager.Delete(repDef);
					if (brokenRules != null && brokenRules.Count > 0)
					{
						BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, ReportingResourceHelper.GetResourceString("Report_Delete_BrokenRulesHeading"));
						return false;
					}
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Delete the logical printer from the database.
		/// </summary>
		/// <param name="logicalPrinter"></param>
		/// <returns>Returns true if deletion was successful or false if the printer cannot be deleted</returns>
		public static bool TryDeleteLogicalPrinter(OutputLogicalPrinter logicalPrinter)
		{
			List<OutputScheme> schemes = OutputLogicalPrinterManagerBC.FindSchemesWhichUseLogicalPrinter(logicalPrinter);
			// if there are schemes that use this logical printer display a warning modal window
			if (schemes != null && schemes.Count > 0)
			{
				var view = new LogicalPrinterOrProgramInUseWindow();
				LogicalPrinterOrProgramInUseViewModel viewModel = new LogicalPrinterOrProgramInUseViewModel(logicalPrinter, schemes);
				view.DataContext = viewModel;
				var dialogResult = view.ShowDialog();
				if (dialogResult != true)
				{
					return false;
				}
			}

			// display a question that ask for user's confirmation to delete
			if (WindowHelper.ShowDeleteConfirmationMessage(string.Format(
				ReportingResourceHelper.GetResourceString("OutputLogicalPrinter_Delete_Confirmation"), logicalPrinter.UiName)))
			{
				// delete this logical printer
				OutputLogicalPrinterManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC,
					OutputLogicalPrinter>();
				List<BrokenRule> brokenRules = manager.Delete(logicalPrinter);
				if (brokenRules != null && brokenRules.Count > 0)
				{
					// display message box with broken rule details
					BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules,
						ReportingResourceHelper.GetResourceString("OutputLogicalPrinter_Delete_BrokenRulesHeading"));
					return false;
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Delete the logical program from the database.
		/// </summary>
		/// <param name="logicalProgram"></param>
		/// <returns>Returns true if deletion was successful or false if the program cannot be deleted</returns>
		public static bool TryDeleteLogicalProgram(OutputLogicalProgram logicalProgram)
		{
			// look for other associations to the logical program tables
			using (DbPackageManager dbPackageManager = ReportingExportPackager.CreateDefaultManager())
			{
				// Any database reference to this program row outside the two expected links blocks
				// the delete, before any scheme check or prompt.
				foreach (string referenceName in dbPackageManager.FindNonReportingAssociations(_outputLogicalProgramTableName, logicalProgram.Id))
				{
					// Names are matched exactly against the expected association strings, so their
					// format must stay identical to what FindNonReportingAssociations returns.
					if (!_expectedLogicalProgramTableAssociations.Contains(referenceName))
					{
						MessageBox.Show(ReportingResourceHelper.GetResourceString("OutputLogicalProgram_Delete_UsedByManagementError"),
								ReportingResourceHelper.GetResourceString("OutputLogicalProgram_Delete_BrokenRulesHeading"), MessageBoxButton.OK, MessageBoxImage.Error);
						return false;
					}
				}
			}

			// Schemes are checked only after the association check has passed.
			List<OutputScheme> schemes = OutputLogicalProgramManagerBC.FindSchemesWhichUseLogicalProgram(logicalProgram);
			// if there are schemes that use this logical program display a warning modal window
			if (schemes != null && schemes.Count > 0)
			{
				var view = new LogicalPrinterOrProgramInUseWindow();
				LogicalPrinterOrProgramInUseViewModel viewModel = new LogicalPrinterOrProgramInUseViewModel(logicalProgram, schemes);
				view.DataContext = viewModel;
				var dialogResult = view.ShowDialog();
				if (dialogResult != true)
				{
					return false;
				}
			}

			// display a question that ask for user's confirmation to delete
			if (WindowHelper.ShowDeleteConfirmationMessage(string.Format(
				ReportingResourceHelper.GetResourceString("OutputLogicalProgram_Delete_Confirmation"), logicalProgram.UiName)))
			{
				// delete this logical program
				OutputLogicalProgramManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC,
					OutputLogicalProgram>();
				List<BrokenRule> brokenRules = manager.Delete(logicalProgram);
				if (brokenRules != null && brokenRules.Count > 0)
				{
					// display message box with broken rule details
					BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules,
						ReportingResourceHelper.GetResourceString("OutputLogicalProgram_Delete_BrokenRulesHeading"));
					return false;
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Table name handed to the association lookup for logical programs.
		/// </summary>
		private static readonly List<string> _outputLogicalProgramTableName = new List<string>() { "OutputLogicalPrograms" };
		/// <summary>
		/// References from delivery definitions and program mappings are expected. Any other
		/// reference stops the delete with an error.
		/// </summary>
		private static readonly HashSet<string> _expectedLogicalProgramTableAssociations = new HashSet<string>() { "'[dbo].[OutputDeliveryDefinitions]' -> '[dbo].[OutputLogicalPrograms]'",
			"'[dbo].[OutputProgramMappings]' -> '[dbo].[OutputLogicalPrograms]'" };
	}
}
