/*
 * Prints a file chosen at configuration time by starting it with the shell "Print" verb. The
 * configuration string is the file path itself: EditConfiguration opens
 * PrintExistingFileCommandWindow bound to PrintExistingFileCommandViewModel and takes its
 * FilePathAndName when the dialog returns true. CanExecute checks the path still exists before
 * Execute runs, and the view model's OK will not close the dialog for a path that does not exist.
 * Neither the runtime input nor the selected data parts are used.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System;
using Prism.Commands;
using System.Windows;
using System.Windows.Forms;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Management.Reporting.Entities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands
{
    public class PrintExistingFileCommand : ProcessingCommand
    {
        public PrintExistingFileCommand()
            : base(new System.Guid("43F1E3F8-B6B7-4F3E-BA45-F3804229A389"),
            ResourceHelper.GetResourceString("Command_DisplayName_PrintExistingFile"),
            DataContextType.Transaction, ProcessingCommandRunningMode.Serial, true)
        {
        }
        public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
        {
            var vm = new PrintExistingFileCommandViewModel(currentConfiguration);
            // Owner is not set here, so the ownerWindow argument is unused.
            var dialog = new PrintExistingFileCommandWindow() { DataContext = vm };
            var result = dialog.ShowDialog();
            // False or null from the dialog keeps the stored path.
            if (result == true)
            {
                currentConfiguration = vm.FilePathAndName;
            }

            return currentConfiguration;
        }

        public string GetCriDescription()
        {
            return ResourceHelper.GetResourceString("Command_Description_PrintExistingFile");
        }

        public override bool CanExecute(string configurationData, string runtimeInputValue,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // File.Exists also returns false for a null, empty or inaccessible path, so those
            // cases take the missing-file prompt too.
            var fileExists = File.Exists(configurationData);
            if (!fileExists)
            {
                if (System.Windows.MessageBox.Show(string.Format(ResourceHelper.GetResourceString("MessageBox_PrintExistingFile_FileNotFound"), configurationData),
                                            ResourceHelper.GetResourceString("Command_DisplayName_PrintExistingFile"), MessageBoxButton.OKCancel, MessageBoxImage.Error) ==
                    MessageBoxResult.Cancel)
                {
                    // Either answer on the missing-file prompt returns false, so execution is
                    // skipped for the missing path.
                    return false;
                }
            }

            return fileExists;
        }

        public override bool Execute(string configurationData, string runtimeInputValue,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The Print verb is looked up from the file's type, so the application that prints is
            // whatever handles that type.
            var info = new ProcessStartInfo(configurationData);
            info.Verb = "Print";
            info.CreateNoWindow = true;
            info.WindowStyle = ProcessWindowStyle.Hidden;
            // Disposing the Process object does not wait for or stop the print job. Returning true
            // means the print request was started, not that printing finished.
            using (var p = new Process())
            {
                p.StartInfo = info;
                p.Start();
            }

            return true;
        }
    } // Class : PrintExistingFileCommand

    /// <summary>
    /// Backs the file-picking dialog: it holds the path being edited and exposes OK, Cancel and
    /// browse commands for the window to bind to.
    /// </summary>
    public class PrintExistingFileCommandViewModel : EmptyViewModel
    {
        private readonly DelegateCommand _openFileCommand;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;

        /// <summary>
        /// Starts as the configured path, which may be null or empty on first use.
        /// </summary>
        private string _filePathAndName;

        public PrintExistingFileCommandViewModel(string filePathAndName)
        {
            _okCommand = new DelegateCommand(OnOK);
            _cancelCommand = new DelegateCommand(OnCancel);
            _openFileCommand = new DelegateCommand(OpenFile);
            _filePathAndName = filePathAndName;
        }

        public string FilePathAndName
        {
            get { return this._filePathAndName; }
            set
            {
                // PropertyChanged is raised only on a real change, which lets a path picked by
                // browsing show in the bound view.
                if (this._filePathAndName != value)
                {
                    this._filePathAndName = value;
                    this.OnPropertyChanged("FilePathAndName");
                }
            }
        }

        public System.Windows.Input.ICommand OkCommand
        {
            get
            {
                return this._okCommand;
            }
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                return this._cancelCommand;
            }
        } 

        public System.Windows.Input.ICommand OpenFileCommand
        {
            get
            {
                return this._openFileCommand;
            }
        }

        private void OnOK()
        {
            // OK closes with true only for an existing file; otherwise a warning appears and the
            // dialog stays open for correction.
            var fileExists = File.Exists(FilePathAndName);
            if (fileExists)
            {
                this.OnRequestClose(true);
            }
            else
            {
                System.Windows.MessageBox.Show(string.Format(ResourceHelper.GetResourceString("MessageBox_PrintExistingFile_SelectedFileNotFound"), FilePathAndName),
                                            ResourceHelper.GetResourceString("Command_DisplayName_PrintExistingFile"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void OnCancel()
        {
            // Cancel closes without passing true, so EditConfiguration does not read the path.
            this.OnRequestClose();
        }

        private void OpenFile()
        {
            // No filter is set, so any file type can be chosen. Dismissing the dialog leaves the
            // current path unchanged.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Browse for file";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                FilePathAndName = openFileDialog.FileName;
            }
        }


    }
} // Namespace : LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands
