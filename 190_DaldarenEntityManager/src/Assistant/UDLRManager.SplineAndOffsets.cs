/*
 * Drives interactive spline input and holds the manager's settings and callback properties. Mouse
 * clicks collect points into userPointsArray, mouse moves redraw a preview spline or Bézier
 * through those points and the cursor, and offsets typed into a modal grid add a point relative to
 * a point already collected. splineState (FirstPoint, NextPoint, AbortSpline) and the chosen input
 * method (three-point or four-point) decide the prompts, the preview and how an offset is applied.
 * Assigning most completion handlers also switches the input Mode and resets the input range
 * defaults, so setting a handler both registers it and starts or ends that kind of input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using static Daldaren.Shared.Units;
using static Daldaren.LocalizedStrings.Strings;
using static Daldaren.Shared.CommandStep;
using static Daldaren.Shared.CommandStep.MessageSettings;

namespace Daldaren.EntityManager.Assistant
{
	internal partial class UDLRManager : EntityManagerBase, IUDLRManager, IUDLRManagerInternal
	{
		#region Input Step Methods

		/// <summary>
		/// Picks the prompt for the next spline click from the number of points already collected.
		/// In four-point mode, 1 point asks for the second, 2 for the third and 3 for the fourth;
		/// with 4 or more the prompt is left as it was. Three-point mode and any other method
		/// always get the two-point spline prompt.
		/// </summary>
		private void SplineInputSetNextPointPrompt(CommandStep step)
		{
			// Clears IgnoreOrtho at every prompt, so ortho settings are not ignored while the next
			// spline point is picked.
			base.JobPortal.SnappingAndSelectionSettings.IgnoreOrtho = false;

			switch (DisplaySplineInputProperties.SplineProperties.InputMethod)
			{
				case DisplayProperties.SplineInputMethod.FourPoints:
					if (userPointsArray.Length < 2)
					{
						step.Prompt = Text(ID.SecondPointOfRun);
					}
					else if (userPointsArray.Length < 3)
					{
						step.Prompt = Text(ID.ThirdPointOfRun);
					}
					else if (userPointsArray.Length < 4)
					{
						step.Prompt = Text(ID.FourthPointOfRun);
					}

					break;

				case DisplayProperties.SplineInputMethod.ThreePoints:
				default:
					step.Prompt = Text(ID.TwoPointSplinePrompt);
					break;
			}
		}

		#endregion Input Step Methods

		#region MouseMove Methods

		/// <summary>
		/// Redraws the preview from the collected points and the current cursor position, then
		/// flags the cursor for repaint. It always reports the move as handled.
		/// </summary>
		private bool MouseMove_SplineNextPoint(UserInput info)
		{
			SetUDLRSplineCursor(userPointsArray, info);
			base.JobPortal.SetCursorChanged();
			return true;
		}

		#endregion MouseMove Methods

		#region MouseButton Methods

		/// <summary>
		/// A click counts only when SnappingHelper resolves it to a point. Otherwise it returns
		/// false, so other handlers can still process the click.
		/// </summary>
		private bool MouseButtonSelectSpline(UserInput info)
		{
			if (SnappingHelper.MouseButton(info, out var result))
			{
				switch (splineState)
				{
					case SplineState.FirstPoint:
						// The first click discards any earlier points and starts a one-element
						// list. Start, end and first point of run are all set to the clicked
						// point, so the run begins there.
						userPointsArray = new PointF[1];
						userPointsArray[0] = result;
						UpdateStartingPoint(new Point3D(result), false, LinearInputPoint.PointStyle.Entity);
						UpdateEndingPoint(startingPoint, false);
						firstPointOfRun = StartingPoint;
						break;

					case SplineState.NextPoint:
						// Later clicks append the point and move the ending point onto it. In
						// four-point mode the fourth point also switches the state to AbortSpline.
						AddUserInputPoint(result);
						UpdateEndingPoint(new Point3D(result), false);
						break;
				}

				// Clicks in any other state, AbortSpline included, are still consumed but add no
				// point.
				return true;
			}

			return false;
		}

		/// <summary>
		/// Grows the array by allocating a copy one element longer, so its length always equals the
		/// number of collected points. For example, [A,B,C] plus D becomes [A,B,C,D].
		/// </summary>
		private void AddUserInputPoint(PointF pt)
		{
			PointF[] tempPts = userPointsArray;
			userPointsArray = new PointF[userPointsArray.Length + 1];
			tempPts.CopyTo(userPointsArray, 0);
			userPointsArray[^1] = pt;

			// Only four-point mode has a fixed count: reaching 4 points ends collection.
			// Three-point mode keeps accepting points with no limit here.
			if (userPointsArray.Length == 4 && DisplaySplineInputProperties.SplineProperties.InputMethod == DisplayProperties.SplineInputMethod.FourPoints)
			{
				splineState = SplineState.AbortSpline;
			}
		}

		#endregion MouseButton Methods

		#region Spline Cursor Methods

		/// <summary>
		/// Uses the raw mouse point unless snapping handled the move and the cursor is snapped; in
		/// that case the snap origin becomes the cursor point.
		/// </summary>
		private void SetUDLRSplineCursor(PointF[] points, UserInput info)
		{
			FPoint cursorPt = info.Point;

			if (SnappingHelper.MouseMove(info) && base.JobPortal.Cursor.Snapped)
			{
				cursorPt = (FPoint) base.JobPortal.Cursor.WorldSnapOrig;
			}

			// A null array resets the input. The starting point is cleared and the field is
			// replaced by a one-element array holding a default point, so later appends have an
			// array to grow.
			if (points == null)
			{
				startingPoint = null;
				userPointsArray = new PointF[1];
				return;
			}

			// With 0 or 1 point no preview is attached. From 2 points on, tracing is switched on
			// and the preview buffer is placed in the cursor's Assistant section.
			if (points.Length > 1)
			{
				TurnOnUDLRTracing();
				PrimitiveBuffer buffer = GetInteractiveCursorPrimitiveBuffer(points, cursorPt);
				InteractiveCursorPrimitive cursor = base.JobPortal.Cursor;

				// The heads-up display shows no type, lines or edit value, but dimension details
				// stay enabled.
				cursor.HeadsUpInfo.HeadsUpDisplayType = HeadsUpDisplayInfo.Type.None;
				cursor.HeadsUpInfo.HeadsUpDisplayLines = null;
				cursor.HeadsUpInfo.CurrentEditValueType = HeadsUpDisplayInfo.ValueType.None;
				cursor.HeadsUpInfo.DrawDimensionDetails = true;

				// The rubber band runs from the last point in the field userPointsArray, not in
				// the points argument, to the cursor point.
				cursor.WorldPointStart = userPointsArray[^1];
				cursor.WorldPointEnd = cursorPt;
				cursor.Visible = VisibleUDLRCursor;
				cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant, buffer);
				// lastType is applied and then reset to None, so a draw type set elsewhere lasts
				// for one update only.
				cursor.CursorType = lastType;
				cursor.MoveConstraint = InteractiveCursorPrimitive.ConstraintType.None;
				base.JobPortal.SetCursorChanged();
				lastType = InteractiveCursorPrimitive.DrawType.None;
			}
		}

		/// <summary>
		/// Builds the preview on the input-line mask. Three-point mode draws a spline through every
		/// collected point plus the cursor point, using the configured tension; for example,
		/// collected A,B and cursor C give a spline through A,B,C. Four-point mode reads the field
		/// userPointsArray rather than the points argument.
		/// </summary>
		private PrimitiveBuffer GetInteractiveCursorPrimitiveBuffer(PointF[] points, PointF userPoint)
		{
			Mask activeMask = Types.MaskDetail(FamilyType.Input, UDLRInputLineIDs.InputLine);
			PrimitiveBuffer buffer = new();

			switch (DisplaySplineInputProperties.SplineProperties.InputMethod)
			{
				case DisplayProperties.SplineInputMethod.ThreePoints:
					PointF[] tempPoints = new PointF[points.Length + 1];
					points.CopyTo(tempPoints, 0);
					tempPoints[^1] = userPoint;

					buffer.Add(new Spline(activeMask, tempPoints, DisplaySplineInputProperties.SplineProperties.Tension)
					{
						SnapTypes = Primitive.SnapType.EndPointSnap |
									Primitive.SnapType.MidpointSnap |
									Primitive.SnapType.Center |
									Primitive.SnapType.QuadrantPoint |
									Primitive.SnapType.IntersectionPointSnap
					});

					break;

				case DisplayProperties.SplineInputMethod.FourPoints:
					// With no collected points the buffer is returned empty.
					if (userPointsArray.Length != 0)
					{
						PointF p0 = userPointsArray[0];

						// With only the first point, the preview is a straight line from that
						// point to the cursor.
						if (userPointsArray.Length < 2)
						{
							buffer.Add(new Line(activeMask, p0, userPoint));
						}
						else
						{
							PointF p1 = userPointsArray[1];
							_ = (PointF) new LineSeg(p0, p1).MidPoint;
							// From 2 points on, it draws a cubic Bézier with p0 and p1 as the
							// first two control points. p2 is the cursor until a third point
							// exists. p3 is the cursor until a fourth point exists, and after that
							// takes p2's value. For example, [A,B] with cursor C draws
							// Bezier(A,B,C,C), and [A,B,D] draws Bezier(A,B,D,C).
							PointF p2 = userPointsArray.Length < 3 ? userPoint : userPointsArray[2];
							PointF p3 = userPointsArray.Length < 4 ? userPoint : p2;

							buffer.Add(new Bezier(activeMask, p0, p1, p2, p3)
							{
								SnapTypes = Primitive.SnapType.EndPointSnap |
											Primitive.SnapType.MidpointSnap |
											Primitive.SnapType.Center |
											Primitive.SnapType.QuadrantPoint |
											Primitive.SnapType.IntersectionPointSnap
							});
						}
					}

					break;
			}

			return buffer;
		}

		/// <summary>
		/// For either known spline method, puts the cursor at pt with the Normal draw type; any
		/// other method leaves the cursor unchanged.
		/// </summary>
		private void SetUDLRSplineCursor(PointF pt)
		{
			switch (DisplaySplineInputProperties.SplineProperties.InputMethod)
			{
				case DisplayProperties.SplineInputMethod.ThreePoints:
				case DisplayProperties.SplineInputMethod.FourPoints:
					SetUDLRCursor(pt, InteractiveCursorPrimitive.DrawType.Normal, true, true);
					break;
			}
		}

		#endregion Spline Cursor Methods

		#region Spline Methods

		/// <summary>
		/// Handles a command step's results during spline input and returns whether the step was
		/// handled. Cancel resets the input states. A modal grid with properties supplies an offset
		/// applied relative to an existing point. A modeless grid counts as handled only when its
		/// base properties are spline input properties.
		/// </summary>
		private bool CommandStepUserResults_Spline(CommandStep step)
		{
			bool result = false;

			if (step.UserMessage.Buttons == MessageButtons.Cancel)
			{
				// When cancelling during ending-offset entry, the cursor is first put back on the
				// starting point, before the states are reset.
				if (inputState == InputState.DoEndingOffset && startingPoint != null)
				{
					SetUDLRCursor(StartingPoint, drawType, true, true);
				}

				result = ResetInputStates();
			}
			else if (step.ModalGridStyle != null && step.ModalGridStyle.Properties != null)
			{
				FPoint offset = GetOffset(step);

				// A null offset leaves the result false and changes nothing.
				if (offset != null)
				{
					// For the first point, the offset moves the existing starting point, which
					// must not be null, with Z forced to 0; the ending point then follows. For
					// example, start (10,5) with offset (2,-1) gives (12,4). userPointsArray is
					// not touched here.
					if (splineState == SplineState.FirstPoint)
					{
						UpdateStartingPoint(
							new Point3D(
								startingPoint.X + offset.X,
								startingPoint.Y + offset.Y,
								0
							),
							true,
							LinearInputPoint.PointStyle.Entity
						);

						UpdateEndingPoint(startingPoint, false);
						inputState = InputState.Done;
						currentCommand = UDLRCommand.SelectSpline;
						result = true;
					}
					else if (splineState == SplineState.NextPoint)
					{
						// Once an offset point is entered, the input method can no longer be
						// edited.
						DisplaySplineInputProperties.CanEditInputType = false;
						PointF pt;

						switch (DisplaySplineInputProperties.SplineProperties.InputMethod)
						{
							// Three-point mode offsets from the last collected point. For example,
							// last (4,4) with offset (1,0) gives (5,4).
							case DisplayProperties.SplineInputMethod.ThreePoints:
								{
									pt = new(
										userPointsArray[^1].X + offset.X,
										userPointsArray[^1].Y + offset.Y
									);
								}

								break;

							// Four-point mode with one point also offsets from that last point.
							case DisplayProperties.SplineInputMethod.FourPoints when userPointsArray.Length < 2:
								pt = new(
									userPointsArray[^1].X + offset.X,
									userPointsArray[^1].Y + offset.Y
								);
								break;

							// Four-point mode with 2 or more points offsets from the midpoint of
							// the first two points. For example, (0,0) and (4,2) have midpoint
							// (2,1), and offset (0,3) gives (2,4). This branch needs at least two
							// collected points.
							default:
								{
									PointF p1 = userPointsArray[0];
									PointF p2 = userPointsArray[1];
									PointF mid = (PointF) new LineSeg(p1, p2).MidPoint;

									pt = new(
										mid.X + offset.X,
										mid.Y + offset.Y
									);
								}
								break;
						}

						// Typed points go through AddUserInputPoint, so the four-point limit
						// applies to them as well, and the new point becomes the ending point.
						AddUserInputPoint(pt);
						UpdateEndingPoint(new Point3D(pt), false);

						// Input returns to the done state under SelectSpline, ready for the next
						// spline pick.
						inputState = InputState.Done;
						currentCommand = UDLRCommand.SelectSpline;
						result = true;
					}
				}
			}
			else if (step.ModelessGridStyle != null && step.ModelessGridStyle.Properties != null)
			{
				result = step.ModelessGridStyle.Properties.GetBaseProperties() is ISplineInputProperties;
			}

			return result;
		}

		#endregion Spline Methods

		#region !=== UDLR ===

		/// <summary>
		/// Gives the interactive selection manager through its highlight-manager interface.
		/// </summary>
		private IInteractiveHighlightManager interactiveHighlightManager { get => interactiveSelectionManager; }

		#region Command Interrupts

		public bool AllowContinuationAfterClose
		{
			get
			{
				return allowContinuationAfterClose;
			}

			set
			{
				allowContinuationAfterClose = value;
			}
		}

		public bool CloseInterruptsCommand
		{
			get
			{
				return closeInterruptsCommand;
			}

			set
			{
				closeInterruptsCommand = value;
			}
		}

		#endregion Command Interrupts

		#region XY Offset Popup Options

		public bool OffsetDialogPopupReversed
		{
			get
			{
				return offsetDialogPopupRevered;
			}

			set
			{
				offsetDialogPopupRevered = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the angle as a slope.
		/// </summary>
		/// <value><c>true</c> if show angle as slope; otherwise, <c>false</c>.</value>
		public bool ShowAngleAsSlope
		{
			get
			{
				return showAngleAsSlope;
			}

			set
			{
				showAngleAsSlope = value;
			}
		}

		#endregion XY Offset Popup Options

		#region XY Additional Offsets

		/// <summary>
		/// Setting true may increment xyDisplayCount. With AutoSetStartAtOriginInEmptyJob on, it
		/// increments only when the job has no entities; otherwise it increments only when the
		/// count is already above zero. Setting false never changes the count, and each repeated
		/// true can increment it again.
		/// </summary>
		public bool EnableSuppressAdditionalXYOffset
		{
			get
			{
				return enableSuppressAdditionalXYOffset;
			}

			set
			{
				enableSuppressAdditionalXYOffset = value;
				if (value == true)
				{
					if (AutoSetStartAtOriginInEmptyJob)
					{
						if (JobEntityCount == 0)
						{
							xyDisplayCount++;
						}
					}
					else
					{
						if (xyDisplayCount > 0)
						{
							xyDisplayCount++;
						}
					}
				}
			}
		}

		public bool DisableXYOffsetDialog
		{
			get
			{
				return disableXYOffsetDialog;
			}

			set
			{
				disableXYOffsetDialog = value;
			}
		}

		#endregion XY Additional Offsets

		public IPointOffsetStrategy PointOffsetStrategy
		{
			get
			{
				return pointOffsetStrategy;
			}
			set
			{
				pointOffsetStrategy = value;
			}
		}

		/// <summary>
		/// Clears the strategy and the line equation together, so neither is left over for the next
		/// input.
		/// </summary>
		public void ClearPointOffsetStrategy()
		{
			PointOffsetStrategy = null;
			LineEquation = null;
		}

		private Daldaren.Geometry.LineEq LineEquation
		{
			get
			{
				return lineEquation;
			}
			set
			{
				lineEquation = value;
			}
		}

		/// <summary>
		/// Stores only the line equation; PointOffsetStrategy is left as it is.
		/// </summary>
		public void SetLineEquationPointOffsetStrategy(Daldaren.Geometry.LineEq lineEquation)
		{
			LineEquation = lineEquation;
		}

		private List<LinearInputPoint> LinearInputPoints
		{
			get
			{
				return linearInputPoints;
			}
			set
			{
				linearInputPoints = value;
			}
		}

		#region Dynamic Arcs

		/// <summary>
		/// Creates a default instance on first read. Setting null makes the next read create a
		/// fresh default.
		/// </summary>
		public IDisplayArcInputProperties DisplayArcInputProperties
		{
			get
			{
				if (displayArcInputProperties == null)
				{
					displayArcInputProperties = new DisplayArcInputProperties();
				}

				return displayArcInputProperties;
			}
			set
			{
				displayArcInputProperties = value;
			}
		}

		#endregion Dynamic Arcs

		#region Dynamic Splines

		/// <summary>
		/// Same lazy default as the arc properties: a null value is replaced by a new instance on
		/// the next read.
		/// </summary>
		public IDisplaySplineInputProperties DisplaySplineInputProperties
		{
			get
			{
				if (displaySplineInputProperties == null)
				{
					displaySplineInputProperties = new DisplaySplineInputProperties();
				}
				return displaySplineInputProperties;
			}
			set
			{
				displaySplineInputProperties = value;
			}
		}

		#endregion Dynamic Splines

		public bool InGapInputMode { get { return inGapInputMode; } }

		public bool AutoSetCommandComplete
		{
			get
			{
				return autoSetCommandComplete;
			}

			set
			{
				autoSetCommandComplete = value;
			}
		}

		public bool IsInputLinearEntitiesAfterBackSpaceRemoved
		{
			get
			{
				return isInputLinearEntitiesAfterBackSpaceRemoved;
			}

			set
			{
				isInputLinearEntitiesAfterBackSpaceRemoved = value;
			}
		}

		public bool AutoSetStartAtOriginInEmptyJob
		{
			get
			{
				return autoSetStartAtOriginInEmptyJob;
			}

			set
			{
				autoSetStartAtOriginInEmptyJob = value;
			}
		}

		/// <summary>
		/// Counts linear input points only; collected spline points are not included.
		/// </summary>
		public int Count
		{
			get
			{
				return LinearInputPoints.Count;
			}
		}

		public LineSeg ClosingLine()
		{
			LineSeg allend = null;
			if (LinearInputPoints.Count > 1)
			{
				allend.pt1 = ((LineSeg)allend.Clone()).AngleAdded(LineSeg.HalfCircle).pt2;
			}
			return allend;
		}

		// Angles are: West, South, East, North
		private ArrayList LinearAngles
		{
			get
			{
				// Built once on first read and then cached; each degree value is converted to
				// radians, so 90 becomes about 1.5708.
				if (linearAngles == null)
				{
					float degToRad = (float)(Math.PI / 180);
					linearAngles = new ArrayList(new float[]
									{ 180 * degToRad, 90 * degToRad, 0,  AngleNE * degToRad, AngleNW * degToRad,
									157.5f * degToRad, 112.5f * degToRad, 67.5f * degToRad, 22.5f * degToRad});
				}
				return linearAngles;
			}
		}

		// Angles are: West, South, East, Northeast, and Northwest
		private ArrayList CloseAngles
		{
			get
			{
				// Cached like LinearAngles and holds the same first five values.
				if (closeAngles == null)
				{
					float degToRad = (float)(Math.PI / 180);
					closeAngles = new ArrayList(new float[] { 180 * degToRad, 90 * degToRad, 0, AngleNE * degToRad, AngleNW * degToRad });
				}
				return closeAngles;
			}
		}

		/// <summary>
		/// This a simple check to see if the "Ortho" angle is a valid angle.  We can all
		/// ourselve to have the orthogonal line snap to the valid angles, but they must be valid angles, we want to
		/// use the same set as the LinearByPoint mode so we have a nice simple static function.
		/// </summary>
		/// <param name="orthoAngle">IN - the "Ortho" angle in Radians</param>
		/// <param name="orthoAngleDegrees">OUT - The ortho angle in Degrees.</param>
		/// <returns>True - Simple Ortho Angle False - is not a basic angle</returns>
		private static bool SimpleOrthoAngle(IJobPortalEx jobPortal, float orthoAngle, out float orthoAngleDegrees)
		{
			// Converts radians to degrees through the job's unit service. Only exact matches of 0,
			// AngleNE, 90, -45 or -90 degrees return true. The degree value is returned through
			// the out parameter in every case.
			orthoAngleDegrees = jobPortal.Units.ConvertUnit(orthoAngle, AngleUnits.Radians, AngleUnits.Degrees);

			if (orthoAngleDegrees == 0 ||
				orthoAngleDegrees == AngleNE ||
				orthoAngleDegrees == 90 ||
				orthoAngleDegrees == -45 ||
				orthoAngleDegrees == -90
			)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Provides the ability to get directional only input to move an object.
		/// This determines the location to move to based upon the next shown point from the UDLR command.
		/// The line drawn during the move is a translucent line and is not an actual cursor.
		/// </summary>
		/// <param name="udlrMoveComplete"></param>
		public void BeginUDLRDirectionalOnlyMoveInput(UDLRMoveInputCompletedDelegate udlrMoveComplete)
		{
			// Sets the inputMode field directly rather than the Mode property, and, unlike the
			// UDLRMoveInputCompleteHandler setter, does not reset the input range defaults.
			udlrMoveInputCompleteHandler = udlrMoveComplete;
			inputMode = InputMode.DirectionalOnlyMoveMode;
		}

		public UDLRUserInputType CurrentInputType
		{
			get
			{
				return currentInputType;
			}
			set
			{
				// The new type switches the mode. LineSelection also clears the selected lines,
				// and SinglePoint changes the mode only when the end result type is MultiPoint. In
				// every case, grip points and the drag object are cleared and the current
				// inputState is saved.
				currentInputType = value;

				switch (currentInputType)
				{
					case UDLRUserInputType.PointToPoint:
						Mode = InputMode.LinearByPointMode;
						break;

					case UDLRUserInputType.LineSelection:
						Mode = InputMode.LinearByLineMode;
						selectedLines.Clear();
						currentCommand = UDLRCommand.LineSelection;
						break;

					case UDLRUserInputType.SinglePoint:
						if (endResultType == UDLRResultType.MultiPoint)
						{
							Mode = InputMode.Custom;
							inputPoints.Clear();
							currentCommand = UDLRCommand.Outline;
						}
						break;
				}
				base.JobPortal.Cursor.GripPoints.Clear();
				base.JobPortal.Cursor.DragObject = null;
				base.JobPortal.SetCursorChanged();
				savedInputState = inputState;
			}
		}

		public UDLRResultType EndResultType
		{
			get
			{
				return endResultType;
			}

			set
			{
				endResultType = value;
			}
		}

		/// <summary>
		/// Returns the 2D projection of the stored 3D point, or null when none is set.
		/// </summary>
		public FPoint StartingPoint => startingPoint == null ? null : startingPoint.Point2D();

		public FPoint EndingPoint => endingPoint == null ? null : endingPoint.Point2D();

		public Daldaren.Geometry.Point3D StartingPoint3D => startingPoint;

		public bool PerformingOffset
		{
			get
			{
				// True in any of the three offset-entry states.
				return inputState == InputState.DoM2POffset || inputState == InputState.DoOffset || inputState == InputState.DoEndingOffset;
			}
		}

		public string FirstPrompt
		{
			get
			{
				return firstPrompt;
			}
			set
			{
				firstPrompt = value;
			}
		}

		public string SecondPrompt
		{
			get
			{
				return secondPrompt;
			}
			set
			{
				secondPrompt = value;
			}
		}

		public string CloseUDLRVectorPrompt
		{
			get
			{
				return closeUDLRVectorPrompt;
			}
			set
			{
				closeUDLRVectorPrompt = value;
			}
		}

		public void AddUICluesCallback(UpdateUICluesCallback callback)
		{
			// Callbacks combine as a multicast delegate; removing one that was never added leaves
			// the list unchanged.
			uiCluesCallback += callback;
		}

		public void RemoveUICluesCallback(UpdateUICluesCallback callback)
		{
			uiCluesCallback -= callback;
		}

		public void AddProcessPointCallback(ProcessPointCallback callback)
		{
			processPointCallback += callback;
		}

		public void RemoveProcessPointCallback(ProcessPointCallback callback)
		{
			processPointCallback -= callback;
		}

		#region UDLR Input Selections
		public UDLRInputCompletedDelegate UDLRInputCompleteHandler
		{
			get
			{
				return udlrInputCompleteHandler;
			}
			set
			{
				// Null ends input and clears inputPoints. A handler clears the earlier linear
				// points, but only when more than one exists, then starts LinearByPointMode and
				// saves the input state. The range defaults are reset either way.
				udlrInputCompleteHandler = value;

				if (value == null)
				{
					Mode = InputMode.NoMode;
					inputPoints.Clear();
				}
				else
				{
					if (LinearInputPoints.Count > 1)
					{
						LinearInputPoints.Clear();
					}
					Mode = InputMode.LinearByPointMode;
					savedInputState = inputState;
				}

				SetUDLRInputRangeDefaults();
			}
		}

		public UDLRSegmentCompletedDelegate UDLRSegmentCompleteHandler
		{
			get
			{
				return udlrSegmentCompleteHandler;
			}
			set
			{
				// Like UDLRInputCompleteHandler, except inputPoints is cleared whether or not the
				// handler is null.
				udlrSegmentCompleteHandler = value;

				if (value == null)
				{
					Mode = InputMode.NoMode;
				}
				else
				{
					Mode = InputMode.LinearByPointMode;

					if (LinearInputPoints.Count > 1)
					{
						LinearInputPoints.Clear();
					}

					savedInputState = inputState;
				}
				inputPoints.Clear();

				SetUDLRInputRangeDefaults();
			}
		}

		public UDLRMultiPointCompletedDelegate UDLRMultiPointCompletedHandler
		{
			get
			{
				return udlrMultiPointCompletedHandler;
			}
			set
			{
				// Replacing this handler clears collected input points without changing the mode.
				udlrMultiPointCompletedHandler = value;
				inputPoints.Clear();
			}
		}

		public UDLRInputFinalizedDelegate UDLRInputFinalizedHandler
		{
			get
			{
				return udlrInputFinalizedHandler;
			}
			set
			{
				udlrInputFinalizedHandler = value;
				inputPoints.Clear();
			}
		}

		public UDLRRightMouseButtonAreaInputDelegate UDLRRightMouseButtonDuringAreaInputHandler
		{
			get
			{
				return udlrRightMouseButtonDuringAreaInputHandler;
			}
			set
			{
				udlrRightMouseButtonDuringAreaInputHandler = value;
			}
		}

		public void ResetLinearByPointInput()
		{
			// Has an effect only in LinearByPointMode; it restarts at the starting-point step.
			if (inputMode == InputMode.LinearByPointMode)
			{
				ClearStartingPoint();
				currentCommand = UDLRCommand.SelectStartingPoint;
				inputState = InputState.DoStartPoint;
			}
		}

		public UDLRAreaCompletedDelegate UDLRAreaCompleteHandler
		{
			get
			{
				return udlrAreaCompleteHandler;
			}
			set
			{
				udlrAreaCompleteHandler = value;

				if (value == null)
				{
					Mode = InputMode.NoMode;
				}
				else
				{
					Mode = InputMode.AreaMode;
				}

				SetUDLRInputRangeDefaults();
			}
		}

		public UDLRPolylineCompletedDelegate UDLRPolylineCompleteHandler
		{
			get
			{
				return udlrPolylineCompleteHandler;
			}
			set
			{
				udlrPolylineCompleteHandler = value;
			}
		}

		public UDLRPointCompletedDelegate UDLRPointCompleteHandler
		{
			get
			{
				return udlrPointCompleteHandler;
			}
			set
			{
				udlrPointCompleteHandler = value;

				if (value == null)
				{
					Mode = InputMode.NoMode;
				}
				else
				{
					Mode = InputMode.PointMode;
				}

				SetUDLRInputRangeDefaults();
			}
		}

		public UDLRReversableCursor UDLRReversableCursorHandler
		{
			get
			{
				return udlrReversableCursor;
			}
			set
			{
				udlrReversableCursor = value;
			}
		}

		public UDLRSideCompletedDelegate UDLRSideCompleteHandler
		{
			get
			{
				return udlrSideCompleteHandler;
			}
			set
			{
				udlrSideCompleteHandler = value;

				if (value == null)
				{
					Mode = InputMode.NoMode;
				}
				else
				{
					Mode = InputMode.SideMode;
				}

				SetUDLRInputRangeDefaults();
			}
		}

		public UDLRMoveInputCompletedDelegate UDLRMoveInputCompleteHandler
		{
			get
			{
				return udlrMoveInputCompleteHandler;
			}
			set
			{
				udlrMoveInputCompleteHandler = value;

				if (value == null)
				{
					Mode = InputMode.NoMode;
				}
				else
				{
					Mode = InputMode.MoveMode;
				}

				SetUDLRInputRangeDefaults();
			}
		}

		public UDLRSkipGapEnabledDelegate UDLRSkipGapEnabledHandler
		{
			get
			{
				return udlrSkipGapEnabledHandler;
			}
			set
			{
				udlrSkipGapEnabledHandler = value;
			}
		}

		public UDLRSkipGapEnabledDelegate UDLRRepeatSkipGapEnabledHandler
		{
			get
			{
				return udlrRepeatSkipGapEnabledHandler;
			}
			set
			{
				udlrRepeatSkipGapEnabledHandler = value;
			}
		}

		public UDLREntityInputBackspaceDelegate UDLREntityInputBackspaceHandler
		{
			get
			{
				return udlrEntityInputBackspaceHandler;
			}
			set
			{
				udlrEntityInputBackspaceHandler = value;
			}
		}

		public UDLRPoppingUpPointOffsetDialogDelegate UDLRPoppingUpPointOffsetDialogHandler
		{
			get
			{
				return udlrPoppingUpPointOffsetDialogHandler;
			}
			set
			{
				udlrPoppingUpPointOffsetDialogHandler = value;
			}
		}

		public UDLRHandlingPointOffsetDialogDelegate UDLRHandlingPointOffsetDialogHandler
		{
			get
			{
				return udlrHandlingPointOffsetDialogHandler;
			}
			set
			{
				udlrHandlingPointOffsetDialogHandler = value;
			}
		}

		public UDLRContinueInputStepDelegate UDLRContinueInputStepHandler
		{
			get
			{
				return udlrContinueInputStepHandler;
			}
			set
			{
				udlrContinueInputStepHandler = value;
			}
		}

		public UDLRCountChangedDelegate UDLRCountChangedHandler
		{
			get
			{
				return udlrCountChangedHandler;
			}
			set
			{
				udlrCountChangedHandler = value;
			}
		}

		public UDLRStartingPointSelectedDelegate UDLRStartingPointSelectedHandler
		{
			get
			{
				return udlrStartingPointSelectedHandler;
			}
			set
			{
				udlrStartingPointSelectedHandler = value;
			}
		}

		public UDLRRectangleCompletedDelegate UDLRRectangleCompleteHandler
		{
			get
			{
				return udlrRectangleCompleteHandler;
			}
			set
			{
				udlrRectangleCompleteHandler = value;

				if (value == null)
				{
					Mode = InputMode.NoMode;
				}
				else
				{
					// Sets the inputMode field directly. The rectangle waits for its first point,
					// and a moving cursor is placed at the origin.
					currentCommand = UDLRCommand.SelectRectangle;
					inputState = InputState.Done;
					rectangleState = RectangleState.DoRectangleFirstPoint;
					inputMode = InputMode.Rectangle;
					SetUDLRCursor(new PointF(0, 0), InteractiveCursorPrimitive.DrawType.Moving, true, true);
				}

				SetUDLRInputRangeDefaults();
			}
		}

		public UDLROrthogonalLineCompletedDeleate UDLROrthogonalCompleteHandler
		{
			get
			{
				return udlrOrthogonalCompleteHandler;
			}
			set
			{
				// Unlike the other mode-changing handlers, this setter does not reset the input
				// range defaults.
				udlrOrthogonalCompleteHandler = value;

				if (value == null)
				{
					Mode = InputMode.NoMode;
				}
				else
				{
					currentCommand = UDLRCommand.OrthogonalLine;
					inputMode = InputMode.Orthogonal;
					inputState = InputState.DoStartPoint;
					DrawType = InteractiveCursorPrimitive.DrawType.OrthogonalLine;
				}
			}
		}

		public UDLRArcCompletedDelegate UDLRArcCompleteHandler
		{
			get
			{
				return udlrArcCompleteHandler;
			}
			set
			{
				udlrArcCompleteHandler = value;

				// Clearing restores the heads-up display setting saved when a handler was last
				// assigned, so a non-null assignment should come first.
				if (value == null)
				{
					Mode = InputMode.NoMode;
					constrainEllipse = false;
					base.JobPortal.SnappingAndSelectionSettings.HeadsUpDisplay = OriginalHeadsUpDisplay;
				}
				else
				{
					currentCommand = UDLRCommand.SelectArc;
					inputState = InputState.Done;
					arcState = ArcState.FirstPoint;
					inputMode = InputMode.Arc;
					// The current heads-up display setting is saved before it is forced on, so
					// clearing the handler can restore it.
					OriginalHeadsUpDisplay = base.JobPortal.SnappingAndSelectionSettings.HeadsUpDisplay;
					base.JobPortal.SnappingAndSelectionSettings.HeadsUpDisplay = true;
					SetUDLRCursor(new PointF(0, 0), InteractiveCursorPrimitive.DrawType.Moving, true, true);
				}

				SetUDLRInputRangeDefaults();
			}
		}

		public UDLRSplineCompletedDelegate UDLRSplineCompleteHandler
		{
			get
			{
				return udlrSplineCompleteHandler;
			}
			set
			{
				udlrSplineCompleteHandler = value;

				// Clearing the spline handler also clears constrainEllipse and restores the saved
				// heads-up display setting.
				if (value == null)
				{
					Mode = InputMode.NoMode;
					constrainEllipse = false;
					base.JobPortal.SnappingAndSelectionSettings.HeadsUpDisplay = OriginalHeadsUpDisplay;
				}
				else
				{
					currentCommand = UDLRCommand.SelectSpline;
					inputState = InputState.Done;
					// FirstPoint makes the next click start a new one-element point list in
					// MouseButtonSelectSpline.
					splineState = SplineState.FirstPoint;
					inputMode = InputMode.Spline;
					OriginalHeadsUpDisplay = base.JobPortal.SnappingAndSelectionSettings.HeadsUpDisplay;
					base.JobPortal.SnappingAndSelectionSettings.HeadsUpDisplay = true;
					SetUDLRCursor(new PointF(0, 0), InteractiveCursorPrimitive.DrawType.Moving, true, true);
				}

				SetUDLRInputRangeDefaults();
			}
		}

		public HandleCommandStepUserResults HandleCommandStepUserResults
		{
			get
			{
				return handleCommandStepUserResults;
			}
			set
			{
				handleCommandStepUserResults = value;
			}
		}
		#endregion UDLR Input Selections

		#region Dynamic Ellipses

		public bool ConstrainEllipse
		{
			get
			{
				return constrainEllipse;
			}
			set
			{
				constrainEllipse = value;
			}
		}

		#endregion Dynamic Ellipses

		/// <summary>
		/// Sets the minimum input to the tolerance distance, leaves the maximum unbounded and sets
		/// the draw type back to Normal. The handler setters call this, so custom UDLRInputMin and
		/// UDLRInputMax values must be set after a handler is assigned.
		/// </summary>
		private void SetUDLRInputRangeDefaults()
		{
			udlrInputMin = Units.ToleranceDistance;
			udlrInputMax = float.MaxValue;

			drawType = InteractiveCursorPrimitive.DrawType.Normal;
		}

		public InteractiveCursorPrimitive.DrawType DrawType
		{
			get
			{
				return drawType;
			}
			set
			{
				drawType = value;
			}
		}

		public float UDLRInputMin
		{
			get
			{
				return udlrInputMin;
			}
			set
			{
				udlrInputMin = value;
			}
		}

		public float UDLRInputMax
		{
			get
			{
				return udlrInputMax;
			}
			set
			{
				udlrInputMax = value;
			}
		}

		public string ExtraUDLRString
		{
			get
			{
				return extraUDLRString;
			}
			set
			{
				extraUDLRString = value;
			}

		}

		/// <summary>
		/// getInputEntity and linesComplete must not be null; the other handlers may be. minLength
		/// overwrites the minimum input directly. The prompt handler is replaced only when one is
		/// passed, so an earlier one otherwise stays.
		/// </summary>
		public void SetupLinearInputByLineSelection(UDLRGetLinearInputEntityDelegate getInputEntity, UDLRLinesCompleteDelegate linesComplete,
													UDLRFlipDelegate flip, UDLRCenterDelegate center, UDLRContinueInputStepDelegate continueInput,
													float minLength, UDLRSetPromptDelegate udlrSetPromptHandler = null)
		{
			if (getInputEntity == null)
			{
				throw new ArgumentNullException(nameof(getInputEntity));
			}
			if (linesComplete == null)
			{
				throw new ArgumentNullException(nameof(linesComplete));
			}

			udlrGetLinearInputEntityHandler = getInputEntity;
			udlrLinesCompleteHandler = linesComplete;
			udlrFlipHandler = flip;
			udlrCenterHandler = center;
			udlrContinueInputStepHandler = continueInput;
			udlrInputMin = minLength;

			if (udlrSetPromptHandler != null)
			{
				this.udlrSetPromptHandler = udlrSetPromptHandler;
			}

			// Earlier line entities are cleared and tracing is switched off before the mode
			// changes, and the current input state is saved.
			linearInputEntities.Clear();
			TurnOffUDLRTracing();
			Mode = InputMode.LinearByLineMode;
			savedInputState = inputState;
		}

		/// <summary>
		/// Clears the handlers that the setup method stored, except the prompt handler, and ends
		/// the mode.
		/// </summary>
		public void ClearLinearInputByLineSelection()
		{
			udlrGetLinearInputEntityHandler = null;
			udlrLinesCompleteHandler = null;
			udlrFlipHandler = null;
			udlrCenterHandler = null;
			udlrContinueInputStepHandler = null;
			linearInputEntities.Clear();
			Mode = InputMode.NoMode;
		}

		#endregion === UDLR ===
	}
}
