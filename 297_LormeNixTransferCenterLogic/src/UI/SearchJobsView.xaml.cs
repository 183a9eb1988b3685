/*
 * Code-behind for the job search tab. Its grid context-menu handlers turn the clicked row into a
 * JobSearchResults and pass that row's Overview to the view model for downloads, auto-seal, notes,
 * the truss list or removal. The download handlers await an ArtifactsResponse, ask for a target
 * folder, and then call Extract with CanExtract as the check before overwriting files. The nested
 * attribute registers the grid's layout under the "Search" settings group, and OnLoaded applies
 * that group. The bulk download button is enabled only while rows are selected.
 */
using LormeNix.Foundation.UI.Controls;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.Search;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Unity;
using Unity;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using System.IO.Compression;
using System.IO;
using System.Windows.Forms;
using LormeNix.Foundation.Core;
using LormeNix.TransferCenter.Logic.UISettings;

namespace LormeNix.TransferCenter.Logic.UI
{
	[SearchJobsView.PersistsSettings]
	[ExcludeFromCodeCoverage]
	public sealed partial class SearchJobsView : TabItem
	{
		/// <summary>
		/// Registers the grid named "_searchResultsGrid" as a known item in the "Search" subgroup,
		/// so that its saved layout can be found again by OnLoaded.
		/// </summary>
		private class PersistsSettingsAttribute : SupportsSettingsPersistenceAttribute
		{
			internal override void RegisterUISettings(SettingsGroup group)
			{
				GridSettings.RegisterKnownItem(
								group.RegisterKnownSubGroupId(SettingsGroupName),
								"_searchResultsGrid");
			}
		}

		/// <summary>
		/// Create a new instance of <see cref="SearchJobsView"/>.
		/// </summary>
		public SearchJobsView()
		{
			InitializeComponent();

			Loaded += OnLoaded;
		}

		/// <summary>
		/// Gets the ViewModel for this view.
		/// </summary>
		[Dependency]
		internal SearchJobsViewModel ViewModel
		{
			// The view model is the DataContext. Unity's [Dependency] attribute sets it through
			// the setter when the view is resolved, and the getter returns null if the DataContext
			// holds some other type.
			get { return DataContext as SearchJobsViewModel; }
			set { DataContext = value; }
		}

		private static string SettingsGroupName
		{
			// This name must match in both places: the registration in PersistsSettingsAttribute
			// and the group list passed in OnLoaded.
			get { return "Search"; }
		}

		/// <summary>
		/// Downloads the separate (non-combined) artifacts for the row whose context menu was
		/// clicked. Each guard returns silently if the menu item, the cell info or the row type is
		/// not what is expected.
		/// </summary>
		private async void DownloadArtifacts(object sender, ItemClickEventArgs e)
		{
			if (e == null || e.Item == null)
			{
				return;
			}

			GridCellMenuInfo gridCellMenuInfo = e.Item.DataContext as GridCellMenuInfo;
			if (gridCellMenuInfo == null || gridCellMenuInfo.Row == null)
			{
				return;
			}

			JobSearchResults jobInfo = gridCellMenuInfo.Row.Row as JobSearchResults;
			if (jobInfo == null)
			{
				return;
			}

			try
			{
				using (ArtifactsResponse response = await ViewModel.DownloadArtifacts(jobInfo.Overview, false))
				{
					if (response == null)
					{
						return;
					}

					// The dialog opens at the response's own extract location. Only on OK is the
					// chosen folder stored back into ExtractLocation before Extract runs. On
					// Cancel nothing is extracted, and the response is still disposed.
					using (var fbd = new FolderBrowserDialog { SelectedPath = response.ExtractLocation, Description = "Select path for " + jobInfo.Overview.TrackingNumber + " : " + jobInfo.Overview.Name })
					{
						DialogResult result = fbd.ShowDialog();

						if (result == System.Windows.Forms.DialogResult.OK)
						{
							response.ExtractLocation = fbd.SelectedPath;
							response.Extract(CanExtract);
						}
					}
				}
			}
			catch
			{
				// The catch has no type, so any failure in the download, the dialog or the
				// extraction ends up as this single error message.
				MessageBoxEx.ShowErrorMessage(Properties.Resources.Download, MessageBoxEx.MessageBoxExButton.OK);
			}
		}

