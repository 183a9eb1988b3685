/*
 * Holds the designer's command objects for editing report content: the image source of images and
 * style backgrounds, filters, sorting, page size, translations, allowed context types and the
 * secured flag, plus block, clipboard, find and free-drag actions. Most editing commands follow
 * one pattern. They read the target from the property grid parameter or the main view model, open
 * a change context with RecordChanges, and register the values that may change before any dialog
 * is shown. They then show a modal window bound to its own view model and write results back only
 * when the dialog returns true. Every command reaches shared designer state through its ViewModel,
 * such as DesignReport, CurrentDesignReportPage and the live preview settings.
 */
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using Microsoft.Win32;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Viewer;
using System;
using System.Collections.Generic;
using Path = System.IO.Path;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public partial class DesignerMainViewModel : BaseReportMainViewModel, IDisposable
    {
        #region BrowseForImageCmd class
        internal partial class BrowseForImageCmd : DesignerMainViewModel.UndoableMainViewModelCommand
        {
            /// <summary>
            /// Resolves the selected image owners and registers their path and MIME values with one
            /// undo step. It then opens a file or shared-image picker, depending on the first
            /// item's source type, and writes the chosen value into every selected item.
            /// </summary>
            public override void Execute(object parameter)
            {
                // A parameter that is not a property model gives an empty list here, so the
                // command ends without recording anything.
                List<DesignerModel.BaseDesignItem> imageDesignItems = ImagesFromPropertyModel(parameter as IPropertyModel);
                if (imageDesignItems == null || imageDesignItems.Count == 0)
                {
                    return;
                }

                // The undo text depends on whether the selection holds layout images, style
                // backgrounds or both.
                string undoRedoDescription = GetUndoRedoDescription(imageDesignItems);
                // Embedded is only a starting value. It is replaced by the first image-bearing
                // item's source, and if no item matches either type, imagePath stays null and no
                // picker opens.
                ReportEngine.Core.ImageSourceEnum imageSource = ReportEngine.Core.ImageSourceEnum.Embedded;
                DesignerModel.Facade.DesignExpression imagePath = null;

                // Disposing the context at the end of the using block closes the undo step,
                // including the case where the user cancels a dialog after the sources were
                // registered.
                using (DesignerModel.Helpers.IDocumentChangeContext undoRedoChange = RecordChanges(undoRedoDescription))
                {
                    foreach (var designItem in imageDesignItems)
                    {
                        if (designItem is DesignerModel.Layout.DesignImage)
                        {
                            DesignerModel.Layout.DesignImage image = designItem as DesignerModel.Layout.DesignImage;
                            // Only the first image-bearing item fixes the source type and the
                            // current path used to seed the picker. In a mixed selection of an
                            // external and a shared image, the external picker is shown and the
                            // chosen file is applied to both.
                            if (imagePath == null)
                            {
                                imageSource = image.ImageSourceType;
                                imagePath = image.ImagePath;
                            }
                            // Both path and MIME type are registered for every item, even those
                            // not used to seed the picker, so undo restores each item's own
                            // earlier values.
                            undoRedoChange.AddChangeSource(image.ImagePath);
                            undoRedoChange.AddChangeSource(image.MIMEType);
                        }
                        else if (designItem is DesignerModel.Facade.DesignStyleBackgroundImage)
                        {
                            DesignerModel.Facade.DesignStyleBackgroundImage styleBackgroundImage = designItem as DesignerModel.Facade.DesignStyleBackgroundImage;
                            if (imagePath == null)
                            {
                                // Style backgrounds use their own source enum, so it is converted
                                // to the report engine enum before the comparison below.
                                imageSource = DesignerModel.Helpers.DesignerUtility.ConvertBackgroundImageSource(styleBackgroundImage.ImageSourceType);
                                imagePath = styleBackgroundImage.ImagePath;
                            }
                            undoRedoChange.AddChangeSource(styleBackgroundImage.ImagePath);
                            undoRedoChange.AddChangeSource(styleBackgroundImage.MIMEType);
                        }
                    }

                    // Perform browse for new image.
                    if (imagePath != null)
                    {
                        if (imageSource == ReportEngine.Core.ImageSourceEnum.External)
                        {
                            OpenFileDialog dialog = new OpenFileDialog();
                            dialog.RestoreDirectory = true;
                            // PathHelper.CheckInitialDirectory receives the last folder the user
                            // picked from and the pictures folder, and its result becomes the
                            // dialog's start folder.
                            dialog.InitialDirectory = LormeNix.Reporting.SystemHelper.PathHelper.CheckInitialDirectory(
                                                            LormeNix.Reporting.Helper.ReportDesignerSettings.Instance.PreviousExternalImageSelectionPath, 
                                                            LormeNix.Reporting.SystemHelper.PathHelper.PicturesFolder);

                            dialog.CheckFileExists = true;
                            // The file filter comes from a localized resource string, so the
                            // allowed extensions can be changed without touching this code.
                            dialog.Filter = Resources.ReportingResourceHelper.GetResourceString("DesignerModel_EmbeddedImage_FileFilter");
                            // ShowDialog returns a nullable bool, so the comparison with true
                            // treats both false and null as a cancel.
                            if (dialog.ShowDialog(LormeNix.Reporting.Helper.WindowHelper.GetActiveWindow()) == true)
                            {
                                string selectedFilename = dialog.FileName;
                                // The chosen file's folder is stored in the designer settings so
                                // the next browse starts there.
                                LormeNix.Reporting.Helper.ReportDesignerSettings.Instance.PreviousExternalImageSelectionPath = Path.GetDirectoryName(selectedFilename);
                                // The MIME type is derived from the file name, and UpdateImages
                                // writes it only when it is non-empty.
                                string mimeType = DesignerModel.Helpers.DesignerUtility.ImageMimeTypeFromFilename(selectedFilename);

                                // Every selected item receives the full path of the selected file
                                // as its new path expression.
                                UpdateImages(imageDesignItems, selectedFilename, mimeType);
                            }
                        }
                        else if (imageSource == ReportEngine.Core.ImageSourceEnum.Shared)
                        {
                            // Stays null unless the current path is a constant that parses as a
                            // non-empty GUID and the manager returns an image for it.
                            BusinessEntities.ImageLibrary.SharedImage initialImage = null;

                            // Only a constant expression can name a specific shared image. A
                            // computed expression leaves the picker without a preselection.
                            if (imagePath.IsConstantExpression())
                            {
                                try
                                {
                                    string imageId = imagePath.GetConstantSymbol();
                                    // The Guid constructor throws for text that is not
                                    // GUID-shaped, and the catch below treats that as having no
                                    // initial image.
                                    Guid imageGuid = new Guid(imageId);
                                    // An all-empty GUID is not looked up, so the picker opens with
                                    // no preselection.
                                    if (imageGuid != Guid.Empty)
                                    {
                                        initialImage = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Reporting.BusinessManagers.ImageLibrary.SharedImageManagerBC, LormeNix.Reporting.BusinessEntities.ImageLibrary.SharedImage>().Get(imageGuid);
                                    }
                                }
                                catch (Exception)
                                {
                                    // ignore, if the symbol is not a GUID
                                }
                            }

                            View.Viewer.SelectSharedImageWindow selectSharedImageWindow = new View.Viewer.SelectSharedImageWindow();
                            Viewer.SharedImageViewModel selectSharedImageVM = new Viewer.SharedImageViewModel();
                            // Owning the window by the active window keeps the modal picker in
                            // front of the designer.
                            selectSharedImageWindow.Owner = LormeNix.Reporting.Helper.WindowHelper.GetActiveWindow();
                            selectSharedImageWindow.DataContext = selectSharedImageVM;
                            if (initialImage != null)
                            {
                                selectSharedImageVM.SetInitialSelection(initialImage);
                            }
                            if (selectSharedImageWindow.ShowDialog() == true)
                            {
                                // Confirming without a selection leaves every item unchanged.
                                if (selectSharedImageVM.CurrentSharedImage != null)
                                {
                                    // A shared image is stored as the text of its Id. Passing null
                                    // as the MIME type leaves each item's MIME expression as it
                                    // was.
                                    UpdateImages(imageDesignItems, selectSharedImageVM.CurrentSharedImage.Id.ToString(), null);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Maps the grid parameter to the objects that own the image properties. For a merged
            /// (multi-select) model, each sub-model whose value is a design item adds that item's
            /// DesignParent. A single model adds at most one. Values that are not design items are
            /// skipped, and nothing removes duplicate parents.
            /// </summary>
            private static List<DesignerModel.BaseDesignItem> ImagesFromPropertyModel(IPropertyModel propertyModel)
            {
                List<DesignerModel.BaseDesignItem> imageDesignItems = new List<DesignerModel.BaseDesignItem>();
                MergedDesignItemPropertyModel mergedPropertyModel = propertyModel as MergedDesignItemPropertyModel;
                if (mergedPropertyModel != null)
                {
                    // With three selected images, the merged model yields three sub-models and so
                    // three parents, in the same order.
                    foreach (DesignItemPropertyModel itemPropertyModel in mergedPropertyModel.PropertyModels)
                    {
                        DesignerModel.BaseDesignItem designItem = itemPropertyModel.Value as DesignerModel.BaseDesignItem;
                        if (designItem != null)
                        {
                            // The parent is added rather than the value itself, because the value
                            // is the image sub-object and the parent carries ImagePath and
                            // MIMEType.
                            imageDesignItems.Add(designItem.DesignParent);
                        }
                    }
                }
                else
                {
                    DesignItemPropertyModel singlePropertyModel = propertyModel as DesignItemPropertyModel;
                    if (singlePropertyModel != null)
                    {
                        DesignerModel.BaseDesignItem designItem = singlePropertyModel.Value as DesignerModel.BaseDesignItem;
                        if (designItem != null)
                        {
                            imageDesignItems.Add(designItem.DesignParent);
                        }
                    }
                }
                return imageDesignItems;
            }

            /// <summary>
            /// Determine undo/redo description that will be used.
            /// </summary>
            /// <param name="imageDesignItems">The list of design items containing images.</param>
            /// <returns>A localized description for use in the undo/redo lists.</returns>
            private static string GetUndoRedoDescription(List<DesignerModel.BaseDesignItem> imageDesignItems)
            {
                // The two flags record which kinds of image owner appear in the list. Items of any
                // other type set neither flag.
                bool designItemDone = false;
                bool backgroundImageDone = false;
                foreach(DesignerModel.BaseDesignItem baseDesignItem in imageDesignItems)
                {
                    if (baseDesignItem is DesignerModel.Layout.DesignImage)
                    {
                        designItemDone = true;
                    }
                    else if (baseDesignItem is DesignerModel.Facade.DesignStyleBackgroundImage)
                    {
                        backgroundImageDone = true;
                    }

                    // The loop stops early once both kinds have been seen, because more items
                    // cannot change the result.
                    if (designItemDone && backgroundImageDone)
                    {
                        break;
                    }
                }


                // Worked cases: two DesignImage items give UndoRedo_EditImage; one DesignImage
                // plus one style background give UndoRedo_EditImagePath; only backgrounds give
                // UndoRedo_EditBackgroundImage.
                if (designItemDone && backgroundImageDone)
                {
                    return Resources.ReportingResourceHelper.GetResourceString("UndoRedo_EditImagePath");
                }
                else if (designItemDone)
                {
                    return Resources.ReportingResourceHelper.GetResourceString("UndoRedo_EditImage");
                }
                else if (backgroundImageDone)
                {
                    return Resources.ReportingResourceHelper.GetResourceString("UndoRedo_EditBackgroundImage");
                }

                // A list with neither kind gives an empty description.
                return string.Empty;                  
            }

            /// <summary>
            /// Writes the new path, and the MIME type when one is supplied, into each item and
            /// raises the matching property-changed notifications. Items that are neither a
            /// DesignImage nor a style background are skipped.
            /// </summary>
            private static void UpdateImages(List<DesignerModel.BaseDesignItem> imageDesignItems, string imagePath, string mimeType)
            {
                foreach (DesignerModel.BaseDesignItem designItem in imageDesignItems)
                {
                    if (designItem is DesignerModel.Layout.DesignImage)
                    {
                        DesignerModel.Layout.DesignImage image = designItem as DesignerModel.Layout.DesignImage;
                        image.ImagePath.Expression = imagePath;
                        // The notification is raised after the expression is assigned, so
                        // listeners read the new value.
                        designItem.OnPropertyChanged("ImagePath");
                        // An empty or null MIME type keeps the current one. The shared-image path
                        // relies on this because it passes null.
                        if (!string.IsNullOrEmpty(mimeType))
                        {
                            image.MIMEType.Expression = mimeType;
                            image.OnPropertyChanged("MIMEType");
                        }
                    }
                    else if (designItem is DesignerModel.Facade.DesignStyleBackgroundImage)
                    {
                        DesignerModel.Facade.DesignStyleBackgroundImage styleBackgroundImage = designItem as DesignerModel.Facade.DesignStyleBackgroundImage;
                        // Style backgrounds are updated the same way as layout images, including
                        // the conditional MIME write below.
                        styleBackgroundImage.ImagePath.Expression = imagePath;
                        styleBackgroundImage.OnPropertyChanged("ImagePath");
                        if (!string.IsNullOrEmpty(mimeType))
                        {
                            styleBackgroundImage.MIMEType.Expression = mimeType;
                            styleBackgroundImage.OnPropertyChanged("MIMEType");
                        }
                    }
                }
            }
        }
        #endregion

        #region FiltersEditorCmd class
        /// <summary>
        /// Command for invoking the Filters editor.
        /// </summary>
        internal class FiltersEditorCmd : DesignerMainViewModel.UndoableMainViewModelCommand
        {
            /// <summary>
            /// The resource key passed to the base is the default undo description for this
            /// command.
            /// </summary>
            public FiltersEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditFilters")
            { }

            /// <summary>
            /// Edits the filter collection held in the property model's first value through a modal
            /// editor. The whole collection is registered as a memento first, so one undo restores
            /// the earlier filter list.
            /// </summary>
            public override void Execute(object parameter)
            {
                DesignItemPropertyModel propertyModel = parameter as DesignItemPropertyModel;
                // A missing model or an empty Values list ends the command before any undo step is
                // opened.
                if (propertyModel == null || propertyModel.Values.IsNullOrEmpty())
                {
                    return;
                }

                // Only the first value is used, so with several items in the model only the first
                // item's filters are edited.
                ICollection<DesignerModel.Facade.DesignFilter> designFilters = propertyModel.Values[0] as ICollection<DesignerModel.Facade.DesignFilter>;
                if (designFilters != null)
                {
                    using (DesignerModel.Helpers.IDocumentChangeContext undoRedoChange = RecordChanges())
                    {
                        // The memento is registered before the dialog opens, so the undo step
                        // captures the filters as they were before editing.
                        undoRedoChange.AddMementoChangeSource(propertyModel.ParentDesignItem, designFilters as DesignerModel.Helpers.IDocumentMemento);

                        View.Designer.EditFiltersWindow window = new View.Designer.EditFiltersWindow();
                        // The editor works on the design item and the current filters. The live
                        // collection is replaced only after the user confirms.
                        EditFiltersViewModel viewModel = new EditFiltersViewModel(propertyModel.ParentDesignItem, designFilters);
                        window.DataContext = viewModel;

                        if (window.ShowDialog() == true)
                        {
                            // The collection instance is cleared and refilled rather than
                            // replaced, so the parent design item keeps the same collection
                            // reference.
                            designFilters.Clear();
                            foreach (DesignerModel.Facade.DesignFilter designFilter in viewModel.Filters)
                            {
                                designFilters.Add(designFilter);
                            }

                            // Flag the Preview to refresh when needed
                            if (ViewModel.InLivePreviewMode)
                            {
                                // The flag is set only in live preview mode, which marks the
                                // preview for refresh when needed.
                                ViewModel.DesignReport.LivePreviewRefreshNeeded = true;
                            }

                            // Notifying Filters on the parent and then refreshing the grid model
                            // makes both the design surface and the property grid show the new
                            // list.
                            propertyModel.ParentDesignItem.OnPropertyChanged("Filters");
                            propertyModel.Refresh();
                        }
                    }
                }
            }
        }
        #endregion

        #region SortingEditorCmd class
        /// <summary>
        /// Command for invoking the Sorting editor.
        /// </summary>
        internal class SortingEditorCmd : DesignerMainViewModel.UndoableMainViewModelCommand
        {
            /// <summary>
            /// Sets UndoRedo_EditSorting as the undo description used by the base command.
            /// </summary>
            public SortingEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditSorting")
            { }

            /// <summary>
            /// Mirrors the filters editor for the sort list: the first property value must be a
            /// DesignSortBy collection. It is registered as a memento, edited in a modal window,
            /// and refilled in place on OK.
            /// </summary>
            public override void Execute(object parameter)
            {
                DesignItemPropertyModel propertyModel = parameter as DesignItemPropertyModel;
                if (propertyModel == null || propertyModel.Values.IsNullOrEmpty())
                {
                    return;
                }

                // If the value is not a DesignSortBy collection, for example null, nothing is
                // recorded or shown.
                ICollection<DesignerModel.Facade.DesignSortBy> designSortBys = propertyModel.Values[0] as ICollection<DesignerModel.Facade.DesignSortBy>;
                if (designSortBys != null)
                {
                    using (DesignerModel.Helpers.IDocumentChangeContext undoRedoChange = RecordChanges())
                    {
                        undoRedoChange.AddMementoChangeSource(propertyModel.ParentDesignItem, designSortBys as DesignerModel.Helpers.IDocumentMemento);

                        View.Designer.EditSortingWindow window = new View.Designer.EditSortingWindow();
                        EditSortingViewModel viewModel = new EditSortingViewModel(propertyModel.ParentDesignItem, designSortBys);
                        window.DataContext = viewModel;

                        if (window.ShowDialog() == true)
                        {
                            // The order of SortItems from the dialog becomes the order of the
                            // collection, which is the order the sort entries take.
                            designSortBys.Clear();
                            foreach (DesignerModel.Facade.DesignSortBy designSortBy in viewModel.SortItems)
                            {
                                designSortBys.Add(designSortBy);
                            }

                            // Flag the Preview to refresh when needed
                            if (ViewModel.InLivePreviewMode)
                            {
                                ViewModel.DesignReport.LivePreviewRefreshNeeded = true;
                            }

                            // The Sorts notification and the grid refresh keep the design item and
                            // the property grid in step.
                            propertyModel.ParentDesignItem.OnPropertyChanged("Sorts");
                            propertyModel.Refresh();
                        }
                    }
                }
            }
        }
        #endregion

        #region ClipboardChangedCmd class
        /// <summary>
        /// Raised when the clipboard changes, so that paste availability is checked again.
        /// </summary>
        internal class ClipboardChangedCmd : LormeNix.Reporting.ViewModel.Commands.BaseCommand<DesignerMainViewModel>
        {
            public ClipboardChangedCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
                // Asks the home tab to requery IsRdlPasteAvailable, which updates whether paste is
                // enabled for the new clipboard content.
                ViewModel.DesignerHomeTabViewModel.RequestInvalidateRequery("IsRdlPasteAvailable");
            }
        }
        #endregion

        #region NewBlockCmd class
        internal class NewBlockCmd : LormeNix.Reporting.ViewModel.Commands.BaseCommand<DesignerMainViewModel>
        {
            public NewBlockCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// Opens the report block window on a new, empty ReportBlock entity.
            /// </summary>
            public override void Execute(object parameter)
            {
                ViewModel.OpenReportBlockWindow(new BusinessEntities.ReportDefinitions.ReportBlock());
            }
        }
        #endregion

        #region ImportBlockCmd class
        internal class ImportBlockCmd : LormeNix.Reporting.ViewModel.Commands.BaseCommand<DesignerMainViewModel>
        {
            public ImportBlockCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// Starts the interactive block import with a null first argument. The imported
            /// category and block ids it returns are discarded, so this command does not act on the
            /// import result.
            /// </summary>
            public override void Execute(object parameter)
            {
                BusinessEntities.ReportDefinitions.ReportBlockCategory importedCategory = null;
                IList<Guid> importedBlockIds;
                Common.ImportHelper.InteractiveReportBlockImport(null, out importedCategory, out importedBlockIds);
            }
        }
        #endregion

        #region ExportBlockCmd class
        internal class ExportBlockCmd : LormeNix.Reporting.ViewModel.Commands.BaseCommand<DesignerMainViewModel>
        {
            public ExportBlockCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// Opens the item selection window in ExportBlock mode. The dialog result is not read
            /// here, so the export itself runs from that window's view model.
            /// </summary>
            public override void Execute(object parameter)
            {
                View.OpenDesignReportingItemWindow window = new View.OpenDesignReportingItemWindow(View.Enumerations.PersistFor.ExportBlock);
                OpenDesignReportingItemViewModel viewModel = new OpenDesignReportingItemViewModel(false, View.Enumerations.PersistFor.ExportBlock);
                window.DataContext = viewModel;
                window.ShowDialog();
            }
        }
        #endregion

        #region ReportPageSizeEditorCmd class
        /// <summary>
        /// Command for invoking the report page size editor.
        /// </summary>
        internal class ReportPageSizeEditorCmd : DesignerMainViewModel.UndoableMainViewModelCommand
        {
            /// <summary>
            /// Sets UndoRedo_EditPageSize as the undo description for page size edits.
            /// </summary>
            public ReportPageSizeEditorCmd( DesignerMainViewModel viewModel )
                : base(viewModel, "UndoRedo_EditPageSize")
            { }

            /// <summary>
            /// Queries the required page size list on every call and returns true as soon as it
            /// finds an active entry with both a height and a width. An empty list, or one where
            /// each active entry lacks a dimension, disables the command.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                // CanExecute only if there are legal size entries in the ReportingRequiredPageSize table.
                var reportPageSizes = ManagerBCMapper.Instance.GetManagerBC<BusinessManagers.SelectionLists.ReportingRequiredPageSizeManagerBC, BusinessEntities.SelectionLists.ReportingRequiredPageSize>().GetReportingRequiredPageSizes();
                foreach(BusinessEntities.SelectionLists.ReportingRequiredPageSize requiredPageSize in reportPageSizes)
                {
                    if (requiredPageSize.IsActive)
                    {
                        if (requiredPageSize.Height.HasValue)
                        {
                            if (requiredPageSize.Width.HasValue)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                // Works on the page currently selected in the designer. Without a current page,
                // nothing is recorded or shown.
                DesignerModel.Layout.DesignReportPage designReportPage = ViewModel.CurrentDesignReportPage;
                if (designReportPage != null)
                {
                    using (DesignerModel.Helpers.IDocumentChangeContext undoRedoChange = RecordChanges())
                    {
                        // The PageSize property and both dimension values are registered before
                        // the dialog, because confirming changes all three together.
                        undoRedoChange.AddPropertyChangeSource(designReportPage, "PageSize");
                        undoRedoChange.AddChangeSource(designReportPage.PageWidth);
                        undoRedoChange.AddChangeSource(designReportPage.PageHeight);

                        // The editor is seeded with the current size and the layout values of
                        // width and height.
                        EditPageSizeViewModel viewModel = new EditPageSizeViewModel(
                                                                designReportPage.PageSize,
                                                                designReportPage.PageWidth.LayoutValue,
                                                                designReportPage.PageHeight.LayoutValue);

                        View.Designer.EditPageSizeWindow window = new View.Designer.EditPageSizeWindow(View.Designer.EditPageSizeWindow.HelpContextKey.Designer);
                        window.DataContext = viewModel;
                        if (window.ShowDialog() == true)
                        {
                            // The size is assigned first, because DefineReportPageWidthAndHeight
                            // derives the width and height from the page's size and the chosen
                            // orientation.
                            ViewModel.CurrentDesignReportPage.PageSize = viewModel.SelectedPageSize;
                            ViewModel.DefineReportPageWidthAndHeight(ViewModel.CurrentDesignReportPage, viewModel.PortraitOrientation);
                            // Width and height are set by the helper call, so the notifications
                            // are raised here to refresh bindings.
                            ViewModel.CurrentDesignReportPage.OnPropertyChanged("PageWidth");
                            ViewModel.CurrentDesignReportPage.OnPropertyChanged("PageHeight");

                            // Unlike the filter and sort editors, this flag is set whether or not
                            // live preview mode is on.
                            ViewModel.DesignReport.LivePreviewRefreshNeeded = true;
                        }
                    }
                }
            }
        }
        #endregion

        #region ReportTranslationEditorCmd class
        /// <summary>
        /// Command for invoking the translations editor.
        /// </summary>
        internal class ReportTranslationEditorCmd : DesignerMainViewModel.UndoableMainViewModelCommand
        {
            /// <summary>
            /// Sets UndoRedo_EditTranslations as the undo description for the translations editor.
            /// </summary>
            public ReportTranslationEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_EditTranslations")
            { }

            /// <summary>
            /// Enabled only when a report is loaded and that report has localization.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                return ViewModel.DesignReport != null && ViewModel.DesignReport.HasLocalization;
            }

            /// <summary>
            /// Registers the current translations as a memento and opens the localization window.
            /// For a report, rather than a block, it preselects the live preview language when that
            /// language can be translated. On OK it replaces the translations, marks the report
            /// modified and refreshes any live preview.
            /// </summary>
            public override void Execute(object parameter)
            {
                DesignerModel.Layout.DesignReport designReport = ViewModel.DesignReport;
                // The collection read here is the one registered for undo, before the dialog can
                // replace it.
                EntityCollection<BusinessEntities.ReportDefinitions.ReportTranslation> currentTranslations = designReport.Translations;
                using (DesignerModel.Helpers.IDocumentChangeContext undoRedoChange = RecordChanges())
                {
                    undoRedoChange.AddMementoChangeSource(designReport, currentTranslations as DesignerModel.Helpers.IDocumentMemento);

                    ReportLocalizationWindowViewModel viewModel;
                    if (ViewModel.DesignReport.IsReportBlock)
                    {
                        // The entity is updated from the design state before the view model is
                        // built, so the window sees the current design rather than older saved
                        // data.
                        ViewModel.DesignReport.UpdateReportBlockEntity();
                        viewModel = new ReportLocalizationWindowViewModel(currentTranslations, ViewModel.DesignReport.ReportBlockEntity);
                    }
                    else
                    {
                        ViewModel.DesignReport.UpdateReportDefinitionEntity();
                        viewModel = new ReportLocalizationWindowViewModel(currentTranslations, ViewModel.DesignReport.ReportEntity);

                        // Blocks skip this branch, so preselecting the preview language applies
                        // only to full reports.
                        if (ViewModel.InLivePreviewMode && BusinessLogic.SelectionLists.ReportingLanguageBC.IsTranslatableLanguage(ViewModel.LivePreviewManager.CurrentLanguage))
                        {
                            // Initialize the selection to the current preview language.
                            viewModel.AvailableLanguages.MoveCurrentTo(ViewModel.LivePreviewManager.CurrentLanguage);
                            // Executing the selection-changed command as well as moving the
                            // current item lets the window load the texts for that language, as it
                            // would if the user had picked it.
                            viewModel.LanguageSelectionChangedCommand.Execute(ViewModel.LivePreviewManager.CurrentLanguage);
                        }
                    }

                    View.Viewer.ReportLocalizationWindow window = new View.Viewer.ReportLocalizationWindow();
                    window.DataContext = viewModel;
                    if (window.ShowDialog() == true)
                    {
                        // The property is assigned the view model's collection rather than copying
                        // entries into the existing one, and IsModified is set so the change
                        // counts as unsaved work.
                        ViewModel.DesignReport.Translations = viewModel.Translations;
                        ViewModel.DesignReport.IsModified = true;

                        if (ViewModel.InLivePreviewMode)
                        {
                            // The preview refreshes immediately here, where the filter and sort
                            // editors only set a refresh flag.
                            ViewModel.RefreshLivePreview();
                        }
                    }
                }
            }
        }
        #endregion

        #region AllowFreeDragCmd class
        internal class AllowFreeDragCmd : LormeNix.Reporting.ViewModel.Commands.BaseCommand<DesignerMainViewModel>
        {
            public AllowFreeDragCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// Always returns true. When the ribbon passes a checkable parameter, it also marks the
            /// parameter handled and mirrors AllowFreeDrag into IsChecked, so the toggle button
            /// shows the current state.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                ICheckableCommandParameter commandParameter = parameter as ICheckableCommandParameter;
                if (commandParameter != null)
                {
                    commandParameter.Handled = true;
                    commandParameter.IsChecked = ViewModel.AllowFreeDrag;
                }
                return true;
            }

            public override void Execute(object parameter)
            {
                // Each execution flips the flag, and the next CanExecute call shows the new state
                // on the button.
                ViewModel.AllowFreeDrag = !ViewModel.AllowFreeDrag;
            }
        }
        #endregion

        #region MultiContextEditorCmd class
        /// <summary>
        /// Command for invoking the allowed context types editor.
        /// </summary>
        internal class MultiContextEditorCmd : DesignerMainViewModel.UndoableMainViewModelCommand
        {
            /// <summary>
            /// The base gets an empty description because Execute passes a description chosen by
            /// property name to RecordChanges.
            /// </summary>
            public MultiContextEditorCmd(DesignerMainViewModel viewModel)
                : base(viewModel, string.Empty)
            { }

            /// <summary>
            /// Enabled only when the report has a context types descriptor that defines supported
            /// types.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                return ViewModel.DesignReport != null &&
                            ViewModel.DesignReport.ContextTypesDescriptor != null &&
                                ViewModel.DesignReport.ContextTypesDescriptor.HasSupportedTypesDefined();
            }

            /// <summary>
            /// Edits either the allowed parent context types or the allowed context types,
            /// depending on the grid property that raised the command. The chosen property sets the
            /// undo text, the help key and the update method called on OK.
            /// </summary>
            public override void Execute(object parameter)
            {
                DesignItemPropertyModel propertyModel = parameter as DesignItemPropertyModel;
                if (propertyModel != null)
                {
                    string undoRedoDescription;
                    bool primaryContextType = false;
                    
                    DesignerModel.Layout.DesignReport designReport = ViewModel.DesignReport;
                    // Any other property name returns before an undo step is opened.
                    switch(propertyModel.PropertyDescriptor.Name)
                    {
                        // AllowedParentContextTypes sets primaryContextType to true, which selects
                        // the DesignReport help key and UpdateAllowedParentContextTypes.
                        // AllowedContextTypes selects the DesignBlock help key and
                        // UpdateAllowedPrimaryContextTypes.
                        case("AllowedParentContextTypes"):
                            primaryContextType = true;
                            undoRedoDescription = "UndoRedo_EditAllowedParentContextTypes";
                            break;
                        case("AllowedContextTypes"):
                            primaryContextType = false;
                            undoRedoDescription = "UndoRedo_EditAllowedContextTypes";
                            break;
                        default:
                            return;
                    }

                    using (DesignerModel.Helpers.IDocumentChangeContext undoRedoChange = RecordChanges(undoRedoDescription))
                    {
                        // Both PrimaryContextType and the descriptor memento are registered,
                        // because either update call may change them.
                        undoRedoChange.AddPropertyChangeSource(designReport, "PrimaryContextType");
                        undoRedoChange.AddMementoChangeSource(designReport, designReport.ContextTypesDescriptor as DesignerModel.Helpers.IDocumentMemento);

                        EditMultiContextViewModel viewModel = new EditMultiContextViewModel(designReport.ContextTypesDescriptor, primaryContextType);

                        View.Designer.EditMultiContextWindow window = new View.Designer.EditMultiContextWindow(
                            primaryContextType ?
                            View.Designer.EditMultiContextWindow.HelpContextKey.DesignReport :
                            View.Designer.EditMultiContextWindow.HelpContextKey.DesignBlock);
                        window.DataContext = viewModel;

                        // On cancel nothing is written, and the change context closes on disposal
                        // with only the registered sources.
                        if (window.ShowDialog() == true)
                        {
                            if (primaryContextType)
                            {
                                designReport.UpdateAllowedParentContextTypes(viewModel.SelectedContextTypes);
                            }
                            else 
                            {
                                designReport.UpdateAllowedPrimaryContextTypes(viewModel.SelectedContextTypes);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region FindCmd class
        internal class FindCmd : LormeNix.Reporting.ViewModel.Commands.BaseCommand<DesignerMainViewModel>
        {
            public FindCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// Find is available only while a report is open.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                return ViewModel.DesignReport != null;
            }

            /// <summary>
            /// Brings the shared find tool window forward and, if its named find control is
            /// present, moves keyboard focus to the search input.
            /// </summary>
            public override void Execute(object parameter)
            {
                if (ViewModel.DesignReport != null)
                {
                    // The tool window is a field of the main view model, so every execution reuses
                    // the same window.
                    var toolWindow = ViewModel._findToolWindow;
                    toolWindow.Activate();
                    // The control is looked up by its XAML name, so renaming that element makes
                    // the lookup return null and focus is not moved.
                    var findUserControl = toolWindow.FindName("_findUserControl") as LormeNix.Reporting.View.Designer.FindUC;
                    if(findUserControl != null)
                    {
                        findUserControl.FocusOnFind();
                    }
                }
            }
        }
        #endregion

        #region ChangeSecuredStateCmd class
        internal class ChangeSecuredStateCmd : DesignerMainViewModel.UndoableMainViewModelCommand
        {
            public ChangeSecuredStateCmd(DesignerMainViewModel viewModel)
                : base(viewModel, "UndoRedo_ChangeSecuredState")
            { }

            /// <summary>
            /// Toggles the report's secured flag after the user confirms in a modal window. The
            /// property is registered for undo before the dialog opens.
            /// </summary>
            public override void Execute(object parameter)
            {
                IPropertyModel propertyModel = parameter as IPropertyModel;
                if (propertyModel == null || propertyModel.Values.IsNullOrEmpty())
                {
                    return;
                }
                // A null first value counts as not secured. A non-null value must be a boolean, or
                // the cast throws.
                bool currentSecuredValue = (propertyModel.Values[0] != null) && ((bool)propertyModel.Values[0]);

                using (DesignerModel.Helpers.IDocumentChangeContext undoRedoChange = RecordChanges())
                {
                    undoRedoChange.AddPropertyChangeSource(ViewModel.DesignReport, "IsSecured");

                    // The view model receives only the current state, to show what confirming will
                    // change.
                    ChangeReportSecurityViewModel viewModel = new ChangeReportSecurityViewModel(currentSecuredValue);

                    View.Designer.ChangeReportSecurityWindow window = new View.Designer.ChangeReportSecurityWindow();
                    window.DataContext = viewModel;
                    if (window.ShowDialog() == true)
                    {
                        // Only the dialog result is used: on OK the flag becomes the inverse of
                        // the value read before the dialog.
                        ViewModel.DesignReport.IsSecured = !currentSecuredValue;
                    }
                }
            }
        }
        #endregion

        #region DataModelKey struct
        /// <summary>
        /// Value type that groups a property category key, a property name key and a property type.
        /// Struct equality compares all three fields, and a default instance has all three null.
        /// </summary>
        internal struct DataModelKey
        {
            public string PropertyCategoryKey;
            public string PropertyNameKey;
            public Type PropertyType;
        }
        #endregion
    }
}
