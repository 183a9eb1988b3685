/*
 * Edits the PDF include-file configuration through a view model that parses a configuration string
 * and exposes its parts for binding. Each setter writes straight into the parsed configuration and
 * raises a change notice only when the value actually differs, and ConfigurationString turns the
 * edited state back into a string. Commands open file and folder pickers that fill ConfiguredPath
 * or DefaultInteractivePath. The same file picker is also exposed through TrySelectFile, so the
 * run-time include step shows the same dialog as the designer.
 */
using System;
using System.IO;
using System.Windows.Input;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.TextOutputDataProvider.ConfigurablePdfIncludeFileDefinition;


namespace LormeNix.Reporting.ViewModel.TextDataProvider
{
    using Configuration = LormeNix.Reporting.TextOutputDataProvider.ConfigurablePdfIncludeFileDefinition.Configuration;
    public class ConfigurePdfIncludeFileViewModel
        : BaseViewModel
    {
        /// <summary>
        /// Holds all editable state. It is created once in the constructor, and every property
        /// reads and writes it directly, so nothing is copied back on OK.
        /// </summary>
        private Configuration _configuration;


        /// <summary>
        /// Changing this also raises a notice for AllowAbortOnCancel, because that value is derived
        /// from it.
        /// </summary>
        public bool UseConfiguredPath
        {
            get
            {
                return _configuration.UseConfiguredPath;
            }
            set
            {
                if (_configuration.UseConfiguredPath != value)
                {
                    _configuration.UseConfiguredPath = value;
                    OnNonEntityPropertyChanged("UseConfiguredPath");
                    OnNonEntityPropertyChanged("AllowAbortOnCancel");
                }
            }
        }

        public string ConfiguredPath
        {
            get
            {
                return _configuration.ConfiguredPath;
            }
            set
            {
                if (_configuration.ConfiguredPath != value)
                {
                    _configuration.ConfiguredPath = value;
                    OnNonEntityPropertyChanged("ConfiguredPath");
                }
            }
        }

        /// <summary>
        /// Like UseConfiguredPath, this feeds AllowAbortOnCancel, so a change raises notices for
        /// both.
        /// </summary>
        public MissingFileAction MissingFileAction
        {
            get
            {
                return _configuration.MissingFileAction;
            }
            set
            {
                if (_configuration.MissingFileAction != value)
                {
                    _configuration.MissingFileAction = value;
                    OnNonEntityPropertyChanged("MissingFileAction");
                    OnNonEntityPropertyChanged("AllowAbortOnCancel");
                }
            }
        }

        public string DefaultInteractivePath
        {
            get
            {
                return _configuration.DefaultInteractivePath;
            }
            set
            {
                if (_configuration.DefaultInteractivePath != value)
                {
                    _configuration.DefaultInteractivePath = value;
                    OnNonEntityPropertyChanged("DefaultInteractivePath");
                }
            }
        }

        public string OpenFileTitle
        {
            get
            {
                return _configuration.OpenFileTitle;
            }
            set
            {
                if (_configuration.OpenFileTitle != value)
                {
                    _configuration.OpenFileTitle = value;
                    OnNonEntityPropertyChanged("OpenFileTitle");
                }
            }
        }

        /// <summary>
        /// Always returns the resource default for the picker title. SelectFile falls back to the
        /// same resource when OpenFileTitle is blank.
        /// </summary>
        public string OpenFileTitleHint
        {
            get
            {
                return ReportingResourceHelper.GetResourceString("TextDataProvider_PdfInclude_SelectFileToIncludeTitle");
            }
        }

        /// <summary>
        /// The abort option matters only when a picker can appear at run time: either no fixed path
        /// is used, or the missing-file action is Prompt. For example, UseConfiguredPath true with
        /// MissingFileAction.Abort gives false, and UseConfiguredPath false gives true whatever the
        /// action is.
        /// </summary>
        public bool AllowAbortOnCancel
        {
            get
            {
                return !_configuration.UseConfiguredPath || _configuration.MissingFileAction == MissingFileAction.Prompt;
            }
        }

        public bool AbortOnCancel
        {
            get
            {
                return _configuration.AbortOnCancel;
            }
            set
            {
                if (_configuration.AbortOnCancel != value)
                {
                    _configuration.AbortOnCancel = value;
                    OnNonEntityPropertyChanged("AbortOnCancel");
                }
            }
        }

        /// <summary>
        /// Built from the edited configuration each time it is read. The edit dialog returns this
        /// when it closes with OK.
        /// </summary>
        public string ConfigurationString
        {
            get
            {
                return _configuration.GetConfigurationString();
            }
        }

        public ICommand SelectFileCommand { get; private set; }
        public ICommand SelectDefaultFileCommand { get; private set; }
        public ICommand SelectDefaultFolderCommand { get; private set; }
        public ICommand OkCommand { get; private set; }


        /// <summary>
        /// Parses the incoming string into the configuration and wires each command to its private
        /// handler.
        /// </summary>
        public ConfigurePdfIncludeFileViewModel(string currentConfiguration)
        {
            _configuration = new Configuration(currentConfiguration);
            OkCommand = new DelegateCommand(OnOk);
            SelectFileCommand = new DelegateCommand(SelectFile);
            SelectDefaultFileCommand = new DelegateCommand(SelectDefaultFile);
            SelectDefaultFolderCommand = new DelegateCommand(SelectDefaultFolder);
        }


        /// <summary>
        /// Lets the run-time include step show the same picker; each call builds a new dialog
        /// helper.
        /// </summary>
        internal static bool TrySelectFile(String openFileTitle, string initialSelection, out string selectedFile)
        {
            return DoSelectFile(openFileTitle, initialSelection, out selectedFile);
        }


        #region Command Handlers

        private void SelectFile(object parameter)
        {
            string selectedFile;
            // The current ConfiguredPath seeds the picker's folder and file name; on cancel the
            // path is left unchanged.
            if (DoSelectFile(ReportingResourceHelper.GetResourceString("TextDataProvider_PdfInclude_SelectFileToIncludeTitle"), ConfiguredPath, out selectedFile))
            {
                ConfiguredPath = selectedFile;
            }
        }

        private void SelectDefaultFile(object parameter)
        {
            string selectedFile;
            if (DoSelectFile(ReportingResourceHelper.GetResourceString("TextDataProvider_PdfInclude_SelectDefaultFileTitle"), DefaultInteractivePath, out selectedFile))
            {
                DefaultInteractivePath = selectedFile;
            }
        }

        private void SelectDefaultFolder(object parameter)
        {
            System.Windows.Forms.FolderBrowserDialog folderDlg = new System.Windows.Forms.FolderBrowserDialog();

            folderDlg.Description = ReportingResourceHelper.GetResourceString("TextDataProvider_PdfInclude_DefaultFolderBrowsePrompt");
            // The dialog opens at the current default path.
            folderDlg.SelectedPath = DefaultInteractivePath;

            System.Windows.Forms.DialogResult result = folderDlg.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                string folderPath = folderDlg.SelectedPath;

                // A trailing separator is added so the value is read as a folder later. For
                // "C:\Reports", storing "C:\Reports\" makes Path.GetFileName return "" and
                // Path.GetDirectoryName return "C:\Reports" in SelectFile, rather than splitting
                // it into file "Reports" in "C:\".
                if (folderPath[folderPath.Length - 1] != Path.DirectorySeparatorChar)
                {
                    folderPath += Path.DirectorySeparatorChar;
                }

                DefaultInteractivePath = folderPath;
            }

            folderDlg.Dispose();
        }

        private void OnOk(object parameter)
        {
            // Passes true to Close as the dialog result. PdfIncludeEditConfiguration returns
            // ConfigurationString only when ShowDialog gives true.
            Close(true);
        }

        #endregion


        #region File Selection Dialog

        /// <summary>
        /// Wraps one WPF OpenFileDialog set to single selection, with the PDF-include filter from
        /// resources and RestoreDirectory enabled.
        /// </summary>
        private class OpenFileDialogHelper
        {
            private Microsoft.Win32.OpenFileDialog _openFileDialog;

            public OpenFileDialogHelper()
            {
                _openFileDialog = new Microsoft.Win32.OpenFileDialog();
                _openFileDialog.RestoreDirectory = true;
                _openFileDialog.Multiselect = false;
                _openFileDialog.Filter = ReportingResourceHelper.GetResourceString("TextDataProvider_PdfInclude_FilterDefinition");
            }


            /// <summary>
            /// Returns true with the chosen full path, or false with newPath set to string.Empty
            /// when the user cancels.
            /// </summary>
            public bool SelectFile(string openFileTitle, string initialPath, out string newPath)
            {
                // A blank or whitespace title falls back to the resource default.
                if (!string.IsNullOrWhiteSpace(openFileTitle))
                {
                    _openFileDialog.Title = openFileTitle;
                }
                else
                {
                    _openFileDialog.Title = ReportingResourceHelper.GetResourceString("TextDataProvider_PdfInclude_SelectFileToIncludeTitle");
                }

                // A path such as "C:\Docs\a.pdf" is split into FileName "a.pdf" and
                // InitialDirectory "C:\Docs". A blank path opens the Documents folder with no file
                // name preset.
                if (!string.IsNullOrWhiteSpace(initialPath))
                {
                    _openFileDialog.FileName = Path.GetFileName(initialPath);
                    _openFileDialog.InitialDirectory = Path.GetDirectoryName(initialPath);
                }
                else
                {
                    _openFileDialog.InitialDirectory = SystemHelper.PathHelper.DocumentsFolder;
                }

                // A one-shot 100 ms timer is started just before the modal ShowDialog call, so its
                // handler runs once, on a timer thread, while the dialog is open. The using block
                // disposes it after the dialog returns.
                using (var timer = new System.Timers.Timer(100) { AutoReset = false })
                {
                    timer.Elapsed += OnTimerElapsed;
                    timer.Start();

                    if (_openFileDialog.ShowDialog().GetValueOrDefault(false))
                    {
                        newPath = _openFileDialog.FileName;
                        return true;
                    }
                }

                newPath = string.Empty;
                return false;
            }

            /// <summary>
            /// Sends HOME and then Ctrl+A as keystrokes to whichever window has focus at that
            /// moment.
            /// </summary>
            private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
            {
                if (_openFileDialog != null)
                {
                    // This is a terrible hack to force the file name combo box to show the end of the text
                    System.Windows.Forms.SendKeys.SendWait("{HOME}");
                    System.Windows.Forms.SendKeys.SendWait("^(a)");

                    System.Diagnostics.Trace.WriteLine("Timer fired");
                }
            }
        }

        /// <summary>
        /// Each selection uses a new helper, so no title or path carries over from an earlier call.
        /// </summary>
        private static bool DoSelectFile(string openFileTitle, string initialPath, out string newPath)
        {
            OpenFileDialogHelper dialog = new OpenFileDialogHelper();
            return dialog.SelectFile(openFileTitle, initialPath, out newPath);
        }

        #endregion
    }
}
