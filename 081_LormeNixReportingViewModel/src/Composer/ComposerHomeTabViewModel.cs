/*
 * Backs the composer's Home tab by exposing a set of lazily created commands that act on the main
 * composer view model and its workspace selection. Most of the logic is in the delete command. It
 * finds the selected item's kind, removes it from its owning collection while the report's updates
 * are deferred, and picks a neighbouring item to select next. It also fixes the group start and
 * end flags on the stacked containers it leaves behind. The convert command builds a designer
 * report definition from the open composed report, and the preview command saves changes before
 * previewing.
 */
using System;
using System.Windows.Input;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;

namespace LormeNix.Reporting.ViewModel.Composer
{
    public class ComposerHomeTabViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Each command field stays null until its property is first read, and is then kept so that
        /// every binding gets the same command instance.
        /// </summary>
        private ICommand _cutCommand;
        private ICommand _copyCommand;
        private ICommand _pasteCommand;
        private ICommand _deleteCommand;
        private ICommand _convertToAdvancedCommand;
        private ICommand _designModeCommand;
        private ICommand _toggleModeCommand;
        private ICommand _printPreviewModeCommand;
        private ICommand _closeComposerCommand;
        //objects
        private ComposerMainViewModel _composerMainViewModel;

        #endregion

        #region Constructor

        public ComposerHomeTabViewModel(ComposerMainViewModel composerMainViewModel)
            : base()
        {
            _composerMainViewModel = composerMainViewModel;
        }

        #endregion

        #region Properties

        public ComposerMainViewModel ComposerMainViewModel
        {
            get { return _composerMainViewModel; }
        }

        public ICommand CutCommand
        {
            get
            {
                if (_cutCommand == null)
                {
                    _cutCommand = new CutCmd(this);
                }
                return _cutCommand;
            }
        }

        public ICommand CopyCommand
        {
            get
            {
                if (_copyCommand == null)
                {
                    _copyCommand = new CopyCmd(this);
                }
                return _copyCommand;
            }
        }

