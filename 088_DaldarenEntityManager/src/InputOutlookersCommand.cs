/*
 * Places outlooker framing on the roof's raked and inclined overhang lines, either automatically
 * or one group at a time with the user. StartCommand sets the first state, and every
 * GetNextCommandStep call runs the handler chosen by _inputState; mouse clicks and property-grid
 * results only change that state, which takes effect on the next step. ProcessPlaceOutlookersStep
 * collects groups of overhang lines and registers them in the AutoFrameManager's interaction
 * aggregator, then either builds and adds outlookers for every group or hands over to
 * MoveOutlookerDataIterator, which walks the aggregator entries through
 * LocationOfAutoFrameSelection. The handlers share that index, the manager's CurrentOutlookers
 * list and the cached grid properties. Both paths end in DoneOutlookersCommandStep, which cleans
 * up and calls Abort to report completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using Daldaren.Entity;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
    using Configuration = LormeNix.Settings.Configuration; // namespace Daldaren.Configuration would hide the enum here
    /// <summary>
    /// Interactive command driven by the host through StartCommand, GetNextCommandStep,
    /// MouseButton, CommandStepUserResults and InputEvent.
    /// </summary>
    class InputOutlookersCommand : BaseCommand
    {
        /// <summary>
        /// Each value picks the handler InputOutlookersCommandStep runs on the next command step.
        /// </summary>
        private enum OutlookerInputState
        {
            Done,
            InteractiveStandBy,
            ProcessPlaceOutlookers,
            InteractivePlaceOutlookers,
            InteractiveSkipOutlookers,
            InteractiveSetupOutlookers,
            InteractiveExistingOutlookersStandBy,
            /// <summary>
            /// Set just before JobPortal.CurrentView.ForceNextCommandStep so that the forced step
            /// is simply marked complete.
            /// </summary>
            ForceCommandStep_MarkStepComplete,
            ValleyBlockingComplete
        }

        public delegate void OutlookerCommandCompleteDelegate();
        /// <summary>
        /// Written by nearly every handler; read by the dispatcher, the mouse and grid handlers,
        /// and the guards in MarkStepCompleteForceCommandStep and DoneOutlookersCommandStep.
        /// </summary>
        private OutlookerInputState _inputState;
        /// <summary>
        /// Holds the step being built; ProcessPlaceOutlookersStep and DoneOutlookersCommandStep
        /// take it by ref and may replace it with the valley blocking command's step.
        /// </summary>
        private CommandStep _currentStep;
        private IInteractiveSelectionManager _interactiveSelectionManager;        

        /// <summary>
        /// Passed to GableEndBracingHelper.InputGableEndDiagonalBracing when gable end bracing runs
        /// after valley blocking.
        /// </summary>
        private HashSet<IAllowGableEndBracing> _gableTrussesBeingBraced = new HashSet<IAllowGableEndBracing>();
        private DisplayOutlookerFramingProperties selectedOutlookersProps;

        /// <summary>
        /// Uses an as-cast, so it yields null if EntityManager is not an AutoFrameManager; every
        /// handler here dereferences it.
        /// </summary>
        private AutoFrameManager AutoFrameManager
        {
            get { return EntityManager as AutoFrameManager; }
        }

        /// <summary>
        /// Returns the selection manager itself, so highlight calls and selection calls reach the
        /// same object.
        /// </summary>
        private IInteractiveHighlightManager interactiveHighlightManager
        {
            get { return _interactiveSelectionManager; }
        }

        /// <summary>
        /// Filled by InteractiveSetupOutlookersCommandStep with the group at the current index and
        /// emptied by ClearOutlookersInputData.
        /// </summary>
        private List<Entity.TrussSetGeometricLine> currentSetRakedOverhangs = new List<Entity.TrussSetGeometricLine>();

        /// <summary>
        /// Lazily builds the default grid properties: the job's base outlooker properties with
        /// overhang and span materials taken from the VergeSprocket similar-material selection, in
        /// input mode and with the parapets option hidden. Setting the field to null makes the next
        /// access rebuild these defaults.
        /// </summary>
        private DisplayOutlookerFramingProperties SelectedOutlookersProps
        {
            get
            {
                if (selectedOutlookersProps == null)
                {
                    OutlookerFramingProperties oflProps = JobPortal.Job.CreatePropertiesType<DisplayOutlookerFramingProperties>().GetBaseProperties() as OutlookerFramingProperties;
                    var materialSelection = Entity.TrussUtilities.GetTrussMaterialSelectionProperties(JobPortal.Job);
                    var similarMaterial = materialSelection.GetSimilarMaterialProperties(TrussMaterialTypes.VergeSprocket);
                    var defaultOverhangMaterial = similarMaterial.GetSelectedMaterialForMemberType(TrussMemberTypes.VergeSprocketOverhang.ToEntityTypeMember());
                    var defaultHangingWallMaterial = similarMaterial.GetSelectedMaterialForMemberType(TrussMemberTypes.VergeSprocketSpan.ToEntityTypeMember());

                    oflProps.VergeOverhangMaterial = DesignMaterialSelection.NewInstance(defaultOverhangMaterial.ApplicationCategory, defaultOverhangMaterial as DesignMaterialSelection);
                    oflProps.VergeSpanMaterial = DesignMaterialSelection.NewInstance(defaultHangingWallMaterial.ApplicationCategory, defaultHangingWallMaterial as DesignMaterialSelection);

                    selectedOutlookersProps = new DisplayOutlookerFramingProperties(oflProps);
                    selectedOutlookersProps.IsInInputMode = true;
                    selectedOutlookersProps.IsParapetsOptionVisible = false;
                }

                return selectedOutlookersProps;
            }
        }

        /// <summary>
        /// Cached on first use through AFProgramSettings, so one command instance reads the program
        /// setting only once.
        /// </summary>
        private AutoFrameProgramSettings programSettings;

        private AutoFrameProgramSettings AFProgramSettings
        {
            get
            {
                if (programSettings == null)
                {
                    programSettings = (AutoFrameProgramSettings)LormeNix.DisplayProperties.ProgramSettings.GetProgramSetting(typeof(AutoFrameProgramSettings));
                }

                return programSettings;
            }
        }

        /// <summary>
        /// When set, Abort calls it instead of clearing the manager's current command.
        /// </summary>
        public OutlookerCommandCompleteDelegate OutlookerCommandCompleteHandler { get; set; }

        /// <summary>
        /// The selection manager is kept for highlight cleanup and also serves as the highlight
        /// manager.
        /// </summary>
        public InputOutlookersCommand(int cmdID, IJobPortalEx theJobPortal, AutoFrameManager parentManager, IInteractiveSelectionManager selectionMgr) :
                                                            base(cmdID, theJobPortal, parentManager)
        {
            _interactiveSelectionManager = selectionMgr;
        }

        /// <summary>
        /// The view type is not used; the first GetNextCommandStep will run the automatic
        /// processing pass.
        /// </summary>
        public override bool StartCommand(ViewType viewType)
        {
            _inputState = OutlookerInputState.ProcessPlaceOutlookers;
            return true;
        }

        /// <summary>
        /// The step is stored in _currentStep before dispatch because some handlers replace
        /// _currentStep through ref, and the replaced object is what gets returned.
        /// </summary>
        public override CommandStep GetNextCommandStep()
        {
            _currentStep = new CommandStep();
            InputOutlookersCommandStep(_currentStep);
            return _currentStep;
        }

        /// <summary>
        /// Only the two stand-by states react: a left click moves to placing and a right click
        /// moves to skipping; the work itself happens on the next command step.
        /// </summary>
        public override bool MouseButton(UserInput info)
        {
            bool processedInput = false;

            if (info.LeftButtonDown)
            {
                switch (_inputState)
                {
                    case OutlookerInputState.InteractiveStandBy:
                    case OutlookerInputState.InteractiveExistingOutlookersStandBy:
                        {
                            _inputState = OutlookerInputState.InteractivePlaceOutlookers;
                        processedInput = true;
                        break;
                    }
                }
            }
            else if (info.RightButtonDown)
            {
                switch (_inputState)
                {
                    case OutlookerInputState.InteractiveStandBy:
                    case OutlookerInputState.InteractiveExistingOutlookersStandBy:
                        {
                            _inputState = OutlookerInputState.InteractiveSkipOutlookers;
                        processedInput = true;
                        break;
                    }
                }
            }

            return processedInput;
        }

        /// <summary>
        /// Grid edits are only taken in InteractiveStandBy; in the existing-outlookers stand-by
        /// state they are not processed and false is returned.
        /// </summary>
        public override bool CommandStepUserResults(CommandStep step)
        {
            bool processedInput = false;

            switch (_inputState)
            {
                case OutlookerInputState.InteractiveStandBy:
                    {
                        InteractivePlaceOutlookersUserResults(step);
                    processedInput = true;
                    break;
                }
            }

            return processedInput;
        }

        /// <summary>
        /// Escape ends the whole command through Abort; every other input event is left to the
        /// caller.
        /// </summary>
        public override bool InputEvent(UserInput info)
        {
            if (info.EventDetails == UserInput.InputEvent.Escape)
            {
                Abort();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Interactive preview entities are removed and the job is marked changed before completion
        /// is reported, then the base abort runs.
        /// </summary>
        public override bool Abort()
        {
            CleanUp();

            if (OutlookerCommandCompleteHandler != null)
            {
                OutlookerCommandCompleteHandler();
            }
            else
            {
                AutoFrameManager.ClearCurrentCommand();
            }

            return base.Abort();
        }

        #region Input Processing
        /// <summary>
        /// ProcessPlaceOutlookers and Done receive _currentStep by ref instead of step so that a
        /// replacement step reaches GetNextCommandStep's return value.
        /// </summary>
        private void InputOutlookersCommandStep(CommandStep step)
        {
            switch (_inputState)
            {

                case OutlookerInputState.ProcessPlaceOutlookers:
                    ProcessPlaceOutlookersStep(ref _currentStep);
                    break;

                case OutlookerInputState.InteractiveSetupOutlookers:
                    InteractiveSetupOutlookersCommandStep(step);
                    break;

                case OutlookerInputState.InteractiveExistingOutlookersStandBy:
                    InteractiveExistingOutlookersStandByCommandStep(step);
                    break;

                case OutlookerInputState.InteractiveStandBy:
                    InteractiveStandByCommandStep(step);
                    break;

                case OutlookerInputState.InteractivePlaceOutlookers:
                    InteractivePlaceOutlookersCommandStep(step);
                    break;

                case OutlookerInputState.InteractiveSkipOutlookers:
                    InteractiveSkipOutlookersCommandStep(step);
                    break;

                case OutlookerInputState.ForceCommandStep_MarkStepComplete:
                    step.CommandCurrentStatus = CommandStep.CommandStatus.StepComplete;
                    break;

                case OutlookerInputState.Done:
                    DoneOutlookersCommandStep(ref _currentStep);
                    break;
            }
        }

        /// <summary>
        /// A status already set to StepComplete, as the place step does before advancing, is kept;
        /// otherwise Unknown leaves the step waiting for user input.
        /// </summary>
        private void InteractiveStandByCommandStep(CommandStep step)
        {
            _inputState = OutlookerInputState.InteractiveStandBy;

            if (step.CommandCurrentStatus != CommandStep.CommandStatus.StepComplete)
            {
                step.CommandCurrentStatus = CommandStep.CommandStatus.Unknown;
            }

            step.Prompt = Strings.Text(Strings.ID.IDS_Outlooker_InteractiveStandByPrompt);
        }

        /// <summary>
        /// Same status rule as the plain stand-by step, with a prompt for outlookers that already
        /// exist.
        /// </summary>
        private void InteractiveExistingOutlookersStandByCommandStep(CommandStep step)
        {
            _inputState = OutlookerInputState.InteractiveExistingOutlookersStandBy;

            if (step.CommandCurrentStatus != CommandStep.CommandStatus.StepComplete)
            {
                step.CommandCurrentStatus = CommandStep.CommandStatus.Unknown;
            }

            step.Prompt = Strings.Text(Strings.ID.IDS_Outlooker_InteractiveExistingOutlookerStandByPrompt);
        }

        /// <summary>
        /// Entry pass: gathers overhang groups, registers them after the aggregator's existing
        /// entries, and either builds all of them now or starts interactive walking over them.
        /// </summary>
        private void ProcessPlaceOutlookersStep(ref CommandStep step)
        {
            // Clearing also drops the cached grid properties, so the grid below shows freshly
            // built defaults.
            ClearOutlookersInputData();
            AutoFrameManager.SetHardwareCursorExt(InteractiveCursorPrimitive.HardwareCursorType.Wait);

            interactiveHighlightManager.EndAutoLineHighlights();

            step.ModelessGridStyle = new LormeNix.DisplayProperties.PropertyGridSingleObjectStyle(SelectedOutlookersProps.DisplayPropertyName, SelectedOutlookersProps);

            List<List<TrussSetGeometricLine>> rakedOverhangSetList = GetRakedOverhangLines();

            // The index starts at the last existing entry, so new groups get the following
            // indices; with 3 existing entries the index becomes 2 and the groups are added under
            // 3, 4 and 5.
            this.AutoFrameManager.LocationOfAutoFrameSelection = this.AutoFrameManager.AutoframeInteractionAggregator.GetAutoFrameSelectionCount() - 1;
            int counter = this.AutoFrameManager.LocationOfAutoFrameSelection;                                                              
            foreach (var roSet in rakedOverhangSetList)
            {
                ++counter;                                                                                
                this.AutoFrameManager.AutoframeInteractionAggregator.AddRakedOverhangs(counter, roSet);
            }

            foreach (var setRakedOverhangs in rakedOverhangSetList)
            {
                // In the interactive setting nothing is built here: the index moves to the first
                // new group and the iterator takes over, returning on the first pass through the
                // loop.
                if (AFProgramSettings.OutlookerInputInteraction == AutoFrameProgramSettings.FillGapInteraction.InteractiveButOutlookerAll)
                {
                    this.AutoFrameManager.SetHardwareCursorExt(InteractiveCursorPrimitive.HardwareCursorType.Arrow);
                    ++this.AutoFrameManager.LocationOfAutoFrameSelection;
                    MoveOutlookerDataIterator(step, true);                    
                    return;
                }

                // Automatic path: the index moves to this group's entry, outlookers are built with
                // messages allowed, added to the level of their backspan support, announced with
                // their internal entities, and given labels.
                ++this.AutoFrameManager.LocationOfAutoFrameSelection;                
                CreateOutlookersFramings(this.AutoFrameManager.AutoframeInteractionAggregator.GetRakedOverhangsSelection(this.AutoFrameManager.LocationOfAutoFrameSelection), false);

                foreach (OutlookerFraming outlookerFraming in this.AutoFrameManager.CurrentOutlookers)
                {
                    outlookerFraming.BackspanSupport.ContainingLevel.AddEntity(outlookerFraming);
                    outlookerFraming.Parent.EntityChanged(outlookerFraming);
                    foreach (IEntity entity in outlookerFraming.InternalEntities)
                    {
                        outlookerFraming.EntityAdded(entity);
                    }
                    // Always just create all the labels for AutoMode
                    new OutlookerFabricator(outlookerFraming, JobPortal).CreateAllLabels();
                }

                // Replaces this index's raked overhang entry with the built outlookers.
                this.AutoFrameManager.AutoframeInteractionAggregator.SwapRakedOverhangsWithOutlookers(this.AutoFrameManager.LocationOfAutoFrameSelection, this.AutoFrameManager.CurrentOutlookers);
            }

            AutoFrameManager.SetHardwareCursorExt(InteractiveCursorPrimitive.HardwareCursorType.Arrow);

            // Under this configuration, valley blocking follows at once: the step is forced
            // complete, replaced by the valley blocking command's first step, then forced again.
            if(ProgramConfiguration.IsCurrentConfiguration(Configuration.Galtenix_Strong_Tie__DALTATO__RallaNo__RallaNo_AutoValley))
            {
                MarkStepCompleteForceCommandStep();
                AutoValleyBlockingCommand autoValleyBlockingCommand = new AutoValleyBlockingCommand(CommandID, JobPortal, AutoFrameManager, this);
                step = autoValleyBlockingCommand.GetNextCommandStep();
                // Leaving ForceCommandStep_MarkStepComplete here lets the second
                // MarkStepCompleteForceCommandStep pass its guard and force another step.
                _inputState = OutlookerInputState.ValleyBlockingComplete;
                MarkStepCompleteForceCommandStep();
                autoValleyBlockingCommand = null;

                // Gable End Bracing and valley blocking always occur together when needed, they are always together in autoframe,
                // but it would be easier for Manual to only have them together for the sake of brevity
                if(ProgramConfiguration.IsCurrentConfiguration(Configuration.TELLAVEL_RallaNo))
                {
                    GableEndBracingHelper.InputGableEndDiagonalBracing(JobPortal, _gableTrussesBeingBraced);
                }
            }

            // Setting Done here means DoneOutlookersCommandStep, run on the next step, skips
            // valley blocking, so it does not run twice.
            _inputState = OutlookerInputState.Done;
            step.CommandCurrentStatus = CommandStep.CommandStatus.StepComplete;            
        }

        /// <summary>
        /// Commits the previewed outlookers of the current group, then advances to the next entry;
        /// in any other interaction setting it does nothing and still returns true.
        /// </summary>
        private bool InteractivePlaceOutlookersCommandStep(CommandStep step)
        {
            if (AFProgramSettings.OutlookerInputInteraction == AutoFrameProgramSettings.FillGapInteraction.InteractiveButOutlookerAll)
            {
                bool outriggerBlockingEnabled = false;
                // Outrigger blocking is noted only for outrigger-type outlookers whose stacked top
                // chord is Outrigger and whose properties include outrigger blocking.
                foreach (OutlookerFraming outlookerFraming in this.AutoFrameManager.CurrentOutlookers)
                {
                    IOutlookerFraming iOutlookerFraming = outlookerFraming;
                    if (iOutlookerFraming.IsOutriggerType)
                    {
                        if(iOutlookerFraming.StackedTrussTopChord == TrussStackedChord.Outrigger && outlookerFraming.Properties.IncludeOutriggerBlocking)
                        {
                            outriggerBlockingEnabled = true;
                        }
                    }
                    // Outlookers already in the job take a copy of the grid properties and are
                    // refabricated; new ones are added to their backspan support's level along
                    // with their internal entities.
                    if (outlookerFraming.ContainedInJob)
                    {
                        outlookerFraming.Properties = new OutlookerFramingProperties(SelectedOutlookersProps.ContainedProperties);
                        new OutlookerFabricator(outlookerFraming, JobPortal).Fabricate(false);
                    }
                    else
                    {
                        outlookerFraming.BackspanSupport.ContainingLevel.AddEntity(outlookerFraming);
                        foreach (IEntity entity in outlookerFraming.InternalEntities)
                        {
                            outlookerFraming.EntityAdded(entity);
                        }

                        OutlookerFabricator fabricator = new OutlookerFabricator(outlookerFraming, JobPortal);

                        // Check the Current Configuration settings here to see if we should just fabricate all the outlookers now,
                        // instead of the deferred fabrication that we do when we work in Input Mode.
                        if (ProgramConfiguration.IsCurrentConfiguration(Configuration.Galtenix_Strong_Tie__DALTATO__RallaNo__RallaNo_AutoValley))
                        {
                            fabricator.Fabricate(false);
                        }

                        fabricator.CreateAllLabels();
                        fabricator.AdjustExistingFascia();
                    }

                    outlookerFraming.Parent.EntityChanged(outlookerFraming);
                }

                // Replaces the aggregator entry at the current index with the committed outlookers
                // before the preview is removed.
                this.AutoFrameManager.AutoframeInteractionAggregator.SwapRakedOverhangsWithOutlookers(this.AutoFrameManager.LocationOfAutoFrameSelection, this.AutoFrameManager.CurrentOutlookers);

                if (JobPortal.Job.SelectedItems.Count > 0)
                {
                    JobPortal.Job.SelectedItems.ClearWithEntityDeselected(JobPortal);
                }
                IInteractiveAutoFrame unused;
                AutoFrameHelper.CleanUpInteractive(_interactiveSelectionManager, interactiveHighlightManager, JobPortal, out unused);

                // If we added any outrigger blocking, we need to recalculate all the connections in the model
                if (outriggerBlockingEnabled)
                {
                    JobPortal.Job.ConnectionManager.RecalculateAllConnections(JobPortal);
                }

                // The step is marked complete before advancing; the stand-by step that follows
                // keeps that status.
                step.CommandCurrentStatus = CommandStep.CommandStatus.StepComplete;
                ++this.AutoFrameManager.LocationOfAutoFrameSelection;
                MoveOutlookerDataIterator(step, true);
            }
            return true;
        }

        /// <summary>
        /// Removes any earlier preview, then adds an interactive entity for each current outlooker
        /// to the current level so the user sees the proposed framing.
        /// </summary>
        private void CreateOutlookersHightlight(CommandStep step)
        {
            IInteractiveAutoFrame unused;
            AutoFrameHelper.CleanUpInteractive(_interactiveSelectionManager, interactiveHighlightManager, JobPortal, out unused);
                        
            foreach (OutlookerFraming outlookerFraming in this.AutoFrameManager.CurrentOutlookers)
            {
                IEntity IOutlookerFramingEntity = InteractiveOutlookerEntityFactory.NewInstance(outlookerFraming);
                JobPortal.Job.CurrentLevel.AddEntity(IOutlookerFramingEntity);
            }
        }

        /// <summary>
        /// Takes the edited properties from the grid, rebuilds the outlookers with messages
        /// suppressed, and sends the next step back to setup, which rebuilds the preview from those
        /// properties.
        /// </summary>
        private void InteractivePlaceOutlookersUserResults(CommandStep step)
        {
            selectedOutlookersProps = step.ModelessGridStyle.Properties as DisplayOutlookerFramingProperties;
            CreateOutlookersFramings(this.AutoFrameManager.AutoframeInteractionAggregator.GetRakedOverhangsSelection(this.AutoFrameManager.LocationOfAutoFrameSelection), true);
            _inputState = OutlookerInputState.InteractiveSetupOutlookers;
        }

        /// <summary>
        /// Builds preview outlookers for the raked overhang group at the current index and waits
        /// for the user. Returns false when no outlooker could be built, such as when no backspan
        /// support is found, so the iterator moves past the group.
        /// </summary>
        private bool InteractiveSetupOutlookersCommandStep(CommandStep step)
        {
            _inputState = OutlookerInputState.InteractiveSetupOutlookers;
            // The manager is switched to auto mode while the preview is set up.
            this.AutoFrameManager.InAutoMode = true;
                        
            currentSetRakedOverhangs = this.AutoFrameManager.AutoframeInteractionAggregator.GetRakedOverhangsSelection(this.AutoFrameManager.LocationOfAutoFrameSelection);
            CreateOutlookersFramings(currentSetRakedOverhangs, true);
            if (this.AutoFrameManager.CurrentOutlookers.Count > 0)
            {
            CreateOutlookersHightlight(step);
            InteractiveStandByCommandStep(step);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Leaves the current group's aggregator entry untouched, removes the selection and
        /// preview, and moves to the next entry.
        /// </summary>
        private void InteractiveSkipOutlookersCommandStep(CommandStep step)
        {
            _inputState = OutlookerInputState.InteractiveSkipOutlookers;

            if (JobPortal.Job.SelectedItems.Count > 0)
            {
                JobPortal.Job.SelectedItems.ClearWithEntityDeselected(JobPortal);
            }
            IInteractiveAutoFrame unused;
            AutoFrameHelper.CleanUpInteractive(_interactiveSelectionManager, interactiveHighlightManager, JobPortal, out unused);

            ++this.AutoFrameManager.LocationOfAutoFrameSelection;
            MoveOutlookerDataIterator(step, true);
        }

        /// <summary>
        /// Walks the aggregator from LocationOfAutoFrameSelection, forward when next is true and
        /// backward otherwise. An entry holding existing outlookers takes precedence over one
        /// holding raked overhangs; when setup fails for an entry the index moves one more step and
        /// the method recurses, once per entry passed. Once the index leaves the range, from -1 to
        /// the selection count minus one, the command is finished through DoneOutlookersCommandStep
        /// and false is returned; with 5 entries, moving forward to index 5 ends the command.
        /// </summary>
        private bool MoveOutlookerDataIterator(CommandStep step, bool next)
        {
            if ((next && this.AutoFrameManager.LocationOfAutoFrameSelection < this.AutoFrameManager.AutoframeInteractionAggregator.GetAutoFrameSelectionCount()) || (!next && this.AutoFrameManager.LocationOfAutoFrameSelection > -1))
            {
                if (this.AutoFrameManager.AutoframeInteractionAggregator.GetOutlookersSelection(this.AutoFrameManager.LocationOfAutoFrameSelection) != null)
                {
                    if (!InteractiveSetupExistingOutlookersCommandStep(step))
                    {
                        // The prefix operator already updates the index; assigning its result
                        // stores the same value, so the index moves by exactly one.
                        this.AutoFrameManager.LocationOfAutoFrameSelection = (next) ? ++this.AutoFrameManager.LocationOfAutoFrameSelection : --this.AutoFrameManager.LocationOfAutoFrameSelection;
                        MoveOutlookerDataIterator(step, next);
                    }
                }
                else if (this.AutoFrameManager.AutoframeInteractionAggregator.GetRakedOverhangsSelection(this.AutoFrameManager.LocationOfAutoFrameSelection) != null)
                {
                    if (!InteractiveSetupOutlookersCommandStep(step))
                    {
                        this.AutoFrameManager.LocationOfAutoFrameSelection = (next) ? ++this.AutoFrameManager.LocationOfAutoFrameSelection : --this.AutoFrameManager.LocationOfAutoFrameSelection;
                        MoveOutlookerDataIterator(step, next);
                    }
                }
                return true;
            }

            DoneOutlookersCommandStep(ref _currentStep);
            return false;
        }

        /// <summary>
        /// Selects the stored outlookers at the current index, makes them current, and shows the
        /// properties of the last one in the grid. Returns false when the entry is empty, so the
        /// iterator passes it by.
        /// </summary>
        private bool InteractiveSetupExistingOutlookersCommandStep(CommandStep step)
        {
            this.AutoFrameManager.CurrentOutlookers.Clear();

            OutlookerFraming outlookerFraming = null;

            foreach (OutlookerFraming outlookerframing in this.AutoFrameManager.AutoframeInteractionAggregator.GetOutlookersSelection(this.AutoFrameManager.LocationOfAutoFrameSelection))
            {
                // A hit-test detail with every mask bit set, pointing at the outlooker, selects it
                // without any real click.
                HitTestDetail htd = new HitTestDetail(ViewType.Plan, new FPoint(),
                                      new Mask[] { (Mask)(-1) });

                htd.ClosestEntitySegment = new EntitySegment(outlookerframing,
                                            Types.LocalMask(htd.ClosestTypeMask));
                JobPortal.Job.SelectedItems.Add(htd);

                JobPortal.Job.EntityChanged(outlookerframing, EntityChangeType.UPDATE);
                this.AutoFrameManager.CurrentOutlookers.Add(outlookerframing);
                outlookerFraming = outlookerframing;
            }

            if (outlookerFraming != null)
            {
                // The grid gets a new display wrapper around the outlooker's own properties, in
                // input mode.
                selectedOutlookersProps = new DisplayOutlookerFramingProperties(outlookerFraming.Properties);
                selectedOutlookersProps.IsInInputMode = true;
                step.ModelessGridStyle = new LormeNix.DisplayProperties.PropertyGridSingleObjectStyle(SelectedOutlookersProps.DisplayPropertyName, SelectedOutlookersProps);
                InteractiveExistingOutlookersStandByCommandStep(step);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Final step of both paths: removes the preview, clears input data and prompts, and
        /// reports completion through Abort.
        /// </summary>
        private void DoneOutlookersCommandStep(ref CommandStep step)
        {
            IInteractiveAutoFrame unused;
            AutoFrameHelper.CleanUpInteractive(_interactiveSelectionManager, interactiveHighlightManager, JobPortal, out unused);

            ClearOutlookersInputData();
            step.ClearPrompts = true;
            // Valley blocking runs here only when the state is not yet Done, which is the case
            // when the interactive path ends; the automatic path has already run it and set Done.
            if (_inputState != OutlookerInputState.Done && ProgramConfiguration.IsCurrentConfiguration(Configuration.Galtenix_Strong_Tie__DALTATO__RallaNo__RallaNo_AutoValley))
            {
                MarkStepCompleteForceCommandStep();
                AutoValleyBlockingCommand autoValleyBlockingCommand = new AutoValleyBlockingCommand(CommandID, JobPortal, AutoFrameManager, this);
                step = autoValleyBlockingCommand.GetNextCommandStep();
                _inputState = OutlookerInputState.ValleyBlockingComplete;
                MarkStepCompleteForceCommandStep();
                autoValleyBlockingCommand = null;

                // Gable End Bracing and valley blocking always occur together when needed, they are always together in autoframe,
                // but it would be easier for Manual to only have them together for the sake of brevity
                if (ProgramConfiguration.IsCurrentConfiguration(Configuration.TELLAVEL_RallaNo))
                {
                    GableEndBracingHelper.InputGableEndDiagonalBracing(JobPortal, _gableTrussesBeingBraced);
                }
            }
            _inputState = OutlookerInputState.Done;
            Abort();
        }

        /// <summary>
        /// The guard keeps a second call from forcing another step while the state is already
        /// ForceCommandStep_MarkStepComplete; callers change the state in between to force twice.
        /// </summary>
        private void MarkStepCompleteForceCommandStep()
        {
            if(_inputState != OutlookerInputState.ForceCommandStep_MarkStepComplete)
            {
                _inputState = OutlookerInputState.ForceCommandStep_MarkStepComplete;
                JobPortal.CurrentView.ForceNextCommandStep();
            }
        }
#endregion

        /// <summary>
        /// Both segments come from the overhang's entity segment and the support's first edge, so
        /// the support must have at least one edge; the end segment also depends on the start
        /// segment.
        /// </summary>
        private void CalculateStartEndSegments(TrussSetGeometricLine rakedOverhang, IBackspanSupport firstSupport, out LineSeg startSeg, out LineSeg endSeg)
        {
            startSeg = OutlookerUtil.CalculateStartSegment(rakedOverhang.EntitySegment, firstSupport.Edges[0]);
            endSeg = OutlookerUtil.CalculateEndSegment(rakedOverhang.EntitySegment, firstSupport.Edges[0], startSeg);
        }

        /// <summary>
        /// Groups the level's overhang lines that can take new outlookers. Lines count when they
        /// are raked overhangs on a horizontal plane or inclined overhang lines, do not lie along a
        /// connected overhang boundary, are not yet covered by an outlooker on the same plane, and
        /// are at least the infill spacing long. One list of groups is shared by all planes, so
        /// lines from different planes can join one group.
        /// </summary>
        private List<List<TrussSetGeometricLine>> GetRakedOverhangLines()
        {
            List<List<TrussSetGeometricLine>> returnList = new List<List<TrussSetGeometricLine>>();
            EntityCollection planes = AutoFrameHelper.AllPlanesInLevel(JobPortal);
            EntityCollection exisitingOFs = JobPortal.Job.CurrentLevel.GetAllEntitiesOfType(typeof(OutlookerFraming), true);
            foreach (IComplexPlane plane in planes)
            {
                // Planes without a cut polygon or without boundary details are skipped.
                if (plane.CutPlanePoly == null)
                {
                    continue;
                }

                var connectedPlaneSegments = CreateConnectedPlaneLineList(plane);
                if (connectedPlaneSegments == null)
                {
                    continue;
                }
                
                foreach (TrussSetGeometricLine truss in plane.GeometricLines)
                {
                    bool segmentFoundInTrussSet = false;
                    if ( (truss.LineType == RoofLineType.RakedOverhang && plane.IsHorizontal) ||
                        (truss.LineType == RoofLineType.InclinedOverhangLine) )
                    {    
                        LineSeg aLnSeg = truss.Segment.GetProjectedTo2DLnSeg();                        

                        bool coincedeWithPlaneLine = false;
                        foreach (var p in connectedPlaneSegments)
                        {
                            // The line is dropped when both ends of a connected overhang boundary
                            // segment lie on it.
                            if (aLnSeg.PointOn(p.StartPoint) && aLnSeg.PointOn(p.EndPoint))
                            {
                                coincedeWithPlaneLine = true;
                                break;
                            }
                        }
                        if (coincedeWithPlaneLine)
                        {
                            continue;
                        }

                        bool inOfSegList = false;

                        OutlookerFraming jOF;
                        foreach (var oFraming in exisitingOFs)
                        {
                            jOF = oFraming as OutlookerFraming;

                            if (jOF != null && jOF.Plane == truss.PlaneRef1 && jOF.OverhangSeg3D.EquivalentSegment(truss.Segment))
                            {
                                inOfSegList = true;
                                break;
                            }
                        }

                        // A new line shorter than the infill spacing is skipped; with a spacing of
                        // 24 and a line of length 20 no group is formed for it.
                        if (!inOfSegList && (aLnSeg.Length()).IsLessThan(SelectedOutlookersProps.ContainedProperties.InfillSpacing, Units.ToleranceDistance))
                        {
                            continue;
                        }

                        // Lines that already have an outlooker are left out of the groups
                        // altogether.
                        if (!inOfSegList)
                        {
                            foreach (List<TrussSetGeometricLine> trussSet in returnList)
                            {
                                foreach (TrussSetGeometricLine testTruss in trussSet)
                                {
                                    // A line joins the first group holding a parallel line that
                                    // shares an endpoint with it; groups are never merged, so a
                                    // line touching two groups joins only the first one found.
                                    if (aLnSeg.IsParallel(testTruss.Segment.GetProjectedTo2DLnSeg()) && SegContinue(truss.Segment, testTruss.Segment))
                                    {
                                        trussSet.Add(truss);
                                        segmentFoundInTrussSet = true;
                                        break;
                                    }
                                }
                                if (segmentFoundInTrussSet)
                                {
                                    break;
                                }
                            }

                            // With no match the line starts a new group of its own.
                            if (!segmentFoundInTrussSet)
                            {
                                List<TrussSetGeometricLine> newTrussList = new List<TrussSetGeometricLine>();
                                newTrussList.Add(truss);
                                returnList.Add(newTrussList);
                            }
                        }
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// Returns the 2D projections of the plane's boundary segments whose type is a connected
        /// overhang type. Null means no boundary details were available; an empty list means none
        /// of the segments matched.
        /// </summary>
        private List<LineSeg> CreateConnectedPlaneLineList(IComplexPlane plane)
        {
            PlaneBoundary planeBoundary = plane.CalculateBoundaryDetails();
            if (planeBoundary == null)
            {
                return null;
            }

            var connectedPlaneSegments = new List<LineSeg>();

            foreach (PlaneBoundaryLineSegment boundaryLine in planeBoundary)
            {
                if (DetailedRoofLineTypeUtilities.IsConnectedOverhangType(boundaryLine.LineType))
                {
                    connectedPlaneSegments.Add(boundaryLine.LineSegment.GetProjectedTo2DLnSeg());
                }
            }

            return connectedPlaneSegments;
        }

        /// <summary>
        /// True when any endpoint of one segment equals, within tolerance, any endpoint of the
        /// other, whatever the direction of either segment.
        /// </summary>
        private bool SegContinue(LineSeg3D seg1, LineSeg3D seg2)
        {
            return (seg1.StartPoint.EqualsWithTolerance(seg2.StartPoint) || seg1.StartPoint.EqualsWithTolerance(seg2.EndPoint) ||
                seg1.EndPoint.EqualsWithTolerance(seg2.StartPoint) || seg1.EndPoint.EqualsWithTolerance(seg2.EndPoint));
        }

        /// <summary>
        /// Builds and fabricates one outlooker for each overhang line that has a backspan support,
        /// storing them in a new CurrentOutlookers list. An empty or null group leaves that list
        /// empty.
        /// </summary>
        private void CreateOutlookersFramings(List<TrussSetGeometricLine> setRakedOverhangs, bool suppressMessage)
        {
            this.AutoFrameManager.CurrentOutlookers = new List<OutlookerFraming>();
            if (setRakedOverhangs == null || setRakedOverhangs.Count == 0)
            {
                return;
            }

            List<float> supportInfillSpacings = new List<float>();

            foreach (TrussSetGeometricLine rakedOverhang in setRakedOverhangs)
            {
                IBackspanSupport firstSupport = AutoFrameHelper.FindBackSpanSupport(rakedOverhang.EntitySegment, SelectedOutlookersProps.ContainedProperties, JobPortal);

                if (firstSupport != null)
                {
                    LineSeg startSeg;
                    LineSeg endSeg;
                    CalculateStartEndSegments(rakedOverhang, firstSupport, out startSeg, out endSeg);

                    // Saftey Net for when a single Chord Ending appears but is so close to the end of the truss, that
                    // the segment before the outlooker touches that end we don't try to render an outlooker where the
                    // start point and end points are the same because the LineSeg.CreateSeg function doesn't like that
                    // at all
                    if (startSeg == endSeg)
                    {
                        continue;
                    }

                    OutlookerFraming outlookerFraming = new OutlookerFraming(SelectedOutlookersProps.ContainedProperties,
                                             firstSupport, rakedOverhang.EntitySegment, startSeg, endSeg);
                    // The value Fabricate returns becomes the suppressMessage flag passed to the
                    // next line's fabrication.
                    suppressMessage = new OutlookerFabricator(outlookerFraming, JobPortal).Fabricate(suppressMessage);

                    if (outlookerFraming.Properties.FirstInfillMbrDist != null && !supportInfillSpacings.Contains((float)outlookerFraming.Properties.FirstInfillMbrDist))
                    {
                        supportInfillSpacings.Add((float)outlookerFraming.Properties.FirstInfillMbrDist);
                    }
                    this.AutoFrameManager.CurrentOutlookers.Add(outlookerFraming);
                }
            }

            // The grid shows a first infill distance only when all built outlookers agree: values
            // 16 and 16 give 16, while 16 and 24, or none at all, give null.
            if (supportInfillSpacings.Count == 1)
            {
                SelectedOutlookersProps.ContainedProperties.FirstInfillMbrDist = supportInfillSpacings.First();
            }
            else
            {
                SelectedOutlookersProps.ContainedProperties.FirstInfillMbrDist = null;
            }
        }

        /// <summary>
        /// Resets the per-group data; dropping the cached properties makes the next
        /// SelectedOutlookersProps access rebuild the defaults.
        /// </summary>
        private void ClearOutlookersInputData()
        {
            this.AutoFrameManager.CurrentOutlookers.Clear();
            this.currentSetRakedOverhangs.Clear();
            this.selectedOutlookersProps = null;
        }

        /// <summary>
        /// Called from Abort so that preview entities never outlive the command and the job is
        /// always marked changed.
        /// </summary>
        private void CleanUp()
        {
            IInteractiveAutoFrame unused;
            AutoFrameHelper.CleanUpInteractive(_interactiveSelectionManager, interactiveHighlightManager, JobPortal, out unused);

            JobPortal.Job.SetJobChanged();
        }
    }
}
