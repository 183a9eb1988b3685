/*
 * Holds the commands nested in the designer's main view model, each driving one menu or
 * property-grid action against the outer view model's DesignReport, SelectionManager and summary
 * tree. Most commands open a modal window, hand it a freshly built view model and act on the
 * result only when the window returns true. Those derived from UndoableMainViewModelCommand call
 * RecordChanges first and register the objects the window may edit as change or memento sources,
 * so the edit becomes one undo step. Commands that change the layout usually start by turning off
 * the selection manager's insert mode and finish by setting DesignReport.IsModified.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Common;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Viewer;
using ActiproSoftware.Windows.DocumentManagement;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using Microsoft.Win32;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public partial class DesignerMainViewModel : BaseReportMainViewModel, IDisposable

    {
        #region Inner + Nested Type(s)

        #region Executable Command(s)

        #region Common

        //
        // ImportTranslationCmd
        //
        internal partial class ImportTranslationCmd : BaseCommand<DesignerMainViewModel>
        {
            /// <summary>
            /// Asks for a translation package file, remembers its folder and reads the file into an
            /// ArchiveContext. If that context is populated, its details are shown in a
            /// confirmation window. Only when that window also returns true does the import run,
            /// and any broken rules are shown afterwards.
            /// </summary>
            public override void Execute(object parameter)
            {
                var openFileDialog = new OpenFileDialog();
              
                openFileDialog.RestoreDirectory = true;
                // The helper is given the last import folder and the Documents folder, and it
                // decides which one the dialog opens in.
                openFileDialog.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousImportPath, PathHelper.DocumentsFolder);
                
                openFileDialog.Filter = ReportingResourceHelper.GetResourceString("LormeNix_TranslationPackageFile_Filter");
                // With both checks on, the dialog will not close with a name that does not exist,
                // so FileName names an existing file whenever the result is true.
                openFileDialog.CheckPathExists = true;
                openFileDialog.CheckFileExists = true;

                // ShowDialog returns a nullable bool, and only true counts as a choice. False or
                // null ends the command with nothing imported.
                bool? dialogResult = openFileDialog.ShowDialog(Application.Current.MainWindow);
                if (dialogResult == true)
                {
                    ReportTranslationManagerBC reportTranslationManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, BusinessEntities.ReportDefinitions.ReportTranslation>();

                    string fileName = openFileDialog.FileName;
                    // The folder is saved before the import starts, so the next dialog opens here
                    // even if reading the file fails.
                    ReportDesignerSettings.Instance.PreviousImportPath = Path.GetDirectoryName(fileName);

                    ArchiveContext archiveContext = reportTranslationManagerBC.ImportTranslationsFromFile(fileName);
                    // If nothing was read from the package, the command simply ends, and this code
                    // shows no message.
                    if (archiveContext.IsPopulated())
                    {
                        var detailsEvidenceWindow = new ImportPackageDetailsWindow();
                        detailsEvidenceWindow.DataContext = new ImportPackageDetailsViewModel(ImportContext.ReportTranslations, null, archiveContext);
                        dialogResult = detailsEvidenceWindow.ShowDialog();
                        if (dialogResult.GetValueOrDefault(false))
                        {
                            // The second import works on the archive context that was already
                            // read, so the file is not opened again. Its result goes to the
                            // broken-rules dialog under the given heading resource key.
                            BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(reportTranslationManagerBC.ImportTranslationsFromPackage(archiveContext, true), "PackageImport_BrokenRuleHeading");
                        }
                    }
                }
            }
        }

        //
        // ExportTranslationCmd
        //
        internal class ExportTranslationCmd : BaseCommand<DesignerMainViewModel>
        {
            #region Constructor(s)

            public ExportTranslationCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            #endregion

            /// <summary>
            /// Only opens the export window. Nothing is done with its result here, so any export
            /// work belongs to ExportTranslationsViewModel.
            /// </summary>
            public override void Execute(object parameter)
            {
                var viewModel = new ExportTranslationsViewModel();
                var window = new ExportTranslationsWindow();
                window.DataContext = viewModel;
                window.ShowDialog();
            }

        }

        //
        // ImportReportCmd
        //
        internal class ImportReportCmd : BaseCommand<DesignerMainViewModel>
        {
            #region Constructor(s)

            public ImportReportCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            #endregion

            /// <summary>
            /// The whole import runs inside ImportHelper with a null first argument. The category
            /// and definition ids it returns through the out parameters are discarded.
            /// </summary>
            public override void Execute(object parameter)
            {
                ReportDefinitionCategory categoryToSelect;
                IList<Guid> reportDefinitionIds;
                ImportHelper.InteractiveReportDefinitionImport(null, out categoryToSelect, out reportDefinitionIds);
            }
        }

        //
        // ExportReportCmd
        //
        internal class ExportReportCmd : BaseCommand<DesignerMainViewModel>
        {
            #region Constructor(s)

            public ExportReportCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            #endregion

            public override void Execute(object parameter)
            {
                // The window and its view model both receive PersistFor.ExportReport, so they are
                // set up for the same purpose; the dialog result is not used.
                var window = new OpenDesignReportingItemWindow(PersistFor.ExportReport);
                var viewModel = new OpenDesignReportingItemViewModel(true, PersistFor.ExportReport);

                window.DataContext = viewModel;
                window.ShowDialog();
            }
        }

        //
        // OpenRecentDocumentCmd
        //
        internal class OpenRecentDocumentCmd : BaseCommand<DesignerMainViewModel>
        {
            #region Constructor(s)

            public OpenRecentDocumentCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            #endregion


            /// <summary>
            /// Always enabled, so an entry in the recent list is never greyed out. Whether the item
            /// still exists is only checked when it is executed.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                return true;
            }


            #region Command Execution

            /// <summary>
            /// Expects a DocumentReference whose Tag is a ReportingRecentDocument, and dispatches
            /// on the exact item type name. "ReportDefinition" and "ReportBlock" are handled, and
            /// any other name does nothing. When the stored id no longer loads, the entry is
            /// removed from the matching recent list, so stale entries drop out the first time they
            /// are clicked.
            /// </summary>
            public override void Execute(object parameter)
            {
                var documentRef = parameter as DocumentReference;
                if (documentRef != null)
                {
                    var reportingDocument = documentRef.Tag as ReportingRecentDocument;
                    if (reportingDocument != null)
                    {
                        // The comparison is an ordinal match on the type's short name, so renaming
                        // either entity type would make its recent entries do nothing.
                        if (reportingDocument.ItemType.Name == "ReportDefinition")
                        {
                            ReportDefinitionManagerBC reportDefMgrBC = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, BusinessEntities.ReportDefinitions.ReportDefinition>();

                            var reportDefinition = reportDefMgrBC.Get(reportingDocument.OpenedItemId);

                            if (reportDefinition != null)
                            {
                                // Templates are realised on the loaded definition before
                                // OpenReportWindow receives it.
                                ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, reportDefinition);

                                ViewModel.OpenReportWindow(reportDefinition);
                            }
                            else
                            {
                                // Only the reports list is pruned here, because a definition never
                                // goes into the blocks list.
                                ReportingRecentDocumentManager.DesignerReportsInstance.RemoveDocument(reportingDocument);
                            }
                        }
                        else if (reportingDocument.ItemType.Name == "ReportBlock")
                        {
                            ReportBlockManagerBC reportBlockMgrBC = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, BusinessEntities.ReportDefinitions.ReportBlock>();
                            var reportBlock = reportBlockMgrBC.Get(reportingDocument.OpenedItemId);

                            if (reportBlock == null)
                            {
                                ReportingRecentDocumentManager.DesignerBlocksInstance.RemoveDocument(reportingDocument);
                            }
                            else
                            {
                                // This follows the same order as for definitions: realise
                                // templates, then open the block window.
                                ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, reportBlock);

                                ViewModel.OpenReportBlockWindow(reportBlock);
                            }
                        }
                    }
                    else
                    {
                        ReportingRecentDocumentManager.DesignerBlocksInstance.RemoveDocument(reportingDocument);
                        ReportingRecentDocumentManager.DesignerReportsInstance.RemoveDocument(reportingDocument);
                    }
                }
            }
            #endregion
        }

        //
        // HelpCmd
        //
        internal class HelpCmd : BaseCommand<DesignerMainViewModel>
        {
            #region Constructor(s)

            public HelpCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            #endregion

            public override void Execute(object parameter)
            {
                // Opens the designer's initial help topic, whatever the parameter is.
                HelpProvider.ShowTopic(ReportingResourceHelper.DesignerInitialHelpTopic);
            }
        }

        //
        // SelectionChangedCmd
        //
        internal class SelectionChangedCmd : BaseCommand<DesignerMainViewModel>
        {
            #region Constructor(s)

            public SelectionChangedCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            #endregion

            /// <summary>
            /// Any non-null parameter ends insert mode, even one that turns out not to be a design
            /// item. A null parameter changes nothing at all.
            /// </summary>
            public override void Execute(object parameter)
            {
                if (parameter != null)
                {
                    ViewModel.SelectionManager.IsInInsertMode = false;
                }

                VisualDesignItem selectedItem = parameter as VisualDesignItem;
                // VisualDesignItem is tested first. A parameter of that type goes through
                // SelectionManager.SelectItem and never reaches the BaseDesignItem branch below.
                if (selectedItem != null)
                {
                    ViewModel.SelectionManager.SelectItem(selectedItem);
                    ViewModel.BringSelectionIntoView();
                }
                else
                {
                    var designItem = parameter as BaseDesignItem;
                    if (designItem != null)
                    {
                        // For a non-visual design item, the canvas selection is cleared and
                        // SelectedDesignItem is set directly instead of going through the
                        // selection manager.
                        ViewModel.SelectionManager.ClearSelection();
                        ViewModel.SelectedDesignItem = designItem;
                        ViewModel.BringSelectionIntoView();
                    }
                }
            }
        }

        //
        // NewReportPageCmd
        //
        internal class NewReportPageCmd : BaseCommand<DesignerMainViewModel>
        {
            #region Constructor(s)

            public NewReportPageCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            #endregion


            public override void Execute(object parameter)
            {
                // This command is not undoable. The page is added and the report is flagged as
                // modified with no change context recorded.
                ViewModel.SelectionManager.IsInInsertMode = false;
                ViewModel.NewReportPage();
                ViewModel.DesignReport.IsModified = true;
            }
        }

        //
        // ArrangeReportPagesCmd
        //
        internal class ArrangeReportPagesCmd : UndoableMainViewModelCommand
        {
            #region Constructor(s)

            /// <summary>
            /// The resource key becomes the undo description for every change context this command
            /// records.
            /// </summary>
            public ArrangeReportPagesCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_ArrangePages")
            { }

            #endregion


            public override bool CanExecute(object parameter)
            {
                var viewModel = ViewModel;
                // Enabled only while a report is open and has at least two pages; with a single
                // page there is no order to change.
                if (viewModel.ReportOpen && viewModel.DesignReport != null && viewModel.DesignReport.DesignReportPages.Count > 1)
                {
                    return true;
                }

                return false;
            }


            public override void Execute(object parameter)
            {
                ViewModel.SelectionManager.IsInInsertMode = false;

                // The page collection is registered as a memento source before the window is
                // shown, so whatever the window does to the page order falls inside this recorded
                // change.
                using (IDocumentChangeContext changeContext = RecordChanges())
                {
                    DesignReport designReport = ViewModel.DesignReport;
                    changeContext.AddMementoChangeSource(designReport, designReport.DesignReportPages);

                    var pageArrangementWindow = new ArrangeDesignReportPagesWindow();
                    var viewModel = new ArrangeDesignReportPagesViewModel(ViewModel.DesignReport);
                    pageArrangementWindow.DataContext = viewModel;

                    // A cancelled window skips the summary refresh and the modified flag, but the
                    // change context is still disposed when the using block ends.
                    if (pageArrangementWindow.ShowDialog().GetValueOrDefault(false))
                    {
                        // The document summary's root items are rebuilt so the tree shows the new
                        // page order.
                        ViewModel.DocumentSummaryUCViewModel.UpdateRootItems();

                        ViewModel.DesignReport.IsModified = true;
                    }
                }
            }
        }

        //
        // DeleteReportPageCmd
        //
        internal class DeleteReportPageCmd : UndoableMainViewModelCommand
        {
            #region Constructor(s)

            public DeleteReportPageCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_DeleteReportPage")
            { }

            #endregion


            public override bool CanExecute(object parameter)
            {
                var viewModel = ViewModel;
                // Requiring more than one page means a deletion always leaves at least one page
                // behind. Execute relies on this for DesignReportPages[0].
                if (viewModel.SelectedDesignItem != null && viewModel.SelectedDesignItem is DesignReportPage && viewModel.DesignReport != null && viewModel.DesignReport.DesignReportPages.Count > 1)
                {
                    return true;
                }

                return false;
            }


            #region Command Execution

            public override void Execute(object parameter)
            {
                ViewModel.SelectionManager.IsInInsertMode = false;

                if (ViewModel.SelectedDesignItem != null)
                {
                    var designReportPage = ViewModel.SelectedDesignItem as DesignReportPage;
                    if (designReportPage != null)
                    {
                        using (IDocumentChangeContext changeContext = RecordChanges())
                        {
                            DesignReport designReport = ViewModel.DesignReport;
                            DesignReportPages designReportPages = designReport.DesignReportPages;
                            // The delete memento is created from the page name while the page is
                            // still in the collection, so it must come before Remove.
                            changeContext.AddMementoChangeSource(designReport, designReportPages, designReportPages.CreateMementoDeletePageContext(designReportPage.Name));

                            designReportPages.Remove(designReportPage);

                            ViewModel.DocumentSummaryUCViewModel.UpdateRootItems();
                            designReport.IsModified = true;

                            // Selection moves to whichever page is now first. For example,
                            // deleting the first of three pages selects the page that used to be
                            // second.
                            ViewModel.SelectedDesignItem = ViewModel.DesignReport.DesignReportPages[0];
                            ViewModel.SelectionManager.SelectItem(ViewModel.DesignReport.DesignReportPages[0]);
                        }
                    }
                }
            }
            #endregion
        }

        //
        // DesignStylesEditorCmd
        //
        internal class DesignStylesEditorCmd : UndoableMainViewModelCommand
        {
            #region Constructor(s)

            public DesignStylesEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditLocalStyles")
            { }

            #endregion


            public override bool CanExecute(object parameter)
            {
                // The parameter is read as a bool flag. "True" with no report open disables the
                // command, while "False", null or any unparsable value means global styles and is
                // always allowed.
                return !IsEditingLocalStyles(parameter) || ViewModel.ReportOpen;   // Local styles require an open report
            }


            #region Command Execution

            /// <summary>
            /// A null parameter does nothing. Local styles are edited inside a recorded change
            /// context, but global styles are edited and applied with no undo record.
            /// </summary>
            public override void Execute(object parameter)
            {
                bool dialogResult = false;
                if (parameter != null)
                {
                    DesignStyles designStyles = null;
                    if (IsEditingLocalStyles(parameter)) // Edit Local styles
                    {
                        if (ViewModel.ReportOpen)
                        {
                            DesignReport designReport = ViewModel.DesignReport;
                            designStyles = ViewModel.DesignReport.LocalStyles;
                            // The local style collection is registered before the window opens, so
                            // accepted local edits can be undone as one step.
                            using (IDocumentChangeContext changeContext = RecordChanges())
                            {
                                changeContext.AddMementoChangeSource(designReport, designStyles);
                                dialogResult = EditStyles(ref designStyles, true);
                                if (dialogResult)
                                {
                                    // The styles used here are the ones EditStyles put back
                                    // through its ref parameter, not the LocalStyles object read
                                    // above.
                                    ViewModel.UpdateLocalStyles(designStyles);
                                }
                            }
                        }
                    }
                    else // Edit Global styles
                    {
                        designStyles = ViewModel.DesignStyleManager.GlobalStyles;
                        dialogResult = EditStyles(ref designStyles, false);
                        if (dialogResult)
                        {
                            ViewModel.UpdateSharedStyles(designStyles);
                        }
                    }
                }
            }

            /// <summary>
            /// bool.TryParse ignores case and surrounding whitespace and leaves the result false
            /// when parsing fails. So "true" and " TRUE " select local styles, while "1" or "yes"
            /// select global ones.
            /// </summary>
            private static bool IsEditingLocalStyles(object parameter)
            {
                bool areLocal = false;
                if (parameter != null)
                {
                    bool.TryParse(parameter.ToString(), out areLocal);
                }
                return areLocal;
            }

            /// <summary>
            /// Returns false without showing a window when there are no styles to edit. When the
            /// window returns true, the caller's reference is replaced by the view model's
            /// OriginalStyles, so callers must use the ref value afterwards.
            /// </summary>
            private bool EditStyles(ref DesignStyles styles, bool areLocal)
            {
                if (styles == null)
                {
                    return false;
                }

                LocalStylesWindow window = new LocalStylesWindow();
                LocalStylesViewModel viewModel = new LocalStylesViewModel(ViewModel, styles, areLocal);
                window.DataContext = viewModel;
                bool? dialogResult = window.ShowDialog();

                // make sure to use a "copy" of the styles (i.e. LocalStyles, GlobalStyles) that is apart of the viewmodel
                // because not all of the properties are bound/edited the associated tabitems when the styles can be
                // either local or global based on the check/unchecked settings in the ui.
                // Because the styles properties are bound by the tab items on a per property bases (there are a total of 26 properties)
                // it was near impossible to do a 2 way binding on the global AND local styles for the same PROPERTY
                // example: TextStyle.ColorValue is bought on on the LocalStyles AND the GlobalStyles
                if (dialogResult == true)
                {
                    styles = viewModel.OriginalStyles;
                    return true;
                }

                return false;
            }
            #endregion
        }

        //
        // DesignExpressionEditorCmd
        //
        internal class DesignExpressionEditorCmd : UndoableMainViewModelCommand
        {
            #region Constructor(s)

            /// <summary>
            /// No fixed undo description is given; Execute passes its own description to
            /// RecordChanges when it records a change.
            /// </summary>
            public DesignExpressionEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, null)
            { }

            #endregion


            #region Command Execution

            /// <summary>
            /// Accepts either a property-grid model holding at least one value or a
            /// DesignExpression. A change context is opened only for an expression that has a
            /// LayoutDesignItem ancestor, and its description is formatted with that item's name.
            /// Because the context is conditional, it is released in finally rather than in a using
            /// block, and a null context is simply passed through.
            /// </summary>
            public override void Execute(object parameter)
            {
                IDocumentChangeContext changeContext = null;
                ExpressionEditorViewModel viewModel = null;

                try
                {
                    var propertyModel = parameter as IPropertyModel;
                    if (propertyModel != null)
                    {
                        // A property model with no values leaves viewModel null, so no window is
                        // shown.
                        if (propertyModel.Values != null && propertyModel.Values.Count > 0)
                        {                            
                            viewModel = new ExpressionEditorViewModel(ViewModel, propertyModel); 
                        }
                    }
                    else
                    {
                        var designExpression = parameter as DesignExpression;
                        if (designExpression != null)
                        {
                            // Expressions with no layout ancestor still open the editor, but their
                            // edits are not recorded as an undo step.
                            if (designExpression.TryFindAncestor(out LayoutDesignItem layoutItemWithExpression))
                            {
                                string undoRecordDescription = string.Format(ReportingResourceHelper.GetResourceString("UndoRedo_EditText"), layoutItemWithExpression.Name);
                                changeContext = RecordChanges(undoRecordDescription);
                                changeContext.AddChangeSource(designExpression);
                            }
                            
                            viewModel = new ExpressionEditorViewModel(designExpression);
                        }
                    }
                    
                    if (viewModel != null)
                    {
                        var window = new ExpressionEditorWindow();
                        // The window is owned by the currently active window, so it stays above
                        // whichever designer window launched it.
                        window.Owner = WindowHelper.GetActiveWindow();
                        window.DataContext = viewModel;
                        window.ShowDialog();                        
                    }
                }
                finally
                {
                    BaseDisposable.Release(ref changeContext);
                }
            }
            #endregion
        }

        //
        // DesignCodeEditorCmd
        //
        internal class DesignCodeEditorCmd : UndoableMainViewModelCommand
        {
            #region Constructor(s)

            public DesignCodeEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditCode")
            { }

            #endregion


            /// <summary>
            /// Unlike the other property-grid commands, this one reads propertyModel.Value rather
            /// than Values[0]. If that value is not a DesignCode, nothing happens.
            /// </summary>
            public override void Execute(object parameter)
            {
                var propertyModel = parameter as IPropertyModel;
                if (propertyModel != null && !CollectionHelper.IsNullOrEmpty(propertyModel.Values))
                {
                    var designCode = propertyModel.Value as DesignCode;
                    if (designCode != null)
                    {
                        using (IDocumentChangeContext changeContext = RecordChanges())
                        {
                            // The code object is registered before the editor opens, so edits made
                            // in it are captured in the recorded change.
                            changeContext.AddChangeSource(designCode);

                            DesignModulesClasses designModulesClasses = ViewModel.DesignReport.ModulesClasses;
                            var designCodeController = new CodeEditorViewModel(designCode, designModulesClasses.CodeModules, designModulesClasses.ReportClasses);

                            var window = new CodeEditorWindow();
                            window.DataContext = designCodeController;
                            if (window.ShowDialog() == true)
                            {
                                // The report raises the "DesignCode" change notification only when
                                // the editor returns true.
                                ViewModel.DesignReport.NotifyPropertyChanged("DesignCode");
                            }
                        }
                    }
                }
            }
        }

        //
        // DesignModulesClassesEditorCmd
        //
        internal class DesignModulesClassesEditorCmd : UndoableMainViewModelCommand
        {
            #region Constructor(s)

            public DesignModulesClassesEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_ModulesAndClasses")
            { }

            #endregion



            /// <summary>
            /// Both collections are registered as memento sources, owned by ModulesClasses, before
            /// the window opens. The path of each existing module and the name of each existing
            /// class are also copied into dictionaries keyed by the row object. A cancel then
            /// writes those values back, because browsing in the window changes rows in place.
            /// </summary>
            public override void Execute(object parameter)
            {
                using (IDocumentChangeContext changeContext = RecordChanges())
                {
                    DesignReport designReport = ViewModel.DesignReport;
                    changeContext.AddMementoChangeSource(designReport.ModulesClasses, designReport.ModulesClasses.CodeModules as IDocumentMemento);
                    changeContext.AddMementoChangeSource(designReport.ModulesClasses, designReport.ModulesClasses.ReportClasses as IDocumentMemento);

                    var window = new ModulesAndClassesEditorWindow();
                    var viewModel = new ModulesAndClassesEditorViewModel(designReport);
                    window.DataContext = viewModel;
                    var modulePaths = new Dictionary<DesignCodeModule, string>();
                    foreach (DesignCodeModule module in designReport.ModulesClasses.CodeModules)
                        modulePaths[module] = module.CodeModule;
                    var classNames = new Dictionary<DesignReportClass, string>();
                    foreach (DesignReportClass reportClass in designReport.ModulesClasses.ReportClasses)
                        classNames[reportClass] = reportClass.ClassName;

                    // After the window returns true, the report raises a "ModulesClasses" change
                    // notification.
                    if (window.ShowDialog() == true)
                    {
                        designReport.NotifyPropertyChanged("ModulesClasses");
                    }
                    else
                    {
                        // Browsing edits an existing row in place, so a cancel puts back its path or class.
                        foreach (var pair in modulePaths)
                            pair.Key.CodeModule = pair.Value;
                        // These loops only put back CodeModule and ClassName on rows that existed
                        // before the window opened; any other change made in the window is left as
                        // it is.
                        foreach (var pair in classNames)
                            pair.Key.ClassName = pair.Value;
                    }
                }
            }
        }

        //
        // DesignReportParametersEditorCmd
        //
        internal class DesignReportParametersEditorCmd : UndoableMainViewModelCommand
        {
            #region Constructor(s)

            public DesignReportParametersEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditReportParameters")
            { }

            #endregion


            /// <summary>
            /// The first property value must be DesignReportParameters, and it is registered as a
            /// change source. Extended mode opens ReportParametersWindow, and every other mode
            /// opens ReportParametersExWindow. Both notifications are raised only when the chosen
            /// window returns true.
            /// </summary>
            public override void Execute(object parameter)
            {
                var propertyModel = parameter as IPropertyModel;
                if (propertyModel != null && !CollectionHelper.IsNullOrEmpty(propertyModel.Values))
                {
                    var designReportParameters = propertyModel.Values[0] as DesignReportParameters;
                    if (designReportParameters != null)
                    {
                        using (IDocumentChangeContext changeContext = RecordChanges())
                        {
                            changeContext.AddChangeSource(designReportParameters);

                            bool dialogResult;
                            if (ViewModel.DesignReport.SettingAndParameterMode == SettingAndParameterMode.Extended)
                            {
                                var viewModel = new ReportParametersViewModel(designReportParameters);
                                var window = new ReportParametersWindow();
                                window.DataContext = viewModel;
                                dialogResult = window.ShowDialog().GetValueOrDefault(false);
                            }
                            else
                            {
                                var viewModel = new ReportParametersExViewModel(designReportParameters);
                                var window = new ReportParametersExWindow();
                                window.DataContext = viewModel;
                                dialogResult = window.ShowDialog().GetValueOrDefault(false);
                            }

                            if (dialogResult)
                            {
                                ViewModel.DesignReport.NotifyPropertyChanged("DesignReportParameters");
                                ViewModel.NotifyReportSettingsDefinitionsChanged();
                            }
                        }
                    }
                }
            }
        }



        //
        // DesignReportSettingDefinitionsEditorCmd
        //
        internal class DesignReportSettingDefinitionsEditorCmd : UndoableMainViewModelCommand
        {
            #region Constructor(s)

            public DesignReportSettingDefinitionsEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditReportSettingDefinitions")
            { }

            #endregion


            /// <summary>
            /// SettingsDataModified is set and ProcessAnySettingsChanges is called before the
            /// change context is opened, so those two steps are not part of the recorded change.
            /// Extended mode opens ReportSettingsWindow, and any other mode opens
            /// ReportSettingsExWindow.
            /// </summary>
            public override void Execute(object parameter)
            {
                var propertyModel = parameter as IPropertyModel;
                if (propertyModel != null && !CollectionHelper.IsNullOrEmpty(propertyModel.Values))
                {
                    var designReportSettingDefinitions = propertyModel.Values[0] as DesignReportSettingDefinitions;
                    if (designReportSettingDefinitions != null)
                    {
                        DesignReport designReport = ViewModel.DesignReport;
                        designReport.SettingsDataModified = true;  // brute force the setting controls to be rebuilt on dialog return
                        designReport.ProcessAnySettingsChanges();

                        using (IDocumentChangeContext changeContext = RecordChanges())
                        {
                            bool dialogResult;
                            // The flag is cached after the change context opens but before the
                            // window can touch the report. For example, if it is false, the window
                            // sets it to true and the user cancels, it goes back to false.
                            bool isModified = ViewModel.DesignReport.IsModified; // Cache this.

                            // The definitions are registered with their DesignParent as owner,
                            // before either settings window can change them.
                            changeContext.AddMementoChangeSource(designReportSettingDefinitions.DesignParent, designReportSettingDefinitions);
                            if (ViewModel.DesignReport.SettingAndParameterMode == SettingAndParameterMode.Extended)
                            {
                                var viewModel = new ReportSettingsViewModel(ViewModel.DesignReport, designReportSettingDefinitions);
                                var window = new ReportSettingsWindow();
                                window.DataContext = viewModel;
                                dialogResult = window.ShowDialog().GetValueOrDefault(false);
                            }
                            else
                            {
                                var viewModel = new ReportSettingsExViewModel(ViewModel.DesignReport, designReportSettingDefinitions);
                                var window = new ReportSettingsExWindow();
                                window.DataContext = viewModel;
                                dialogResult = window.ShowDialog().GetValueOrDefault(false);
                            }

                            if (dialogResult)
                            {
                                ViewModel.NotifyReportSettingsDefinitionsChanged();
                            }
                            else
                            {
                                ViewModel.DesignReport.IsModified = isModified; // restore as we may not have changed the DR, just peeked.
                            }
                        }
                    }
                }
            }
        }

        //
        // ConfigurePrerequisiteCommandCmd
        //
        internal class ConfigurePrerequisiteCommandCmd : UndoableMainViewModelCommand
        {
            #region Constructor(s)

            public ConfigurePrerequisiteCommandCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditPrerequisiteCommand")
            { }

            #endregion


            /// <summary>
            /// Always enabled; Execute itself checks that the parameter carries a
            /// DesignPrerequisiteCommand.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                return true;
            }


            /// <summary>
            /// The first property value must be a DesignPrerequisiteCommand, and it is registered
            /// as a memento source under its DesignParent before the window opens.
            /// GetValueOrDefault() with no argument treats a null result as false, so the two
            /// notifications are raised only when the window returns true.
            /// </summary>
            public override void Execute(object parameter)
            {
                var propertyModel = parameter as IPropertyModel;
                if (propertyModel != null && !CollectionHelper.IsNullOrEmpty(propertyModel.Values))
                {
                    var designPreRequisteCommand = propertyModel.Values[0] as DesignPrerequisiteCommand;
                    if (designPreRequisteCommand != null)
                    {
                        using (IDocumentChangeContext changeContext = RecordChanges())
                        {
                            changeContext.AddMementoChangeSource(designPreRequisteCommand.DesignParent, designPreRequisteCommand);
                            var viewModel = new ConfigurePrerequisiteCommandViewModel(ViewModel, ViewModel.DesignReport.PrerequisiteCommand);
                            var window = new ConfigurePrerequisiteCommandWindow();
                            window.DataContext = viewModel;
                            if (window.ShowDialog().GetValueOrDefault())
                            {
                                ViewModel.DesignReport.NotifyPropertyChanged("PrerequisiteCommand");
                                ViewModel.NotifyReportSettingsDefinitionsChanged();
                            }
                        }
                    }
                }
            }
        }

        //
        // EditChartDataCmd
        //
        internal class EditChartDataCmd : UndoableMainViewModelCommand
        {
            #region Constructor(s)

            public EditChartDataCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditChartData")
            { }

            #endregion


            /// <summary>
            /// Always enabled; a parameter that yields no chart makes Execute do nothing.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                return true;
            }


            /// <summary>
            /// Finds the chart in one of two ways: the first property value is a DesignTitle whose
            /// parent is a DesignChart, or the parameter is itself a DesignChart. The category
            /// groupings, series groupings and chart data are registered before the window opens.
            /// The window's result is ignored, so the change context is disposed the same way
            /// whether the user confirms or cancels.
            /// </summary>
            public override void Execute(object parameter)
            {
                DesignChart designChart = null;

                var propertyModel = parameter as IPropertyModel;
                if (propertyModel != null && !CollectionHelper.IsNullOrEmpty(propertyModel.Values))
                {
                    DesignTitle designTitle = propertyModel.Values[0] as DesignTitle;
                    if (designTitle != null && designTitle.DesignParent is DesignChart)
                    {
                        designChart = designTitle.DesignParent as DesignChart;
                    }
                }

                if (designChart == null)
                {
                    // This fallback runs when the property-model path found no chart, including
                    // when the parameter is not a property model at all.
                    designChart = parameter as DesignChart;
                }

                if (designChart != null)
                {
                    using (IDocumentChangeContext changeContext = RecordChanges())
                    {
                        changeContext.AddMementoChangeSource(designChart, designChart.CategoryGroupings as IDocumentMemento);
                        changeContext.AddMementoChangeSource(designChart, designChart.SeriesGroupings as IDocumentMemento);
                        changeContext.AddMementoChangeSource(designChart, designChart.ChartData as IDocumentMemento);

                        var window = new EditChartDataWindow();
                        var viewModel = new EditChartDataViewModel(designChart);
                        window.DataContext = viewModel;
                        window.ShowDialog();
                    }
                }
            }
        }

        //
        // SharedImageEditorCmd
        //
        internal partial class SharedImageEditorCmd : BaseCommand<DesignerMainViewModel>
        {
            #region Constructor(s)

            public SharedImageEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            #endregion
        }
        #endregion
        #endregion
        #endregion

    }
}
