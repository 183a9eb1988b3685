/*
 * Edits the settings of a file-name list reference: window title, starting folder and allowed file
 * types. The types are stored on the reference as one string of name and value parts joined by
 * '|'. They are unpacked into an editable collection on construction and packed back on OK or
 * Preview. Both OK and Preview run Validate first, which rejects blank parts and any '|' inside a
 * part. OK then writes the title, folder and packed types back and closes, while Preview only
 * opens a file dialog built from the current edits. Broken rules are raised against a shared
 * static ParameterValue rather than against the reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Foundation.Validation;

namespace LormeNix.Reporting.ViewModel.Designer
{
    internal class ConfigureFileNameValidValuesViewModel : BaseViewModel<ParameterValue>
    {
        /// <summary>
        /// Separates a name from its value and one pair from the next, so neither part may contain
        /// it.
        /// </summary>
        private const char _fileTypePartSeparator = '|';
        private readonly DesignFileNameListReference _validValuesFileNameList;
        /// <summary>
        /// Shared by every instance; it only serves as the entity the base class and each
        /// BrokenRule need.
        /// </summary>
        private static readonly ParameterValue _validationEntity = new ParameterValue();

        private string _windowTitle;
        private string _initialFolder;
        private ObservableCollection<NamedSelectFromValue> _allowedFileTypes;


        public ConfigureFileNameValidValuesViewModel(DesignFileNameListReference validValuesFileNameList)
            : base(_validationEntity, EditMode.Edit)
        {
            _validValuesFileNameList = validValuesFileNameList;
            _windowTitle = validValuesFileNameList.WindowTitle;
            _initialFolder = validValuesFileNameList.Folder;

            // Fills _allowedFileTypes; a blank stored string yields just the all-files default.
            UnpackAllowedFileTypes();

            BrowseForFolderCommand = new DelegateCommand(BrowseForFolder);
            OkCommand = new DelegateCommand(SaveChangesAndClose);
            PreviewCommand = new DelegateCommand(PreviewOpenDialog);
        }


        public ObservableCollection<NamedSelectFromValue> AllowedFileTypes
        {
            get { return _allowedFileTypes; }
        }

        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                if (_windowTitle != value)
                {
                    _windowTitle = value;
                    OnPropertyChanged("WindowTitle");
                }
            }
        }

        public string InitialFolder
        {
            get { return _initialFolder; }
            set
            {
                if (_initialFolder != value)
                {
                    _initialFolder = value;
                    OnPropertyChanged("InitialFolder");
                }
            }
        }

        public ICommand BrowseForFolderCommand { get; private set; }
        public ICommand OkCommand { get; private set; }
        public ICommand PreviewCommand { get; private set; }

        
        /// <summary>
        /// Closing is never blocked here; SaveChangesAndClose validates before it calls Close.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            // The file name dialog OK button handles validation.
            return true;
        }

        public override void Validate()
        {
            base.Validate();

            StringBuilder validationErrors = new StringBuilder();
            // All messages gather into one string, reported as a single BrokenRule for the whole
            // collection.
            foreach (NamedSelectFromValue t in _allowedFileTypes)
            {
                // An entry already marked invalid when the loop reaches it adds the duplicate-name
                // message.
                if (!t.IsValid)
                {
                    AppendMessage(validationErrors, ReportingResourceHelper.GetResourceString("FileNameValidValues_DuplcateTypeName"));
                }

                // A value that is not a string counts as blank.
                string sTypeValue = t.Value as string;
                if (string.IsNullOrWhiteSpace(t.Name) || string.IsNullOrWhiteSpace(sTypeValue))
                {
                    t.IsValid = false;
                    t.ErrorMessage = ReportingResourceHelper.GetResourceString("NamedValue_NameOrValueBlankError");
                    if (string.IsNullOrWhiteSpace(t.Name))
                    {
                        AppendMessage(validationErrors, ReportingResourceHelper.GetResourceString("FileNameValidValues_BadAllowedTypeName"));
                    }
                    if (string.IsNullOrWhiteSpace(sTypeValue))
                    {
                        AppendMessage(validationErrors, ReportingResourceHelper.GetResourceString("FileNameValidValues_BadAllowedTypeValue"));
                    }
                }

                // A '|' inside a part would shift the pairing: name "a|b" with value "*.x" packs
                // to "a|b|*.x", which splits into three parts.
                if (t.Name != null && t.Name.IndexOf(_fileTypePartSeparator) >= 0)
                {
                    t.IsValid = false;
                    t.ErrorMessage = string.Format(ReportingResourceHelper.GetResourceString("FileNameValidValues_NameContainsPipeFormat"), t.Name);
                    AppendMessage(validationErrors, t.ErrorMessage);
                }

                if (sTypeValue != null && (sTypeValue.IndexOf(_fileTypePartSeparator) >= 0))
                {
                    t.IsValid = false;
                    t.ErrorMessage = string.Format(ReportingResourceHelper.GetResourceString("FileNameValidValues_ValueContainsPipeFormat"), sTypeValue);
                    AppendMessage(validationErrors, t.ErrorMessage);
                }
            }

            if (validationErrors.Length > 0)
            {
                Errors.Add(new BrokenRule(_validationEntity, "AllowedFileTypes", validationErrors.ToString()));
            }
        }

        private static void AppendMessage(StringBuilder errorMessages, string message)
        {
            // A line break goes between messages, none before the first.
            if (errorMessages.Length > 0)
            {
                errorMessages.AppendLine();
            }
            errorMessages.Append(message);
        }

        private void UnpackAllowedFileTypes()
        {
            List<NamedSelectFromValue> allowedTypes = new List<NamedSelectFromValue>();
            if (!string.IsNullOrWhiteSpace(_validValuesFileNameList.WindowFileTypes))
            {
                string[] parts = _validValuesFileNameList.WindowFileTypes.Split(_fileTypePartSeparator);
                // Reads the parts two at a time: "Text|*.txt|All|*.*" gives ("Text", "*.txt") and
                // ("All", "*.*").
                for (int i = 0; i < parts.Length; i += 2)
                {
                    string sName = parts[i];
                    string sValue = parts[i + 1];
                    allowedTypes.Add(new NamedSelectFromValue(sName, sValue));
                }
            }

            _allowedFileTypes = new ObservableCollection<NamedSelectFromValue>(allowedTypes);
            // Ensures the editable collection never starts empty.
            EnsureAllowedTypesHasDefault();
        }

        private void EnsureAllowedTypesHasDefault()
        {
            if (_allowedFileTypes.Count == 0)
            {
                _allowedFileTypes.Add(new NamedSelectFromValue(ReportingResourceHelper.GetResourceString("FileNameValidValues_AllFilesFilterName"), "*.*"));
            }
        }

        private string PackAllowedFileTypes()
        {
            // The default is re-added if every entry was removed, so the packed string is never
            // empty.
            EnsureAllowedTypesHasDefault();

            StringBuilder packedTypes = new StringBuilder();
            foreach (var t in _allowedFileTypes)
            {
                // A separator goes before each pair except the first, giving "Text|*.txt|All|*.*"
                // for two pairs.
                if (packedTypes.Length > 0)
                {
                    packedTypes.Append(_fileTypePartSeparator);
                }

                packedTypes.Append(t.Name);
                packedTypes.Append(_fileTypePartSeparator);
                packedTypes.Append(t.Value);
            }

            return packedTypes.ToString();
        }

        private void BrowseForFolder(object parameter)
        {
            string selectedFolderPath = InitialFolder;

            string prompt = ReportingResourceHelper.GetResourceString("FileNameValidValues_FolderBrowsePrompt");
            // Browsing starts from the current folder, and InitialFolder changes only when the
            // browse returns true.
            if (PathHelper.BrowseForFolder(prompt, ref selectedFolderPath))
            {
                InitialFolder = selectedFolderPath;
            }
        }

        private void SaveChangesAndClose(object parameter)
        {
            Validate();
            // On errors the dialog stays open and the reference is left untouched.
            if (Errors != null && Errors.Count > 0)
            {
                return;
            }

            _validValuesFileNameList.WindowTitle = _windowTitle;
            _validValuesFileNameList.Folder = _initialFolder;
            _validValuesFileNameList.WindowFileTypes = PackAllowedFileTypes();

            Close(true);
        }

        private void PreviewOpenDialog(object parameter)
        {
            Validate();
            if (Errors == null || Errors.Count <= 0)
            {
                // The dialog is built from the unsaved edits; the reference is not changed and any
                // chosen file is discarded.
                PathHelper.OpenFileDialogData dialogData = new PathHelper.OpenFileDialogData(InitialFolder, WindowTitle, PackAllowedFileTypes(), false);
                try
                {
                    string selectedFileName = null;
                    PathHelper.SelectFile(dialogData, ref selectedFileName);
                }
                catch (Exception ex)
                {
                    // Any exception from showing the dialog is reported in a message box instead
                    // of propagating.
                    MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("FileNameValidValues_PreviewExceptionFormat"), ex.Message), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            else
            {
                // Invalid entries block the preview.
                MessageBox.Show(ReportingResourceHelper.GetResourceString("FileNameValidValues_PreviewValidationErrors"), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
    }
}
