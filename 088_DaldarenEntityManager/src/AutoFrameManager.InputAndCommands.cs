/*
 * Handles the auto-frame manager's mouse clicks, key presses and command routing, and runs the
 * explode, recalculate-gap and associate-template steps. RouteCommand sets currentCommand and
 * usually inputState, or for the gap, outlooker, valley-blocking and flat-roof commands builds a
 * command object that then receives all mouse and key input. Without such an object, MouseButton
 * and ProcessKeyInput move inputState according to currentCommand, while adding clicked lines to
 * currentLineCollection, counting them in currentEntityCount and highlighting them. The
 * GetNextStep methods read that shared state to prompt, validate or act. When they finish, they
 * set currentCommand to NoCommand.
 */
using System;
using System.Collections;
using System.Linq;


using Daldaren.Autoframe;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Entity;
using Daldaren.ExpressionParsing;
using Daldaren.Geometry;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;

using Daldaren.EntityManager;
using Daldaren.EntityManager.Assistant.Export.AutoframeOutputContainers;
using Daldaren.EntityManager.Assistant.FileOut;
using Daldaren.EntityManager.TrussCompanion;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.DesignGeometry;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.ServiceInterfaces.VolatileProperty;
using System.Drawing;
using Daldaren.Interfaces.Commands;
using Daldaren.Interfaces.EntityBindings;
using Daldaren.Interfaces.Licensing;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.EntityIO;
using Daldaren.ServiceInterfaces.License;
using Daldaren.Shared.DisplayProperties.AutoframeOutput;