		/// <summary>
		/// Works the same way as DownloadArtifacts but passes true to request the combined
		/// artifact, and it reports errors with a plain MessageBox.
		/// </summary>
		private async void DownloadCombined(object sender, ItemClickEventArgs e)
		{
			if (e == null || e.Item == null)
			{
				return;
			}

			GridCellMenuInfo gridCellMenuInfo = e.Item.DataContext as GridCellMenuInfo;
			if (gridCellMenuInfo == null || gridCellMenuInfo.Row == null)
			{
				return;
			}

			JobSearchResults jobInfo = gridCellMenuInfo.Row.Row as JobSearchResults;
			if (jobInfo == null)
			{
				return;
			}

			try
			{
				using (ArtifactsResponse response = await ViewModel.DownloadArtifacts(jobInfo.Overview, true))
				{
					if (response == null)
					{
						return;
					}

					using (var fbd = new FolderBrowserDialog { SelectedPath = response.ExtractLocation, Description = "Select path for " + jobInfo.Overview.TrackingNumber + " : " + jobInfo.Overview.Name })
					{
						DialogResult result = fbd.ShowDialog();

						if (result == System.Windows.Forms.DialogResult.OK)
						{
							response.ExtractLocation = fbd.SelectedPath;
							response.Extract(CanExtract);
						}
					}
				}
			}
			catch
			{
				System.Windows.MessageBox.Show(Properties.Resources.Download);
			}
		}

		/// <summary>
		/// Returns true without asking if no entry already exists under extractLocation. For
		/// example, entry "a/b.pdf" with location "C:\out" checks "C:\out\a\b.pdf". If any entry
		/// exists, a Yes/No/Cancel prompt appears, and only Yes allows the extraction.
		/// </summary>
		private bool CanExtract(IEnumerable<ZipArchiveEntry> entries, string extractLocation)
		{
			bool result = false;

			if (entries.Any(entry =>
			{
				string subPath = Path.GetDirectoryName(entry.FullName);
				return File.Exists(Path.Combine(extractLocation, entry.FullName));
			}))
			{
				if (System.Windows.MessageBox.Show(Properties.Resources.Search_FilesDownloadWarning, null, MessageBoxButton.YesNoCancel) == MessageBoxResult.Yes)
				{
					result = true;
				}
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Uses the same guard chain as the download handlers, then asks the view model to
		/// auto-seal the row's job.
		/// </summary>
		private void RequestAutoSeal(object sender, ItemClickEventArgs e)
		{
			if (e == null || e.Item == null)
			{
				return;
			}

			GridCellMenuInfo gridCellMenuInfo = e.Item.DataContext as GridCellMenuInfo;
			if (gridCellMenuInfo == null || gridCellMenuInfo.Row == null)
			{
				return;
			}

			JobSearchResults jobInfo = gridCellMenuInfo.Row.Row as JobSearchResults;
			if (jobInfo == null)
			{
				return;
			}

			ViewModel.RequestAutoSeal(jobInfo.Overview);
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Restores the persisted grid layout for the "Search" group once the view is loaded
			// and the grid exists.
			UISettingsApplier applier = new UISettingsApplier(this);
			applier.ApplySettings(_searchResultsGrid, new[] { SettingsGroupName });
		}

		private void RemoveButton_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Controls.Button button = sender as System.Windows.Controls.Button;
			if (button == null)
			{
				return;
			}

			// The remove button sits inside a grid cell, so its DataContext is the cell data, and
			// that data leads to the row's job.
			EditGridCellData cell = button.DataContext as EditGridCellData;
			if (cell == null)
			{
				return;
			}

			JobSearchResults job = cell.Row as JobSearchResults;
			if (job == null)
			{
				return;
			}

			// The confirmation shows the tracking number on its own tab-indented line. The job is
			// removed only when the answer is OK.
			if (MessageBoxEx.ShowQuestionMessage("Delete Tracking Number?" +
										   Environment.NewLine +
										   "\t" + job.Overview.TrackingNumber,
										   MessageBoxEx.MessageBoxExButton.OKCancel) ==
				MessageBoxEx.ResultValue.OK)
			{
				ViewModel.RemoveJob(job.Overview);
			}
		}

		private void ViewNotes_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (e == null || e.Item == null)
			{
				return;
			}

			GridCellMenuInfo gridCellMenuInfo = e.Item.DataContext as GridCellMenuInfo;
			if (gridCellMenuInfo == null || gridCellMenuInfo.Row == null)
			{
				return;
			}

			JobSearchResults jobInfo = gridCellMenuInfo.Row.Row as JobSearchResults;
			if (jobInfo == null)
			{
				return;
			}

			// Blocks the calling thread until the notes task completes, then reads the result
			// directly.
			System.Threading.Tasks.Task<GetCommentsResponse> task = ViewModel.ViewNotes(jobInfo.Overview);
			task.Wait();
			GetCommentsResponse response = task.Result;
			if (response != null)
			{
				// Shows the job's comments in a dialog. The click is marked handled only when the
				// user confirms with OK.
				if (ViewModel.LinkGateway.UIService.ShowConfirmDialog(
									null,
									response.Comments,
									SharedTypes.Properties.Resources.TransferCenterDisplayName,
									MessageBoxEx.MessageBoxExButton.OK) == Foundation.UI.Controls.MessageBoxEx.ResultValue.OK)
				{
					e.Handled = true;
				}
			}
		}

