/*
 * Runs the arc, rectangle and spline stages of the interactive point-input assistant. Mouse clicks
 * and offset-dialog results advance per-shape state fields (arcState, rectangleState, splineState)
 * and store the picked points in the shared startingPoint, axisPoint and endingPoint. Finished
 * shapes are handed to the registered completion handlers. Arcs are always built by CreateArcSeg,
 * which both the cursor preview and the completion path call, so the preview and the result come
 * from the same geometry. CreateArcSeg is static and keeps its arc direction and last sweep in
 * static fields, so each call depends on the one before.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.EntityManager.Helper;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using DisplayPropertiesBase = LormeNix.DisplayProperties.DisplayPropertiesBase;
using PropertyGridSingleObjectStyle = LormeNix.DisplayProperties.PropertyGridSingleObjectStyle;

namespace Daldaren.EntityManager.Assistant
{
    internal partial class UDLRManager : EntityManagerBase, IUDLRManager
    {
        #region Arc Input

        /// <summary>
        /// Finishes an arc. With an arc handler registered, the handler gets one ArcSeg. Otherwise,
        /// when segments are requested, the polyline points are added one at a time, either through
        /// the linear input path (when a linear completion handler exists) or straight into
        /// workingArea. The loop starts at index 1 because points[0] is forced to firstPoint, the
        /// arc start. If neither branch applies, nothing is added and the ending point is left
        /// unchanged.
        /// </summary>
        private void ArcCompleteInput(FPoint firstPoint, FPoint secondPoint, FPoint thirdPoint, bool useOffsetProperty)
        {
            // Stays null when no arc could be built or no point was added, so the final
            // UpdateEndingPoint call is skipped.
            FPoint lastPoint = null;

            if (UDLRArcCompleteHandler != null)
            {
                var arcSeg = CreateArcSeg(firstPoint, secondPoint, thirdPoint, DisplayArcInputProperties.ArcProperties, useOffsetProperty);
                if (arcSeg != null)
                {
                    UDLRArcCompleteHandler(arcSeg);
                    lastPoint = arcSeg.EndPoint;
                }
            }
            else if (DisplayArcInputProperties.ArcProperties.UseSegments)
            {
                var points = CreatePolylineApproximationOfArc(firstPoint, secondPoint, thirdPoint, DisplayArcInputProperties.ArcProperties, useOffsetProperty);
                for (var i = 1; i < points.Length; i++)
                {
                    var pt = points[i];
                    if (UDLRInputCompleteHandler != null)
                    {
                        // Each polyline vertex goes through the same handling as a single clicked
                        // linear end point, so LinearInputPoints grows by one per vertex.
                        OnLinearEndPointSelected(new Point3D(pt.X, pt.Y, 0));
                        if (UDLRCountChangedHandler != null)
                        {
                            UDLRCountChangedHandler(LinearInputPoints.Count);
                        }
                    }
                    else
                    {
                        // With no working area the points have nowhere to go, so the loop stops
                        // and lastPoint stays null.
                        if (workingArea == null)
                        {
                            break;
                        }

                        var pt3d = new Point3D(pt.X, pt.Y, 0);
                        workingArea.AddPoint(pt3d);

                        // Every added point is reported to the current view's container as an Add
                        // change on the working-area entity.
                        var container = ((IJobInformationProvider)JobPortal).CurrentView.CurrentContainer as IEntityContainer;
                        ((IEntityParent)container).EntityChanged((IEntity)workingArea, EntityChangeType.Add);
                        
                        if (UDLRCountChangedHandler != null)
                        {
                            // This branch reports the working area's own point count, while the
                            // linear branch reports LinearInputPoints.Count.
                            UDLRCountChangedHandler(workingArea.NumPoints());
                        }
                    }

                    // Only the final polyline vertex becomes the new ending point, so the next
                    // input continues from the arc's end.
                    if (i == points.Length - 1)
                    {
                        lastPoint = pt;
                    }
                }
            }

            if (lastPoint != null)
            {
                UpdateEndingPoint(new Point3D(lastPoint.X, lastPoint.Y, 0), false);
            }
        }

        /// <summary>
        /// Handles a click during arc input. It returns false only when SnappingHelper reports no
        /// usable button press. A first-point click sets start, axis and end to the same point, so
        /// the preview starts degenerate. A second-point click sets the axis and moves the end onto
        /// it. A third-point click sets the end. arcState itself is not changed here. In every
        /// stage, a request for offset entry returns before InputState.Done is set, so the step
        /// stays open for the offset result.
        /// </summary>
        private bool MouseButtonSelectArc(UserInput info)
        {
            if (SnappingHelper.MouseButton(info, out var mousePoint))
            {
                if (arcState == ArcState.FirstPoint)
                {
                    UpdateStartingPoint(new Point3D(mousePoint.X, mousePoint.Y, 0), false);
                    UpdateAxisPoint(StartingPoint);
                    UpdateEndingPoint(startingPoint, false);
                    firstPointOfRun = StartingPoint;
                    // Returning early leaves the input open; CommandStepUserResults_Arc later
                    // shifts the point just stored by the entered offset.
                    if (UserWantsOffsetForPointInput(info, false, false))
                    {
                        return true;
                    }

                    inputState = InputState.Done;
                }
                else if (arcState == ArcState.SecondPoint)
                {
                    UpdateAxisPoint(mousePoint);
                    UpdateEndingPoint(new Point3D(axisPoint, 0), false);
                    if (UserWantsOffsetForPointInput(info, false, false))
                    {
                        return true;
                    }

                    inputState = InputState.Done;
                    return true;
                }
                else if (arcState == ArcState.ThirdPoint)
                {
                    UpdateEndingPoint(new Point3D(mousePoint.X, mousePoint.Y, 0), false);

                    // When an offset is wanted and the click lands back on the run's first point
                    // within tolerance, the arc direction is chosen from the raw mouse position's
                    // side of the start-to-axis line. A negative side means clockwise. A
                    // zero-length line leaves _clockwise unchanged.
                    if (UserWantsOffsetForPointInput(info, false, false))
                    {
                        // Falls back to StartingPoint when no run start was recorded, because
                        // firstPointOfRun is dereferenced next.
                        if (firstPointOfRun == null)
                        {
                            firstPointOfRun = StartingPoint;
                        }

                        if (firstPointOfRun.Equal(mousePoint, Units.ToleranceDistance))
                        {
                            var dummyLine = new LineSeg(firstPointOfRun, axisPoint);
                            if (dummyLine.Length().IsGreaterThan(0f, Units.ToleranceDistance))
                            {
                                if (dummyLine.WhichSide((FPoint)info.MousePosition) < 0)
                                {
                                    _clockwise = true;
                                }
                                else
                                {
                                    _clockwise = false;
                                }
                            }
                        }
                        return true;
                    }

                    inputState = InputState.Done;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Samples the arc from CreateArcSeg either by spacing (SegmentLength) or by count
        /// (SegmentQuantity), with UDLRInputMin as the second argument. It returns an empty array
        /// when no arc can be built. The first vertex is overwritten with firstPoint. For the two
        /// three-point methods the last vertex is overwritten with that method's end point, which
        /// is the same point CreateArcSeg uses as endPoint. For the other methods the sampled end
        /// is kept.
        /// </summary>
        private FPoint[] CreatePolylineApproximationOfArc(FPoint firstPoint, FPoint secondPoint, FPoint thirdPoint, IArcInputProperties arcProperties, bool useOffsetProperty)
        {
            var arcSeg = CreateArcSeg(firstPoint, secondPoint, thirdPoint, arcProperties, useOffsetProperty);
            if (arcSeg == null)
            {
                return new FPoint[0];
            }

            FPoint[] points;
            if (arcProperties.SegmentAllocation == ArcSegmentAllocationType.DistanceBetweenPoints)
            {
                points = arcSeg.ToPoints(arcProperties.SegmentLength, UDLRInputMin).ToArray();
            }
            else
            {
                points = arcSeg.ToPoints(arcProperties.SegmentQuantity, UDLRInputMin).ToArray();
            }

            if (points.Length > 0)
            {
                points[0] = firstPoint;
                if (arcProperties.InputMethod == ArcInputMethod.CenterStartEnd)
                {
                    points[points.Length - 1] = thirdPoint;
                }
                else if (arcProperties.InputMethod == ArcInputMethod.StartEndMidpoint)
                {
                    points[points.Length - 1] = secondPoint;
                }
            }

            return points;
        }

        /// <summary>
        /// Returns null when any point is null or when the first two coincide. For StartEndMidpoint
        /// and CenterStartEnd, the arc is built through three points. For every other method,
        /// secondPoint is the center, firstPoint the start and thirdPoint the end, and the radius
        /// is the distance from center to start. The sweep direction comes from the static
        /// _clockwise field. It may be flipped here, so repeated calls during mouse movement affect
        /// each other.
        /// </summary>
        private static ArcSeg CreateArcSeg(FPoint firstPoint, FPoint secondPoint, FPoint thirdPoint, IArcInputProperties arcProperties, bool useOffsetProperty)
        {
            if (firstPoint == null || secondPoint == null || thirdPoint == null)
            {
                return null;
            }

            if (firstPoint.Equal(secondPoint, Units.ToleranceDistance)) //very small radius leads to arcs that are too long
            {
                return null;
            }

            if (arcProperties.InputMethod == ArcInputMethod.StartEndMidpoint ||
                arcProperties.InputMethod == ArcInputMethod.CenterStartEnd)
            {
                FPoint startPoint = firstPoint;
                FPoint arcPoint, endPoint;
                if (arcProperties.InputMethod == ArcInputMethod.StartEndMidpoint)
                {
                    endPoint = secondPoint;
                    if (useOffsetProperty && arcProperties.OffsetDistance != 0)
                    {
                        var line = new LineSeg(startPoint, endPoint);
                        var bisectPoint = line.MidPoint;
                        var bisectLine = line.PerpendicularBisector();
                        // Fsign gives the side of the chord that thirdPoint lies on. Multiplying
                        // it into OffsetDistance picks the direction along the bisector, so the
                        // through point lies OffsetDistance from the chord midpoint.
                        var side = new LineEq(line).Fsign(thirdPoint);
                        arcPoint = bisectLine.GetASegment(bisectPoint, side*arcProperties.OffsetDistance).EndPoint;
                    }
                    else
                    {
                        // Projecting onto the perpendicular bisector keeps the through point
                        // equidistant from start and end, so it becomes the midpoint of the arc.
                        arcPoint = new LineSeg(startPoint, endPoint).PerpendicularBisector().Project(thirdPoint);
                    }
                }
                else
                {
                    // For this method the second and third points are used directly as through
                    // point and end.
                    arcPoint = secondPoint;
                    endPoint = thirdPoint;
                }

                ArcSeg arcSeg = null;
                // The three-point arc is built only when CircleEq.FromThreePoints yields a circle.
                // Otherwise arcSeg stays null, except in the coincident start/end case below.
                if (CircleEq.FromThreePoints(startPoint, arcPoint, endPoint) != null)
                {
                    arcSeg = new ArcSeg(startPoint, arcPoint, endPoint);
                }
                else if (arcProperties.InputMethod == ArcInputMethod.CenterStartEnd &&
                         startPoint.Equal(thirdPoint, Units.ToleranceDistance))
                {
                    //coincident start and end points
                    var dummyLine = new LineSeg(startPoint, arcPoint);
                    // Builds a full circle on the start-to-second-point segment as diameter. For
                    // example, start (0,0) and second point (4,0) give center (2,0), radius 2 and
                    // sweep 2π.
                    var midPoint = (PointF)dummyLine.MidPoint;
                    arcSeg = new ArcSeg(midPoint.X, midPoint.Y, (float)(dummyLine.Length() / 2), dummyLine.FindAngleToHorizontal() - Math.PI, 2 * Math.PI);
                }

                return arcSeg;
            }

            var centerPoint = secondPoint;
            var arcStartPoint = firstPoint;
            var arcEndPoint = thirdPoint;
            var radius = centerPoint.Distance(arcStartPoint);
            // Atan2 gives radians in (−π, π]. For example, center (0,0) with start (1,0) gives 0,
            // and end (0,1) gives π/2.
            var startAngle = (float)Math.Atan2(arcStartPoint.Y - centerPoint.Y, arcStartPoint.X - centerPoint.X);
            var endAngle = (float)Math.Atan2(arcEndPoint.Y - centerPoint.Y, arcEndPoint.X - centerPoint.X);
            float sweepAngle;
            // A start and end that coincide within tolerance mean a full circle, and the sweep
            // history is not updated.
            if (arcStartPoint.Equal(arcEndPoint, Units.ToleranceDistance))
            {
                sweepAngle = (float)(2 * Math.PI);
            }
            else
            {
                // sweepAngle follows the stored direction, while defaultSweepAngle is computed
                // without one.
                sweepAngle = ArcSeg.ComputeSweepAngle(startAngle, endAngle, _clockwise);
                float defaultSweepAngle = ArcSeg.ComputeSweepAngle(startAngle, endAngle);
                // A jump of more than 7π/4 (about 5.50) from the previous sweep means the cursor
                // crossed the start angle. For example, −6.1 followed by −0.1 is a jump of 6.0. If
                // the default sweep's sign then disagrees with _clockwise (positive while
                // clockwise, or negative while not), the direction flips and the default sweep is
                // used.
                if (Math.Abs(_previousSweepAngle - sweepAngle) > 7 * Math.PI / 4)
                {
                    if ((defaultSweepAngle.IsGreaterThan(0f, Units.ToleranceAngleInRadians) && _clockwise) ||
                        (defaultSweepAngle.IsLessThan(0f, Units.ToleranceAngleInRadians) && !_clockwise))
                    {
                        _clockwise = !_clockwise;
                        sweepAngle = defaultSweepAngle;
                    }
                }

                // Kept for comparison on the next call.
                _previousSweepAngle = sweepAngle;
            }

            return new ArcSeg(centerPoint.X, centerPoint.Y, radius, startAngle, sweepAngle);
        }

        /// <summary>
        /// Draws the arc preview into the cursor's Assistant section. The arc is built with
        /// secondPoint as its first point and firstPoint as its second, plus the mouse position.
        /// Holding Shift turns on the offset rule. With segments, the preview is a chain of lines;
        /// otherwise it is one Arc primitive. If no arc can be built, the custom section is cleared
        /// when firstPoint exists, and otherwise the hardware cursor is restored.
        /// </summary>
        private void SetUDLRArcCursor(FPoint firstPoint, FPoint secondPoint, FPoint mousePoint, UserInput info)
        {
	        TurnOnUDLRTracing();

			bool useOffsetModifier = (info.Details & UserInput.DetailsType.LineInput_ShiftDown) != 0;

            var arcSeg = CreateArcSeg(secondPoint, firstPoint, mousePoint, DisplayArcInputProperties.ArcProperties, useOffsetModifier);

			if (arcSeg != null)
			{
				var jobPortal = JobPortal;
	            
				var mask = Types.MaskDetail(FamilyType.Miscellaneous, UDLRInputLineIDs.InputLine);
				var arcBuffer = new PrimitiveBuffer();
				if (DisplayArcInputProperties.ArcProperties.UseSegments)
				{
					IEnumerable<FPoint> points;
					if (DisplayArcInputProperties.ArcProperties.SegmentAllocation == ArcSegmentAllocationType.DistanceBetweenPoints)
					{
						points = arcSeg.ToPoints(DisplayArcInputProperties.ArcProperties.SegmentLength, UDLRInputMin);
					}
					else
					{
						points = arcSeg.ToPoints(DisplayArcInputProperties.ArcProperties.SegmentQuantity, UDLRInputMin);
					}

					var primitiveList = new List<Line>();
					FPoint previousPoint = null;
					foreach (var point in points)
					{
						if (previousPoint != null)
						{
							// Consecutive sampled points are joined, so N points give N−1 lines.
							primitiveList.Add(new Line(mask, (PointF)previousPoint, (PointF)point));
						}

						previousPoint = point;
					}

					arcBuffer.AddRange(primitiveList);
				}
				else
				{
					//we need to completely draw our arc for input in this context and force the cursor to allow it.
					var arc = new Arc(mask, (PointF)new FPoint(arcSeg.XCenter, arcSeg.YCenter), (float) arcSeg.Radius,
						(float) (arcSeg.StartAngle*(180/Math.PI)),
						(float) (arcSeg.SweepAngle*(180/Math.PI)));
					// Arc primitive angles are in degrees, so the radian start and sweep are
					// scaled by 180/π.
					arcBuffer.Add(arc);
				}

				var cursor = jobPortal.Cursor;
				cursor.Visible = VisibleUDLRCursor;
				cursor.SetCustomPrimitiveSection(
					InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant,
					arcBuffer);
				
				// The draw type applied is the one stored by the previous call, and it is reset to
				// default afterwards. The no-arc branch below stores Arc for the next call.
				cursor.CursorType = lastType;
				cursor.MoveConstraint = InteractiveCursorPrimitive.ConstraintType.NoConstraint;
				jobPortal.SetCursorChanged();

				lastType = default(InteractiveCursorPrimitive.DrawType);
			}
			else
			{
				if (firstPoint != null)
				{
					var cursor = JobPortal.Cursor;
					cursor.Visible = VisibleUDLRCursor;
					cursor.SetCustomPrimitiveSection(
						InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant, (PrimitiveBuffer)null);
					cursor.CursorType = lastType;
					cursor.MoveConstraint = InteractiveCursorPrimitive.ConstraintType.NoConstraint;
					JobPortal.SetCursorChanged();
					lastType = InteractiveCursorPrimitive.DrawType.Arc;
				}
				else
				{
					RestoreHardwareCursor();
				}
			}
        }

        /// <summary>
        /// Each of the four listed input methods sets an Arc draw-type cursor at pt with the same
        /// arguments. Any other method leaves the cursor unchanged.
        /// </summary>
        private void SetUDLRArcCursor(PointF pt)
        {
            switch (DisplayArcInputProperties.ArcProperties.InputMethod)
            {
                case ArcInputMethod.CenterStartEnd:
                case ArcInputMethod.StartEndMidpoint:
                    SetUDLRCursor(pt, InteractiveCursorPrimitive.DrawType.Arc, true, true);
                    break;
                case ArcInputMethod.RadiusStartSweep:
                case ArcInputMethod.RadiusStartEnd:
                    SetUDLRCursor(pt, InteractiveCursorPrimitive.DrawType.Arc, true, true);
                    break;
            }
        }

        /// <summary>
        /// Applies a command-step result during arc input. On Cancel, the current stage's point
        /// reverts to the previous stage's: the start is cleared, or axis and end collapse onto the
        /// start, or the end returns to the axis. ResetInputStates then decides the return value. A
        /// modal-grid offset shifts the point stored by the last click and marks the input done. A
        /// modeless grid holding arc properties is accepted without further change.
        /// </summary>
        private bool CommandStepUserResults_Arc(CommandStep step)
        {
            var handled = false;
            if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.Cancel)
            {
                if (arcState == ArcState.FirstPoint)
                {
                    startingPoint = null;
                }
                else if (arcState == ArcState.SecondPoint)
                {
                    if (startingPoint != null)
                    {
                        UpdateAxisPoint(StartingPoint);
                        UpdateEndingPoint(startingPoint, false);
                    }
                }
                else if (arcState == ArcState.ThirdPoint)
                {
                    if (axisPoint != null)
                    {
                        UpdateEndingPoint(new Point3D(axisPoint, 0), false);
                    }
                }

                handled = ResetInputStates();
            }
            else if (step.ModalGridStyle != null && step.ModalGridStyle.Properties != null)
            {
                var offset = GetOffset(step);
                if (offset != null)
                {
                    if (arcState == ArcState.FirstPoint)
                    {
                        // startingPoint must already hold the clicked point here, since it is
                        // dereferenced to add the offset.
                        UpdateStartingPoint(new Point3D(startingPoint.X + offset.X, startingPoint.Y + offset.Y, 0), true);
                        UpdateAxisPoint(StartingPoint);
                        UpdateEndingPoint(startingPoint, false);
                        inputState = InputState.Done;
                        handled = true;
                        currentCommand = UDLRCommand.SelectArc;
                    }
                    else if (arcState == ArcState.SecondPoint)
                    {
                        UpdateAxisPoint(new FPoint(axisPoint.X + offset.X, axisPoint.Y + offset.Y));
                        UpdateEndingPoint(new Point3D(axisPoint, 0), false);
                        inputState = InputState.Done;
                        currentCommand = UDLRCommand.SelectArc;
                        handled = true;
                    }
                    else if (arcState == ArcState.ThirdPoint)
                    {
                        // The shifted end point's Z is set to 0.
                        endingPoint = new Point3D(EndingPoint.Translation(offset.X, offset.Y), 0);
                        currentCommand = UDLRCommand.SelectArc;
                        inputState = InputState.Done;
                        handled = true;
                    }
                }
            }
            else if (step.ModelessGridStyle != null && step.ModelessGridStyle.Properties != null && step.ModelessGridStyle.Properties.GetBaseProperties() is IArcInputProperties)
            {
                handled = true;
            }

            return handled;
        }
        #endregion

        #region Commands - History/Done/Abort

        /// <summary>
        /// Sets the prompt for the current rectangle stage, or marks execution done. FirstPrompt is
        /// used unless it equals the empty string. SecondPrompt falls back to the localized text
        /// also when it is null or whitespace.
        /// </summary>
        private void GetNextCommandStep_Done_Rectangle(ref CommandStep step)
        {
            switch (rectangleState)
            {
                case RectangleState.Done:
                    step.CommandCurrentStatus = CommandStep.CommandStatus.ExecutionDone;
                    step.Prompt = "";
                    break;

                case RectangleState.DoRectangleFirstPoint:
                    if (FirstPrompt != string.Empty)
                    {
                        step.Prompt = FirstPrompt;
                    }
                    else
                    {
                        step.Prompt = Strings.Text(Strings.ID.UDLRManagerRectangleInputPoint1);
                    }

                    break;

                case RectangleState.DoRectangleLastPoint:
                    if (!string.IsNullOrWhiteSpace(SecondPrompt))
                    {
                        step.Prompt = SecondPrompt;
                    }
                    else
                    {
                        step.Prompt = Strings.Text(Strings.ID.UDLRManagerRectangleInputPoint2);
                    }

                    break;
            }
        }
        #endregion

        #region Mouse Button

        /// <summary>
        /// Handles a click during rectangle input. A first-point click sets start and end to the
        /// click, records the run start, shows an Area cursor and advances to the last-point stage.
        /// A second-point click sets the end and passes both points to UDLRRectangleCompleteHandler
        /// when IsRectangleAreaValid accepts them. An invalid area leaves the stage unchanged, so
        /// the next click replaces the end.
        /// </summary>
        private bool MouseButtonSelectRectangle(UserInput info)
        {
            if (SnappingHelper.MouseButton(info, out var mousePoint))
            {
                if (rectangleState == RectangleState.DoRectangleFirstPoint)
                {
                    UpdateStartingPoint(new Point3D(mousePoint.X, mousePoint.Y, 0));
                    UpdateEndingPoint(startingPoint);
                    firstPointOfRun = StartingPoint;
                    if (UserWantsOffsetForPointInput(info, false, false))
                    {
                        return true;
                    }

                    SetUDLRCursor((PointF)mousePoint, InteractiveCursorPrimitive.DrawType.Area, true, true);
                    rectangleState = RectangleState.DoRectangleLastPoint;
                    inputState = InputState.Done;
                }
                else if (rectangleState == RectangleState.DoRectangleLastPoint)
                {
                    UpdateEndingPoint(new Point3D(mousePoint.X, mousePoint.Y, 0));
                    if (UserWantsOffsetForPointInput(info, false, false))
                    {
                        return true;
                    }

                    if (IsRectangleAreaValid(StartingPoint, EndingPoint))
                    {
                        // UDLRRectangleCompleteHandler is invoked without a null check, so it must
                        // be set before a rectangle can be completed.
                        UDLRRectangleCompleteHandler(StartingPoint, EndingPoint);
                        if (inputMode == InputMode.Rectangle && endingPoint != null)
                        {
                            // In Rectangle mode the finished end point becomes the next start and
                            // the stage returns to the first point, with a Line cursor from there.
                            UpdateStartingPoint(endingPoint);
                            rectangleState = RectangleState.DoRectangleFirstPoint;
                            inputState = InputState.Done;
                            SetUDLRCursor(endingPoint, InteractiveCursorPrimitive.DrawType.Line, true, true);
                        }
                    }
                }
                return true;
            }

            return false;
        }
        #endregion

        #region Commands - User Step

        /// <summary>
        /// Applies a command-step result during rectangle input. On Cancel, the cursor is redrawn
        /// for the current stage: a Line cursor at the origin before any start, or an Area cursor
        /// from the start. A modal-grid offset either shifts the start and advances to the
        /// last-point stage, or shifts the end and completes the rectangle when its area is valid.
        /// An invalid area returns false and leaves the stage unchanged.
        /// </summary>
        private bool CommandStepUserResults_Rectangle(CommandStep step)
        {
            var handled = false;
            if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.Cancel)
            {
                inputState = InputState.Done;
                if (rectangleState == RectangleState.DoRectangleFirstPoint)
                {
                    SetUDLRCursor(new PointF(0.0f, 0.0f), InteractiveCursorPrimitive.DrawType.Line, true, true);
                }
                else
                {
                    SetUDLRCursor((PointF)StartingPoint, InteractiveCursorPrimitive.DrawType.Area, true, true);
                }

                handled = ResetInputStates();
            }
            else if (step.ModalGridStyle != null && step.ModalGridStyle.Properties != null)
            {
                var offset = GetOffset(step);
                if (offset != null)
                {
                    if (rectangleState == RectangleState.DoRectangleFirstPoint)
                    {
                        UpdateStartingPoint(new Point3D(startingPoint.X + offset.X, startingPoint.Y + offset.Y, 0));
                        UpdateEndingPoint(StartingPoint3D);
                        SetUDLRCursor((PointF)StartingPoint, InteractiveCursorPrimitive.DrawType.Area, true, true);
                        inputState = InputState.Done;
                        handled = true;
                        currentCommand = UDLRCommand.SelectRectangle;
                        rectangleState = RectangleState.DoRectangleLastPoint;
                    }
                    else if (rectangleState == RectangleState.DoRectangleLastPoint)
                    {
                        // Unlike the arc case, the shifted end point keeps its existing Z.
                        endingPoint = new Point3D(EndingPoint.Translation(offset.X, offset.Y), endingPoint.Z);
                        if (IsRectangleAreaValid(StartingPoint, EndingPoint))
                        {
                            SetUDLRCursor(endingPoint, InteractiveCursorPrimitive.DrawType.Line, true, true);
                            inputState = InputState.Done;
                            handled = true;
                            currentCommand = UDLRCommand.SelectRectangle;
                            rectangleState = RectangleState.DoRectangleFirstPoint;
                            // The handler runs before UpdateStartingPoint, so it still receives
                            // the original start; the end then becomes the next start.
                            UDLRRectangleCompleteHandler(StartingPoint, EndingPoint);
                            UpdateStartingPoint(endingPoint);
                        }
                    }
                }
            }

            return handled;
        }
        #endregion 

        #region Spline Input

        /// <summary>
        /// Prepares the next spline step for the current splineState. FirstPoint shows the property
        /// grid and allows changing the input type only while no start point exists. If a start
        /// point is already present, it goes straight to NextPoint. NextPoint redraws the preview
        /// from userPointsArray once start and axis differ. AbortSpline clears the preview and acts
        /// on how many points were collected. Done aborts the heads-up cursor command and restarts
        /// input.
        /// </summary>
        private void GetNextCommandStep_Done_Spline(ref CommandStep step)
        {
            switch (splineState)
            {
                default:
                    break;
                case SplineState.FirstPoint:
			DisplaySplineInputProperties.CanEditInputType =  startingPoint == null;
		    	step.ModelessGridStyle = new PropertyGridSingleObjectStyle("Spline", (DisplayPropertiesBase)(object)DisplaySplineInputProperties);
                    // Ortho is ignored and start-point snapping is enabled while the first spline
                    // point is picked.
                    JobPortal.SnappingAndSelectionSettings.IgnoreOrtho = true;
                    JobPortal.SnappingAndSelectionSettings.StartPointSnap = true;

                    step.Prompt = Strings.Text(Strings.ID.SplineInputFirstPoint);

                    if (startingPoint != null)
                    {
                        JobPortal.SnappingAndSelectionSettings.EndPointSnap = true;
                        UpdateEndingPoint(StartingPoint3D, false);
                        firstPointOfRun = StartingPoint;
                        SetUDLRSplineCursor((PointF)StartingPoint);
                        SplineInputSetNextPointPrompt(step);
                        splineState = SplineState.NextPoint;
                    }
                    break;

                case SplineState.NextPoint:
                    step.ModelessGridStyle = new PropertyGridSingleObjectStyle("Spline", (DisplayPropertiesBase)(object)DisplaySplineInputProperties);
                    JobPortal.SnappingAndSelectionSettings.EndPointSnap = true;
                    if (StartingPoint != null && axisPoint != null &&
                        !StartingPoint.Equal(axisPoint, Tolerances.Tol3D))
                    {
                        SetUDLRSplineCursor(userPointsArray, default(UserInput));
                    }
                    break;

                case SplineState.AbortSpline:
			DisplaySplineInputProperties.CanEditInputType = true;
                    JobPortal.Cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant, (PrimitiveBuffer)null);
                    JobPortal.SetCursorChanged();

                    // With a null userPointsArray nothing further happens. With zero points input
                    // ends. With one point the run restarts without output. With two or more, the
                    // spline is delivered with abort false and the run then restarts.
                    if (userPointsArray != null)
                    {
                        if (userPointsArray.Length == 0)
                        {
                            splineState = SplineState.Done;
                        }
                        else if (userPointsArray.Length == 1)
                        {
                            SplineRestartInput();
                        }
                        else
                        {
                            SplineCompleteInput(false);
                            SplineRestartInput();
                        }
                    }
                    break;

                case SplineState.Done:
                    JobPortal.Cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant, (PrimitiveBuffer)null);
                    ((LocalCommandHandlerBase)headsUpCursorMgr).AbortCommand();
                    JobPortal.SetCursorChanged();
                    SplineRestartInput();
                    // The current inputState is saved and the step is marked as having its values
                    // set.
                    savedInputState = inputState;
                    step.ValuesSet = true;

                    break;
            }
        }

        /// <summary>
        /// Delivers the collected points only when a handler exists and there are at least two
        /// points. The Bezier method gets a four-point start/control/control/end list, and every
        /// other method gets the points as collected.
        /// </summary>
        private void SplineCompleteInput(bool abort)
        {
            if (UDLRSplineCompleteHandler != null && userPointsArray != null && userPointsArray.Length > 1)
            {
                var splineInputMethod = displaySplineInputProperties.SplineProperties.InputMethod;
                switch (splineInputMethod)
                {
                    case DisplayProperties.SplineInputMethod.BezierSpline:
                        UDLRSplineCompleteHandler(GetBezierPoints3D(userPointsArray), abort);
                        break;

                    default:
                        udlrSplineCompleteHandler(GetCardinalPoints3D(userPointsArray), abort);
                        break;
                }
            }
        }

        /// <summary>
        /// Lifts each 2D point to Z 0, keeping the input order.
        /// </summary>
        private Point3DArray GetCardinalPoints3D(PointF[] points)
        {
            var point3DArray = new Point3DArray();
            for (var i = 0; i < points.Length; i++)
            {
                var point3D = new Point3D((FPoint)points[i], 0.0f);
                point3DArray.Add(point3D);
            }

            return point3DArray;
        }

        /// <summary>
        /// Returns four points: start, two control points and end. With two inputs, the controls
        /// lie at 1/3 and 2/3 of the segment's length along its line, giving a straight curve. The
        /// distance sign comes from the line direction's Y, or from its X when Y is zero. With
        /// three or more inputs, they are read as start, end, then controls. For example, A, B, C
        /// gives A, C, C, B, and points after index 3 are unused.
        /// </summary>
        private Point3DArray GetBezierPoints3D(PointF[] points)
        {
            var point3DArray = new Point3DArray();
            point3DArray.Add(new Point3D((FPoint)points[0], 0));
            if (points.Length == 2)
            {
                var line = new LineSeg((FPoint)points[0], (FPoint)points[1]);
                var line1 = new LineEq(line);
                float direction;
                if ((double) line1.LineDirection.Y == 0.0)
                {
                    direction = Math.Sign(line1.LineDirection.X);
                }
                else
                {
                    direction = Math.Sign(line1.LineDirection.Y);
                }

                var seg = line1.GetASegment((FPoint)points[0], (direction)*(line.Length()/3f));
                var seg2 = line1.GetASegment((FPoint)points[0], direction*(2f*line.Length()/3f));
                point3DArray.Add(new Point3D((FPoint)(PointF) seg.EndPoint, 0f));
                point3DArray.Add(new Point3D((FPoint)(PointF) seg2.EndPoint, 0f));
                point3DArray.Add(new Point3D((FPoint)points[1], 0f));
            }
            else
            {
                point3DArray.Add(new Point3D((FPoint)points[2], 0.0f));
                var point = points.Length < 4 ? points[2] : points[3];
                point3DArray.Add(new Point3D((FPoint)point, 0.0f));
                point3DArray.Add(new Point3D((FPoint)points[1], 0.0f));
            }

            return point3DArray;
        }

        /// <summary>
        /// Returns to the first-point stage in Spline mode and drops the start, the end and the
        /// collected points, so the next click begins a new spline.
        /// </summary>
        private void SplineRestartInput()
        {
            splineState = SplineState.FirstPoint;
            inputMode = InputMode.Spline;
            ClearStartingPoint();
            endingPoint = null;
            userPointsArray = null;
        }
        #endregion
    }
}
