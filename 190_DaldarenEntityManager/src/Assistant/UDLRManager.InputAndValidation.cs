/*
 * Handles the input side of the UDLR manager: clicked points, aborts, key events and command
 * enablement for the line, area, point, side, move, skip-gap, arc and spline modes. Clicked points
 * enter through ProcessPoint. When no UDLR handler is registered (IsUnhandled), it forwards them
 * to a bare processPointCallback; otherwise it routes them by inputMode into the working area, the
 * linear end-point logic or skip-gap completion. The shared fields inputMode, inputState and
 * currentCommand form a small state machine: the Mode setter picks the first command and state for
 * a mode, ResetInputStates restores them after an abort, and UpdateUIClues reads them to enable
 * commands. AbortCommand does the wide reset only when the next command is not one of this
 * manager's own, and CleanCallbacks drops every handler so later input counts as unhandled. The
 * IsDistanceBetweenPointsValid family checks lengths against UDLRInputMin and UDLRInputMax.
 */
using System;
using LormeNix.DisplayProperties;
using Daldaren.DisplayProperties;
using Daldaren.EntityManager;
using Daldaren.EntityManager.LinearInput;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Messages;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;
using Daldaren.Utilities.Conventions;
using PointF = System.Drawing.PointF;

namespace Daldaren.EntityManager.Assistant
{
	internal partial class UDLRManager : EntityManagerBase, IUDLRManager, IUDLRManagerInternal
	{
		/// <summary>
		/// Returns true when the point was used. When only processPointCallback is set, the point
		/// goes to that callback in 2D, and the UDLR state is marked finished first so the callback
		/// sees no command in progress. Otherwise the result depends on inputMode; modes with no
		/// case below return false and leave the state alone.
		/// </summary>
		private bool ProcessPoint(Point3D worldInputPoint)
		{
			if (IsUnhandled && processPointCallback != null)
			{
				inputState = InputState.Done;
				currentCommand = UDLRCommand.NoCommand;
				return processPointCallback(worldInputPoint.Point2D());
			}
			bool flag = false;
			switch (inputMode)
			{
			default:
				return flag;
			case InputMode.AreaMode:
			{
				// Area input needs the current view's container, because the working area is an
				// entity in it; without one the click is refused and false returned.
				IEntityContainer entityContainer = ((IJobInformationProvider)base.JobPortal).CurrentView.CurrentContainer as IEntityContainer;
				if ((object)entityContainer != null)
				{
					// The point is added to the working area and the container is told the entity
					// changed, so the area picks up the new vertex.
					workingArea.AddPoint(worldInputPoint);
					((IEntityParent)entityContainer).EntityChanged(workingArea, EntityChangeType.Add);
					// The clicked point becomes the new starting point before CheckForCloseArea
					// runs, because that check compares the area's first point with startingPoint
					// to see whether the outline has come back to where it began.
					UpdateStartingPoint(worldInputPoint, false, LinearInputPoint.PointStyle.Entity);
					SetUDLRCursor((PointF)StartingPoint, drawType, true, true);
					inputState = InputState.Done;
					currentCommand = UDLRCommand.ClickPoint;
					CheckForCloseArea();
					flag = true;
				}
				return flag;
			}
			case InputMode.LinearByPointMode:
				// OnLinearEndPointSelected decides whether the point is accepted as an end point;
				// only then does the state move to closing the vector and the count handler
				// receive the number of linear input points.
				if (OnLinearEndPointSelected(worldInputPoint))
				{
					inputState = InputState.CloseUDLRVector;
					flag = true;
					if (udlrCountChangedHandler != null)
					{
						udlrCountChangedHandler(LinearInputPoints.Count);
					}
				}
				return flag;
			case InputMode.SkipGapMode:
				SetUDLRCursor((PointF)worldInputPoint.Point2D(), drawType, true, true);
				// A clicked point in skip-gap mode ends the gap at once, at the clicked point itself
				// (not moved from the start).
				SkipGapInputComplete(new Vector3D(worldInputPoint), isVectorMode: false);
				return true;
			}
		}

