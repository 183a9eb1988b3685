using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;
using Prism.Commands;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Production.ERPExport.ERPExportManager;

namespace LormeNix.Production.ERPExport.MaterialConsolidator
{
	/// <summary>
	/// Material Consolidate View Model.
	/// </summary>
	public class MaterialConsolidatorViewModel : EmptyViewModel
	{
		#region Fields

		private readonly DelegateCommand _importCommand;
		private readonly DelegateCommand _exportCommand;
		private readonly DelegateCommand _closeCommand;
		private readonly DelegateCommand _optionsCommand;
		private readonly DelegateCommand _clearCommand;
		private readonly DelegateCommand<ProductionOutputMaterial> _removeItemCommand;

		private ObservableCollection<InputModel> _inputModels;
		private ProductionOutputMaterial _selectedProductionMaterial;
		private ObservableCollection<ProductionOutputMaterial> _materialInfos = new ObservableCollection<ProductionOutputMaterial>();
		private string _workOrderNumber = string.Empty;
        private ERPExportAPI _erpExportAPI;
		private IMaterialConsolidatorService _materialConsolidatorService;
		private ImportExportSettingsScheme _selectedScheme;
		private ObservableCollection<ImportExportSettingsScheme> _schemeList = new ObservableCollection<ImportExportSettingsScheme>();

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor with the managers.
		/// </summary>
        public MaterialConsolidatorViewModel(ERPExportAPI erpExportAPI, IMaterialConsolidatorService readWriteService)
		{
            _erpExportAPI = erpExportAPI;
			_materialConsolidatorService = readWriteService;

			_importCommand = new DelegateCommand(Import);
			_exportCommand = new DelegateCommand(Export);
			_closeCommand = new DelegateCommand(Close);
			_optionsCommand = new DelegateCommand(ShowOptions);
			_clearCommand = new DelegateCommand(Clear);
			_removeItemCommand = new DelegateCommand<ProductionOutputMaterial>(RemoveItem);

			_inputModels = new ObservableCollection<InputModel>();

			// A null result means no schemes were saved yet; an empty list is then seeded with the
			// four defaults.
			var schemeSettingList = (List<ImportExportSettingsScheme>)SettingsManagerBC.Get(ImportExportSettingsScheme.SettingsId, null, new XmlSerializer(typeof(List<ImportExportSettingsScheme>)));
			if (schemeSettingList == null)
			{
				schemeSettingList = new List<ImportExportSettingsScheme>();
			}

			if (!schemeSettingList.Any())
			{
				schemeSettingList.Add(new ImportExportSettingsScheme { Name = "Roof" });
				schemeSettingList.Add(new ImportExportSettingsScheme { Name = "Floor" });
				schemeSettingList.Add(new ImportExportSettingsScheme { Name = "Wall" });
				schemeSettingList.Add(new ImportExportSettingsScheme { Name = "Misc" });
			}

			schemeSettingList.ForEach(sl =>
			{
				_schemeList.Add(sl);
			});

			// Null only if the list is empty, which the seeding above prevents at startup.
			SelectedScheme = _schemeList.FirstOrDefault();
		}

		#endregion

		#region Properties

		public ProductionOutputMaterial SelectedProductionMaterial
		{
			get { return _selectedProductionMaterial; }
			set { Set(ref _selectedProductionMaterial, value, () => SelectedProductionMaterial); }
		}
		public DelegateCommand<ProductionOutputMaterial> RemoveItemCommand
		{
			get { return _removeItemCommand; }
		}
		public ICommand ClearCommand
		{
			get { return _clearCommand; }
		}

		public IEnumerable<ImportExportSettingsScheme> SchemeList
		{
			get { return _schemeList; }
		}

		/// <summary>
		/// Work Order number to be used in the Export.
		/// </summary>
		public string WorkOrderNumber
		{
			get { return _workOrderNumber; }
			set { Set(ref _workOrderNumber, value, () => WorkOrderNumber); }
		}

		/// <summary>
        /// Selected Scheme.
		/// </summary>
		public ImportExportSettingsScheme SelectedScheme
		{
			get { return _selectedScheme; }
			set { Set(ref _selectedScheme, value, () => SelectedScheme); }
		}

