/*
 * Runs the AutoFrame commands for the entity manager through three entry points:
 * GetNextCommandStep builds the next step from currentCommand, InputEvent routes keys and clicks,
 * and CommandStepUserResults applies the grid or dialog results the host sends back and advances
 * inputState. When a command object other than NoCommand is current, all three hand the work to it
 * instead. State shared across calls includes currentCommand, inputState, the selected roofscape,
 * template and recognizer, the roof lines, and the interactive preview entity placed on the
 * current level. AbortCommand cleans up and sets AbortAutoFrame, so the next step request finishes
 * the teardown and may ask for the framing library dialog.
 */
using Daldaren.Autoframe;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Entity;

using System;
using System.Collections;
using System.Drawing;

using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Dependence;
using Daldaren.Shared.DrawingManaged;
using Daldaren.Shared.Imaging;
using static Daldaren.Shared.Units;
using Daldaren.Shared.Utility;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.Shared.Heat;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;
using Daldaren.Shared.UI;

namespace Daldaren.EntityManager 
{
	/// <summary>
	/// Entity manager for AutoFrame framing templates.
	/// </summary>
	public partial class AutoFrameManager : EntityManagerBase , IManageSimpleModify, ICanOverrideCommandState, IManageLabels, IManageDependOnOthers, 
        IManageSmartMove, IManageModify, IManageAdjustRoofMember, IManagePropertyActions, IManageCustomSelectionFilters, IManageSelectionFilters,
        IManageRecognizeRoofscapes, IManageEntitiesWithReportSorting, IAutoFrameManager, IManageSchemedInputCommands, IManagePropertiesChanged, IManagePropertiesUpdate,
        IOverrideLibraryFavorites
    {

		#region IEntityManager Members


        /// <summary>
        /// Builds the step the host shows next. A delegated command object takes precedence;
        /// otherwise the choice depends only on currentCommand, and commands with no case get a
        /// default CommandStep.
        /// </summary>
        public override CommandStep GetNextCommandStep()
        {
            // An active command object owns the whole step sequence, so none of the switch cases
            // below run while one is set.
            if (!(CurrentCommandObject is NoCommand))
            {
                return CurrentCommandObject.GetNextCommandStep();
            }

            // This default step is what is returned for commands the switch does not list, such as
            // FillGaps.
            CommandStep step = new CommandStep();

            switch (currentCommand)
            {
                // All three cases share one step builder. It takes the step by ref, so it may
                // replace this default instance rather than fill it in.
                case AutoFrameCommand.IdentifySetTypes:// fall-through
                case AutoFrameCommand.NextAutoFrame:   // fall-through
                case AutoFrameCommand.PreviousAutoFrame:
                    GetNextStepIdentifySetTypes(ref step);
                    break;
                case AutoFrameCommand.AutoValleyBlocking:
                    // Get and run the command
                    AutoValleyBlockingCommand autoValleyCommand =
                        new AutoValleyBlockingCommand((int)AutoFrameCommand.AutoValleyBlocking, JobPortal, this, null);
                    // Only the first step of the newly built valley blocking command is used. The
                    // manager then resets to NoCommand and Done, so the next request does not run
                    // it again.
                    step = autoValleyCommand.GetNextCommandStep();
                    currentCommand = AutoFrameCommand.NoCommand;
                    inputState = AutoFrameInputState.Done;
                    break;
                case AutoFrameCommand.ExplodeTemplate:
                    GetNextStepExplodeTemplate(step);
                    break;
                case AutoFrameCommand.RecalculateGap:
                    GetNextStepRecalculateGap(step);
                    break;
                case AutoFrameCommand.AssociateJobToTemplate:
                    GetNextStepAssociateJobToTemplate(step);
                    break;
                case AutoFrameCommand.InputRoofscapeManual:
                    GetNextStepInputRoofscapeManual(step);
                    break;
                // Dynamic selection reuses the manual roofscape input step builder.
                case AutoFrameCommand.DynamicRoofscapeSelect:
                    GetNextStepInputRoofscapeManual(step);
                    break;
                case AutoFrameCommand.AbortAutoFrame:
                    // Reached after AbortCommand has set currentCommand to AbortAutoFrame. The
                    // reverse-planes flag is cleared, and both trace logs are flushed only when
                    // system tracing is licensed and warnings are not suppressed.
                    _useReversePlanes = false;
                    if (License.IsSystemTrace && !WarningProperties.SuppressAllWarnings) 
                    {
                        FinalizeTraceLog();
                        Daldaren.ExpressionParsing.ExpressionParser.FinalizeTraceLog();
                    }
                    // For some reason this is needed to reset the regions
                    step.ToolWindows.SetSingleToolUpdate(ToolWindowUpdate.EmptyInstance(ToolWindowTypes.Plan));
                    // Returning to NoCommand and Done means a later request falls through the
                    // switch and returns a plain default step.
                    currentCommand = AutoFrameCommand.NoCommand;
                    inputState = AutoFrameInputState.Done;

                    // override 'CommandStatus' when InteractiveGridResponse was issued
                    if (RequestLibrarySetupUponCmdCompletion)
                    {
                        // The framing library dialog is requested with NextStep status instead of
                        // Complete. Clearing the flag makes the request fire once.
                        step.RequestedSystemDialog = SystemDialogType.FramingCloud;
                        step.CommandCurrentStatus = CommandStep.CommandStatus.NextStep;
                        RequestLibrarySetupUponCmdCompletion = false;
                    }
                    break;
            }

            // client side command and cancel behavior
            if (step.CommandCurrentStatus == CommandStep.CommandStatus.Complete && RequestLibrarySetupUponCmdCompletion)
            {
                step.RequestedSystemDialog = SystemDialogType.FramingCloud;
                RequestLibrarySetupUponCmdCompletion = false;
            }
            return step;
        }

        /// <summary>
        /// This routine processes the inputs that are currently known in the Framing Template Manual Input Area.
        /// </summary>
        /// <param name="results">A SelectionResults object which defines the area to be processed.</param>
        private void ViewPortSelect(SelectionResults results)
        {
            // Records only the corners of the selected rectangle and advances inputState. The area
            // itself is not processed here.
            this.start = results.StartPoint;
            this.end = results.EndPoint;
            this.inputState = AutoFrameInputState.DoAssociateGotRectangle;
        }

        /// <summary>
        /// Reading this prompt has a side effect: it sets currentRecognizerEntity to the recognizer
        /// entity at index currentEntityCount. That count must therefore lie within Entities. The
        /// prompt is empty when no recognizer is selected.
        /// </summary>
        private string FramingTemplateManualInputPrompt
        {
            get
            {
                if (this.selectedRecognizer != null)
                {
                    this.currentRecognizerEntity = this.selectedRecognizer.Entities[this.currentEntityCount];

                    // EnumPicker turns the entity type into its standard display string, taken at
                    // the picker's current index.
                    EnumPicker picker = new EnumPicker(this.currentRecognizerEntity.Properties.EntityType);
                    string entityType = picker.StandardStrings[picker.CurrentIndex];
                    return String.Format(Strings.Text(Strings.ID.Strings_AutoFrameManager_Prompt18), entityType, this.currentRecognizerEntity.Properties.DisplayName);
                }
                else
                    return "";
            }
        }
		#endregion
        #region IEntityManager Override Members

        /// <summary>
        /// Handles the InputEvent for the FrameManager.
        /// </summary>
        /// <param name="info">The input.</param> 
        /// <returns>A Boolean indicating if a command was started or part of command was successful</returns>
        /// <remarks>The source of this InputEvent comes from a keystroke, mouse move or click on the screen (not List Area 
        /// of the screen)</remarks>     
		public override bool InputEvent(UserInput info)
		{
			// Enter is handled only by the branches below. When none of them matches, it returns
			// false, even if a command object is active, because the else-if chain never forwards
			// Enter to that object.
			if ( info.EventDetails == UserInput.InputEvent.Enter)// Enter Key
            {
                // Enter during identification drops a fill-gaps command object and switches to
                // DoPreviousAutoFrame. currentCommand is reassigned to the same value it already
                // holds.
                if (this.currentCommand == AutoFrameCommand.IdentifySetTypes)
                {
                    // Reset & update the command sets back to IdentifySetTypes
                    if (CurrentCommandObject is InputFillGapsCommand)
                    {
                        this.CurrentCommandObject = null;
                    }

                    currentCommand = AutoFrameCommand.IdentifySetTypes;
                    inputState = AutoFrameInputState.DoPreviousAutoFrame;

                    return true;
                }
                else if (this.currentCommand == AutoFrameCommand.InputRoofscapeManual)
				{
                    // Enter here undoes the last entered line. For example, with a count of 3, the
                    // line at index 2 is unhighlighted and removed and the count becomes 2. At a
                    // count of 0 nothing happens and false is returned.
                    if (this.currentEntityCount > 0)
                    {
                        //get the last item in the list of trussset geometriclines
                        TrussSetGeometricLine tsl = this.currentLineCollection[this.currentEntityCount -1];
                        //LineSeg to object
                        LineSeg eraser = new LineSeg(new FPoint(tsl.Segment[0].X, tsl.Segment[0].Y), new FPoint(tsl.Segment[1].X, tsl.Segment[1].Y));
                        //take the current linesegment and remove it from the highlight manager (erase it)
                        interactiveSelectionManager.RemoveHighlight(this.JobPortal.Job.CurrentLevel, eraser, HighlightID.BlueLine);

                        //remove the last item from the linecollection
                        this.currentLineCollection.Remove(tsl);
                       
                        //decrement the entity count
                        --this.currentEntityCount;
                        return true;
                    }
				}
                else if ((this.currentCommand == AutoFrameCommand.InputFlatRoofTrusses || 
                    this.currentCommand == AutoFrameCommand.FillGaps ||
                    this.currentCommand == AutoFrameCommand.SelectFramingGap) && (this.CurrentCommandObject is InputFlatRoofTrussesCommand || this.CurrentCommandObject is InputFillGapsCommand))
                {
                    // Enter is forwarded only when one of these three commands is paired with a
                    // flat-roof-truss or fill-gaps command object.
                    return CurrentCommandObject.InputEvent(info);
                }
            }
			else if (!(this.CurrentCommandObject is NoCommand))
			{
				// Any input other than Enter goes to the active command object. Only with no
				// command object does Escape abort.
				return this.CurrentCommandObject.InputEvent(info);
			}
            else if ((info.EventDetails == UserInput.InputEvent.Escape) && 
                (this.currentCommand != AutoFrameCommand.NoCommand) )
            {
                // Escape aborts only when a command is running. With NoCommand it returns false.
                return this.AbortCommand();
            }

            return false;
		}

        /// <summary>
        /// Applies the host's results for the current step. A delegated command object takes them
        /// all; otherwise roofscape variables and changed values are synced first, and then
        /// inputState decides what the results mean.
        /// </summary>
        public override bool CommandStepUserResults(CommandStep step)
        {
            if (this.CurrentCommandObject is NoCommand == false)
                return this.CurrentCommandObject.CommandStepUserResults(step);

            // Updates the selected TemplateProperty's Variables list with the RoofscapeProperty variables, as needed
            UpdateRoofscapeProperties(step);

            // The null-conditional chain passes null when there is no modeless grid or it holds
            // another property type, and the callee then does nothing.
            CheckForPropertyChangeAndFixValuesIfNecessary(step?.ModelessGridStyle?.Properties as DisplaySelectFramingTemplateProperties);

			switch(this.inputState)
            {
                // Both states read the chosen template and its variables from the first composite
                // child. Only DoInteractiveSetTypes with an empty selection goes on to build a
                // preview.
                case AutoFrameInputState.DoInteractiveSetTypes:
                case AutoFrameInputState.DoAutoframeLineSelection:
					// This cast chain requires the modeless grid to hold
					// DisplaySelectFramingTemplateProperties whose first composite child is a
					// DisplayFramingTemplateSelectionProperties. Otherwise displayFraming is null
					// and reading Template throws.
					DisplayFramingTemplateSelectionProperties displayFraming = ((DisplayPropertiesCollection)((CompositeDisplayProperties)(step.ModelessGridStyle.Properties as DisplaySelectFramingTemplateProperties)).CompositeProperties)[0] as DisplayFramingTemplateSelectionProperties;
					selectedTemplate = displayFraming.Template;
                    UpdateVariables(displayFraming, defaultVariableCollection, selectedTemplate.Variables);
					if ((this.inputState == AutoFrameInputState.DoInteractiveSetTypes) && (this.JobPortal.Job.SelectedItems.Count == 0))//check to see if user canceled
					{
						// The template is built from the current roofscape, template, recognizer
						// and roof lines, with the same false flag as the manual preview path.
						IAutoFrame framingTemplate = this.FabricateFramingTemplate(this.selectedRoofscape,
							this.selectedTemplate,
							this.selectedRecognizer,
                            this.autoframeRoofLines,
                            false
							);
                        this.UpdateFramingSetVariables(framingTemplate, (DisplayFramingTemplateSelectionProperties)displayFraming);

                        // The interactive entity gets its own collection instance. The line
                        // objects themselves are the same references as in autoframeRoofLines.
                        TrussSetGeometricLineCollection lineCollection = new TrussSetGeometricLineCollection();
                        foreach (TrussSetGeometricLine tsl in this.autoframeRoofLines)
                        {
                            lineCollection.Add(tsl);
                        }

                        this.currentInteractiveEntity = InteractiveAutoFrameEntityFactory.NewInstance();
                        this.currentInteractiveEntity.Create(lineCollection, this.selectedRoofscape, this.selectedRecognizer, this.selectedTemplate, framingTemplate);
                        bool found = false;

                        //find any interactive autoframes on this level
                        foreach (IInteractiveAutoFrame iaf in EntityEnumerableUtilities.GetAllEntitiesOfType(this.JobPortal.Job.CurrentLevel, typeof(IInteractiveAutoFrame), false))
                        {
                            iaf.Parent.EntityRemoved(iaf);
                        }

                        //we don't draw the gap regions for a flat roof piece, so just quick check to make sure that 
                        //we don't draw the gap for a flat roof entity
                        foreach (RoofscapeRecognizerEntity entity in this.selectedRecognizer.Entities)
                        {
                            //flat roof entity was found!
                            if (entity.Properties.EntityType == TrussEntityType.FlatRoof)
                            {
                                // One flat-roof entity is enough to suppress the gap highlight.
                                // The loop keeps running after a match, but the result does not
                                // change.
                                found = true;
                            }
                        }

                        //no flat roof entity found, let's draw those purple lines
                        if (!found)
                        {
                            // The new entity's interactive regions become the gap highlight cached
                            // under the current selection position.
                            ArrayList gapHighlightLines = new ArrayList(currentInteractiveEntity.InteractiveRegions);
                            AutoframeInteractionAggregator.UpdateFillGapDataCacheHighlight(LocationOfAutoFrameSelection, gapHighlightLines);
                        }

                        // The preview is added only after the old ones are removed.
                        this.JobPortal.Job.CurrentLevel.AddEntity(this.currentInteractiveEntity);
					}
					// Both states report success even when no preview was built, because the
					// selection was not empty.
					return true;
				case AutoFrameInputState.DoAutoframeRemoveRoofFraming:
					// The remove-framing dialog result is handled separately and always returns
					// true.
					return this.AutoframeRemoveRoofFramingUserResults(step);
				case AutoFrameInputState.DoManualInputPreview: 
                    {
					    // Unlike the interactive path, edited variables are also copied into the
					    // roofscape and recognizer collections. There is no cancel check and no
					    // gap highlight.
					    DisplayFramingTemplateSelectionProperties displayProps = ((DisplayPropertiesCollection)((CompositeDisplayProperties)(step.ModelessGridStyle.Properties as DisplaySelectFramingTemplateProperties)).CompositeProperties)[0] as DisplayFramingTemplateSelectionProperties;
					    selectedTemplate = displayProps.Template;
                        UpdateVariables(displayProps, defaultVariableCollection, selectedTemplate.Variables, 
                            selectedRoofscape.Variables, selectedRecognizer.Variables);
                        
                        IAutoFrame framingTemplate = this.FabricateFramingTemplate(this.selectedRoofscape, this.selectedTemplate, this.selectedRecognizer,this.autoframeRoofLines, false);

                        TrussSetGeometricLineCollection lineCollection = new TrussSetGeometricLineCollection();
                        foreach (TrussSetGeometricLine tsl in this.autoframeRoofLines)
                        {
                            lineCollection.Add(tsl);
                        }

						this.currentInteractiveEntity = InteractiveAutoFrameEntityFactory.NewInstance();
						this.currentInteractiveEntity.Create(lineCollection, this.selectedRoofscape, this.selectedRecognizer, this.selectedTemplate, framingTemplate);
                        //find any interactive autoframes on this level
                        foreach (IInteractiveAutoFrame iaf in EntityEnumerableUtilities.GetAllEntitiesOfType(this.JobPortal.Job.CurrentLevel, typeof(IInteractiveAutoFrame), false))
                        {
                            iaf.Parent.EntityRemoved(iaf);
                        }
						this.JobPortal.Job.CurrentLevel.AddEntity(this.currentInteractiveEntity);
						return true;
					}
				case AutoFrameInputState.DoManualInputGetFramingTemplate: 
                    {
                        // The modal roofscape chooser answers this state. A null SelectedRoofscape
                        // means the user cancelled, which ends the command and returns false.
                        DisplayRoofscapeContainer displayRoofscape = step.ModalGridStyle.Properties as DisplayRoofscapeContainer;
                        // Handle the cancel case
                        if (displayRoofscape.SelectedRoofscape != null)
                        {
                            this.selectedRoofscape = displayRoofscape.SelectedRoofscape;
                            this.selectedTemplate = displayRoofscape.SelectedTemplate.Template;
                            this.selectedRecognizer = displayRoofscape.SelectedRecognizer;
                            // The state moves on to line input before the variables are
                            // normalised. The three collections are then fixed independently.
                            this.inputState = AutoFrameInputState.DoManualInputGetLines;
                            this.UpdateFramingTemplateProperties(displayRoofscape.SelectedTemplate);
                            
                            this.FixValuesOfVariables(this.selectedRoofscape.Variables);
                            this.FixValuesOfVariables(this.selectedRecognizer.Variables);
                            this.FixValuesOfVariables(this.selectedTemplate.Variables);
                        }
                        else
                        {
                            this.inputState = AutoFrameInputState.Done;
                            this.currentCommand = AutoFrameCommand.NoCommand;
                            return false;
                        }
                        return true;
                    }
				case AutoFrameInputState.DoManualInputGetLines: 
                    {
                        // The 'as' cast lets a different grid type pass through without changes.
                        // The call still returns true.
                        DisplaySelectFramingTemplateProperties displayProps = step.ModelessGridStyle.Properties as DisplaySelectFramingTemplateProperties;
                        if (displayProps != null)
                        {
						    this.selectedTemplate = displayProps.ContainedProps.SelectedTemplate;
						    this.UpdateFramingTemplateProperties(((DisplayPropertiesCollection)((CompositeDisplayProperties)displayProps).CompositeProperties)[0] as DisplayFramingTemplateSelectionProperties);
					    }
                        return true;
				    }

				// Every other inputState reports that the results were not used.
				default: return false;
			}
        }

        /// <summary>
        /// Pushes edited variable rows back into the selected template. A row counts only when its
        /// text is non-empty, a template variable with the same name exists, the text differs and
        /// that variable has RecalculateAfterUserChange set. For example, a row reading 6 against a
        /// stored 5 with the flag set stores 6 and calls FixChangedValue.
        /// </summary>
        private void CheckForPropertyChangeAndFixValuesIfNecessary(DisplaySelectFramingTemplateProperties dispProps)
        { 
            if (dispProps != null)
            {
                if (dispProps.ContainedProps.SelectedTemplate != null)
                {
                    CommonVariable cv = null;
                    FramingTemplate template = dispProps.ContainedProps.SelectedTemplate;

                    foreach (IDisplayProperties prop in (DisplayPropertiesCollection)((CompositeDisplayProperties)(((DisplayPropertiesCollection)((CompositeDisplayProperties)dispProps).CompositeProperties)[0] as DisplayFramingTemplateSelectionProperties)).CompositeProperties)
                    {
                        // The hard cast requires every child row to be a
                        // DisplayCommonVariableProperties, or an InvalidCastException is thrown.
                        DisplayCommonVariableProperties variableProps = (DisplayCommonVariableProperties)prop;

                        if (variableProps.ContainedProps.ValueText.Length > 0)
                        {
                            // Variables are matched by the row's display name. Rows with no match
                            // in the template are skipped.
                            cv = template.Variables.Find(variableProps.DisplayName);

                            if (cv != null)
                            {
                                if ((variableProps.ContainedProps.ValueText != cv.Properties.ValueText) && (cv.Properties.RecalculateAfterUserChange))
                                {
                                    cv.Properties.ValueText = variableProps.ContainedProps.ValueText;
                                    cv.Properties.FixChangedValue();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the modeless grid holds selection properties with a roofscape set, and
        /// hands the work to SetSelectedTemplateVariablesToRoofscape on those properties.
        /// </summary>
        private void UpdateRoofscapeProperties(CommandStep step)
        {
            if (step != null && step.ModelessGridStyle != null)
            {
                DisplaySelectFramingTemplateProperties selectedProps = step.ModelessGridStyle.Properties as DisplaySelectFramingTemplateProperties;

                // only ever update the variable information if this is the first-time properties are getting replayed
                if (selectedProps != null && selectedProps.ContainedProps != null && selectedProps.ContainedProps.Roofscape != null)
                {
                    selectedProps.SetSelectedTemplateVariablesToRoofscape();
                }
            }
        }

        /// <summary>
		/// Get the ToolWindow display for the specified type of window.
		/// </summary>
		/// <param name="entityContext">The entity that is located at the center of the Tool Window's map or in focus</param>
		/// <param name="type">The type of ToolWindow that needs the display</param>
        /// <returns>The ToolWindowUpdate object to be displayed</returns>
        private ToolWindowUpdate GetToolWindowDisplay(object entityContext, ToolWindowTypes type)
        {
			ToolWindowUpdate update = null;// default to not updating, although some value of update should always be returned...

			if (type == ToolWindowTypes.Plan)
			{
                if (selectedRecognizer != null && selectedRecognizer.ImagePerspectiveLine != null)
                {
                    //build to a full set of primitives
                    PrimitiveBuffer primBuffer = new PrimitiveBuffer();
                    // One mask is shared by every text primitive built below.
                    Mask rotMask = Types.MaskDetail(FamilyType.LINE, LineID.AutoFrame);
                    //this is our default scale of text
                    float RS = UnitsFactory.DefaultInstance.DistanceToInternal(500, LengthUnits.Feet);
                    
                    LineSeg l1 = selectedRecognizer.ImagePerspectiveLine.ToLineSeg2D;
                    FPoint  dp = new FPoint(selectedRecognizer.ImageDepthPoint.X, selectedRecognizer.ImageDepthPoint.Y);

                    //distance from perpendicular point to depth point
                    float dist = new LineSeg(l1.PerpPoint(dp), dp).FindAngleToHorizontal();

                    //rotate back to horizontal
                    float ang = (float)((Math.PI / 2.0) - dist);

                    //make the rotational to apply
                    Daldaren.Geometry.Transform rotTransform = new Daldaren.Geometry.Transform();
                    rotTransform.Rotate(ang);

                    //make list of primitive textstrings to display
                    RoofscapeContainerCollection rcc = this.selectedRecognizer.ImageObjects;
                    // Each image object supplies its own primitives already transformed by the
                    // rotation.
                    foreach (RoofscapeContainerBase obj in rcc)
                    {
                        foreach (Primitive prim in obj.GetTransformedBuffer(rotTransform))
                        {
                            primBuffer.Add(prim);
                        }
                    }
                    //now go through and create names
                    foreach (RoofscapeContainerBase obj in rcc)
                    {
                        // Only plane containers get a name, drawn 1.5 RS above the rotated
                        // midpoint of their overhang segment.
                        if (obj is RoofscapePlaneContainer)
                        {
                            RoofscapePlaneContainer rpc = obj as RoofscapePlaneContainer;
                            PointF p1 = (PointF)rpc.OverhangSegment.MidPoint;
                            p1 = (PointF)rotTransform.TransformPoint((FPoint)p1);
                            p1.Y += RS * 1.5f;
                            TextString tsNames = new TextString(rotMask, RS, p1, rpc.Name, 0f);
                            primBuffer.Add(tsNames);
                        }

                    }
                    //now draw labels on the lines
                    foreach (TrussSetGeometricLine tsl in this.selectedRecognizer.ImageRoofLines)
                    {
                        // A line shows the display name of the recognizer entity whose Name
                        // matches its own. Without a match it keeps its raw name.
                        string name = tsl.Name;
                        if (this.selectedRecognizer != null && this.selectedRecognizer.Entities != null)
                        {
                            foreach (RoofscapeRecognizerEntity rre in this.selectedRecognizer.Entities)
                            {
                                if (rre.Properties.Name == name)
                                {
                                    name = rre.Properties.DisplayName;
                                    break;
                                }
                            }
                        }

                        // The label is placed at the segment midpoint and rotated. It is then
                        // shifted left by half its measured width and raised by RS/2, which is why
                        // the TextString must exist before its final location is set.
                        PointF p2 = new PointF((tsl.Segment[0].X + tsl.Segment[1].X) / 2.0f, (tsl.Segment[0].Y + tsl.Segment[1].Y) / 2.0f);
                        p2 = (PointF)rotTransform.TransformPoint((FPoint)p2);
                        TextString ts = new TextString(rotMask, RS, p2, name, 0f);
                        ts.Color = Color.Gray;
                        ts.UseMaskColor = false;
                        p2.X = p2.X - ts.TextSize.Width / 2.0f;
                        p2.Y = p2.Y + RS / 2.0f;
                        ts.SetLocation((FPoint)p2);
                        primBuffer.Add(ts);

                    }

                    // The result is a display-only update for the plan window.
                    update = new ToolWindowUpdate(ToolWindowTypes.Plan, ToolWindowFlags.DisplayOnly, primBuffer, null);
                }
            }
			return update;
		}

		/// <summary>
		/// Copies each row of the source into every destination collection that has a variable with
		/// the same name. Each match gets a new CommonVariableProperties built from the row. Rows
		/// with no match are ignored, and a name found in several collections is updated in all of
		/// them.
		/// </summary>
		private void UpdateVariables(DisplayFramingTemplateSelectionProperties source, params CommonVariableCollection[] destination)
		{
			foreach(IDisplayProperties dp in (DisplayPropertiesCollection)((CompositeDisplayProperties)source).CompositeProperties)
			{
				DisplayCommonVariableProperties dcvp = (DisplayCommonVariableProperties)dp;
				foreach(CommonVariableCollection c in destination)
				{
					CommonVariable tempVariable = c.Find(dcvp.DisplayName);
					if(tempVariable != null)
						tempVariable.Properties = new CommonVariableProperties(dcvp.ContainedProps);
				}
			}
		}
		private bool AutoframeRemoveRoofFramingUserResults(CommandStep step)
		{
            // Setting the state first means a result other than OK simply continues
            // identification. A successful deletion moves it on to DoCompleteAutoframeRemoval.
            this.inputState = AutoFrameInputState.DoIdentifySetTypesCont;
			if(step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.OK)
			{
				step.Prompt = "Remove Selected AutoFrame Selections...";
				// Before any deletion, the program settings are reloaded, the interaction
				// aggregator is reset, set types are reloaded and the roofscapes are sorted by
				// sequence number.
				programSettings = (AutoFrameProgramSettings)ProgramSettings.GetProgramSetting(typeof(AutoFrameProgramSettings));
                ResetAutoframeInteractionAggregator();

                this.isInteractiveAutoFrameComplete = false;
				LoadSetTypes();
                RoofscapeContainer.Roofscapes.SortBySequenceNumber();

                removeMemberSettings = step.ModalGridStyle.Properties as DisplayRemoveMemberSettings;

                bool deleted = false;
                // Nothing is deleted, outlookers included, unless at least one of the three delete
                // options is set.
                if (removeMemberSettings.ContainedProps.DeleteAutoFramedAreas || removeMemberSettings.ContainedProps.DeleteManualNonGirders || removeMemberSettings.ContainedProps.DeleteManualGirders)
                {
                    foreach (IEntity entity in EntityEnumerableUtilities.GetAllEntitiesOfType(JobPortal.Job.CurrentLevel, typeof(IEntity), true))
                    {
                        // This manager's own entities are deleted only when they support simple
                        // modify and DeleteAutoFramedAreas is set. Own entities that fail this
                        // test reach the else branch but are excluded there.
                        if (IsMyEntity(entity) && entity is ISimpleModify && removeMemberSettings.ContainedProps.DeleteAutoFramedAreas)
                        {
                            deleted |= JobPortal.Job.InitiateEntityDelete(entity);
                        }
                        else if (removeMemberSettings.ContainedProps.DeleteManualNonGirders || removeMemberSettings.ContainedProps.DeleteManualGirders)
                        {
                            // Only foreign entities not nested inside an AutoFrame entity are
                            // offered to the other roof framing managers. The first manager that
                            // deletes the entity ends the search.
                            if (!IsMyEntity(entity) && !IsEntityInAutoFrameContainer(entity))
                            {
                                foreach (IEntityManager manager in JobPortal.AllManagers)
                                {
                                    IManageRoofFraming roofFramingManager = manager as IManageRoofFraming;

                                    if (roofFramingManager != null && roofFramingManager != this)
                                    {
                                        // Non-Girders are deleted before Girders
                                        if (removeMemberSettings.ContainedProps.DeleteManualNonGirders && (manager as IManageRoofFraming).CanDeleteNonGirderEntityOnAutoFrame(entity))
                                        {
                                            // For each manager, the non-girder test is tried
                                            // before the girder test. If it passes but the delete
                                            // fails, the girder branch is not tried for that
                                            // manager.
                                            bool result = roofFramingManager.DeleteEntityOnAutoFrame(entity);
                                            deleted |= result;
                                            if (result)
                                            {
                                                break;
                                            }
                                        }
                                        else if (removeMemberSettings.ContainedProps.DeleteManualGirders && (manager as IManageRoofFraming).CanDeleteGirderEntityOnAutoFrame(entity))
                                        {
                                            bool result = roofFramingManager.DeleteEntityOnAutoFrame(entity);
                                            deleted |= result;
                                            if (result)
                                            {
                                                break;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                    if (removeMemberSettings.ContainedProps.RemoveMembers == RemoveMemberSettings.RemoveOption.Remove)
                    {
                        // Each outlooker framing entity is cast to ISimpleModify and deleted.
                        // Finding any sets deleted, even when no other entity was removed.
                        foreach (Object outlookerFraming in EntityEnumerableUtilities.GetAllEntitiesOfType(JobPortal.Job.CurrentLevel, typeof(IOutlookerFraming), true))
                        {
                            ((ISimpleModify)outlookerFraming).Delete();
                            deleted = true;
                        }
                    }

                    // The job is marked changed only when something was actually deleted.
                    if (deleted)
                    {
                        this.inputState = AutoFrameInputState.DoCompleteAutoframeRemoval;
                        this.JobPortal.Job.SetJobChanged();
                    }
                }
            }
			return true;
		}

        /// <summary>
        /// Loops through IEntity being passed in, and checks it's parents to see if it is contained within an AutoframeContainer
        /// </summary>
        /// <param name="entity">Entity to initiate Autoframe Framing Removals on</param>
        private bool IsEntityInAutoFrameContainer(IEntity entity)
        {
            // Walks up the parent chain, starting at the parent, until it reaches null or the
            // first AutoFrame entity. The entity itself is never tested. For example, member, then
            // group, then AutoFrame entity gives true.
            IEntity isEntityContainer = entity.Parent as IEntity;
            while (isEntityContainer != null && !(isEntityContainer is IAutoFrameEntityBase))
            {
                isEntityContainer = isEntityContainer.Parent as IEntity;
            }
            return isEntityContainer is IAutoFrameEntityBase;
        }



        /// <summary>
        /// Aborts and clears the delegated command object, removes the interactive preview and
        /// highlights, and clears temporary child plane data. Setting AbortAutoFrame leaves the
        /// final teardown to the next GetNextCommandStep call.
        /// </summary>
        public override bool AbortCommand()
        {
            // Clean out any data created for the command
            this.CurrentCommandObject.Abort();
            this.CurrentCommandObject = null;

            // The cleanup helper reassigns currentInteractiveEntity through the out parameter.
            AutoFrameHelper.CleanUpInteractive(interactiveSelectionManager, interactiveHighlightManager, JobPortal, out currentInteractiveEntity);

            //because we aborted, let's clean up the private children flags
            ClearTemporaryChildPlaneData();

            this.inputState = AutoFrameInputState.Done;
            this.currentCommand = AutoFrameCommand.AbortAutoFrame;



            return true;

        }

        internal void ClearCurrentCommand()
        {
            // Resets only the command and its object. inputState is left as it is.
            this.currentCommand = AutoFrameCommand.NoCommand;
            this.CurrentCommandObject = null;
        }



        //This is telling LocalCommandHandlerBase whether to undo or not to undo
        public override bool IsUndoableCommand(int commandID)
        {
            // Command ID 5 is reported as not undoable. Every other ID is decided by the base
            // class.
            if (commandID == 5)
                return false;


            return base.IsUndoableCommand(commandID);
        }

        public override bool IsMyCommand(int commandID)
        {
            // Returns true only for these eleven commands. Commands such as AbortAutoFrame and
            // AutoValleyBlocking, although handled in GetNextCommandStep, report false here.
            switch((AutoFrameCommand) commandID)
            {
                    case AutoFrameCommand.AutoFrame:
                    case AutoFrameCommand.IdentifySetTypes:
                    case AutoFrameCommand.InputRoofscapeManual:
                    case AutoFrameCommand.ExplodeTemplate:
                    case AutoFrameCommand.AssociateJobToTemplate:
                    case AutoFrameCommand.FillGaps:
                    case AutoFrameCommand.RecalculateGap:
                    case AutoFrameCommand.NextAutoFrame:
                    case AutoFrameCommand.PreviousAutoFrame:
                    case AutoFrameCommand.InputOutlookers:
                    case AutoFrameCommand.InputFlatRoofTrusses:
                        return true;

                        

                    default:
                        return false;
                        
            }
        }

        public override string HelpTopicName
        {
            get
            {
                // Chooses the help page from currentCommand. Any command not listed gets the
                // introduction page.
                switch (this.currentCommand)
                {
					case AutoFrameCommand.InputRoofscapeManual:
                        return(@"::/Framing_Templates.htm");

                    case AutoFrameCommand.FillGaps:
                    case AutoFrameCommand.RecalculateGap:
						return(@"::/Fill_Gaps.htm");

					case AutoFrameCommand.AutoFrame:
						// fall-through
					default:
                        return(@"::/Introduction_to_AutoFrame.htm");
				}
			}
		}

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            // Sets the visibility or enabled state of each command button.
            AutoFrameCommand command = (AutoFrameCommand)cmd.CommandID;
            switch (command)
            {
                case AutoFrameCommand.AssociateJobToTemplate:
                    // AssociateJobToTemplate is always hidden, and its enabled state is left
                    // untouched.
                    cmd.Visible = false;
                    return;
                case AutoFrameCommand.RecalculateGap:
                    // RecalculateGap is enabled only while the job selection contains an IFillGaps
                    // entity.
                    cmd.Enabled = JobPortal.Job.SelectedItems.Contains(typeof(IFillGaps));
                    return;
                case AutoFrameCommand.PreviousAutoFrame:
                    // Previous is shown only past the first selection. At position 0 it is hidden
                    // and disabled.
                    cmd.Visible = cmd.Enabled = LocationOfAutoFrameSelection > 0;
                    return;
                case AutoFrameCommand.NextAutoFrame:
                    // Next depends on the hide flag and on there being any selections. It does not
                    // compare the current position with the count.
                    cmd.Visible = cmd.Enabled = !hideNextAutoframeButton && AutoframeInteractionAggregator.GetAutoFrameSelectionCount() > 0;
                    return;
                default:
                    // Other commands are enabled, and their visibility is left as it is.
                    cmd.Enabled = true;
                    return;
            }
        }
        #region IOverrideLibraryFavorites - Properties

        public override int GetCurrentCommandID()
        {
            // Returns the raw command value, so during teardown this can be AbortAutoFrame.
            return (int)currentCommand;
        }
        #endregion
        #endregion

        #region IManageSimpleModify Members
        /// <summary>
        /// Determines whether the entity is an AutoFrame entity handled by this manager.
        /// </summary>
        /// <param name="entity">Generic IEntity.</param>
        public override bool IsMyEntity(IEntity entity)
        {
            // Only a type test: any entity implementing IAutoFrameEntityBase counts, wherever it
            // sits in the hierarchy.
            return (entity is IAutoFrameEntityBase);
        }
        #endregion
	}
}