		/// <summary>
		/// Snapping customisation and the heads-up cursor command are always torn down. Then the
		/// path splits on IsMyCommand(CommandAboutToStart). If the next command is not this
		/// manager's, every option, prompt, handler and list is reset and a KeyDown is fed through
		/// InputEvent to finish the teardown. If it is, ResetInputStates restores the command and
		/// state the mode expects and keeps the mode's data. SelectLine, SelectArc and SelectSpline
		/// are not in IsMyCommand, so they take the full reset path.
		/// </summary>
		public override bool AbortCommand()
		{
			if (snappingHelper != null)
			{
				snappingHelper.JobPortal.SetCustomSnappingAndSelectionStatus(false);
			}
			SnappingHelper = null;
			((LocalCommandHandlerBase)headsUpCursorMgr).AbortCommand();
			ClearPointOffsetStrategy();
			if (!IsMyCommand(base.CommandAboutToStart))
			{
				// A default UserInput with only EventDetails set is enough, because the KeyDown
				// branch of InputEvent reads nothing else from it.
				UserInput input = default;
				input.EventDetails = UserInput.InputEvent.KeyDown;
				inputState = InputState.Done;
				OffsetDialogPopupReversed = false;
				EnableSuppressAdditionalXYOffset = false;
				DisableXYOffsetDialog = false;
				UDLRRightClickOnEmptyPolylineAborts = true;
				PointOffsetStrategy = null;
				ExtraUDLRString = "";
				xyDisplayCount = 0;
				FirstPrompt = string.Empty;
				SecondPrompt = string.Empty;
				((IJobPortal)base.JobPortal).Cursor.HaloCount = 0;
				((IJobPortal)base.JobPortal).Cursor.HaloRadius = 0f;
				((IJobPortal)base.JobPortal).Cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Highlight, null);
				closeInterruptsCommand = true;
				autoSetStartAtOriginInEmptyJob = false;
				inGapInputMode = false;
				displayArcInputProperties = null;
				displaySplineInputProperties = null;
				CleanCallbacks();
				linearInputEntities.Clear();
				inputPoints.Clear();
				endResultType = UDLRResultType.None;
				CurrentInputType = UDLRUserInputType.None;
				SetUDLRInputRangeDefaults();
				currentCommand = UDLRCommand.NoCommand;
				// The KeyDown pass always returns false, and that becomes the result of this
				// abort.
				return InputEvent(input);
			}
			// ResetInputStates returns true on every branch, so an abort followed by one of this
			// manager's own commands reports true.
			return ResetInputStates();
		}

		/// <summary>
		/// True only when every handler field listed below is null and no reversable cursor is set;
		/// ProcessPoint and UpdateUIClues then fall back to their plain callbacks.
		/// udlrSetPromptHandler is not part of this test, so a prompt handler alone still leaves
		/// the manager unhandled.
		/// </summary>
		private bool IsUnhandled
		{
			get
			{
				if (udlrInputCompleteHandler == null && udlrSegmentCompleteHandler == null && udlrMultiPointCompletedHandler == null && udlrAreaCompleteHandler == null && udlrPolylineCompleteHandler == null && udlrPointCompleteHandler == null && udlrSideCompleteHandler == null && udlrMoveInputCompleteHandler == null && udlrContinueInputStepHandler == null && udlrCountChangedHandler == null && udlrRectangleCompleteHandler == null && udlrArcCompleteHandler == null && udlrSplineCompleteHandler == null && udlrOrthogonalCompleteHandler == null && udlrSkipGapEnabledHandler == null && udlrRepeatSkipGapEnabledHandler == null && udlrEntityInputBackspaceHandler == null && udlrPoppingUpPointOffsetDialogHandler == null && udlrHandlingPointOffsetDialogHandler == null && udlrLinesCompleteHandler == null && udlrGetLinearInputEntityHandler == null && udlrFlipHandler == null && udlrCenterHandler == null)
				{
					return udlrReversableCursor == null;
				}
				return false;
			}
		}

		/// <summary>
		/// Drops every handler and the reversable cursor, which makes IsUnhandled true afterwards.
		/// It is the shared end step of AbortCommand and of the KeyDown reset.
		/// </summary>
		private void CleanCallbacks()
		{
			udlrInputCompleteHandler = null;
			udlrSegmentCompleteHandler = null;
			udlrMultiPointCompletedHandler = null;
			udlrAreaCompleteHandler = null;
			udlrPolylineCompleteHandler = null;
			udlrPointCompleteHandler = null;
			udlrSideCompleteHandler = null;
			udlrMoveInputCompleteHandler = null;
			udlrContinueInputStepHandler = null;
			udlrCountChangedHandler = null;
			udlrRectangleCompleteHandler = null;
			udlrArcCompleteHandler = null;
			udlrSplineCompleteHandler = null;
			udlrOrthogonalCompleteHandler = null;
			udlrSkipGapEnabledHandler = null;
			udlrRepeatSkipGapEnabledHandler = null;
			udlrEntityInputBackspaceHandler = null;
			udlrPoppingUpPointOffsetDialogHandler = null;
			udlrHandlingPointOffsetDialogHandler = null;
			udlrSetPromptHandler = null;
			udlrLinesCompleteHandler = null;
			udlrGetLinearInputEntityHandler = null;
			udlrFlipHandler = null;
			udlrCenterHandler = null;
			udlrReversableCursor = null;
		}

