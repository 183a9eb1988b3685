/*
 * Drives the identify-set-types stage of the autoframe command as a state machine keyed on
 * inputState. GetNextStepIdentifySetTypes performs the work for the current state and fills in the
 * CommandStep's prompt, grid style and status. Many of its states jump to DoIdentifySetTypesCont,
 * which reads the aggregator selection at LocationOfAutoFrameSelection and branches on the type of
 * that selection. That branch may start a fill-gaps or outlookers sub-command, run Autoframe, or
 * call back into the state machine. GetNextAutoframeLineSelection gathers roof lines one
 * recognizer entity at a time, validates them and posts an interactive entity. All three share the
 * fields for the selected roofscape, template, recognizer and lines, and DoIdentifySetTypes has to
 * run first to load set types and reset the aggregator.
 */
using System;
using System.Collections;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;
using Daldaren.Autoframe;
using Daldaren.Entity;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.ExpressionParsing;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.Shared;
using Daldaren.Shared.DesignedDialogs;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Logging;
using LocaleStrings = Daldaren.LocalizedStrings.Strings;
using HardwareCursorType = Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.HardwareCursorType;

namespace Daldaren.EntityManager
{
    public partial class AutoFrameManager : EntityManagerBase, IManageSimpleModify, ICanOverrideCommandState, IManageLabels,
        IManageDependOnOthers, IManageSmartMove, IManageModify, IManageAdjustRoofMember, IManagePropertyActions, IManageCustomSelectionFilters,
        IManageSelectionFilters, IManageRecognizeRoofscapes, IManageEntitiesWithReportSorting, IAutoFrameManager, IManageSchemedInputCommands,
        IManagePropertiesChanged, IManagePropertiesUpdate, IOverrideLibraryFavorites
    {
        #region Private Region

        /// <summary>
        /// Runs one pass of the state machine. step is passed by ref because some branches replace
        /// it with the first step of a sub-command. GetNextIdentifySetTypesCont can change
        /// inputState and call this method again, so a single call may pass through several states
        /// before it returns.
        /// </summary>
        private void GetNextStepIdentifySetTypes(ref CommandStep step)
        {            
            switch (inputState)
            {
                // An updated selection is treated as finished: the step is marked complete and
                // control falls into DoNextAutoFrame to move to the following selection.
                case AutoFrameInputState.DoUpdateAutoframeSelection:

                    SetHardwareCursor(HardwareCursorType.Wait);
                    UpdateAutoframeSections();
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                    // DoNextAutoFrame sets this same state again, so this assignment does not
                    // change where control ends up.
                    inputState = AutoFrameInputState.DoIdentifySetTypesCont;

                    // cancel hardware cursor
                    SetHardwareCursor(HardwareCursorType.NoHardwareCursor);
                    goto case AutoFrameInputState.DoNextAutoFrame;
                // The step is marked complete only if the section was created. In either case
                // control moves on to the next selection, so a failed creation does not stop the
                // user from advancing.
                case AutoFrameInputState.DoCreateAutoframeSection:

                    SetHardwareCursor(HardwareCursorType.Wait);

                    if (CreateAutoFrameSection())
                    {
                        step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                    }

                    SetHardwareCursor(HardwareCursorType.NoHardwareCursor);
                    goto case AutoFrameInputState.DoNextAutoFrame;

                // Clears the job selection and the interactive highlights left by the current
                // selection, then moves the marker one selection forward. For example, index 2
                // becomes 3, and DoIdentifySetTypesCont then reads the aggregator entry at index
                // 3.
                case AutoFrameInputState.DoNextAutoFrame:
                    if (JobPortal.Job.SelectedItems.Count > 0)
                    {
                        JobPortal.Job.SelectedItems.ClearWithEntityDeselected(JobPortal);
                    }
                    AutoFrameHelper.CleanUpInteractive(interactiveSelectionManager, interactiveHighlightManager, JobPortal, out currentInteractiveEntity);
                    // The reverse-planes toggle belongs to a single selection, so it is cleared
                    // before moving on and the next selection does not start reversed.
                    _useReversePlanes = false;

                    // Move the marker forward...
                    LocationOfAutoFrameSelection++;
                    inputState = AutoFrameInputState.DoIdentifySetTypesCont;
                    currentCommand = AutoFrameCommand.IdentifySetTypes;
                    goto case AutoFrameInputState.DoIdentifySetTypesCont;

                // Does the same cleanup as DoNextAutoFrame but moves the marker back, stopping at
                // 0. Moving back also shows the next-autoframe button again. From index 0 the
                // marker stays at 0 and the first selection is shown again.
                case AutoFrameInputState.DoPreviousAutoFrame:

                    if (JobPortal.Job.SelectedItems.Count > 0)
                    {
                        JobPortal.Job.SelectedItems.ClearWithEntityDeselected(JobPortal);
                    }
                    AutoFrameHelper.CleanUpInteractive(interactiveSelectionManager, interactiveHighlightManager, JobPortal, out currentInteractiveEntity);
                    _useReversePlanes = false;
                    hideNextAutoframeButton = false;

                    // Move the marker backwards...
                    if (LocationOfAutoFrameSelection > 0)
                        LocationOfAutoFrameSelection--;
                    inputState = AutoFrameInputState.DoIdentifySetTypesCont;
                    currentCommand = AutoFrameCommand.IdentifySetTypes;
                    goto case AutoFrameInputState.DoIdentifySetTypesCont;

                // Marks the removal step complete and shows the selection at the current marker
                // again, without moving it.
                case AutoFrameInputState.DoCompleteAutoframeRemoval:
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                    goto case AutoFrameInputState.DoIdentifySetTypesCont;

                // Entry state of the stage. If roof framing already exists, the user is first
                // shown the remove-members dialog. Otherwise the run is initialised and the first
                // selection is processed.
                case AutoFrameInputState.DoIdentifySetTypes:

                    SetHardwareCursor(HardwareCursorType.Wait);

                    hideNextAutoframeButton = false;
                    // HasRoofFraming decides which branch runs. Only the branch without framing
                    // goes on to selection processing in this call.
                    bool hasChildAutoFrameObjects = HasRoofFraming;

                    // switch off hardware cursor
                    if (hasChildAutoFrameObjects)
                    {
                        SetHardwareCursor(HardwareCursorType.NoHardwareCursor);
                        // The dialog is modal. The next pass resumes in
                        // DoAutoframeRemoveRoofFraming, which this method leaves to its default
                        // branch.
                        inputState = AutoFrameInputState.DoAutoframeRemoveRoofFraming;
                        step.ModalGridStyle = new PropertyGridDesignedFormStyle(removeMemberSettings.DisplayPropertyTypeName, removeMemberSettings, typeof(RemoveMembersDialog));
                        step.Prompt = "Removing Autoframe selections";
                    }
                    else
                    {
                        // Program settings are read again on each run, and the aggregator and the
                        // completion flag are reset. That reset lets the empty-selection path in
                        // GetNextIdentifySetTypesCont run Autoframe again.
                        programSettings = (AutoFrameProgramSettings)ProgramSettings.GetProgramSetting(typeof(AutoFrameProgramSettings));

                        ResetAutoframeInteractionAggregator();
                        isInteractiveAutoFrameComplete = false;

                        // find the relevant set types
                        LoadSetTypes();
                        // Roofscapes are sorted by sequence number before the list of roofscapes
                        // to process is initialised, so that list is built from the sorted order.
                        RoofscapeContainer.Roofscapes.SortBySequenceNumber();
                        InitialiseAutoframeRoofscapesToProcess();
                        // Runtime items for the current level are populated, and the parser's item
                        // list is cleared before any template expressions are evaluated.
                        ExpressionParserPopulator.PopulateRuntimeItems(JobPortal.Job.CurrentLevel, null);
                        ExpressionParser.Items.Clear();

                        // Trace logs are opened only under a system-trace license with warnings
                        // not suppressed. DoAutoframeCompleted closes them under the same
                        // condition.
                        if (License.IsSystemTrace && !WarningProperties.SuppressAllWarnings)
                        {
                            InitializeTraceLog();
                            ExpressionParser.InitializeTraceLog();
                        }

                        goto case AutoFrameInputState.DoIdentifySetTypesCont;
                    }

                    // Only the roof-framing branch reaches this break; the other branch has
                    // already jumped to DoIdentifySetTypesCont.
                    break;

                // Toggles plane reversal for the current selection and shows it again. inputState
                // is not changed on this path, so at the call below it still reads
                // DoReversePlanes.
                case AutoFrameInputState.DoReversePlanes:
                    // Clear the last autoframe

                    AutoFrameHelper.CleanUpInteractive(interactiveSelectionManager, interactiveHighlightManager, JobPortal, out currentInteractiveEntity);

                    // toggle our useReversePlanes...
                    _useReversePlanes = !_useReversePlanes;

                    goto case AutoFrameInputState.DoIdentifySetTypesCont;

                case AutoFrameInputState.DoIdentifySetTypesCont:
                    // The flag is true only when control came from DoReversePlanes. In that case
                    // the roof lines already chosen are reused instead of being copied again from
                    // the region.
                    GetNextIdentifySetTypesCont(ref step, inputState == AutoFrameInputState.DoReversePlanes);
                    break;

                case AutoFrameInputState.DoAutoframeLineSelection:
                    GetNextAutoframeLineSelection(step);
                    break;

                // Prompts again with the name and entity type of the recognizer entity expected
                // next, then returns to line selection. For example, after two accepted lines
                // currentEntityCount is 2, so the prompt names Entities[2].
                case AutoFrameInputState.DoAutoframeLineSelectionWrongLine:
                    currentRecognizerEntity = selectedRecognizer.Entities[currentEntityCount];
                    string associatedEntityName = EnumDataExtractor.ExtractDisplayName(currentRecognizerEntity.Properties.EntityType);
                    step.Prompt = string.Format(LocaleStrings.Text(LocaleStrings.PROMPT_AUTOFRAME_WRONG_LINE_OR_POINT),
                                                currentRecognizerEntity.Properties.Name, associatedEntityName);
                    inputState = AutoFrameInputState.DoAutoframeLineSelection;

                    break;

                // Shows the modeless template-selection grid for the current roofscape, template
                // and recognizer, with the shared default variables attached.
                case AutoFrameInputState.DoInteractiveSetTypes:
                    DisplaySelectFramingTemplateProperties displayProps;
                    TrussSetGeometricLineCollection roofLines = null;

                    // setup the template property object
                    propertiesAutoFrame.ChosenTemplate.Properties = new FramingTemplateSelectionProperties(selectedRoofscape.ID);
                    propertiesAutoFrame.ChosenTemplate.Properties.SelectedTemplate = selectedTemplate;
                    propertiesAutoFrame.ChosenTemplate.Properties.TemplateVariables = defaultVariableCollection;
                    propertiesAutoFrame.ChosenTemplate.Properties.RoofscapeName =
                        string.Format(@"{0}: ({1})", selectedRoofscape.Properties.Name, selectedRecognizer.Properties.Name);


                    // Roof lines come only from the first interactive region, and only when it
                    // exists. Otherwise the grid gets null lines.
                    if ((currentInteractiveEntity != null) && (currentInteractiveEntity.InteractiveRegions.Count > 0) && (currentInteractiveEntity.InteractiveRegions[0] != null))
                    {
                        roofLines = currentInteractiveEntity.InteractiveRegions[0].RoofLines;
                    }

                    displayProps = new DisplaySelectFramingTemplateProperties(propertiesAutoFrame.ChosenTemplate.Properties, selectedRecognizer, roofLines, false);
                    step.ModelessGridStyle = new PropertyGridSingleObjectStyle(
                                                        LocaleStrings.Text((LocaleStrings.ID)14366),
                                                        displayProps
                                                        );
                    step.Prompt = LocaleStrings.Text(LocaleStrings.PROMPT_AUTOFRAME_TEMPLATE_SELECTION);

                    // Under system trace, the prompt also shows the roofscape, the recognizer, the
                    // number of line permutations and the current permutation.
                    if (License.IsSystemTrace)
                    {
                        string details = string.Format(@"Roofscape: {0} [{1}({2},{3})]", selectedRoofscape.Properties.Name, selectedRecognizer.Properties.Name, numberOfLinePermutations, currentLinePermutation);
                        step.Prompt += details;
                    }

                    // remove hardware cursor
                    SetHardwareCursor(HardwareCursorType.NoHardwareCursor);

                    break;

                // Finishes the run and may chain follow-up sub-commands. With both settings on,
                // the first visit starts fill gaps. The completion flag set below makes the second
                // visit start outlookers. The third visit ends the command with AbortCommand.
                case AutoFrameInputState.DoAutoframeCompleted:
                    if (JobPortal.CurrentView != null)
                        if (AFProgramSettings.DisplayProgressBar)
                        {
                            _ = (JobPortal.CurrentView as IViewRouterEx).View;
                        }

                    // The progress update is published on every visit to this state, whether or
                    // not the progress bar setting is on.
                    AppMessageService.Publish_ProgressUpdate(-1, "");

                    // Closes the trace logs opened in DoIdentifySetTypes, under the same license
                    // and warning condition.
                    if (License.IsSystemTrace && !WarningProperties.SuppressAllWarnings)
                    {
                        FinalizeTraceLog();
                        ExpressionParser.FinalizeTraceLog();
                    }

                    // Fill gaps takes precedence over outlookers, and each runs at most once per
                    // pass through the completion flags.
                    if (AFProgramSettings.AutoFillGaps && (!isInteractiveAutoFrameComplete))
                    {
                        CurrentCommandObject = new InputFillGapsCommand((int)currentCommand, JobPortal, this, interactiveSelectionManager);
                        CurrentCommandObject.StartCommand(_viewType);
                        // The sub-command's first step replaces the caller's step through the ref
                        // parameter.
                        step = CurrentCommandObject.GetNextCommandStep();
                    }
                    else if (AFProgramSettings.AutoInputOutlookers && (!isOutlookersComplete))
                    {
                        CurrentCommandObject = new InputOutlookersCommand((int)currentCommand, JobPortal, this, interactiveSelectionManager);
                        CurrentCommandObject.StartCommand(_viewType);
                        step = CurrentCommandObject.GetNextCommandStep();
                        isOutlookersComplete = true;
                    }
                    else
                    {
                        currentCommand = AutoFrameCommand.NoCommand;
                        inputState = AutoFrameInputState.Done;
                        JobPortal.AbortCommand();
                    }

                    // This status is applied to whichever step is current, including a step that a
                    // sub-command just returned.
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                    // Setting this flag here is what moves the next visit on from fill gaps to
                    // outlookers or to the end of the command.
                    isInteractiveAutoFrameComplete = true;

                    // Per-run data is released on every visit to this state, including visits that
                    // hand off to a sub-command.
                    defaultVariableCollection.Clear();
                    autoframeRoofscapesToProcess = null;
                    allAutoframePoints = null;
                    allAutoframeEntities = null;

                    // clean up the parent level after child level autoframe construct
                    ClearTemporaryChildPlaneData();

                    break;

                // These states are handled outside this method; the step is returned unchanged.
                case AutoFrameInputState.InteractiveStandBy:
                case AutoFrameInputState.DoRecalculateGap:
                case AutoFrameInputState.DoManualInputPreview:
                case AutoFrameInputState.DoUpdateManualInput:
                case AutoFrameInputState.DoPlacementAfterManulPreview:
                default:
                    break;
            }
        }

        /// <summary>
        /// Get the next <see cref="CommandStep"/> for the step that identifies the set types.
        /// </summary>
        /// <param name="step">The <see cref="CommandStep"/> to get the next data for.</param>
        /// <param name="useExistingSelectedLines">If true, previously selected roof lines are reused when present.</param>
        private void GetNextIdentifySetTypesCont(ref CommandStep step, bool useExistingSelectedLines)
        {
            // Looks up the template selection at the current marker. If there is none, raked
            // overhangs and then outlookers are checked at the same index. If all three are empty,
            // the selections are treated as exhausted.
            ArrayList selection = AutoframeInteractionAggregator.GetAutoFrameSelection(LocationOfAutoFrameSelection);

            if (selection != null)
            {
                step.Prompt = LocaleStrings.Text(LocaleStrings.PROMPT_AUTOFRAME_TEMPLATE_SELECTION);

                // The branch is chosen by the type of the first element, and each loop then casts
                // every element to that type.
                if (selection[0] is IAutoFrame)
                {
                    #region User has selected an existing auto frame

                    /* *********************************************************************************************/
                    /*  The user has identified an AutoFrameSelection                                              */
                    /* *********************************************************************************************/

                    step.Prompt = LocaleStrings.Text(LocaleStrings.PROMPT_AUTOFRAME_SELECT_ANOTHER_TEMPLATE);

                    // notify the user of the type of entity we have selected.
                    currentInteractiveEntity = null;

                    // need to create a selection in order to display selected stuff...
                    foreach (IAutoFrame sel in selection)
                    {
                        // A hit-test detail is built around the existing autoframe so that it
                        // enters SelectedItems as if it had been picked. The point and mask carry
                        // no location.
                        HitTestDetail htd = new HitTestDetail(ViewType.Side,
                                                              new FPoint(),
                                                              Mask.NotSet);
                        htd.ClosestEntitySegment = new EntitySegment(sel as ISelectable, Types.LocalMask(htd.ClosestTypeMask));

                        DisplaySelectFramingTemplateProperties previousFramingTemplateProps = new DisplaySelectFramingTemplateProperties(sel.Properties.ChosenTemplate.Properties);
                        step.ModelessGridStyle = new PropertyGridSingleObjectStyle(
                                                            LocaleStrings.Text((LocaleStrings.ID)14366),
                                                            previousFramingTemplateProps);

                        // These fields are overwritten for each element, so with several selected
                        // autoframes the last one determines the roofscape, template and
                        // recognizer.
                        propertiesAutoFrame = new AutoFrameProperties(sel.Properties.ChosenRecognizer.Properties.RoofscapeID);
                        propertiesAutoFrame.ChosenTemplate = sel.Properties.ChosenTemplate;

                        selectedRoofscape = sel.Properties.ChosenTemplate.Properties.Roofscape;
                        selectedTemplate = sel.Properties.ChosenTemplate.Properties.SelectedTemplate;
                        selectedRecognizer = sel.Properties.ChosenRecognizer.Properties.SelectedRecognizer;

                        JobPortal.Job.SelectedItems.Add(htd);

                        // Emphasize
                        JobPortal.Job.EntityChanged(sel, EntityChangeType.Selected);
                    }

                    // progress..., the user has to select another one..
                    inputState = AutoFrameInputState.DoInteractiveSetTypes;

                    // tell the job that it may have changed...
                    JobPortal.Job.SetJobChanged();
                    #endregion
                }
                else if (selection[0] is IInteractiveRegion)
                {
                    #region User has selected an new interactive autoframe

                    /* *********************************************************************************************/
                    /*  The user has identified an Interactive Region                                              */
                    /* *********************************************************************************************/
                    currentInteractiveEntity = new InteractiveAutoFrameEntity();
                    // Each region overwrites the selected roofscape, template, recognizer and
                    // properties, so with several regions the last one wins.
                    foreach (IInteractiveRegion interactiveRegion in selection)
                    {
                        selectedRecognizer = interactiveRegion.CurrentRecognizer;
                        selectedTemplate = interactiveRegion.CurrentTemplate;
                        selectedRoofscape = interactiveRegion.CurrentRoofscape;

                        // notify the user of the type of entity we have selected.
                        propertiesAutoFrame = new AutoFrameProperties(interactiveRegion.CurrentRoofscape.ID);
                        propertiesAutoFrame.ChosenTemplate.Properties.SelectedTemplate = interactiveRegion.CurrentTemplate;
                        propertiesAutoFrame.ChosenTemplate.Properties.RoofscapeName = string.Format(@"{0}: ({1})",
                                                                                                    selectedRoofscape.Properties.Name,
                                                                                                    selectedRecognizer.Properties.Name
                                                                                                    );

                        DisplaySelectFramingTemplateProperties displayProps = new DisplaySelectFramingTemplateProperties(propertiesAutoFrame.ChosenTemplate.Properties, selectedRecognizer, interactiveRegion.RoofLines, false);
                        step.ModelessGridStyle = new PropertyGridSingleObjectStyle(
                                                            LocaleStrings.Text((LocaleStrings.ID)14366),
                                                            displayProps);

                        // A region with an autoframe buffer already has its lines, so the template
                        // is fabricated straight away. A region without one sends the user through
                        // manual line selection.
                        if (interactiveRegion.AutoFrameBuffer != null)
                        {
                            // If a complete set of roof lines is present, we want to use that
                            // as it may differ.

                            var before = Environment.TickCount;

                            // Lines chosen earlier are kept only on the reverse-planes path and
                            // only if at least one exists. For example, four lines kept from
                            // before a reversal are reused, while an empty or null collection is
                            // replaced by a copy of the region's lines.
                            if (!useExistingSelectedLines || autoframeRoofLines == null || autoframeRoofLines.Count == 0)
                            {
                                autoframeRoofLines = new ArrayList(interactiveRegion.RoofLines);
                            }

                            // fabricate the Framing Template...
                            IAutoFrame tpl = FabricateFramingTemplate(interactiveRegion.CurrentRoofscape,
                                                                      interactiveRegion.CurrentTemplate,
                                                                      interactiveRegion.CurrentRecognizer,
                                                                      autoframeRoofLines,
                                                                      false);

                            // create an interactive entity & post to job
                            currentInteractiveEntity.Create(interactiveRegion.RoofLines, interactiveRegion.CurrentRoofscape, interactiveRegion.CurrentRecognizer, interactiveRegion.CurrentTemplate, tpl);

                            // progress..., the user has to select another one..
                            inputState = AutoFrameInputState.DoInteractiveSetTypes;

                            // add to level
                            JobPortal.Job.CurrentLevel.AddEntity(currentInteractiveEntity);

                            // change to the job..
                            JobPortal.Job.SetJobChanged();
                        }
                        else
                        {
                            // Manual selection starts from an empty line collection and a count of
                            // zero, which GetNextAutoframeLineSelection compares against the
                            // recognizer's entity count.
                            currentLineCollection = new TrussSetGeometricLineCollection();
                            currentEntityCount = 0;

                            // user has selected an entirely different set of lines to use for framing...
                            bool isEvCurve = false;

                            // If any recognizer entity is an eave edge, the region's own lines are
                            // added to the collection in advance. Otherwise the user goes straight
                            // to template selection.
                            foreach (RoofscapeRecognizerEntity recognizerEntity in interactiveRegion.CurrentRecognizer.Entities)
                            {
                                if (recognizerEntity.Properties.EntityType == TrussEntityType.EveEdge)
                                {
                                    isEvCurve = true;
                                    break;
                                }
                            }

                            if (isEvCurve)
                            {
                                foreach (TrussSetGeometricLine line in interactiveRegion.RoofLines)
                                {
                                    currentLineCollection.Add(line);
                                    // The count grows with each line added in advance. A region
                                    // with two lines leaves currentEntityCount at 2, so line
                                    // selection starts after those lines.
                                    currentEntityCount++;

                                    LineSeg lseg = new LineSeg(line.Segment.StartPoint.Point2D(), line.Segment.EndPoint.Point2D());
                                    interactiveSelectionManager.CreateHighlight(JobPortal.Job.CurrentLevel, lseg, HighlightID.AutoFrastLineHighlight);
                                }

                                // Each line added in advance is highlighted on the current level,
                                // and the next state asks for any remaining lines.
                                inputState = AutoFrameInputState.DoAutoframeLineSelection;
                            }
                            else
                            {
                                inputState = AutoFrameInputState.DoInteractiveSetTypes;
                            }

                            // A placeholder entity without a template is posted, so the region
                            // stays visible while lines or a template are chosen.
                            currentInteractiveEntity = InteractiveAutoFrameEntityFactory.NewInstance();
                            currentInteractiveEntity.Create(interactiveRegion.RoofLines, selectedRoofscape, selectedRecognizer, selectedTemplate, null);

                            JobPortal.Job.CurrentLevel.AddEntity(currentInteractiveEntity);
                            JobPortal.Job.SetJobChanged();

                            // Calls the state machine again with the state just set, so the
                            // returned step already carries the prompt and grid for line selection
                            // or template selection.
                            GetNextStepIdentifySetTypes(ref step);
                        }
                    }

                    #endregion
                }
                else if (selection[0] is GapDataCache)
                {
                    // Gap data hands control to the fill-gaps command, and that command's first
                    // step replaces this one.
                    CurrentCommandObject = new InputFillGapsCommand((int)currentCommand, JobPortal, this, interactiveSelectionManager);
                    CurrentCommandObject.StartCommand(_viewType);
                    step = CurrentCommandObject.GetNextCommandStep();
                }
                else if (selection[0] is IFillGaps)
                {
                    // Shows each selected fill-gaps entity's properties as editable and records
                    // them in selectedProps. Unlike the gap-data branch, the fill-gaps command is
                    // started here but this step is kept.
                    step.Prompt = LocaleStrings.Text(LocaleStrings.PROMPT_AUTOFRAME_SELECT_ANOTHER_TEMPLATE);

                    foreach (IFillGaps sel in selection)
                    {
                        HitTestDetail htd = new HitTestDetail(ViewType.Side,
                                                      new FPoint(),
                                                      Mask.NotSet);
                        htd.ClosestEntitySegment = new EntitySegment(sel as ISelectable, Types.LocalMask(htd.ClosestTypeMask));

                        DisplayFillGapsProperties displayProps = new DisplayFillGapsProperties(sel.Properties);
                        displayProps.EdittingProps = true;

                        // Truss spacing counts are filled into the display properties before the
                        // grid shows them.
                        AutoFrameHelper.PopulateTrussSpacingCounts(sel, displayProps);

                        step.ModelessGridStyle = new PropertyGridSingleObjectStyle(
                                                            LocaleStrings.Text((LocaleStrings.ID)14366),
                                                            displayProps);

                        selectedProps = displayProps;

                        JobPortal.Job.SelectedItems.Add(htd);

                        // Emphasize
                        JobPortal.Job.EntityChanged(sel, EntityChangeType.Selected);
                    }

                    JobPortal.Job.SetJobChanged();

                    CurrentCommandObject = new InputFillGapsCommand((int)currentCommand, JobPortal, this, interactiveSelectionManager);
                    CurrentCommandObject.StartCommand(_viewType);

                }
            }
            else if (AutoframeInteractionAggregator.GetRakedOverhangsSelection(LocationOfAutoFrameSelection) != null)
            {
                // Raked overhangs and outlookers are both handled by the outlookers command, whose
                // first step replaces this one.
                CurrentCommandObject = new InputOutlookersCommand((int)currentCommand, JobPortal, this, interactiveSelectionManager);
                CurrentCommandObject.StartCommand(_viewType);
                step = CurrentCommandObject.GetNextCommandStep();
            }
            else if (AutoframeInteractionAggregator.GetOutlookersSelection(LocationOfAutoFrameSelection) != null)
            {
                CurrentCommandObject = new InputOutlookersCommand((int)currentCommand, JobPortal, this, interactiveSelectionManager);
                CurrentCommandObject.StartCommand(_viewType);
                step = CurrentCommandObject.GetNextCommandStep();
            }
            else
            {
                // No selection of any kind remains at this index. If interactive framing has not
                // completed, Autoframe runs and the state machine is entered again with whatever
                // inputState that leaves.
                if (!isInteractiveAutoFrameComplete)
                {
                    SetHardwareCursor(HardwareCursorType.Wait);
                    currentInteractiveEntity = null;
                    Autoframe();

                    SetHardwareCursor(HardwareCursorType.NoHardwareCursor);

                    // unwind back to Identify set types
                    GetNextStepIdentifySetTypes(ref step);
                }
                else
                {
                    // With interactive framing already complete, the next button is hidden and the
                    // following pass finishes the run in DoAutoframeCompleted.
                    hideNextAutoframeButton = true;
                    inputState = AutoFrameInputState.DoAutoframeCompleted;
                }
            }
        }


        /// <summary>
        /// Fixes the changed value of all <see cref="CommonVariable"/> instances in a <see cref="CommonVariableCollection"/>.
        /// </summary>
        /// <param name="variables">The <see cref="CommonVariableCollection"/> whose instances to fix.</param>
        private void FixValuesOfVariables(CommonVariableCollection variables)
        {
            // Fixes the changed value of each variable in turn; an empty collection changes
            // nothing.
            foreach (CommonVariable variable in variables)
            {
                variable.Properties.FixChangedValue();
            }
        }

        /// <summary>
        /// Resets every <see cref="CommonVariable"/> in a <see cref="CommonVariableCollection"/> to its default value.
        /// </summary>
        /// <param name="variables">The <see cref="CommonVariableCollection"/> containing the instances to reset.</param>
        /// <param name="unFix">If true, the instance will be unfixed.</param>
        /// <param name="forceReset">If true, the reset will fully reset the expression value.</param>
        private void ResetVariables(CommonVariableCollection variables, bool unFix, bool forceReset)
        {
            // Both flags are passed unchanged to every variable, so all of them are reset the same
            // way.
            foreach (CommonVariable variable in variables)
            {
                variable.Properties.ResetExpression(unFix, forceReset);
            }
        }

        /// <summary>
        /// Called once per line-selection pass. While fewer lines are held than the recognizer has
        /// entities, it prompts for the next line. Once enough are held, it validates them,
        /// fabricates the template and posts an interactive entity. On every pass it ends by
        /// rebuilding the template grid.
        /// </summary>
        private void GetNextAutoframeLineSelection(CommandStep step)
        {
            // Auto-line highlighting is begun on every pass but ended only when validation is
            // reached, so it stays active while lines are being picked.
            interactiveHighlightManager.BeginAutoLineHighlights();

            // For example, a recognizer with two entities and one line held prompts for the second
            // line.
            if (currentEntityCount < selectedRecognizer.Entities.Count)
            {
                // for e.g. EaveCurve of Standard results in 2 lines required
                // for more complicted recognizers, 4 lines may be required
                // the actual line for a given key is placed in line key manager...
                step.Prompt = FramingTemplateManualInputPrompt;

                // After the first line, intelligent input searches for line combinations. If
                // exactly one valid combination exists it is adopted, and the count jumps to its
                // size. If it fills every entity, validation runs on the next pass, not this one.
                if ((currentEntityCount > 0) && AFProgramSettings.UseIntelligentManualInput)
                {
                    //show hardware cursor
                    SetHardwareCursor(HardwareCursorType.Wait);

                    // find valid line combos and parse said combos...
                    ArrayList valid = FindValidLineCombos(currentLineCollection);

                    if (valid.Count == 1)
                    {
                        currentLineCollection.Clear();
                        foreach (TrussSetGeometricLine roofline in (TrussSetGeometricLineCollection)valid[0])
                        {
                            currentLineCollection.Add(roofline);
                        }

                        currentEntityCount = currentLineCollection.Count;
                    }
                    // remove hardware cursor after cpu intensive processing
                    SetHardwareCursor(HardwareCursorType.NoHardwareCursor);
                }
            }
            else
            {
                // check if lines are intersecting...
                interactiveSelectionManager.RemoveAllHighlights();
                interactiveHighlightManager.EndAutoLineHighlights();

                //show hardware cursor
                SetHardwareCursor(HardwareCursorType.Wait);

                autoframeRoofLines = null;
                // Validation writes the roof lines used for fabrication into autoframeRoofLines
                // through the out parameter.
                if (ValidateRules(selectedRoofscape, selectedRecognizer, currentLineCollection, out autoframeRoofLines))
                {
                    // starts the trace log...
                    if (License.IsSystemTrace)
                    {
                        ExpressionParser.InitializeTraceLog();
                    }

                    var before = Environment.TickCount;

                    // fabricate the Framing Template...
                    IAutoFrame tpl = FabricateFramingTemplate(selectedRoofscape, selectedTemplate, selectedRecognizer, autoframeRoofLines, false);

                    // The validated lines are copied into a new collection for the interactive
                    // entity.
                    TrussSetGeometricLineCollection interactiveRoofLines = new TrussSetGeometricLineCollection();
                    foreach (TrussSetGeometricLine roofline in autoframeRoofLines)
                    {
                        interactiveRoofLines.Add(roofline);
                    }

                    // create an interactive entity & post to job
                    currentInteractiveEntity = InteractiveAutoFrameEntityFactory.NewInstance();
                    currentInteractiveEntity.Create(interactiveRoofLines, selectedRoofscape, selectedRecognizer, selectedTemplate, tpl);
                    propertiesAutoFrame.ChosenTemplate.Properties = new FramingTemplateSelectionProperties(selectedRoofscape.ID);
                    propertiesAutoFrame.ChosenTemplate.Properties.SelectedTemplate = selectedTemplate;
                    propertiesAutoFrame.ChosenTemplate.Properties.TemplateVariables = defaultVariableCollection;
                    // Each interactive autoframe found on the current level is removed before the
                    // new entity is added.
                    foreach (IInteractiveAutoFrame interactiveAutoframe in EntityEnumerableUtilities.GetAllEntitiesOfType(JobPortal.Job.CurrentLevel, typeof(IInteractiveAutoFrame), false))
                    {
                        interactiveAutoframe.Parent.EntityRemoved(interactiveAutoframe);
                    }

                    JobPortal.Job.CurrentLevel.AddEntity(currentInteractiveEntity);

                    interactiveSelectionManager.RemoveAllHighlights();

                    if (License.IsSystemTrace && !WarningProperties.SuppressAllWarnings)
                    {
                        ExpressionParser.FinalizeTraceLog();
                    }

                    step.Prompt = LocaleStrings.Text(LocaleStrings.PROMPT_AUTOFRAME_TEMPLATE_SELECTION);
                    inputState = AutoFrameInputState.DoInteractiveSetTypes;
                }
                else
                {
                    // If validation fails, the lines and the count are cleared so the user starts
                    // picking from the first entity again, with a high-priority message explaining
                    // why.
                    interactiveSelectionManager.RemoveAllHighlights();
                    interactiveHighlightManager.EndAutoLineHighlights();

                    // remove all lines
                    currentLineCollection.Clear();
                    currentEntityCount = 0;

                    // remove animations
                    interactiveSelectionManager.RemoveAllHighlights();

                    // clear the exposed variables
                    defaultVariableCollection.Clear();

                    // don't even try the rule evaluation...
                    step.UserMessage.Message = LocaleStrings.Text(LocaleStrings.PROMPT_AUTOFRAME_INVALID_LINES_ERROR);
                    step.UserMessage.MessagePriority = WarningProperties.PriorityLevel.High;
                    step.UserMessage.MessageTitle = LocaleStrings.Text(LocaleStrings.PROMPT_AUTOFRAME_INVALID_LINES_TITLE);

                    currentEntity = selectedRoofscape.Entities[currentEntityCount];
                    step.Prompt = FramingTemplateManualInputPrompt;
                }

                SetHardwareCursor(HardwareCursorType.NoHardwareCursor);
            }

            // The grid is rebuilt on every pass. Roofscape variables are copied first, and a
            // template variable is added only when no variable of that name exists. For example,
            // roofscape Pitch plus template Pitch and Span gives the roofscape's Pitch and the
            // template's Span.
            FramingTemplateSelectionProperties framingTemplateProperties;
            DisplaySelectFramingTemplateProperties displayProps;
            framingTemplateProperties = new FramingTemplateSelectionProperties(selectedRoofscape.ID);
            framingTemplateProperties.SelectedTemplate = selectedTemplate;
            framingTemplateProperties.TemplateVariables = new CommonVariableCollection(selectedRoofscape.Variables);
            foreach (CommonVariable variable in selectedTemplate.Variables)
            {
                if (framingTemplateProperties.TemplateVariables.Find(variable.Properties.Name) == null)
                    framingTemplateProperties.TemplateVariables.Add(new CommonVariable(variable));
            }

            TrussSetGeometricLineCollection displayRoofLines = new TrussSetGeometricLineCollection();
            // autoframeRoofLines may be null here: validation can set it to null, or a failed
            // validation path can leave it unset. A null collection leaves the display lines empty.
            if (autoframeRoofLines != null)
            {
                foreach (TrussSetGeometricLine roofline in autoframeRoofLines)
                {
                    displayRoofLines.Add(roofline);
                }
            }

            // The grid shows the copied lines, which are empty when autoframeRoofLines is null.
            displayProps = new DisplaySelectFramingTemplateProperties(framingTemplateProperties, selectedRecognizer, displayRoofLines, false);
            step.ModelessGridStyle = new PropertyGridSingleObjectStyle(
                                                LocaleStrings.Text((LocaleStrings.ID)14366),
                                                displayProps);
        }
        #endregion
    }
}