namespace Daldaren.EntityManager
{
    public partial class AutoFrameManager : EntityManagerBase, IManageSimpleModify, ICanOverrideCommandState, IManageLabels,
        IManageDependOnOthers, IManageSmartMove, IManageModify, IManageAdjustRoofMember, IManagePropertyActions, IManageCustomSelectionFilters,
        IManageSelectionFilters, IManageRecognizeRoofscapes, IManageEntitiesWithReportSorting, IAutoFrameManager, IManageSchemedInputCommands,
        IManagePropertiesChanged, IManagePropertiesUpdate, IOverrideLibraryFavorites
    {
        #region MouseAndKeyEvents

        /// <summary>
        /// Returns true if the mouse click is handled in a unique way.  Otherwise returns false.
        /// </summary>
        public override bool MouseButton(UserInput info)
        {
            // While a command object is active, it gets every click and the state machine below is
            // skipped entirely.
            if (this.CurrentCommandObject is not NoCommand)
                return this.CurrentCommandObject.MouseButton(info);
            
            // Only left-button-down and right-button-down are handled; any other input, and any
            // command without a case, falls through to return false.
            if (info.LeftButtonDown)
            {
                switch (currentCommand)
                {
                    // Manual roofscape input: in the line-gathering state, each click may add one
                    // line, which must match the type of the recognizer entity now expected.
                    case AutoFrameCommand.InputRoofscapeManual:
                        switch (inputState)
                        {
                            case AutoFrameInputState.DoManualInputGetLines:
                                // With no recognizer entity set, the click is not consumed.
                                if (currentRecognizerEntity != null)
                                {
                                    // The click position is handed to ExpressionParser before the
                                    // line test, so it is set even if no line is hit.
                                    ExpressionParser.ClickedPoint = new PointF(info.Point.X, info.Point.Y);

                                    bool lineWasClicked;
                                    TrussSetGeometricLine? clickedLine;
                                    // Vertex entities pick from the selectable lines; every other
                                    // entity type picks only from cut lines of that same type.
                                    if (currentRecognizerEntity.Properties.EntityType == TrussEntityType.Vertex)
                                        lineWasClicked = GetClickedSelectableLine(info.Point, out clickedLine);
                                    else
                                        lineWasClicked = GetClickedCutLine(info.Point, currentRecognizerEntity.Properties.EntityType, out clickedLine);
                                    
                                    if (lineWasClicked)
                                    {
                                        // Both enums are cast to int, so the line type and the
                                        // entity type are matched by numeric value.
                                        if ((int)clickedLine.LineType == (int)currentRecognizerEntity.Properties.EntityType)
                                        {
                                            // A line already in the collection is rejected, unless
                                            // the expected entity is a vertex, in which case the
                                            // same line may be added again.
                                            if (!currentLineCollection.Contains(clickedLine) ||
                                                currentRecognizerEntity.Properties.EntityType == TrussEntityType.Vertex)
                                            {
                                                // Adding the line and bumping the count together
                                                // keeps currentEntityCount equal to
                                                // currentLineCollection.Count, which the step logic
                                                // relies on.
                                                currentLineCollection.Add(clickedLine);
                                                ++currentEntityCount;
                                                interactiveSelectionManager.CreateHighlight(JobPortal.Job.CurrentLevel, new LineSeg(clickedLine.Segment[0].Point2D(), clickedLine.Segment[1].Point2D()), HighlightID.Input);
                                                JobPortal.Job.SetJobChanged();
                                                return true;
                                            }
                                        }
                                        // A line of the wrong type, or a duplicate, switches to
                                        // the wrong-line state but still consumes the click.
                                        inputState = AutoFrameInputState.DoManualInputWrongLine;
                                        return true;
                                    }
                                }
                                // A click that hits no line is not consumed and the state is left
                                // unchanged.
                                return false;
                            // A click while the preview is shown confirms it and moves on to
                            // placement.
                            case AutoFrameInputState.DoManualInputPreview:
                                inputState = AutoFrameInputState.DoPlacementAfterManulPreview;
                                return true;
                        }
                        break;
                    
                    // Association differs from manual input: currentRecognizerEntity is not
                    // null-checked, duplicates are allowed, and a click that misses every line
                    // also counts as a wrong line.
                    case AutoFrameCommand.AssociateJobToTemplate:
                        if (inputState == AutoFrameInputState.DoAssociateGetLines)
                        {
                            bool lineWasClicked;
                            TrussSetGeometricLine? clickedLine;
                            if (currentRecognizerEntity.Properties.EntityType == TrussEntityType.Vertex)
                                lineWasClicked = GetClickedSelectableLine(info.Point, out clickedLine);
                            else
                                lineWasClicked = GetClickedCutLine(info.Point, currentRecognizerEntity.Properties.EntityType, out clickedLine);

                            // Both a miss and a type mismatch fall to the wrong-line state, which
                            // GetNextStepAssociateJobToTemplate turns into an error prompt.
                            if (lineWasClicked && (int)clickedLine.LineType == (int)currentRecognizerEntity.Properties.EntityType)
                            {
                                currentLineCollection.Add(clickedLine);
                                ++currentEntityCount;
                                // The highlight is built from the X and Y of the two segment
                                // endpoints.
                                interactiveSelectionManager.CreateHighlight(JobPortal.Job.CurrentLevel, new LineSeg(
                                    new FPoint(clickedLine.Segment[0].X, clickedLine.Segment[0].Y),
                                    new FPoint(clickedLine.Segment[1].X, clickedLine.Segment[1].Y)),
                                    HighlightID.Input);

                                JobPortal.Job.SetJobChanged();
                                return true;
                            }
                            inputState = AutoFrameInputState.DoAssociateWrongLine;
                            return true;
                        }
                        break;

                    // Same selection rules as manual input, under the line-selection state's own
                    // wrong-line state.
                    case AutoFrameCommand.IdentifySetTypes:
                        if (inputState == AutoFrameInputState.DoAutoframeLineSelection)
                        {
                            ExpressionParser.ClickedPoint = new System.Drawing.PointF(info.Point.X, info.Point.Y);
                            bool lineWasClicked;
                            TrussSetGeometricLine? clickedLine;
                            if (currentRecognizerEntity.Properties.EntityType == TrussEntityType.Vertex)
                                lineWasClicked = GetClickedSelectableLine(info.Point, out clickedLine);
                            else
                                lineWasClicked = GetClickedCutLine(info.Point, currentRecognizerEntity.Properties.EntityType, out clickedLine);

                            if (lineWasClicked)
                            {
                                if ((int)clickedLine.LineType == (int)currentRecognizerEntity.Properties.EntityType)
                                {
                                    if (!currentLineCollection.Contains(clickedLine) ||
                                        currentRecognizerEntity.Properties.EntityType == TrussEntityType.Vertex)
                                    {
                                        currentLineCollection.Add(clickedLine);
                                        ++currentEntityCount;
                                        interactiveSelectionManager.CreateHighlight(JobPortal.Job.CurrentLevel,
                                            new LineSeg(clickedLine.Segment[0].Point2D(), clickedLine.Segment[1].Point2D()),
                                            HighlightID.Input);
                                        JobPortal.Job.SetJobChanged();
                                        return true;
                                    }
                                }
                                inputState = AutoFrameInputState.DoAutoframeLineSelectionWrongLine;
                                return true;
                            }
                            return false;
                        }

                        // In every other IdentifySetTypes state, the left click goes to
                        // AutoFrameLeftButton.
                        return AutoFrameLeftButton(info);
                }
            }
            else if (info.RightButtonDown)
            {
                switch (currentCommand)
                {
                    // A right click during set-type identification is handled entirely by
                    // AutoFrameRightButton.
                    case AutoFrameCommand.IdentifySetTypes:
                        return AutoFrameRightButton(info);

                    // A right click during manual input throws away all gathered input and
                    // restarts line gathering from the first entity.
                    case AutoFrameCommand.InputRoofscapeManual:
                        this.interactiveSelectionManager.RemoveAllHighlights();
                        this.currentEntityCount = 0;
                        // A new collection is assigned rather than the old one being cleared.
                        this.currentLineCollection = new TrussSetGeometricLineCollection();

                        // Clear temp variables that we track to prevent Log Entries
                        this.defaultVariableCollection.Clear();

                        // Temporary child plane data from the abandoned input is discarded as
                        // well.
                        this.ClearTemporaryChildPlaneData();

                        // The roof lines may still be null if no validation has run yet.
                        if (this.autoframeRoofLines != null)
                        {
                            this.autoframeRoofLines.Clear();
                        }

                        // Both parser item lists are emptied, so that no values from the abandoned
                        // input carry into the next attempt.
                        ExpressionParser.Items.Clear();
                        ExpressionParser.RuntimeItems.Clear();

                        // A roofscape-only pass also drops the selected template.
                        if (this.roofscapeOnly)
                        {
                            this.selectedTemplate = null;
                        }
                        // Every IInteractiveAutoFrame entity on the current level is removed
                        // through its parent.
                        foreach (IInteractiveAutoFrame interactiveEntity in EntityEnumerableUtilities.GetAllEntitiesOfType(JobPortal.Job.CurrentLevel, typeof(IInteractiveAutoFrame), false))
                        {
                            ((IEntity)interactiveEntity).Parent.EntityRemoved((IEntity)interactiveEntity);
                        }

                        // The trace log is finalized only when the license enables system trace
                        // and warnings are not all suppressed.
                        if (LocalCommandHandlerBase.License.IsSystemTrace && !WarningProperties.SuppressAllWarnings)
                        {
                            ExpressionParser.FinalizeTraceLog();
                        }
                        // Command and state are both reset, putting manual input back at its
                        // line-gathering start.
                        this.roofscapeOnly = false;
                        inputState = AutoFrameInputState.DoManualInputGetLines;
                        currentCommand = AutoFrameCommand.InputRoofscapeManual;

                        // Automatic line highlighting is restarted for the new round of picking.
                        interactiveHighlightManager.BeginAutoLineHighlights();
                        return true;
                }
            }
            return false;
        }

        public override bool ProcessKeyInput(UserKeyInput input)
        {
            // Key presses follow the same rule as clicks: an active command object receives them
            // all.
            if (this.CurrentCommandObject is not NoCommand)
                return this.CurrentCommandObject.ProcessKeyInput(input);
            
            // Tab while set types are being identified interactively switches to plane reversal
            // and consumes the key.
            if (input.KeyCode == System.Windows.Forms.Keys.Tab && currentCommand == AutoFrameCommand.IdentifySetTypes && inputState == AutoFrameInputState.DoInteractiveSetTypes)
            {
                inputState = AutoFrameInputState.DoReversePlanes;
                return true;
            }
            // Any other key is left to the base manager.
            return base.ProcessKeyInput(input);
        }

        #endregion

        #region ActionEvents
        
        #region Command Implementation

        public override bool RouteCommand(Command command, ViewType viewType)
        {
            // These resets run for every command ID, including the unknown ones that return false
            // at the end.
            this.ResetAutoframeInteractionAggregator();
            this._viewType = viewType;
            // The generic command ID is read as an AutoFrameCommand, and each case below records
            // it in currentCommand.
            AutoFrameCommand id = (AutoFrameCommand)command.CommandID;
            this.RequestLibrarySetupUponCmdCompletion = false;
            switch (id)
            {
                // AutoFrame sets only the command and leaves inputState as it was.
                case AutoFrameCommand.AutoFrame:
                    this.currentCommand = id;
                    return true;

                case AutoFrameCommand.NextAutoFrame:
                    this.currentCommand = id;
                    this.inputState = AutoFrameInputState.DoNextAutoFrame;
                    return true;

                case AutoFrameCommand.IdentifySetTypes:
                    this.currentCommand = id;
                    this.inputState = AutoFrameInputState.DoIdentifySetTypes;
                    return true;

                case AutoFrameCommand.PreviousAutoFrame:
                    this.currentCommand = id;
                    this.inputState = AutoFrameInputState.DoPreviousAutoFrame;
                    return true;

                case AutoFrameCommand.InputRoofscapeManual:
                    this.currentCommand = id;
                    inputState = AutoFrameInputState.DoInputRoofscapeManual;
                    return true;

                // The scheme's command ID is stored only when the command is a SchemedCommand;
                // otherwise the previous _dynamicSchemeID stays.
                case AutoFrameCommand.DynamicRoofscapeSelect:
                    if (command is SchemedCommand)
                    {
                        var properties = (command as SchemedCommand).Properties;
                        _dynamicSchemeID = properties.CommandId;
                    }
                    this.currentCommand = id;
                    this.inputState = AutoFrameInputState.DoDynamicRoofscapeSelect;
                    return true;

                case AutoFrameCommand.ExplodeTemplate:
                    this.currentCommand = id;
                    this.inputState = AutoFrameInputState.DoExplode;
                    return true;

                case AutoFrameCommand.RecalculateGap:
                    this.currentCommand = id;
                    this.inputState = AutoFrameInputState.DoRecalculateGap;
                    return true;

                // Association is the only command here that asks for a library setup once it
                // completes.
                case AutoFrameCommand.AssociateJobToTemplate:
                    this.currentCommand = id;
                    this.inputState = AutoFrameInputState.DoAssociateGetTemplate;
                    RequestLibrarySetupUponCmdCompletion = true;
                    return true;

                // From this case on, a command object takes over, and RouteCommand returns
                // whatever its StartCommand reports.
                case AutoFrameCommand.FillGaps:
                    this.currentCommand = id;
                    this.CurrentCommandObject = new InputFillGapsCommand((int)this.currentCommand, this.JobPortal, this, this.interactiveSelectionManager);
                    return this.CurrentCommandObject.StartCommand(viewType);

                case AutoFrameCommand.SelectFramingGap:
                    this.currentCommand = id;
                    // Selecting a framing gap uses the same command class as FillGaps, but also
                    // passes the reference line manager.
                    this.CurrentCommandObject = new InputFillGapsCommand((int)this.currentCommand, this.JobPortal, this, this.interactiveSelectionManager, this._referenceLineManager);
                    return this.CurrentCommandObject.StartCommand(viewType);

                case AutoFrameCommand.InputOutlookers:
                    this.currentCommand = id;
                    this.CurrentCommandObject = new InputOutlookersCommand((int)this.currentCommand, this.JobPortal, this, this.interactiveSelectionManager);
                    return this.CurrentCommandObject.StartCommand(viewType);

                case AutoFrameCommand.AutoValleyBlocking:
                    this.currentCommand = id;
                    // Valley blocking is given null where the other command objects get the
                    // interactive selection manager.
                    this.CurrentCommandObject = new AutoValleyBlockingCommand((int)this.currentCommand, this.JobPortal, this, null);
                    return this.CurrentCommandObject.StartCommand(viewType);

                case AutoFrameCommand.InputFlatRoofTrusses:
                    this.currentCommand = id;
                    this.CurrentCommandObject = new InputFlatRoofTrussesCommand((int)this.currentCommand, this.JobPortal, this, this.interactiveSelectionManager);
                    return this.CurrentCommandObject.StartCommand(viewType);
            }
            return false;
        }

        public override bool HasActiveCommand()
        {
            // Any non-zero command value counts as an active command.
            return (int)this.currentCommand != 0;
        }

        public override bool CommandInteruptsOthers(int commandID)
        {
            // Every command interrupts the current one, except that next and previous auto-frame
            // do not interrupt set-type identification or a running fill-gaps command object.
            bool result = true;
            if ((this.currentCommand == AutoFrameCommand.IdentifySetTypes) ||
                (this.CurrentCommandObject is InputFillGapsCommand))
            {
                AutoFrameCommand id = (AutoFrameCommand)commandID;
                if (id == AutoFrameCommand.NextAutoFrame || id == AutoFrameCommand.PreviousAutoFrame)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// explodes the given framing sets
        /// </summary>
        /// <param name="setsToExplode">sets to be exploded</param>
        private void ExplodeFramingSets(EntityCollection setsToExplode)
        {
            // The emptied sets are collected here and deleted only after every set has been
            // processed.
            ArrayList arrayList = new ArrayList();
            foreach (IAutoFrameEntityBase set in setsToExplode)
            {
                // Null entries in the collection are skipped.
                if (set != null)
                {
                    // getting a new collection becasue this collection will change in the loop below
                    EntityCollection entityCollection = new EntityCollection();

                    // A copy is needed because RemoveEntity changes InternalEntities while the
                    // loop runs.
                    foreach (IEntity item in set.InternalEntities)
                    {
                        entityCollection.Add(item);
                    }

                    foreach (IEntity member in entityCollection)
                    {
                        set.RemoveEntity(member);
                        // Each member moves to the level that held its set; a set with no
                        // containing level sends its members to the current level.
                        BribeLio containingLevel = ((EntityBase)set).ContainingLevel;
                        if (containingLevel != null)
                        {
                            containingLevel.AddEntity(member);
                        }
                        else
                        {
                            JobPortal.Job.CurrentLevel.AddEntity(member);
                        }

                        // The job is marked changed once per moved member, so a set with no
                        // members is deleted without this call.
                        this.JobPortal.Job.SetJobChanged();
                    }

                    arrayList.Add(set);
                }
            }

            foreach (IAutoFrameEntityBase set2 in arrayList)
            {
                // Deletion goes through each set's parent.
                set2.Parent.InitiateEntityDelete(set2);
            }
        }

        private void GetNextStepExplodeTemplate(CommandStep step)
        {
            // Acts only in the explode state; the selected items are filtered to auto-frame
            // entities, which are all exploded, and the command then ends.
            if (inputState == AutoFrameInputState.DoExplode)
            {
                EntityCollection setsToExplode = new EntityCollection();
                for (var i = 0; i < JobPortal.Job.SelectedItems.Count; i++)
                {
                    if (JobPortal.Job.SelectedItems.GetAt(i).Entity is IAutoFrameEntityBase entity)
                    {
                        setsToExplode.Add(entity);
                    }
                }

                this.ExplodeFramingSets(setsToExplode);

                step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                currentCommand = AutoFrameCommand.NoCommand;
            }
        }

        private void GetNextStepRecalculateGap(CommandStep step)
        {
            if (inputState == AutoFrameInputState.DoRecalculateGap)
            {
                // Each selected item of type IFillGaps is recalculated with the job's truss
                // properties, planes and truss manager.
                var selectedItems = JobPortal.Job.SelectedItems.GetAllOfType(typeof(IFillGaps));

                foreach (HitTestDetail item in selectedItems)
                {
                    AutoFrameHelper.RecalculateGap(item.Entity as IFillGaps, this.TrussJobProperties, this.JobPortal, this.AllPlanesInJob, this.TrussMgr);
                }

                // The step completes and the command ends, even when nothing was selected.
                step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                currentCommand = AutoFrameCommand.NoCommand;
            }
        }

        /// <summary>
        /// control steps for the Associate Template Command
        /// </summary>
        /// <param name="step"></param>
        private void GetNextStepAssociateJobToTemplate(CommandStep step)
        {
            // Runs the association state machine: gather lines until the recognizer's entity count
            // is reached, validate them, ask for a view rectangle, then create the association.
            switch (this.inputState)
            {
                case AutoFrameInputState.DoAssociateGetTemplate:
                case AutoFrameInputState.DoAssociateGetLines:
                    // Only the first pass, from the get-template state, resets the gathered lines
                    // and moves on to line gathering; it then falls straight into the same line
                    // logic.
                    if (this.inputState == AutoFrameInputState.DoAssociateGetTemplate)
                    {
                        this.currentEntityCount = 0;
                        this.currentLineCollection = new TrussSetGeometricLineCollection();
                        this.roofscapeOnly = false;
                        this.inputState = AutoFrameInputState.DoAssociateGetLines;
                    }

                    // With no recognizer chosen, the roofscape's default recognizer is used and
                    // roofscapeOnly is set, which decides the association's target later.
                    if (this.selectedRecognizer == null)
                    {
                        this.selectedRecognizer = this.GetDefaultRecognizer(this.selectedRoofscape);
                        this.roofscapeOnly = true;
                    }

                    // Keeps prompting until enough lines are gathered; for a recognizer with three
                    // entities, the step prompts after zero, one and two lines.
                    if (this.currentEntityCount < this.selectedRecognizer.Entities.Count)
                    {
                        step.Prompt = this.FramingTemplateManualInputPrompt;
                        return;
                    }

                    // Once count and collection size agree, the lines are validated, and a match
                    // starts a rectangle selection handled by ViewPortSelect.
                    if (this.currentEntityCount == this.currentLineCollection.Count)
                    {
                        this.autoframeRoofLines = null;
                        if (this.ValidateRules(this.selectedRoofscape, this.selectedRecognizer, this.currentLineCollection, out this.autoframeRoofLines))
                        {
                            SelectionArgs selectionArgs = new SelectionArgs(SelectionStyle.Style_Rectangle | SelectionStyle.Mod_IgnoreEntities, this.ViewPortSelect, new Type[0]);
                            step.Prompt = Strings.Text(Strings.ID.AUTOFRAME_SELECT_VIEW_RECTANGLE);
                            this.interactiveSelectionManager.StartInteractiveSelection(selectionArgs);
                            return;
                        }

                        // A failed validation discards every gathered line and highlight and shows
                        // a high-priority warning.
                        this.currentLineCollection.Clear();
                        this.currentEntityCount = 0;
                        this.interactiveSelectionManager.RemoveAllHighlights();
                        step.UserMessage.Message = Strings.Text(Strings.ID.AUTOFRAME_LINES_DO_NOT_MATCH_TEMPLATE);
                        step.UserMessage.MessagePriority = WarningProperties.PriorityLevel.High;
                        step.UserMessage.MessageTitle = Strings.Text(Strings.ID.AUTOFRAME_LINES_DO_NOT_MATCH_TEMPLATE_TITLE);
                        // With the count reset to zero, this selects the roofscape's first entity
                        // for the restarted input.
                        this.currentEntity = this.selectedRoofscape.Entities[this.currentEntityCount];
                        step.Prompt = this.FramingTemplateManualInputPrompt;
                    }
                    return;
                
                // A wait cursor is shown while the association is built, and it is restored after
                // the library save.
                case AutoFrameInputState.DoAssociateGotRectangle:
                    this.SetHardwareCursor(InteractiveCursorPrimitive.HardwareCursorType.Wait);
                    // A roofscape-only association uses the default recognizer and targets the
                    // roofscape itself; otherwise the selected recognizer is both source and
                    // target.
                    if (this.roofscapeOnly)
                    {
                        this.CreateAssociation(this.selectedRoofscape, this.GetDefaultRecognizer(this.selectedRoofscape), this.autoframeRoofLines, this.selectedRoofscape);
                    }
                    else
                    {
                        this.CreateAssociation(this.selectedRoofscape, this.selectedRecognizer, this.autoframeRoofLines, this.selectedRecognizer);
                    }

                    this.interactiveSelectionManager.RemoveAllHighlights();
                    this.inputState = AutoFrameInputState.Done;
                    this.currentCommand = AutoFrameCommand.NoCommand;
                    step.ClearPrompts = true;
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                    // The template named by selectedProps is written back to the library after the
                    // command is marked complete.
                    this.SaveTemplateToLibrary(this.selectedProps);
                    this.SetHardwareCursor(InteractiveCursorPrimitive.HardwareCursorType.Default);
                    return;
                
                case AutoFrameInputState.DoAssociateWrongLine:
                    // The recognizer entity at the current count is the one the rejected click was
                    // meant for, so the prompt names it and its expected line type.
                    this.currentRecognizerEntity = this.selectedRecognizer.Entities[this.currentEntityCount];
                    EnumPicker enumPicker = new EnumPicker(currentRecognizerEntity.Properties.EntityType);
                    string pickedEnumString = enumPicker.StandardStrings[enumPicker.CurrentIndex];

                    step.Prompt = string.Format(Strings.Text(Strings.ID.AUTOFRAME_LINES_FOR_TEMPLATE_ERROR), currentRecognizerEntity.Properties.Name, pickedEnumString);
                    // Returning to line gathering lets the next click try that entity again.
                    this.inputState = AutoFrameInputState.DoAssociateGetLines;
                    break;
            }
        }

        private void SaveTemplateToLibrary(DisplayPropertiesBase templateToSave)
        {
            // Only roofscape and roofscape recognizer properties are saved; any other template is
            // ignored.
            if (templateToSave is DisplayRoofscapeProperties || templateToSave is DisplayRoofscapeRecognizerProperties)
            {
                var roofscapes = this.JobPortal.Job.CreateFromLibrary(typeof(DisplayRoofscapeContainer)) as RoofscapeCollection;

                if (roofscapes != null)
                {
                    DisplayRoofscapeProperties? roofToUpdate = templateToSave as DisplayRoofscapeProperties;

                    // For a recognizer, the roofscape to update is the parent of the recognizer in
                    // selectedProps.
                    if (roofToUpdate == null)
                    {
                        var recognizerWasSelected = this.selectedProps is DisplayRoofscapeRecognizerProperties;

                        if (recognizerWasSelected)
                            roofToUpdate = (this.selectedProps as DisplayRoofscapeRecognizerProperties).ParentRoofscapeProps;
                    }

                    if (roofToUpdate != null)
                    {
                        var displayRoofscapeContainer = new DisplayRoofscapeContainer(roofscapes);
                        // The library roofscape is matched by display name; if none matches,
                        // nothing is saved.
                        var displayRoofscapeProperties =
                            displayRoofscapeContainer.FindChild(roofToUpdate.DisplayName) as DisplayRoofscapeProperties;

                        // A temporary roofscape built from the properties supplies the image data
                        // that is copied below.
                        var tempRoof = new Roofscape(roofToUpdate);

                        if (displayRoofscapeProperties != null)
                        {
                            // For a whole roofscape, only its dynamic image is refreshed in the
                            // library entry.
                            if (templateToSave is DisplayRoofscapeProperties)
                            {
                                displayRoofscapeProperties.UpdateDynamicImage(tempRoof.ImageObjects, tempRoof.ImageDepthPoint, tempRoof.ImagePerspectiveLine, tempRoof.ImageViewRectangle, tempRoof.ImageRoofLines);
                            }
                            else
                            {
                                /*The user has updated a specific Roofscape recognizer in a roofscape*/
                                var sourceDispProps = templateToSave as DisplayRoofscapeRecognizerProperties;
                                if (sourceDispProps != null)
                                {
                                    // The recognizer is matched by name inside the library
                                    // roofscape; if no name matches, the container is still saved
                                    // without that update.
                                    var targetDispProps =
                                        displayRoofscapeProperties.DisplayedContainedRoofscapeRecognizers.FirstOrDefault(e =>
                                            e.DisplayPropertyName == sourceDispProps.DisplayName) as DisplayRoofscapeRecognizerProperties;

                                    if (targetDispProps != null)
                                    {
                                        var tempRecognizer = new RoofscapeRecognizer(sourceDispProps);
                                        targetDispProps.UpdateDynamicImage(tempRecognizer.ImageObjects,
                                            tempRecognizer.ImageDepthPoint, tempRecognizer.ImagePerspectiveLine,
                                            tempRecognizer.ImageViewRectangle, tempRecognizer.ImageRoofLines);
                                    }
                                }
                            }

                            // The container is saved whenever the library roofscape was found.
                            this.JobPortal.Job.SaveToLibrary(displayRoofscapeContainer);
                        }
                    }
                }
            }
        }

        #endregion
        #endregion
    }
}
