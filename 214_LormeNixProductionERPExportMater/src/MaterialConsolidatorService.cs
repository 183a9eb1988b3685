using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Production.ERPExport.ERPExportManager;
using LormeNix.Production.ERPExport.MaterialConsolidator.Input;

namespace LormeNix.Production.ERPExport.MaterialConsolidator
{
	/// <summary>
	/// Service to Read and Write the Input and Output files for the Material Consolidator application.
	/// </summary>
	public class MaterialConsolidatorService : IMaterialConsolidatorService
	{
		#region Fields

		private ERPExportAPI _erpExportAPI;

		private static readonly XmlSerializer _boardsSerializer = new XmlSerializer(typeof(List<Board>), new XmlRootAttribute("Boards"));
		#endregion

		#region Constructor

		/// <summary>
		/// Constructor with all possible software needed to perform the Write operation.
		/// </summary>
		/// <param name="erpExportAPI">Export API used to consolidate and write the outputs.</param>
		public MaterialConsolidatorService(ERPExportAPI erpExportAPI)
		{
			_erpExportAPI = erpExportAPI;
		}
		#endregion

		#region IMaterialConsolidatorService Members

		/// <summary>
		/// Exports the Information to a file on disk.
		/// </summary>
		/// <param name="productionMaterials">Nested Output information.</param>
		/// <param name="exportFileDefaultName">Initial File name using the Input File name.</param>
		/// <param name="workOrderNumber">WorkOrder Number for the Export File.</param>
		/// <param name="description">Description for the Export Model.</param>
		public void ExportToFile(ImportExportSettingsScheme selectedScheme, IEnumerable<ProductionOutputMaterial> productionMaterials, string exportFileDefaultName, string workOrderNumber, string description)
		{
			Microsoft.Win32.SaveFileDialog exportDialog = new Microsoft.Win32.SaveFileDialog();
			if (selectedScheme != null)
			{
				exportDialog.InitialDirectory = selectedScheme.ExportPath;
			}
			// Builds name + suffix + extension; for "1234" with suffix "_R" and no extension this
			// gives "1234_R". A null scheme or suffix adds nothing.
			exportDialog.FileName = Path.GetFileNameWithoutExtension(exportFileDefaultName) + (selectedScheme != null ? selectedScheme.ExportFileSuffix : null) + Path.GetExtension(exportFileDefaultName);
			exportDialog.Title = Properties.Resources.ExportFileBrowserTitle;
			exportDialog.CheckFileExists = true;
			exportDialog.Filter = Properties.Resources.ExportFileTypeNames;
			exportDialog.CheckPathExists = true;
			// This later assignment overrides the earlier true, so a new file name can be chosen.
			exportDialog.CheckFileExists = false;

			if (exportDialog.ShowDialog() == true)
			{
				string writeErrorMessage = string.Empty;

				// Format is chosen by whether ".csv" appears anywhere in the chosen name,
				// ignoring case; any other name gets the ERP import format.
				if (exportDialog.FileName.IndexOf(".csv", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					if (!_erpExportAPI.WriteCSVFileOutput(productionMaterials, workOrderNumber, description, exportDialog.FileName, out writeErrorMessage))
					{
						System.Windows.Forms.MessageBox.Show(writeErrorMessage);
					}
				}
				else
				{
					if (!_erpExportAPI.WriteBizTrakFileOutput(productionMaterials, workOrderNumber, description, exportDialog.FileName, out writeErrorMessage))
					{
						System.Windows.Forms.MessageBox.Show(writeErrorMessage);
					}
				}
			}
		}

		/// <summary>
		/// Gets the Input file locations to perform the read operation.
		/// </summary>
		/// <returns>Input File Name list.</returns>
		public string[] GetInputFileNames(string importPath)
		{
			Microsoft.Win32.OpenFileDialog importDialog = new Microsoft.Win32.OpenFileDialog();
			importDialog.Title = Properties.Resources.InputFileBrowserTitle;
			importDialog.InitialDirectory = importPath;
			importDialog.Multiselect = true;
			importDialog.CheckFileExists = true;
			importDialog.Filter = Properties.Resources.ImportFileTypeNames;

			if (importDialog.ShowDialog() == true)
			{
				return importDialog.FileNames;
			}

			// Cancelling returns an empty array rather than null, so callers can iterate without a
			// check.
			return new string[] { };
		}

		public IEnumerable<ProductionOutputMaterial> GetMaterialInformation(IEnumerable<InputModel> inputFiles, Guid? facilityId = null)
		{
			// Each tuple pairs one board's material with its quantity; consolidation by material
			// and length happens in the API.
			IList<Tuple<ProductionOutputMaterial, int>> inputFile = GetInputFromFiles(inputFiles);
			// Convert them into Output format.
			return _erpExportAPI.GetMaterialInfoConsolidatedByMaterialAndLength(inputFile, facilityId);
		}

		/// <summary>
		/// Allows the user to choose a path as the initial folder.
		/// </summary>
		/// <returns>Selected Path.</returns>
		public string GetPath(string initialPath)
		{
			string currentSelectedPath = initialPath;

			DirectoryBrowser directoryBrowser = new DirectoryBrowser();
			if (!string.IsNullOrWhiteSpace(currentSelectedPath))
			{
				// The browser starts at the parent of the previous path, not at the path itself.
				directoryBrowser.RootFolder = Path.GetDirectoryName(currentSelectedPath);
			}

			if (directoryBrowser.ShowDialog() == DialogResult.OK)
			{
				currentSelectedPath = directoryBrowser.SelectedPath;
			}

			// Cancelling returns the initial path unchanged.
			return currentSelectedPath;
		}

		/// <summary>
		/// Shows Message informating about the duplicate files.
		/// </summary>
		/// <returns>Whether duplicate file should be re-added or not.</returns>
		public bool ShowDuplicateFileMessage(IEnumerable<string> duplicateFileNames)
		{
			return System.Windows.Forms.MessageBox.Show(string.Format("{0} {1} \r\n{2}", Properties.Resources.DuplicateFileQuestionMessage, Environment.NewLine, string.Join(Environment.NewLine, duplicateFileNames)), Properties.Resources.DuplicateWarningTitle, MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes;
		}

		/// <summary>
		/// Updates the current schemes with new schemes created from options.
		/// </summary>
		/// <param name="schemeList">List of schemes currently available.</param>
		public void UpdateSchemes(ObservableCollection<ImportExportSettingsScheme> schemeList)
		{
			// Retrieve the new scheme list from the options view.
			OptionsView optionsView = new OptionsView();
			OptionsViewModel optionsViewModel = new OptionsViewModel(schemeList, this);
			optionsView.OptionsViewModel = optionsViewModel;
			bool? isSave = optionsView.ShowDialog();

			// Reset the current schemes and set it to the new scheme list if the user clicked save.
			if (isSave.HasValue && isSave.Value)
			{
				// The caller's collection is refilled in place so bindings to it stay attached; on
				// cancel it is left as it was.
				schemeList.Clear();

				foreach (ImportExportSettingsScheme scheme in optionsViewModel.SchemeList)
				{
					schemeList.Add(scheme);
				}
			}
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Retrieves the Input information using the Input File locations.
		/// </summary>
		/// <param name="inputFiles">Input File Name list.</param>
		/// <returns>Input Information.</returns>
		private IList<Tuple<ProductionOutputMaterial, int>> GetInputFromFiles(IEnumerable<InputModel> inputFiles)
		{
			List<Tuple<ProductionOutputMaterial, int>> inputFile = new List<Tuple<ProductionOutputMaterial, int>>();

			// To load the input file, read the entire file and use XmlSerialization to pull only the Boards.
			foreach (InputModel inputFileName in inputFiles)
			{
				// A failing file gets an error message and is skipped, so the other files are
				// still read.
				try
				{
					XmlDocument doc = new XmlDocument();
					using (XmlReader reader = XmlReader.Create(inputFileName.FullFilePath))
						doc.Load(reader);

					XmlNode rootNode = doc.DocumentElement;
					XmlNodeList boardList = doc.GetElementsByTagName("Boards");

					XmlSerializer serializer = _boardsSerializer;

					List<Board> boards = new List<Board>();

					foreach (object boardListNode in boardList) {
						using (var boardReader = XmlReader.Create(new StringReader(((XmlNode)boardListNode).OuterXml))) {
							// Each "Boards" node replaces the previous result, so only the last
							// node in the file contributes boards.
							boards = (List<Board>)serializer.Deserialize(boardReader);
						}
					}

					if (boards.Count > 0)//No point doing any work if it's empty
					{
						Guid materialsId = Guid.Empty;
						// A missing or unparsable MaterialsId becomes Guid.Empty. Example
						// description: grade "SPF", 2 x 4 gives "SPF (2x4)".
						inputFile.AddRange(boards.Select(bpp => new Tuple<ProductionOutputMaterial, int>(new ProductionOutputMaterial() { Description = $"{bpp.Grade} ({bpp.Thickness}x{bpp.Width})", StockLength = bpp.Length, MaterialsId = (Guid.TryParse(bpp.MaterialsId, out materialsId)) ? materialsId : Guid.Empty }, bpp.Quantity)));
					}
					else
					{
						inputFileName.ErrorMessage = Properties.Resources.MissingInfoErrorMessage;
					}
				}
				catch(Exception ex)
				{
					// Appends, so a message already on the model is kept ahead of the read error.
					inputFileName.ErrorMessage += string.Format(Properties.Resources.FileReadErrorMessage, ex.ToString());
				}
				
			}

			return inputFile;
		}

		#endregion
	}
}