		private void Viewtruslist_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (e == null || e.Item == null)
			{
				return;
			}

			GridCellMenuInfo gridCellMenuInfo = e.Item.DataContext as GridCellMenuInfo;
			if (gridCellMenuInfo == null || gridCellMenuInfo.Row == null)
			{
				return;
			}

			JobSearchResults jobInfo = gridCellMenuInfo.Row.Row as JobSearchResults;
			if (jobInfo == null)
			{
				return;
			}

			// Waits synchronously, like ViewNotes. A non-empty truss list opens a modeless dialog,
			// and an empty list shows a message instead.
			System.Threading.Tasks.Task<GetTrussListResponse> task = ViewModel.ViewTrussList(jobInfo.Overview);
			task.Wait();
			GetTrussListResponse response = task.Result;
			if (response.TrussList.Count > 0)
			{
				TrussListDialg zz = new TrussListDialg(response.TrussList);
				zz.Show();
			}
			else
			{
				MessageBoxEx.ShowQuestionMessage("This feature does not support Auto Reseal type jobs", MessageBoxEx.MessageBoxExButton.OK);
			}
		}

		/// <summary>
		/// Processes the selected rows one at a time, awaiting each download. A job with both
		/// combined and separate PDFs gets two folder prompts: first combined, then separate. Rows
		/// without PDFs are skipped.
		/// </summary>
		private async void Button_Click(object sender, RoutedEventArgs e)
		{
			foreach (JobSearchResults jobInfo in _searchResultsGrid.SelectedItems)
			{
				if (jobInfo.Overview.HasPDFs)
				{
					if (jobInfo.Overview.HasCombinedPDF)
					{

						try
						{
							using (ArtifactsResponse response = await ViewModel.DownloadArtifacts(jobInfo.Overview, jobInfo.Overview.HasCombinedPDF))
							{
								if (response != null)
								{
									using (var fbd = new FolderBrowserDialog { SelectedPath = response.ExtractLocation, Description = "Select path for combined PDF for job " + jobInfo.Overview.TrackingNumber + " : " + jobInfo.Overview.Name })
									{
										DialogResult result = fbd.ShowDialog();

										if (result == System.Windows.Forms.DialogResult.OK)
										{
											response.ExtractLocation = fbd.SelectedPath;
											response.Extract(CanExtract);
										}
									}
								}
							}
						}
						catch
						{
							// Errors are caught for each download, so one failure does not stop
							// the remaining selected jobs.
							System.Windows.MessageBox.Show(Properties.Resources.Download);
						}
					}

					if (jobInfo.Overview.HasSeparatePDF)
					{

						try
						{
							using (ArtifactsResponse response = await ViewModel.DownloadArtifacts(jobInfo.Overview, false))
							{
								if (response == null)
								{
									// A null separate-PDF response moves on to the next selected
									// job, after disposing the response.
									continue;
								}

								using (var fbd = new FolderBrowserDialog { SelectedPath = response.ExtractLocation, Description = "Select path for separate PDFs for job " + jobInfo.Overview.TrackingNumber + " : " + jobInfo.Overview.Name })
								{
									DialogResult result = fbd.ShowDialog();

									if (result == System.Windows.Forms.DialogResult.OK)
									{
										response.ExtractLocation = fbd.SelectedPath;
										response.Extract(CanExtract);
									}
								}
							}
						}
						catch
						{
							System.Windows.MessageBox.Show(Properties.Resources.Download);
						}
					}
				}

			}
		}

		private void _searchResultsGrid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
		{
			// The bulk download button is enabled exactly when at least one row is selected.
			if (_searchResultsGrid.SelectedItems.Count > 0)
				_DownloadBTN.IsEnabled = true;
			else
				_DownloadBTN.IsEnabled = false;

		}

		private void _searchResultsGrid_FilterChanged(object sender, RoutedEventArgs e)
		{
			// The button keeps a left margin of 15. Its bottom margin is 10 with no filter
			// criteria and 37 once a filter is active.
			if (_searchResultsGrid.FilterCriteria == null)
				_DownloadBTN.Margin = new Thickness(15, 0, 0, 10);
			else
				_DownloadBTN.Margin = new Thickness(15, 0, 0, 37);
		}
	}
}
