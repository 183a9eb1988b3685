/*
 * Builds the next interactive command step for the partial UDLR manager. It reads the current
 * input state, input mode and command, then chooses a prompt or a modal dialog, and in several
 * cases advances the state so the following call lands in a different branch. GetNextCommandStep
 * is the entry point and hands off to helpers for properties dialogs, closing, completion and
 * extension; some of these helpers call it again and replace the step being built with the result.
 * Arrow commands can be passed to another entity manager as a quick move of the selected entities
 * before any distance dialog appears. All these methods share fields such as inputState,
 * inputMode, currentCommand, startingPoint and the prompt strings, so the order in which a helper
 * changes them decides what the next step shows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DesignedDialogs;
using Daldaren.DaldarenTiming;
using Daldaren.LocalizedStrings;
using ID = Daldaren.LocalizedStrings.Strings.ID;

namespace Daldaren.EntityManager.Assistant
{
    /// <summary>
    /// This manager controls the interactive entry of a line, 
    /// using up, down, left, right, and various offsets to 
    /// create the line.
    /// </summary>
    internal partial class UDLRManager : ServiceInterfaces.EntityManagerBase, IUDLRManager, IUDLRManagerInternal
    {
        /// <summary>
        /// This method returns a command step based on the inputState.
        /// </summary>
        /// <returns></returns>
        public override Shared.CommandStep GetNextCommandStep()
        {

            // A fresh step is built on every call, filled in below, and handed to
            // udlrSetPromptHandler, if one is set, before it is returned.
            CommandStep nextStep = new CommandStep();

            // Offsets are filled only when both points are known; otherwise they keep the values
            // the CommandStep constructor gives. Example: a starting point of (12, 7) and a first
            // point of run of (10, 3) give relative offsets of 2 and 4.
            if (startingPoint != null && firstPointOfRun != null)
            {
                // calculate any potential offsets for the prompt in case the user chooses "Enter Coordinates" on the keyboard
                nextStep.RelativeXOffset = startingPoint.X - firstPointOfRun.X;
                nextStep.RelativeYOffset = startingPoint.Y - firstPointOfRun.Y;
            }

            // With no active command the whole state switch is skipped, so the step carries only
            // the offsets and whatever the prompt handler adds. The branches below that reset
            // currentCommand to NoCommand rely on this to stop further prompting.
            if (currentCommand != UDLRCommand.NoCommand)
            {
                // The heads-up cursor is made interactive and given the slope setting before any
                // state branch runs, so every prompt below is shown with that cursor mode.
                headsUpCursorMgr.SetInteractive();

                // normally the heads-up cursor offsets in angle-mode or slope-mode depending on the button pressed (inverted for down and left);
                JobPortal.Cursor.HeadsUpInfo.ShowAngleAsASlope = this.ShowAngleAsSlope;

                // Skip-gap setup works on the same step before the state branch adds its prompt or
                // dialog to it.
                if (initiatingSkipGapMode)
                {
                    InitiateSkipGapMode(ref nextStep);
                }

                // Several branches change inputState and then jump with goto case to another
                // branch in the same call, so one call can produce the step for a later state. The
                // ContinueInput, DoClose and AddPoint branches work this way.
                switch (inputState)
                {
                    // Keeps the command active and only sets the prompt for this offset state.
                    case InputState.DoM2POffset:
                        {
                            nextStep.Prompt = Strings.Text(ID.STRING14106);
                            nextStep.CommandCurrentStatus = CommandStep.CommandStatus.StayOnCurrentCommand;
                        }
                        break;

                    case InputState.DoOffset:
                    case InputState.DoEndingOffset:
                        {
                            // Both offset states share this branch. The dialog built depends on
                            // the command, and any other command leaves the step without a dialog.
                            if (currentCommand == UDLRCommand.OffsetPoint)
                            {
                                // Listeners are notified before the point-offset dialog is
                                // requested, so they can act before the strategy fills the step.
                                if (UDLRPoppingUpPointOffsetDialogHandler != null)
                                {
                                    UDLRPoppingUpPointOffsetDialogHandler();
                                }

                                PointOffsetStrategy.GetDialog(nextStep);
                                nextStep.ModalGridStyle.ManagerHandlesCancel = true;
                            }
                            else if (currentCommand == UDLRCommand.OffsetLine)
                            {
                                DistanceProperties dp = new DistanceProperties();
                                // Both ends of the selected segment are turned into surface
                                // coordinates through the view's input transformer before the
                                // angle is measured.
                                Vector2DStruct p0 = this.JobPortal.CurrentView.View.InputTransformer.GetSurfacePoint(lastLineSelection.ClosestSelectedSegment.Point0());
                                Vector2DStruct p1 = this.JobPortal.CurrentView.View.InputTransformer.GetSurfacePoint(lastLineSelection.ClosestSelectedSegment.Point1());
                                LineSeg segment = new LineSeg(p0, p1);
                                // The perpendicular angle is converted from radians to degrees for
                                // the dialog. For example, a horizontal segment whose
                                // perpendicular is π/2 gives 90.
                                float angle = (float)(180 * segment.FindPerpAngleToHorizontal() / Math.PI);
                                dp.Angle = ReferenceLineManager.CheckImageAngleDirection(angle);
                                dp.DirectionType = DistanceProperties.DirectionalType.AngleDistance;
                                nextStep.ModalGridStyle = new PropertyGridDesignedFormStyle("Selected Line Offset Distance", dp, typeof(DirectionalDialog));

                            }
                        }
                        break;

                    case InputState.DoClose:
                        {
                            // Closing may set inputState to Done, as linear mode does without
                            // continuation. The jump then builds the completion step in the same
                            // call.
                            GetNextCommandStep_DoClose(ref nextStep);
                            if (inputState == InputState.Done)
                                goto case InputState.Done;

                        }
                        break;

                    case InputState.DoProperties:
                        GetNextCommandStep_DoProperties(ref nextStep);
                        break;

                    case InputState.DoStartPoint:
                        {
                            // Starting a new entry forgets the first segment of any previous run,
                            // which the close logic uses to loop back to the start.
                            veryFirstLinearInputSegment = null;
                            // A caller-supplied first prompt takes precedence over the mode
                            // defaults; area mode and the other modes each have their own default
                            // text.
                            if (FirstPrompt != string.Empty)
                            {
                                nextStep.Prompt = FirstPrompt;
                            }
                            else if (inputMode == InputMode.AreaMode)
                            {
                                nextStep.Prompt = Strings.Text(ID.STRING13378);
                            }
                            else
                            {
                                nextStep.Prompt = Strings.Text(ID.STRING14082) + Strings.Text(ID.STRING2576) + Strings.Text(ID.STRING4210);
                            }
                            // Orthogonal entry keeps its current cursor; every other mode sets the
                            // UDLR cursor with a zero offset.
                            if (inputMode != InputMode.Orthogonal)
                            {
                                this.SetUDLRCursor(new PointF(0, 0), InteractiveCursorPrimitive.DrawType.Normal, true, true);
                            }
                        }
                        break;


                    case InputState.ContinueInput:
                        {
                            // The continue handler may fill the step first. The state saved before
                            // the interruption is then restored, and control jumps to the branch
                            // for that state. A saved state not listed here produces no prompt in
                            // this call.
                            if (UDLRContinueInputStepHandler != null)
                            {
                                UDLRContinueInputStepHandler(nextStep);
                            }
                            inputState = savedInputState;
                            if (inputState == InputState.DoUDLRVector)
                                goto case InputState.DoUDLRVector;

                            if (inputState == InputState.DoUDLRPoint)
                                goto case InputState.DoUDLRPoint;

                            if (inputState == InputState.DoUDLRSidePoint)
                                goto case InputState.DoUDLRSidePoint;

                            if (inputState == InputState.DoUDLRArea)
                                goto case InputState.DoUDLRArea;

                            if (inputState == InputState.DoSelectFirstLine)
                                goto case InputState.DoSelectFirstLine;

                            if (inputState == InputState.DoSelectNextLine)
                                goto case InputState.DoSelectNextLine;

                            if (inputState == InputState.DoStartPoint)
                                goto case InputState.DoStartPoint;

                            if (inputState == InputState.Done)
                                goto case InputState.Done;
                        }
                        break;


                    case InputState.DoSelectFirstLine:
                        {
                            // For line selection with auto-complete, the step marks the command
                            // complete while still showing the selection prompt.
                            if ((currentCommand == UDLRCommand.LineSelection) && (this.AutoSetCommandComplete))
                            {
                                nextStep.CommandCurrentStatus = CommandStep.CommandStatus.CommandCompletedByCommand;
                            }

                            nextStep.Prompt = Strings.Text(ID.STRING13391);
                        }
                        break;

                    case InputState.DoSelectNextLine:
                        {
                            // modify the message with feedback for last attempt at selection of a line
                            if (lastLineInvalid)
                            {
                                nextStep.Prompt = Strings.Text(ID.STRING13393);
                            }
                            else
                            {
                                nextStep.Prompt = Strings.Text(ID.STRING13392);
                            }
                        }
                        break;

                    case InputState.DoUDLRArea:
                        {
                            nextStep.Prompt = Strings.Text(ID.STRING13379);
                        }
                        break;

                    case InputState.DoUDLRVector:
                        {
                            // Outside orthogonal mode the next input is taken as an end point, so
                            // the command is switched to SelectEndPoint before the prompt is
                            // built.
                            if (inputMode != InputMode.Orthogonal)
                            {
                                currentCommand = UDLRCommand.SelectEndPoint;
                            }
                            nextStep.Prompt = Strings.Text(ID.STRING14083) + Strings.Text(ID.STRING2576) + Strings.Text(ID.STRING4210) + this.ExtraUDLRString;
                        }
                        break;

                    case InputState.DoUDLRPoint:
                        // Only the point-creation command gets a prompt and cursor here; in this
                        // state any other command leaves the step without a prompt.
                        if (currentCommand == UDLRCommand.CreatePoint)
                        {
                            if (FirstPrompt != string.Empty)
                            {
                                nextStep.Prompt = FirstPrompt;
                            }
                            else
                            {
                                nextStep.Prompt = Strings.Text(ID.STRING14084) + Strings.Text(ID.STRING2576) + Strings.Text(ID.STRING4210);
                            }
                            // Cursor adjustments
                            this.SetUDLRCursor(new PointF(0, 0), InteractiveCursorPrimitive.DrawType.Normal, true, true);
                        }
                        break;

                    case InputState.DoUDLRSidePoint:
                        {
                            nextStep.Prompt = Strings.Text(ID.STRING14085);
                            // Cursor adjustments
                            this.SetUDLRCursor(new PointF(0, 0), InteractiveCursorPrimitive.DrawType.Normal, true, true);
                        }
                        break;

                    case InputState.Done:
                        GetNextCommandStep_Done(ref nextStep);
                        break;

                    case InputState.CloseUDLRVector:
                        {
                            // In linear-by-point mode, a closed vector either completes the
                            // command or only marks the job changed. Entry then returns to vector
                            // input with the end-point command.
                            if (inputMode == InputMode.LinearByPointMode)
                            {
                                if (autoSetCommandComplete)
                                {
                                    nextStep.CommandCurrentStatus = CommandStep.CommandStatus.CommandCompletedByCommand;
                                }
                                else
                                {
                                    JobPortal.Job.SetJobChanged();
                                }
                                inputState = InputState.DoUDLRVector;
                                currentCommand = UDLRCommand.SelectEndPoint;

                                // The custom close prompt is used only when it is neither null nor
                                // empty; otherwise the default vector prompt plus the extra UDLR
                                // text is shown.
                                if (!String.IsNullOrEmpty(CloseUDLRVectorPrompt))
                                {
                                    nextStep.Prompt = CloseUDLRVectorPrompt;
                                }
                                else
                                {
                                    nextStep.Prompt = Strings.Text(ID.STRING14083) + Strings.Text(ID.STRING2576) + Strings.Text(ID.STRING4210) + this.ExtraUDLRString;
                                }
                            }

                            // Point mode ends here. Clearing both mode and command means later
                            // calls skip the state switch.
                            if (inputMode == InputMode.PointMode)
                            {
                                inputMode = InputMode.NoMode;
                                currentCommand = UDLRCommand.NoCommand;
                            }
                        }
                        break;

                    case InputState.DoReferenceLine:
                        {
                            // Line highlighting starts before the prompt is set. Commands other
                            // than Parallel and Perpendicular get the highlighting but no prompt.
                            interactiveHighlightManager.BeginAutoLineHighlights();

                            if (currentCommand == UDLRCommand.Parallel)
                            {
                                nextStep.Prompt = Strings.Text(ID.STRING14091);
                            }
                            else if (currentCommand == UDLRCommand.Perpendicular)
                            {
                                nextStep.Prompt = Strings.Text(ID.STRING14092);
                            }

                        }
                        break;

                    case InputState.DoDistance:
                        GetNextCommandStep_DoDistance(ref nextStep);
                        break;

                    case InputState.DoExtendPrompt:
                        {
                            nextStep.Prompt = Strings.Text(ID.STRING14093);
                            // The prompt is shown once and the state advances, so the next call
                            // runs the extend search in the DoExtend branch instead of prompting
                            // again.
                            inputState = InputState.DoExtend;
                        }
                        break;

                    case InputState.DoExtend:
                        GetNextCommandStep_DoExtend(ref nextStep);
                        break;

                    case InputState.DoAngleDistance:
                    case InputState.DoAngleDistanceExtend:
                    case InputState.DoXY:
                    case InputState.DoXYExtend:
                        {
                            XYOffsetProperties.OffsetMethods offsetMethod;
                            // Slope display takes precedence over the state: any of these four
                            // states uses slope-distance when showAngleAsSlope is set. Otherwise,
                            // angle-distance states use angle-distance and XY states use delta
                            // X/Y. Example: DoXYExtend without slope gives DeltaXYDistance with
                            // extendFromEndingPoint true.
                            if (showAngleAsSlope)
                            {
                                offsetMethod = XYOffsetProperties.OffsetMethods.SlopeDistance;
                            }
                            else if (inputState == InputState.DoAngleDistance || inputState == InputState.DoAngleDistanceExtend)
                            {
                                offsetMethod = XYOffsetProperties.OffsetMethods.AngleDistance;
                            }
                            else
                            {
                                offsetMethod = XYOffsetProperties.OffsetMethods.DeltaXYDistance;
                            }

                            bool extendFromEndingPoint = inputState == InputState.DoAngleDistanceExtend || inputState == InputState.DoXYExtend;

                            XYOffsetProperties xyOffset = new XYOffsetProperties(offsetMethod, extendFromEndingPoint);
                            // The same localized text serves as both the dialog title and the
                            // prompt, and cancel is left to the manager.
                            nextStep.ModalGridStyle = new PropertyGridDesignedFormStyle(Strings.Text(ID.STRING10868), xyOffset, typeof(XYOffsetDialog));
                            nextStep.ModalGridStyle.ManagerHandlesCancel = true;
                            nextStep.Prompt = Strings.Text(ID.STRING10868);
                        }
                        break;

                    case InputState.AddPoint:
                        {
                            // Adding a point can finish the entry or close the vector. In either
                            // case the matching branch builds the step in the same call.
                            GetNextCommandStep_AddPoint(ref nextStep);
                            if (inputState == InputState.Done)
                                goto case InputState.Done;

                            if (inputState == InputState.CloseUDLRVector)
                                goto case InputState.CloseUDLRVector;

                        }
                        break;

                    case InputState.ShowError:
                        {
                            string title = Strings.Text(ID.STRING14077);
                            // The text held in errorMessage is shown as an error-level message
                            // with yes/no buttons under the localized title.
                            nextStep.UserMessage.SetMessage(WarningProperties.PriorityLevel.Error, errorMessage, title, CommandStep.MessageSettings.MessageButtons.YesNo, ID.STRING14077.ToString());
                        }
                        break;
                }
            }

            // Runs on every call, including calls with no active command, and receives the final
            // step, so it can overwrite any prompt chosen above.
            if (udlrSetPromptHandler != null)
            {
                udlrSetPromptHandler(nextStep);
            }


            return nextStep;
        }


        /// <summary>
        /// Builds the directional distance dialog for an arrow or diagonal command, unless a quick
        /// move on the selected entities handles the command first. The fixed directions use
        /// degrees counterclockwise from the positive X axis: Right 0, Up 90, Left 180, Down 270.
        /// Diagonals use the stored AngleNE to AngleSE values when SimpleOrthoAngle accepts the
        /// main ortho angle. Otherwise they take title and angle from OrthoDisplayAngle, starting
        /// from a base in radians (0, π/2, π, 3π/2). Any other command leaves the title empty and
        /// the angle at its default.
        /// </summary>
        private void GetNextCommandStep_DoProperties(ref CommandStep step)
        {

            // A handled quick move has already reset the state, so no dialog is built and the step
            // is left as the other manager filled it.
            if (UDLRQuickMoveKey(step))
            {
                return; // we have a quick move key and are handling it
            }

            string title = string.Empty;
            DistanceProperties dp = new DistanceProperties();

            if (currentCommand == UDLRCommand.Up)
            {
                title = Strings.Text(ID.STRING14065);
                dp.Angle = 90.0F;
            }
            else if (currentCommand == UDLRCommand.Down)
            {
                title = Strings.Text(ID.STRING14066);
                dp.Angle = 270.0F;
            }
            else if (currentCommand == UDLRCommand.Left)
            {
                title = Strings.Text(ID.STRING14067);
                dp.Angle = 180.0F;
            }
            else if (currentCommand == UDLRCommand.Right)
            {
                title = Strings.Text(ID.STRING14068);
                dp.Angle = 0.0F;
            }
            else if (currentCommand == UDLRCommand.NE)
            {
                float mainOrthoAngle = JobPortal.SnappingAndSelectionSettings.MainOrthoAngle;
                float angle;
                // SimpleOrthoAngle decides whether the fixed diagonal angle applies; when it does
                // not, OrthoDisplayAngle supplies both the title and the angle. The same pattern
                // repeats for the other three diagonals.
                if (SimpleOrthoAngle(JobPortal, mainOrthoAngle, out angle))
                {
                    title = Strings.Text(ID.STRING14069);
                    dp.Angle = AngleNE;
                }
                else
                {
                    title = OrthoDisplayAngle(JobPortal, ID.STRING14073, 0.0F, out angle);
                    dp.Angle = angle;
                }
            }
            else if (currentCommand == UDLRCommand.NW)
            {
                float mainOrthoAngle = JobPortal.SnappingAndSelectionSettings.MainOrthoAngle;
                float angle;
                if (SimpleOrthoAngle(JobPortal, mainOrthoAngle, out angle))
                {
                    title = Strings.Text(ID.STRING14070);
                    dp.Angle = AngleNW;
                }
                else
                {
                    title = OrthoDisplayAngle(JobPortal, ID.STRING14074, (float)(Math.PI / 2), out angle);
                    dp.Angle = angle;
                }
            }
            else if (currentCommand == UDLRCommand.SW)
            {
                float mainOrthoAngle = JobPortal.SnappingAndSelectionSettings.MainOrthoAngle;
                float angle;
                if (SimpleOrthoAngle(JobPortal, mainOrthoAngle, out angle))
                {
                    title = Strings.Text(ID.STRING14071);
                    dp.Angle = AngleSW;
                }
                else
                {
                    title = OrthoDisplayAngle(JobPortal, ID.STRING14075, (float)Math.PI, out angle);
                    dp.Angle = angle;
                }
            }
            else if (currentCommand == UDLRCommand.SE)
            {
                float mainOrthoAngle = JobPortal.SnappingAndSelectionSettings.MainOrthoAngle;
                float angle;
                if (SimpleOrthoAngle(JobPortal, mainOrthoAngle, out angle))
                {
                    title = Strings.Text(ID.STRING14072);
                    dp.Angle = AngleSE;
                }
                else
                {
                    title = OrthoDisplayAngle(JobPortal, ID.STRING14076, (float)((3.0 * Math.PI) / 2), out angle);
                    dp.Angle = angle;
                }
            }

            // The chosen angle is stored in the angleToHorizontal field as well as in the dialog
            // properties.
            angleToHorizontal = dp.Angle;
            step.ModalGridStyle = new PropertyGridDesignedFormStyle(title, dp, typeof(DirectionalDialog));
            // The dialog is told to show two properties, and cancel is handled by the manager.
            step.ModalGridStyle.PropertyCountOverride = 2;
            step.ModalGridStyle.ManagerHandlesCancel = true;
            step.Prompt = title;
        }

        /// <summary>
        /// Offers the arrow command to another entity manager as a quick move of the selected
        /// entities, but only when no input mode is active. Returns true when at least one entity's
        /// move was handled; in that case the state is reset so the key press is not taken as line
        /// input.
        /// </summary>
        private bool UDLRQuickMoveKey(CommandStep step)
        {
            bool retVal = false;
            if (inputMode == InputMode.NoMode)
            {
                // test for cli quick move key
                // for entities that want to receive quick moves of the mouse/arrow keys/tab or whatever
                // be subscribing to particular keys via their entity managers
                // manage is the entity manager we should get for entity quick moves
                Keys keyData;
                // Only the four arrow commands map to real keys. Every other command, diagonals
                // included, maps to Tab, which can still find a manager but never processes a
                // move.
                switch (currentCommand)
                {
                    case UDLRCommand.Up: keyData = Keys.Up; break;
                    case UDLRCommand.Down: keyData = Keys.Down; break;
                    case UDLRCommand.Right: keyData = Keys.Right; break;
                    case UDLRCommand.Left: keyData = Keys.Left; break;
                    default: keyData = Keys.Tab; break;
                }

                IManageQuickModify manage = null;
                // The first selected modifiable entity that some other manager claims picks the
                // manager. Selected entities owned by other managers are not offered the move
                // below.
                foreach (IModify entity in JobPortal.Job.SelectedItems.GetAllOfType<IModify>())
                {
                    manage = FindQuickMoveManager(entity);
                    if (manage != null)
                    {
                        break;
                    }
                }

                if (manage != null)
                {
                    if (keyData != Keys.Tab)
                    {
                        foreach (IModify entity in JobPortal.Job.SelectedItems.GetAllOfType<IModify>())
                        {
                            if (manage.IsMyEntity(entity))
                            {
                                // Every owned entity is processed even after one succeeds, and the
                                // result is true if any one of them was handled.
                                bool handled = manage.ProcessQuickMove(step, entity, keyData);
                                retVal = retVal || handled;
                            }
                        }
                    }
                }

                if (retVal)
                {
                    // When the quick move completed the command, the command for this UDLR command
                    // is recorded as both the previously routed and the previously routed undoable
                    // command.
                    if (step.CommandCurrentStatus == CommandStep.CommandStatus.CommandCompletedByCommand)
                    {
                        JobPortal.PreviouslyRoutedUndoableCommand = JobPortal.PreviouslyRoutedCommand = this.FindCommand((int)currentCommand);
                    }

                    // make sure we don't take this as a user line and route it as an event
                    inputState = InputState.Done;
                    // With currentCommand cleared, later calls skip the state switch until a new
                    // command starts.
                    currentCommand = UDLRCommand.NoCommand;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the first manager, in JobPortal.AllManagers order, that supports quick modify,
        /// is not this manager and claims the entity; returns null when none does.
        /// </summary>
        private IManageQuickModify FindQuickMoveManager(IEntity entity)
        {
            foreach (IEntityManager manager in JobPortal.AllManagers)
            {
                IManageQuickModify retVal = manager as IManageQuickModify;
                if (retVal != null && retVal != this && manager.IsMyEntity(entity))
                {
                    return retVal;
                }
            }
            return null;
        }

        /// <summary>
        /// Finishes the current entry by input mode when the user closes it. Area mode hands the
        /// area's points to the completion handler and removes the temporary working area. Linear
        /// mode either loops back to the first point or ends the entry. Orthogonal mode reports the
        /// start and end points if they differ. Other modes do nothing.
        /// </summary>
        private void GetNextCommandStep_DoClose(ref CommandStep step)
        {
            switch (inputMode)
            {
                case InputMode.AreaMode:
                    {
                        // The handler receives the points before the working area is removed from
                        // the container and the field is cleared.
                        UDLRAreaCompleteHandler(workingArea.GetPoints());

                        IEntityContainer wdContainer = this.JobPortal.CurrentView.CurrentContainer as IEntityContainer;
                        // Removal is attempted only when the current container is an entity
                        // container.
                        if (wdContainer != null)
                        {
                            wdContainer.RemoveEntity(workingArea);
                        }

                        inputMode = InputMode.NoMode;
                        workingArea = null;
                        ClearStartingPoint();
                    }
                    break;

                case InputMode.LinearByPointMode:
                    {
                        if (veryFirstLinearInputSegment != null && startingPoint != null)
                        {
                            // With continuation, the start of the first segment is fed back as the
                            // next point at z = 0, closing the run. A recursive call then rebuilds
                            // the step and replaces the one being filled.
                            if (this.AllowContinuationAfterClose)
                            {
                                ProcessPoint(new Point3D(veryFirstLinearInputSegment.StartPoint, 0f));

                                step = GetNextCommandStep();//leave close to process modeless lines after m2p close
                            }
                            else //just close and not continue
                            {
                                // Without continuation, the first input point is reported as the
                                // end point, but only when more than one point was entered.
                                if (inputPoints.Count > 1)
                                {
                                    OnLinearEndPointSelected((Point3D)inputPoints[0]);
                                }
                                veryFirstStartingPoint = null;
                            }
                        }

                        // Setting Done lets the caller jump to the Done branch in the same call;
                        // with continuation, the state is left to the recursive call.
                        if (!this.AllowContinuationAfterClose)
                        {
                            inputState = InputState.Done;
                            ClearStartingPoint();
                        }
                    }
                    break;

                case InputMode.Orthogonal:
                    {
                        // the starting point will be null if the very first orthogonal input started at the
                        // very first point of a run, but the heads up input method was used to input a second point.
                        if ((StartingPoint != null) && (endingPoint != null) && !StartingPoint.Equal(EndingPoint, Units.ToleranceDistance))
                        {
                            // The handler runs only when both points exist and are farther apart
                            // than the tolerance distance, so a zero-length close reports nothing.
                            UDLROrthogonalCompleteHandler(StartingPoint, EndingPoint);
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Decides what follows a finished entry, by input mode. Rectangle, arc and spline have
        /// their own helpers. Area and linear modes stay on the command and prompt for the next
        /// area or vector. Point, move, directional move, skip-gap and side modes clear mode and
        /// command so later calls stop prompting. Any other mode leaves the step and the state
        /// unchanged.
        /// </summary>
        private void GetNextCommandStep_Done(ref CommandStep step)
        {
            if (inputMode == InputMode.Rectangle)
            {
                GetNextCommandStep_Done_Rectangle(ref step);
                return;
            }

            if (inputMode == InputMode.Arc)
            {
                GetNextCommandStep_Done_Arc(ref step);
                return;
            }

            if (inputMode == InputMode.Spline)
            {
                GetNextCommandStep_Done_Spline(ref step);
                return;
            }

            if (inputMode == InputMode.AreaMode)
            {
                step.CommandCurrentStatus = CommandStep.CommandStatus.StayOnCurrentCommandPromptForSelection;
                inputState = InputState.DoUDLRArea;
                // SecondPrompt is used unless it is null, empty or only whitespace.
                if (!String.IsNullOrWhiteSpace(SecondPrompt))
                {
                    step.Prompt = SecondPrompt;
                }
                else
                {
                    step.Prompt = Strings.Text(ID.STRING13379);
                }
            }
            else if (inputMode == InputMode.LinearByPointMode)
            {
                // Closing in linear mode ends the command outright: the command is cleared before
                // AbortCommand runs, and no prompt is set.
                if (currentCommand == UDLRCommand.Close)
                {
                    step.CommandCurrentStatus = CommandStep.CommandStatus.StayOnCurrentCommandPromptForSelection;
                    currentCommand = UDLRCommand.NoCommand;
                    AbortCommand();
                    return;
                }

                step.CommandCurrentStatus = CommandStep.CommandStatus.StayOnCurrentCommandPromptForSelection;
                inputState = InputState.DoUDLRVector;
                // A secondPrompt that differs from the empty string replaces the default vector
                // prompt.
                if (secondPrompt != string.Empty)
                {
                    step.Prompt = secondPrompt;
                }
                else
                {
                    step.Prompt = Strings.Text(ID.STRING14083) + Strings.Text(ID.STRING2576) + Strings.Text(ID.STRING4210) + this.ExtraUDLRString;
                }
            }
            else if (inputMode == InputMode.PointMode)
            {
                inputMode = InputMode.NoMode;
                currentCommand = UDLRCommand.NoCommand;
            }
            else if (inputMode == InputMode.MoveMode || inputMode == InputMode.DirectionalOnlyMoveMode || inputMode == InputMode.SkipGapMode)
            {
                inputMode = InputMode.NoMode;
                currentCommand = UDLRCommand.NoCommand;
            }
            else if (inputMode == InputMode.SideMode)
            {
                inputMode = InputMode.NoMode;
                currentCommand = UDLRCommand.NoCommand;
            }
        }

        /// <summary>
        /// Extends from the starting point in the command's direction until the extension meets a
        /// structural entity or a workline. A probe end point 100 units away sets the direction,
        /// and hit tests choose the nearest suitable entity. That entity's closest point is then
        /// processed before the step is rebuilt by a recursive call.
        /// </summary>
        private void GetNextCommandStep_DoExtend(ref CommandStep step)
        {
            // Example: a starting point of (10, 5) with Up gives the probe end (10, 105); with
            // Left it gives (-90, 5).
            float extendAmount = 100f;
            FPoint extendEndingPoint = null;
            FPoint extendStartingPoint = this.StartingPoint;
            if (currentCommand == UDLRCommand.Up)
            {
                extendEndingPoint = new FPoint((extendStartingPoint.X), (extendStartingPoint.Y + extendAmount));
            }
            else if (currentCommand == UDLRCommand.Down)
            {
                extendEndingPoint = new FPoint((extendStartingPoint.X), (extendStartingPoint.Y - extendAmount));
            }
            else if (currentCommand == UDLRCommand.Left)
            {
                extendEndingPoint = new FPoint((extendStartingPoint.X - extendAmount), (extendStartingPoint.Y));
            }
            else if (currentCommand == UDLRCommand.Right)
            {
                extendEndingPoint = new FPoint((extendStartingPoint.X + extendAmount), (extendStartingPoint.Y));
            }
            else if (currentCommand == UDLRCommand.NE)
            {
                // Diagonals turn the stored angle and the 100-unit length into X and Y offsets
                // through XYOffsetProperties.
                XYOffsetProperties xyOffset = new XYOffsetProperties(AngleNE, extendAmount);
                extendEndingPoint = new FPoint((extendStartingPoint.X + (float)xyOffset.xOffset), (extendStartingPoint.Y + (float)xyOffset.yOffset));
            }
            else if (currentCommand == UDLRCommand.NW)
            {
                XYOffsetProperties xyOffset = new XYOffsetProperties(AngleNW, extendAmount);
                extendEndingPoint = new FPoint((extendStartingPoint.X + (float)xyOffset.xOffset), (extendStartingPoint.Y + (float)xyOffset.yOffset));
            }
            else if (currentCommand == UDLRCommand.SW)
            {
                XYOffsetProperties xyOffset = new XYOffsetProperties(AngleSW, extendAmount);
                extendEndingPoint = new FPoint((extendStartingPoint.X + (float)xyOffset.xOffset), (extendStartingPoint.Y + (float)xyOffset.yOffset));
            }
            else if (currentCommand == UDLRCommand.SE)
            {
                XYOffsetProperties xyOffset = new XYOffsetProperties(AngleSE, extendAmount);
                extendEndingPoint = new FPoint((extendStartingPoint.X + (float)xyOffset.xOffset), (extendStartingPoint.Y + (float)xyOffset.yOffset));
            }
            else if (currentCommand == UDLRCommand.XY || currentCommand == UDLRCommand.AngleDistance)
            {
                // XY and angle-distance extension need a pending calculated offset. Its angle in
                // degrees sets the direction, and it is then cleared so it is used once. Without
                // it, or for any unlisted command, no probe is built and the method does nothing.
                if (calcOffsetExtend != null)
                {
                    XYOffsetProperties xyOffset = new XYOffsetProperties(calcOffsetExtend.GetAngleInDegrees(), extendAmount);
                    extendEndingPoint = new FPoint((extendStartingPoint.X + (float)xyOffset.xOffset), (extendStartingPoint.Y + (float)xyOffset.yOffset));
                    calcOffsetExtend = null;
                }
            }

            if (extendEndingPoint != null)
            {
                float closestSqDistance = float.MaxValue;


                HitTestDetail selectGroup = null;
                EntityCollection selectable = JobPortal.GetAllSelectablesInCurrentView();
                HitTestPreferences prefs = new HitTestPreferences();
                prefs.IgnoreSelectionSetting = false;
                prefs.HaloTolerance = Units.ToleranceDistance;
                // hits1 holds entities at the starting point within the tolerance halo. They are
                // skipped below so the extension does not stop at the entity it starts from.
                HitTestDetailCollection hits1 = selectable.HitTestForAll(JobPortal, this.StartingPoint, prefs);
                // hits holds the entities found by the line test between the start point and the
                // probe point.
                HitTestDetailCollection hits = selectable.LineTestForAll(JobPortal, extendStartingPoint, extendEndingPoint, Mask.XYZEnabled);
                if (hits.Count > 0)
                {
                    // check for truss
                    EntityManagerBase Manager = (EntityManagerBase)JobPortal.CurrentEntityManager;
                    bool found_truss = false;
                    foreach (HitTestDetail hit in hits)
                    {
                        // A hit counts only if it is a structural entity or a workline, has a
                        // closest point, and lies at a distance that IsDistanceBetweenPointsValid
                        // accepts.
                        if (hit.Entity is IStructural || hit.Entity is IWorklineSimple)
                        {
                            if (hit.ClosestSelectedPoint != null)
                            {
                                bool itIsInTheFirstHitsGroup = false;
                                foreach (HitTestDetail h1 in hits1)
                                {
                                    if (h1.Entity == hit.Entity)
                                    {
                                        itIsInTheFirstHitsGroup = true;
                                        break;
                                    }
                                }
                                if (itIsInTheFirstHitsGroup == false)
                                {
                                    float distanceSq = extendStartingPoint.DistanceSq(hit.ClosestSelectedPoint);
                                    if (IsDistanceBetweenPointsValid(extendStartingPoint, hit.ClosestSelectedPoint))
                                    {
                                        // Entities owned by the current entity manager take
                                        // priority. The first owned hit replaces any earlier
                                        // non-owned choice whatever its distance, and after that
                                        // only a closer owned hit can replace it. Non-owned hits
                                        // compete on distance only while no owned hit has been
                                        // found. Example: a non-owned hit at squared distance 100
                                        // and an owned one at 400 gives the owned one.
                                        if (Manager != null && hit.Entity is IEntity && Manager.IsMyEntity((IEntity)hit.Entity))
                                        {
                                            if (found_truss == false || distanceSq < closestSqDistance)
                                            {
                                                closestSqDistance = extendStartingPoint.DistanceSq(hit.ClosestSelectedPoint);
                                                selectGroup = hit;
                                            }
                                            found_truss = true;
                                        }
                                        else if (!found_truss && distanceSq < closestSqDistance)
                                        {
                                            closestSqDistance = extendStartingPoint.DistanceSq(hit.ClosestSelectedPoint);
                                            selectGroup = hit;
                                        }
                                    }
                                }
                            }


                        }
                    }
                }
                else
                {
                    // With no hits at all, the user gets a caution message, and entry closes the
                    // vector in linear mode or finishes in area mode. If there are hits but none
                    // qualifies, no message is shown and the state stays as it is.
                    step.UserMessage.SetMessage(WarningProperties.PriorityLevel.Caution, Strings.Text(ID.STRING18345), "Extend Warning", CommandStep.MessageSettings.MessageButtons.YesNo, ID.STRING18345.ToString());
                    if (inputMode == InputMode.LinearByPointMode)
                    {
                        inputState = InputState.CloseUDLRVector;
                    }
                    else if (inputMode == InputMode.AreaMode)
                    {
                        inputState = InputState.Done;
                    }
                }

                if (selectGroup != null)
                {
                    // pass the HitDetailTest result for catching certain
                    // extend failures and preventing them

                    ProcessExtendInputPoint(selectGroup.ClosestSelectedPoint, selectGroup);
                    // The recursive call builds the step for whatever state
                    // ProcessExtendInputPoint left, and its result replaces this step.
                    step = GetNextCommandStep();
                }
            }
        }
    }
}
