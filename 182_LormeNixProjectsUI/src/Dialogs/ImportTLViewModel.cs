/*
 * A dialog view model that gathers two file paths, a TL file and an MMDL file, before it closes
 * with a positive result. When it is built, it tries to fill the MMDL path from the directory of
 * the given structure's model. Browse commands let the user replace either path, and OK closes the
 * dialog only once both paths are filled.
 */
using DevExpress.Mvvm;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Dialogs
{
    public class ImportTLViewModel : EmptyViewModel
    {
        private readonly ICommonDialogService _commonDialogService;
        private string _mmdlFileLocation;
        private string _tlFileLocation;

        public string TLFileLocation
        {
            get { return _tlFileLocation; }
            set { Set(ref _tlFileLocation, value); }
        }

        public string MMDLFileLocation
        {
            get { return _mmdlFileLocation; }
            set { Set(ref _mmdlFileLocation, value); }
        }

        public ICommand OKButtonCommand { get; }

        public ImportTLViewModel(Structure structure, ICommonDialogService commonDialogService)
        {
            BrowseButtonCommand = new DelegateCommand<string>(OnBrowseClicked);
            OKButtonCommand = new DelegateCommand(OnOKClicked);
            _commonDialogService = commonDialogService;

            try
            {
                var modelPath = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value);
                // Picks the first file in the model directory whose extension is .mmdl, compared
                // case-insensitively; if there is none, FirstOrDefault gives null and the field
                // stays empty.
                MMDLFileLocation = FileSystemLogger.Directory
                    .GetFiles(modelPath.FullPath)
                    .FirstOrDefault(path => System.IO.Path.GetExtension(path)
                        .Equals(".mmdl", StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception)
            {
                // ignore exception - just means we can't auto populate the path
            }
        }

        public ICommand<string> BrowseButtonCommand { get; }

        private void OnBrowseClicked(string fileType)
        {
            // For example, fileType "TL" gives the filter "TL Files (*.TL)|*.TL".
            var fileFilter = $"{fileType} Files (*.{fileType})|*.{fileType}";

            var result = _commonDialogService.ShowOpenFileDialog(fileFilter, out string fileName);
            // The dialog result is a nullable bool; only an explicit true stores a path, so
            // cancelling leaves both paths as they were.
            if (result.HasValue && result.Value)
            {
                // The match is exact and case-sensitive; any other file type still shows the
                // dialog, but the chosen name is dropped.
                if (fileType == "TL")
                    TLFileLocation = fileName;
                else if (fileType == "MMDL")
                    MMDLFileLocation = fileName;
            }
        }

        private void OnOKClicked()
        {
            // Reads the backing fields directly; if either path is blank, OK does nothing and the
            // dialog stays open.
            if (!string.IsNullOrWhiteSpace(_mmdlFileLocation) && !string.IsNullOrWhiteSpace(_tlFileLocation))
                OnRequestClose(true);
        }
    }
}
