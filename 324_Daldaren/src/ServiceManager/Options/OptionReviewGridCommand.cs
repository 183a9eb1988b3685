/*
 * Lets the user pick options, elevations or an option container and lays their drawings out as a
 * review grid in the job, or clears that grid when one is already showing. StartCommand chooses
 * the path from Manager.OptionReviewGridActive. With a grid active, the ClearGrid state empties
 * OptionReviewContainer on the next step. Otherwise the SelectOptions state shows a modal
 * selection form, and CommandStepUserResults reads its result: the chosen IDs are stored on the
 * manager, each option is activated in turn so it has a drawing buffer, and CreateOptionReviewGrid
 * turns those buffers into rows of OptionPreview cells with one column per elevation. Every
 * finishing path ends in Done, which completes the step and aborts the command.
 */
using LormeNix.DisplayProperties;
using LormeNix.EntityType.BusinessServices.TruSys;
using LormeNix.Shared.BusinessEntities;
using ObserverNotifications;
using Daldaren.EntityManager;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Interfaces.Helpers.IntegrationInterfaces.Analytics;
using Daldaren.Interfaces.Helpers.IntegrationInterfaces.Job;
using Daldaren.Interfaces.Helpers.IntegrationInterfaces.Material;
using Daldaren.Interfaces.Helpers.IntegrationInterfaces.Shared;
using Daldaren.Interfaces.Helpers.IntegrationInterfaces.Truss;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DrawingPrimitives.Addendums;
using Daldaren.Shared.HandlerInterfaces;
using Daldaren.Shared.MessageUI;
using Daldaren.Shared.Provider.Interface;
using Daldaren.Shared.Provider.Interface.AccessSecurityHandling;
using Daldaren.Utilities;
using Shared.BusinessEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Globals;
using System.Drawing;
using Daldaren.Engineering.v3;
using LormeNix.EntityType.BusinessServices.Pooling;

namespace Daldaren.ServiceManager.Options
{
    internal class OptionReviewGridCommand : BaseCommand
    {
        /// <summary>
        /// Margin added on each side of the combined world bounds before the grid is filled. For
        /// example, bounds of 100 by 50 at (0,0) become 106 by 56 at (-3,-3).
        /// </summary>
        private const float CellBoundryBuffer = 3;
        private enum OptionReviewGridCommandState
        {
            Done,
            SelectOptions,
            ClearGrid
        }
        /// <summary>
        /// Current step of the command. StartCommand sets it, and every completing or cancelling
        /// path moves it to Done.
        /// </summary>
        private OptionReviewGridCommandState commandState;

        public OptionReviewGridCommand(int cmdID, IJobPortalEx jobPortal, OptionsManager manager) : base(cmdID, jobPortal, manager)
        {
        }

        private OptionsManager Manager { get { return EntityManager as OptionsManager; } }

        public override bool StartCommand(ViewType viewType)
        {
            // Running the command while a review grid is active clears the grid instead of
            // offering the selection form, so the same command toggles the grid on and off.
            if (Manager.OptionReviewGridActive) { commandState = OptionReviewGridCommandState.ClearGrid; }
            else { commandState = OptionReviewGridCommandState.SelectOptions; }
            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            // The state handler fills in the base step. In Done the step is marked completed and
            // the command is aborted, so no further steps are requested.
            CommandStep step = base.GetNextCommandStep();
            switch (commandState)
            {
                case OptionReviewGridCommandState.SelectOptions:
                    SelectOptions_GetNextCommandStep(step);
                    break;
                case OptionReviewGridCommandState.ClearGrid:
                    ClearGrid_GetNextCommandStep(step);
                    break;
                case OptionReviewGridCommandState.Done:
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Completed;
                    JobPortal.AbortCommand();
                    break;
            }
            return step;
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            // Only the selection form produces user results. In ClearGrid or Done nothing is
            // consumed and false is returned.
            if (commandState == OptionReviewGridCommandState.SelectOptions) { return SelectOptions_CommandStepUserResults(step); }
            return false;
        }


        #region SelectOptions

        private void SelectOptions_GetNextCommandStep(CommandStep step)
        {
            // The IDs stored from the previous OK, along with the active option, are passed to
            // GetExportProperties when the form's properties are built.
            DisplayExportOptionProperties props = OptionsHelper.GetExportProperties(JobPortal.Job, Manager.ActiveOption, Manager.ReviewGridCommandProperties.PreviouslySelectedOptionsForReviewGrid, true);
            props.OptionDialogDisplayMode = DisplayExportOptionProperties.DialogDisplayMode.SelectForReviewGrid;
            PropertyGridDesignedFormStyle form = new PropertyGridDesignedFormStyle("Select Options for Review", props, typeof(SelectOptionsDlg));
            step.ModalGridStyle = form;
        }

