/*
 * Backs a dialog that edits a report's list of code modules and its list of class instances. The
 * constructor copies both lists into observable collections, and the add, delete and browse
 * commands change only those copies and the current selections. The module picker stores each path
 * relative to the executing assembly, and the class picker opens a separate window that lists
 * classes from the current modules. OK runs Validate, which gathers the messages of each grid into
 * a single BrokenRule per grid; only when there are no errors does CommitChanges replace the
 * report's collections with the copies and close the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Commands;
using System.IO;
using System.Reflection;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// This class is the ViewModel for the Modules and Classes editor.
    /// </summary>
    internal class ModulesAndClassesEditorViewModel : BaseViewModel<ReportDefinition>
    {
        /// <summary>
        /// Report whose ModulesClasses are replaced on commit; it also creates the new rows through
        /// CreateDesignCodeModule and CreateDesignReportClass.
        /// </summary>
        private DesignReport _designReport;
        private ObservableCollection<DesignCodeModule> _modules;
        private ObservableCollection<DesignReportClass> _classes;
        /// <summary>
        /// Current grid selections; the delete commands' CanExecute and BrowseForModuleCmd act on
        /// these.
        /// </summary>
        private DesignCodeModule _selectedModule;
        private DesignReportClass _selectedClass;

        /// <summary>
        /// Command backing fields, each created on the first read of its property and then reused
        /// for the life of the view model.
        /// </summary>
        private ICommand _OkCommand;
        private ICommand _AddModuleCommand;
        private ICommand _DeleteModuleCommand;
        private ICommand _BrowseForModuleCommand;
        private ICommand _BrowseForClassCommand;
        private ICommand _AddClassCommand;
        private ICommand _DeleteClassCommand;

        public ModulesAndClassesEditorViewModel(DesignReport designReport)
            : base(designReport.ReportEntity, EditMode.Edit)
        {
            _designReport = designReport;
            // The dialog edits copies of the module and class lists; the report's own collections
            // stay untouched until CommitChanges runs on OK. Rows browsed in place are put back
            // by the caller on cancel.
            _modules = new ObservableCollection<DesignCodeModule>(designReport.ModulesClasses.CodeModules);
            _classes = new ObservableCollection<DesignReportClass>(designReport.ModulesClasses.ReportClasses);
        }

        public DesignReport DesignReport
        {
            get { return _designReport; }
        }

        public ObservableCollection<DesignCodeModule> DesignModules
        {
            get { return _modules; }
        }

        public ObservableCollection<DesignReportClass> DesignClasses
        {
            get { return _classes; }
        }

        public DesignCodeModule SelectedModule
        {
            get
            {
                return _selectedModule;
            }
            set
            {
                // Notifies only when a different reference is assigned, so selecting the same row
                // again raises no change.
                if (_selectedModule != value)
                {
                    _selectedModule = value;
                    OnPropertyChanged("SelectedModule");
                }
            }
        }

        public DesignReportClass SelectedClass
        {
            get
            {
                return _selectedClass;
            }
            set
            {
                if (_selectedClass != value)
                {
                    _selectedClass = value;
                    OnPropertyChanged("SelectedClass");
                }
            }
        }

        public ICommand OkCommand
        {
            get
            {
                if (_OkCommand == null)
                {
                    _OkCommand = new OkCmd(this);
                }
                return _OkCommand;
            }
        }

        public ICommand AddModuleCommand
        {
            get
            {
                if (_AddModuleCommand == null)
                {
                    _AddModuleCommand = new AddModuleCmd(this);
                }
                return _AddModuleCommand;
            }
        }

        public ICommand DeleteModuleCommand
        {
            get
            {
                if (_DeleteModuleCommand == null)
                {
                    _DeleteModuleCommand = new DeleteModuleCmd(this);
                }
                return _DeleteModuleCommand;
            }
        }

        public ICommand BrowseForModuleCommand
        {
            get
            {
                if (_BrowseForModuleCommand == null)
                {
                    _BrowseForModuleCommand = new BrowseForModuleCmd(this);
                }
                return _BrowseForModuleCommand;
            }
        }

        public ICommand AddClassCommand
        {
            get
            {
                if (_AddClassCommand == null)
                {
                    _AddClassCommand = new AddClassCmd(this);
                }
                return _AddClassCommand;
            }
        }

        public ICommand DeleteClassCommand
        {
            get
            {
                if (_DeleteClassCommand == null)
                {
                    _DeleteClassCommand = new DeleteClassCmd(this);
                }
                return _DeleteClassCommand;
            }
        }

        public ICommand BrowseForClassCommand
        {
            get
            {
                if (_BrowseForClassCommand == null)
                {
                    _BrowseForClassCommand = new BrowseForClassCmd(this);
                }
                return _BrowseForClassCommand;
            }
        }

        /// <summary>
        /// Perform validation
        /// </summary>
        public override void Validate()
        {
            //
            //Clear previous collected errors
            //
            Errors.Clear();

            // Each grid's messages end up in one BrokenRule, keyed "ModulesErrors" or
            // "ClassesErrors", rather than one rule per row; two modules with empty paths give one
            // rule whose text holds two lines.
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            //
            //Gather all errors in the module section
            //
            DataGridErrorMessageHelper messageBuilder = new DataGridErrorMessageHelper();

            foreach (DesignCodeModule module in _modules)
            {
                if (String.IsNullOrEmpty(module.CodeModule))
                {
                    messageBuilder.Append(ReportingResourceHelper.GetResourceString("ModulesAndClasses_ModuleRequired"));
                }
            }

            if (messageBuilder.GotErrors)
            {
                brokenRules.Add(new BrokenRule(Entity, "ModulesErrors", messageBuilder.Messages));
            }
            
            //
            //Gather all errors in the class collection section
            //
            HashSet<string> uniqueInstanceNames = new HashSet<string>();
            // A fresh helper keeps the class messages out of the module rule.
            messageBuilder = new DataGridErrorMessageHelper();

            foreach (DesignReportClass classRow in DesignClasses)
            {
                // A single row can add both a class-name and an instance-name message.
                if (String.IsNullOrEmpty(classRow.ClassName))
                {
                    messageBuilder.Append(ReportingResourceHelper.GetResourceString("ModulesAndClasses_ClassNameRequired"));
                }

                if (String.IsNullOrEmpty(classRow.InstanceName))
                {
                    messageBuilder.Append(ReportingResourceHelper.GetResourceString("ModulesAndClasses_InstanceNameRequired"));
                }
                else if (uniqueInstanceNames.Contains(classRow.InstanceName.ToLowerInvariant()))
                {
                    messageBuilder.AppendFormat(ReportingResourceHelper.GetResourceString("ModulesAndClasses_InstanceNameNotUnique"), classRow.InstanceName);
                }
                else
                {
                    uniqueInstanceNames.Add(classRow.InstanceName.ToLowerInvariant());
                }
            }

            if (messageBuilder.GotErrors)
            {
                brokenRules.Add(new BrokenRule(Entity, "ClassesErrors", messageBuilder.Messages));
            }


            if (brokenRules != null && brokenRules.Count > 0)
            {
                Errors.AddRange(brokenRules.ToArray());
            }
        }

        /// <summary>
        /// Checks whether the window can be closed.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            //
            //Nothing to do but close the window.
            //
            return true;
        }

        /// <summary>
        /// Perform the edit operation
        /// </summary>
        private void CommitChanges()
        {
            //
            //Insert the new instances
            //
            DesignReport.ModulesClasses.CodeModules.Clear();

            // The report's list has just been cleared, so rows deleted in the dialog disappear and
            // the order follows the grid. This loop depends on _modules being a separate
            // collection; if it shared the report's list, the Clear would have emptied it first.
            foreach (DesignCodeModule codeModule in _modules)
            {
                DesignReport.ModulesClasses.CodeModules.Add(codeModule);
            }

            // Same replace-all step for the class rows.
            DesignReport.ModulesClasses.ReportClasses.Clear();

            foreach (DesignReportClass classRow in _classes)
            {
                DesignReport.ModulesClasses.ReportClasses.Add(classRow);
            }
        }

        /// <summary>
        /// Returns true only when the user confirms a file; a null module returns false without
        /// showing a dialog. On success the module's CodeModule is overwritten in place.
        /// </summary>
        private bool SelectModulePath(DesignCodeModule module)
        {
            if (module != null)
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.RestoreDirectory = true;
                dialog.CheckFileExists = true;
                dialog.Filter = ReportingResourceHelper.GetResourceString("Designer_ExecutableCodeFileFilter");
                // An existing path opens the dialog at that file, resolved against the program
                // folder; otherwise it opens at the last directory used. In both cases
                // CheckInitialDirectory falls back to the program folder.
                if (!String.IsNullOrWhiteSpace(module.CodeModule))
                {
                    dialog.FileName = Path.GetFileName(module.CodeModule);
                    dialog.InitialDirectory = PathHelper.CheckInitialDirectory(Path.GetDirectoryName(PathHelper.ResolveProgramFolderRelativePath(module.CodeModule)), PathHelper.ProgramFolder);
                }
                else
                {
                    dialog.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousCodeModuleSelectionPath, PathHelper.ProgramFolder);
                }

                if (dialog.ShowDialog(WindowHelper.GetActiveWindow()) == true)
                {
                    string filename = dialog.FileName;

                    //
                    //Save the directory of the picked file.
                    //
                    ReportDesignerSettings.Instance.PreviousCodeModuleSelectionPath = Path.GetDirectoryName(filename);

                    // The path is made relative to the executing assembly file, so it is rooted at
                    // that assembly's folder: with the assembly at C:\App\Designer.exe and the
                    // pick C:\App\Code\Util.dll, the result is "Code/Util.dll".
                    Uri uriFullCodeModule = new Uri(filename);
                    Uri uriReportDesignerLocation = new Uri(Assembly.GetExecutingAssembly().Location);
                    Uri uriCodeModule = uriReportDesignerLocation.MakeRelativeUri(uriFullCodeModule);

                    // Relative URIs use forward slashes and percent-escapes; unescaping turns
                    // "%20" back into a space before the path is stored.
                    module.CodeModule = Uri.UnescapeDataString(uriCodeModule.ToString());

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Allow the user to pick a class from the classes of the code modules.
        /// </summary>
        private bool SelectClassName(DesignReportClass reportClass)
        {
            if (reportClass != null)
            {
                // The wait cursor covers building the class list and the whole modal dialog,
                // because ShowDialog runs inside the using block.
                using (WpfHelper.ApplyTemporaryCursor(WindowHelper.GetActiveWindow(), Cursors.Wait))
                {
                    SelectClassViewModel selectClassViewModel = new SelectClassViewModel(DesignModules, reportClass.ClassName);
                    SelectClassWindow selectClassWindow = new SelectClassWindow();
                    selectClassWindow.DataContext = selectClassViewModel;

                    if (selectClassWindow.ShowDialog() == true)
                    {
                        // Stores the chosen class's full type name, which DeleteModuleCmd later
                        // matches against a module's ExportedTypes.
                        reportClass.ClassName = selectClassViewModel.SelectedClass.FullName;
                        return true;
                    }
                }
            }

            return false;
        }

        #region Command classes for the UI actions

        private class AddModuleCmd : BaseCommand<ModulesAndClassesEditorViewModel>
        {
            public AddModuleCmd(ModulesAndClassesEditorViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // The new module reaches the list only if a file is picked; a cancelled dialog
                // discards it.
                DesignCodeModule module = ViewModel.DesignReport.CreateDesignCodeModule();
                if (ViewModel.SelectModulePath(module))
                {
                    foreach (DesignCodeModule existingModule in ViewModel.DesignModules)
                    {
                        // Only modules whose AssociatedCriCounts is null are checked, using an
                        // exact, case-sensitive comparison of the stored relative paths. On a
                        // match the existing row is selected and the new module is dropped.
                        if (existingModule.AssociatedCriCounts == null && existingModule.CodeModule == module.CodeModule)
                        {
                            MessageBox.Show(ReportingResourceHelper.GetResourceString("MessageBox_Information_AlreadyPresentCodeModule"),
                                ReportingResourceHelper.GetResourceString("MessageBox_Information_AlreadyPresentCodeModuleTitle"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            ViewModel.SelectedModule = existingModule;
                            return;
                        }
                    }
                    ViewModel.DesignModules.Add(module);
                    ViewModel.SelectedModule = module;
                }
            }
        }

        private class DeleteModuleCmd : BaseCommand<ModulesAndClassesEditorViewModel>
        {
            public DeleteModuleCmd(ModulesAndClassesEditorViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                return ViewModel.SelectedModule != null;
            }

            public override void Execute(object parameter)
            {
                // A sorted copy of the exported type names lets BinarySearch test each class name;
                // Sort and BinarySearch both use the default string comparer, so their orderings
                // agree.
                List<string> exportedTypes = new List<string>(ViewModel.SelectedModule.ExportedTypes);
                exportedTypes.Sort();

                bool? deleteClasses = null;

                // The index advances only when a row is kept, because Remove shifts later rows
                // down. For classes [A, B, C] with A and B exported, i stays 0 while A and then B
                // are removed, then moves past C.
                for (int i = 0; i < ViewModel.DesignClasses.Count; )
                {
                    DesignReportClass reportClass = ViewModel.DesignClasses[i];
                    if (exportedTypes.BinarySearch(reportClass.ClassName) > -1)
                    {
                        // Confirmation is asked once, at the first matching class. Declining
                        // cancels the whole delete, including the module, and a module with no
                        // matching classes is removed without a prompt.
                        if (deleteClasses == null)
                        {
                            if (WindowHelper.ShowDeleteConfirmationMessage(String.Format(System.Globalization.CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("Module_DeleteConfirmation"), ViewModel.SelectedModule.CodeModule)))
                            {
                                deleteClasses = true;
                            }
                            else
                            {
                                return;
                            }
                        }
                        ViewModel.DesignClasses.Remove(reportClass);
                    }
                    else
                    {
                        ++i;
                    }
                }

                // Removes the module from the dialog's copy only; the report changes when OK
                // commits.
                ViewModel.DesignModules.Remove(ViewModel.SelectedModule);
            }
        }

        private class BrowseForModuleCmd : BaseCommand<ModulesAndClassesEditorViewModel>
        {
            public BrowseForModuleCmd(ModulesAndClassesEditorViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // Edits the selected module's path in place and ignores the result; with no
                // selection nothing happens.
                ViewModel.SelectModulePath(ViewModel.SelectedModule);
            }
        }

        private class AddClassCmd : BaseCommand<ModulesAndClassesEditorViewModel>
        {
            public AddClassCmd(ModulesAndClassesEditorViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                // Adding a class is enabled only while at least one module has a null
                // AssociatedCriCounts.
                foreach (DesignCodeModule module in ViewModel.DesignModules)
                {
                    if (module.AssociatedCriCounts == null)
                    {
                        return true;
                    }
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                DesignReportClass designClass = ViewModel.DesignReport.CreateDesignReportClass();
                if (ViewModel.SelectClassName(designClass))
                {
                    ViewModel.DesignClasses.Add(designClass);
                    ViewModel.SelectedClass = designClass;
                }
            }
        }

        private class DeleteClassCmd : BaseCommand<ModulesAndClassesEditorViewModel>
        {
            public DeleteClassCmd(ModulesAndClassesEditorViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                return ViewModel.SelectedClass != null;
            }

            public override void Execute(object parameter)
            {
                ViewModel.DesignClasses.Remove(ViewModel.SelectedClass);
            }
        }

        private class BrowseForClassCmd : BaseCommand<ModulesAndClassesEditorViewModel>
        {
            public BrowseForClassCmd(ModulesAndClassesEditorViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // The row comes from the command parameter rather than SelectedClass; any other
                // parameter type becomes null and no dialog is shown.
                ViewModel.SelectClassName(parameter as DesignReportClass);
            }
        }

        /// <summary>
        /// Command for OK button.
        /// </summary>
        private class OkCmd : BaseCommand<ModulesAndClassesEditorViewModel>
        {
            public OkCmd(ModulesAndClassesEditorViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // Validate refills Errors, so HasErrors reflects the current rows before anything
                // is committed.
                ViewModel.Validate();
                if (!ViewModel.HasErrors)
                {
                    ViewModel.CommitChanges();
                    ViewModel.Close(true);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Joins validation messages into one string, one message per line, for display against a data
    /// grid.
    /// </summary>
    internal class DataGridErrorMessageHelper
    {
        private StringBuilder _messageBuilder;

        internal bool GotErrors
        {
            get
            {
                // True as soon as any non-empty text has been appended.
                return _messageBuilder.Length > 0;
            }
        }

        internal string Messages
        {
            get
            {
                return _messageBuilder.ToString();
            }
        }

        internal DataGridErrorMessageHelper()
        {
            _messageBuilder = new StringBuilder();
        }

        internal void Append(string message)
        {
            // The line break goes before every message except the first, so there is no trailing
            // newline: appending "A" and then "B" gives "A", a newline, "B".
            if (_messageBuilder.Length > 0)
            {
                _messageBuilder.AppendLine();
            }

            _messageBuilder.Append(message);
        }

        internal void AppendFormat(string format, params object[] data)
        {
            // Formats with the current culture, then reuses Append's separator rule.
            string message = String.Format(format, data);

            Append(message);
        }
    }
}