		/// <summary>
		/// Command to import files.
		/// </summary>
		public ICommand ImportCommand
		{
			get { return _importCommand; }
		}

		/// <summary>
		/// Command to export the files
		/// </summary>
		public ICommand ExportCommand
		{
			get { return _exportCommand; }
		}

		/// <summary>
		/// Command to Close the application
		/// </summary>
		public ICommand CloseCommand
		{
			get { return _closeCommand; }
		}

		/// <summary>
		/// Command to Show the Options
		/// </summary>
		public ICommand OptionsCommand
		{
			get { return _optionsCommand; }
		}

		/// <summary>
		/// The Input models that are currently imported
		/// </summary>
		public ObservableCollection<InputModel> InputModels
		{
			get
			{
				return _inputModels;
			}
		}

		/// <summary>
		/// Converted Material Infos.
		/// </summary>
		public ObservableCollection<ProductionOutputMaterial> MaterialInfos
		{
			get
			{
				return _materialInfos;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Schemes and a user-edited work order number survive Clear.
		/// </summary>
		private void Clear()
		{
			// If the work order number still matches the first imported file name,
			// the user has not modified it, so there is no reason to keep it once
			// the data is cleared. This lets a new import fill it again.
			if (_inputModels.Any() && _workOrderNumber == Path.GetFileNameWithoutExtension(_inputModels.First().FileName))
			{
				WorkOrderNumber = string.Empty;
			}
			_inputModels.Clear();
			_materialInfos.Clear();
		}

		private void RemoveItem(ProductionOutputMaterial selectedMaterial)
		{
			if (selectedMaterial == null)
			{
				return;
			}

			// Only removes the consolidated row; the input files stay listed, and the next import
			// rebuilds all rows.
			_materialInfos.Remove(selectedMaterial);
		}

		/// <summary>
		/// Import Files and convert it to useful information for the grid.
		/// </summary>
		private void Import()
		{
			List<string> duplicateFiles = new List<string>();
			// Requires a selected scheme; a null SelectedScheme throws here.
			string[] fileNames = _materialConsolidatorService.GetInputFileNames(_selectedScheme.ImportPath);
			foreach (string fileName in fileNames)
			{
				// See if the file name exists.
				if (_inputModels.Any(mi => mi.FullFilePath == fileName))
				{
					duplicateFiles.Add(fileName);
					continue;
				}

				_inputModels.Add(new InputModel(fileName));
			}

			if (duplicateFiles.Any() && _materialConsolidatorService.ShowDuplicateFileMessage(duplicateFiles))
			{
				duplicateFiles.ForEach(f =>
				{
					// Accepting the prompt adds the file a second time, so its boards are counted
					// twice.
					_inputModels.Add(new InputModel(f));
				});
			}

			// All inputs, old and new, are re-read and reconsolidated on each import, which
			// discards rows deleted by hand.
			_materialInfos.Clear();
			// Process the inputs into the Grid.
			if (_inputModels.Any())
			{
				Array.ForEach(_materialConsolidatorService.GetMaterialInformation(_inputModels).ToArray(), mi =>
				{
					_materialInfos.Add(mi);
				});

				// An existing work order number is never overwritten by an import.
				if (string.IsNullOrWhiteSpace(_workOrderNumber))
				{
					// Grab the first file name as the initial WO#.
					WorkOrderNumber = Path.GetFileNameWithoutExtension(_inputModels.First().FileName);
				}
			}
		}

		/// <summary>
		/// Export the Converted Data.
		/// </summary>
		private void Export()
		{
			if (!_inputModels.Any())
			{
				return;
			}

			// The work order number is passed both as the default file name and as the work order;
			// the description is the comma-joined input file names.
			_materialConsolidatorService.ExportToFile(
				_selectedScheme,
				_materialInfos,
				_workOrderNumber,
				_workOrderNumber,
				string.Join(",", _inputModels.Select(mi => mi.FileName))
				);
		}

		/// <summary>
		/// Show the options.
		/// </summary>
		private void ShowOptions()
		{
			_materialConsolidatorService.UpdateSchemes(_schemeList);
		}

		/// <summary>
		/// Close the app.
		/// </summary>
		private void Close()
		{
			this.OnRequestClose();
		}

		#endregion
	}
}