		/// <summary>
		/// KeyDown is the full reset: highlights and cursor are restored, every point of the run is
		/// forgotten, an unfinished area or spline is wound up, the mode returns to NoMode and
		/// handlers are dropped; it then returns false. Backspace steps back once, Flip and Center
		/// act on the newest line entity, and ContinueKey only moves the state. ClickPointResult
		/// and any unlisted event return false.
		/// </summary>
		public override bool InputEvent(UserInput info)
		{
			switch (info.EventDetails)
			{
			case UserInput.InputEvent.KeyDown:
				interactiveHighlightManager.EndAutoLineHighlights();
				base.RestoreInteractiveCursor();
				((IJobPortal)base.JobPortal).Cursor.HaloCount = 0;
				((IJobPortal)base.JobPortal).Cursor.HaloRadius = 0f;
				currentCommand = UDLRCommand.NoCommand;
				startingPoint = null;
				axisPoint = null;
				endingPoint = null;
				veryFirstLinearInputSegment = null;
				VisibleUDLRCursor = true;
				firstPointOfRun = null;
				// The getter makes a new helper when none is set (AbortCommand drops it), so this
				// read never meets null.
				SnappingHelper.StartingPoint = null;
				if (LinearInputPoints != null)
				{
					LinearInputPoints.Clear();
				}
				if (inputMode == InputMode.AreaMode)
				{
					if (workingArea != null)
					{
						if (UDLRPolylineCompleteHandler != null)
						{
							// Before the area entity is removed from the container, its points go
							// to the polyline handler as aborted, so the points in progress reach
							// that handler rather than being lost.
							UDLRPolylineCompleteHandler(workingArea.GetPoints(), abort: true);
						}
						IEntityContainer entityContainer = ((IJobPortal)base.JobPortal).CurrentView.CurrentContainer as IEntityContainer;
						if ((object)entityContainer != null)
						{
							entityContainer.RemoveEntity(workingArea);
						}
					}
					// workingArea is cleared even when no container was found, so no stale area is
					// left for later point or close checks.
					workingArea = null;
				}
				else if (inputMode == InputMode.Spline)
				{
					SplineCompleteInput(true);
				}
				// Snapping stops ignoring ortho, and the arc and spline sub-states are set to
				// Done, so a later mode does not resume partway through an arc or spline.
				inputMode = InputMode.NoMode;
				base.JobPortal.SnappingAndSelectionSettings.IgnoreOrtho = false;
				inGapInputMode = false;
				arcState = ArcState.Done;
				splineState = SplineState.Done;
				// Handlers are cleared last, after the polyline handler above has received the
				// aborted area points.
				CleanCallbacks();
				break;
			case UserInput.InputEvent.Backspace:
				return GoBackOneStep();
			case UserInput.InputEvent.FlipString:
				// Flip and Center first take the same step as the Continue key. If the state is
				// not one that waits for input, nothing happens and false is returned.
				if (InputEventContinueInput())
				{
					// The flip applies only to line-by-line input with a flip handler registered.
					// The handler runs before the newest entity in linearInputEntities is flipped,
					// and an empty list skips the flip. In other modes the event still returns
					// true after moving to ContinueInput.
					if (inputMode == InputMode.LinearByLineMode && udlrFlipHandler != null)
					{
						udlrFlipHandler();
						if (linearInputEntities.Count > 0)
						{
							linearInputEntities[linearInputEntities.Count - 1].Flip();
						}
					}
					return true;
				}
				return false;
			case UserInput.InputEvent.CenterString:
				if (InputEventContinueInput())
				{
					// As with Flip, the center handler runs before the newest line entity is
					// centered, and only in line-by-line mode.
					if (inputMode == InputMode.LinearByLineMode && udlrCenterHandler != null)
					{
						udlrCenterHandler();
						if (linearInputEntities.Count > 0)
						{
							linearInputEntities[linearInputEntities.Count - 1].Center();
						}
					}
					return true;
				}
				return false;
			case UserInput.InputEvent.ContinueKey:
				return InputEventContinueInput();
			case UserInput.InputEvent.ClickPointResult:
				break;
			}
			return false;
		}
		/// <summary>
		/// savedInputState is written on every call, even when the state is not changed. Only the
		/// seven waiting states listed move to ContinueInput; from any other state, Done included,
		/// the call returns false.
		/// </summary>
		private bool InputEventContinueInput()
		{
			savedInputState = inputState;
			if (savedInputState == InputState.DoUDLRVector || savedInputState == InputState.DoUDLRPoint || savedInputState == InputState.DoUDLRSidePoint || savedInputState == InputState.DoUDLRArea || savedInputState == InputState.DoSelectFirstLine || savedInputState == InputState.DoSelectNextLine || savedInputState == InputState.DoStartPoint)
			{
				inputState = InputState.ContinueInput;
				return true;
			}
			return false;
		}

