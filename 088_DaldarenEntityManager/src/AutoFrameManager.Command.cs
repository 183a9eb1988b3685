using System;
using System.Collections;
using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Autoframe;
using Daldaren.Shared.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared;
using Daldaren.MemberProblem;
using Daldaren.Shared.CommandInterfaces;
using System.Linq;
using Daldaren.Autoframe;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Multithreading;
using Daldaren.PropertiesAutoFrame;
using Daldaren.Shared.CommandInterfaces;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;
using System.Collections;
using System.Windows.Forms;
using Daldaren.ExpressionParsing;
using LormeNix.NativeController;
using Daldaren.MemberProblem;
using Daldaren.PropertiesPlane;
using Daldaren.ModeledTruss.Base;
using Daldaren.ManagerTruss;
using Daldaren.Shared.ISummaryDataExport;

namespace Daldaren.EntityManager
{
    public partial class AutoFrameManager : EntityManagerBase, IManageSimpleModify, ICanOverrideCommandState, IManageLabels, Daldaren.ServiceInterfaces.DependencyTracking.IManageDependOnOthers,
        IManageSmartMove, IManageModify, IManageAdjustRoofMember, IManagePropertyActions
                                          , IManageCustomSelectionFilters, IManageSelectionFilters, IManageRecognizeRoofscapes, IManageEntitiesWithReportSorting, IAutoFrameManager
                                          , Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands.IManageSchemedInputCommands, Daldaren.ServiceInterfaces.SettingsUpdate.IManagePropertiesChanged, Daldaren.ServiceInterfaces.SettingsUpdate.IManagePropertiesUpdate, IOverrideLibraryFavorites
    {
        #region Manual Input Methods

        /// <summary>
        /// Advances the manual input command by one step per call. Each case fills in the step's
        /// prompt, message or grid and sets the next inputState, so the next call picks up from the
        /// state chosen here.
        /// </summary>
        private void GetNextStepInputRoofscapeManual(Daldaren.Shared.CommandStep step)
        {
            switch (this.inputState)
            {
                // Entry state: reloads the autoframe settings and set types, clears default
                // variables and starts a fresh line collection. It then moves to
                // DoManualInputGetFramingTemplate, whose case below is empty, so this method
                // leaves that state unchanged on later calls.
                case AutoFrameInputState.DoInputRoofscapeManual:
                    programSettings = (Shared.DisplayProperties.AutoFrameProgramSettings)ProgramSettings.GetProgramSetting(typeof(Shared.DisplayProperties.AutoFrameProgramSettings));
                    LoadSetTypes();
                    GetAllNestedChildren(step);
                    defaultVariableCollection.Clear();
                    currentCommand = AutoFrameCommand.InputRoofscapeManual;
                    inputState = AutoFrameInputState.DoManualInputGetFramingTemplate;
                    currentEntityCount = 0;
                    currentLineCollection = new TrussSetGeometricLineCollection();
                    roofscapeOnly = false;
                    break;
                // When GetDynamicScheme finds the stored template ID, template choice is skipped
                // and input goes straight to picking lines. When it finds nothing, the command
                // ends.
                case AutoFrameInputState.DoDynamicRoofscapeSelect:
                    if (GetDynamicScheme())
                    {
                        inputState = AutoFrameInputState.DoManualInputGetLines;
                        currentCommand = AutoFrameCommand.InputRoofscapeManual;
                        step.Prompt = FramingTemplateManualInputPrompt;
                        // On success GetDynamicScheme has set both selectedRoofscape and
                        // selectedTemplate, which ShowPropertyGrid needs before it builds any
                        // grid.
                        this.ShowPropertyGrid(step);
                    }
                    else
                    {
                        inputState = AutoFrameInputState.Done;
                        currentCommand = AutoFrameCommand.NoCommand;
                    }

                    break;
                case AutoFrameInputState.DoManualInputGetFramingTemplate:
                    break;
                case AutoFrameInputState.DoManualInputGetLines:
						/* the order of the following statements is very important since we must presume that the
						 * roofscape top to bottom heirarchy is the search method, but the only one that knows that is 
						 * the Roofscape class so we let it. */

						this.interactiveHighlightManager.BeginAutoLineHighlights();

                        // With no recognizer chosen, the roofscape's default is used and
                        // roofscapeOnly is set. After placement, that flag clears selectedTemplate
                        // so the next set falls back to defaults again; selectedRecognizer is not
                        // cleared here.
                        if (selectedRecognizer == null)
                        {
                            roofscapeOnly = true;
                            selectedRecognizer = GetDefaultRecognizer(selectedRoofscape);
                        }

                        if (selectedRecognizer != null)
                        {
                            // Present the initial prompt
                            if (currentEntityCount < selectedRecognizer.Entities.Count)
                            {
                                // Presume we will loop round for another line
                                step.Prompt = FramingTemplateManualInputPrompt;
                                ArrayList foundValidCombos = new ArrayList();

                                // Once at least one line is picked and intelligent input is on,
                                // the code searches for complete valid combinations. Exactly one
                                // match replaces the picks with that combination and jumps the
                                // count to its size. Zero or several matches leave the picks as
                                // they are. Example: a 4-entity recognizer, 1 line picked and a
                                // unique 4-line combination found gives a count of 4, so the final
                                // block below runs in this same call.
                                if (currentEntityCount > 0 && AFProgramSettings.UseIntelligentManualInput == true)
                                {
                                    base.SetHardwareCursor(Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.HardwareCursorType.Wait);
                                    foundValidCombos = FindValidLineCombos(this.currentLineCollection);

                                    if (foundValidCombos.Count == 1)
                                    {
                                        //Delete current contents and replace with found geometry lines
                                        this.currentLineCollection.Clear();
                                        foreach (object o in ((TrussSetGeometricLineCollection)foundValidCombos[0]))
                                        {
                                            this.currentLineCollection.Add((TrussSetGeometricLine)o);
                                        }

                                        this.currentEntityCount = this.currentLineCollection.Count;
                                    }
                                    base.SetHardwareCursor(Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.HardwareCursorType.Arrow);
                                }
                            }

                            // Deal with the final line geometry
                            if (this.currentEntityCount == selectedRecognizer.Entities.Count)
                            {
                                this.interactiveSelectionManager.RemoveAllHighlights();

                                this.interactiveHighlightManager.EndAutoLineHighlights();
                                autoframeRoofLines = null;

                                base.SetHardwareCursor(Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.HardwareCursorType.Wait);
                                if (ValidateRules(selectedRoofscape, selectedRecognizer
                                    , this.currentLineCollection, out this.autoframeRoofLines))
                                {
                                    // With no template chosen, the roofscape's default template is
                                    // used for the validated roof lines, and roofscapeOnly is
                                    // marked so this choice is cleared after placement.
                                    if (selectedTemplate == null)
                                    {
                                        roofscapeOnly = true;
                                        selectedTemplate = GetDefaultFramingTemplate(selectedRoofscape, autoframeRoofLines);
                                    }

                                    if (selectedTemplate != null)
                                    {
                                        // If trace is on, we want to separate each autoframe computation
                                        if (Daldaren.Shared.LocalCommandHandlerBase.License.IsSystemTrace)
                                        {
                                            ExpressionParser.InitializeTraceLog();
                                        }

                                        IAutoFrame af = null;
                                        // In interaction mode the set is fabricated with false as
                                        // the last argument, then wrapped in an
                                        // InteractiveAutoFrameEntity that is added to the current
                                        // level as a preview. Otherwise it is fabricated with true
                                        // and added to the existing autoframes at once.
                                        if (programSettings.ManualInputFramingSetInteraction)
                                        {
                                            af = FabricateFramingTemplate(selectedRoofscape, selectedTemplate, selectedRecognizer, autoframeRoofLines, false);
                                            currentInteractiveEntity = new InteractiveAutoFrameEntity();
                                            currentInteractiveEntity.Create(currentLineCollection, selectedRoofscape, selectedRecognizer, selectedTemplate, af);

                                            this.inputState = AutoFrameManager.AutoFrameInputState.DoManualInputPreview;

                                            step.Prompt = Strings.Text(Strings.ID.AutoFrameEditInteractiveCommandEnterClosingBracketOrNumberPrompt);
                                            this.JobPortal.Job.CurrentLevel.AddEntity(currentInteractiveEntity);
                                            this.JobPortal.Job.SetJobChanged();
                                        }
                                        else
                                        {
                                            af = FabricateFramingTemplate(selectedRoofscape, selectedTemplate, selectedRecognizer, autoframeRoofLines, true);
                                            // After an immediate placement, every piece of per-set
                                            // state is reset so the next set starts clean. The
                                            // resets run before selectedTemplate may be nulled,
                                            // because they read its Variables.
                                            this.ExistingAutoframeEntities.Add(af);
                                            this.interactiveSelectionManager.RemoveAllHighlights();

                                            currentEntityCount = 0;
                                            currentLineCollection = new TrussSetGeometricLineCollection();
                                            this.defaultVariableCollection.Clear();
                                            this.autoframeRoofLines.Clear();
                                            ExpressionParser.Items.Clear();
                                            ExpressionParser.RuntimeItems.Clear();
                                            ResetVariables(selectedRoofscape.Variables, false, false);
                                            ResetVariables(selectedRecognizer.Variables, false, false);
                                            ResetVariables(selectedTemplate.Variables, false, false);

                                            // A default template chosen only for this set is
                                            // dropped, so the next set falls back to defaults
                                            // again instead of reusing it.
                                            if (roofscapeOnly == true)
                                            {
                                                selectedTemplate = null;
                                            }

                                            if (Daldaren.Shared.LocalCommandHandlerBase.License.IsSystemTrace && !WarningProperties.SuppressAllWarnings)
                                            {
                                                Daldaren.ExpressionParsing.ExpressionParser.FinalizeTraceLog();
                                            }

                                            roofscapeOnly = false;
                                            
                                            // Reset to get another framing set
                                            inputState = AutoFrameInputState.DoManualInputGetLines;
                                            currentCommand = AutoFrameCommand.InputRoofscapeManual;
                                            step.Prompt = FramingTemplateManualInputPrompt;
                                            step.CommandCurrentStatus = CommandStep.CommandStatus.DataEntered;
                                            
                                            this.interactiveHighlightManager.BeginAutoLineHighlights();
                                            ClearTemporaryChildPlaneData();
                                        }
                                    }
                                }
                                else
                                {
                                    // End our auto line highlights before we remove things
                                    this.interactiveSelectionManager.RemoveAllHighlights();
                                    this.interactiveHighlightManager.EndAutoLineHighlights();
                                    
                                    currentLineCollection.Clear();
                                    currentEntityCount = 0;
                                    this.interactiveSelectionManager.RemoveAllHighlights();
                                    this.defaultVariableCollection.Clear();
                                    step.UserMessage.Message = Strings.Text(Strings.ID.AutoFrame_Error_RoofscapeRecognizerRules);
                                    step.UserMessage.MessagePriority = WarningProperties.PriorityLevel.Error;
                                    step.UserMessage.MessageTitle = Strings.Text(Strings.ID.AutoFrame_Error_RoofscapeRecognizerRulesTitle);
                                    currentEntity = selectedRoofscape.Entities[currentEntityCount];
                                    step.Prompt = FramingTemplateManualInputPrompt;
                                }

                                // The arrow cursor is restored after both the pass and the fail
                                // branch. When no default template is found, nothing is fabricated
                                // and the cursor is still restored.
                                base.SetHardwareCursor(Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.HardwareCursorType.Arrow);
                            }
                        }
                        
                        // The grid is refreshed on every pass through this state. ShowPropertyGrid
                        // does nothing until both a roofscape and a template are selected.
                        ShowPropertyGrid(step);
                    break;
                // Preview state: rebuilds the template grid from merged variables. Roofscape
                // variables go in first, and a template variable is added only when no variable of
                // that name exists yet, so the roofscape wins on a clash. Example: roofscape Pitch
                // plus template Pitch and Overhang gives roofscape Pitch and a copy of template
                // Overhang.
                case AutoFrameInputState.DoManualInputPreview:
                        step.Prompt = Strings.Text(Strings.ID.AutoFrameEditInteractiveCommandEnterClosingBracketOrNumberPrompt);

                        if (this.selectedRoofscape != null && this.selectedTemplate != null)
                        {
                            FramingTemplateSelectionProperties temp = new FramingTemplateSelectionProperties(this.selectedRoofscape.ID);
                            temp.SelectedTemplate = this.selectedTemplate;
                            temp.TemplateVariables = new Autoframe.CommonVariableCollection(this.selectedRoofscape.Variables);
                            foreach (CommonVariable comVar in this.selectedTemplate.Variables)
                            {
                                if (temp.TemplateVariables.Find(comVar.Properties.Name) == null)
                                {
                                    temp.TemplateVariables.Add(new CommonVariable(comVar));
                                }
                            }

                            TrussSetGeometricLineCollection lines = new TrussSetGeometricLineCollection();
                            // Unlike ShowPropertyGrid, there is no null check here. On the path
                            // into the preview state, autoframeRoofLines has been assigned by a
                            // successful ValidateRules.
                            foreach (TrussSetGeometricLine line in this.autoframeRoofLines)
                            {
                                lines.Add(line);
                            }
                            DisplaySelectFramingTemplateProperties temporarySelect = new DisplaySelectFramingTemplateProperties(temp, this.selectedRecognizer,lines, false);
                            step.ModelessGridStyle = new PropertyGridSingleObjectStyle(Strings.Text(Strings.ID.AutoFrameInteractivePropertyGridHeader), temporarySelect);
                        }

                    break;
                // Placement after preview: every interactive autoframe on the current level is
                // removed from its parent, not only the current one. The set is then fabricated
                // for placement and the same per-set reset as the immediate path follows.
                case AutoFrameInputState.DoPlacementAfterManulPreview:
                        // Remove interactive before doing final fabricate, which happesn on screen refresh/re-draw
                        foreach (Daldaren.Entity.IInteractiveAutoFrame ia in this.JobPortal.Job.CurrentLevel.GetAllEntitiesOfType(typeof(Daldaren.Entity.IInteractiveAutoFrame), false))
                        {
                            ia.Parent.EntityRemoved(ia);
                        }

                        IAutoFrame placedAutoFrame = FabricateFramingTemplate(selectedRoofscape, selectedTemplate, selectedRecognizer, autoframeRoofLines, true);
                        this.ExistingAutoframeEntities.Add(placedAutoFrame);

                        this.interactiveSelectionManager.RemoveAllHighlights();
                        currentEntityCount = 0;
                        currentLineCollection = new TrussSetGeometricLineCollection();
                        this.defaultVariableCollection.Clear();
                        this.autoframeRoofLines.Clear();
                        ExpressionParser.Items.Clear();
                        ExpressionParser.RuntimeItems.Clear();
                        ResetVariables(selectedRoofscape.Variables, false, false);
                        ResetVariables(selectedRecognizer.Variables, false, false);
                        ResetVariables(selectedTemplate.Variables, false, false);

                        if (roofscapeOnly == true)
                        {
                            selectedTemplate = null;
                        }

                        roofscapeOnly = false;

                        if (Daldaren.Shared.LocalCommandHandlerBase.License.IsSystemTrace && !WarningProperties.SuppressAllWarnings)
                        {
                            Daldaren.ExpressionParsing.ExpressionParser.FinalizeTraceLog();
                        }

                        inputState = AutoFrameInputState.DoManualInputGetLines;
                        currentCommand = AutoFrameCommand.InputRoofscapeManual;
                        step.Prompt = FramingTemplateManualInputPrompt;
                        step.CommandCurrentStatus = CommandStep.CommandStatus.DataEntered;
                        this.interactiveHighlightManager.BeginAutoLineHighlights();
                        ClearTemporaryChildPlaneData();

                        // The grid is rebuilt with a new FramingTemplate built from
                        // selectedTemplate instead of the instance itself. autoframeRoofLines was
                        // cleared above, so the lines passed in are empty. When roofscapeOnly
                        // nulled the template, this block is skipped.
                        if (this.selectedRoofscape != null && this.selectedTemplate != null)
                        {
                            FramingTemplateSelectionProperties temp = new FramingTemplateSelectionProperties(this.selectedRoofscape.ID);
                            temp.SelectedTemplate = new Autoframe.FramingTemplate(this.selectedTemplate);
                            temp.TemplateVariables = new Autoframe.CommonVariableCollection(this.selectedRoofscape.Variables);
                            foreach (CommonVariable comVar in this.selectedTemplate.Variables)
                            {
                                if (temp.TemplateVariables.Find(comVar.Properties.Name) == null)
                                {
                                    temp.TemplateVariables.Add(new CommonVariable(comVar));
                                }
                            }

                            TrussSetGeometricLineCollection lines = new TrussSetGeometricLineCollection();
                            foreach (TrussSetGeometricLine line in this.autoframeRoofLines)
                            {
                                lines.Add(line);
                            }
                            DisplaySelectFramingTemplateProperties temporarySelect = new DisplaySelectFramingTemplateProperties(temp, this.selectedRecognizer, lines, false);
                            step.ModelessGridStyle = new PropertyGridSingleObjectStyle(Strings.Text(Strings.ID.AutoFrameInteractivePropertyGridHeader), temporarySelect);
                        }
                    break;
                // Wrong line type: the prompt names the recognizer entity expected at
                // currentEntityCount and its display type. The state returns to line picking
                // without changing the count, so input resumes at the same entity index.
                case AutoFrameInputState.DoManualInputWrongLine:
                        currentRecognizerEntity = selectedRecognizer.Entities[currentEntityCount];
                        string correctEntityType = LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(currentRecognizerEntity.Properties.EntityType);

                        // A bit tricky here, we must make sure that we can later on switch back
                        // to processing the lines from where they left off...
                        step.Prompt = String.Format(Strings.Text(Strings.ID.AutoFrame_IncorrectLineTypeError)
                            , currentRecognizerEntity.Properties.Name, correctEntityType);
                        inputState = AutoFrameInputState.DoManualInputGetLines;
                    break;
            }
        }

        /// <summary>
        /// This does some setup that must take place prior to the preview screenshot and/or autoframe set being passed
        /// to the container collections, but this should not be triggered during the preview/internal members
        /// </summary>
        /// <param name="step"></param>
        private void ShowPropertyGrid(Daldaren.Shared.CommandStep step)
        {
            if (this.selectedRoofscape != null && this.selectedTemplate != null)
            {
                FramingTemplateSelectionProperties temp = new FramingTemplateSelectionProperties(this.selectedRoofscape.ID);
                temp.SelectedTemplate = this.selectedTemplate;
                temp.TemplateVariables = new Autoframe.CommonVariableCollection(this.selectedRoofscape.Variables);
                foreach (CommonVariable comVar in this.selectedTemplate.Variables)
                {
                    if (temp.TemplateVariables.Find(comVar.Properties.Name) == null)
                    {
                        temp.TemplateVariables.Add(new CommonVariable(comVar));
                    }
                }

                TrussSetGeometricLineCollection lines = new TrussSetGeometricLineCollection();
                // autoframeRoofLines is null before validation has run, for example on the first
                // line-picking pass or after it is nulled when all lines are in, so an empty line
                // collection is passed instead.
                if (this.autoframeRoofLines != null)
                {
                    foreach (TrussSetGeometricLine line in this.autoframeRoofLines)
                    {
                        lines.Add(line);
                    }
                }

                DisplaySelectFramingTemplateProperties temporarySelect = new DisplaySelectFramingTemplateProperties(temp, this.selectedRecognizer, lines, false);
                step.ModelessGridStyle = new PropertyGridSingleObjectStyle(Strings.Text(Strings.ID.AutoFrameInteractivePropertyGridHeader), temporarySelect);

                // The property grid tool window is added to the step only when one is returned.
                ToolWindowUpdate twu = GetToolWindowDisplay(null, ToolWindowTypes.PropertyGrid);
                if (twu != null)
                {
                    step.ToolWindows.Add(twu);
                }
            }
        }


        /// <summary>
        /// Clears the temporary cut polygons and lines left on child planes during framing-set
        /// input. Only planes with a MasterPlane are cleared, but the tracking list is emptied in
        /// every case.
        /// </summary>
        private void ClearTemporaryChildPlaneData()
        {
            if (_childPlanesWithTempData.Any())
            {
                foreach (IComplexPlane childPlane in _childPlanesWithTempData)
                {
                    if (childPlane.Properties.MasterPlane != null)
                    {
                        childPlane.ClearTemporaryCutPolyAndLinesForFramingSetInput();
                    }
                }

                _childPlanesWithTempData.Clear();
            }
        }


        #endregion

        #region Dynamic Scheme Methods
        /// <summary>
        /// Resets the same input state as the manual entry case, except that GetAllNestedChildren
        /// is not called. It then searches every roofscape's templates for one whose ID equals
        /// _dynamicSchemeID. It returns false and leaves the selections unchanged when none
        /// matches.
        /// </summary>
        private bool GetDynamicScheme()
        {
            programSettings =
                (Shared.DisplayProperties.AutoFrameProgramSettings)ProgramSettings.GetProgramSetting(
                    typeof(Shared.DisplayProperties.AutoFrameProgramSettings));

            LoadSetTypes();
            defaultVariableCollection.Clear();

            currentEntityCount = 0;
            currentLineCollection = new TrussSetGeometricLineCollection();
            roofscapeOnly = false;

            // The search runs over this display container, which wraps the roofscape collection
            // with the job's library settings accessor and facility ID.
            DisplayRoofscapeContainer dmc = new DisplayRoofscapeContainer(RoofscapeContainer.Roofscapes);
            dmc.LibrarySettingsAccessor = LibraryManager.CreateLibrarySettingsAccessor(this.JobPortal.Job);
            dmc.FacilityID = this.JobPortal.Job.FacilityID;

            bool found = false;
            foreach (Roofscape rs in dmc.ContainedCollection)
            {
                foreach (FramingTemplate ft in rs.Templates)
                {
                    if (ft.Properties.ID == this._dynamicSchemeID)
                    {
                        found = true;
                        this.selectedRoofscape = rs;
                        this.selectedTemplate = ft;
                        // The first matching template wins, and the roofscape's first recognizer
                        // is always the one selected.
                        this.selectedRecognizer = rs.Recognizers[0];
                        // Parser items are cleared first so that entities from a previous
                        // roofscape do not remain alongside the ones populated here.
                        ExpressionParser.Items.Clear();
                        ExpressionParserPopulator.PopulatePlaneAndLineEntities(selectedRoofscape.Entities, selectedRecognizer);
                        ExpressionParserPopulator.PopulateVariables(this.defaultVariableCollection, selectedRoofscape.Variables, selectedTemplate, selectedRecognizer);
                        CommonVariable tempVar = null;
                        // Each grid variable on the template is matched first by ID among the
                        // roofscape variables, then by display name among the template variables.
                        // Only a non-empty ValueText overwrites the stored value, so a blank grid
                        // entry keeps the existing one.
                        foreach (DisplayCommonVariableProperties commVar in selectedTemplate.Properties)
                        {
                            tempVar = null;

                            if (selectedRoofscape.Variables != null)
                            {
                                tempVar = selectedRoofscape.Variables.Find(commVar.ContainedProps.ID);
                            }

                            if (tempVar == null)
                            {
                                tempVar = selectedTemplate.Variables.Find(commVar.DisplayName);
                            }

                            if (commVar.ContainedProps.ValueText.Length > 0)
                            {
                                //Overwrite the found value with the one chosen in the property grid
                                tempVar.Properties.ValueText = commVar.ContainedProps.ValueText;
                            }
                        }

                        // Values are fixed on all three variable collections after the grid
                        // overrides have been applied.
                        FixValuesOfVariables(selectedRoofscape.Variables);
                        FixValuesOfVariables(selectedRecognizer.Variables);
                        FixValuesOfVariables(selectedTemplate.Variables);

                        break;
                    }
                }

                // Stops the outer roofscape loop once the inner loop has found the template.
                if (found)
                {
                    break;
                }
            }
            return found;
        }
        #endregion

        #region Create Autoframe from Property Grid

        /// <summary>
        /// Rebuilds the template selection from propertiesAutoFrame's chosen template and takes its
        /// first composite property as the selection. It fabricates one set per interactive region,
        /// using that region's roofscape, recognizer and roof lines. It returns true only when an
        /// interactive entity exists and at least one fabricated set has internal entities.
        /// </summary>
        private bool CreateAutoFrameSection()
        {
            DisplayFramingTemplateSelectionProperties ft = ((CompositeDisplayProperties)new DisplaySelectFramingTemplateProperties(new FramingTemplateSelectionProperties(propertiesAutoFrame.ChosenTemplate.Properties.RoofscapeID) 
            {
                SelectedTemplate = propertiesAutoFrame.ChosenTemplate.Properties.SelectedTemplate,
                TemplateVariables = new Autoframe.CommonVariableCollection(propertiesAutoFrame.ChosenTemplate.Properties.TemplateVariables)
            })).CompositeProperties[0] as DisplayFramingTemplateSelectionProperties;

            this.selectedTemplate = ft.Template;
            this.UpdateVariables(ft, this.defaultVariableCollection, this.selectedTemplate.Variables);

            if (currentInteractiveEntity != null)
            {
                ArrayList autoframes = new ArrayList();

                foreach (IInteractiveRegion interactiveRegion in currentInteractiveEntity.InteractiveRegions)
                {
                    // Grid values are pushed into the region's own roofscape and recognizer
                    // variables before fabricating, so each region computes with the edited
                    // values.
                    UpdateVariables(ft, interactiveRegion.CurrentRoofscape.Variables, interactiveRegion.CurrentRecognizer.Variables);

                    IAutoFrame af = FabricateFramingTemplate(interactiveRegion.CurrentRoofscape, this.selectedTemplate, interactiveRegion.CurrentRecognizer, new ArrayList(interactiveRegion.RoofLines), true);

                    // Sets that produced no internal entities are discarded and never added to the
                    // existing autoframes.
                    if (af.InternalEntities.Count > 0)
                    {
                        autoframes.Add(af);
                        this.ExistingAutoframeEntities.Add(af); // Do not FabricateFrameworkAddToViewRefresh() because we replace the interactive below and the displayitems for it
                    }
                }

                if (autoframes.Count > 0)
                {

                    //Swap out from interactive autoframes so we can get the autoframe drawitems
					if (this.AutoframeInteractionAggregator.SwapHighlightWithAutoFrame(LocationOfAutoFrameSelection, autoframes) == true)
                    {

                        // When dropping the gap data cache reports a change, the interactive
                        // autoframe is marked incomplete again.
                        if (this.AutoframeInteractionAggregator.UpdateAggregatorByRemovingGapDataCache() == true)
                        {
                            this.isInteractiveAutoFrameComplete = false;
                        }

                        //DRAW ITEMS cannot be assigned to individual regions; have to do this to ensure we are set back up to re-do the framing set and FlushInternalTempAggregatorUpdateData doesn't screw this up
                        int framingSetsRemoved = AutoframeInteractionAggregator.UpdateAggregatorByFramingSetRemovingHighlights(this.LocationOfAutoFrameSelection, autoframes);
                        // Shifts the selection location down by the number of framing sets
                        // removed, with zero as the floor. Examples: location 3 with 1 removed
                        // gives 2; location 1 with 1 removed gives 0; location 1 with 2 removed
                        // also gives 0 instead of -1.
                        if (LocationOfAutoFrameSelection - framingSetsRemoved <= 0)
                        {
                            // We have remove the last framing set, so setting this to zero is safe since it should only be set to zero to mean fill, nothing else
                            // We will use 0 for this both with our aggregator and with the fact that our framing sets of interactive autoframes and highlights go zero based and NOT one based
                            this.LocationOfAutoFrameSelection = 0;
                        }
                        else
                        {
                            this.LocationOfAutoFrameSelection -= framingSetsRemoved;
                        }
                    }
                    // true is returned whenever at least one set was fabricated, even when the
                    // highlight swap reports false.
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Update Dynamic Framing Sets

        /// <summary>
        /// Applies the grid's template and variable values to every selected autoframe and
        /// refabricates each one in place. The parser is repopulated per autoframe from the current
        /// level, the autoframe's roof lines, recognizer and variables.
        /// </summary>
        private void UpdateAutoframeSections()
        {
            DisplayFramingTemplateSelectionProperties ft = ((CompositeDisplayProperties)new DisplaySelectFramingTemplateProperties(new FramingTemplateSelectionProperties(propertiesAutoFrame.ChosenTemplate.Properties.RoofscapeID)
            {
                SelectedTemplate = propertiesAutoFrame.ChosenTemplate.Properties.SelectedTemplate,
                TemplateVariables = new Autoframe.CommonVariableCollection(propertiesAutoFrame.ChosenTemplate.Properties.TemplateVariables)
            })).CompositeProperties[0] as DisplayFramingTemplateSelectionProperties;

            this.selectedTemplate = ft.Template;
            UpdateVariables(ft, this.defaultVariableCollection, this.selectedTemplate.Variables);

            IAutoFrame autoFrame = null;

            foreach (HitTestDetail hitTest in this.JobPortal.Job.SelectedItems.GetAllOfType(typeof(IAutoFrame)))
            {
                // Hit tests whose entity is not an IAutoFrame give null here and are skipped.
                autoFrame = hitTest.Entity as IAutoFrame;

                if (autoFrame != null)
                {
                    autoFrame.Properties.ChosenTemplate.Properties.SelectedTemplate = ft.Template;
                    autoFrame.Properties.ChosenTemplate.Properties.TemplateVariables.Clear();
                    // Parser items are cleared per autoframe so that each one is computed only
                    // from its own lines, recognizer and variables.
                    ExpressionParser.Items.Clear();
                    ExpressionParserPopulator.PopulateRuntimeItems(this.JobPortal.Job.CurrentLevel, autoFrame.Properties.RoofLines);
                    ExpressionParserPopulator.PopulatePlaneAndLineEntities(autoFrame.Properties.ChosenRecognizer.Properties.SelectedRecognizer);
                    ExpressionParserPopulator.PopulateVariables(
                        this.defaultVariableCollection, 
                        autoFrame.Properties.RoofscapeVariables , 
                        autoFrame.Properties.ChosenTemplate.Properties.SelectedTemplate, 
                        autoFrame.Properties.ChosenRecognizer.Properties.SelectedRecognizer);

                    ExpressionParserPopulator.PopulateRoofLines(autoFrame.Properties.RoofLines);
                    
                    //Must make sure new variables that exist on the new framing set are in the template "user input" framing set variables that applies to individual autoframes
                    foreach (CommonVariable commVarNew in ft.Template.Variables)
                    {
                        if (autoFrame.Properties.ChosenTemplate.Properties.TemplateVariables.Find(commVarNew.Properties.Name) == null)
                        {
                            CommonVariable newCommVarToInject = new CommonVariable(commVarNew);
                            autoFrame.Properties.ChosenTemplate.Properties.TemplateVariables.Add(newCommVarToInject);
                        }
                    }

                    UpdateFramingSetVariables(autoFrame, ft);

                    // currentLineCollection holds the mapped geometric lines while the autoframe
                    // is refabricated, and is set to null right after.
                    currentLineCollection = MapToCurrentGeometricLines(autoFrame);
                    RefabricateAutoFrameEntity(autoFrame);

                    currentLineCollection = null;
                    ClearTemporaryChildPlaneData();
                }
            }
        }
        #endregion
    }
}
