/*
 * Imports packaged output schemes, report definitions and report blocks, either from a file picked
 * in an open-file dialog or from a package chosen from a file-system or Azure target. The
 * interactive entry points load the package into an ArchiveContext, build ImportControlOptions
 * with InteractiveMode set, and pass both to one of the Import*Package methods. Each of those
 * calls AllowImport first, which may show a details dialog, may alter the options, and may clear
 * RestoreCatagory. Only then does it call the matching manager's import. PostImport runs only when
 * the manager returns an empty, non-null broken-rule list, and a null list from these methods
 * means the import was refused or cancelled. The wait cursor is saved before long steps and put
 * back before the broken-rule and selection dialogs.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Resources.ResourceUtilities;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Helper.ReportEngine;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Utilities;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Designer;
using LormeNix.Reporting.ViewModel.Viewer;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ReportingHelper = LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.ViewModel.Common
{
	/// <summary>
	/// Methods for importing packages
	/// </summary>
	public static class ImportHelper
	{
		/// <summary>
		/// Import a package containing output schemes, report definitions
		/// </summary>
		/// <param name="entitiesToImport"></param>
		/// <returns></returns>
		public static ICollection<BrokenRule> ImportSchemePackage( ArchiveContext entitiesToImport, ImportControlOptions controlOptions )
		{
			// Stays null when AllowImport refuses, so a caller can tell a refused import from one
			// that ran and reported broken rules.
			ICollection<BrokenRule> brokenRules = null;

			if ( AllowImport( ImportContext.OutputSchemes, entitiesToImport, controlOptions ) )
			{
				// The output-scheme manager is resolved through the ManagerBC mapper and imports
				// with controlOptions as AllowImport left them, including any choices made in the
				// details dialog.
				brokenRules = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().
					ImportOutputSchemes( entitiesToImport, controlOptions );
				// Any broken rule skips PostImport, so caches are flushed and change notifications
				// are raised only after a clean import.
				if ( IsSuccessfulImport( brokenRules ) )
				{
					PostImport( entitiesToImport );
				}
			}

			return brokenRules;
		}

		/// <summary>
		/// Import a package containing report definitions only
		/// </summary>
		/// <param name="entitiesToImport"></param>
		/// <returns>Broken rules. Null if user canceled import</returns>
		public static ICollection<BrokenRule> ImportReportPackage( ArchiveContext entitiesToImport, ImportControlOptions controlOptions )
		{
			bool importAllowed;

			// The allowed flag is dropped here; a null result still tells the caller that
			// AllowImport refused.
			return ImportReportPackage( entitiesToImport, controlOptions, out importAllowed );
		}

		/// <summary>
		/// Import a package containing report definitions only, potentially requesting configuration parameters
		/// </summary>
		/// <param name="entitiesToImport"></param>
		/// <param name="controlOptions"></param>
		/// <param name="importAllowed">True if the import was allowed to proceed, false if it was cancelled</param>
		/// <returns></returns>
		public static ICollection<BrokenRule> ImportReportPackage( ArchiveContext entitiesToImport, ImportControlOptions controlOptions, out bool importAllowed )
		{
			ICollection<BrokenRule> brokenRules = null;

			// importAllowed is reported separately so that the file and Azure paths can skip the
			// broken-rule dialog for a refused import without reading the returned collection.
			if ( AllowImport( ImportContext.ReportDefinition, entitiesToImport, controlOptions ) )
			{
				brokenRules = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().
					ImportReportsFromPackage( entitiesToImport, controlOptions );
				if ( IsSuccessfulImport( brokenRules ) )
				{
					PostImport( entitiesToImport );
				}
				importAllowed = true;
			}
			else
			{
				importAllowed = false;
			}

			return brokenRules;
		}

		/// <summary>
		/// Import from a selection package wizard
		/// </summary>
		/// <param name="initialCategory"></param>
		/// <param name="restoredCategory"></param>
		/// <param name="importedReportIds"></param>
		/// <returns>True if the wizard imported one or more reports</returns>
		public static bool InteractiveReportDefinitionImport( ReportDefinitionCategory initialCategory,
			out ReportDefinitionCategory restoredCategory, out IList<Guid> importedReportIds )
		{
			// Both out values stay null when the dialog is cancelled or the import fails.
			restoredCategory = null;
			importedReportIds = null;

			//
			// Must use a file dialog to select a file since we don't have a UI initiated import request,
			//  just user gesture
			//
			OpenFileDialog dlg = new OpenFileDialog() { CheckPathExists = true, CheckFileExists = true };
			// The filter text comes from resources and limits the dialog to report package files.
			dlg.Filter = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString( "LormeNix_ReportPackageFile_Filter" );
			dlg.RestoreDirectory = true;
			// The folder of the last import is kept in the designer settings singleton and is
			// checked together with the Documents folder before it seeds the dialog.
			dlg.InitialDirectory = Reporting.SystemHelper.PathHelper.CheckInitialDirectory( ReportingHelper.ReportDesignerSettings.Instance.PreviousImportPath,Reporting.SystemHelper.PathHelper.DocumentsFolder );
			// ShowDialog returns a nullable bool, and a null result counts as a cancel. The same
			// variable is reused below for the outcome of the import.
			bool importOccurred = dlg.ShowDialog().GetValueOrDefault( false );

			if ( importOccurred )
			{
				// The current override is saved even when it is null, so exactly that state is put
				// back once the import returns.
				var previousCursor = Mouse.OverrideCursor;
				Mouse.OverrideCursor = Cursors.Wait;

				string packagePath = dlg.FileName;
				// The folder is stored before the package is loaded, so the next dialog opens
				// there even if loading fails.
				ReportingHelper.ReportDesignerSettings.Instance.PreviousImportPath = Path.GetDirectoryName( packagePath );
				// All three interactive imports load packages through the output-scheme manager,
				// which returns one ArchiveContext holding every kind of entity.
				ArchiveContext entitiesToImport = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().
					ImportFromPackage( packagePath );

				ImportControlOptions controlOptions = new ImportControlOptions()
				{
					InteractiveMode = true
				};
				// A supplied category makes the import add reports to it; without one, both
				// category options are cleared.
				if ( initialCategory != null )
				{
					controlOptions.AddToExistingCategory = true;
					controlOptions.ReportDefinitionCategory = initialCategory;
				}
				else
				{
					controlOptions.AddToExistingCategory = false;
					controlOptions.ReportDefinitionCategory = null;
				}
				// AllowImport clears this flag when the archive carries no category, so the check
				// below returns a category only for packages that contain one.
				controlOptions.RestoreCatagory = true;

				ICollection<BrokenRule> brokenRules = ImportReportPackage( entitiesToImport, controlOptions );

				// The cursor is put back before the broken-rule dialog so the dialog is not shown
				// under a wait cursor.
				Mouse.OverrideCursor = previousCursor;

				BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog( brokenRules, "PackageImport_BrokenRuleHeading" );

				// Null rules mean the import did not run, so, as in IsSuccessfulImport, only an
				// empty non-null list yields true.
				importOccurred = IsSuccessfulImport( brokenRules );
				if ( controlOptions.RestoreCatagory )
				{
					// ReportDefinitionCategory may have been changed by the details dialog or by
					// the import, and its current value is handed back as restoredCategory.
					restoredCategory = controlOptions.ReportDefinitionCategory;
				}
				if ( importOccurred )
				{
					// The IDs are taken from every entry in the archive's ReportDefinitions
					// collection.
					importedReportIds = new List<Guid>();
					foreach ( ReportDefinition rd in entitiesToImport.ReportDefinitions )
					{
						importedReportIds.Add( rd.Id );
					}
				}
			}

			return importOccurred;
		}

		/// <summary>
		/// Import from block wizard
		/// </summary>
		/// <param name="initialCategories"></param>
		/// <param name="restoredCategory"></param>
		/// <param name="importedBlockIds"></param>
		/// <returns></returns>
		public static bool InteractiveReportBlockImport( ICollection<ReportBlockCategory> initialCategories,
			out ReportBlockCategory restoredCategory, out IList<Guid> importedBlockIds )
		{
			restoredCategory = null;
			importedBlockIds = null;

			//
			// Must use a file dialog to select a file since we don't have a UI initiated import request,
			//  just user gesture
			//
			OpenFileDialog dlg = new OpenFileDialog() { CheckPathExists = true, CheckFileExists = true };
			dlg.Filter = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString( "LormeNix_BlockPackageFile_Filter" );
			dlg.RestoreDirectory = true;
			dlg.InitialDirectory = Reporting.SystemHelper.PathHelper.CheckInitialDirectory( ReportingHelper.ReportDesignerSettings.Instance.PreviousImportPath, Reporting.SystemHelper.PathHelper.DocumentsFolder );
			bool importOccurred = dlg.ShowDialog().GetValueOrDefault( false );

			if ( importOccurred )
			{
				var previousCursor = Mouse.OverrideCursor;
				Mouse.OverrideCursor = Cursors.Wait;

				string packagePath = dlg.FileName;
				ReportingHelper.ReportDesignerSettings.Instance.PreviousImportPath = Path.GetDirectoryName( packagePath );
				ArchiveContext entitiesToImport = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().
					ImportFromPackage( packagePath );

				ImportControlOptions controlOptions = new ImportControlOptions()
				{
					InteractiveMode = true
				};

				// Only a non-empty collection counts as an existing target. Otherwise
				// ReportBlockCategories keeps whatever default ImportControlOptions gives it.
				if ( initialCategories != null && initialCategories.Count > 0 )
				{
					controlOptions.AddToExistingCategory = true;
					controlOptions.ReportBlockCategories = initialCategories;
				}
				// While this flag is true, ImportBlockPackage skips its category window.
				// AllowImport clears the flag first when the archive has no category, and the
				// window can then appear.
				controlOptions.RestoreCatagory = true;

				ICollection<BrokenRule> brokenRules = ImportBlockPackage( entitiesToImport, controlOptions );

				Mouse.OverrideCursor = previousCursor;

				BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog( brokenRules, "PackageImport_BrokenRuleHeading" );

				// Null rules mean the import did not run, so a refused import reports false.
				importOccurred = IsSuccessfulImport( brokenRules );

				// The first block category in the options becomes restoredCategory, whether it
				// came from the caller, from the category window or from the import.
				if ( controlOptions.ReportBlockCategories.Any() )
				{
					restoredCategory = controlOptions.ReportBlockCategories.First();
				}
				if ( importOccurred )
				{
					importedBlockIds = new List<Guid>();
					// The IDs are taken from every block in the archive's ReportBlocks collection.
					foreach ( ReportBlock blk in entitiesToImport.ReportBlocks )
					{
						importedBlockIds.Add( blk.Id );
					}
				}
			}

			return importOccurred;
		}

		/// <summary>
		/// Import a package containing report blocks only
		/// </summary>
		/// <param name="entitiesToImport"></param>
		/// <returns>Broken rules. Null if user canceled import</returns>
		public static ICollection<BrokenRule> ImportBlockPackage( ArchiveContext entitiesToImport, ImportControlOptions controlOptions )
		{
			// Stays null both when AllowImport refuses and when the category window is cancelled.
			ICollection<BrokenRule> brokenRules = null;

			if ( AllowImport( ImportContext.ReportBlocks, entitiesToImport, controlOptions ) )
			{
				// The category window opens only in interactive mode, with no categories supplied,
				// and when no category is to be restored from the package.
				if ( controlOptions.InteractiveMode )
				{
					if ( controlOptions.ReportBlockCategories == null || controlOptions.ReportBlockCategories.Count < 1 )
					{
						//
						// Put up the block-import wizard
						//
						if ( !controlOptions.RestoreCatagory )
						{
							// This empty list is handed to the view model. If the user confirms
							// without choosing any block categories, it becomes the options'
							// category list and AddToExistingCategory is set to false.
							List<ReportBlockCategory> categoryList = new List<ReportBlockCategory>();
							var reportCategories = new ReportCategoriesViewModel( categoryList, true );
							var categoriesWindow = new ReportCategoriesWindow();
							categoriesWindow.DataContext = reportCategories;

							// The caller's wait cursor is swapped for an arrow while the window is
							// open, then put back.
							Cursor cursor = Mouse.OverrideCursor;
							Mouse.OverrideCursor = Cursors.Arrow;
							bool? result = categoriesWindow.ShowDialog();
							Mouse.OverrideCursor = cursor;

							// Only an explicit true result goes ahead; false or null cancels.
							if ( result.HasValue && result.Value )
							{
								if ( reportCategories.BlockCategories.Count > 0 )
								{
									controlOptions.AddToExistingCategory = true;
									controlOptions.ReportBlockCategories = reportCategories.BlockCategories;
								}
								else
								{
									controlOptions.AddToExistingCategory = false;
									controlOptions.ReportBlockCategories = categoryList;
								}
							}
							else
							{
								// This return skips the manager call and PostImport, and the
								// caller receives null exactly as for a refused import.
								return null;
							}
						}
					}
				}

				// The block manager performs the import with the options as they now stand,
				// whether supplied by the caller or chosen in the windows.
				brokenRules = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().
					ImportBlocksFromPackage( entitiesToImport, controlOptions );
				if ( IsSuccessfulImport( brokenRules ) )
				{
					PostImport( entitiesToImport );
				}
			}

			return brokenRules;
		}

		/// <summary>
		/// Import a scheme package using file dialog based selection
		/// </summary>
		/// <param name="initialCategory"></param>
		/// <param name="restoredCategory"></param>
		/// <param name="importedSchemeIds"></param>
		/// <returns>True if the import succeeded</returns>
		public static bool InteractiveSchemeImport( SchemeCategory initialCategory,
				out SchemeCategory restoredCategory, out IList<Guid> importedSchemeIds )
		{
			// Both out values stay null when the dialog is cancelled or the import fails.
			restoredCategory = null;
			importedSchemeIds = null;

			//
			// Must use a file dialog to select a file since we don't have a UI initiated import request,
			//  just user gesture
			//
			OpenFileDialog dlg = new OpenFileDialog() { CheckPathExists = true, CheckFileExists = true };
			dlg.Filter = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString( "LormeNix_SchemePackageFile_Filter" );
			dlg.RestoreDirectory = true;
			dlg.InitialDirectory = Reporting.SystemHelper.PathHelper.CheckInitialDirectory( ReportingHelper.ReportDesignerSettings.Instance.PreviousImportPath,Reporting.SystemHelper.PathHelper.DocumentsFolder );
			bool importOccurred = dlg.ShowDialog().GetValueOrDefault( false );

			if ( importOccurred )
			{
				var previousCursor = Mouse.OverrideCursor;
				Mouse.OverrideCursor = Cursors.Wait;

				string packagePath = dlg.FileName;
				ReportingHelper.ReportDesignerSettings.Instance.PreviousImportPath = Path.GetDirectoryName( packagePath );
				ArchiveContext entitiesToImport = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().
					ImportFromPackage( packagePath );

				ImportControlOptions controlOptions = new ImportControlOptions()
				{
					InteractiveMode = true
				};
				// A supplied scheme category is stored in OutputSchemeCatagory with
				// AddToExistingCategory set to true.
				if ( initialCategory != null )
				{
					controlOptions.AddToExistingCategory = true;
					controlOptions.OutputSchemeCatagory = initialCategory;
				}
				else
				{
					controlOptions.AddToExistingCategory = false;
					controlOptions.ReportDefinitionCategory = null;
				}
				controlOptions.RestoreCatagory = true;

				ICollection<BrokenRule> brokenRules = ImportSchemePackage( entitiesToImport, controlOptions );

				Mouse.OverrideCursor = previousCursor;

				BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog( brokenRules, "PackageImport_BrokenRuleHeading" );

				// Null rules mean the import did not run, so a refused import reports false.
				importOccurred = IsSuccessfulImport( brokenRules );
				if ( controlOptions.RestoreCatagory )
				{
					// OutputSchemeCatagory, as left by AllowImport, the details dialog and the
					// import, is handed back as the restored category.
					restoredCategory = controlOptions.OutputSchemeCatagory;
				}
				if ( importOccurred )
				{
					importedSchemeIds = new List<Guid>();
					// The IDs are taken from every scheme in the archive's Schemes collection.
					foreach ( OutputScheme scheme in entitiesToImport.Schemes )
					{
						importedSchemeIds.Add( scheme.Id );
					}
				}
			}

			return importOccurred;
		}

		/// <summary>
		/// Lists the report packages reachable through a file target, lets the user pick one, and
		/// reads that package's definition file from the folder held in the target's Description.
		/// The definition is imported as a report with no category restore. The method returns true
		/// only when the import was allowed and produced no broken rules, and reportName is set as
		/// soon as a package is selected.
		/// </summary>
		public static bool InteractiveFileReportPackageImport( FileTargetConfiguration fileTargetConfiguration,
			out string reportName )
		{
			reportName = null;
			// The flag is true only while this method's wait cursor is showing, so the final
			// restore runs only after an exception or after a path that left the cursor set.
			bool previousCursorActive = false;
			Cursor previousCursor = null;

			try
			{
				previousCursor = Mouse.OverrideCursor;
				Mouse.OverrideCursor = Cursors.Wait;
				previousCursorActive = true;

				var operationalPackaging = ReportEngine.PackageConnector.PackageConnectorApi.LoadAllUiRequirements( fileTargetConfiguration );
				// A null or empty list produces the no-packages error and a false result.
				if ( ( operationalPackaging?.Count ?? 0 ) <= 0 )
				{
					MessageBox.Show(
						string.Format(
							Resources.ReportingResourceHelper.GetResourceString( "ImportReportPackage_ErrorFormat" ),
							Resources.ReportingResourceHelper.GetResourceString( "ImportReportPackage_NoFilePackagesError" ) ),
						Resources.ReportingResourceHelper.GetResourceString( "MessageBox_Reporting_Title" ),
						MessageBoxButton.OK, MessageBoxImage.Hand );
					// This early return bypasses the restore at the end of the method, so the
					// cursor is reset here.
					Mouse.OverrideCursor = previousCursor;
					previousCursorActive = false;
					return false;
				}

				var view = new SelectReportPackageWindow();
				var viewModel = new SelectReportPackageViewModel( operationalPackaging, false );
				view.DataContext = viewModel;

				// The cursor is reset before the selection window opens. Clearing previousCursor
				// and the flag keeps a later exception from resetting it a second time.
				Mouse.OverrideCursor = previousCursor;
				previousCursor = null;
				previousCursorActive = false;

				if ( view.ShowDialog().GetValueOrDefault( false ) )
				{
					// The wait cursor is set again for loading and importing the selected package.
					previousCursor = Mouse.OverrideCursor;
					Mouse.OverrideCursor = Cursors.Wait;
					previousCursorActive = true;

					var selected = viewModel.SelectedUiRequirements;
					reportName = selected.Name;

					// The file name is built from the selected package's Id and Name and then
					// joined to the Description folder.
					string fileName = Reporting.ReportEngine.Packaging.PackageWriter.CreateDefinitionPackageFileName( selected.Id, selected.Name );
					fileName = System.IO.Path.Combine( fileTargetConfiguration.Description, fileName );
					// On failure, the messages in opResult are joined with newlines and shown in
					// the error box.
					if ( PackagedReportDefinition.TryLoadFromXmlFile( fileName, out PackagedReportDefinition rd,
						out OperationResult opResult ) )
					{
						// These options import into no existing category and restore none.
						var controlOptions = new ImportControlOptions();
						controlOptions.InteractiveMode = true;
						controlOptions.AddToExistingCategory = false;
						controlOptions.ReportDefinitionCategory = null;
						controlOptions.RestoreCatagory = false;
						// ImportPackagedReportDefinition combines the loaded definition and the
						// selected package into the ArchiveContext that ImportReportPackage
						// expects.
						ICollection<BrokenRule> brokenRules = ImportReportPackage(
							PackageImportHelper.ImportPackagedReportDefinition( rd, selected ),
							controlOptions, out bool importAllowed );

						Mouse.OverrideCursor = previousCursor;
						previousCursor = null;
						previousCursorActive = false;

						// After a refused import, no broken-rule dialog is shown and execution
						// falls through to return false.
						if ( importAllowed )
						{
							BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog( brokenRules, "PackageImport_BrokenRuleHeading" );
							// Unlike IsSuccessfulImport, this check treats a null list as success
							// as well as an empty one.
							return ( brokenRules == null || brokenRules.Count == 0 );
						}
					}
					else
					{
						MessageBox.Show(
							string.Format(
								Resources.ReportingResourceHelper.GetResourceString( "ImportReportPackage_ErrorFormat" ),
								string.Join( Environment.NewLine, opResult.Messages ) ),
							Resources.ReportingResourceHelper.GetResourceString( "MessageBox_Reporting_Title" ),
							MessageBoxButton.OK, MessageBoxImage.Hand );
					}
				}
			}
			catch ( Exception ex )
			{
				// Any exception, including one thrown while loading or inside a dialog, is shown
				// with its full ToString text, and the method then returns false.
				MessageBox.Show(
					string.Format(
						Resources.ReportingResourceHelper.GetResourceString( "ImportReportPackage_ErrorFormat" ), ex.ToString() ),
						Resources.ReportingResourceHelper.GetResourceString( "MessageBox_Reporting_Title" ),
					MessageBoxButton.OK, MessageBoxImage.Hand );
			}

			if ( previousCursorActive )
			{
				// Reached with the flag still set after an exception or a failed definition load,
				// when the wait cursor would otherwise stay on.
				Mouse.OverrideCursor = previousCursor;
			}
			return false;
		}

		/// <summary>
		/// Follows the same steps as the file-target import. Here the packages are listed through
		/// the Azure connector, the selection view model is created with true, and the chosen
		/// definition is downloaded by its Id rather than read from a folder.
		/// </summary>
		public static bool InteractiveAzureReportPackageImport( AzureTargetConfiguration azureTargetConfiguration,
			out string reportName )
		{
			reportName = null;
			bool previousCursorActive = false;
			Cursor previousCursor = null;

			try
			{
				previousCursor = Mouse.OverrideCursor;
				Mouse.OverrideCursor = Cursors.Wait;
				previousCursorActive = true;

				var operationalPackaging = ReportEngine.AzureConnector.AzureConnectorApi.LoadAllUiRequirements( azureTargetConfiguration );
				// This path shows the same no-file-packages message that the file-target import
				// uses.
				if ( ( operationalPackaging?.Count ?? 0 ) <= 0 )
				{
					MessageBox.Show(
						string.Format(
							Resources.ReportingResourceHelper.GetResourceString( "ImportReportPackage_ErrorFormat" ),
							Resources.ReportingResourceHelper.GetResourceString( "ImportReportPackage_NoFilePackagesError" ) ),
						Resources.ReportingResourceHelper.GetResourceString( "MessageBox_Reporting_Title" ),
						MessageBoxButton.OK, MessageBoxImage.Hand );
					Mouse.OverrideCursor = previousCursor;
					previousCursorActive = false;
					return false;
				}

				var view = new SelectReportPackageWindow();
				var viewModel = new SelectReportPackageViewModel( operationalPackaging, true );
				view.DataContext = viewModel;

				Mouse.OverrideCursor = previousCursor;
				previousCursor = null;
				previousCursorActive = false;

				if ( view.ShowDialog().GetValueOrDefault( false ) )
				{
					previousCursor = Mouse.OverrideCursor;
					Mouse.OverrideCursor = Cursors.Wait;
					previousCursorActive = true;

					var selected = viewModel.SelectedUiRequirements;
					reportName = selected.Name;

					// The definition blob is downloaded for the selected Id. On failure, the
					// messages in opResult are shown.
					if ( ReportEngine.AzureConnector.AzureConnectorApi.TryDownloadReportDefinitionBlob(
						azureTargetConfiguration, selected.Id,
						out PackagedReportDefinition rd, out OperationResult opResult ) )
					{
						var controlOptions = new ImportControlOptions();
						controlOptions.InteractiveMode = true;
						controlOptions.AddToExistingCategory = false;
						controlOptions.ReportDefinitionCategory = null;
						controlOptions.RestoreCatagory = false;
						ICollection<BrokenRule> brokenRules = ImportReportPackage(
							PackageImportHelper.ImportPackagedReportDefinition( rd, selected ),
							controlOptions, out bool importAllowed );

						Mouse.OverrideCursor = previousCursor;
						previousCursor = null;
						previousCursorActive = false;

						if ( importAllowed )
						{
							BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog( brokenRules, "PackageImport_BrokenRuleHeading" );
							// A null list counts as success here, as it does in the file-target
							// import.
							return ( brokenRules == null || brokenRules.Count == 0 );
						}
					}
					else
					{
						MessageBox.Show(
							string.Format(
								Resources.ReportingResourceHelper.GetResourceString( "ImportReportPackage_ErrorFormat" ),
								string.Join( Environment.NewLine, opResult.Messages ) ),
							Resources.ReportingResourceHelper.GetResourceString( "MessageBox_Reporting_Title" ),
							MessageBoxButton.OK, MessageBoxImage.Hand );
					}
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show(
					string.Format(
						Resources.ReportingResourceHelper.GetResourceString( "ImportReportPackage_ErrorFormat" ), ex.ToString() ),
						Resources.ReportingResourceHelper.GetResourceString( "MessageBox_Reporting_Title" ),
					MessageBoxButton.OK, MessageBoxImage.Hand );
			}

			if ( previousCursorActive )
			{
				Mouse.OverrideCursor = previousCursor;
			}
			return false;
		}

		/// <summary>
		/// Check for any issues regarding the imported set of ReportingEntity
		/// that would affect the overall import.
		/// </summary>
		/// <param name="importedEntites"></param>
		/// <returns>True if the import may proceed.</returns>
		private static bool AllowImport( ImportContext importContext, ArchiveContext importedEntites, ImportControlOptions controlOptions )
		{
			bool allowed;

			// An archive that is not populated is refused in every mode.
			if ( importedEntites.IsPopulated() )
			{
				if ( controlOptions.InteractiveMode )
				{
					//
					// Interactive mode allows aborting the import completely, or selecting
					//  more options for how the import will occur
					//
					if ( importedEntites.HasDuplicateEntities || importedEntites.HasReportingSettings || importedEntites.HasCategory )
					{
						var importDetailWindow = new ImportPackageDetailsWindow();
						importDetailWindow.DataContext = new ImportPackageDetailsViewModel( importContext, controlOptions, importedEntites );

						Cursor cursor = Mouse.OverrideCursor;														// Turn off the wait cursor because we are about to interact with a dialog
						// Setting the override to null removes it completely, so the normal cursor
						// shows while the dialog is open.
						Mouse.OverrideCursor = null;															

						allowed = importDetailWindow.ShowDialog().GetValueOrDefault( false );

						Mouse.OverrideCursor = cursor;
					}
					else
					{
						//
						// Just import, no other interaction is needed
						//
						allowed = true;
					}
				}
				else if ( importedEntites.HasDuplicateEntities && !controlOptions.OverwriteExistingData )
				{
					allowed = false;
				}
				else
				{
					allowed = true;
				}
			}
			else
			{
				allowed = false;
			}

			// This runs whether or not the import was allowed. The interactive callers read
			// RestoreCatagory afterwards to decide whether to return a restored category.
			if ( controlOptions.RestoreCatagory && !importedEntites.HasCategory )
			{
				controlOptions.RestoreCatagory = false;
			}

			return allowed;
		}

		/// <summary>
		/// Check the broken rule collection for success
		/// </summary>
		/// <param name="brokenRules"></param>
		/// <returns></returns>
		private static bool IsSuccessfulImport( ICollection<BrokenRule> brokenRules )
		{
			// Both null (the import did not run) and a non-empty list (broken rules) count as
			// failure.
			return (brokenRules != null) && (brokenRules.Count == 0);
		}

		/// <summary>
		/// Post Import to first clear caches, then notify changes
		/// </summary>
		/// <param name="importedArchive"></param>
		private static void PostImport( ArchiveContext importedArchive )
		{
			// The frame image cache is flushed when either the frame or the member image settings
			// XML is not blank.
			if ( !string.IsNullOrWhiteSpace( importedArchive.FrameImageSettingsXml ) ||
				!string.IsNullOrWhiteSpace( importedArchive.MemberImageSettingsXml ) )
			{
				LormeNix.Reporting.BusinessManagers.Helpers.FrameImageSettingsManager.FlushCache();
			}

			if ( importedArchive.HasStyles )
			{
				// Shared style and shared image listeners are notified only when the archive
				// contained that kind of content.
				LormeNix.Reporting.DesignerModel.Facade.DesignStyleManager.FireSharedStylesChanged();
			}

			if ( importedArchive.HasSharedImages )
			{
				LormeNix.Reporting.BusinessManagers.ImageLibrary.SharedImageManagerBC.NotifySharedImagesChanged();
			}

			// The imported-blocks category is given its image only when the archive contained at
			// least one block.
			if ( importedArchive.ReportBlocks.Count > 0 )
			{
				ReportBlockManagerBC.EnsureImportedBlocksCategoryHasImage( View.ResourceKeys.ImportedBlocksCategoryImageKey );
			}
		}
	}
}
