using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.Controls.ContextSelection;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Composer;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Viewer;

namespace LormeNix.Reporting.ViewModel
{
	/// <summary>
	/// Utility methods used for starting the viewer for Print Previews.
	/// </summary>
	public class PreviewHelper
	{
		internal PreviewHelper()
		{
		}

		/// <summary>
		/// Preview the specified report.
		/// </summary>
		internal bool PreviewReport(string reportName, bool fromDesigner, ContextDataDescriptor contextDataDescriptor)
		{
			DeliveryDefinition deliveryDef;
			if (fromDesigner)
			{
				deliveryDef = ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().GetDesignerDefaultDeliveryDefinition(LoggedInUserHelper.UserId);
				// The designer path starts from the user's default delivery definition and expands
				// %ReportName% in its file name.
				deliveryDef.FileName = ReplaceReportNameSymbol(deliveryDef.FileName, reportName);
				// The display text is rebuilt after the file name changes so that it shows the
				// expanded name.
				deliveryDef.DisplayText = LormeNix.Reporting.BusinessLogic.Output.DeliveryDefinitionBC.GetDisplayText(deliveryDef);
			}
			else
			{
				deliveryDef = DeliveryDefinitionManagerBC.GenerateDefaultDeliveryDefinition(true, reportName);
				deliveryDef.EmailAllowBodyEdit = true;
				deliveryDef.EmailAllowSubjectEdit = true;
			}
			// "-vr" plus the report name are parsed as if they were viewer command-line arguments.
			return StartViewerWithDeliveryDefinition(deliveryDef, true, contextDataDescriptor, "-vr", reportName);
		}

		/// <summary>
		/// Preview the specified report scheme.
		/// </summary>
		internal bool PreviewScheme(string schemeName, ContextDataDescriptor contextDataDescriptor)
		{
			// No delivery definition is passed here, so CommandLineManager gets null for a scheme
			// preview.
			return StartViewerWithDeliveryDefinition(null, false, contextDataDescriptor, "-vs", schemeName);
		}

		/// <summary>
		/// Start a new viewer window based on the specified delivery definition.
		/// </summary>
		/// <param name="deliveryDef"></param>
		/// <param name="commandLineArgs"></param>
		/// <param name="contextDataDescriptor"></param>
		/// <param name="setViewerToDesignerMode"></param>
		/// <returns>True if the user changed the data context</returns>
		private bool StartViewerWithDeliveryDefinition(DeliveryDefinition deliveryDef, bool setViewerToDesignerMode, ContextDataDescriptor contextDataDescriptor,
			params string[] commandLineArgs)
		{
			CommandLineManager clm = CommandLineManager.Instance;
			// Only one modeless viewer is kept. The user must agree to close it before a new
			// preview opens.
			if (clm.CurrentModelessViewer != null)
			{
				// if there is already an associated viewer window then ask whether it may be closed
				bool confirmation = MessageBox.Show(ReportingResourceHelper.GetResourceString("Management_Preview_Open"), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
					MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
				if (!confirmation)
				{
					// If the user chooses not close existing viewer then cancel the request.
					return false;
				}

				// Close the current modeless viewer.
				using (new WindowHelper.OverrideCursor(Cursors.Wait))
				{
					clm.CurrentModelessViewer.Close();
				}
			}

			LormeNix.Reporting.Helper.IHostWindow hostWindow;
			Window actualGrandparent = WindowHelper.GetActiveWindow();

			// Find out the designer/Composer window that started this report/scheme preview
			Window grandparent;
			// This walks the owner chain up from the active window to the nearest Designer or
			// Composer window. If none is found, the active window itself stays the host.
			for (grandparent = actualGrandparent.Owner; grandparent != null; grandparent = grandparent.Owner)
			{
				if (grandparent is View.Designer.DesignerMainWindow || grandparent is ComposerMainWindow)
				{
					actualGrandparent = grandparent;
					break;
				}
			}

			// Set MainWindowType = Designer/Composer/Unexpected  MainWindowModule = Designer/Composer/Unexpected
			string strMainWindowType, strMainWindowModule;
			if (actualGrandparent is View.Designer.DesignerMainWindow)
			{
				strMainWindowType = "Designer";
				strMainWindowModule = "Designer";
			}
			else if (actualGrandparent is ComposerMainWindow)
			{
				strMainWindowType = "Composer";
				strMainWindowModule = "Composer";
			}
			else
			{
				strMainWindowType = "Unexpected";
				strMainWindowModule = "Unexpected";
			}
			// The same host is given to both WindowHelper and CommandLineManager before parsing,
			// so the viewer is hosted by that window.
			hostWindow = WindowHelper.CreateHost(actualGrandparent);
			Helper.WindowHelper.HostWindow = hostWindow;
			clm.HostWindow = hostWindow;

			// Pass delivery definition
			clm.DeliveryDefinition = deliveryDef;

			// Pass contextual data
			clm.SetDataContext(contextDataDescriptor?.PrimaryContext, contextDataDescriptor?.SecondaryContext);

			// preview the specified report/scheme
			bool contextChanged = false;
			// The viewer is shown only when parsing and preprocessing succeed. Otherwise the
			// result is false.
			if (clm.ParseCommandLineArguments(commandLineArgs) && clm.PreprocessCommandLineOption())
			{
				// Show viewer
				ViewerMainWindow viewer = new ViewerMainWindow(strMainWindowType, strMainWindowModule);
				WindowHelper.MakeHostedTopLevelWindow(viewer);
				ViewerMainViewModel vm = new ViewerMainViewModel(viewer.Dispatcher, viewer.Ribbon, true);
				vm.AttachRoutedCommandHandlers(viewer);
				if (setViewerToDesignerMode)
				{
					vm.SetDesignerPreviewMode();
				}
				viewer.DataContext = vm;
				viewer.Loaded += new RoutedEventHandler(vm.ViewerMainWindowLoaded);
				// ShowDialog blocks, so the context comparison below sees what the viewer used
				// when it closed.
				viewer.ShowDialog();

				// Was the used context different than the one provided?
				if (contextDataDescriptor != null)
				{
					// Contexts are compared as strings made by MakeContextString, not by
					// reference.
					string usedContext = DataContextHelper.MakeContextString(vm.ContextSelectionManager.PreviewPrimaryDataContext, vm.ContextSelectionManager.PreviewSecondaryDataContext);
					string desiredContext = DataContextHelper.MakeContextString(contextDataDescriptor.PrimaryContext, contextDataDescriptor.SecondaryContext);
					if (usedContext != desiredContext)
					{
						// Update the caller's context descriptor
						contextDataDescriptor.ReplacePrimaryContext(vm.ContextSelectionManager.PreviewPrimaryDataContext);
						if (vm.ContextSelectionManager.PreviewSecondaryDataContext != null)
						{
							// The secondary context is copied into a new list, so the caller does
							// not hold the view model's list.
							contextDataDescriptor.ReplaceSecondaryContext(new List<DataContextPart>(vm.ContextSelectionManager.PreviewSecondaryDataContext));
						}
						else
						{
							contextDataDescriptor.ReplaceSecondaryContext(null);
						}
						contextChanged = true;
					}
				}

				// Remove any registered handlers
				vm.DisconnectHandlers();
			}

			// Focus back to parent window
			actualGrandparent.Activate();
			return contextChanged;
		}

		/// <summary>
		/// This replaces each %ReportName% (any letter case) with reportName and leaves other %...%
		/// pairs and an unpaired % as they are. With "Sales", "Out_%reportname%_%x%.pdf" becomes
		/// "Out_Sales_%x%.pdf". fileName must not be null.
		/// </summary>
		private static string ReplaceReportNameSymbol(string fileName, string reportName)
		{
			const char cPercent = '%';
			int index = 0;

			// Expand %ReportName% symbol
			StringBuilder sb = new StringBuilder();
			while (fileName.Length > index)
			{
				// Echo characters up to first %
				int percentIndex1 = fileName.IndexOf(cPercent, index);

				// Find closing %
				int percentIndex2 = fileName.IndexOf(cPercent, percentIndex1 + 1);

				// No more symbols?
				if (percentIndex1 == -1 || percentIndex2 == -1)
				{
					// Copy remaining string as is
					sb.Append(fileName.Substring(index));
					break;
				}

				// Verify and handle %ReportName%
				if (string.Compare(fileName.Substring(percentIndex1 + 1, percentIndex2 - (percentIndex1 + 1)), "ReportName", true) == 0)
				{
					// Copy characters up to % symbol
					sb.Append(fileName.Substring(index, percentIndex1 - index));

					// Replace ReportName with report name
					sb.Append(reportName);
				}
				else
				{
					// Copy %...% string as is
					sb.Append(fileName.Substring(index, percentIndex2 + 1 - index));
				}

				// We're done with this non-regular expression, look for more
				index = percentIndex2 + 1;
			}

			// Return the expanded file name
			return sb.ToString();
		}
	}
}