		/// <summary>
		/// If the job is replaced while an end point is being picked in line-by-point mode, a job
		/// holding exactly one point entity supplies the new starting point, with Z set to 0. Zero
		/// or several points leave the start as it was.
		/// </summary>
		public override void ReplaceJobOccured()
		{
			if (currentCommand == UDLRCommand.SelectEndPoint && inputMode == InputMode.LinearByPointMode)
			{
				EntityCollection allEntitiesOfType = EntityEnumerableUtilities.GetAllEntitiesOfType(base.JobPortal.Job, typeof(Point), true);
				if (allEntitiesOfType.Count == 1 && allEntitiesOfType[0] is IPoint point)
				{
					UpdateStartingPoint(new Point3D(point.X, point.Y, 0f), true, LinearInputPoint.PointStyle.Entity);
					if (startingPoint != null)
					{
						SetUDLRCursor((PointF)StartingPoint, drawType, true, true);
					}
				}
			}
		}

		/// <summary>
		/// Command 29 is always refused here; every other ID is left to the base class.
		/// </summary>
		public override bool CommandCanBeAborted(int commandID)
		{
			if (commandID == 29)
			{
				return false;
			}
			return base.CommandCanBeAborted(commandID);
		}

		/// <summary>
		/// This manager claims no entity, returns null display properties and refuses to set any.
		/// </summary>
		public override bool IsMyEntity(IEntity entity)
		{
			return false;
		}

		public override DisplayPropertiesBase GetDisplayProperties(IEntity entity)
		{
			return null;
		}

