/*
 * Backs up, redraws and completes UDLR input. GoBackOneStep undoes the latest entry for the
 * current input mode. The SetUDLRCursor overloads and DrawTemporaryBuffer refresh the interactive
 * cursor and its highlight lines. The trigger methods pass finished segments or point sets to
 * whichever completion handler is set. Entered points live in InputPointCollection, which mirrors
 * its first three points into the cursor's constraint surface so the cursor can be held to their
 * plane. The last cursor settings are cached so RedoLastInteractiveCursor can repeat them when
 * tracing is switched on or off.
 */
using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.EntityManager.Assistant
{
    internal partial class UDLRManager : EntityManagerBase, IUDLRManager
    {


        #region UDLR Delete
        /// <summary>
        /// Returns true when something was undone. The branches are tested in order and only the
        /// first match runs, so the final LinearByPointMode branch is reached only when
        /// AutoSetCommandComplete is true and LinearInputPoints.Count is not 1.
        /// </summary>
        private bool GoBackOneStep()
        {
            bool defaultToBackProcessingFlag = false;

            if (inputMode == InputMode.AreaMode)
            {
                // In area mode the area entity itself owns the points; the result of
                // RemoveLastPoint decides whether anything else is refreshed.
                defaultToBackProcessingFlag = workingArea.RemoveLastPoint();

                if (defaultToBackProcessingFlag)
                {
                    // The container notification, cursor move and count callback all happen only
                    // when the current view's container is an IEntityContainer.
                    IEntityContainer cont = JobPortal.CurrentView.CurrentContainer as IEntityContainer;
                    if (cont != null)
                    {
                        cont.EntityChanged(workingArea, EntityChangeType.Properties);
                        // The start point moves back to the area's new last point so the next
                        // entry continues from there; with no points left the cursor is not moved.
                        Point3D startPt = workingArea.GetLastPoint();
                        if (startPt != null)
                        {
                            UpdateStartingPoint(startPt, false, LinearInputPoint.PointStyle.Entity);
                            if (startingPoint != null)
                            {
                                SetUDLRCursor((System.Drawing.PointF)StartingPoint, drawType, true, true);
                            }
                        }

                        // The callback receives the area's remaining point count after the
                        // removal.
                        if (udlrCountChangedHandler != null)
                            udlrCountChangedHandler(workingArea.NumPoints());
                    }
                }
            }
            else if (inputMode == InputMode.LinearByPointMode
                && (!AutoSetCommandComplete || (LinearInputPoints.Count == 1))) // also don't bother if only one point
            {
                // The true result is set only when a linear point was popped, but the trimming of
                // inputPoints further down runs either way.
                if (LinearInputPoints.Count > 0)
                {
                    defaultToBackProcessingFlag = true; // can only back up if there are some points.

                    // The style is read before removal because it later decides whether the
                    // backspace handler is told.
                    LinearInputPoint.PointStyle deletedPointStyle = LinearInputPoints[LinearInputPoints.Count - 1].InputPointStyle;
                    LinearInputPoints.RemoveAt(LinearInputPoints.Count - 1);

                    // The stored point is 2D, so the new start point is rebuilt with Z set to 0
                    // and keeps the style of the point it came from.
                    if (LinearInputPoints.Count > 0)
                    {
                        LinearInputPoint lastPoint = LinearInputPoints.Last();
                        FPoint pt = lastPoint.InputPoint;
                        LinearInputPoint.PointStyle style = lastPoint.InputPointStyle;
                        UpdateStartingPoint(new Point3D(pt, 0), false, style);
                        if (startingPoint != null)
                        {
                            SetUDLRCursor((System.Drawing.PointF)StartingPoint, drawType, true, true);
                        }
                    }
                    else
                    {
                        ResetLinearByPointInput();
                    }

                    if (udlrCountChangedHandler != null)
                        udlrCountChangedHandler(LinearInputPoints.Count);

                    if (udlrEntityInputBackspaceHandler != null)
                    {
                        // Points entered by skipping a gap do not notify the backspace handler;
                        // only entity-selected points do.
                        if (deletedPointStyle != LinearInputPoint.PointStyle.SkipGap)
                            UDLREntityInputBackspaceHandler();
                    }
                }

                // At least one point is always left in inputPoints, so the first point of the run
                // survives any number of backspaces.
                if (inputPoints.Count > 1)
                {
                    inputPoints.RemoveAt(inputPoints.Count - 1); // remove the endpoint

                    DrawTemporaryBuffer();
                }
            }
            else if (inputMode == InputMode.LinearByLineMode)
            {
                // This branch returns whatever the line-mode helper reports, which is false when
                // only a selected line was dropped.
                defaultToBackProcessingFlag = GoBackOneStepLinearbyLineMode();
            }
            else if (inputMode == InputMode.LinearByPointMode && inputPoints.Count > 1)
            {
                // The cursor start is reset to the new last point so the next segment is drawn
                // from there.
                inputPoints.RemoveAt(inputPoints.Count - 1); // remove the endpoint
                JobPortal.Cursor.WorldPointStart3D = inputPoints[inputPoints.Count - 1]; // reset the start to go from.
                DrawTemporaryBuffer();
                defaultToBackProcessingFlag = true;
            }
            return defaultToBackProcessingFlag;
        }
        /// <summary>
        /// Undoes in a fixed priority. It removes a constraint-surface point when more than one
        /// exists. Otherwise it handles the last linear entity. Failing both, it drops the last
        /// selected line. Only the first two cases return true.
        /// </summary>
        private bool GoBackOneStepLinearbyLineMode()
        {
            // One point is always kept on the constraint surface; a single remaining point falls
            // through to the entity handling.
            if (JobPortal.Cursor.ConstraintSurface.InputPoints.Count > 1)
            {
                JobPortal.Cursor.ConstraintSurface.InputPoints.RemoveAt(JobPortal.Cursor.ConstraintSurface.InputPoints.Count - 1);
                DrawTemporaryBuffer();
                JobPortal.SetCursorChanged();
                return true;
            }
            if (linearInputEntities.Count > 0)
            {
                UDLRLinearInputEntity lastEntity = linearInputEntities[linearInputEntities.Count - 1];
                // When this flag is false the entity stays in the list and in its container, and
                // the code below then recalculates that same entity.
                if (IsInputLinearEntitiesAfterBackSpaceRemoved)
                {
                    linearInputEntities.Remove(lastEntity);
                    lastEntity.RemoveFromParentContainer();
                }

                // Undoing past the first entity sends input back to choosing the first line.
                if (lastEntity.IsFirstEntity)
                {
                    inputState = InputState.DoSelectFirstLine;
                }
                else if (linearInputEntities.Count > 0)
                {
                    // The entity that is now last has its input segment rebuilt so it no longer
                    // ends where the removed entity began.
                    lastEntity = linearInputEntities[linearInputEntities.Count - 1];

                    UDLRLineSelectionInputEntityDetail inputDetail = lastEntity.InputDetail as UDLRLineSelectionInputEntityDetail;

                    // A first entity is recalculated from its selection alone, while any later
                    // entity keeps its start point and gets only a new end point.
                    if (lastEntity.IsFirstEntity)
                    {
                        lastEntity.DefinedInputSegment = CalculateFirstLineSelection(inputDetail);
                    }
                    else
                    {
                        lastEntity.DefinedInputSegment = new LineSeg(lastEntity.DefinedInputSegment[0]
                            , CalculateNextLineSelectionEndPoint(inputDetail, lastEntity.DefinedInputSegment[0]));
                    }

                    lastEntity.Parent.EntityChanged(lastEntity, EntityChangeType.Properties);
                }
                return true;
            }
            // Returns false even when a selected line is removed here.
            if (selectedLines.Count > 0)
            {
                selectedLines.RemoveAt(selectedLines.Count - 1);
                DrawTemporaryBuffer();
            }
            return false;
        }
        #endregion UDLR Delete

        #region UDLR Cursor

        /// <summary>
        /// This overload moves the cursor's world start point and flags the constraint surface as
        /// changed before the 2D overload runs. It raises SetCursorChanged only afterwards, so the
        /// redraw sees both updates.
        /// </summary>
        private void SetUDLRCursor(Point3D worldPoint, Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.DrawType cursorType, bool snapping, bool visible)
        {

            if (worldPoint == null)
            {
                // A null point is rejected at once rather than left to fail inside the cursor
                // code.
                throw new ArgumentNullException(nameof(worldPoint), "Must specify valid point to set UDLR cursor -- cannot be null.");
            }

            JobPortal.Cursor.WorldPointStart3D = worldPoint;
            JobPortal.Cursor.ConstraintSurface.IsChanged = true;
            // The requested cursor type, snapping and visibility are passed on to the 2D overload.
            this.SetUDLRCursor(new System.Drawing.PointF((float)worldPoint.X, (float)worldPoint.Y), cursorType, snapping, visible);
            JobPortal.SetCursorChanged();
        }

        /// <summary>
        /// All four last* fields are stored before any check. This means a call whose cursor update
        /// is skipped below still sets what RedoLastInteractiveCursor will draw.
        /// </summary>
        public void SetUDLRCursor(System.Drawing.PointF point, Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.DrawType cursorType, bool snapping, bool visible)
        {
            this.lastStartPoint = point;
            // The mid point is set equal to the start point, so a redo draws the cursor as if no
            // separate mid point exists.
            this.lastMidPoint = point;
            this.lastType = cursorType;
            this.lastSnapping = snapping;

            bool setCursor = true;

            // For the listed start-type draw types, while UDLR tracing is off, a request to show
            // the cursor leaves the interactive cursor untouched. A request with visible false
            // still goes through.
            if ((this.lastType is InteractiveCursorPrimitive.DrawType.JointStartPoint or InteractiveCursorPrimitive.DrawType.InputStart
                or InteractiveCursorPrimitive.DrawType.EntryStartFrame or InteractiveCursorPrimitive.DrawType.OpponentStartPoint or InteractiveCursorPrimitive.DrawType.StraightStartFrame)
                && !this.VisibleUDLRCursor)
            {
                if (visible)
                {
                    setCursor = false;
                }
            }

            if (setCursor)
            {
                base.SetInteractiveCursor(this.lastStartPoint, this.lastType, snapping, visible);
                // The slope display setting is copied to the heads-up info every time the cursor
                // is set, so it follows the current ShowAngleAsSlope value.
                JobPortal.Cursor.HeadsUpInfo.ShowAngleAsASlope = this.ShowAngleAsSlope;
            }
        }

        private void RedoLastInteractiveCursor()
        {
            // The visibility comes from VisibleUDLRCursor, not from the visible argument of the
            // last SetUDLRCursor call.
            base.SetInteractiveCursor(lastStartPoint, lastMidPoint, lastType, lastSnapping, VisibleUDLRCursor);
            JobPortal.Cursor.HeadsUpInfo.ShowAngleAsASlope = this.ShowAngleAsSlope;
        }

        /// <summary>
        /// Changing the flag alone does not redraw; the redo applies the cached cursor with the new
        /// visibility.
        /// </summary>
        private void TurnOffUDLRTracing()
        {
            VisibleUDLRCursor = false;
            RedoLastInteractiveCursor();
        }

        private void TurnOnUDLRTracing()
        {
            VisibleUDLRCursor = true;
            RedoLastInteractiveCursor();
        }

        /// <summary>
        /// Rebuilds the cursor's Highlight section from current state. Each call replaces the whole
        /// section rather than adding to it.
        /// </summary>
        private void DrawTemporaryBuffer()
        {
            // Line-selection input draws only the selected lines and returns early, so the
            // point-to-point drawing below never runs in this mode.
            if (currentInputType == UDLRUserInputType.LineSelection)
            {
                PrimitiveBuffer newBuf = new();

                // The buffered primitives go in first, and the selected lines are then added after
                // them.
                newBuf.AddRange(tempBuffer); // add in all buffered primitives, like dimension, etc.


                for (int i = 0; i < selectedLines.Count; i++)
                {
                    Vector3DStruct ptA = selectedLines[i].StartPoint;
                    Vector3DStruct ptB = selectedLines[i].EndPoint;
                    // Only index 0 gets the first-selected highlight, so the first chosen line is
                    // shown differently from the rest.
                    InteractiveSelection.HighlightID id = (i == 0) ? InteractiveSelection.HighlightID.FirstSelectedLine : InteractiveSelection.HighlightID.SelectedLine;

                    Mask mask = Types.MaskDetail(FamilyType.InteractiveSelection, id);

                    System.Drawing.Color color = RuntimeDrawingDataManager.GetMaskColor(mask);

                    ColorLineStyleInfo lineStyle = new(System.Drawing.Color.Transparent, color);

                    // Snapping is turned off so the cursor cannot snap to its own highlight lines.
                    Daldaren.Shared.DrawingPrimitives.Primitive prim = new LinePrimitive3D(ptA, ptB, Mask.EmptyMask, mask, lineStyle)
                    {
                        SnapTypes = Primitive.SnapType.None
                    };

                    newBuf.Add(prim);
                }
                JobPortal.Cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Highlight, newBuf);
                JobPortal.SetCursorChanged();
                return;
            }

            // For any other result type the Highlight section is left as it was.
            if (endResultType == UDLRResultType.MultiPoint
                || endResultType == UDLRResultType.Segment)
            {
                PrimitiveBuffer buffer = new();
                // N points give N-1 lines; for example, 3 points draw segments 0-1 and 1-2. With 0
                // or 1 point the loop is empty and the section is set to an empty buffer, clearing
                // earlier lines.
                for (int i = 0; i < inputPoints.Count - 1; i++)
                {
                    Vector3DStruct ptA = inputPoints[i];
                    Vector3DStruct ptB = inputPoints[i + 1];

                    Mask mask = Types.MaskDetail(FamilyType.InteractiveSelection, UDLRInputLineIDs.InputLine);

                    System.Drawing.Color color = RuntimeDrawingDataManager.GetMaskColor(mask);

                    ColorLineStyleInfo lineStyle = new(System.Drawing.Color.Transparent, color);

                    LinePrimitive3D prim = new(
                        startPoint: ptA,
                        endPoint: ptB,
                        change: Mask.EmptyMask,
                        lineProperty: mask,
                        lineStyle: lineStyle);

                    buffer.Add(prim);
                }

                JobPortal.Cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Highlight, buffer);
                JobPortal.SetCursorChanged();
            }
        }

        #endregion UDLR Cursor

        #region UDLR Complete Stuff

        /// <summary>
        /// Without a handler the input always continues. With one, its return value decides whether
        /// input continues.
        /// </summary>
        private bool TriggerUDLRSegmentComplete(Point3D segmentStart, Point3D segmentEnd)
        {
            bool continueWIP = true;

            if (UDLRSegmentCompleteHandler != null)
            {
                continueWIP = UDLRSegmentCompleteHandler(segmentStart, segmentEnd);
            }

            if (continueWIP)
            {
                // The points are cleared only when input continues, so each new segment starts
                // from an empty list.
                inputPoints.Clear();
            }

            return continueWIP;
        }

        /// <summary>
        /// Picks at most one completion route in a fixed order. It first checks for a closed area
        /// when point-to-point input has a multi-point handler. Otherwise it uses the segment
        /// handler, and failing that the input-complete handler. Only the segment route can return
        /// false.
        /// </summary>
        private bool OnLinearEndPointSelected(Point3D lineEndPt)
        {
            bool continueWIP = true;

            if (currentInputType == UDLRUserInputType.PointToPoint
                && udlrMultiPointCompletedHandler != null)
            {
                // they want us to check if this makes a closed area.
                CheckForClosedArea(lineEndPt);
            }
            else if (udlrSegmentCompleteHandler != null)
            {
                // The segment runs from the current starting point to the chosen end point, so
                // startingPoint must already be set.
                continueWIP = TriggerUDLRSegmentComplete(startingPoint, lineEndPt);
            }
            else if (UDLRInputCompleteHandler != null)
            {
                UDLRInputCompleteHandler(startingPoint.Point2D(), lineEndPt.Point2D());
            }

            if (continueWIP)
            {
                // Only the first completed segment of the run is recorded; later segments leave it
                // unchanged.
                if (veryFirstLinearInputSegment == null
                    && startingPoint != null)
                {
                    veryFirstLinearInputSegment = new LineSeg(startingPoint.Point2D(), lineEndPt.Point2D());
                }

                // In area mode the start point is not advanced to the end point.
                if (inputMode != InputMode.AreaMode)
                {
                    UpdateStartingPoint(lineEndPt, true, LinearInputPoint.PointStyle.Entity);
                }

                DrawTemporaryBuffer();
            }

            return continueWIP;
        }

        /// <summary>
        /// Reports a closed area when there are at least three points and the new point lies within
        /// the unit tolerance of the first point. For example, with points A, B, C, passing a point
        /// within tolerance of A closes the shape.
        /// </summary>
        private bool CheckForClosedArea(Point3D lastPt)
        {
            double tolerance = Daldaren.Shared.Units.ToleranceDistance;

            if (inputPoints.Count > 2
                && lastPt.Equal(inputPoints[0], (float)tolerance))
            {
                DrawTemporaryBuffer();
                // no need to add a point -- they are already close enough
                TriggerUDLRMultiPointComplete(true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing when no multi-point handler is set.
        /// </summary>
        private void TriggerUDLRMultiPointComplete(bool isClosed)
        {
            if (udlrMultiPointCompletedHandler != null)
            {
                UDLRCompletedData data = new(inputPoints.GetPoint3DArray());
                data.IsClosed = isClosed;

                udlrMultiPointCompletedHandler(data);
            }
        }

        /// <summary>
        /// Rebuilds inputPoints from the corners where selected lines meet. It succeeds only when
        /// more than two corners are found.
        /// </summary>
        private bool ValidateLineSelection()
        {
            // need to intersect each one with the next one, and fix their points.
            List<Vector3DStruct> newInputPoints = [];
            for (int i = 0; i < selectedLines.Count; i++)
            {
                LineSeg3D thisSeg = selectedLines[i];
                LineSeg3D nextSeg = selectedLines[(i + 1) % selectedLines.Count];
                Point3D intPoint = Point3D.Empty;

                // Pairs that do not intersect add no corner, so the result can have fewer points
                // than there are lines.
                if (thisSeg.Intersect(nextSeg, out intPoint))
                {
                    newInputPoints.Add(intPoint);
                }
            }
            // On failure inputPoints is left unchanged; on success it is replaced through Clear
            // and AddRange, which also resets the cursor's constraint points.
            if (newInputPoints.Count > 2)
            {
                inputPoints.Clear();
                inputPoints.AddRange(newInputPoints);
                return true;
            }
            return false;
        }

        #endregion UDLR Complete Stuff

        #region UDLR Methods
        /// <summary>
        /// These fields are static, so their values are shared by every UDLRManager instance.
        /// </summary>
        private static bool _clockwise = true;
        private static float _previousSweepAngle = 0.0f;
        /// <summary>
        /// In each of these enums Done is the first member, so an unassigned field of the type
        /// holds Done.
        /// </summary>
        private enum SplineState
        {
            Done,
            FirstPoint,
            NextPoint,
            AbortSpline,
        };
        private enum ArcState
        {
            Done,
            FirstPoint,
            SecondPoint,
            ThirdPoint,
            AbortCurrentArc,
        };
        private enum RectangleState
        {
            Done,
            DoRectangleFirstPoint,
            DoRectangleLastPoint,
        };
        /// <summary>
        /// Line-selection undo sets DoSelectFirstLine when the first entity is removed.
        /// </summary>
        private enum InputState
        {
            Done,
            DoProperties,
            DoUDLRVector,
            DoUDLRPoint,
            DoUDLRArea,
            DoStartPoint,
            DoOffset,
            DoEndingOffset,
            DoM2POffset,
            CloseUDLRArea,
            RemoveLastPoint,
            CloseUDLRVector,
            ContinueInput,
            DoInputVector,
            DoReferenceLine,
            DoDistance,
            DoExtendPrompt,
            DoExtend,
            ArcInput,      //85159
            SplineInput,   //85159
            DoClose,
            DoAngleDistance,
            DoAngleDistanceExtend,
            DoXY,
            DoXYExtend,
            DoUDLRSidePoint,
            AddPoint,
            ShowError,
            DoSelectFirstLine,
            DoSelectNextLine,
            None
        };
        #endregion UDLR Methods

        #region UDLR Guids
        /// <summary>
        /// These identifiers are static and readonly, parsed once for the type and shared by all
        /// instances.
        /// </summary>
        private static readonly Guid Group1ID = new("F061C0D2-6550-406a-80E6-4ED33C4DB072");
        private static readonly Guid MenuButtonID = new("EDDD747E-39EF-477c-952E-797D9D15163B");
        private static readonly Guid UpID = new("6C53477E-92ED-4798-B2FB-8ED6BD673944");
        private static readonly Guid DownID = new("84499D19-65D5-49f2-B4FD-67B01D6E4B60");
        private static readonly Guid LeftID = new("4FB71E9E-C710-4f4f-8046-E52EF6DC2A30");
        private static readonly Guid RightID = new("C997D3B0-DD9F-4298-AC85-5E6179AD2248");
        private static readonly Guid NWID = new("72D5C565-BD98-42c4-B1F1-707598BC7A08");
        private static readonly Guid NEID = new("C98E970E-3E70-4163-9666-CBAFC14A2453");
        private static readonly Guid SWID = new("CDF2B81E-EABB-4adf-A712-DB8A010C4024");
        private static readonly Guid SEID = new("AFD1729A-F1B6-4e69-BE7C-0DE4E494BDB6");
        private static readonly Guid CloseID = new("A5C84BED-83C3-4895-B5B1-5C0C5B98734F");
        private static readonly Guid ParallelID = new("5E9D886F-4F35-41b9-A638-6297B7F64107");
        private static readonly Guid PerpendicularID = new("1C6194A1-9A04-43ff-BE4A-F9DCE7C3A9F4");
        private static readonly Guid ExtendID = new("C7C5AC83-6951-4bfb-A31A-65870A63C561");
        private static readonly Guid CurveID = new("C09770FC-F9C3-4abc-A716-99FAB4650290");
        private static readonly Guid AngleDistanceID = new("4BCC1B9B-FD1B-41e5-8CA8-C2B8FACEF83C");
        private static readonly Guid XYID = new("F1D882EB-6DF5-4363-B790-10236F965B35");
        private static readonly Guid SkipGapID = new("D1CED131-F778-4475-B9B4-D1958C7ADCB7");
        #endregion UDLR Guids

        #region LinearInputPoint Helper
        /// <summary>
        /// Pairs a 2D input point with how it was entered; the style decides, on backspace, whether
        /// the backspace handler is called and how the restored start point is styled.
        /// </summary>
        private class LinearInputPoint
        {
            private FPoint inputPoint;
            public FPoint InputPoint
            {
                get { return inputPoint; }
                set { inputPoint = value; }
            }

            private PointStyle inputPointStyle;

            public PointStyle InputPointStyle
            {
                get { return inputPointStyle; }
                set { inputPointStyle = value; }
            }

            public LinearInputPoint(FPoint inputPoint, PointStyle inputPointStyle)
            {
                this.InputPoint = inputPoint;
                this.InputPointStyle = inputPointStyle;
            }

            #region Nested Enums
            public enum PointStyle
            {
                // indicates the point was entered by entity selection across
                Entity,
                // indicates the point was entered by skipping a gap
                SkipGap
            }
            #endregion
        }
        #endregion LinearInputPoint Helper

        /// <summary>
        /// Carries the completed points and the closed flag to the multi-point handler; the point
        /// set is fixed at construction and only IsClosed can change later.
        /// </summary>
        private class UDLRCompletedData : IUDLRCompletedData
        {
            public UDLRCompletedData(Point3DArray points)
            {
                _points = new Point3DArray(points);
            }

            /// <summary>
            /// The flag stays false unless the caller sets it, as CheckForClosedArea does through
            /// TriggerUDLRMultiPointComplete.
            /// </summary>
            bool _isClosed = false;
            /// <summary>
            /// indicates that the points should be represented as a closed polygon.
            /// </summary>
            public bool IsClosed
            {
                get { return _isClosed; }
                set { _isClosed = value; }
            }

            Point3DArray _points;
            public Point3DArray Points { get { return _points; } }

        }

        /// <summary>
        /// This class represents a generic container for points entered -- and is responsible for enforcing the rules of the stackup that restricts every 4 adjacent points to lie on a plane.
        /// </summary>
        private class InputPointCollection : ICollection<Vector3DStruct>
        {


            /// <summary>
            /// The collection does not own the portal; it keeps a reference so every change can
            /// update the portal's cursor constraint surface.
            /// </summary>
            public InputPointCollection(IJobPortal portal)
            {
                _jobPortal = portal;
                _containedList = [];
            }


            #region ICollection<Vector3DStruct> Members
            /// <summary>
            /// Every point is added to the contained list, but only while the constraint surface
            /// holds fewer than three points is the point also copied there. This means later
            /// points never reach the constraint surface.
            /// </summary>
            public void Add(Vector3DStruct item)
            {
                if (_jobPortal.Cursor.ConstraintSurface.InputPoints.Count < 3)
                {
                    _jobPortal.Cursor.ConstraintSurface.InputPoints.Add(item);
                    // The cursor is restricted to a plane exactly when the third point arrives and
                    // RestrictSurfaceToInputPoints is set; that plane is the only constraint
                    // plane, at index 0.
                    if (_jobPortal.Cursor.ConstraintSurface.RestrictSurfaceToInputPoints
                        && _jobPortal.Cursor.ConstraintSurface.InputPoints.Count == 3)
                    {
                        _jobPortal.Cursor.ConstraintSurface.ContraintSetType = CursorContraintSetType.FollowInputPoints;
                        _jobPortal.Cursor.ConstraintSurface.ConstraintPlanes =
                            new Daldaren.Shared.Graphics3D.Plane3DStruct[] { GetCurrentInputPlane() };
                        _jobPortal.Cursor.ConstraintSurface.ActiveConstraintPlaneIndex = 0;
                    }
                    _jobPortal.Cursor.ConstraintSurface.IsChanged = true;
                    _jobPortal.SetCursorChanged();
                }
                _containedList.Add(item);
            }

            /// <summary>
            /// Builds the plane through the first three constraint points; with fewer than three it
            /// returns Plane3DStruct.Empty.
            /// </summary>
            private Daldaren.Shared.Graphics3D.Plane3DStruct GetCurrentInputPlane()
            {
                if (_jobPortal.Cursor.ConstraintSurface.InputPoints.Count < 3)
                {
                    return Daldaren.Shared.Graphics3D.Plane3DStruct.Empty;
                }

                Vector3DStruct p0 = _jobPortal.Cursor.ConstraintSurface.InputPoints[0];
                Vector3DStruct p1 = _jobPortal.Cursor.ConstraintSurface.InputPoints[1];
                Vector3DStruct p2 = _jobPortal.Cursor.ConstraintSurface.InputPoints[2];

                return new Daldaren.Shared.Graphics3D.Plane3DStruct(p0, p1, p2);
            }
            /// <summary>
            /// Clears both lists and marks the cursor changed so the constraint surface is redrawn
            /// without the old points.
            /// </summary>
            public void Clear()
            {
                _jobPortal.Cursor.ConstraintSurface.InputPoints.Clear();
                _jobPortal.Cursor.ConstraintSurface.IsChanged = true;
                _jobPortal.SetCursorChanged();
                _containedList.Clear();
            }

            /// <summary>
            /// Exposes the contained list as it is rather than a snapshot, so later changes show
            /// through.
            /// </summary>
            public IEnumerable<Vector3DStruct> AllPoints
            {
                get
                {
                    return _containedList;
                }
            }
            /// <summary>
            /// Gets the Point3DArray that tracks the Vector3DStructs contained in this collection. 
            /// </summary>
            /// <returns>Returns a new Point3DArray copied from the input points list.</returns>
            public Point3DArray GetPoint3DArray()
            {
                Point3DArray retVal = [];

                foreach (var item in this)
                {
                    retVal.Add(item);
                }

                return retVal;
            }

            public bool Contains(Vector3DStruct item)
            {
                return _containedList.Contains(item);
            }

            public void CopyTo(Vector3DStruct[] array, int arrayIndex)
            {
                _containedList.CopyTo(array, arrayIndex);
            }

            public int Count
            {
                get
                {
                    return _containedList.Count;
                }
            }

            public bool IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// The constraint surface is updated only when the collection held fewer than four
            /// points before removal and the surface has more than one point. In that case the
            /// constraint falls back to the Z-axis, dropping any plane set by Add.
            /// </summary>
            public bool Remove(Vector3DStruct item)
            {
                if (Count < 4 && _jobPortal.Cursor.ConstraintSurface.InputPoints.Count > 1)
                {
                    _jobPortal.Cursor.ConstraintSurface.InputPoints.Remove(item);
                    _jobPortal.Cursor.ConstraintSurface.ContraintSetType = CursorContraintSetType.ForceZAxisConstraints;
                    _jobPortal.Cursor.ConstraintSurface.IsChanged = true;
                    _jobPortal.SetCursorChanged();
                }
                return _containedList.Remove(item);
            }

            public void RemoveAt(int index)
            {
                if (Count < 4 && _jobPortal.Cursor.ConstraintSurface.InputPoints.Count > 1)
                {
                    // The same index is used on the constraint points, so this relies on the first
                    // three entries of both lists matching.
                    _jobPortal.Cursor.ConstraintSurface.InputPoints.RemoveAt(index);
                    _jobPortal.Cursor.ConstraintSurface.ContraintSetType = CursorContraintSetType.ForceZAxisConstraints;
                    _jobPortal.Cursor.ConstraintSurface.IsChanged = true;
                    _jobPortal.SetCursorChanged();
                }
                _containedList.RemoveAt(index);
            }

            public IEnumerator<Vector3DStruct> GetEnumerator()
            {
                return _containedList.GetEnumerator();
            }
            IEnumerator IEnumerable.GetEnumerator()
            {
                return _containedList.GetEnumerator();
            }

            #endregion

            /// <summary>
            /// Writes through the indexer change only the contained list, not the cursor's
            /// constraint points.
            /// </summary>
            public Vector3DStruct this[int index]
            {
                get
                {
                    return _containedList[index];
                }
                set
                {
                    _containedList[index] = value;
                }
            }

            /// <summary>
            /// Each point goes through Add, so the first three still reach the constraint surface
            /// and can trigger the plane restriction.
            /// </summary>
            public void AddRange(IEnumerable<Vector3DStruct> enumerable)
            {
                foreach (Vector3DStruct pt in enumerable)
                {
                    Add(pt);
                }
            }

            List<Vector3DStruct> _containedList;
            readonly IJobPortal _jobPortal;
        }
    }

}
