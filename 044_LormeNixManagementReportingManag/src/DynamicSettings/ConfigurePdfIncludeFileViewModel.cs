/*
 * Backs the PDF include configuration dialog. Each property reads and writes straight through to
 * one Configuration parsed from the incoming string, and ConfigurationString serializes it back
 * when the dialog is accepted. Setters raise change notifications only when the value actually
 * changes, and setters that affect AllowAbortOnCancel notify for it as well. Commands open file or
 * folder pickers for the configured and default paths, append a symbol token to the default path,
 * or close the dialog. TrySelectFile exposes the same file picker to
 * ConfigurablePdfIncludeFileDefinition for use while a report runs.
 */
using System.Windows.Input;
using System.Collections.Generic;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;
using Microsoft.Win32;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    /// <summary>
    /// View model for ConfigurePdfIncludeFileView
    /// </summary>
    public class ConfigurePdfIncludeFileViewModel : EmptyViewModel
    {
        private readonly ICommand _selectFileCommand;
        private readonly ICommand _selectDefaultFileCommand;
        private readonly ICommand _selectDefaultFolderCommand;
        private readonly ICommand _okCommand;
        private readonly ICommand _insertSymbolCommand;
        private readonly ConfigurablePdfIncludeFileDefinition.Configuration _configuration;
        /// <summary>
        /// Symbols offered for insertion into the default path; the constructor fills it with one
        /// instance each of three attachment-path symbol classes.
        /// </summary>
        private readonly List<DataContextSymbol> _contextSymbols;

        public ConfigurableType ConfigurableType
        {
            get => _configuration.ConfigurableType;
            set
            {
                if (_configuration.ConfigurableType != value)
                {
                    _configuration.ConfigurableType = value;
                    OnPropertyChanged(() => ConfigurableType);
                    // AllowAbortOnCancel depends on the type, so its binding is refreshed too.
                    OnPropertyChanged(() => AllowAbortOnCancel);
                }
            }
        }

        public string ConfiguredPath
        {
            get { return _configuration.ConfiguredPath; }
            set
            {
                if (_configuration.ConfiguredPath != value)
                {
                    _configuration.ConfiguredPath = value;
                    OnPropertyChanged(() => ConfiguredPath);
                }
            }
        }

        public ConfigurablePdfIncludeFileDefinition.MissingFileAction MissingFileAction
        {
            get { return _configuration.MissingFileAction; }
            set
            {
                if (_configuration.MissingFileAction != value)
                {
                    _configuration.MissingFileAction = value;
                    OnPropertyChanged(() => MissingFileAction);
                    // AllowAbortOnCancel depends on the missing-file action in Predefined mode, so
                    // it is refreshed too.
                    OnPropertyChanged(() => AllowAbortOnCancel);
                }
            }
        }

        public string DefaultInteractivePath
        {
            get { return _configuration.DefaultInteractivePath; }
            set
            {
                if (_configuration.DefaultInteractivePath != value)
                {
                    _configuration.DefaultInteractivePath = value;
                    OnPropertyChanged(() => DefaultInteractivePath);
                }
            }
        }

        public string OpenFileTitle
        {
            get { return _configuration.OpenFileTitle; }
            set
            {
                if (_configuration.OpenFileTitle != value)
                {
                    _configuration.OpenFileTitle = value;
                    OnPropertyChanged(() => OpenFileTitle);
                }
            }
        }

        public string OpenFileTitleHint
        {
            // The same resource string that DoSelectFile uses when no title is configured.
            get { return ResourceHelper.GetResourceString("PdfInclude_SelectFileToIncludeTitle"); }
        }

        public bool AllowAbortOnCancel
        {
            // Abort-on-cancel matters only where a file dialog can be cancelled: Predefined with
            // Prompt, or Runtime. Seal and Directory always give false; for example, Predefined
            // with Continue also gives false.
            get
            {
                if (ConfigurableType == ConfigurableType.Predefined)
                {
                    return _configuration.MissingFileAction == ConfigurablePdfIncludeFileDefinition.MissingFileAction.Prompt;
                }

                return ConfigurableType == ConfigurableType.Runtime;
            }
        }

        public bool AbortOnCancel
        {
            get { return _configuration.AbortOnCancel; }
            set
            {
                if (_configuration.AbortOnCancel != value)
                {
                    _configuration.AbortOnCancel = value;
                    OnPropertyChanged(() => AbortOnCancel);
                }
            }
        }

        public string ConfigurationString
        {
            // Builds fresh XML from the current settings on each read.
            get { return _configuration.GetConfigurationString(); }
        }

        public ICommand SelectFileCommand
        {
            get { return _selectFileCommand; }
        }

        public ICommand SelectDefaultFileCommand
        {
            get { return _selectDefaultFileCommand; }
        }

        public ICommand SelectDefaultFolderCommand
        {
            get { return _selectDefaultFolderCommand; }
        }

        public ICommand OkCommand
        {
            get { return _okCommand; }
        }

        public ICommand InsertSymbolCommand
        {
            get { return _insertSymbolCommand; }
        }

        public List<DataContextSymbol> ContextSymbols
        {
            get { return _contextSymbols; }
        }

        #region Constructors
        /// <summary>
        /// Parses the given string with the same defaults used at run time, so blank input starts a
        /// Predefined configuration.
        /// </summary>
        public ConfigurePdfIncludeFileViewModel(string currentConfiguration)
        {
            _configuration = new ConfigurablePdfIncludeFileDefinition.Configuration(currentConfiguration);
            _okCommand = new DelegateCommand(OnOk);
            _selectFileCommand = new DelegateCommand(SelectFile);
            _selectDefaultFileCommand = new DelegateCommand(SelectDefaultFile);
            _selectDefaultFolderCommand = new DelegateCommand(SelectDefaultFolder);
            _insertSymbolCommand = new DelegateCommand(InsertSymbol);
            _contextSymbols = new List<DataContextSymbol>
            {
                new StructureAttachmentPathSymbol(),
                new OrderTransactionAttachmentPathSymbol(),
                new ProjectAttachmentPathSymbol()
            };
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Entry point for the include definition at report time; it shares the dialog logic with
        /// the editor commands.
        /// </summary>
        internal static bool TrySelectFile(string openFileTitle, string initialSelection, out string selectedFile)
        {
            return DoSelectFile(openFileTitle, initialSelection, out selectedFile);
        }

        /// <summary>
        /// Picks the fixed file for Predefined mode, starting at the current path; cancel leaves
        /// the path unchanged.
        /// </summary>
        private void SelectFile(object parameter)
        {
            if (DoSelectFile(ResourceHelper.GetResourceString("PdfInclude_SelectFileToIncludeTitle"), ConfiguredPath, out var newPath))
            {
                ConfiguredPath = newPath;
            }
        }

        /// <summary>
        /// Picks the default file used as the runtime dialog's start; cancel leaves the path
        /// unchanged.
        /// </summary>
        private void SelectDefaultFile(object parameter)
        {
            if (DoSelectFile(ResourceHelper.GetResourceString("PdfInclude_SelectDefaultFileTitle"), DefaultInteractivePath, out var newPath))
            {
                DefaultInteractivePath = newPath;
            }
        }

        private void SelectDefaultFolder(object parameter)
        {
            using (System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog()
            {
                Description = ResourceHelper.GetResourceString("PdfInclude_DefaultFolderBrowsePrompt"),
                SelectedPath = DefaultInteractivePath
            })
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var folder = folderBrowserDialog.SelectedPath;
                // A trailing separator keeps the folder itself as the directory part.
                // GetDirectoryName of "C:\Docs\" is "C:\Docs", but of "C:\Docs" it is "C:\", so
                // with the separator DoSelectFile opens in the chosen folder.
                if (folder[folder.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                {
                    folder += System.IO.Path.DirectorySeparatorChar;
                }

                DefaultInteractivePath = folder;
            }
        }

        private void OnOk(object parameter)
        {
            // Passes true; EditConfiguration keeps the edited string only when ShowDialog returns
            // true.
            OnRequestClose(true);
        }

        /// <summary>
        /// Shows a single-file open dialog with the resource filter. It returns true with the
        /// chosen path, or false with an empty string on cancel.
        /// </summary>
        private static bool DoSelectFile(string openFileTitle, string initialPath, out string newPath)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new OpenFileDialog();
            // Restores the process current directory after the dialog closes.
            openFileDialog.RestoreDirectory = true;

            if (!string.IsNullOrWhiteSpace(openFileTitle))
            {
                openFileDialog.Title = openFileTitle;
            }
            else
            {
                openFileDialog.Title = ResourceHelper.GetResourceString("PdfInclude_SelectFileToIncludeTitle");
            }

            // Example: "C:\Docs\a.pdf" opens in "C:\Docs" with "a.pdf" preselected; a blank path
            // opens in the Documents folder.
            if (!string.IsNullOrWhiteSpace(initialPath))
            {
                openFileDialog.FileName = System.IO.Path.GetFileName(initialPath);
                openFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(initialPath);
            }
            else
            {
                openFileDialog.InitialDirectory = PathHelper.DocumentsFolder;
            }

            openFileDialog.Multiselect = false;
            openFileDialog.Filter = ResourceHelper.GetResourceString("PdfInclude_FilterDefinition");

            if (openFileDialog.ShowDialog() == true)
            {
                // We are only interested in a single file (i.e., the MultiSelect property on the Open File Dialog is false).
                newPath = openFileDialog.FileName;
                return true;
            }

            newPath = string.Empty;
            return false;
        }

        /// <summary>
        /// Appends the token for the chosen symbol to the end of the default path. A null or
        /// non-symbol parameter, or an empty token, changes nothing.
        /// </summary>
        private void InsertSymbol(object parameter)
        {
            if (parameter == null)
            {
                return;
            }

            string symbolStr = string.Empty;

            if (parameter is DataContextSymbol contextSymbol)
            {
                symbolStr = DeliveryDefinitionManagerBC.CreateSymbolToken(contextSymbol);
            }

            if (!string.IsNullOrEmpty(symbolStr))
            {
                DefaultInteractivePath += symbolStr;
            }
        }
        #endregion
    }
}
