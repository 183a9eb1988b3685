/*
 * Backs the include-file settings dialog by wrapping a Configuration parsed from the current
 * configuration string. Each bound property reads and writes straight through to that object and
 * raises a change notification only when the value actually changes. ConfigurationString
 * serializes the current state on each read, and EditConfiguration collects it after the dialog is
 * accepted. DefaultPath changes only through the folder-browse command.
 */
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;
using DevExpress.Mvvm;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Reporting.Entities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class PackageDetailsIncludeFileViewModel : EmptyViewModel
    {
        private readonly PackageDetailsIncludeFileDefinition.Configuration _configuration;
        private readonly ICommand _okCommand;
        private readonly ICommand _selectDefaultPathCommand;

        public PackageDetailsIncludeFileViewModel(string currentConfiguration)
            : base()
        {
            _configuration = new PackageDetailsIncludeFileDefinition.Configuration(currentConfiguration);
            // The OK command only passes true to the base OnRequestClose; nothing here saves the
            // settings, which are read through ConfigurationString afterwards.
            _okCommand = new DelegateCommand(() => OnRequestClose(true));
            _selectDefaultPathCommand = new DelegateCommand(() => SelectDefaultPath());
        }

        #region PROPERTIES - FROM CONFIGURATION
        public bool IsManualPrompt
        {
            get
            {
                return _configuration.IsManualPrompt;
            }
            set
            {
                // The equality check avoids redundant notifications; the same pattern repeats in
                // the other setters.
                if (_configuration.IsManualPrompt != value)
                {
                    _configuration.IsManualPrompt = value;
                    OnPropertyChanged(() => IsManualPrompt);
                }
            }
        }

        public bool IsManagementPreSelected
        {
            get
            {
                return _configuration.IsManagementPreSelected;
            }
            set
            {
                if (_configuration.IsManagementPreSelected != value)
                {
                    _configuration.IsManagementPreSelected = value;
                    OnPropertyChanged(() => IsManagementPreSelected);
                }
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
                    OnPropertyChanged(() => AbortOnCancel);
                }
            }
        }
        /// <summary>
        /// Not cached: each read serializes the current settings afresh.
        /// </summary>
        public string ConfigurationString
        {
            get
            {
                return _configuration.GetConfigurationString();
            }
        }
        public string DefaultPath
        {
            get
            {
                return _configuration.DefaultPath;
            }
            // Private so that only SelectDefaultPath changes the path.
            private set
            {
                if (_configuration.DefaultPath != value)
                {
                    _configuration.DefaultPath = value;
                    OnPropertyChanged(() => DefaultPath);
                }
            }
        }
        public ICommand OkCommand
        {
            get
            {
                return _okCommand;
            }
        }

        public ICommand SelectDefaultPathCommand
        {
            get
            {
                return _selectDefaultPathCommand;
            }
        }

        public string WindowTitle
        {
            get
            {
                return _configuration.WindowTitle;
            }
            set
            {
                if (_configuration.WindowTitle != value)
                {
                    _configuration.WindowTitle = value;
                    OnPropertyChanged(() => WindowTitle);
                }
            }
        }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Opens a folder browser seeded with the current DefaultPath when one is set, and on OK
        /// stores the chosen folder with a trailing separator. Cancelling leaves DefaultPath
        /// unchanged.
        /// </summary>
        private void SelectDefaultPath()
        {
            using (var fileBrowser = new FolderBrowserDialog())
            {
                fileBrowser.Description = ResourceHelper.GetResourceString("PdfInclude_DefaultFolderBrowsePrompt");
                if (!string.IsNullOrEmpty(DefaultPath))
                {
                    fileBrowser.SelectedPath = DefaultPath;
                }

                if (fileBrowser.ShowDialog() == DialogResult.OK)
                {
                    var directory = fileBrowser.SelectedPath;
                    // Appends the separator only if it is missing, so C:\Reports becomes
                    // C:\Reports\ while D:\ stays as it is.
                    if (directory[directory.Length - 1] != Path.DirectorySeparatorChar)
                    {
                        directory += Path.DirectorySeparatorChar;
                    }
                    DefaultPath = directory;
                }
            }
        }
        #endregion
    }
}