		public override bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties)
		{
			return false;
		}

		/// <summary>
		/// The 23 UDLR commands this manager treats as its own. AbortCommand uses this list to
		/// decide whether a following command keeps the UDLR state or resets it. SelectLine,
		/// SelectArc, SelectSpline and NoCommand are not listed.
		/// </summary>
		public override bool IsMyCommand(int commandID)
		{
			switch ((UDLRCommand)commandID)
			{
			case UDLRCommand.CreatePoint:
			case UDLRCommand.SelectStartingPoint:
			case UDLRCommand.Up:
			case UDLRCommand.Down:
			case UDLRCommand.Left:
			case UDLRCommand.Right:
			case UDLRCommand.NW:
			case UDLRCommand.NE:
			case UDLRCommand.SW:
			case UDLRCommand.SE:
			case UDLRCommand.ClickPoint:
			case UDLRCommand.Close:
			case UDLRCommand.OffsetPoint:
			case UDLRCommand.SelectEndPoint:
			case UDLRCommand.InputVector:
			case UDLRCommand.Perpendicular:
			case UDLRCommand.Parallel:
			case UDLRCommand.Extend:
			case UDLRCommand.Curve:
			case UDLRCommand.AngleDistance:
			case UDLRCommand.XY:
			case UDLRCommand.CreateSidePoint:
			case UDLRCommand.SkipGap:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Sets Enabled, and for SkipGap also Checked, from the current mode and state. With no
		/// handler registered, the decision is left wholly to uiCluesCallback. Outside side mode,
		/// commands not matched by any case below keep whatever Enabled value they had.
		/// </summary>
		public override void UpdateUIClues(Command cmd, IUICommandArgs args)
		{
			if (IsUnhandled && uiCluesCallback != null)
			{
				uiCluesCallback(cmd);
				return;
			}
			// In side mode only the eight direction commands and SkipGap can be enabled; every
			// other command, Close included, is set disabled.
			if (inputMode == InputMode.SideMode)
			{
				bool flag = false;
				switch ((UDLRCommand)cmd.CommandID)
				{
				case UDLRCommand.Up:
				case UDLRCommand.Down:
				case UDLRCommand.Left:
				case UDLRCommand.Right:
				case UDLRCommand.NW:
				case UDLRCommand.NE:
				case UDLRCommand.SW:
				case UDLRCommand.SE:
					// Direction commands need a current level in the job.
					flag = base.JobPortal.Job.CurrentLevel != null;
					break;
				case UDLRCommand.SkipGap:
					// inputMode is SideMode here, so the skip-gap test reduces to the handler
					// being set and returning true.
					flag = inputMode != InputMode.SkipGapMode && UDLRSkipGapEnabledHandler != null && UDLRSkipGapEnabledHandler();
					break;
				}
				cmd.Enabled = flag;
			}
			else
			{
				switch ((UDLRCommand)cmd.CommandID)
				{
				case UDLRCommand.Up:
				case UDLRCommand.Down:
				case UDLRCommand.Left:
				case UDLRCommand.Right:
				case UDLRCommand.NW:
				case UDLRCommand.NE:
				case UDLRCommand.SW:
				case UDLRCommand.SE:
				case UDLRCommand.ClickPoint:
				case UDLRCommand.OffsetPoint:
				case UDLRCommand.Perpendicular:
				case UDLRCommand.Parallel:
				case UDLRCommand.AngleDistance:
				case UDLRCommand.XY:
					// Direction, click, offset, perpendicular, parallel, angle-distance and XY
					// input are off in the first four modes listed. In the move modes they need
					// only a current level; in every other mode they also need a starting point.
					switch (inputMode)
					{
					case InputMode.NoMode:
					case InputMode.LinearByLineMode:
					case InputMode.PointMode:
					case InputMode.Orthogonal:
						cmd.Enabled = false;
						break;
					case InputMode.MoveMode:
					case InputMode.DirectionalOnlyMoveMode:
						cmd.Enabled = base.JobPortal.Job.CurrentLevel != null;
						break;
					case InputMode.Arc:
						// In an arc these stay off while the first point is picked, and at the
						// third point they are allowed only for the CenterStartEnd input method.
						cmd.Enabled = arcState != ArcState.FirstPoint && (arcState != ArcState.ThirdPoint || DisplayArcInputProperties.ArcProperties.InputMethod == Shared.DisplayProperties.ArcInputMethod.CenterStartEnd);
						break;
					default:
						cmd.Enabled = startingPoint != null && base.JobPortal.Job.CurrentLevel != null;
						break;
					}
					break;
				case UDLRCommand.SkipGap:
				{
					bool flag2 = false;
					// With a repeat skip-gap handler the command acts as a toggle: it is checked
					// while gap input is on, and enabled once a starting point exists or in
					// line-by-line mode. Without one it enables a single gap, which needs a
					// starting point, a handler answering true and a mode other than skip-gap.
					if (udlrRepeatSkipGapEnabledHandler != null)
					{
						flag2 = startingPoint != null || inputMode == InputMode.LinearByLineMode;
						cmd.Checked = inGapInputMode;
					}
					else
					{
						flag2 = inputMode != InputMode.SkipGapMode && startingPoint != null && UDLRSkipGapEnabledHandler != null && UDLRSkipGapEnabledHandler();
					}
					cmd.Enabled = flag2;
					break;
				}
				case UDLRCommand.Close:
				{
					// Close stays off in every mode except area and line-by-point input.
					bool flag = false;
					switch (inputMode)
					{
					case InputMode.AreaMode:
					{
						// An area can close only with more than two points, so at least a
						// triangle, plus a starting point and a current level.
						int num2 = 0;
						if (workingArea != null)
						{
							num2 = workingArea.NumPoints();
						}
						flag = startingPoint != null && base.JobPortal.Job.CurrentLevel != null && num2 > 2;
						break;
					}
					case InputMode.LinearByPointMode:
					{
						// A line run can close when the current start differs from the run's first
						// point and the closing segment back to it does not overlap the first
						// segment. With a first segment from (0,0) to (10,0) and the start at
						// (5,0), the closing segment (5,0)-(0,0) lies on the first one, so Close
						// stays off. More than two input points enable Close regardless.
						if (veryFirstLinearInputSegment != null && StartingPoint != null && StartingPoint != veryFirstLinearInputSegment.StartPoint)
						{
							flag = true;
							LineSeg seg;
							if (new LineSeg(StartingPoint, veryFirstLinearInputSegment.StartPoint).Overlap(veryFirstLinearInputSegment, Units.ToleranceDistance, out seg, 0.0025f))
							{
								flag = false;
							}
						}
						if (inputPoints.Count > 2)
						{
							flag = true;
						}
						break;
					}
					}
					cmd.Enabled = flag;
					break;
				}
				case UDLRCommand.Extend:
				case UDLRCommand.Curve:
				{
					// Extend and Curve are off in the listed modes and otherwise need a starting
					// point and a current level.
					switch (inputMode)
					{
					case InputMode.NoMode:
					case InputMode.LinearByLineMode:
					case InputMode.PointMode:
					case InputMode.MoveMode:
					case InputMode.DirectionalOnlyMoveMode:
					case InputMode.Spline:
					case InputMode.Orthogonal:
						cmd.Enabled = false;
						break;
					default:
						cmd.Enabled = startingPoint != null && base.JobPortal.Job.CurrentLevel != null;
						break;
					}
					break;
				}
				}
			}
		}

		public override int GetCurrentCommandID()
		{
			return (int)currentCommand;
		}

		public override string GetFriendlyName()
		{
			return Strings.Text(Strings.ID.AM_UDLR_FRIENDLY_NAME);
		}

		public override bool AssistantManagerOnly => true;

		public override bool IsUndoableCommand(int commandID)
		{
			return false;
		}

		/// <summary>
		/// A command counts as active whenever currentCommand is anything but NoCommand, so the
		/// abort and KeyDown paths that set NoCommand end it.
		/// </summary>
		public override bool HasActiveCommand()
		{
			return currentCommand != UDLRCommand.NoCommand;
		}

		/// <summary>
		/// Returns false only when CloseInterruptsCommand is off and the current command is Close
		/// or ClickPoint; the commandID argument is not consulted. AbortCommand turns the flag back
		/// on.
		/// </summary>
		public override bool CommandInteruptsOthers(int commandID)
		{
			bool result = true;
			if (!CloseInterruptsCommand && (currentCommand == UDLRCommand.Close || currentCommand == UDLRCommand.ClickPoint))
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Null inputs are never valid. This overload compares in 2D by flattening the 3D point,
		/// while the Point3D pair below measures with Point3D.Distance.
		/// </summary>
		private bool IsDistanceBetweenPointsValid(Point3D currentPoint, FPoint nextPoint)
		{
			if (currentPoint == null)
			{
				return false;
			}
			return IsDistanceBetweenPointsValid(currentPoint.Point2D(), nextPoint);
		}

		private bool IsDistanceBetweenPointsValid(Point3D currentPoint, Point3D nextPoint)
		{
			if (currentPoint == null || nextPoint == null)
			{
				return false;
			}
			float dist = currentPoint.Distance(nextPoint);
			return IsSegmentLengthValid(dist);
		}

		private bool IsDistanceBetweenPointsValid(FPoint currentPoint, FPoint nextPoint)
		{
			if (currentPoint == null || nextPoint == null)
			{
				return false;
			}
			float dist = currentPoint.Distance(nextPoint);
			return IsSegmentLengthValid(dist);
		}

		/// <summary>
		/// A segment is judged by the distance between its two end points.
		/// </summary>
		private bool IsDistanceBetweenPointsValid(LineSeg seg)
		{
			if (seg == null)
			{
				return false;
			}
			return IsDistanceBetweenPointsValid(seg[0], seg[1]);
		}

		/// <summary>
		/// The length counts by its absolute value and is valid when it lies from UDLRInputMin to
		/// UDLRInputMax, both ends included. With a minimum of 0.01 and a maximum of 1000, -5
		/// passes as 5, 0.005 fails and 1000 passes.
		/// </summary>
		private bool IsSegmentLengthValid(float dist)
		{
			float num = Math.Abs(dist);
			bool flag = num < UDLRInputMin;
			bool flag2 = num > UDLRInputMax;
			if (!flag)
			{
				return !flag2;
			}
			return false;
		}

		/// <summary>
		/// Width and height are each checked as a length of their own, so a rectangle is valid only
		/// if both sides are. From (0,0) to (-3,4) the sides are -3 and 4, tested as 3 and 4. A
		/// zero width fails whenever UDLRInputMin is above zero.
		/// </summary>
		private bool IsRectangleAreaValid(FPoint startPt, FPoint endPt)
		{
			if (startPt == null || endPt == null)
			{
				return false;
			}
			float dist = endPt.X - startPt.X;
			float dist2 = endPt.Y - startPt.Y;
			return IsSegmentLengthValid(dist) && IsSegmentLengthValid(dist2);
		}

		/// <summary>
		/// Restores command and state from the mode when an abort leaves UDLR in charge. An extend
		/// in progress wins over any mode, and only its command is reset. Line-by-line input
		/// resumes only when a repeat skip-gap handler is set; otherwise it falls through to
		/// NoCommand.
		/// </summary>
		private bool ResetInputStates()
		{
			bool result = false;
			if (inputState == InputState.DoExtend)
			{
				currentCommand = UDLRCommand.Extend;
				result = true;
			}
			else if (inputMode == InputMode.AreaMode)
			{
				currentCommand = UDLRCommand.ClickPoint;
				inputState = InputState.DoUDLRArea;
				result = true;
			}
			else if (inputMode == InputMode.LinearByPointMode)
			{
				currentCommand = UDLRCommand.SelectEndPoint;
				inputState = InputState.DoUDLRVector;
				result = true;
			}
			else if (inputMode == InputMode.MoveMode || inputMode == InputMode.SkipGapMode)
			{
				currentCommand = UDLRCommand.InputVector;
				inputState = InputState.DoInputVector;
				result = true;
			}
			else if (inputMode == InputMode.LinearByLineMode && udlrRepeatSkipGapEnabledHandler != null)
			{
				currentCommand = UDLRCommand.SelectLine;
				inputState = InputState.DoSelectNextLine;
				result = true;
			}
			else if (inputMode == InputMode.Arc)
			{
				// Arc and spline keep their select command but set inputState to Done; their own
				// sub-steps live in arcState and splineState, which this method does not touch.
				currentCommand = UDLRCommand.SelectArc;
				inputState = InputState.Done;
				result = true;
			}
			else if (inputMode == InputMode.Spline)
			{
				currentCommand = UDLRCommand.SelectSpline;
				inputState = InputState.Done;
				result = true;
			}
			else
			{
				currentCommand = UDLRCommand.NoCommand;
				inputState = InputState.Done;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Runs after each clicked area point. With clicks at (0,0), (10,0), (10,10) and (0,0)
		/// again, the area holds four points and its first matches the start within 0.0001, so it
		/// closes. The area handler gets all four points, the working entity is removed, the mode
		/// returns to NoMode and the start is cleared. Otherwise the count handler gets the point
		/// count and false is returned.
		/// </summary>
		private bool CheckForCloseArea()
		{
			if (startingPoint != null && workingArea != null)
			{
				if (workingArea.GetPoints().Count > 2)
				{
					Point3D point = workingArea.GetPoint(0);
					Point3D point2 = startingPoint;
					if (point.Equal(point2, 0.0001f))
					{
						currentCommand = UDLRCommand.Close;
						UDLRAreaCompleteHandler(workingArea.GetPoints());
						IEntityContainer entityContainer = ((IJobPortal)base.JobPortal).CurrentView.CurrentContainer as IEntityContainer;
						if ((object)entityContainer != null)
						{
							entityContainer.RemoveEntity(workingArea);
						}
						inputMode = InputMode.NoMode;
						workingArea = null;
						ClearStartingPoint();
						return true;
					}
				}
				if (udlrCountChangedHandler != null)
				{
					udlrCountChangedHandler(workingArea.NumPoints());
				}
			}
			return false;
		}

		/// <summary>
		/// Setting a mode picks its first command and input state and prepares its data. Values
		/// with no branch below leave inputMode and inputState as they were, and the cursor step at
		/// the end then acts on that old state.
		/// </summary>
		private InputMode Mode
		{
			set
			{
				if (value == InputMode.AreaMode || value == InputMode.LinearByPointMode)
				{
					if (value == InputMode.AreaMode)
					{
						// An area already in progress is removed, the count handler is told 0, and
						// a new area replaces it. An earlier area, or a job that already holds
						// entities, makes the new area ask for a start point. Only a fresh start
						// in an empty job begins at the origin, with that point already in the
						// area.
						IEntityContainer entityContainer = ((IJobPortal)base.JobPortal).CurrentView.CurrentContainer as IEntityContainer;
						bool flag = workingArea != null;
						if (workingArea != null && (object)entityContainer != null)
						{
							entityContainer.RemoveEntity(workingArea);
							workingArea = null;
							if (udlrCountChangedHandler != null)
							{
								udlrCountChangedHandler(0);
							}
						}
						workingArea = AreaFactory.NewInstance();
						inputMode = value;
						if (flag || JobEntityCount > 0)
						{
							currentCommand = UDLRCommand.SelectStartingPoint;
							inputState = InputState.DoStartPoint;
						}
						else
						{
							CreateStartPointAtOrigin();
							workingArea.AddPoint(startingPoint);
							if (udlrCountChangedHandler != null)
							{
								udlrCountChangedHandler(workingArea.NumPoints());
							}
							SetUDLRCursor(new PointF(0f, 0f), drawType, true, true);
							currentCommand = UDLRCommand.ClickPoint;
							inputState = InputState.Done;
						}
						// The new area entity joins the container either way, holding either no
						// points or the origin.
						if ((object)entityContainer != null)
						{
							entityContainer.AddEntity(workingArea);
						}
					}
					else if (value == InputMode.LinearByPointMode)
					{
						// With no starting point the user is asked for one. The exception is
						// AutoSetStartAtOriginInEmptyJob being on in a job with no entities; then
						// the run starts at the origin. An existing starting point is kept and
						// input goes straight to the end point.
						if (startingPoint == null)
						{
							bool flag = true;
							if (AutoSetStartAtOriginInEmptyJob)
							{
								flag = JobEntityCount > 0;
							}
							if (flag)
							{
								currentCommand = UDLRCommand.SelectStartingPoint;
								inputState = InputState.DoStartPoint;
							}
							else
							{
								CreateStartPointAtOrigin();
								SetUDLRCursor(new PointF(0f, 0f), drawType, true, true);
								currentCommand = UDLRCommand.SelectEndPoint;
								inputState = InputState.Done;
							}
						}
						else
						{
							currentCommand = UDLRCommand.SelectEndPoint;
							inputState = InputState.DoUDLRVector;
						}
						inputMode = value;
					}
				}
				else if (value == InputMode.LinearByLineMode)
				{
					currentCommand = UDLRCommand.SelectLine;
					if (linearInputEntities.Count == 0)
					{
						inputState = InputState.DoSelectFirstLine;
					}
					else
					{
						inputState = InputState.DoSelectNextLine;
					}
					lastLineInvalid = false;
					inputMode = value;
				}
				else if (value == InputMode.PointMode)
				{
					currentCommand = UDLRCommand.CreatePoint;
					inputState = InputState.DoUDLRPoint;
					inputMode = value;
				}
				else if (value == InputMode.SideMode)
				{
					// Side input drops any starting point first.
					ClearStartingPoint();
					currentCommand = UDLRCommand.CreateSidePoint;
					inputState = InputState.DoUDLRSidePoint;
					inputMode = value;
				}
				else if (value == InputMode.MoveMode || value == InputMode.SkipGapMode)
				{
					currentCommand = UDLRCommand.InputVector;
					inputState = InputState.DoInputVector;
					inputMode = value;
					if (value == InputMode.MoveMode || value == InputMode.SkipGapMode)
					{
						SetUDLRCursor(new PointF(0f, 0f), InteractiveCursorPrimitive.DrawType.Highlight, true, true);
					}
				}
				else if (value == InputMode.NoMode)
				{
					currentCommand = UDLRCommand.NoCommand;
					inputState = InputState.Done;
					inputMode = value;
					base.RestoreInteractiveCursor();
				}
				// States that wait for a first or single point get the highlight cursor at the
				// origin.
				switch (inputState)
				{
				case InputState.DoUDLRPoint:
				case InputState.DoStartPoint:
				case InputState.DoUDLRSidePoint:
					SetUDLRCursor(new PointF(0f, 0f), InteractiveCursorPrimitive.DrawType.Highlight, true, true);
					break;
				}
			}
		}

		/// <summary>
		/// The origin becomes both the starting point and firstPointOfRun.
		/// </summary>
		private void CreateStartPointAtOrigin()
		{
			UpdateStartingPoint(new Point3D(0f, 0f, 0f), true, LinearInputPoint.PointStyle.Entity);
			firstPointOfRun = StartingPoint;
		}
	}
}
