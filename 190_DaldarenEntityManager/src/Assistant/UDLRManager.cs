/*
 * Runs the arc-drawing part of the UDLR input manager as a small state machine.
 * GetNextCommandStep_Done_Arc moves arcState from FirstPoint through SecondPoint and ThirdPoint to
 * Done, or to AbortCurrentArc, and stores the picks in startingPoint, axisPoint and endingPoint.
 * While the third point is being chosen, MouseMove_ArcSelectThirdPoint works out a target point
 * from the mouse, a fixed bulge offset or a snap. It passes that point to
 * SetCursorArcHeadsUpDisplay, which draws a preview arc or polyline on the shared JobPortal cursor
 * and sets up the heads-up display for the active arc input method. When an arc finishes, input
 * either restarts for another arc or restores the previous command and the area, linear or idle
 * mode it came from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Angles;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager.Assistant
{
    /// <summary>
    /// An interface that supports input of obvious points, lines, squares, and
    /// rectangles using four directions of up, down, left, and right (UDLR).
    /// The UDLR manager also supports continuational entity placement as well
    /// as Ortho on a perpendicular or at an angle (if actually doing opposite
    /// ortho's simultaneously)
    /// </summary>
    internal partial class UDLRManager : EntityManagerBase, IUDLRManager
    {
        #region Member Variables

        /// <summary>
        /// Diagonal headings in degrees, spaced 90 apart starting at 45 for north-east.
        /// </summary>
        private const float AngleNE = 45;
        private const float AngleNW = 135;
        private const float AngleSW = 225;
        private const float AngleSE = 315;


        // User Input State Variables
        private InputState inputState;
        /// <summary>
        /// When this area has at least one point, ArcRevertToPreviousStates goes back to area click
        /// input after an arc.
        /// </summary>
        private IArea workingArea;
        private UDLRManager.RectangleState rectangleState;
        /// <summary>
        /// Drives GetNextCommandStep_Done_Arc; ArcRestartInput sets it to FirstPoint, and
        /// ArcRevertToPreviousStates sets it to Done.
        /// </summary>
        private UDLRManager.ArcState arcState;
        private UDLRManager.SplineState splineState;
        /// <summary>
        /// First arc pick. When it is already set as arc input begins, the FirstPoint step skips
        /// prompting and goes straight to the second pick.
        /// </summary>
        private Point3D startingPoint;
        /// <summary>
        /// Second arc pick, the axis or center point depending on the input method;
        /// ArcRestorePreviousCommand and ArcRestartInput set it back to null.
        /// </summary>
        private FPoint axisPoint;
        /// <summary>
        /// Third arc pick. After a finished arc that keeps the command running, it becomes the next
        /// starting point so input chains on from the arc's end.
        /// </summary>
        private Point3D endingPoint;
        /// <summary>
        /// Set to the arc's start point when the first arc point is accepted.
        /// </summary>
        private FPoint firstPointOfRun;
        private string errorMessage;
        private Point3D lastMousePosition;
        private PointF[] userPointsArray;
        private LineSeg veryFirstLinearInputSegment;
        private Point3D veryFirstStartingPoint;
        private SnappingHelper snappingHelper;
        private bool oneMouseMoveReceived;

        // EndPoint Input Variables.
        private InputPointCollection inputPoints;

        // Current Command InputFlags
        private UDLRCommand currentCommand;
        /// <summary>
        /// Arc while arcs are being entered; ArcRevertToPreviousStates sets it back to AreaMode,
        /// LinearByPointMode or NoMode.
        /// </summary>
        private InputMode inputMode;
        /// <summary>
        /// Copied from inputState whenever an arc step finishes or is aborted and the command is
        /// released.
        /// </summary>
        private InputState savedInputState;
        private InputState lastInputState;
        private UDLRUserInputType currentInputType;
        private UDLRResultType endResultType;
        private double angleToHorizontal;
        private bool _originalHeadsUpDisplay;
        private PointF lastStartPoint;
        private PointF lastMidPoint;
        private bool constrainEllipse;
        // Dynamic input tracking
        private bool initiatingSkipGapMode;
        private Shared.DisplayProperties.XYOffsetProperties calcOffsetExtend;
        private IInteractiveSelectionManager interactiveSelectionManager;
        /// <summary>
        /// Arc code calls SetInteractive before writing heads-up values and AbortCommand when an
        /// arc reaches Done.
        /// </summary>
        private HeadsUpCursorManager headsUpCursorMgr;
        private bool allowContinuationAfterClose;
        private bool offsetDialogPopupRevered;

        private bool showAngleAsSlope;
        private bool enableSuppressAdditionalXYOffset;
        private bool disableXYOffsetDialog;
        private IPointOffsetStrategy pointOffsetStrategy;
        private LineEq lineEquation;

        private int xyDisplayCount;
        private PrimitiveBuffer tempBuffer;
        private IDisplayArcInputProperties displayArcInputProperties;
        private IDisplaySplineInputProperties displaySplineInputProperties;
        private bool inGapInputMode;
        private bool autoSetStartAtOriginInEmptyJob;

        private ArrayList linearAngles;
        private ArrayList closeAngles;

        private Shared.DrawingPrimitives.InteractiveCursorPrimitive.DrawType lastType;
        private bool lastSnapping;
        private UDLRLineSelectionInputEntityDetail lastLineSelection;
        private bool lastLineInvalid;

        // Delegate handlers in Assistant
        private UDLRInputCompletedDelegate udlrInputCompleteHandler;
        private UDLRSegmentCompletedDelegate udlrSegmentCompleteHandler;
        private UDLRMultiPointCompletedDelegate udlrMultiPointCompletedHandler;
        private UDLRInputFinalizedDelegate udlrInputFinalizedHandler;
        private UDLRRightMouseButtonAreaInputDelegate udlrRightMouseButtonDuringAreaInputHandler;
        private UDLRAreaCompletedDelegate udlrAreaCompleteHandler;
        private UDLRPolylineCompletedDelegate udlrPolylineCompleteHandler;
        private UDLRPointCompletedDelegate udlrPointCompleteHandler;
        private UDLRSideCompletedDelegate udlrSideCompleteHandler;
        private UDLRMoveInputCompletedDelegate udlrMoveInputCompleteHandler;
        private UDLRContinueInputStepDelegate udlrContinueInputStepHandler;
        private UDLRCountChangedDelegate udlrCountChangedHandler;
        private UDLRRectangleCompletedDelegate udlrRectangleCompleteHandler;
        private UDLRArcCompletedDelegate udlrArcCompleteHandler;
        private UDLRSplineCompletedDelegate udlrSplineCompleteHandler;

        private UDLROrthogonalLineCompletedDeleate udlrOrthogonalCompleteHandler;
        private UDLRSkipGapEnabledDelegate udlrSkipGapEnabledHandler;
        private UDLREntityInputBackspaceDelegate udlrEntityInputBackspaceHandler;
        private UDLRPoppingUpPointOffsetDialogDelegate udlrPoppingUpPointOffsetDialogHandler;
        private UDLRHandlingPointOffsetDialogDelegate udlrHandlingPointOffsetDialogHandler;
        private UDLRSkipGapEnabledDelegate udlrRepeatSkipGapEnabledHandler;
        private UDLRStartingPointSelectedDelegate udlrStartingPointSelectedHandler;
        private UDLRGetLinearInputEntityDelegate udlrGetLinearInputEntityHandler;
        private UDLRLinesCompleteDelegate udlrLinesCompleteHandler;
        private UDLRFlipDelegate udlrFlipHandler;
        private UDLRCenterDelegate udlrCenterHandler;
        private UDLRReversableCursor udlrReversableCursor;

        private UDLRSetPromptDelegate udlrSetPromptHandler;

        private HandleCommandStepUserResults handleCommandStepUserResults;
        
        private UpdateUICluesCallback uiCluesCallback;
        private ProcessPointCallback processPointCallback;

        #endregion Member Variables

        #region Designing Arcs

        /// <summary>
        /// Get the next command step for the Designing Arcs State.
        /// </summary>
        /// <param name="step"></param>
        private void GetNextCommandStep_Done_Arc(ref CommandStep step)
        {
            // allowPopPreviousCommand makes the end of this method return inputState to
            // ContinueInput and cycle the command. doneArc records that ArcCompleteInput left no
            // command active.
            bool allowPopPreviousCommand = false;
            bool doneArc = false;
            // Each case either stays in its state and re-prompts, or advances arcState. ThirdPoint
            // falls into Done through goto once an arc has been created.
            switch (arcState)
            {
                case UDLRManager.ArcState.FirstPoint:

                    // With ApplyOffsetFromSegment set, this case does nothing; the block after the
                    // switch seeds the points from the selected segment instead.
                    if (!DisplayArcInputProperties.InputOptions.HasFlag(ArcInputOptions.ApplyOffsetFromSegment))
                    {
                        step.ModelessGridStyle = new PropertyGridSingleObjectStyle("Arc", (DisplayPropertiesBase)DisplayArcInputProperties);
                        // The start pick ignores ortho and turns on start-point snapping;
                        // ArcInputSet2ndPointPrompt turns ortho back on for the second pick, and
                        // ArcRestorePreviousCommand turns both settings off.
                        this.JobPortal.SnappingAndSelectionSettings.IgnoreOrtho = true;
                        this.JobPortal.SnappingAndSelectionSettings.StartPointSnap = true;

                        // A start point carried over from earlier input is accepted at once. Axis
                        // and ending points are seeded at the start so the preview begins from a
                        // zero-length arc, and the state moves directly to SecondPoint.
                        if (startingPoint != null)
                        {
                            UpdateAxisPoint(this.StartingPoint);
                            UpdateEndingPoint(this.StartingPoint3D, false);
                            firstPointOfRun = StartingPoint;
                            SetUDLRArcCursor(this.StartingPoint);
                            ArcInputSet2ndPointPrompt(step);

                            arcState = UDLRManager.ArcState.SecondPoint;
                        }
                        else
                        {
                            step.Prompt = "Select the starting point of the Arc";
                        }
                    }

                    break;
                case UDLRManager.ArcState.SecondPoint:
                    // The second point counts only when both points exist and lie farther apart
                    // than Tol3D; otherwise the prompt is shown again and the state stays
                    // SecondPoint.
                    step.ModelessGridStyle = new PropertyGridSingleObjectStyle("Arc", (DisplayPropertiesBase)DisplayArcInputProperties);
                    if (StartingPoint != null && axisPoint != null && !StartingPoint.Equal(axisPoint, Daldaren.Geometry.Tolerances.Tol3D))
                    {
                        // redoInfo carries only the Control-key flag, so the preview built for the
                        // third pick uses the same direction choice that mouse moves will use.
                        UserInput redoInfo = new UserInput();
                        if ((Control.ModifierKeys & Keys.Control) != 0)
                            redoInfo.Details |= UserInput.InputDetails.ControlIsDown;


                        this.SetUDLRArcCursor(StartingPoint, axisPoint, EndingPoint, redoInfo);
                        ArcInputSet3rdPointPrompt(step);

                        // Just proceed onto the third point.
                        arcState = UDLRManager.ArcState.ThirdPoint;
                    }
                    else
                    {
                        ArcInputSet2ndPointPrompt(step);
                    }
                    break;
                case UDLRManager.ArcState.ThirdPoint:
                    // The third pick is rejected, and the prompt repeated, when any point is
                    // missing, the start equals the axis, the axis equals the end, or the method
                    // is BulgeDistance and the start equals the end.
                    if (StartingPoint == null || axisPoint == null || endingPoint == null ||
                        StartingPoint.Equal(axisPoint, Daldaren.Shared.Units.ToleranceDistance) ||
                        (DisplayArcInputProperties.ArcProperties.InputMethod == ArcInputMethod.BulgeDistance &&
                         StartingPoint.Equal(EndingPoint, Daldaren.Shared.Units.ToleranceDistance)) ||
                        axisPoint.Equal(EndingPoint, Daldaren.Shared.Units.ToleranceDistance))
                    {
                        ArcInputSet3rdPointPrompt(step);
                    }
                    else
                    {
                        // Holding Control at the moment of the click asks ArcCompleteInput to
                        // bridge.
                        bool performBridge = (Control.ModifierKeys & Keys.Control) != 0;
                        ArcCompleteInput(StartingPoint, axisPoint, EndingPoint, performBridge);
                        // ArcCompleteInput setting currentCommand to NoCommand means the arc ended
                        // the command, so Done will not revert to the earlier states.
                        doneArc = (currentCommand == UDLRCommand.NoCommand);
                        if (doneArc || endingPoint == null)
                            goto case UDLRManager.ArcState.Done;

                        // The arc end becomes the new start, with Entity style, so the next piece
                        // of input chains from it.
                        UpdateStartingPoint(endingPoint, false, UDLRManager.LinearInputPoint.PointStyle.Entity);
                        goto case UDLRManager.ArcState.Done;
                    }
                    break;
                // Unlike Done, an abort does not call headsUpCursorMgr.AbortCommand or set
                // ValuesSet, and when not repeating it always reverts to the earlier states.
                case UDLRManager.ArcState.AbortCurrentArc:
                    JobPortal.Cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant, null);
                    JobPortal.SetCursorChanged();
                    // RepeatCommand keeps the user in arc input for another arc instead of handing
                    // control back.
                    if (DisplayArcInputProperties.InputOptions.HasFlag(ArcInputOptions.RepeatCommand))
                    {
                        ArcRestartInput();
                    }
                    else
                    {
                        ArcRestorePreviousCommand(step);
                        ArcRevertToPreviousStates();
                        savedInputState = inputState;
                        allowPopPreviousCommand = true;
                    }
                    break;
                // Clears the preview, ends the heads-up session, and then restarts or hands back
                // control.
                case UDLRManager.ArcState.Done:
                    JobPortal.Cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant, null);
                    headsUpCursorMgr.AbortCommand();
                    JobPortal.SetCursorChanged();
                    if (DisplayArcInputProperties.InputOptions.HasFlag(ArcInputOptions.RepeatCommand))
                    {
                        ArcRestartInput();
                    }
                    else
                    {
                        ArcRestorePreviousCommand(step);
                        // This break leaves the whole switch. It skips the revert and the three
                        // assignments after the else, so inputState is not set to ContinueInput in
                        // this case.
                        if (CheckForCloseArea() || doneArc)
                            break;
                        ArcRevertToPreviousStates();
                    }
                    savedInputState = inputState;
                    allowPopPreviousCommand = true;
                    step.ValuesSet = true;
                    break;
            }
            // This block runs after the switch in any state. It reads the first selected item, so
            // at least one item must be selected. The closest selected segment supplies the start
            // point (at z = 0) and the axis point, the input options are replaced by SetArcLength
            // alone, and the state jumps to ThirdPoint.
            if (DisplayArcInputProperties.InputOptions.HasFlag(ArcInputOptions.ApplyOffsetFromSegment))
            {

                HitTestDetail selectedDetail = JobPortal.Job.SelectedItems.GetAt(0);

                // These locals have the same names as fields. The Update calls copy them into
                // manager state, and the cursor call below reads the field through this.
                Point3D startingPoint =
                    new Point3D(selectedDetail.ClosestSelectedSegment.StartPoint.Point2D(), 0);
                PointF axisPoint = selectedDetail.ClosestSelectedSegment.EndPoint.Point2D();

                UpdateStartingPoint(startingPoint, false, LinearInputPoint.PointStyle.Entity);
                UpdateAxisPoint((FPoint) axisPoint);


                step.ModelessGridStyle = new PropertyGridSingleObjectStyle("Arc", (DisplayPropertiesBase)DisplayArcInputProperties);

                DisplayArcInputProperties.InputOptions = ArcInputOptions.SetArcLength;

                SetUDLRArcCursor(StartingPoint, EndingPoint, this.axisPoint, default);

                ArcInputSet3rdPointPrompt(step);
                arcState = UDLRManager.ArcState.ThirdPoint;
            }

            // Set only by the abort path and the Done paths that did not break early.
            if (allowPopPreviousCommand)
            {
                inputState = UDLRManager.InputState.ContinueInput;
                step.CycleCommand = true;
            }
        }


        /// <summary>
        /// Handles mouse move messages while the third point of an arc is
        /// being selected. It updates the cursor and returns true.
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool MouseMove_ArcSelectThirdPoint(UserInput info)
        {
           
           
            // Starts from the raw mouse position; the branches below may replace it with a
            // constrained or snapped point.
            FPoint newPt = (FPoint)info.Point;
           
            // The cursor is fully reset and inputPoints cleared on every move, then made visible
            // and snapping-ready again, so no earlier preview is left behind.
            CleanupCursor();
            
            JobPortal.Cursor.Visible = true;
            JobPortal.Cursor.Snapped = false;
            JobPortal.Cursor.WantSnapping = true;
        

            // Control with BulgeDistance fixes the bulge. The point is set where the chord's
            // perpendicular bisector meets the chord shifted by OffsetDistance toward the mouse's
            // side. For a chord from (0,0) to (10,0) with offset 2, the point is x = 5, moved 2
            // units to that side. Snapping is skipped in this branch.
            if ((info.Details & UserInput.InputDetails.ControlIsDown) != 0 &&
                DisplayArcInputProperties.ArcProperties.InputMethod == ArcInputMethod.BulgeDistance)
            {
                LineSeg startCenterLine = new LineSeg(StartingPoint, axisPoint);
                LineSeg offSetLine;

                if (startCenterLine.IsLeft(newPt))
                {
                    offSetLine = startCenterLine.ShiftLeft(DisplayArcInputProperties.ArcProperties.OffsetDistance);
                }
                else
                {
                    offSetLine = startCenterLine.ShiftRight(DisplayArcInputProperties.ArcProperties.OffsetDistance);
                }

                startCenterLine.PerpendicularBisector().Intersect(offSetLine, ref newPt);
            }
            else if (SnappingHelper.MouseMove(info) && JobPortal.Cursor.Snapped)
            {
                newPt = (FPoint)JobPortal.Cursor.WorldSnapOrig;
            }

            SetCursorArcHeadsUpDisplay(newPt, StartingPoint, axisPoint, info);

            JobPortal.SetCursorChanged();

            return true;
        }

        /// <summary>
        /// Resets the shared cursor to invisible, with no snapping, no draw type, no assistant
        /// preview, no heads-up info and no anchors, and clears inputPoints. Callers that want a
        /// visible cursor afterwards must set it up again.
        /// </summary>
        private void CleanupCursor()
        {
            InteractiveCursorPrimitive cursor = JobPortal.Cursor;
            cursor.Visible = false;
            cursor.WantSnapping = false;
            cursor.CursorType = InteractiveCursorPrimitive.DrawType.None;
            cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant, null);
            cursor.HeadsUpInfo = null;
            cursor.DefinedAnchorPoints = null;
            cursor.SnapTypeCursor = Primitive.SnapType.None;
            inputPoints.Clear();
            JobPortal.SetCursorChanged();
        }

        /// <summary>
        /// Sets up the heads up display on the cursor for the Arc Tool.
        /// </summary>
        /// <param name="targetPoint"></param>
        /// <param name="firstPoint"></param>
        /// <param name="secondPoint"></param>
        private void SetCursorArcHeadsUpDisplay(FPoint targetPoint, FPoint firstPoint, FPoint secondPoint,
            UserInput info)
        {
            // Nothing is drawn until both the first and the second point are known.
            if (firstPoint != null && secondPoint != null)
            {
                // Holding Control reverses the arc direction passed to CreateArcSeg.
                bool clockwise = (info.Details & UserInput.InputDetails.ControlIsDown) != 0;
                ArcSeg arc = CreateArcSeg(firstPoint, secondPoint, targetPoint,DisplayArcInputProperties.ArcProperties, clockwise);
                // The chord runs from the second point back to the first and sets the length of
                // the footprint below.
                LineSeg chord = new LineSeg(secondPoint, firstPoint);

                // The footprint is the line from the second point toward the target, stretched by
                // the chord length minus its own length. With a chord of 10 and a target 4 away,
                // it grows by 6 and ends 10 from the second point in the target's direction.
                LineSeg crossLineFootPrint = new LineSeg(secondPoint, targetPoint);
                FPoint  crossPointerFootprintNonSnap = targetPoint;
                // When the target sits on the second point there is no direction, and no preview
                // or heads-up display is set.
                if (crossLineFootPrint.Length() > 0f)
                {
                    LineSeg crossLineFootPrintExtended = crossLineFootPrint.ExtendEndByLength((chord.Length() - crossLineFootPrint.Length()));
                    crossPointerFootprintNonSnap =  Daldaren.Geometry.FPoint.NewInstance(crossLineFootPrintExtended.EndPoint.X, crossLineFootPrintExtended.EndPoint.Y);

                    // When CreateArcSeg gives no arc, the cursor keeps the cleared state from
                    // CleanupCursor.
                    if (arc != null)
                    {
                        Mask mask = Types.MaskDetail(FamilyType.Truss, UDLRInputLineIDs.InputLine);
                        PrimitiveBuffer primBuf = new PrimitiveBuffer();
                        // Stays true for segmented previews; only the plain-arc branch recomputes
                        // it.
                        bool counterClockwise = true;
                       

                        // Segmented arcs preview as a polyline, split by segment length or by
                        // segment count. The footprint then moves to the polyline's last point so
                        // the heads-up line ends where the arc ends.
                        if (DisplayArcInputProperties.ArcProperties.UseSegments)
                        {
                            IEnumerable<FPoint> points;
                            if (DisplayArcInputProperties.ArcProperties.SegmentAllocation == ArcSegmentAllocationType.LengthBased)
                            {
                                points = arc.ToPoints(DisplayArcInputProperties.ArcProperties.SegmentLength, UDLRInputMin);
                            }
                            else
                            {
                                points = arc.ToPoints(DisplayArcInputProperties.ArcProperties.SegmentQuantity, UDLRInputMin);
                            }
                            crossPointerFootprintNonSnap = points.Last();

                            // The polyline is closed when the arc's start and end coincide within
                            // ToleranceDistance.
                            bool closed =arc.StartPoint.Equal(arc.EndPoint, Daldaren.Shared.Units.ToleranceDistance);
                            PolyLine PolyLineToCursor = new PolyLine(mask, points, closed);
                            primBuf.Add(PolyLineToCursor);
                        }
                        else
                        {
                            // The Arc primitive takes degrees, so the radian start and sweep are
                            // scaled by 180/π; a sweep of π/2 becomes 90.
                            Arc arcToCursor =
                                new Arc(mask, new PointF(arc.XCenter, arc.YCenter), arc.Radius,
                                    (float) (arc.StartAngle * (180.0 / Math.PI)), (float) (arc.SweepAngle * (180.0 / Math.PI)));
                            // True when the sweep in degrees is negative; the angular heads-up
                            // branches below pass this value as ClockwiseAngle.
                            counterClockwise = arcToCursor.SweepAngle < 0f;
                            primBuf.Add(arcToCursor);

                        }
                       

                        // Each input method shows different heads-up lines and values, but all of
                        // them put primBuf in the assistant section as the arc preview.
                        switch (DisplayArcInputProperties.ArcProperties.InputMethod)
                        {
                            // Displays the bulge height as a line from the chord midpoint, along
                            // the chord's perpendicular, to the level of the target. For a chord
                            // (0,0)–(10,0) and target (7,3), the midpoint is (5,0), parallelPoint
                            // is (5,3) and the distance shown is 3.
                            case ArcInputMethod.BulgeDistance:
                                LineSeg perpendicularBisector = new LineSeg(firstPoint, secondPoint);
                                
                                FPoint cursorBulge = perpendicularBisector.MidPoint;
                                LineEq bulgeThrough = new LineEq(perpendicularBisector);
                                LineEq bulgeThroughPerpendicular = bulgeThrough.Perpendicular(cursorBulge);
                                LineEq worldParallelThruStart = bulgeThrough.ParallelPoint(targetPoint);
                                FPoint parallelPoint = bulgeThroughPerpendicular.Intersect(worldParallelThruStart);
                                List<LineSeg> bulgeHUDlineSeg =  new List<LineSeg>();

                                bulgeHUDlineSeg.Add(new LineSeg(cursorBulge, parallelPoint));
                                // CleanupCursor set HeadsUpInfo to null, so each branch calls
                                // SetInteractive before writing heads-up values.
                                this.headsUpCursorMgr.SetInteractive();
                                InteractiveCursorPrimitive cursor0 = JobPortal.Cursor;
                                cursor0.HeadsUpInfo.HeadsUpDisplayType = HeadsUpDisplayInfo.Type.Linear;
                                cursor0.HeadsUpInfo.DisplayedValueTypes = HeadsUpDisplayInfo.ValueType.Distance;
                                cursor0.HeadsUpInfo.CurrentEditValueType = HeadsUpDisplayInfo.ValueType.Distance;
                                cursor0.HeadsUpInfo.DrawDimensionDetails = false;

                                cursor0.HeadsUpInfo.HeadsUpDisplayLines = bulgeHUDlineSeg.ToArray();
                                cursor0.WorldPointStart = cursorBulge;
                                cursor0.WorldPointEnd = parallelPoint;
                                cursor0.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant,
                                    primBuf);
                                JobPortal.SetCursorChanged();
                                break;
                            // Shows the angle and length between the chord and the footprint, both
                            // measured from the second point, with no value editable.
                            case ArcInputMethod.StartAngleSweepAngle:
                                List<LineSeg> lineSegments = new List<LineSeg>();
                                lineSegments.Add(new LineSeg(secondPoint, firstPoint));
                                lineSegments.Add(new LineSeg(secondPoint, crossPointerFootprintNonSnap));
                                this.headsUpCursorMgr.SetInteractive();
                                InteractiveCursorPrimitive cursor1 = JobPortal.Cursor;
                                cursor1.HeadsUpInfo.HeadsUpDisplayType = HeadsUpDisplayInfo.Type.Angular;
                                cursor1.HeadsUpInfo.DisplayedValueTypes = HeadsUpDisplayInfo.ValueType.Angle |
                                                                          HeadsUpDisplayInfo.ValueType.Length;
                                cursor1.HeadsUpInfo.CurrentEditValueType = HeadsUpDisplayInfo.ValueType.None;
                                cursor1.HeadsUpInfo.ClockwiseAngle = counterClockwise;
                                cursor1.HeadsUpInfo.DrawDimensionDetails = false;
                                cursor1.HeadsUpInfo.HeadsUpDisplayLines = lineSegments.ToArray();
                                cursor1.WorldPointStart = secondPoint;
                                cursor1.WorldPointEnd = crossPointerFootprintNonSnap;
                                cursor1.CursorType = InteractiveCursorPrimitive.DrawType.None;

                                cursor1.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant,
                                    primBuf);
                                JobPortal.SetCursorChanged();
                                break;
                            // Uses the same two lines as the angle method, but shows the radius
                            // and makes it the editable value.
                            case ArcInputMethod.StartPointCenterPointDistance:
                                List<LineSeg> lineSegmentsDistance = new List<LineSeg>();
                                lineSegmentsDistance.Add(new LineSeg(secondPoint, firstPoint));
                                lineSegmentsDistance.Add(new LineSeg(secondPoint, crossPointerFootprintNonSnap));
                                this.headsUpCursorMgr.SetInteractive();
                                InteractiveCursorPrimitive cursorDistance = JobPortal.Cursor;

                                cursorDistance.HeadsUpInfo.HeadsUpDisplayType = HeadsUpDisplayInfo.Type.Angular;
                                cursorDistance.HeadsUpInfo.DisplayedValueTypes = HeadsUpDisplayInfo.ValueType.Radius;
                                cursorDistance.HeadsUpInfo.CurrentEditValueType = HeadsUpDisplayInfo.ValueType.Radius;
                                cursorDistance.HeadsUpInfo.ClockwiseAngle = counterClockwise;
                                cursorDistance.HeadsUpInfo.DrawDimensionDetails = false;
                                cursorDistance.HeadsUpInfo.HeadsUpDisplayLines = lineSegmentsDistance.ToArray();
                                cursorDistance.WorldPointStart = secondPoint;
                                cursorDistance.WorldPointEnd = crossPointerFootprintNonSnap;
                                cursorDistance.CursorType = InteractiveCursorPrimitive.DrawType.None;
                                cursorDistance.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant,
                                    primBuf);
                                JobPortal.SetCursorChanged();
                                break;
                            // Other methods show a linear dimension from the second point to the
                            // footprint, with no extra heads-up lines.
                            default:
                                this.headsUpCursorMgr.SetInteractive();
                                InteractiveCursorPrimitive cursor = JobPortal.Cursor;
                                cursor.HeadsUpInfo.HeadsUpDisplayType = HeadsUpDisplayInfo.Type.Linear;
                                cursor.HeadsUpInfo.HeadsUpDisplayLines = null;
                                cursor.HeadsUpInfo.CurrentEditValueType = HeadsUpDisplayInfo.ValueType.None;
                                cursor.HeadsUpInfo.DrawDimensionDetails = true;
                                cursor.CursorType = InteractiveCursorPrimitive.DrawType.Linear;
                                cursor.WorldPointStart = secondPoint;
                                cursor.WorldPointEnd = crossPointerFootprintNonSnap;
                                cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant,
                                    primBuf);
                                JobPortal.SetCursorChanged();
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns to the original command with which we started once an ARC entity is created.
        /// </summary>
        private void ArcRestorePreviousCommand(CommandStep step)
        {
            // Undoes the snapping settings that the first-point step turned on for arc input.
            this.JobPortal.SnappingAndSelectionSettings.IgnoreOrtho = false;
            this.JobPortal.SnappingAndSelectionSettings.StartPointSnap = false;
            axisPoint = null;
            step.ModelessGridStyle = null;
            // Routes back to the previously routed undoable command and asks the framework to
            // cycle to it by name with no prompt.
            JobPortal.PreviouslyRoutedCommand = JobPortal.PreviouslyRoutedUndoableCommand;
            step.CommandName = JobPortal.PreviouslyRoutedCommand.CommandName;
            step.Prompt = null;
            step.CycleCommand = true;
            // When a start point remains, such as an arc end carried forward, the UDLR cursor is
            // re-created there with snapping allowed and values cleared.
            if (startingPoint != null)
            {
                SetUDLRCursor(StartingPoint, drawType, true /* Allow snapping */, true /*Clear values */);
            }
        }

        /// <summary>
        /// Picks the mode to return to. Area input wins when the working area has points, then
        /// linear point input when LinearInputPoints exists, and otherwise no command. Input and
        /// arc state are marked Done in every case.
        /// </summary>
        private void ArcRevertToPreviousStates()
        {
            if (workingArea != null &&
                workingArea.NumPoints() > 0)
            {
                currentCommand = UDLRCommand.ClickPoint;
                inputMode = InputMode.AreaMode;
            }
            else if (LinearInputPoints != null)
            {
                currentCommand = UDLRCommand.SelectEndPoint;
                inputMode = InputMode.LinearByPointMode;
            }
            else
            {
                currentCommand = UDLRCommand.NoCommand;
                inputMode = InputMode.NoMode;
            }

            inputState = UDLRManager.InputState.Done;
            arcState = UDLRManager.ArcState.Done;
        }

        /// <summary>
        /// Restart input for a new entity.
        /// </summary>
        private void ArcRestartInput()
        {
            // Clearing all three points means the next FirstPoint step prompts for a fresh start
            // instead of chaining from the last arc.
            arcState = UDLRManager.ArcState.FirstPoint;
            inputMode = InputMode.Arc;
            ClearStartingPoint();
            axisPoint = null;
            endingPoint = null;
        }

        /// <summary>
        /// Every method listed here turns ortho back on for the second pick; any other method
        /// leaves the prompt and ortho setting unchanged.
        /// </summary>
        private void ArcInputSet2ndPointPrompt(CommandStep step)
        {
            if (DisplayArcInputProperties.ArcProperties.InputMethod == ArcInputMethod.StartPointBulgePointEndPoint)
            {
                this.JobPortal.SnappingAndSelectionSettings.IgnoreOrtho = false;
                step.Prompt = Strings.Text(Strings.ID.ArcPrompt2_2);
            }
            else if (DisplayArcInputProperties.ArcProperties.InputMethod == ArcInputMethod.BulgeDistance)
            {
                this.JobPortal.SnappingAndSelectionSettings.IgnoreOrtho = false;
                step.Prompt = Strings.Text(Strings.ID.ArcPrompt3_1);
            }
            else if (DisplayArcInputProperties.ArcProperties.InputMethod == ArcInputMethod.StartAngleSweepAngle ||
                     DisplayArcInputProperties.ArcProperties.InputMethod == ArcInputMethod.StartPointCenterPointDistance)
            {
                this.JobPortal.SnappingAndSelectionSettings.IgnoreOrtho = false;
                step.Prompt = Strings.Text(Strings.ID.ArcPrompt2_3);
            }
        }

        /// <summary>
        /// The third pick always ignores ortho. The prompt depends on the method, and
        /// BulgeDistance, center-distance and the remaining two methods each get their own string.
        /// </summary>
        private void ArcInputSet3rdPointPrompt(CommandStep step)
        {
            this.JobPortal.SnappingAndSelectionSettings.IgnoreOrtho = true;
            if (DisplayArcInputProperties.ArcProperties.InputMethod == ArcInputMethod.BulgeDistance)
            {
                step.Prompt = Strings.Text(Strings.ID.ArcPrompt3_3);
            }
            else if (DisplayArcInputProperties.ArcProperties.InputMethod == ArcInputMethod.StartPointCenterPointDistance)
            {
                step.Prompt = Strings.Text(Strings.ID.ArcPrompt3_2);
            }
            else if (DisplayArcInputProperties.ArcProperties.InputMethod == ArcInputMethod.StartPointBulgePointEndPoint ||
                     DisplayArcInputProperties.ArcProperties.InputMethod == ArcInputMethod.StartAngleSweepAngle)
            {
                step.Prompt = Strings.Text(Strings.ID.ArcPrompt3_1);
            }
        }
        #endregion
    }
}
