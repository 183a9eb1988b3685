/*
 * Wraps one selected input file path, splitting it once into file name and folder, and keeps a
 * per-file error message; HasError is true only when that message holds non-whitespace text.
 */
using System.IO;
using LormeNix.Foundation.Utilities;


namespace LormeNix.Production.ERPExport.ERPExportManager
{
    public class InputModel : ObservableObject
    {
        private readonly string _fileName;
        private readonly string _folderPath;
        private readonly string _fullFilePath;
        private string _errorMessage;

        public InputModel(string fullFilePath)
        {
            _fileName = Path.GetFileName(fullFilePath);
            _folderPath = Path.GetDirectoryName(fullFilePath);
            _fullFilePath = fullFilePath;
        }

        public string FileName { get { return _fileName; } }
        public string FolderPath { get { return _folderPath; } }
        public string FullFilePath { get { return _fullFilePath; } }
        public bool HasError { get { return !string.IsNullOrWhiteSpace(_errorMessage); } }
        public string ErrorMessage
        {
            get { return _errorMessage; }

            set
            {
                Set(ref _errorMessage, value, () => ErrorMessage);
                // HasError has no field of its own, so without this extra notification bound views
                // would not refresh it when the message changes.
                OnPropertyChanged(() => HasError);
            }
        }
    }
}
