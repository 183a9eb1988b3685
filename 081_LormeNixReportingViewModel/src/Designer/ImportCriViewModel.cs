using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// View model for ImportCri.xaml
    /// </summary>
    public class ImportCriViewModel : BaseViewModel<ReportingSettings>
    {
        #region Fields
        private ICommand _okCommand;
        private ICommand _findAssemblyCommand;
        private ICommand _moveRightCriCommand;
        private ICommand _moveLeftCriCommand;
        
        /// <summary>
        /// Items that are already registered. They are used to hide classes already imported and to
        /// reject type names that clash.
        /// </summary>
        private List<CriUiDescriptor> _existingCriItemDesctiptors;
        
        /// <summary>
        /// Holds the file name only, without the directory, the same form CriAssembly is compared
        /// against.
        /// </summary>
        private string _selectedAssembly;
        private CriUiDescriptor _selectedCriClass;
        private CriUiDescriptor _selectedCriToImport;

        private ObservableCollection<CriUiDescriptor> _assemblyCriClasses;
        private ObservableCollection<CriUiDescriptor> _criToImportList;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportCriViewModel"/> class.
        /// </summary>
        /// <param name="existingCriItemDesctiptors">The existing CriItemDesctiptors.</param>
        public ImportCriViewModel(ReportingSettings reportingSettings, List<CriUiDescriptor> existingCriItemDesctiptors)
            : base(reportingSettings, EditMode.View)
        {
            // The list must exist before FindAssemblyCommand runs, because a selection flows
            // through code that reads it.
            CriToImportList = new ObservableCollection<CriUiDescriptor>();
            _existingCriItemDesctiptors = existingCriItemDesctiptors;

            // If no assembly is selected - means, that no ðŸ«¥ was selected when opening ImportCri.xaml window then
            // close window.
            FindAssemblyCommand.Execute(null);
            if (SelectedAssembly == null)
            {
                Close(false);
            }
        }

        #endregion

        #region Public Properies
        
        /// <summary>
        /// Gets or sets the selected assembly.
        /// </summary>
        /// <value>The selected assembly.</value>
        public string SelectedAssembly
        {
            get
            {
                return _selectedAssembly;
            }
            set
            {
                if (_selectedAssembly != value)
                {
                    _selectedAssembly = value;
                    OnPropertyChanged("SelectedAssembly");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected CRI item.
        /// </summary>
        /// <value>The selected CRI item.</value>
        public CriUiDescriptor SelectedCriToImport
        {
            get
            {
                return _selectedCriToImport;
            }
            set
            {
                if (_selectedCriToImport != value)
                {
                    _selectedCriToImport = value;
                    OnPropertyChanged("SelectedCriToImport");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected CRI class.
        /// </summary>
        /// <value>The selected CRI class.</value>
        public CriUiDescriptor SelectedCriClass
        {
            get
            {
                return _selectedCriClass;
            }
            set
            {
                if (_selectedCriClass != value)
                {
                    _selectedCriClass = value;
                    OnPropertyChanged("SelectedCriClass");
                }
            }
        }

        /// <summary>
        /// Gets or sets the assembly CRI classes.
        /// </summary>
        /// <value>The assembly CRI classes.</value>
        public ObservableCollection<CriUiDescriptor> AssemblyCriClasses
        {
            get
            {
                return _assemblyCriClasses;
            }
            set
            {
                if (_assemblyCriClasses != value)
                {
                    _assemblyCriClasses = value;
                    OnPropertyChanged("AssemblyCriClasses");
                }
            }
        }

        /// <summary>
        /// Gets or sets the CRI to import list.
        /// </summary>
        /// <value>The CRI to import list.</value>
        public ObservableCollection<CriUiDescriptor> CriToImportList
        {
            get
            {
                return _criToImportList;
            }
            set
            {
                if (_criToImportList != value)
                {
                    _criToImportList = value;
                    OnPropertyChanged("CriToImportList");
                }
            }
        }

        #endregion

        #region Public Commands

        /// <summary>
        /// Gets the ok command.
        /// </summary>
        /// <value>The OK command.</value>
        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new OkCmd(this);
                }

                return _okCommand;
            }
        }

        /// <summary>
        /// Gets the find assembly command.
        /// </summary>
        /// <value>The find assembly command.</value>
        public ICommand FindAssemblyCommand
        {
            get
            {
                if (_findAssemblyCommand == null)
                {
                    _findAssemblyCommand = new FindAssemblyCmd(this);
                }

                return _findAssemblyCommand;
            }
        }

        /// <summary>
        /// Gets the move right command.
        /// </summary>
        /// <value>The move right command.</value>
        public ICommand MoveRightCriCommand
        {
            get
            {
                if (_moveRightCriCommand == null)
                {
                    _moveRightCriCommand = new MoveRightCriCmd(this);
                }

                return _moveRightCriCommand;
            }
        }

        /// <summary>
        /// Gets the move left command.
        /// </summary>
        /// <value>The move left command.</value>
        public ICommand MoveLeftCriCommand
        {
            get
            {
                if (_moveLeftCriCommand == null)
                {
                    _moveLeftCriCommand = new MoveLeftCriCmd(this);
                }

                return _moveLeftCriCommand;
            }
        }

        #endregion

        #region Private Methodes
        /// <summary>
        /// Defines the ðŸ«¥.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns>ObservableCollection of CriUiDescriptor</returns>
        private ObservableCollection<CriUiDescriptor> DefineCriAvailable(string assembly)
        {
            ObservableCollection<CriUiDescriptor> criClasses = new ObservableCollection<CriUiDescriptor>();

            try
            {
                // LoadFrom loads the assembly into the designer's process, and it stays loaded for
                // the life of the app domain. GetTypes throws if any type fails to load, and the
                // catch below then shows the error.
                Type[] assemblyTypes = Assembly.LoadFrom(assembly).GetTypes();
                Type typeToRecognize = typeof(ICustomReportItem);
                foreach (Type possibleCriClass in assemblyTypes)
                {
                    // If the registered CRI class was found in the selected assembly and it was not imported before - adds to the available descriptor collection.
                    if (!possibleCriClass.IsAbstract && typeToRecognize.IsAssignableFrom(possibleCriClass) 
                        && !IsCriAlreadyImported(Path.GetFileName(assembly), possibleCriClass.FullName))
                    {
                        CriUiDescriptor criDescriptor = CriUiDescriptor.CreateCriDescriptor(possibleCriClass);
                        criClasses.Add(criDescriptor);
                    }
                }
            }
            catch
            {
                // If error occured during loading the assembly, show the error message.
                System.Windows.MessageBox.Show(
                    ReportingResourceHelper.GetResourceString("MessageBox_UnableToLoadAssembly"),
                    ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Hand);
            }

            return criClasses;
        }
        
        /// <summary>
        /// Determines whether the Cri was already imported.
        /// </summary>
        /// <param name="criAsembly">The cri assembly.</param>
        /// <param name="criClassToCheck">The cri class.</param>
        /// <returns>If the cri class was already imported - true, esle - false.</returns>
        private bool IsCriAlreadyImported(string criAssemblyToCheck, string criClassNameToCheck)
        {
            foreach (CriUiDescriptor currentCriUiDescriptor in _existingCriItemDesctiptors)
            {
                // Both the assembly file name and the class name must match, with case-sensitive
                // ordinal comparison.
                if (currentCriUiDescriptor.CriAssembly == criAssemblyToCheck && currentCriUiDescriptor.CriClass == criClassNameToCheck)
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Checks the Cri already selected.
        /// </summary>
        /// <returns>If the cri was selected true, otherwise false.</returns>
        private bool CheckCriAlredySelected()
        {
            // Only the class name is compared, not the assembly, so a class with the same full
            // name already in the list blocks the move.
            for (int index = 0; index < CriToImportList.Count; index++)
            {
                // Requires SelectedCriClass to be set; the callers check for null first.
                if (SelectedCriClass.CriClass == (CriToImportList[index] as CriUiDescriptor).CriClass)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Updates the assembly cri classes.
        /// </summary>
        /// <param name="criToAdd">The cri to add.</param>
        private void UpdateAssemblyCriClasses(CriUiDescriptor criToAdd)
        {
            // An item goes back to the available list only if it came from the currently loaded
            // assembly. Otherwise the move-left command removes it from the import list and it is
            // dropped.
            if (SelectedAssembly == criToAdd.CriAssembly)
            {
                // criType = fully classname - assembly name
                int lastIndex = criToAdd.CriClass.LastIndexOf(".");
                criToAdd.CriType = criToAdd.CriClass.Substring(lastIndex + 1);
                AssemblyCriClasses.Add(criToAdd);
            }
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public override void Validate()
        {
            Errors.Clear();
            var validationErrors = new List<BrokenRule>();

            // Type names are compared lower-cased against existing items and against entries
            // earlier in the import list. An earlier entry claims the name and later duplicates
            // are flagged.
            var existingTypes = new HashSet<string>();
            foreach (CriUiDescriptor currentCriUiDescriptor in _existingCriItemDesctiptors)
            {
                existingTypes.Add(currentCriUiDescriptor.CriType.ToLowerInvariant());
            }

            DataGridErrorMessageHelper errorMessages = new DataGridErrorMessageHelper();
            for (int index = 0; index < _criToImportList.Count; index++)
            {
                // A blank type name is an error, and the name is not added to the set.
                if (string.IsNullOrEmpty(_criToImportList[index].CriType))
                {
                    errorMessages.Append(ReportingResourceHelper.GetResourceString("ImportCri_NameRequired"));
                }
                else if (existingTypes.Contains(_criToImportList[index].CriType.ToLowerInvariant()))
                {
                    errorMessages.AppendFormat(ReportingResourceHelper.GetResourceString("ImportCri_NameNotUnique"), _criToImportList[index].CriType);
                }
                else
                {
                    existingTypes.Add(_criToImportList[index].CriType.ToLowerInvariant());
                }
            }

            if (errorMessages.GotErrors)
            {
                // All name problems go into one rule with combined text, attached to the settings
                // entity.
                validationErrors.Add(new BrokenRule(this.Entity, "NameErrors", errorMessages.Messages));
            }

            if (validationErrors != null && validationErrors.Count > 0)
            {
                Errors.AddRange(validationErrors.ToArray());
            }
        }

        /// <summary>
        /// Determines whether this instance [can close].
        /// </summary>
        /// <param name="closeResult">if set to <c>true</c> [close result].</param>
        public override bool CanClose(bool closeResult)
        {
            // Closing is never blocked; OK blocks itself by not calling Close while errors remain.
            return true;
        }

        #endregion

        #region Nested Commands

        /// <summary>
        /// Ok command
        /// </summary>
        internal class OkCmd : BaseCommand<ImportCriViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="OkCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public OkCmd(ImportCriViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// When overridden in a derived class, executes the command
            /// </summary>
            /// <param name="parameter">Command Parameter</param>
            public override void Execute(object parameter)
            {
                this.ViewModel.Validate();

                if (!this.ViewModel.HasErrors)
                {
                    this.ViewModel.Close(true);
                }
            }
        }

        /// <summary>
        /// FindAssembly Command
        /// </summary>
        internal class FindAssemblyCmd : BaseCommand<ImportCriViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="FindAssemblyCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public FindAssemblyCmd(ImportCriViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// When overridden in a derived class, esutes the command
            /// </summary>
            /// <param name="parameter">Command Parameter</param>
            public override void Execute(object parameter)
            {
                OpenFileDialog od = new OpenFileDialog();
                od.RestoreDirectory = true;
                od.Filter = ReportingResourceHelper.GetResourceString("Designer_ExecutableCodeFileFilter");
                // Starts in the last folder used, or the program folder when CheckInitialDirectory
                // rejects it.
                od.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousCriImportPath, PathHelper.ProgramFolder);
                
                if (od.ShowDialog() == true)
                {
                    string filePath = od.FileName;

                    // The folder is remembered even when the assembly later fails to load.
                    ReportDesignerSettings.Instance.PreviousCriImportPath = Path.GetDirectoryName(filePath);
                    this.ViewModel.SelectedAssembly = Path.GetFileName(filePath);
                    // Replaces the available list. Items already in the import list from an
                    // earlier assembly stay there.
                    this.ViewModel.AssemblyCriClasses = this.ViewModel.DefineCriAvailable(filePath);
                }
            }
        }

        /// <summary>
        /// MoveRightCri command
        /// </summary>
        internal class MoveRightCriCmd : BaseCommand<ImportCriViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="MoveRightCriCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public MoveRightCriCmd(ImportCriViewModel viewModel)
                : base(viewModel)
            {
            }
            
            /// <summary>
            /// When overridden in a derived class, esutes the command
            /// </summary>
            /// <param name="parameter">Command Parameter</param>
            /// <returns></returns>
            public override bool CanExecute(object parameter)
            {
                // Also blocks the move when a class with the same name is already in the import
                // list.
                if (this.ViewModel.SelectedCriClass != null && !this.ViewModel.CheckCriAlredySelected())
                {
                    return true;
                }

                return false;
            }
            
            /// <summary>
            /// When overridden in a derived class, esutes the command
            /// </summary>
            /// <param name="parameter">Command Parameter</param>
            public override void Execute(object parameter)
            {
                if (this.ViewModel.SelectedCriClass != null && !this.ViewModel.CheckCriAlredySelected())
                {
                    this.ViewModel.CriToImportList.Add(this.ViewModel.SelectedCriClass);
                    // Add happens before Remove and before clearing the selection, because
                    // clearing it first would leave nothing to move.
                    this.ViewModel.AssemblyCriClasses.Remove(this.ViewModel.SelectedCriClass);
                    this.ViewModel.SelectedCriClass = null;
                }
            }
        }

        /// <summary>
        /// MoveLeftCri command
        /// </summary>
        internal class MoveLeftCriCmd : BaseCommand<ImportCriViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="MoveLeftCriCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public MoveLeftCriCmd(ImportCriViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// When overridden in a derived class, esutes the command
            /// </summary>
            /// <param name="parameter">Command Parameter</param>
            /// <returns></returns>
            public override bool CanExecute(object parameter)
            {
                if (this.ViewModel.SelectedCriToImport != null)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// When overridden in a derived class, esutes the command
            /// </summary>
            /// <param name="parameter">Command Parameter</param>
            public override void Execute(object parameter)
            {
                if (this.ViewModel.SelectedCriToImport != null)
                {
                    // UpdateAssemblyCriClasses runs while SelectedCriToImport is still set; the
                    // item is then removed from the import list and the selection cleared.
                    this.ViewModel.UpdateAssemblyCriClasses(this.ViewModel.SelectedCriToImport);
                    this.ViewModel.CriToImportList.Remove(this.ViewModel.SelectedCriToImport);
                    this.ViewModel.SelectedCriToImport = null;
                }
            }
        }

        #endregion
    }
}
