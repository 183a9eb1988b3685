/*
 * Handles mouse clicks and toolbar commands for UDLR input, moving a state machine kept in the
 * shared fields inputMode, inputState, lastInputState and currentCommand. Each MouseButton* method
 * snaps or picks the clicked point or line, updates the starting or ending point, and sets the
 * next state; it returns true when it used the click and false when nothing usable was found. Ctrl
 * or the middle button can divert a click into an offset state, and the state and selection are
 * saved first so the offset step can resume from them. The right button finishes or aborts the
 * current input according to inputMode. RouteCommand maps palette commands onto the same fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Daldaren.Shared;
using Daldaren.Shared.ExceptionSupport;
using Daldaren.Shared.ImportMode;
using Daldaren.Shared.Input;
using Daldaren.Prompt;
using Daldaren.Interfaces;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Geometry;
using Utilities.Collections;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Share;
using DaldarenXYOffsetProperties = Daldaren.Shared.DisplayProperties.XYOffsetProperties;
using Daldaren.ServiceInterfaces.Share.WindowsEvents.Args.Tools;
using Daldaren.ServiceInterfaces.Detail;

namespace Daldaren.EntityManager.Assistant
{
    #region UDLRManager class

    /// <summary>
    /// UDLRManager service.
    /// </summary>
    internal partial class UDLRManager : EntityManagerBase, IUDLRManager, IUDLRManagerInternal
    {
        /// <summary>
        /// Joins a newly picked line to the chain in linearInputEntities, which must not be empty
        /// because the last entry is read by index. If the two infinite lines are parallel, only
        /// lastLineInvalid is set and no entity is added. Otherwise the previous segment is cut at
        /// the intersection, and a new segment starts at that corner.
        /// </summary>
        private void HandleSelectNextLine(UDLRLineSelectionInputEntityDetail selectedDetail)
        {
            UDLRLinearInputEntity defLine = linearInputEntities[(linearInputEntities.Count - 1)];
            LineEq prevLine = new LineEq(defLine.DefinedInputSegment);
            LineEq selectedLine = new LineEq(selectedDetail.ClosestSelectedSegment.LineSeg2D());

            // Parallel lines have no corner to meet at, so the chain is left unchanged and the
            // flag records the rejected pick.
            if (prevLine.IsParallel(selectedLine))
            {
                lastLineInvalid = true;
            }
            else
            {
                FPoint intersect;
                // The parallel case was excluded above, so the intersection point is used without
                // checking the return value.
                prevLine.Intersect(selectedLine, out intersect);
                // The first segment has no earlier corner, so the side of the intersection that it
                // keeps is decided by where the user originally clicked on it.
                if (defLine.IsFirstEntity)
                {
                    UDLRLineSelectionInputEntityDetail defLineDetail = defLine.InputDetail as UDLRLineSelectionInputEntityDetail;
                    // The original pick is projected onto the line to decide which part to keep.
                    // Example: the line runs (0,0)-(10,0) and meets the new line at (4,0). A pick
                    // at (8,1) projects to (8,0). That point lies on seg2 ((10,0)-(4,0)) but not
                    // on seg1 ((0,0)-(4,0)), so seg2 is kept.
                    FPoint proj = prevLine.Project(defLineDetail.RequestedSelectionPoint.Point2D());
                    LineSeg seg1 = new LineSeg(defLine.DefinedInputSegment[0], intersect);
                    LineSeg seg2 = new LineSeg(defLine.DefinedInputSegment[1], intersect);
                    // When the projection lies on both parts or on neither, seg1, which keeps the
                    // original start point, is the default.
                    if (seg2.PointOn(proj) && !seg1.PointOn(proj))
                    {
                        defLine.DefinedInputSegment = seg2;
                    }
                    else
                    {
                        defLine.DefinedInputSegment = seg1;
                    }
                }
                else
                {
                    // Later segments already start at the previous corner, so only their end is
                    // moved to the new corner, in place.
                    defLine.DefinedInputSegment[1] = intersect;
                }
                
                // The segment was replaced or changed in place, so the parent is told about the
                // geometry change.
                defLine.Parent.EntityChanged(defLine, EntityChangeType.Geometry);

                UDLRLinearInputEntity entity;
                // The new segment runs from the shared corner to an end point derived from the
                // current pick. Its end is moved again when the next line is picked.
                FPoint nextPoint = CalculateNextLineSelectionEndPoint(selectedDetail, intersect);
                LineSeg seg = new LineSeg(intersect, nextPoint);
                udlrGetLinearInputEntityHandler(selectedDetail, seg, false, out entity);
                linearInputEntities.Add(entity);
                ((IJobPortal)JobPortal).CurrentContainer.AddEntity(entity);

                ((IJobPortal)JobPortal).Job.SetJobChanged();
            }
        }

        /// <summary>
        /// Returns true whenever a line was snapped, including a parallel pick that
        /// HandleSelectNextLine rejects. States other than the three branches below consume the
        /// click without doing anything.
        /// </summary>
        private bool MouseButtonSelectLine(UserInput info)
        {
            UDLRLineSelectionInputEntityDetail selectedDetail;
            if(LineSelection(info, out selectedDetail))
            {
                // The flag is cleared before handling, so it reflects only this pick.
                lastLineInvalid = false;
                if (UserWantsOffsetDialogForLineInput(info))
                {
                    // Pops-up the offset dialog when the Ctrl key is held.
                    lastInputState = inputState;
                    // The selection is kept so that the offset step can build the line from it
                    // after the dialog.
                    lastLineSelection = selectedDetail;
                    inputState = InputState.DoOffset;
                    currentCommand = UDLRCommand.OffsetLine;
                }
                else if (inputState == InputState.DoSelectFirstLine)
                {
                    HandleSelectFirstLine(selectedDetail);
                }
                else if (inputState == InputState.DoSelectNextLine)
                {
                    HandleSelectNextLine(selectedDetail);
                }
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Succeeds only when the job holds entities and a line snaps under the cursor. Both the
        /// mouse position and the snapped 2D segment are lifted to z = 0. On failure,
        /// selectedDetail is null.
        /// </summary>
        private bool LineSelection(UserInput info, out UDLRLineSelectionInputEntityDetail selectedDetail)
        {
            if (((IEntityParent)JobPortal.Job).Entities.Any())
            {
                LineSeg segment = null;
                EntitySegment entitySeg = null;
                bool snap = SnappingHelper.GetSnapLine(info, JobPortal, Mask.MinusOne, null, true, out segment, out entitySeg);

                if (snap)
                {
                    selectedDetail = new UDLRLineSelectionInputEntityDetail(new Point3D(info.MousePosition, 0), new LineSeg3D(new Point3D(segment[0], 0), new Point3D(segment[1], 0)));
                    return true;
                }
            }
            selectedDetail = null;
            return false;
        }

        /// <summary>
        /// Starts from the raw 3D pick. In non-3D views it replaces that pick with the snapped 2D
        /// point, projected onto LineEquation when a constraining line is set, and places it at z =
        /// 0. If snapping fails in 2D, the raw point is kept. The result depends only on whether
        /// the final point is non-null.
        /// </summary>
        private bool GetSnappedUserInputPoint(UserInput info, out Point3D snapWorldPt)
        {
            bool is3d = info.ViewType == ViewType.View3D;
            snapWorldPt = info.Pt3D;
            FPoint tempPt = null;
            if (!is3d && SnappingHelper.MouseButton(info, out tempPt))
            {
                if (LineEquation != null)
                {
                    tempPt = LineEquation.Project(tempPt);
                }
                snapWorldPt = new Point3D(tempPt, 0);
            }

            return snapWorldPt != (Point3D)null;
        }

        private bool MouseButtonSelectStartingPoint(UserInput info)
        {
            Point3D snapWorldPt;
            if (GetSnappedUserInputPoint(info, out snapWorldPt))
            {
                // The snapped point is recorded before the handler below can adjust it.
                veryFirstStartingPoint = snapWorldPt;
                // A new run of linear points begins with this click, so points from any earlier
                // run are dropped.
                LinearInputPoints.Clear();
                if (inputMode == InputMode.LinearByPointMode && UDLRStartingPointSelectedHandler != null)
                {
                    FPoint pt = snapWorldPt.Point2D();
                    // The handler receives the point by reference and may move it, and the
                    // adjusted point is the one used from here on.
                    UDLRStartingPointSelectedHandler(ref pt);
                    snapWorldPt = new Point3D(pt, 0);
                }

                UpdateStartingPoint(snapWorldPt, true, UDLRManager.LinearInputPoint.PointStyle.Entity);
                this.firstPointOfRun = StartingPoint;
                // If an offset is wanted, the helper has already switched inputState to an offset
                // state, so the mode-specific setup and the Done state below are skipped.
                if (UserWantsOffsetForPointInput(info, false))
                {
                    return true;
                }

                switch (inputMode)
                {
                    case InputMode.AreaMode:
                        // In area mode each click becomes a vertex of workingArea, and listeners
                        // are told the new vertex count.
                        currentCommand = UDLRCommand.ClickPoint;

                        // Add the point to the working area
                        workingArea.AddPoint(startingPoint);

                        if (udlrCountChangedHandler != null)
                        {
                            udlrCountChangedHandler(workingArea.NumPoints());
                        }
                        break;

                    case InputMode.LinearByPointMode:

                        // In linear mode the next click is expected to be the end of the vector.
                        currentCommand = UDLRCommand.SelectEndPoint;
                        if (udlrCountChangedHandler != null)
                        {
                            udlrCountChangedHandler(LinearInputPoints.Count);
                        }
                        break;
                }


                SetUDLRCursor(StartingPoint, DrawType, true, true);

                // Done marks this click as fully handled.
                inputState = InputState.Done;
                return true;
            }
            return false;
        }

        private bool MouseButtonClickPoint(UserInput info)
        {
            Point3D snapWorldPt;
            if (GetSnappedUserInputPoint(info, out snapWorldPt))
            {
                UpdateStartingPoint(snapWorldPt, true, UDLRManager.LinearInputPoint.PointStyle.Entity);
                // The snapped click is stored, and the previous state is saved before the offset
                // check so that an offset step can return to it.
                lastMousePosition = snapWorldPt;

                lastInputState = inputState;

                if (UserWantsOffsetForPointInput(info, false))
                {
                    return true;
                }

                // AddPoint tells the state machine to commit the clicked point.
                inputState = InputState.AddPoint;
                return true;
            }
            return false;
        }

        private bool MouseButtonSelectEndPoint(UserInput info)
        {
            Point3D snapWorldPt;
            if (GetSnappedUserInputPoint(info, out snapWorldPt))
            {
                // The ending point is updated before the offset check, so the dialog works from
                // the end that was just picked.
                UpdateEndingPoint(snapWorldPt, false);

                // The call passes endingOffset = true. If no offset is wanted, the helper leaves
                // inputState at CloseUDLRVector. ignoreCtrl = true means the middle-button
                // shortcut is not taken here.
                if (!UserWantsOffsetForPointInput(info, true, true))
                {
                    lastInputState = inputState;
                    // A valid length replaces CloseUDLRVector with AddPoint. A too-short vector
                    // keeps CloseUDLRVector, and the saved lastInputState is that same value.
                    if (IsDistanceBetweenPointsValid(startingPoint, snapWorldPt))
                    {
                        lastMousePosition = snapWorldPt;
                        inputState = InputState.AddPoint;
                    }
                }

                return true;
            }
            return false;
        }

        private bool MouseButtonCreatePointORInputVector(UserInput info)
        {
            Point3D snapWorldPt;
            if (GetSnappedUserInputPoint(info, out snapWorldPt))
            {
                // In skip-gap mode the click is a displacement vector, and it is offered to the
                // offset dialog before completion. In this case the starting point is not updated.
                if (currentCommand == UDLRCommand.InputVector && inputMode == InputMode.SkipGapMode)
                {
                    if (UserWantsOffsetForPointInput(info, false))
                    {
                        return true;
                    }
                    SkipGapInputComplete(new Vector3D(snapWorldPt), false);
                }
                else
                {
                    // In the other cases the clicked point becomes the starting point before the
                    // offset check, so the offset uses it as its base.
                    UpdateStartingPoint(snapWorldPt, true, UDLRManager.LinearInputPoint.PointStyle.Entity);
                    if (UserWantsOffsetForPointInput(info, false))
                    {
                        return true;
                    }
                    if (currentCommand == UDLRCommand.InputVector && inputMode == InputMode.MoveMode)
                    {
                        UDLRMoveInputCompleteHandler(new Vector3D(startingPoint), false);
                    }
                    else
                    {
                        UDLRPointCompleteHandler(startingPoint);
                    }

                    // Check to see whether or not to continue the UDLR or to exit.
                    if (inputMode != InputMode.PointMode)
                    {
                        ((IJobPortal)JobPortal).Job.SetJobChanged();
                        inputState = InputState.Done;
                    }
                }

                return true;
            }
            return false;
        }

        private bool MouseButtonCreateSidePoint(UserInput info)
        {
            FPoint snapWorldPt;
            // Snapping is used directly, so there is no LineEquation projection, no raw 3D
            // fallback and no offset dialog.
            if (SnappingHelper.MouseButton(info, out snapWorldPt))
            {
                UpdateStartingPoint(new Point3D(snapWorldPt, 0), true, UDLRManager.LinearInputPoint.PointStyle.Entity);

                // Holding Ctrl is passed to the side-complete handler as the into-view flag.
                bool intoView = (info.Details & UserInput.InputDetails.ControlIsDown) != 0;
                UDLRSideCompleteHandler(startingPoint, intoView, UDLRCommand.CreateSidePoint);

                if (inputMode != InputMode.PointMode)
                {
                    ((IJobPortal)JobPortal).Job.SetJobChanged();
                    inputState = InputState.Done;
                }
                return true;
            }
            return false;

        }

        private bool MouseButtonParallelORPerpendicular(UserInput info)
        {
            LineSeg segment;
            EntitySegment snapLine;
            if (SnappingHelper.GetSnapLine(info, JobPortal, Mask.MinusOne, null, true, out segment, out snapLine))
            {
                // The snapped reference line sets the direction of the next vector, and
                // perpendicular adds a quarter turn.
                angleToHorizontal = segment.FindAngleToHorizontal();
                if (currentCommand == UDLRCommand.Perpendicular)
                {
                    angleToHorizontal += Math.PI / 2;
                }

                // Only the upper end is limited, so the angle ends at or below π. Example: a line
                // at 3π/4 with Perpendicular gives 5π/4, and subtracting π gives π/4. Negative
                // angles are not changed.
                while (angleToHorizontal > Math.PI)
                {
                    angleToHorizontal -= Math.PI;
                }

                // The direction is now fixed, so only the distance is asked for next.
                inputState = InputState.DoDistance;
                return true;
            }
            return false;
        }

        private bool MouseButtonExtend(UserInput info)
        {
            LineSeg segment;
            EntitySegment snapLine;
            if (SnappingHelper.GetSnapLine(info, JobPortal, Mask.MinusOne, null, true, out segment, out snapLine))
            {
                // Calculate the closest point on the input line
                FPoint endPt = segment.PerpPoint(StartingPoint);
                // Only linear-by-point and area modes use the extend click. Other modes return
                // false even when a line was snapped.
                if (inputMode == InputMode.LinearByPointMode)
                {
                    // The end point is accepted only if it is a valid distance from the start.
                    // Otherwise the state goes back to the extend prompt so that another line can
                    // be picked.
                    if (IsDistanceBetweenPointsValid(startingPoint, endPt))
                    {
                        // A valid end closes the vector, and the count listener sees the updated
                        // number of linear points.
                        OnLinearEndPointSelected(new Point3D(endPt, 0));
                        currentCommand = UDLRCommand.SelectEndPoint;
                        inputState = InputState.CloseUDLRVector;

                        if (udlrCountChangedHandler != null)
                        {
                            udlrCountChangedHandler(LinearInputPoints.Count);
                        }
                    }
                    else
                    {
                        inputState = InputState.DoExtendPrompt;
                    }

                    return true;
                }
                else if (inputMode == InputMode.AreaMode)
                {
                    // Set the second point in the line.
                    if (IsDistanceBetweenPointsValid(startingPoint, endPt))
                    {
                        // In area mode the foot point becomes the new starting point, and its copy
                        // at z = 0 is added as a vertex.
                        UpdateStartingPoint(new Point3D(endPt, 0), false, UDLRManager.LinearInputPoint.PointStyle.Entity);

                        // Add the point to the working area
                        Point3D newEndPoint = new Point3D(startingPoint.X, startingPoint.Y, 0);
                        workingArea.AddPoint(newEndPoint);

                        // Done input
                        SetUDLRCursor(StartingPoint, InteractiveCursorPrimitive.DrawType.Circle, true, true);
                        inputState = InputState.Done;

                        // Check for "Click Close".
                        CheckForCloseArea();
                    }
                    else
                    {
                        inputState = InputState.DoExtendPrompt;
                    }
                    return true;
                }
            }
            return false;
        }

        private bool MouseButtonSelectOrthogonalLeftDown(UserInput info)
        {
            // The raw click point is used without snapping.
            FPoint pt = new FPoint(info.Point);
            switch (inputState)
            {
                case InputState.DoStartPoint:
                    // The first click only sets the start and waits for the vector's end.
                    UpdateStartingPoint(new Point3D(pt, 0), false, UDLRManager.LinearInputPoint.PointStyle.Entity);
                    inputState = InputState.DoUDLRVector;
                    break;

                case InputState.DoUDLRVector:
                    // The axis with the larger displacement wins. Example: start (0,0) and click
                    // (3,5) give height 5 > width 3, so the end is (0,5). Ties give a horizontal
                    // line.
                    float height = Math.Abs(startingPoint.Y - pt.Y);
                    float width = Math.Abs(startingPoint.X - pt.X);

                    FPoint endPt;

                    // Determine whether to draw a vertial or horizontal line.
                    if (height > width)
                    {
                        endPt = new FPoint(startingPoint.X, pt.Y);
                    }
                    else
                    {
                        endPt = new FPoint(pt.X, startingPoint.Y);
                    }

                    UpdateEndingPoint(new Point3D(endPt, 0), false);
                    // The vector is handed to the close step, with CloseUDLRVector saved as the
                    // state to return to.
                    lastInputState = InputState.CloseUDLRVector;
                    inputState = InputState.DoClose;
                    break;
            }
            // The cursor is moved and true is returned in every state, including states that no
            // branch handles.
            SetUDLRCursor(pt, DrawType, false, true);
            return true;
        }

        private bool MouseButtonSelectOutline(UserInput info)
        {
            // This needs a multi-point completion handler and 3D interaction arguments. The
            // primitive under the cursor must be a Polygon3D, and its points are reported as a
            // closed outline.
            if (udlrMultiPointCompletedHandler != null && info.EventArgs is UserInput3DInteractionEventArgs)
            {
                Polygon3D selectedPolygon = ((UserInput3DInteractionEventArgs)info.EventArgs).CurrentPrimitive as Polygon3D;

                if (selectedPolygon != null)
                {
                    UDLRCompletedData udlrData = new UDLRCompletedData(selectedPolygon.GetPoints3D());
                    udlrData.IsClosed = true;
                    udlrMultiPointCompletedHandler(udlrData);
                    return true;
                }
            }

            return false;
        }

        private bool MouseButtonLineSelection(UserInput info)
        {
            if (info.EventArgs is UserInput3DInteractionEventArgs)
            {
                // The 3D segment of the hovered primitive nearest the picked point is used.
                LineSeg3D lineSegment = ((UserInput3DInteractionEventArgs)info.EventArgs).GetClosestSegment(info.Pt3D);
                if (lineSegment != (LineSeg3D)null)
                {
                    if (UserWantsOffsetDialogForLineInput(info))
                    {
                        // Ctrl defers the pick to the offset step. The selection is stored, and
                        // the method still falls through to return false.
                        lastInputState = inputState;
                        inputState = InputState.DoOffset;
                        currentCommand = UDLRCommand.OffsetLine;

                        lastLineSelection = new UDLRLineSelectionInputEntityDetail(info.Pt3D, lineSegment);
                    }
                    else
                    {
                        // Complete the operation by firing event.
                        if (udlrSegmentCompleteHandler != null)
                        {
                            udlrSegmentCompleteHandler(lineSegment.StartPoint, lineSegment.EndPoint);
                            return true;
                        }
                        else if (LineSegValidForAdd(lineSegment))
                        {
                            DrawSelectedLine(lineSegment);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private void DrawSelectedLine(LineSeg3D segmentToDraw)
        {
            // The segment is stretched about its centre in place, so the stored entry acts as an
            // effectively infinite line for the intersection and plane tests.
            segmentToDraw.ExtendCenterByLength(LinePrimitive3D.MaxInfiniteLineLength);
            selectedLines.Add(segmentToDraw);
            DrawTemporaryBuffer();
        }

        private bool LineSegValidForAdd(LineSeg3D lineSeg)
        {
            // The segment is accepted only when it meets the last selected line and lies in the
            // plane of the first two.
            return LineEqIntersects(lineSeg) && LineSegmentInPlane(lineSeg);
        }

        private bool LineEqIntersects(LineSeg3D lineSeg)
        {
            int listCount = selectedLines.Count;
            Point3D intersectionPoint;
            // The first line is always accepted. Each later one must intersect the most recently
            // added line.
            return listCount <= 0 || new LineEq3D(lineSeg).Intersect(selectedLines[listCount - 1], out intersectionPoint);
        }

        private bool LineSegmentInPlane(LineSeg3D lineSeg)
        {
            // The plane exists only after two lines are chosen. Its normal is the cross product of
            // their directions, and it passes through the first line's start. Both end points of
            // the candidate must lie on it, and with fewer than two lines any segment is allowed.
            if (selectedLines.Count > 1)
            {
                Plane3D plane = new Plane3D(selectedLines[0].ToVector3D().CrossProduct(selectedLines[1].ToVector3D()), selectedLines[0].StartPoint);
                return plane.IsPointOnPlane(lineSeg.StartPoint) && plane.IsPointOnPlane(lineSeg.EndPoint);
            }
            return true;
        }

        private bool MouseButtonSelectOrthogonalLeftUp(UserInput info)
        {
            // On release the vector is committed only while an end is awaited, a start exists and
            // the release point is farther than ToleranceDistance from the start. A click whose
            // press set the start therefore does not immediately create a zero-length vector on
            // release, while a drag does create one.
            return inputState == InputState.DoUDLRVector && StartingPoint != (FPoint)null
                      && !StartingPoint.Equal(new FPoint(info.Point), Units.ToleranceDistance) && MouseButtonSelectOrthogonalLeftDown(info);
        }

        private bool MouseRightButton(UserInput info)
        {
            IEntityContainer vContainer = ((IJobInformationProvider)JobPortal).CurrentView.CurrentContainer as IEntityContainer;
            bool showKeepCursor = false;

            // Clear the starting point.
            if (inputMode != InputMode.Arc)
            {
                // Arc mode keeps its start point so that aborting the current arc can resume from
                // it.
                startingPoint = null;
                SnappingHelper.StartingPoint = null;
            }

            if (inputMode == InputMode.AreaMode)
            {
                // An area with points, or an empty one when right-clicking on empty does not
                // abort, is finished or restarted. An empty area that does abort is handed to a
                // handler or re-raised as a new input event.
                if (workingArea.GetPoints().Count > 0 || !UDLRRightClickOnEmptyPolylineAborts)
                {
                    if (UDLRPolylineCompleteHandler != null)
                    {
                        // The polyline is reported as open (false). Then the temporary area entity
                        // is removed and the tool leaves area mode.
                        UDLRPolylineCompleteHandler(workingArea.GetPoints(), false);
                        ((IJobPortal)JobPortal).Job.SetJobChanged();

                        // Remove the tool entity.
                        if (vContainer != null)
                        {
                            vContainer.RemoveEntity(workingArea);
                        }
                        currentCommand = UDLRCommand.NoCommand;
                        inputMode = InputMode.NoMode;
                        workingArea = null;
                    }
                    else
                    {
                        if (vContainer != null)
                        {
                            vContainer.RemoveEntity(workingArea);
                        }
                        currentCommand = UDLRCommand.NoCommand;
                        // Without a completion handler the area is discarded, and area input is
                        // started again through the Mode setter.
                        Mode = InputMode.AreaMode;
                        ((IJobPortal)JobPortal).Job.SetJobChanged();
                    }
                }
                else
                {
                    if (UDLRRightMouseButtonDuringAreaInputHandler != null)
                    {
                        UDLRRightMouseButtonDuringAreaInputHandler(info);
                    }
                    else
                    {
                        // A fresh right-button event is built for the current view and sent back
                        // through the job portal. The method returns immediately, so the cursor
                        // reset and point clearing below are skipped.
                        UserInput tempEvent = new UserInput()
                        {
                            EventDetails = UserInput.InputEvent.RightMouseButton,
                            ViewType = ((IJobInformationProvider)JobPortal).CurrentView.ViewType
                        };
                        ((IUserInput)JobPortal).InputEvent(tempEvent);
                        return true;
                    }
                }
            }
            else if (inputMode == InputMode.LinearByLineMode)
            {
                if (udlrLinesCompleteHandler != null && linearInputEntities.Count > 0)
                {
                    // Segments that are too short are removed from their containers. Only the
                    // remaining ones are reported, and the list is emptied first.
                    List<UDLRLinearInputEntity> validEntities = new List<UDLRLinearInputEntity>();
                    foreach (UDLRLinearInputEntity entry in linearInputEntities)
                    {
                        if (IsDistanceBetweenPointsValid(entry.DefinedInputSegment))
                        {
                            validEntities.Add(entry);
                        }
                        else
                        {
                            entry.RemoveFromParentContainer();
                        }
                    }

                    linearInputEntities.Clear();
                    udlrLinesCompleteHandler(validEntities);
                }
                else if(udlrMultiPointCompletedHandler != null)
                {
                    // The multi-point completion fires, as closed, only if the selected lines pass
                    // validation.
                    if (ValidateLineSelection())
                    {
                        TriggerUDLRMultiPointComplete(true);
                    }
                }
                else if (udlrInputFinalizedHandler != null)
                {
                    udlrInputFinalizedHandler(info);
                }

                currentCommand = UDLRCommand.NoCommand;
                ((IJobPortal)JobPortal).Job.SetJobChanged();
                // Line mode returns here, so the cursor reset, inputPoints handling and finalize
                // call below do not run in this mode.
                return true;
            }
            else if (inputMode == InputMode.Arc)
            {
                showKeepCursor = true;
                // Arc and spline input only mark the current piece as aborted, and the cursor is
                // kept.
                arcState = ArcState.AbortCurrentArc;
            }
            else if (inputMode == InputMode.Spline)
            {
                showKeepCursor = true;
                splineState = SplineState.AbortSpline;
            }
            else
            {
                // All other modes fall back to waiting for a new starting point in linear-by-point
                // mode.
                currentCommand = UDLRCommand.SelectStartingPoint;
                Mode = InputMode.LinearByPointMode;
            }

            // Custom cursor primitives used in 3D views are cleared so that no preview remains.
            if(ViewType.All3DViews.HasFlag(info.ViewType) && ((IJobPortal)JobPortal).Cursor.HasCustomPrimitives)
            {
                ((IJobPortal)JobPortal).Cursor.ClearCustomPrimitiveSections();
            }

            // The cursor is reset to a box at the origin unless arc or spline input keeps it, or a
            // segment-complete listener is set.
            if (!showKeepCursor && udlrSegmentCompleteHandler == null)
            {
                SetUDLRCursor(new FPoint(0, 0), 
                    InteractiveCursorPrimitive.DrawType.Box, true, true);
            }

            // Two or more collected points are reported as an open multi-point result before the
            // list is cleared.
            if (inputPoints.Count > 1) TriggerUDLRMultiPointComplete(false);
            if (udlrInputFinalizedHandler != null)
            {
                udlrInputFinalizedHandler(info);
            }

            inputPoints.Clear();
            return true;
        }

        

        /// <summary>
        /// Decides whether this click goes through an offset. The middle button, unless ignoreCtrl
        /// is set, goes straight to DoM2POffset without building a strategy. Otherwise a strategy
        /// is built and asked through ShowDialog. A true result moves to DoEndingOffset or
        /// DoOffset, and a false ending offset moves to CloseUDLRVector.
        /// </summary>
        private bool UserWantsOffsetForPointInput(UserInput info, bool endingOffset, bool ignoreCtrl = false)
        {
            bool result = false;
            // Ctrl is passed on as a flag that reverses the pop-up behaviour.
            bool popupReversed = (info.Details & UserInput.InputDetails.ControlIsDown) != 0;
            if ((info.Details & UserInput.InputDetails.MiddleButton) != 0 && !ignoreCtrl)
            {
                result = true;
                // The current state is saved so that the offset step can return to it.
                lastInputState = inputState;
                inputState = InputState.DoM2POffset;
            }
            else
            {
                if (LineEquation != null)
                {
                    // With a constraining line the strategy is built from that line. Otherwise it
                    // is built with the dialog-disable setting and a preferred angle or slope
                    // method.
                    PointOffsetStrategy = PointOffsetStrategyFactory.NewInstance(LineEquation, ShiftTurnsONOffsetXY, EnableSuppressAdditionalXYOffset, xyDisplayCount, popupReversed, OffsetDialogPopupReversed, JobEntityCount, AutoSetStartAtOriginInEmptyJob);
                }
                else
                {
                    DaldarenXYOffsetProperties.OffsetMethods preferredOffsetMethod = ShowAngleAsSlope ? 
                        DaldarenXYOffsetProperties.OffsetMethods.Slope :
                        DaldarenXYOffsetProperties.OffsetMethods.Angle;

                    PointOffsetStrategy = PointOffsetStrategyFactory.NewInstance(DisableXYOffsetDialog, ShiftTurnsONOffsetXY, EnableSuppressAdditionalXYOffset, 
                        xyDisplayCount, 
                        popupReversed, OffsetDialogPopupReversed, 
                        JobEntityCount, 
                        AutoSetStartAtOriginInEmptyJob, 
                        preferredOffsetMethod);
                }
                result = PointOffsetStrategy.ShowDialog();

                if (result)
                {
                    inputState = endingOffset ? InputState.DoEndingOffset : InputState.DoOffset;
                    currentCommand = UDLRCommand.OffsetPoint;
                }
                else
                {
                    // A start-point offset that is declined leaves inputState unchanged for the
                    // caller to set.
                    if (endingOffset)
                    {
                        inputState = InputState.CloseUDLRVector;
                    }
                }
                // The counter is incremented on every strategy path, whether or not an offset was
                // chosen, and it is passed to the next strategy.
                xyDisplayCount++;
            }
            return result;
        }

        private bool UserWantsOffsetDialogForLineInput(UserInput info)
        {
            // Only the Ctrl bit is checked.
            return (info.Details & UserInput.InputDetails.ControlIsDown) != 0;
        }
        
        /// <summary>
        /// In some modes, such as Nail Line, it should be the default that the XY dialog comes up and uses the center (origin / zero point)
        /// cross hair cursor as its starting point. 
        /// 
        /// In the general use case, we need to turn on XY Offset window wiht "shift" key if that key has not been reversed in the XY Offset local settings property.
        /// </summary>
        private bool ShiftTurnsONOffsetXY
        {
            // Returns true when the OffsetXYDefault setting is off.
            get { return !LormeNix.DisplayProperties.ProgramSettings.ViewProperties.OffsetXYDefault; }
        }

        #region RouteCommand (used for left toolbar of the UDLR palette).
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            // Returns true when the command changed the UDLR state. Unhandled commands return
            // false and change nothing.
            UDLRCommand commandID = (UDLRCommand)command.CommandID;

            switch (commandID)
            {
                case UDLRCommand.Up:
                case UDLRCommand.Down:
                case UDLRCommand.Left:
                case UDLRCommand.Right:
                case UDLRCommand.NW:
                case UDLRCommand.NE:
                case UDLRCommand.SW:
                case UDLRCommand.SE:
                    currentCommand = commandID;

                    // In side mode a direction completes immediately with a default-constructed
                    // point and the chosen direction. Otherwise the tool waits for properties,
                    // unless an extend is in progress, which keeps DoExtend.
                    if (inputMode == InputMode.SideMode)
                    {
                        UDLRSideCompleteHandler(new Point3D(), false, commandID);
                        if (inputMode != InputMode.PointMode)
                        {
                            ((IJobPortal)JobPortal).Job.SetJobChanged();
                        }
                        inputState = InputState.Done;
                    }
                    else if (inputState != InputState.DoExtend)
                    {
                       inputState = InputState.DoProperties;
                    }

                    // Tracing is turned off outside the 3D view while a direction vector is
                    // entered.
                    if (((IJobInformationProvider)JobPortal).CurrentView.ViewType != ViewType.View3D)
                    {
                        TurnOffUDLRTracing();
                    }

                    return true;

                case UDLRCommand.Close:
                    // Close applies only to area and linear-by-point input. Other modes break out,
                    // and false is returned.
                    switch (inputMode)
                    {
                        case InputMode.AreaMode:
                            currentCommand = commandID;
                            inputState = InputState.DoClose;
                            return true;
                        case InputMode.LinearByPointMode:

                            currentCommand = commandID;
                            inputState = InputState.DoClose;
                            return true;
                    }
                    
                    break;
                
                case UDLRCommand.CreatePoint:
                    currentCommand = commandID;
                    inputState = InputState.DoUDLRPoint;
                    // Point and side-point creation turn tracing on, while parallel and
                    // perpendicular turn it off while the reference line is picked.
                    TurnOnUDLRTracing();
                    return true;
                case UDLRCommand.CreateSidePoint:
                    currentCommand = commandID;
                    inputState = InputState.DoUDLRSidePoint;
                    TurnOnUDLRTracing();
                    return true;
                case UDLRCommand.Perpendicular:
                case UDLRCommand.Parallel:
                    currentCommand = commandID;
                    inputState = InputState.DoReferenceLine;
                    TurnOffUDLRTracing();
                    return true;
                case UDLRCommand.Extend:
                    currentCommand = commandID;
                    inputState = InputState.DoExtendPrompt;
                    return true;
                case UDLRCommand.Curve:
                    // Curve switches to arc mode and starts the arc at its first point.
                    currentCommand = UDLRCommand.SelectArc;
                    inputState = InputState.Done;
                    inputMode = InputMode.Arc;
                    arcState = ArcState.FirstPoint;
                    return true;
                case UDLRCommand.AngleDistance:
                    currentCommand = commandID;
                    // Angle-distance and XY keep an extend in progress by moving to their extend
                    // variants.
                    if (inputState == InputState.DoExtend)
                    {
                        inputState = InputState.DoAngleDistanceExtend;
                    }
                    else
                    {
                        inputState = InputState.DoAngleDistance;
                    }
                    return true;
                case UDLRCommand.XY:
                    currentCommand = commandID;
                    if (inputState == InputState.DoExtend)
                    {
                        inputState = InputState.DoXYExtend;
                    }
                    else
                    {
                        inputState = InputState.DoXY;
                    }
                    return true;
                case UDLRCommand.SkipGap:
                    // Skip gap only sets the flag. The input state is not changed here.
                    initiatingSkipGapMode = true;
                    return true;
            }

            return false;
        }
        #endregion
    }
    #endregion
}
