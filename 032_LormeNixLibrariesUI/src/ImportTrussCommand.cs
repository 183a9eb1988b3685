using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Utilities;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Libraries.UI.Utilities;
using LormeNix.Libraries.Utilities;
using LormeNix.TrussHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace LormeNix.Libraries.UI
{
	/// <summary>
	/// Imports truss design (.lsu) files into truss libraries, one library per file, named after
	/// the file name without extension.
	/// </summary>
	public class ImportTrussCommand : ICommand
	{
		#region Private Variables
		private TrussLibraryViewModel viewModel;
		/// <summary>
		/// Last folder used, kept for the life of this command so later dialogs start there; empty
		/// until first use.
		/// </summary>
		private string savedPath = String.Empty;
		#endregion

		#region Constructors
		public ImportTrussCommand(TrussLibraryViewModel viewModel)
		{
			this.viewModel = viewModel;
		}
		#endregion

		#region Public Methods
		public void Execute(object parameter)
		{
			TrussLibraryViewModel.ImportArgs importArgs = parameter as TrussLibraryViewModel.ImportArgs;

			if (!Settings.ApplicationSettings.ApplicationSupportsTrussIntegration)
			{
				return;
			}

			if (importArgs.SelectionType == TrussLibraryViewModel.SelectionType.Files)
			{
				this.Import_SelectFiles();
			}

			if (importArgs.SelectionType == TrussLibraryViewModel.SelectionType.Folder)
			{
				this.Import_SelectFolder(importArgs.AllowDuplicateTrusses);
			}
		}

		private void Import_SelectFiles()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "*.lsu|*LSU";
			openFileDialog.Multiselect = false;
			openFileDialog.Title = "Select LSU File(s)";

			if (String.IsNullOrWhiteSpace(savedPath))
			{
				// Falls back to the configured Jobs location when no folder has been remembered
				// yet.
				savedPath = Configuration.ConfigLibrary.GetCurrentConfigurationData("Jobs");
			}
			openFileDialog.InitialDirectory = savedPath;

			var result = openFileDialog.ShowDialog();

			if (result == DialogResult.OK)
			{
				string[] fileName = new string[] { openFileDialog.FileName };
				savedPath = Path.GetDirectoryName(openFileDialog.FileName);
				this.ImportFiles(fileName);
			}
		}

		private void Import_SelectFolder(bool allowDuplicateTrusses)
		{
			DirectoryBrowser directoryBrowser = new DirectoryBrowser();
			directoryBrowser.Description = "Select Folder with LSU File(s)";

			if (String.IsNullOrWhiteSpace(savedPath))
			{
				savedPath = Configuration.ConfigLibrary.GetCurrentConfigurationData("Jobs");
			}
			directoryBrowser.RootFolder = savedPath;
			directoryBrowser.ShowNewFolderButton = false;

			var result = directoryBrowser.ShowDialog();

			if (result == DialogResult.OK)
			{
				string[] fileNames = null;

				try
				{
					// Only .lsu files directly in the chosen folder are imported; subfolders are
					// not searched.
					fileNames = Directory.GetFiles(directoryBrowser.SelectedPath, "*.lsu", SearchOption.TopDirectoryOnly);
				}
				catch (Exception ex)
				{
					// Other exceptions leave fileNames null, so nothing is imported and savedPath
					// keeps its old value.
					if (ex is UnauthorizedAccessException)
					{
						System.Windows.Forms.MessageBox.Show(ex.Message, "Unauthorized Access Exception", MessageBoxButtons.OK);
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(ex.Message, "Import Error", MessageBoxButtons.OK);
					}
				}

				if (fileNames != null)
				{
					savedPath = directoryBrowser.SelectedPath;
					this.ImportFiles(fileNames);
				}
			}
		}

		private void ImportFiles(string[] fileNames)
		{
			foreach (string fileName in fileNames)
			{
				// Missing files and files that yield no trusses are skipped without a message.
				if (File.Exists(fileName))
				{
					IList<TLPersist> trusses = ImportExportHelpers.ReadTrussesFromFile(fileName);

					if (trusses != null && trusses.Any())
					{
						var root = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().GetRootOrganization();
						Guid importTrussLibraryGuid = TrussLibraryManagerBC.GetTrussLibraryBlockID(root);
						// The file name without extension is also the target library name: a.lsu
						// goes to library "a".
						var trussFilename = Path.GetFileNameWithoutExtension(fileName);
						var trussDataDictionary = new Dictionary<TLPersist, TrussMetaData>();
						foreach (TLPersist truss in trusses)
						{
							//OnDeserialization hook is being called manually because we are constructing this truss to save it to the library.
							//Generally the Truss is not constructed and this method is not called for a truss that is being saved to the library,
							//so we need to call it here
							truss.OnDeserialization();

							byte[] persistData = truss.ObjectToByteArray();
							var trussName = truss.Truss.Name;

							TrussObjectPropertyExtractor trussPropertiesExtractor = new TrussObjectPropertyExtractor(truss, persistData, trussName, trussFilename);
							TrussMetaData trussMetaData = trussPropertiesExtractor.ExtractMetaData();

							trussDataDictionary.Add(truss, trussMetaData);
						}

						if (this.viewModel.TrussLibraryNames.Contains(trussFilename))
						{
							// If Truss Library already exists - if yes - prompt user whether they want to append trusses to existing library.
							// If user says yes - overwrite any trusses that are completely identical to trusses in the existing Truss Library and add
							// trusses that are not in existing Truss Library.
							// If any trusses being added have a duplicate name, increment it by a number to make it unique just like you would in a job.
							var result = System.Windows.Forms.MessageBox.Show("Duplicate truss library found.  Do you want to overwrite any duplicate trusses within the library and append any new trusses? Existing trusses that are not duplicates will be maintained.", "Duplicate Truss Library Found", MessageBoxButtons.YesNo);

							// Answering No imports nothing from this file, though the truss list
							// is still refreshed below.
							if (result == System.Windows.Forms.DialogResult.Yes)
							{
								this.viewModel.View.ChangeLibrarySelection(trussFilename);
								
								for (var i = 0; i < trussDataDictionary.Count; i++)
								{
									var pair = trussDataDictionary.ElementAt(i);
									var updatedTrussMetaData = pair.Value;
									// Same label with a different TrussID gets renamed metadata;
									// otherwise the original metadata is used.
									if (UpdateLibraryTruss(pair, out TrussMetaData newTrussMetaData)) {
										updatedTrussMetaData = newTrussMetaData;
									}
									TrussLibraryManagerBC.DeleteTrussFromLibrary(updatedTrussMetaData, importTrussLibraryGuid);
									TrussLibraryManagerBC.AddTrussToLibrary(updatedTrussMetaData, importTrussLibraryGuid, true, trussFilename);
								}
							}
						}
						else
						{
							// If Truss Library does not already exist - create it and import the file's trusses into that library.
							this.viewModel.TrussLibraryNames.Add(trussFilename);
							this.viewModel.View.UpdateComboBoxWithLatestTrussLibraryNames();
							this.viewModel.View.ChangeLibrarySelection(trussFilename);
							foreach (var trussMetaData in trussDataDictionary.Values)
							{
								TrussLibraryManagerBC.DeleteTrussFromLibrary(trussMetaData, importTrussLibraryGuid);
								TrussLibraryManagerBC.AddTrussToLibrary(trussMetaData, importTrussLibraryGuid, true, trussFilename);
                            }
						}

						this.viewModel.UpdateTrussList();
						this.viewModel.LoadTrussesForSelectedLibrary();
					}
				}
			}
		}

		/// <summary>
		/// Returns true with renamed metadata only when the library holds a truss with the same
		/// label but a different TrussID. A matching label and TrussID returns false, so the caller
		/// writes the original metadata.
		/// </summary>
		private bool UpdateLibraryTruss(KeyValuePair<TLPersist, TrussMetaData> pair, out TrussMetaData updatedTrussMetaData) {
			ITrussHelper helper = TrussHelperFactory.CreateTrussHelper(true);
            TLPersist truss = pair.Key;
			TrussMetaData trussMetaData = pair.Value;

			// Only trusses in the same library are considered; equal labels in other libraries do
			// not trigger a rename.
			List<TrussMetaData> trussesInCurrentLibrary = this.viewModel.AllTrusses.Where(x => x.TrussLibraryName == trussMetaData.TrussLibraryName).ToList();

			foreach(var comparisonTruss in trussesInCurrentLibrary) {
				// If truss with same name already exists - check if Guids are same (do not care about other items - must have same guid)
				if (trussMetaData.Label == comparisonTruss.Label)
				{
					if (trussMetaData.TrussID.Equals(comparisonTruss.TrussID) == false)
					{
						// If Guids are not same - but otherwise identical truss name exists - rename the new truss's name to make new and add it to current truss library. 
						string newName = this.GetUniqueLabel(trussesInCurrentLibrary, trussMetaData.Label, 1);
						helper.ChangeTrussObjectNameFromTrussLibraryApplication(trussMetaData.TrussObject, newName);
						// Serialized and extracted again after the rename so the returned metadata
						// is built from the truss's current state.
						byte[] persistData = truss.ObjectToByteArray();
						var trussName = truss.Truss.Name;

						TrussObjectPropertyExtractor trussPropertiesExtractor = new TrussObjectPropertyExtractor(truss, persistData, trussName, trussMetaData.TrussLibraryName);
						updatedTrussMetaData = trussPropertiesExtractor.ExtractMetaData();
						return true;
					}
				}
			}

			updatedTrussMetaData = null;
			return false;
		}

		/// <summary>
		/// Appends " (n)" starting at labelNumber and counting up until no label in the list
		/// matches. Example: with "T1 (1)" and "T1 (2)" present, "T1" becomes "T1 (3)".
		/// </summary>
		private string GetUniqueLabel(List<TrussMetaData> allTrussesInLibrary, string currentLabel, int labelNumber)
		{
			string newLabel = currentLabel + " (" + labelNumber + ")";

			if (!IsLabelUnique(allTrussesInLibrary, newLabel))
			{
				labelNumber++;
				newLabel = GetUniqueLabel(allTrussesInLibrary, currentLabel, labelNumber);
			}

			return newLabel;
		}

		/// <summary>
		/// Exact, case-sensitive comparison; an empty list makes every label unique.
		/// </summary>
		private bool IsLabelUnique(List<TrussMetaData> allTrussesInLibrary, string currentLabel)
		{
			foreach (var trussMetaData in allTrussesInLibrary)
			{
				if (currentLabel == trussMetaData.Label)
				{
					return false;
				}
			}

			return true;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}
		#endregion

		/// <summary>
		/// Handlers are never stored, which suits a CanExecute that always returns true.
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			add { }
			remove { }
		}
	}
}
