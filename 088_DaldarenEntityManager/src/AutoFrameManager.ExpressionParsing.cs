/*
 * Matches roofscape recognizers against the roof lines in the job and turns each matching line
 * combination into an autoframe section, either at once or through interactive selection.
 * Autoframe_ProcessRecongnizer gathers the available lines and removes those held by placed
 * sections that may not be reused. It drops combinations already covered by interactive regions,
 * expands each remaining combination into permutation choices and hands each choice to
 * Autoframe_ProcessPermutation. That method loads the lines and variables into the shared
 * ExpressionParser, checks the rules, picks a template, and then either fabricates a section or
 * sets up an interactive entity and an input state that the mouse handlers later advance. The
 * methods share ExpressionParser.Items, the selected roofscape, recognizer and template,
 * currentInteractiveEntity, inputState and ExistingAutoframeEntities.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;
using Daldaren.Utilities;
using Daldaren.ExpressionParsing;
using Daldaren.Autoframe;
using Daldaren.Autoframe.MemberProblem;
using Daldaren.AutoframeDesign;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.Logging;
using Daldaren.Shared.UndoActions;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.ServiceInterfaces.SmartMove;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;

using Daldaren.Plane;
using Daldaren.Plane.SmartLines;
using Daldaren.Plane.Actions.Commands;
using Daldaren.Entity;
using Daldaren.Autoframe.RecognizerRuleExpressionParsing;
using Daldaren.EntityManager.Assistant.InteractiveSelection;

using Daldaren.LocalizedStrings;

namespace Daldaren.EntityManager
{
	public partial class AutoFrameManager : EntityManagerBase, IManageSimpleModify, ICanOverrideCommandState, IManageLabels, IManageDependOnOthers, IManageSmartMove, IManageModify, IManageAdjustRoofMember, IManagePropertyActions,
        IManageCustomSelectionFilters, IManageSelectionFilters, IManageRecognizeRoofscapes, IManageEntitiesWithReportSorting, IAutoFrameManager, IManageSchemedInputCommands, IManagePropertiesChanged, IManagePropertiesUpdate, IOverrideLibraryFavorites
	{		
        #region Manage ExpressionParsing
        /// <summary>
        /// Returns false only when a permutation stops processing while the interaction setting is
        /// not AfterCreate, which counts as a cancel. Skipped recognizers, empty combinations and
        /// completed runs all return true, so the caller keeps going.
        /// </summary>
        bool Autoframe_ProcessRecongnizer(RoofscapeRecognizer recognizer, Roofscape roofscape)
		{
            if (LocalCommandHandlerBase.License.IsSystemTrace)
                TraceLog.AppendLine("Processing recognizer: " + recognizer.Properties.Name);

            bool retVal = true;

            // if this recognizer is not marked for autoframe, then ignore it
            if (!recognizer.Properties.IncludeInAutoframe)
            {
                if (LocalCommandHandlerBase.License.IsSystemTrace)
                {
                    TraceLog.AppendLine(FileWriter.Indent(1) + "Not marked for autoframe");
                    TraceLog.AppendLine(FileWriter.Indent(1) + "Finished");
                }
                return retVal = true;
            }

            // See if any roof lines are selectable - this affects how we find the trusslines that match the roofscapes
            bool lineFound = false;
            // A recognizer with any Line entity works in selection mode: lineFound becomes
            // hasASelectableLine for Autoframe_ProcessPermutation, and its negation is passed to
            // GetPermutationResult.
            foreach (RoofscapeRecognizerEntity entity in recognizer.Entities)
            {
                if (entity.Properties.EntityType == Daldaren.Autoframe.TrussEntityType.Line)
                {
                    lineFound = true;
                    break;
                }
            }

            // Don't do selection based autoframe design while creating, or if the line is already found
            if (lineFound && AFProgramSettings.AutoframeInteraction == AutoFrameProgramSettings.InteractionType.AfterCreate)
            {
                // Reached only for selection-based recognizers in AfterCreate mode, which are
                // skipped entirely with a true result.
                if (LocalCommandHandlerBase.License.IsSystemTrace)
                    TraceLog.AppendLine(FileWriter.Indent(1) + "Finished");
                return retVal = true;
            }

            // Step updates need both a current view and the DisplayProgressBar setting; otherwise
            // parent stays null.
            bool showStepUpdates = JobPortal.CurrentView != null && AFProgramSettings.DisplayProgressBar;

            // Display progress?
            Form parent = showStepUpdates ? (JobPortal.CurrentView as IViewRouterEx).View as Form : null;

            // Get available line
            var availableLines = AllAutoframePoints(JobPortal);

            // exclude lines already used in autoframe
            // We are recursing after we have identified and placed a section - at this point we could have
            // a lines that point to it's plane0 and plane1, which are incorrect.  What needs to happen is
            // the equivalent of a recheck on plane hitting.
            TrussSetGeometricLineCollection lineSetToExclude = GetAutoframeLinesToExclude(ExistingAutoframeEntities, recognizer);
            // Each excluded line is removed from the Lines of every point container, so the
            // permutations below cannot pick a line that a placed section holds without
            // ReuseInAutoframe set.
            if (lineSetToExclude.Count > 0)
            {
                availableLines = new PointContainerCollection(availableLines);
                foreach (TrussSetGeometricLine lineToExclude in lineSetToExclude)
                {
                    foreach (PointContainer item in availableLines)
                        item.Lines.Remove(lineToExclude);
                           
                }
            }

            // Get line combinations
            AutoframeLinePermutations permCalc = new AutoframeLinePermutations(recognizer);
            // Each item of the returned ArrayList is treated as a TrussSetGeometricLineCollection
            // by the loop and by the removal step below.
            ArrayList trussLineColl  = permCalc.GetLineCombos(availableLines);

            // Must run before the empty check so that combinations fully covered by this
            // recognizer's interactive regions count as nothing left to do.
            RemoveLineCombinationsCompletelyUsedByInteractiveRegions(recognizer, trussLineColl);

            // With no combinations left the recognizer finishes as not cancelled, and no progress
            // is published.
            if (trussLineColl.Count == 0)
            {
                if (LocalCommandHandlerBase.License.IsSystemTrace)
                {
                    TraceLog.AppendLine(FileWriter.Indent(1) + "Finished");
                }

                return retVal = true;
            }

            // Count is at least one here, so each processed combination adds an equal share: 4
            // combinations give 25 per step, and 3 give 33.33, which the int casts show as 33, 66
            // and 99.
            float percentStepInterval = trussLineColl.Count > 0 ? 100f / trussLineColl.Count : 100f;
            float percentComplete = 0;

            // The literal 1 marks the first combination before any has been processed.
            string status = $"{Strings.Text(Strings.ID.RecognizingRoof)} {recognizer.Properties.Name} ({1}/{trussLineColl.Count})";
            AppMessageService.Publish_ProgressUpdate((int)percentComplete, status);

            bool cancelled = false;
            int trussLineCounter = 0;
            foreach (TrussSetGeometricLineCollection lines in trussLineColl)
            {
                // In AfterCreate mode a combination holding any line already used by a placed
                // section is skipped, and percentComplete does not advance for it, so the bar can
                // finish short of 100.
                trussLineCounter++;
                if (AFProgramSettings.AutoframeInteraction != AutoFrameProgramSettings.InteractionType.AfterCreate || 
                    !HaveLinesAlreadyBeenUsedInAutoframeInteraction(lines, ExistingAutoframeEntities, recognizer))
                {
                    // Runtime planes are populated for this combination before the permutation
                    // result is computed from them.
                    ExpressionParserPopulator.PopulateRuntimePlanes(lines);
                    PermutationResult result = null;
                    if (GetPermutationResult(recognizer, lines, false, !lineFound, out result))
                    {
                        int choiceCounter = 0;
                        // Each choice is an ArrayList of TrussSetGeometricLine passed on as the
                        // permutation list.
                        foreach (ArrayList choices in result)
                        {
                            choiceCounter ++;

                            status = $"{Strings.Text(Strings.ID.RecognizingRoof)} {recognizer.Properties.Name}\n " +
                                      $"{Strings.Text(Strings.ID.TrussLine)}({trussLineCounter}/{trussLineColl.Count}), " +
                                      $"{Strings.Text(Strings.ID.RecognizingChoice)}({choiceCounter}/{result.Count})";
                            AppMessageService.Publish_ProgressUpdate((int)percentComplete, status);
                            
                            // A false result means a section was placed or an interactive state
                            // was entered. In AfterCreate mode that only ends the choices for this
                            // combination, and the outer loop moves on. In other modes it cancels
                            // the rest of the recognizer.
                            if (!Autoframe_ProcessPermutation(choices, recognizer, roofscape, lineFound))
                            {
                                cancelled = AFProgramSettings.AutoframeInteraction != AutoFrameProgramSettings.InteractionType.AfterCreate;
                                break;
                            }
                        }
                    }

                    // Done?
                    if (cancelled)
                        break;

                    // Progress moves once per processed combination, after all of its choices.
                    percentComplete += percentStepInterval;
                    status = $"{Strings.Text(Strings.ID.RecognizingRoof)} {recognizer.Properties.Name}\n " +
                              $"{Strings.Text(Strings.ID.TrussLine)}({trussLineCounter}/{trussLineColl.Count})";
                    AppMessageService.Publish_ProgressUpdate((int)percentComplete, status);
                }
            }

            // Did we cancel?
            if (cancelled)
                retVal = false;

            // Trace
            if (retVal && LocalCommandHandlerBase.License.IsSystemTrace)
                TraceLog.AppendLine(FileWriter.Indent(1) + "Finished");

            // Clear display?
            AppMessageService.Publish_ProgressUpdate(-1, "");
            // The bar is cleared with -1 above before returning, cancelled or not.
            return retVal;
		}


        /// <summary>
        /// processes a single set of permuations into an autoframe section, returns false if no template chosen
        /// </summary>
        bool Autoframe_ProcessPermutation(ArrayList permutationList, RoofscapeRecognizer recognizer, Roofscape roofscape, bool hasASelectableLine)
        {
            // Returns true to let the caller try the next choice (rules fail, no template, fill
            // gap blocked, or nothing was fabricated or entered). Returns false once interactive
            // line selection or the set type dialog is entered, or when an AfterCreate section was
            // placed.
            var retVal = true;

            // Clear
            ExpressionParser.Items.Clear();

            // create a collection of TrussSetGeometricLines for later use
            TrussSetGeometricLineCollection setLines = new TrussSetGeometricLineCollection();

            // Names
            ArrayList names = new ArrayList();

            // Add all trusses and planes
            // but only formed planes and trusses really need the uid preprended.
            foreach (TrussSetGeometricLine line in permutationList)
            {
                // The line's type is mapped to a recognizer entity type by numeric value, and the
                // names list keeps names given earlier in this choice from being handed out again.
                // An empty name skips the line: it gets no name, joins neither setLines nor the
                // parser, but stays in permutationList.
                string name = recognizer.Entities.GetUniqueNameByType(names, (Daldaren.Autoframe.TrussEntityType)Convert.ToInt32(line.LineType));
                if (name.Length < 1)
                    continue;
                
                line.Name = name;
                names.Add(name);
                // The reuse flag comes from the recognizer entity of the same name and is read
                // later by IsOkToFabricate and GetAutoframeLinesToExclude.
                line.ReuseInAutoframe = recognizer.Entities.Find(name).Properties.ReuseInAutoframe;
                setLines.Add(line);

                // Create and add
                RoofscapeLine roofscapeLine = new RoofscapeLine(name);
                // Segment index 0 is the start point and index 1 the end point.
                roofscapeLine.Start = line.Segment[0];
                roofscapeLine.End = line.Segment[1];
                roofscapeLine.Type = line.LineType;
                ExpressionParser.Items.Add(roofscapeLine);
            }

            // Auxilliary
            bool calcAux = !hasASelectableLine;

            // The line items are added first, then plane and line entities, roofscape variables
            // and recognizer variables, so CheckRules sees all of them.
            ExpressionParserPopulator.PopulatePlaneAndLineEntities(recognizer, calcAux);
            ExpressionParserPopulator.AddCommonVariableExpressionParserItems(roofscape.Variables);
            ExpressionParserPopulator.AddCommonVariableExpressionParserItems(recognizer.Variables);
            // Check the rules
            if (!CheckRules(roofscape.Rules, recognizer.Rules))
                return retVal = true;


            // Reached only when the rules pass; a failing check returns true so the caller tries
            // the next choice.
            if (LocalCommandHandlerBase.License.IsSystemTrace)
            {
                TraceLog.AppendLine(FileWriter.Indent(1) + "Rules OK");
                TraceLog.AppendLine(FileWriter.Indent(1) + "Lines found:");

                foreach (TrussSetGeometricLine line in permutationList)
                {
                    TraceLog.Append(FileWriter.Indent(2) + line.Name + ":");
                    if (line.PlaneRef1 != null || line.PlaneRef2 != null)
                    {
                        TraceLog.Append(" Formed by ");
                        if (line.PlaneRef1 != null)
                        {
                            TraceLog.Append(line.PlaneRef1.EntityName);
                            if (line.PlaneRef2 != null)
                                TraceLog.Append("/");
                        }

                        if (line.PlaneRef2 != null)
                            TraceLog.Append(line.PlaneRef2.EntityName);

                        TraceLog.Append(",");
                    }

                    TraceLog.AppendLine(" (" + line.Segment[0].ToString() + ")(" + line.Segment[1].ToString() + ")");
                }
            }


            // Stored before any template work so the interactive entity creation below can use it.
            selectedRecognizer = recognizer;

            // Only look for the default if different from previous
            if (selectedTemplate == null || selectedRoofscape == null || roofscape.Properties.Name != selectedRoofscape.Properties.Name || selectedRoofscape.Parameters.Count > 0)
            {
                // The default template is recalculated when nothing is selected yet, the roofscape
                // name changed, or the previous roofscape has parameters. Otherwise the earlier
                // template is reused.
                selectedTemplate = GetDefaultFramingTemplate(roofscape, permutationList);
            }

            // Without a template this choice is skipped and the caller continues.
            if (selectedTemplate == null)
                return retVal = true;

            // A fill gap template is refused when one of its filler lines already sits in a placed
            // fill gap section and may not be reused.
            if (selectedTemplate.Properties.IsFillGapTemplate && !IsOkToFabricate(setLines, ExistingAutoframeEntities))
                return retVal = true;

            //
            // We now have a template - if we are doing selected lines, then we go to interactive mode
            // Otherwise we carry on
            //
            // Selected lines can happen if we are recalling geometricFixedSizeTemplate or if we tabbed.

            if (hasASelectableLine)
            {
                // Selection mode starts a fresh line collection, highlights every line of the
                // choice on the current level and registers the new entity's regions. It then sets
                // DoAutoframeLineSelection and returns false so the caller's loops stop.
                currentLineCollection = new TrussSetGeometricLineCollection();
                currentEntityCount    = 0;

                selectedRoofscape = roofscape;
                foreach (TrussSetGeometricLine item in permutationList)
                {
                    currentLineCollection.Add(item);
                    currentEntityCount ++;

                    // Highlights are drawn from the 2D projection of each segment's end points.
                    LineSeg line = new LineSeg(item.Segment.StartPoint.Point2D(), item.Segment.EndPoint.Point2D());
                    interactiveSelectionManager.CreateHighlight(JobPortal.Job.CurrentLevel, line, HighlightID.TouchingLines);
                }

                // create interactive framing object
                currentInteractiveEntity = InteractiveAutoFrameEntityFactory.NewInstance();
                // No fabricated section is passed here; the entity holds only the lines,
                // roofscape, recognizer and template.
                currentInteractiveEntity.Create(currentLineCollection, selectedRoofscape, selectedRecognizer, selectedTemplate, null);

                var readRegions = new ArrayList(currentInteractiveEntity.InteractiveRegions);
                AutoframeInteractionAggregator.Add(LocationOfAutoFrameSelection, readRegions);

                JobPortal.Job.CurrentLevel.AddEntity(currentInteractiveEntity);
                JobPortal.Job.SetJobChanged();
                inputState = AutoFrameInputState.DoAutoframeLineSelection;
                retVal = false;
            }
            else
            {
                // Immediate no-Dialog autoframe
                if (AFProgramSettings.AutoframeInteraction == AutoFrameProgramSettings.InteractionType.AfterCreate)
                {
                    //
                    // Create the geometric game plan for this roof design
                    //
                    IAutoFrame structuralMemberDesign = FabricateFramingTemplate(roofscape, selectedTemplate, recognizer, permutationList, true);
                    // The section is kept only when it is non-empty. Adding it to
                    // ExistingAutoframeEntities makes its non-reusable lines excluded from later
                    // combinations in this run. A null or empty result falls through and returns
                    // true.
                    if (structuralMemberDesign != null && structuralMemberDesign.InternalEntities.Count > 0)
                    {
                        ExistingAutoframeEntities.Add(structuralMemberDesign);
                        return retVal = false;
                    }
                }
                else
                {
                    // Interactive modes remember the roofscape and lines, and reset the variables
                    // of the roofscape, recognizer and template before fabricating.
                    selectedRoofscape = roofscape;
                    autoframeRoofLines = permutationList;

                    // Reset variables
                    ResetVariables(roofscape.Variables, true, false);
                    ResetVariables(recognizer.Variables, true, false);
                    ResetVariables(selectedTemplate.Variables, true, false);


                    // create interactive framing object
                    IAutoFrame interactiveSection = null;
                    // The first choice creates the interactive entity and adds it to the level;
                    // this branch does not add the section to ExistingAutoframeEntities. Later
                    // choices reuse the entity and record non-empty sections.
                    if (currentInteractiveEntity == null)
                    {
                        interactiveSection = FabricateFramingTemplate(roofscape, selectedTemplate, recognizer, permutationList, false);
                        // Even if it's empty, create it to allow us to resume from "S" SetType dialog box, otherwise AutoFrame stops in unwanted situations.

                        currentInteractiveEntity = InteractiveAutoFrameEntityFactory.NewInstance();
                        currentInteractiveEntity.Create(setLines, selectedRoofscape, selectedRecognizer, selectedTemplate, interactiveSection);

                        JobPortal.Job.CurrentLevel.AddEntity(currentInteractiveEntity);
                    }
                    else
                    {
                        interactiveSection = FabricateFramingTemplate(roofscape, selectedTemplate, recognizer, permutationList, false);
                        if (interactiveSection.InternalEntities.Count > 0)
                            ExistingAutoframeEntities.Add(interactiveSection);

                        // Even if it's empty, create it to allow us to resume from "S" SetType dialog box, otherwise AutoFrame stops in unwanted situations.
                        currentInteractiveEntity.Create(setLines, selectedRoofscape, selectedRecognizer, selectedTemplate, interactiveSection);
                    }
                    // Are we in the interactive set type mode?
                    if (AFProgramSettings.AutoframeInteraction == AutoFrameProgramSettings.InteractionType.AtCreateWithDialog)
                    {
                        // Only the dialog mode registers regions, sets DoInteractiveSetTypes and
                        // returns false; the other interactive mode keeps returning true and
                        // continues through the choices.
                        var readRegions = new ArrayList(currentInteractiveEntity.InteractiveRegions);
                        AutoframeInteractionAggregator.Add(LocationOfAutoFrameSelection , readRegions);
                        inputState = AutoFrameInputState.DoInteractiveSetTypes;
                        retVal = false;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns false as soon as a non-reusable filler line to draw is found in the roof lines
        /// of a placed section whose chosen template is a fill gap template. No placed sections, or
        /// none with fill gap templates, gives true.
        /// </summary>
        bool IsOkToFabricate(TrussSetGeometricLineCollection linesToDraw, EntityCollection placedAFSections)
        {
            foreach (IAutoFrame frame in placedAFSections)
            {
                foreach (TrussSetGeometricLine lineToDraw in linesToDraw)
                {
                    if (frame.Properties.ChosenTemplate.Properties.SelectedTemplate.Properties.IsFillGapTemplate)
                    {

                        if (lineToDraw.LineType == RoofLineType.FillerRoofLine &&
                             !(frame.Properties.RoofLines.Find(lineToDraw) == null)
                             && !lineToDraw.ReuseInAutoframe)
                            return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// True when any line of the combination is in the exclusion set built from the placed
        /// sections; an empty combination gives false.
        /// </summary>
        bool HaveLinesAlreadyBeenUsedInAutoframeInteraction(IList trussLineColl, EntityCollection placedAFSections, RoofscapeRecognizer currentRecognizer)
        {                       
            var lineSetToExclude = GetAutoframeLinesToExclude(placedAFSections, currentRecognizer);
            foreach (TrussSetGeometricLine placedLine in trussLineColl)
            {
                if (lineSetToExclude.Contains(placedLine))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects, from every placed section regardless of recognizer, each roof line whose
        /// ReuseInAutoframe flag is off.
        /// </summary>
        private TrussSetGeometricLineCollection GetAutoframeLinesToExclude(EntityCollection placedAFSections, RoofscapeRecognizer currentRecognizer)
        {
            TrussSetGeometricLineCollection retVal = new TrussSetGeometricLineCollection();
            foreach (IAutoFrame autoFrame in placedAFSections)
            {
                foreach (TrussSetGeometricLine line in autoFrame.Properties.RoofLines)
                {
                    if (!line.ReuseInAutoframe)
                        retVal.Add(line);
                }
            }

            return retVal;
        }

        #endregion
        /// <summary>
        /// Walks the aggregator's selections without outlookers and looks only at those whose first
        /// element is an interactive region. It gathers the non-outlooker lines from regions of the
        /// current recognizer and removes every combination whose non-outlooker lines are all among
        /// them. For example, with used lines {A,B}, {A,B,outlooker} is removed and {A,C} is kept.
        /// A combination of only outlookers is removed too, because isTheSame stays true.
        /// </summary>
        void RemoveLineCombinationsCompletelyUsedByInteractiveRegions(RoofscapeRecognizer currentRecognizer, ArrayList lineCombos)
        {
            if (lineCombos.Count > 0)
            {
			    for (int autoFrameSelectionCount = 0; autoFrameSelectionCount < AutoframeInteractionAggregator.GetAutoFrameCountWithoutOutlookers(); autoFrameSelectionCount++)
			    { 
                    var autoframeSelections = AutoframeInteractionAggregator.GetAutoFrameSelection(autoFrameSelectionCount);
                    if (autoframeSelections[0] is IInteractiveRegion )
                    {
                        TrussSetGeometricLineCollection linesUsed = new TrussSetGeometricLineCollection();
                        foreach (IInteractiveRegion interactiveRegion in autoframeSelections)
                        {
                            if (interactiveRegion.CurrentRecognizer == currentRecognizer)
                            {
                                foreach (TrussSetGeometricLine line in interactiveRegion.RoofLines)
                                {
                                    if (line.LineType != RoofLineType.OutLookerRoofLine)
                                        linesUsed.Add(line);
                                }
                            }
                        }

                        if (linesUsed.Count > 0)
                        {
                            // The walk runs backwards so that RemoveAt does not shift indexes that
                            // are still to be visited.
                            for (int i = lineCombos.Count - 1; i >= 0; i--)
                            {
                                bool isTheSame = true;
                                foreach (TrussSetGeometricLine line in (TrussSetGeometricLineCollection)lineCombos[i])
                                {
                                    if (line.LineType != RoofLineType.OutLookerRoofLine)
                                    {
                                        isTheSame = linesUsed.Contains(line);
                                        if (!isTheSame)
                                            break;
                                    }
                                }

                                if (isTheSame)
                                    lineCombos.RemoveAt(i);
                            }
                        }                       
                    }
                }
            }
        }

        #region IManageModify Members

        /// <summary>
        /// True when any entity on the current level is an autoframe, or when another manager
        /// implementing IManageRoofFraming says it can delete that entity on autoframe, as a girder
        /// or a non-girder. This manager is skipped in that check.
        /// </summary>
        bool HasRoofFraming
        {
            get
            {
                foreach (IEntity entity in Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter(JobPortal.Job.CurrentLevel.Entities, true, typeof(IEntity)))
                {
                    if (entity is IAutoFrame)
                        return true;

                    foreach (IEntityManager manager in JobPortal.AllManagers)
                    {
                        if (manager == this)
                            continue;

                        IManageRoofFraming mgr = manager as IManageRoofFraming;
                        if (mgr == null)
                            continue;

                        if (mgr.CanDeleteNonGirderEntityOnAutoFrame(entity))
                            return true;
                        if (mgr.CanDeleteGirderEntityOnAutoFrame(entity))
                            return true;
                    }
                }

                return false;
            }
        }
        #endregion

        #region IManageSelect Members

        /// <summary>
        /// Handles a click only in DoInteractiveSetTypes. A valid interactive region moves on to
        /// creating the section, a non-empty selection moves to updating it, and otherwise set type
        /// identification restarts. The true result marks the click as consumed.
        /// </summary>
        private bool AutoFrameLeftButton(UserInput info)
        {
			switch (inputState)
			{
				case AutoFrameInputState.DoInteractiveSetTypes:
					// Is this an interactive autoframe?
					if (currentInteractiveEntity != null && currentInteractiveEntity.ValidRegion)
						inputState = AutoFrameInputState.DoCreateAutoframeSection;
					// Not interactive, DoAutoFrameOnCurrentSelections?
					else if (JobPortal.Job.SelectedItems.Count > 0)
						inputState = AutoFrameInputState.DoUpdateAutoframeSelection;
					// Restart
					else
						inputState = AutoFrameInputState.DoIdentifySetTypesCont;
					return true;
			}
		    return false;
        }

        /// <summary>
        /// A right click in either interactive state skips the current choice and moves to the next
        /// autoframe.
        /// </summary>
        private bool AutoFrameRightButton(UserInput info)
        {
            switch (inputState)
            {
                case AutoFrameInputState.DoInteractiveSetTypes:
                case AutoFrameInputState.DoAutoframeLineSelection:
                    inputState = AutoFrameInputState.DoNextAutoFrame;
                    return true;
            }

            return false;
        }
		#endregion
       	
		/// <summary>
		/// Populates the roofscape library if it's empty. The roofscape library is empty by
		/// default when we first open a job.
		/// </summary>
		private void LoadSetTypes() 
		{
			// Loading happens only when the container is empty. A null library result leaves it
			// empty, so a later call tries again.
			if (RoofscapeContainer.Roofscapes.Count == 0) 
			{
				RoofscapeCollection roofscapes = JobPortal.Job.CreateFromLibrary(typeof(DisplayRoofscapeContainer)) as RoofscapeCollection;

				// Play it safe
				if (roofscapes == null)
					roofscapes = new RoofscapeCollection();

				ArrayList list = new ArrayList(roofscapes);
				// The list is sorted with the roofscapes' own comparison, then each is rebuilt
				// through the Roofscape constructor with its templates sorted before being added.
				list.Sort();
				RoofscapeContainer.Roofscapes = new RoofscapeCollection();
				foreach (Roofscape roofscape in list)
				{
					Roofscape newRoofscape = new Roofscape(roofscape);
                    newRoofscape.Templates.SortTemplates();
					RoofscapeContainer.Roofscapes.Add(newRoofscape);
				}
			}
		}

		/// <summary>
		/// Returns the first permutation choice whose rules pass, through roofLines; roofLines
		/// stays null when there is no permutation result or no choice passes. Each choice starts
		/// from a cleared parser filled with runtime items from the current level, plane and line
		/// entities and both variable sets. Its lines are added after the variables, and lines with
		/// an empty name are still added.
		/// </summary>
		bool ValidateRules(Roofscape rfs, RoofscapeRecognizer rr, TrussSetGeometricLineCollection lines, out ArrayList roofLines)
		{
			roofLines = null;
				
			PermutationResult result = null;
			if (!GetPermutationResult(rr, lines, false, true, out result))
				return false;
			 
			foreach (ArrayList choices in result)
			{
				ExpressionParser.Items.Clear();
				ExpressionParserPopulator.PopulateRuntimeItems(JobPortal.Job.CurrentLevel, choices);
				ExpressionParserPopulator.PopulatePlaneAndLineEntities(rr);
				ExpressionParserPopulator.AddCommonVariableExpressionParserItems(rfs.Variables);
				ExpressionParserPopulator.AddCommonVariableExpressionParserItems(rr.Variables);

                // Add to the expression parser items
                ArrayList names = new ArrayList();
                foreach (TrussSetGeometricLine line in choices)
                {
                    string name = rr.Entities.GetUniqueNameByType(names, (Daldaren.Autoframe.TrussEntityType)Convert.ToInt32(line.LineType));
                    line.Name = name;
                    names.Add(name);
                    RoofscapeLine roofscapeLine = new RoofscapeLine(name);
                    roofscapeLine.Start = line.Segment[0];
                    roofscapeLine.End = line.Segment[1];
                    roofscapeLine.Type = line.LineType;
                    ExpressionParser.Items.Add(roofscapeLine);
                }


				// Check the rules
				if (CheckRules(rfs.Rules, rr.Rules))
				{
					roofLines = choices;
					return true;
				}
			}

			return false;
		}
    }
}
