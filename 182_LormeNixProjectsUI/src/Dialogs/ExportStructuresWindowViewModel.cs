using System;
using System.ComponentModel;
using System.IO;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// What the export dialog asks: the folder the export file is written to (the user's documents
    /// at first), its name (the exported structure's reference, else the transaction's) and whether
    /// the transaction is locked for export once it is written.
    /// </summary>
    public class ExportStructuresWindowViewModel : INotifyPropertyChanged
    {
        private string _exportFilePath;
        private string _exportFileFilename;
        private bool _lockTransaction;

        public ExportStructuresWindowViewModel(OrderTransaction transaction, Structure structure)
        {
            Title = structure != null ? structure.Reference : transaction?.Reference;
            _exportFileFilename = Title;
            _exportFilePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; }

        public string ExportFilePath
        {
            get { return _exportFilePath; }
            set { _exportFilePath = value; OnPropertyChanged(nameof(ExportFilePath)); OnPropertyChanged(nameof(CanExport)); }
        }

        public string ExportFileFilename
        {
            get { return _exportFileFilename; }
            set { _exportFileFilename = value; OnPropertyChanged(nameof(ExportFileFilename)); OnPropertyChanged(nameof(CanExport)); }
        }

        public bool LockTransaction
        {
            get { return _lockTransaction; }
            set { _lockTransaction = value; OnPropertyChanged(nameof(LockTransaction)); }
        }

        /// <summary>
        /// A file name without characters a file name cannot hold, in a folder that exists.
        /// </summary>
        public bool CanExport => !string.IsNullOrWhiteSpace(_exportFileFilename) && _exportFileFilename.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
            && !string.IsNullOrWhiteSpace(_exportFilePath) && Directory.Exists(_exportFilePath);

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