        public ICommand PasteCommand
        {
            get
            {
                if (_pasteCommand == null)
                {
                    _pasteCommand = new PasteCmd(this);
                }
                return _pasteCommand;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new DeleteCmd(this);
                }
                return _deleteCommand;
            }
        }

        public ICommand ConvertToAdvancedCommand
        {
            get
            {
                if (_convertToAdvancedCommand == null)
                {
                    _convertToAdvancedCommand = new ConvertToAdvancedCmd(this);
                }
                return _convertToAdvancedCommand;
            }
        }

        public ICommand DesignModeCommand
        {
            get
            {
                if (_designModeCommand == null)
                {
                    _designModeCommand = new DesignModeCmd(this);
                }
                return _designModeCommand;
            }
        }

        public ICommand ToggleModeCommand
        {
            get
            {
                if (_toggleModeCommand == null)
                {
                    _toggleModeCommand = new ToggleModeCmd(this);
                }
                return _toggleModeCommand;
            }
        }

        public ICommand PrintPreviewModeCommand
        {
            get
            {
                if (_printPreviewModeCommand == null)
                {
                    _printPreviewModeCommand = new PrintPreviewModeCmd(this);
                }
                return _printPreviewModeCommand;
            }
        }

        public ICommand CloseComposerCommand
        {
            get
            {
                if (_closeComposerCommand == null)
                {
                    // Unlike the other commands, this one is built on the main view model rather
                    // than on this tab, so closing reuses the main view model's exit behaviour.
                    _closeComposerCommand = new ComposerMainViewModel.ExitApplicationCmd(ComposerMainViewModel);
                }
                return _closeComposerCommand;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raises PropertyChanged for whatever name the caller gives, so bound views re-read that
        /// property.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }

        #endregion

        #region CutCmd

        internal class CutCmd : Commands.BaseCommand<ComposerHomeTabViewModel>
        {
            public CutCmd(ComposerHomeTabViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
            }
        }

        #endregion

        #region CopyCmd

        internal class CopyCmd : Commands.BaseCommand<ComposerHomeTabViewModel>
        {
            public CopyCmd(ComposerHomeTabViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
            }
        }

        #endregion

        #region PasteCmd

        internal class PasteCmd : Commands.BaseCommand<ComposerHomeTabViewModel>
        {
            public PasteCmd(ComposerHomeTabViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
            }
        }

        #endregion

        #region DeleteCmd

        internal class DeleteCmd : Commands.BaseCommand<ComposerHomeTabViewModel>
        {
            public DeleteCmd(ComposerHomeTabViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// Only some selections can be deleted: report block instances, alternate block
            /// containers, floating blocks, and floating block containers that are not the page's
            /// own block container. Any other selected type, or no selection, disables the command.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                ComposerItem selected = ViewModel.ComposerMainViewModel.ComposerWorkspaceViewModel.SelectedItem;
                if (selected != null)
                {
                    FloatingBlockContainer floatingBlockContainer = selected as FloatingBlockContainer;
                    if (floatingBlockContainer != null)
                    {
                        return !floatingBlockContainer.IsPageBlockContainer;
                    }
                    else
                    {
                        return selected is ReportBlockInstance || selected is AlternateBlockContainer || selected is FloatingBlock;
                    }
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                // Each branch below hands back the item that should become selected once the
                // deletion is done. The branches also report whether the stacked container list
                // was changed, so the workspace can be told to refresh it.
                ComposerItem selected = ViewModel.ComposerMainViewModel.ComposerWorkspaceViewModel.SelectedItem;
                if (selected != null)
                {
                    ComposedReport composedReport = ComposedReport.GetReport(selected);
                    ComposerItem sibling = null;
                    bool updateStackedBlocks = false;
                    // Removals and flag changes inside this block are grouped under the report's
                    // deferred update scope, which is disposed before the selection changes.
                    using (composedReport.DeferUpdates())
                    {
                        ReportBlockInstance reportBlockInstance = selected as ReportBlockInstance;
                        if (reportBlockInstance != null)
                        {
                            sibling = DeleteBlockInstance(reportBlockInstance, out updateStackedBlocks);
                        }
                        else
                        {
                            AlternateBlockContainer alternateBlockContainer = selected as AlternateBlockContainer;
                            if (alternateBlockContainer != null)
                            {
                                sibling = DeleteContainer(alternateBlockContainer, out updateStackedBlocks);
                            }
                            else
                            {
                                FloatingBlockContainer floatingBlockContainer = selected as FloatingBlockContainer;
                                if (floatingBlockContainer != null)
                                {
                                    // The page block container is skipped here as well as in
                                    // CanExecute, so invoking Execute directly still leaves it in
                                    // place.
                                    if (!floatingBlockContainer.IsPageBlockContainer)
                                    {
                                        sibling = DeleteContainer(floatingBlockContainer, out updateStackedBlocks);
                                    }
                                }
                                else
                                {
                                    FloatingBlock floatingBlock = selected as FloatingBlock;
                                    if (floatingBlock != null)
                                    {
                                        sibling = DeleteFloatingBlock(floatingBlock, out updateStackedBlocks);
                                    }
                                }
                            }
                        }
                    }

                    ComposerWorkspaceViewModel composerWorkspaceViewModel = ViewModel.ComposerMainViewModel.ComposerWorkspaceViewModel;

                    // Set after the deferred scope has ended; when no neighbour was found, sibling
                    // is null and the selection is cleared.
                    composerWorkspaceViewModel.SelectedItem = sibling;

                    if (updateStackedBlocks)
                    {
                        composerWorkspaceViewModel.RequestInvalidateRequery("StackedBlocks");
                    }
                }
            }

            /// <summary>
            /// Removes one alternative from its alternate container. If it is the only alternative,
            /// the whole container is deleted through DeleteContainer, and that call's sibling and
            /// stacked-blocks flag are returned.
            /// </summary>
            private static ComposerItem DeleteBlockInstance(ReportBlockInstance blockInstance, out bool updateStackedBlocks)
            {
                updateStackedBlocks = false;
                ComposerItem sibling = null;

                AlternateBlockContainer alternateBlockContainer = AlternateBlockContainer.GetContainer(blockInstance);
                ComposerCollection<ReportBlockInstance> reportBlocks = alternateBlockContainer.ReportBlocks;
                blockInstance.CleanUp();
                if (reportBlocks.Count == 1)
                {
                    sibling = DeleteContainer(alternateBlockContainer, out updateStackedBlocks);
                }
                else
                {
                    int index = reportBlocks.IndexOf(blockInstance);
                    if (index >= 0)
                    {
                        // The neighbour is chosen before removal: the previous item, or when
                        // deleting the first item, the one at index 1, which moves to index 0. For
                        // example, deleting A from [A, B, C] selects B, and deleting C selects B.
                        sibling = index > 0 ? reportBlocks[index - 1] : reportBlocks[1];

                        reportBlocks.RemoveAt(index);

                        //If only one block instance is left, reset report block instances, to reset primary, secondary, tertiary context and to prevent single toggle
                        if (reportBlocks.Count == 1)
                        {
                            // Example: removing B from [A, B] leaves [A], and the collection is
                            // then reset.
                            reportBlocks.Reset();
                        }
                    }
                }

                return sibling;
            }

            /// <summary>
            /// Deletes a container from wherever it lives. A container held by a floating block is
            /// removed by deleting that floating block. Otherwise the container is removed from its
            /// report part's stacked list, and the group flags of its neighbours are kept
            /// consistent. updateStackedBlocks is true only when the stacked list itself changed.
            /// </summary>
            private static ComposerItem DeleteContainer(ReportBlockContainer container, out bool updateStackedBlocks)
            {
                updateStackedBlocks = false;
                ComposerItem sibling = null;

                container.CleanUp();

                FloatingBlock floatingBlockParent = container.Parent as FloatingBlock;
                if (floatingBlockParent != null)
                {
                    // This recursion can come back to DeleteContainer for the enclosing floating
                    // container when that floating block was its last one.
                    sibling = DeleteFloatingBlock(floatingBlockParent, out updateStackedBlocks);
                }
                else
                {
                    ComposerCollection<ReportBlockContainer> stackedBlockContainers = ComposedReportPart.GetReportPart(container).StackedContainers;
                    int index = stackedBlockContainers.IndexOf(container);
                    if (index >= 0)
                    {
                        if (stackedBlockContainers.Count > 1)
                        {
                            // Same neighbour rule as for block instances. When this is the only
                            // stacked container, no sibling exists and the selection is cleared
                            // afterwards.
                            sibling = index > 0 ? stackedBlockContainers[index - 1] : stackedBlockContainers[1];

                        }
                        stackedBlockContainers.RemoveAt(index);

                        //Update group status of stacked blocks if necessary
                        if (index < stackedBlockContainers.Count || (container.IsGroupEnd && !container.IsGroupStart))
                        {
                            // A container that both starts and ends a group is a group of one, so
                            // removing it changes no neighbour flags.
                            if (container.IsGroupStart)
                            {
                                //If the deleted container was the first, the next container will be the first, but also might be the last
                                ReportBlockContainer nextBlockContainer = stackedBlockContainers[index];
                                // Example: in [X(start), Y, Z(end)], deleting X leaves [Y, Z], and
                                // Y becomes the start and takes X's group properties. If Y already
                                // starts a group, it is left as is.
                                if (!container.IsGroupEnd && !nextBlockContainer.IsGroupStart)
                                {
                                    nextBlockContainer.IsGroupStart = true;
                                    nextBlockContainer.UpdateGroupProperties(container.GroupProperties);
                                }
                            }
                            else if (container.IsGroupEnd)
                            {
                                //If the deleted container was the last, make the prior last to be the last
                                index--;
                                // Example: in [X(start), Y, Z(end)], deleting Z leaves [X, Y],
                                // index drops from 2 to 1, and Y becomes the group end.
                                if (index >= 0)
                                {
                                    stackedBlockContainers[index].IsGroupEnd = true;
                                }
                            }
                        }
                        updateStackedBlocks = true;
                    }
                }

                return sibling;
            }

            /// <summary>
            /// Removes one floating block from its floating container. The selection target is the
            /// neighbouring floating block's AlternateBlock, not the floating block itself.
            /// </summary>
            private static ComposerItem DeleteFloatingBlock(FloatingBlock floatingBlock, out bool updateStackedBlocks)
            {
                updateStackedBlocks = false;
                ComposerItem sibling = null;

                FloatingBlockContainer floatingBlockContainer = FloatingBlockContainer.GetFloatingContainer(floatingBlock);
                ComposerCollection<FloatingBlock> floatingBlocks = floatingBlockContainer.FloatingBlocks;
                floatingBlock.CleanUp();
                int index = floatingBlocks.IndexOf(floatingBlock);
                if (index >= 0)
                {
                    if (floatingBlocks.Count > 1)
                    {
                        sibling = floatingBlocks[index > 0 ? index - 1 : 1].AlternateBlock;
                    }

                    // When the last floating block goes, a non-page container is deleted as a
                    // whole, which may change the stacked list. A page container keeps existing
                    // and only loses the block. Its sibling stays null, so the selection is
                    // cleared.
                    if (floatingBlocks.Count == 1 && !floatingBlockContainer.IsPageBlockContainer)
                    {
                        DeleteContainer(floatingBlockContainer, out updateStackedBlocks);
                    }
                    else
                    {
                        floatingBlocks.RemoveAt(index);
                    }
                }

                return sibling;
            }
        }

        #endregion

        #region ConvertToAdvancedCmd

        internal class ConvertToAdvancedCmd : Commands.BaseCommand<ComposerHomeTabViewModel>
        {
            public ConvertToAdvancedCmd(ComposerHomeTabViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                // Conversion needs an open report; without one, ComposedReport would have nothing
                // to compile.
                return ViewModel.ComposerMainViewModel.ReportOpen;
            }

            public override void Execute(object parameter)
            {
                ComposedReport composedReport = ViewModel.ComposerMainViewModel.ComposedReport;
                // Compiles the composed report into a template string, which becomes the template
                // of a new, separate report definition. The composed report itself is not changed
                // here.
                string template = ComposerModel.ReportCompiler.ConvertComposedReport(composedReport);

                BusinessEntities.ReportDefinitions.ReportDefinition reportDefinition = new BusinessEntities.ReportDefinitions.ReportDefinition();
                string nameFormat = Resources.ReportingResourceHelper.GetResourceString("ComposerModel_ConvertedReportNameFormat");
                // The new name comes from a localized format string applied to the composed
                // report's name, formatted with the current UI culture.
                reportDefinition.Name = string.Format(System.Globalization.CultureInfo.CurrentUICulture, nameFormat, composedReport.Name);
                reportDefinition.Description = composedReport.Description;
                reportDefinition.SharedImage = composedReport.SharedImage;
                reportDefinition.SharedImageId = composedReport.SharedImageId;
                reportDefinition.Template = template;
                reportDefinition.PrimaryRequiredDataContextType = composedReport.PrimaryContextType;
                // The composed report's block context type becomes the definition's secondary
                // required context.
                reportDefinition.SecondaryRequiredDataContextType = composedReport.BlockContextType;
                reportDefinition.MultiContext = composedReport.Entity.MultiContext;
                bool hasUnit;
                bool hasLocalization;
                bool hasCriSettings;
                bool hasSettings;
                // Scans the definition to find out whether it needs units, localization and
                // settings, and fills the four flags used below.
                LormeNix.Reporting.Helper.ReportEngine.ReportEngineHelper.LoadReportDefinitionNeeds(reportDefinition, out hasUnit, out hasLocalization, out hasCriSettings, out hasSettings);
                //The report is the composer format, so don't just base this on the presence of token since those might be formatted due to settings
                reportDefinition.UsesLocalization = hasLocalization;
                reportDefinition.UsesUnits = hasUnit;
                reportDefinition.HasCriSettings = hasCriSettings;
                reportDefinition.HasSettings = hasSettings;

                // Opens a designer window for the new definition, passing on the report's
                // categories, its secured state and the main view model.
                Designer.WindowManager.Instance.CreateWindow(reportDefinition, composedReport.Categories, ViewModel.ComposerMainViewModel, true, composedReport.IsSecured);
            }
        }

        #endregion

        #region DesignModeCmd

        internal class DesignModeCmd : Commands.BaseCommand<ComposerHomeTabViewModel>
        {
            public DesignModeCmd(ComposerHomeTabViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
            }
        }

        #endregion

        #region PrintPreviewModeCmd

        internal class PrintPreviewModeCmd : Commands.BaseCommand<ComposerHomeTabViewModel>
        {
            #region Constructor

            public PrintPreviewModeCmd(ComposerHomeTabViewModel viewModel)
                : base(viewModel)
            { }

            #endregion

            #region Methods

            public override bool CanExecute(object parameter)
            {
                return ViewModel.ComposerMainViewModel.ReportOpen;
            }

            public override void Execute(object parameter)
            {
                //Check if the user wants to save changes before previewing the report
                ComposerMainViewModel composerMainViewModel = ViewModel.ComposerMainViewModel;
                // A modified report must be saved before preview. If Save returns false, the
                // preview is skipped and the unsaved changes stay in the composer.
                if (composerMainViewModel.ComposedReport.IsModified)
                {
                    if (!composerMainViewModel.Save(false))
                    {
                        return;
                    }
                }

                // Previews by the report's name with the main view model's context data
                // descriptor, so the saved version of the report is the one shown.
                composerMainViewModel.PreviewHelper.PreviewReport(composerMainViewModel.ComposedReport.Name, false, composerMainViewModel.ContextDataDescriptor);
            }

            #endregion
        }

        #endregion

        #region ToggleModeCmd

        internal class ToggleModeCmd : Commands.BaseCommand<ComposerHomeTabViewModel>
        {
            public ToggleModeCmd(ComposerHomeTabViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
            }
        }

        #endregion
    }
}