        /// <summary>
        /// Records the user's selection of options for the review grid (from the form that was launched from SelectOptions_GetNextCommandStep())
        /// </summary>
        private bool SelectOptions_CommandStepUserResults(CommandStep step)
        {
            // Button values other than OK and Cancel leave the state at SelectOptions and return
            // false. OK does the same when the form properties are not
            // DisplayExportOptionProperties.
            if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.OK)
            {
                if (step.ModalGridStyle.Properties is DisplayExportOptionProperties props)
                {
                    List<object> selected = new List<object>();
                    OptionsManager.AssembleSelectedOptionsListRecursive(props.OptionContainer, selected);

                    // An empty selection skips both the stored IDs and the grid, but the command
                    // still ends as completed.
                    if (selected.Any())
                    {
                        // Only entries that are IEntity contribute IDs. The new set replaces the
                        // previous one rather than merging with it.
                        Manager.ReviewGridCommandProperties.PreviouslySelectedOptionsForReviewGrid
                            = selected.OfType<IEntity>().Select(e => e.ID).ToHashSet();

                        // When the only selection is already the active option, or nothing is
                        // active and the selection is the container, refreshing the current buffer
                        // is enough and no option switching is needed.
                        if (selected.Count == 1 && (Manager.ActiveOption == selected.First() || (Manager.ActiveOption == null && selected.First() is OptionContainer)))
                        {
                            Manager.UpdateOptionDrawingBuffer();
                        }
                        else
                        {
                            // Each selected option is activated because CreateOptionReviewGrid
                            // reads OptionDrawingBuffer, and any entry whose buffer is null is
                            // left out of the grid.
                            IOption cachedOption = Manager.ActiveOption;
                            foreach (IOption option in selected.OfType<IOption>())
                            {
                                Manager.RequestOptionActivation(option);
                                JobPortal.UpdateAllViewRouters(false);
                                JobPortal.CurrentView.GetDrawingBuffer();       //cache option drawing buffers
                            }
                            if (Manager.ActiveOption != cachedOption)        // restore cached active option if it changed above
                            {
                                Manager.RequestOptionActivation(cachedOption);
                                JobPortal.UpdateAllViewRouters(false);
                                JobPortal.CurrentView.GetDrawingBuffer();   //cache option drawing buffers
                            }
                        }


                        AddOptionsPreviewsToJob(selected);
                    }

                    // Completion is signalled here. The next GetNextCommandStep then runs in Done
                    // and aborts the command.
                    commandState = OptionReviewGridCommandState.Done;
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Completed;
                }
            }
            else if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.Cancel)
            {
                commandState = OptionReviewGridCommandState.Done;
                step.CommandCurrentStatus = CommandStep.CommandStatus.Canceled;
                JobPortal.AbortCommand();
            }
            return commandState == OptionReviewGridCommandState.Done;
        }

        private void AddOptionsPreviewsToJob(IEnumerable<Object> optionsToExport)
        {
            // The returned bounds are the union of the world bounds of every preview, which are
            // then padded by CellBoundryBuffer.
            var grid = CreateOptionReviewGrid(optionsToExport, out RectangleF gridBounds);
            gridBounds.Inflate(CellBoundryBuffer, CellBoundryBuffer);
            JobPortal.Job.OptionReviewContainer.FillReviewGrid(grid, gridBounds);
        }

        /// <summary>
        /// Returns a map from row name to an array with one slot per distinct elevation, ordered by
        /// name, where empty slots stay null. For example, elevations B and A plus single option X
        /// on A give columns [A, B]. Row _elevation then holds both elevation previews, and row X
        /// holds [preview, null].
        /// </summary>
        private Dictionary<string, IOptionPreview[]> CreateOptionReviewGrid(IEnumerable<Object> selected, out RectangleF bounds)
        {
            Dictionary<string, IOptionPreview[]> result = new Dictionary<string, IOptionPreview[]>();
            RectangleF gridBounds = RectangleF.Empty;
            bool hasGridBounds = false;

            // Get a list of all involved elevations
            List<string> elevations = new List<string>();
            // Only the first option container in the selection is used. It supplies its primary
            // elevation as a column and its own cell in the _elevation row.
            IOptionContainer masterContainer = selected.OfType<IOptionContainer>().FirstOrDefault();
            foreach (var elevName in selected.OfType<IOption>().Select(o => o.Properties.OptionType == OptionType.Elevation ? o.Properties.Name : o.ElevationName))
            {
                elevations.Add(elevName);
            }
            if (masterContainer != null) { elevations.Add(masterContainer.Properties.PrimaryElevationName); }
            // Elevations are made distinct and sorted so that each one has a single, stable column
            // index for the IndexOf lookup below.
            elevations = elevations.Distinct().OrderBy(e => e).ToList();
            int elevationCount = elevations.Count;

            // Local helper that shares gridBounds, hasGridBounds and result with the enclosing
            // method. An entry without a drawing buffer adds neither a cell nor bounds.
            void CreatePreviewInDictionary(IProvideOptionDrawingBuffer optn, string rowName, string elevation)
            {
                if (optn.OptionDrawingBuffer != null)
                {
                    // hasGridBounds keeps RectangleF.Empty out of the union, which would otherwise
                    // pull the origin into the bounds.
                    gridBounds = hasGridBounds ? RectangleF.Union(gridBounds, optn.OptionDrawingBuffer.WorldBounds) : optn.OptionDrawingBuffer.WorldBounds;
                    hasGridBounds = true;
                    // Rows are created on first use with a full-width array. A later entry for the
                    // same row and elevation overwrites the earlier one.
                    if (!result.ContainsKey(rowName)) { result.Add(rowName, new OptionPreview[elevationCount]); }
                    result[rowName][elevations.IndexOf(elevation)] = new OptionPreview(optn);
                }
            }

            var selectedOptions = selected.OfType<IOption>().ToList();
            foreach (Option elev in selectedOptions.Where(o => o.Properties.OptionType == OptionType.Elevation))
            {
                CreatePreviewInDictionary(elev, "_elevation", elev.Properties.Name);
            }
            // Single options are placed in rows by abbreviation and combos by their abbreviation
            // without elevation, so the same option across several elevations lines up in one row.
            foreach (Option opt in selectedOptions.Where(o => o.Properties.OptionType == OptionType.Single))
            {
                CreatePreviewInDictionary(opt, opt.Properties.Abbreviation, opt.ElevationName);
            }
            foreach (OptionCombo combo in selectedOptions.Where(o => o.Properties.OptionType == OptionType.Combo))
            {
                CreatePreviewInDictionary(combo, combo.GetAbbreviationWithoutElevation(), combo.ElevationName);
            }
            if (masterContainer != null)
            {
                CreatePreviewInDictionary(masterContainer, "_elevation", masterContainer.Properties.PrimaryElevationName);
            }
            bounds = gridBounds;
            return result;
        }

        #endregion SelectOptions

        private void ClearGrid_GetNextCommandStep(CommandStep step)
        {
            // Clearing needs no user input, so the command completes and aborts within this one
            // step.
            JobPortal.Job.OptionReviewContainer.ClearPreviews();
            commandState = OptionReviewGridCommandState.Done;
            step.CommandCurrentStatus = CommandStep.CommandStatus.Completed;
            JobPortal.AbortCommand();
        }
    }
    /// <summary>
    /// Holds the IDs chosen on the last OK. SelectOptions_CommandStepUserResults writes them, and
    /// they are read back when the next selection form is built.
    /// </summary>
    internal struct OptionReviewGridCommandProperties
    {
        internal HashSet<Guid> PreviouslySelectedOptionsForReviewGrid { get; set; }
    }

    /// <summary>
    /// Serialized except for the cached buffer, which is rebuilt from rootOption on first access
    /// after deserialization.
    /// </summary>
    [Serializable]
    public class OptionPreview : IOptionPreview
    {
        private IProvideOptionDrawingBuffer rootOption;
        [NonSerialized] private DrawingBuffer cachedDrawingBuffer;

        /// <summary>
        /// Builds the cache on first access from the root option's buffer, or as an empty buffer
        /// when the root has none. Each get returns a new DrawingBuffer built from the cache. Once
        /// set, the cache is not refreshed if the root option's buffer changes.
        /// </summary>
        public DrawingBuffer CachedDrawingBuffer 
        {
            get
            {
                if (cachedDrawingBuffer == null)
                {
                    if (rootOption.OptionDrawingBuffer == null)
                    {
                        cachedDrawingBuffer = new DrawingBuffer();
                    }
                    else
                    {
                        cachedDrawingBuffer = new DrawingBuffer(rootOption.OptionDrawingBuffer);
                    }
                }
                return new DrawingBuffer(cachedDrawingBuffer);
            }
        }

        public OptionPreview(IProvideOptionDrawingBuffer rootOption)
        {
            this.rootOption = rootOption;
        }
        /// <summary>
        /// Name is read from the root option on each access rather than captured at construction.
        /// </summary>
        public string Name { get { return rootOption.EntityName; } }

    }

}
