using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Themes;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Collections;
using LormeNix.Reporting.DesignerModel.Bess;
using LormeNix.Reporting.DesignerModel.BuildingData;
using LormeNix.Reporting.DesignerModel.Catalogs;
using LormeNix.Reporting.DesignerModel.Collections;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Database;
using LormeNix.Reporting.DesignerModel.Database.RawDataAccess;
using LormeNix.Reporting.DesignerModel.DesignElements;
using LormeNix.Reporting.DesignerModel.DesignElements.Charts;
using LormeNix.Reporting.DesignerModel.DesignElements.RdlcElements;
using LormeNix.Reporting.DesignerModel.DesignElements.GraphSupport;
using LormeNix.Reporting.DesignerModel.DesignElements.Maps;
using LormeNix.Reporting.DesignerModel.FactorySystem;
using LormeNix.Reporting.DesignerModel.Facade.ActiveWindowDocument;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.HorusAccess;
using LormeNix.Reporting.DesignerModel.Labels;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.PlugIns;
using LormeNix.Reporting.DesignerModel.PropertyModel.PropertyValues;
using LormeNix.Reporting.Helper.Enumerations;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Resources.Enumerations;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.CommandBar;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Designer.DesignElements.Charts;
using LormeNix.Reporting.View.Designer.DesignElements.RdlcElements;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.View.Viewer.Dialogs;
using LormeNix.Reporting.ViewModel.CommandBar.Ribbons;
using LormeNix.Reporting.ViewModel.CommandBar.Toolbars;
using LormeNix.Reporting.ViewModel.Designer.CommandBar;
using LormeNix.Reporting.ViewModel.Designer.DesignElements.RdlcElements;
using LormeNix.Reporting.ViewModel.Designer.DesignSupport;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Reporting.ViewModel.Viewer.Dialogs;
using LormeNix.Reporting.ViewModel.Viewer.Loading;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Core;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent.DataManagers;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.Resources;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Windows;
using LormeNix.Reporting.DesignerModel.ViewModel;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.BusinessEntities.BuildingData;
using DesignList = LormeNix.Reporting.DesignerModel.Layout.DesignList;
using LormeNix.Reporting.DesignerModel.ReportDefinitionBuiltIn;
using LormeNix.Reporting.Services.Wpf.ReportEngine.Client;
using LormeNix.Reporting.Services.Wpf.DeliveryService.Client;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.Helper.FileFormats;
using PersistFor = LormeNix.Reporting.View.Enumerations.PersistFor;
using BaseDesignItem = LormeNix.Reporting.DesignerModel.BaseDesignItem;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// This is the main view model class for the report designers.  It provides the view model behaviors that are common
    /// to all of the designers including the Label designer, the Standard Report designer, and the Point of Sale Report
    /// designer.
    /// </summary>
    public partial class DesignerMainViewModel : BaseReportMainViewModel, IDisposable
    {
        #region SharedImageEditorCmd

        /// <summary>
        /// Implements a command for when the user desires to modify the SharedImage property value using a
        ///   picker dialog.
        /// </summary>
        internal partial class SharedImageEditorCmd : Commands.BaseCommand<DesignerMainViewModel>
        {
            /// <summary>
            /// Opens and manages the SelectSharedImageWindow to allow user to select a shared image source.
            /// </summary>
            /// <param name="parameter">An IPropertyModel object.</param>
            public override void Execute(object parameter)
            {
                DesignItemPropertyModel propertyModel = parameter as DesignItemPropertyModel;
                // Only the first of the selected values seeds the picker; when several items are
                // selected, the dialog opens on that one. A parameter that is not a
                // DesignItemPropertyModel makes propertyModel null and fails here rather than
                // returning quietly.
                if (propertyModel.Values == null ||
                    propertyModel.Values.Count == 0)
                    return;

                SharedImage sharedImage = (SharedImage)propertyModel.Values[0];
                SelectSharedImageWindow window = new SelectSharedImageWindow();
                SharedImageViewModel viewModel = new SharedImageViewModel();
                window.Owner = WindowHelper.GetActiveWindow();
                window.DataContext = viewModel;
                viewModel.SetInitialSelection(sharedImage);
                if (window.ShowDialog() == true)
                {
                    // Assigning through the property model, not the image directly, pushes the
                    // chosen image into every selected item. Nothing is assigned when the user
                    // cancels, so the current images stay as they were.
                    propertyModel.Value = viewModel.CurrentSharedImage;
                }
            }
        }

        #endregion SharedImageEditorCmd

        #region SettingsEditorCmd

        /// <summary>
        /// Implements a command for when the user desires to edit the report definition settings.
        /// </summary>
        internal class SettingsEditorCmd : UndoableMainViewModelCommand
        {
            /// <summary>
            /// Construct the command.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public SettingsEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditSettingDefault")
            { }

            /// <summary>
            /// Local implementation to determine whether the command can be executed at the
            /// current time.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            /// <returns>True if the command can execute; otherwise false.</returns>
            public override bool CanExecute(object parameter)
            {
                DesignReport report = ViewModel.DesignReport;
                // The command is offered only when the report has at least one kind of settings to
                // edit: report settings, customization or prerequisite command settings.
                return report != null &&
                    (report.HasReportSettings || report.HasCriCustomization || report.HasPrerequisiteCommandSettings);
            }

            /// <summary>
            /// Open an instance of the report settings window. If the user changes any values,
            /// then any target selections that have values obtain those values.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            public override void Execute(object parameter)
            {
                DesignReport designReport = ViewModel.DesignReport;
                // The settings are flagged as modified and processed before the memento is
                // captured below. The undo snapshot therefore holds the processed settings, not
                // any stale state from before processing.
                designReport.SettingsDataModified = true;
                designReport.ProcessAnySettingsChanges();

                using (IDocumentChangeContext context = RecordChanges())
                {
                    // The snapshot of the current settings must be registered before the dialog
                    // runs. Undo then restores the settings exactly as they were on opening,
                    // whatever the dialog changes.
                    context.AddMementoChangeSource(designReport, designReport.Settings as IDocumentMemento);
                    ReportDefinitionSettingsViewModel viewModel = new ReportDefinitionSettingsViewModel(
                        designReport.Settings, designReport.GetReportDefinition(), isSchemeLevel: false);
                    ReportDefinitionSettingsWindow window = new ReportDefinitionSettingsWindow(ReportDefinitionSettingsWindow.HelpContextKey.DesignerDefaults)
                    {
                        DataContext = viewModel
                    };

                    if ((window.ShowDialog() == true))
                    {
                        // The whole settings object is replaced rather than edited in place, so
                        // the change is visible to the recording context. When the dialog is
                        // cancelled the settings object is left untouched.
                        designReport.Settings = viewModel.SettingsByOwner;
                        // Live preview shows the report's output, so new settings need an
                        // immediate refresh there; in design mode nothing is rendered from them.
                        if (ViewModel.InLivePreviewMode)
                            ViewModel.RefreshLivePreview();
                    }
                }
            }
        }

        #endregion SettingsEditorCmd

        #region SetZoomCmd

        /// <summary>
        /// Implements a command for the ribbon's dropdown combo. This is when the user desires to choose
        /// a predefined rate or type in an arbitrary percentage.
        /// </summary>
        internal class SetZoomCmd : Commands.BaseCommand<DesignerMainViewModel>
        {
            /// <summary>
            /// Completes an instance.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public SetZoomCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// Local implementation to determine if the command can be executed at this time.
            /// </summary> 
            /// <param name="parameter">A reference to a command parameter.</param>
            /// <returns>True if the command can execute, false otherwise.</returns>
            public override bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Handles execution of the string rate changed by opening up the SetZoomWindow.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            public override void Execute(object parameter)
            {
                // What is the current zoom rate?
                SetZoomWindow window = new SetZoomWindow();
                // Both fit rates are computed now so the dialog can show the percentage each fit
                // mode would produce, next to the current rate.
                double widthRate = ViewModel.CalculateZoomRate(PageMode.FitWidth);
                double wholeRate = ViewModel.CalculateZoomRate(PageMode.FitPage);
                SetZoomViewModel viewModel = new SetZoomViewModel(ViewModel.PageMode, ViewModel.ZoomRate, widthRate, wholeRate);
                window.DataContext = viewModel;

                if ((window.ShowDialog() == true))
                {
                    // The dialog works in percent while ZoomRate is a fraction. For example, 150
                    // entered in the dialog becomes 1.5. Choosing a fit mode sets PageMode
                    // instead, leaving the rate to be derived from that mode.
                    if (viewModel.SelectedPageMode == PageMode.Zoom)
                        ViewModel.ZoomRate = (float)(viewModel.ZoomRate / 100.0F);
                    else
                        ViewModel.PageMode = viewModel.SelectedPageMode;
                }
            }
        }

        #endregion

        #region ChangeZoomCmd

        /// <summary>
        /// Implements a command for the ribbon's ChangeZoom commands (Zoom In and Zoom Out).
        /// These are the commands that allow the user to increase or decrease the zoom rate.
        /// </summary>
        internal class ChangeZoomCmd : Commands.BaseCommand<DesignerMainViewModel>
        {
            /// <summary>
            /// Completes an instance.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public ChangeZoomCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// Local implementation to determine if the command can be executed at this time.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            /// <returns>True if the command can execute, false otherwise.</returns>
            public override bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Handles execution of the change zoom request.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            public override void Execute(object parameter)
            {
                // The parameter must be a boxed float when present; any other boxed type, such as
                // a double, makes the cast throw. A negative amount zooms out.
                float incrementAmount;

                // Take incrementAmount from parameter because the caller of command can set optional repeat rate.
                if (parameter != null)
                    incrementAmount = (float)parameter;
                else
                    incrementAmount = 0.1F;

                // The step is added, not multiplied. Starting at 1.0 with the default 0.1, one
                // press gives 1.1 and the next 1.2, so each step is 10 percentage points whatever
                // the current rate is. No limit is applied here; any clamping is left to the
                // ZoomRate setter.
                ViewModel.ZoomRate = ViewModel.ZoomRate + incrementAmount;
            }
        }

        #endregion

        #region PreviewSizeChangedCmd

        /// <summary>
        /// Implements a command for when the size of the preview region changes.
        /// </summary>
        internal class PreviewSizeChangedCmd : Commands.BaseCommand<DesignerMainViewModel>
        {
            /// <summary>
            /// Completes an instance.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public PreviewSizeChangedCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// Handles execution of the preview size changed command by updating the zoom state.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            public override void Execute(object parameter)
            {
                // Fit modes depend on the size of the visible area, so a resize has to recompute
                // the zoom even when nothing else changed.
                this.ViewModel.UpdateZoomState();            
            }
        }

        #endregion

        #region DockWindowActivatedCmd

        /// <summary>
        /// Implements a command for when the user activates any of the dockable windows.
        /// </summary>
        internal class DockWindowActivatedCmd : Commands.BaseCommand<DesignerMainViewModel>
        {
            /// <summary>
            /// Constructs an instance to be associated with the given view model.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public DockWindowActivatedCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// Determines if the command can execute.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            /// <returns>True if the command can execute.</returns>
            public override bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Handles execution of the command.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            public override void Execute(object parameter)
            {
                // This is the command the happens when the user activates any of the dockable windows. We use this
                // point to process some standard actions.

                // If we're in insert mode (insert menu selection), then it means that the user is trying to insert 
                // something into the document and we need to drop out of that state when they select any other
                // dockable window.
                if (ViewModel.SelectionManager.IsInInsertMode)
                    this.ViewModel.DesignerInsertTabViewModel.EnterSelectMode();

                // If we're in Format Painter mode (Format, Format Painter menu selection), then we need to determine
                // if the user is doing something important. If they choose Document Summary or Properties, we
                // continue format painting mode just so the user can click an object when returning. We don't want
                // them to have to redo Format Painter when they are modifying properties as a result of formatting.
                // Otherwise, we drop out of format painting mode when the user chooses some other dockable window.
                else if (ViewModel.SelectionManager.IsInFormatPainterMode)
                {
                    string sourceWindowName = parameter as string;
                    // A null or non-string parameter leaves format painting on, the same as the
                    // two tool windows named here. These names must match the dock windows' names
                    // for this check to keep painting active.
                    if (sourceWindowName != null && sourceWindowName != "documentSummaryToolWindow"
                        && sourceWindowName != "propertiesToolWindow")
                    {
                        this.ViewModel.StopFormatPainting();
                    }
                }
            }
        }

        #endregion DockWindowActivatedCmd

        #region CancelModeCmd

        /// <summary>
        /// Implements a command for the Escape key.
        /// If in Select Mode, performs a Select None.
        /// If in Insert Mode (such as waiting to draw a rectangle), backs out of Insert Mode.
        /// </summary>
        internal class CancelModeCmd : Commands.BaseCommand<DesignerMainViewModel>
        {
            /// <summary>
            /// Completes an instance.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public CancelModeCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// Handles execution of the Cancel Mode command from either a gesture or the Escape key.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            public override void Execute(object parameter)
            {
                if (ViewModel.InDesignMode)
                {
                    // Escape backs out one level at a time in design mode: first insert mode, then
                    // format painting, and only then the selection. A single press never does more
                    // than one of these.
                    if (ViewModel.SelectionManager.IsInInsertMode)
                    {
                        ViewModel.SelectionManager.IsInSelectMode = true;
                    }
                    else if (ViewModel.SelectionManager.IsInFormatPainterMode)
                    {
                        ViewModel.StopFormatPainting();
                    }
                    else if (ViewModel.SelectionManager.CurrentSelections.Count > 0)
                    {
                        ViewModel.SelectionManager.ClearSelection();
                    }
                }
                else
                {
                    // Outside design mode there are no insert or painter states to leave, so
                    // Escape clears the selection and always clears the live-preview selection as
                    // well.
                    if (ViewModel.SelectionManager.CurrentSelections.Count > 0)
                    {
                        ViewModel.SelectionManager.ClearSelection();
                    }

                    ViewModel.SelectionManager.ClearLivePreviewSelection();
                }
            }
        }

        #endregion CancelModeCmd

        #region ReportCategoriesEditorCmd

        /// <summary>
        /// Implements a command for when the user desires to modify the report categories using a dialog.
        /// </summary>
        internal class ReportCategoriesEditorCmd : UndoableMainViewModelCommand
        {
            /// <summary>
            /// Constructs an instance to be associated with the given view model.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public ReportCategoriesEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditCategories")
            { }

            /// <summary>
            /// Determines if the command can execute.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            /// <returns>True if the command can execute.</returns>
            public override bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Handles execution of the command.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            public override void Execute(object parameter)
            {
                DesignReport report = ViewModel.DesignReport;
                if (report != null)
                {
                    ReportCategoriesViewModel viewModel;
                    ReportCategoriesWindow window = new ReportCategoriesWindow();
                    IDocumentMemento source;

                    // The same dialog edits either the block categories or the report categories,
                    // depending on whether the current item is a report block. The memento source
                    // chosen here has to match the collection assigned back after the dialog
                    // closes, so undo restores the right collection.
                    if (ViewModel.IsCurrentItemReportBlock)
                    {
                        viewModel = new ReportCategoriesViewModel(report.BlockCategories, report.ReportBlockEntity.IsUserDefined);
                        source = report.BlockCategories;
                    }
                    else
                    {
                        viewModel = new ReportCategoriesViewModel(report.ReportCategories, report.ReportEntity.IsUserDefined);
                        source = report.ReportCategories;
                    }

                    using (IDocumentChangeContext context = RecordChanges())
                    {
                        // The snapshot is taken before the dialog opens, so undo returns the
                        // collection that existed before editing.
                        context.AddMementoChangeSource(report, source);
                        window.DataContext = viewModel;
                        if ((window.ShowDialog() == true))
                        {
                            if (ViewModel.IsCurrentItemReportBlock)
                            {
                                // A new collection is built from the dialog's list and assigned in
                                // place of the old one. The snapshot taken above therefore still
                                // holds the previous contents, and the dialog's list is not shared
                                // with the report.
                                report.BlockCategories = new ReportBlockCategoryCollection(viewModel.BlockCategories);
                            }
                            else
                            {
                                report.ReportCategories = new ReportCategoryCollection(viewModel.ReportCategories);
                            }

                        }
                    }
                }
            }
        }

        #endregion ReportCategoriesEditorCmd

        #region GroupingSortingEditorCmd

        /// <summary>
        /// Implements a command to modify the grouping and easy sorting definition for a DesignGrouping.
        /// </summary>
        internal class GroupingSortingEditorCmd : UndoableMainViewModelCommand
        {
            /// <summary>
            /// Constructs an instance to be associated with the given view model.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public GroupingSortingEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, string.Empty)
            { }

            /// <summary>
            /// Determines if the command can execute.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            /// <returns>True if the command can execute.</returns>
            public override bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Handles execution of the command.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            public override void Execute(object parameter)
            {
                // Note that the grouping design item that contains the grouping represented by this property model can
                // contain either a grouping available to the user through a DesignGrouping or a grouping available to
                // an account manager UI (skinner) using the dataset grouping and sort object model. We need to pick up
                // the correct using statements here with the correct class. In this case, the LormeNix.Reporting.DesignerModel version.
                IPropertyModel properyModel = parameter as IPropertyModel;
                // Only the first value is edited. A value that is not a DesignGrouping, or a
                // parent of any type not listed below, does nothing.
                if (properyModel != null && !CollectionHelper.IsNullOrEmpty(properyModel.Values))
                {
                    DesignGrouping grouping = properyModel.Values[0] as DesignGrouping;
                    if (grouping != null)
                    {
                        BaseDesignItem parentDesignItem = grouping.DesignParent;
                        if (parentDesignItem is DesignList)
                        {
                            DesignList designList = parentDesignItem as DesignList;

                            // If the user modified the grouping, then we need to push the change into the grouping.
                            // We don't check to determine if the user actually made a change because the grouping 
                            // expressions themselves do not support NotifyPropertyChange. We don't want to lose the
                            // grouping that even if the user opened the grouping dialog, and then choose to close it
                            // by canceling the data. We'll waste a few cpu cycles when it doesn't change, but at least
                            // it will be formatted correctly when it does change.
                            string name = ReportingResourceHelper.GetResourceString("UndoRedo_EditListGrouping");

                            using (IDocumentChangeContext context = RecordChanges(name))
                            {
                                // The grouping is registered as a change source before the dialog
                                // opens, so undo covers the update made after OK.
                                context.AddChangeSource(grouping);
                                EditDesignGroupViewModel viewModel = new EditDesignGroupViewModel(grouping);
                                EditDesignGroupWindow window = new EditDesignGroupWindow();
                                window.DataContext = viewModel;

                                if ((window.ShowDialog() == true))
                                {
                                    designList.UpdateGrouping(viewModel.Grouping);
                                    // Live preview is only marked as needing a refresh here, not
                                    // refreshed at once. The settings command, by contrast,
                                    // refreshes immediately.
                                    if (ViewModel.InLivePreviewMode)
                                        ViewModel.DesignReport.LivePreviewRefreshNeeded = true;
                                }
                            }
                        }
                        else if (parentDesignItem is DesignDetails)
                        {
                            // If the user modified the grouping, then we need to push the change into the grouping.
                            // We don't check to determine if the user actually made a change because the grouping 
                            // expressions themselves do not support NotifyPropertyChange. We don't want to lose the
                            // grouping that even if the user opened the grouping dialog, and then choose to close it
                            // by canceling the data. We'll waste a few cpu cycles when it doesn't change, but at least
                            // it will be formatted correctly when it does change.
                            string name = ReportingResourceHelper.GetResourceString("UndoRedo_EditGlobalTableGroup");

                            using (IDocumentChangeContext context = RecordChanges(name))
                            {
                                context.AddChangeSource(grouping);
                                DesignDetails designDetails = parentDesignItem as DesignDetails;
                                // The extra constructor flags differ by parent type: details pass
                                // one flag, table groups two, and matrix rows and columns pass
                                // false for both. Each combination selects which options the
                                // dialog offers for that kind of parent.
                                EditDesignGroupViewModel viewModel = new EditDesignGroupViewModel(grouping, true);
                                EditDesignGroupWindow window = new EditDesignGroupWindow();
                                window.DataContext = viewModel;

                                if ((window.ShowDialog() == true))
                                {
                                    designDetails.UpdateGrouping(viewModel.Grouping);
                                    if (ViewModel.InLivePreviewMode)
                                        ViewModel.DesignReport.LivePreviewRefreshNeeded = true;
                                }
                            }
                        }
                        else if (parentDesignItem is DesignTableGroup)
                        {
                            // If the user modified the grouping, then we need to push the change into the grouping.
                            // We don't check to determine if the user actually made a change because the grouping 
                            // expressions themselves do not support NotifyPropertyChange. We don't want to lose the
                            // grouping that even if the user opened the grouping dialog, and then choose to close it
                            // by canceling the data. We'll waste a few cpu cycles when it doesn't change, but at least
                            // it will be formatted correctly when it does change.
                            string name = ReportingResourceHelper.GetResourceString("UndoRedo_EditTableGroup");

                            using (IDocumentChangeContext context = RecordChanges(name))
                            {
                                context.AddChangeSource(grouping);
                                DesignTableGroup tableGrouping = parentDesignItem as DesignTableGroup;
                                EditDesignGroupViewModel viewModel = new EditDesignGroupViewModel(grouping, true, false);
                                EditDesignGroupWindow window = new EditDesignGroupWindow();
                                window.DataContext = viewModel;

                                if ((window.ShowDialog() == true))
                                {
                                    tableGrouping.UpdateGroupExpressions(viewModel.Grouping);
                                    if (ViewModel.InLivePreviewMode)
                                        ViewModel.DesignReport.LivePreviewRefreshNeeded = true;

                                    // Table-group and matrix groupings change the grouping
                                    // structure the data models are built from, so those models
                                    // are rebuilt. The list and details branches only mark the
                                    // preview for refresh.
                                    ViewModel.RefreshDataModels();
                                }
                            }
                        }
                        else if (parentDesignItem is DesignDynamicColumns)
                        {
                            // If the user modified the grouping, then we need to push the change into the grouping.
                            // We don't check to determine if the user actually made a change because the grouping 
                            // expressions themselves do not support NotifyPropertyChange. We don't want to lose the
                            // grouping that even if the user opened the grouping dialog, and then choose to close it
                            // by canceling the data. We'll waste a few cpu cycles when it doesn't change, but at least
                            // it will be formatted correctly when it does change.
                            DesignDynamicColumns dynamicColumns = parentDesignItem as DesignDynamicColumns;
                            string name = ReportingResourceHelper.GetResourceString("UndoRedo_EditMatrixColumnGrouping");

                            using (IDocumentChangeContext context = RecordChanges(name))
                            {
                                // For matrix columns, the change source is the container's own
                                // Grouping, not the grouping taken from the property model. The
                                // container's Grouping is the object its UpdateGrouping call
                                // changes.
                                context.AddChangeSource(dynamicColumns.Grouping);
                                EditDesignGroupViewModel viewModel = new EditDesignGroupViewModel(grouping, false, false);
                                EditDesignGroupWindow window = new EditDesignGroupWindow();
                                window.DataContext = viewModel;

                                if ((window.ShowDialog() == true))
                                {
                                    dynamicColumns.UpdateGrouping(viewModel.Grouping);
                                    if (ViewModel.InLivePreviewMode)
                                        ViewModel.DesignReport.LivePreviewRefreshNeeded = true;
                                    ViewModel.RefreshDataModels();
                                }
                            }
                        }
                        else if (parentDesignItem is DesignDynamicRows)
                        {
                            // If the user modified the grouping, then we need to push the change into the grouping.
                            // We don't check to determine if the user actually made a change because the grouping 
                            // expressions themselves do not support NotifyPropertyChange. We don't want to lose the
                            // grouping that even if the user opened the grouping dialog, and then choose to close it
                            // by canceling the data. We'll waste a few cpu cycles when it doesn't change, but at least
                            // it will be formatted correctly when it does change.
                            DesignDynamicRows dynamicRows = parentDesignItem as DesignDynamicRows;
                            string name = ReportingResourceHelper.GetResourceString("UndoRedo_EditMatrixRowGrouping");

                            using (IDocumentChangeContext context = RecordChanges(name))
                            {
                                // The matrix-row branch follows the same rule: the container's own
                                // Grouping is recorded, since that is what UpdateGrouping changes.
                                context.AddChangeSource(dynamicRows.Grouping);
                                EditDesignGroupViewModel viewModel = new EditDesignGroupViewModel(grouping, false, false);
                                EditDesignGroupWindow window = new EditDesignGroupWindow();
                                window.DataContext = viewModel;

                                if ((window.ShowDialog() == true))
                                {
                                    dynamicRows.UpdateGrouping(viewModel.Grouping);
                                    if (ViewModel.InLivePreviewMode)
                                        ViewModel.DesignReport.LivePreviewRefreshNeeded = true;
                                    ViewModel.RefreshDataModels();
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion GroupingSortingEditorCmd

        #region BorderEdtiorCmd

        /// <summary>
        /// Implements a command for when the user desires to edit the border properties from the dialog.
        /// </summary>
        internal class BorderEditorCmd : UndoableMainViewModelCommand
        {
            /// <summary>
            /// Constructs an instance to be associated with the given view model.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public BorderEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditBorder")
            { }

            /// <summary>
            /// Handles execution of the command.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            // We accept a IPropertyModel argument so we handle an array of items instead of a single one.
            public override void Execute(object parameter)
            {
                IPropertyModel model = parameter as IPropertyModel;
                // The edit is recorded whether the dialog returns OK or Cancel. The dialog edits
                // the property model directly, so any change it makes is captured inside this
                // scope.
                if (model != null && !CollectionHelper.IsNullOrEmpty(model.Values))
                {
                    // There are two opportunities for the user to terminate this action: (1) by double clicking on an
                    // existing border - this leads to a BeginFormEdit call and an EndFormEdit call. (2) By opening the
                    // dialog - the essential undo/redo work we need here.
                    using (RecordChanges())
                    {
                        EditBorderWindow window = new EditBorderWindow();
                        EditBorderViewModel viewModel = new EditBorderViewModel(model);
                        window.DataContext = viewModel;
                        // The dialog's result is ignored. Every edit goes through the view model
                        // built on the property model while the recording scope is open.
                        window.ShowDialog();
                    }
                }
            }
        }

        #endregion BorderEditorCmd

        #region EditActivePreviewValuesCmd

        /// <summary>
        /// Implements a command for when the user desires to modify the active preview values of a design item.
        /// </summary>
        internal class EditActivePreviewValuesCmd : UndoableMainViewModelCommand
        {
            /// <summary>
            /// Constructs an instance to be associated with the given view model.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public EditActivePreviewValuesCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditActivePreviewValues")
            { }

            /// <summary>
            /// Handles execution of the command.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            // We accept a IPropertyModel argument so we handle an array of items instead of a single one.
            public override void Execute(object parameter)
            {
                IPropertyModel model = parameter as IPropertyModel;
                if (model != null && !CollectionHelper.IsNullOrEmpty(model.Values))
                {
                    // There is one opportunity for the user to terminate this action: by double clicking on an existing
                    // item - this leads to a BeginFormEdit call and an EndFormEdit call.
                    using (RecordChanges())
                    {
                        EditActivePreviewValuesWindow window = new EditActivePreviewValuesWindow();
                        EditActivePreviewValuesViewModel viewModel = new EditActivePreviewValuesViewModel(model);
                        window.DataContext = viewModel;
                        // The dialog's result is ignored here too. Its edits go straight to the
                        // property model while the changes are being recorded.
                        window.ShowDialog();
                    }
                }
            }
        }

        #endregion EditActivePreviewValuesCmd

        #region SelectSubreportCmd

        /// <summary>
        /// Implements a command for when the user desires to modify the Report property on a subreport object to point
        /// to an existing subreport for which the user must select.
        /// </summary>
        internal class SelectSubreportCmd : Commands.BaseCommand<DesignerMainViewModel>
        {
            /// <summary>
            /// Constructs an instance to be associated with the given view model.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public SelectSubreportCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// Handles execution of the command.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            // We accept a IPropertyModel argument so we handle an array of items instead of a single one.
			// Disable warning about naming convention - "SubreportCmd" -- this is "SubReportCmd"
			#pragma warning disable S100
            public override void Execute(object parameter)
            {
                IPropertyModel model = parameter as IPropertyModel;
                // No values check is made. A null Values collection still opens the picker, and
                // the chosen report is assigned to every selected item.
                if (model != null)
                {
                    // Get the window up and ready to go.
                    OpenDesignReportingItemWindow window = new OpenDesignReportingItemWindow(PersistFor.Subreport);
                    OpenDesignReportingItemViewModel viewModel = new OpenDesignReportingItemViewModel(
                        isDesignerMode: true, usageMode: PersistFor.Subreport);
                    window.Owner = WindowHelper.GetActiveWindow();
                    window.DataContext = viewModel;

                    // Go modal.
                    if (window.ShowDialog() == true)
                    {
                        // This command is not undoable and records no changes. The assignment goes
                        // through the property model, and a cancelled dialog leaves the Report
                        // value unchanged.
                        model.Value = viewModel.SelectedReportingItem.Report;
                    }
                }
            }
            #pragma warning restore S100
        }
        #endregion SelectSubreportCmd

        #region EditSubreportParametersCmd

        /// <summary>
        /// Implements a command for when the user desires to modify the parameters passed to a subreport.
        /// </summary>
        internal class EditSubreportParametersCmd : UndoableMainViewModelCommand
        {
            /// <summary>
            /// Constructs an instance to be associated with the given view model.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public EditSubreportParametersCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditSubreportParameters")
            { }

            /// <summary>
            /// Handles execution of the command.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            // Disable warning about naming convention - "SubreportCmd" -- this is "SubReportCmd"
			#pragma warning disable S100
            public override void Execute(object parameter)
            {
                DesignItemPropertyModel model = parameter as DesignItemPropertyModel;
                if (model != null)
                {
                    // Only subreport items have parameters to edit. Any other parent item makes
                    // the command do nothing.
                    DesignSubreport design = model.ParentDesignItem as DesignSubreport;
                    if (design != null)
                    {
                        // Get the window up and ready to go.
                        using (IDocumentChangeContext context = RecordChanges())
                        {
                            // The parameters snapshot has to be taken before the dialog edits
                            // design.Parameters in place. Undo then depends on this memento rather
                            // than on property-change tracking.
                            context.AddMementoChangeSource(design, design.Parameters as IDocumentMemento);
                            EditSubreportParametersWindow window = new EditSubreportParametersWindow();
                            EditSubreportParametersViewModel viewModel = new EditSubreportParametersViewModel(design);
                            window.Owner = WindowHelper.GetActiveWindow();
                            window.DataContext = viewModel;

                            // Go modal.
                            if (window.ShowDialog() == true)
                            {
                                // Notify the result.
                                design.OnPropertyChanged("Parameters");
                                // The change notification is raised just before this line, because
                                // the collection was edited in place and no property setter ran.
                                // Without it, bindings to Parameters would not see the changes.
                                if (ViewModel.InLivePreviewMode)
                                    ViewModel.DesignReport.LivePreviewRefreshNeeded = true;
                            }
                        }
                    }
                }
            }
            #pragma warning restore S100
        }
        #endregion EditSubreportParametersCmd

        #region EditEmbeddedImagesCmd

        /// <summary>
        /// Implements a command for when the user desires to modify the EmbeddedImages report child objects.
        /// </summary>
        internal class EditEmbeddedImagesCmd : UndoableMainViewModelCommand
        {
            /// <summary>
            /// Constructs an instance to be associated with the given view model.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public EditEmbeddedImagesCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditEmbeddedImages")
            { }

            /// <summary>
            /// Handles execution of the command.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            public override void Execute(object parameter)
            {
                DesignItemPropertyModel model = parameter as DesignItemPropertyModel;
                if (model != null)
                {
                    DesignReport design = model.ParentDesignItem as DesignReport;
                    if (design != null)
                    {
                        // Get the window up and ready to go.
                        using (IDocumentChangeContext context = RecordChanges())
                        {
                            // Embedded images are snapshotted before the dialog opens because the
                            // dialog changes them in place.
                            context.AddMementoChangeSource(design, design.EmbeddedImages as IDocumentMemento);
                            EditEmbeddedImagesWindow window = new EditEmbeddedImagesWindow();
                            EditEmbeddedImagesViewModel viewModel = new EditEmbeddedImagesViewModel(design);
                            window.Owner = WindowHelper.GetActiveWindow();
                            window.DataContext = viewModel;

                            // Go modal.
                            if (window.ShowDialog() == true)
                            {
                                // We don't actually change any of the collection items, we just change what is being
                                // shown. Therefore, we need to update all images for any item that uses this embedded
                                // collection for any visual. We could optimize this to only do it for names of the
                                // images shown, but the images are still available in the collection (although with the
                                // modified property that is lost so it still shows "Modified" in the preview.
                                design.UpdateAllVisuals();
                            }
                        }
                    }
                }
            }
        }
        #endregion EditEmbeddedImagesCmd

        #region EditEmbeddedValueListsCmd

        /// <summary>
        /// Implements a command for when the user desires to modify the EmbeddedValueLists report child objects.
        /// </summary>
        internal class EditEmbeddedValueListsCmd : UndoableMainViewModelCommand
        {
            /// <summary>
            /// Constructs an instance to be associated with the given view model.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public EditEmbeddedValueListsCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditEmbeddedValueLists")
            { }

            /// <summary>
            /// Handles execution of the command.
            /// </summary>
            /// <param name="parameter">A reference to a command parameter.</param>
            public override void Execute(object parameter)
            {
                DesignItemPropertyModel model = parameter as DesignItemPropertyModel;
                if (model != null)
                {
                    DesignReport design = model.ParentDesignItem as DesignReport;
                    if (design != null)
                    {
                        // Get the window up and ready to go.
                        using (IDocumentChangeContext context = RecordChanges())
                        {
                            // The value lists are captured before the dialog, which edits them in
                            // place. The result is ignored, since any edits are already in the
                            // collection and recorded.
                            context.AddMementoChangeSource(design, design.EmbeddedValueLists as IDocumentMemento);
                            EditEmbeddedValueListsWindow window = new EditEmbeddedValueListsWindow();
                            EditEmbeddedValueListsViewModel viewModel = new EditEmbeddedValueListsViewModel(design);
                            window.Owner = WindowHelper.GetActiveWindow();
                            window.DataContext = viewModel;

                            // Go modal.
                            window.ShowDialog();
                        }
                    }
                }
            }
        }

        #endregion EditEmbeddedValueListsCmd

        #region BrowseForImageCmd

        /// <summary>
        /// Implements a command for when the user desires to modify the Image property values using a
        /// picker dialog.
        /// </summary>
        internal partial class BrowseForImageCmd : UndoableMainViewModelCommand
        {
            /// <summary>
            /// Constructs an instance to be associated with the given view model.
            /// </summary>
            /// <param name="viewModel">The target view model.</param>
            public BrowseForImageCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditImage")
            { }
        }

        #endregion BrowseForImageCmd
    }
}
