/*
 * Turns UDLR dialog answers and picked points into changes of input state, points and callbacks.
 * The GetNextCommandStep_ helpers build the next CommandStep, such as a modal distance grid, and
 * move inputState forward. When the user answers, CommandStepUserResults routes the step by a
 * one-shot handler, then by inputMode, then by inputState, to helpers that compute a point and
 * update startingPoint, endingPoint, LinearInputPoints, the cursor and registered handlers. Many
 * helpers save inputState in lastInputState so a later step can restore it. Offsets are worked out
 * in input-surface coordinates and mapped to world coordinates through the view's
 * InputTransformer.
 */
using System;
using System.Drawing;
using System.Linq;

using Daldaren.Filler.Generic;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.GridExtendPoints;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Settings;

using SP = Daldaren.Shared.DisplayProperties.SingleProperty;
using BLP = Daldaren.Shared.DisplayProperties.BoundaryLocationProperty;
using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager.Assistant
{
    internal partial class UDLRManager
    {
		/// <summary>
		/// Builds a modal distance dialog step for Parallel or Perpendicular and switches to
		/// DoProperties, so the answer is handled by CommandStepUserResults_Other_DoProperties.
		/// </summary>
		private void GetNextCommandStep_DoDistance( ref CommandStep step )
		{
			// For any other command, prompt stays null and DirectionType keeps its default.
			string prompt = null;
			DistanceProperties distProps = new DistanceProperties();
			if( currentCommand == UDLRCommand.Parallel )
			{
				prompt = Strings.Text( Strings.ID.UDLR_Dialog_DistanceParallel );
				distProps.DirectionType = DistanceProperties.DirectionalType.BackwardIsNegativeProperty;
			}
			else if( currentCommand == UDLRCommand.Perpendicular )
			{
				prompt = Strings.Text( Strings.ID.UDLR_Dialog_DistancePerpendicular );
				distProps.DirectionType = DistanceProperties.DirectionalType.LeftNegativeProperty;
			}
			// angleToHorizontal is in radians and the dialog takes degrees, e.g. PI/4 becomes 45.
			distProps.Angle = (float)( angleToHorizontal * 180.0 / Math.PI );

			step.ModalGridStyle = new Daldaren.Shared.DisplayProperties.PropertyGridDesignedFormStyle( prompt, distProps,
				typeof( Daldaren.Shared.DesignedDialogs.DirectionalDialog ) );
            step.ModalGridStyle.PropertyCountOverride = 2;
			// With ManagerHandlesCancel set, a cancel comes back as a step result, and
			// CommandStepUserResults_Other checks for it and resets the input states.
			step.ModalGridStyle.ManagerHandlesCancel = true;
			step.Prompt = prompt;

			// The previous state is kept so that ShowError and the offset helpers can return to it
			// later.
			lastInputState = inputState;
			inputState = InputState.DoProperties;
		}

		/// <summary>
		/// Acts on an AddPoint step: ClickPoint adds an area vertex, and SelectEndPoint finishes a
		/// linear point that was staged earlier.
		/// </summary>
		private void GetNextCommandStep_AddPoint( ref CommandStep step )
		{
			/// note: currentCommand is not reset to None, because this is a non-acceptance stage at present.
			IEntityContainer container = JobPortal.CurrentView.CurrentContainer as IEntityContainer;
			switch( currentCommand )
			{
				case UDLRCommand.ClickPoint:
					container = JobPortal.CurrentView.CurrentContainer as IEntityContainer;

					bool valid = true;
					// The first area point is accepted without a check; later points must pass
					// IsDistanceBetweenPointsValid against the last vertex.
					if(workingArea.NumPoints() >0 )
					{
						Point3D previousPoint = workingArea.GetPoint(workingArea.NumPoints()-1);
						valid = IsDistanceBetweenPointsValid(previousPoint, lastMousePosition);
					}
					if( valid )
					{
						// The vertex is added only when the current container is an
						// IEntityContainer, but the cursor and the close-area check still run
						// without one.
						if( container != null )
						{
							workingArea.AddPoint( lastMousePosition );
							container.EntityChanged( workingArea, EntityChangeType.ChildModified );
						}
						SetUDLRCursor( lastMousePosition,
							InteractiveCursorPrimitive.DrawType.Point, true, true );
						CheckForCloseArea();
					}

					// Done is set whether or not the point was valid, so a rejected click is
					// simply dropped.
					inputState = InputState.Done;
					break;

				case UDLRCommand.SelectEndPoint:
					// Which branch runs depends on how the point was reached. After DoOffset the
					// start point is already placed, so only the count is reported. After
					// DoEndingOffset or CloseUDLRVector, lastMousePosition is the end point. In
					// the first of these two, inputState is set before OnLinearEndPointSelected;
					// in the second it is set after, overwriting any state the call set.
					if( lastInputState == InputState.DoOffset )
					{
						if( udlrCountChangedHandler != null )
						{
							udlrCountChangedHandler( LinearInputPoints.Count );
						}
						inputState = InputState.Done;
					}
					else if( lastInputState == InputState.DoEndingOffset )
					{
						inputState = InputState.CloseUDLRVector;
						OnLinearEndPointSelected( lastMousePosition );
					}
					else if( lastInputState == InputState.CloseUDLRVector )
					{
						OnLinearEndPointSelected( lastMousePosition );
						inputState = InputState.CloseUDLRVector;
					}

					// The cursor is moved only if a command is still active after the calls above.
					if( currentCommand != UDLRCommand.NoCommand )
					{
						SetUDLRCursor( lastMousePosition,
							InteractiveCursorPrimitive.DrawType.Point, true, true );
					}
					break;
			}
		}


		/// <summary>
		/// Builds a localized label for an ortho angle; headerLabel is a format string that gets
		/// the angle in display units. A negative MainOrthoAngle is shifted up by PI/2 once, e.g.
		/// -PI/6 becomes PI/3. With a quadrantAngle of PI/2 that gives 5PI/6, so arrowAngle is 150
		/// degrees.
		/// </summary>
		private static string OrthoDisplayAngle( IJobPortalEx jobPortal, Strings.ID stringID, float quadrantAngle, out float arrowAngle )
		{
			string headerLabel = Strings.Text( stringID );
			float angle = jobPortal.SnappingAndSelectionSettings.MainOrthoAngle;
			if( angle < 0f )
				angle += (float)Math.PI * 0.5f;

			string angleLabel = string.Format( headerLabel, jobPortal.Units.InternalToDisplayString( angle + quadrantAngle, Units.Type.Angle, true ) );
			arrowAngle = jobPortal.Units.ConvertUnit( angle + quadrantAngle, Units.AngleUnits.Radians, Units.AngleUnits.Degrees );
			return angleLabel;
		}


		/// <summary>
		/// Toggles skip-gap entry and always clears the initiating flag. If gap input is already
		/// on, it is turned off. If a repeat handler is registered, only the flag is set. Otherwise
		/// the user is prompted and Mode switches to SkipGapMode with no input state.
		/// </summary>
		private void InitiateSkipGapMode( ref CommandStep step )
		{
			initiatingSkipGapMode = false;
			if( inGapInputMode )
				inGapInputMode = false;
			else
			{
				if( udlrRepeatSkipGapEnabledHandler != null )
					inGapInputMode = true;
				else
				{
					step.Prompt = Strings.Text( Strings.ID.Enter_Skip_Gap ) + Strings.Text( Strings.ID.To_Continue_Press_ENTER ) + Strings.Text( Strings.ID.To_Skip_ESC );
					Mode = InputMode.SkipGapMode;
					inputState = InputState.None;
				}
			}
		}

		/// <summary>
		/// In vector mode, movedPoint is an offset from StartingPoint, e.g. start (10,5) plus
		/// (3,-2) gives (13,3). Otherwise it is an absolute XY position. In both cases z is dropped
		/// to 0. The new start is recorded with SkipGap style, and input returns to picking a
		/// linear end point.
		/// </summary>
		private void SkipGapInputComplete( Vector3D movedPoint, bool isVectorMode )
		{
			FPoint newPos;
			if( isVectorMode )
			{
				newPos = StartingPoint.Translation( movedPoint.A, movedPoint.B );
			}
			else
			{
				newPos = new FPoint( movedPoint.A, movedPoint.B );
			}
			UpdateStartingPoint( new Point3D( newPos, 0f ), true, LinearInputPoint.PointStyle.SkipGap );
			currentCommand = UDLRCommand.SelectEndPoint;
			Mode = InputMode.LinearByPointMode;
			inputState = InputState.CloseUDLRVector;
			AutoSetCommandComplete = false;

			SetUDLRCursor( (PointF)StartingPoint, drawType, true, true );

			// Listeners are told the new number of linear input points.
			if( udlrCountChangedHandler != null )
			{
				udlrCountChangedHandler( LinearInputPoints.Count );
			}
		}

		/// <summary>
		/// Applies a point found by extend to the current mode; modes not listed ignore it.
		/// </summary>
		private void ProcessExtendInputPoint( FPoint pt, HitTestDetail detail )
		{
			switch( inputMode )
			{
				case InputMode.AreaMode:
					// In area mode the point becomes both a new vertex and the start point, but it
					// is not added to LinearInputPoints. Nothing happens if the container is
					// missing.
					IEntityContainer container = JobPortal.CurrentView.CurrentContainer as IEntityContainer;
					if( container != null )
					{
						Point3D newPoint = new Point3D( pt.X, pt.Y, 0f );
						workingArea.AddPoint( newPoint );
						container.EntityChanged( workingArea, EntityChangeType.ChildModified );
						UpdateStartingPoint( newPoint, false, LinearInputPoint.PointStyle.Entity );
						SetUDLRCursor( (PointF)StartingPoint, drawType, true, true );
						inputState = InputState.Done;
						currentCommand = UDLRCommand.ClickPoint;

						CheckForCloseArea();
					}
					break;

				case InputMode.LinearByPointMode:
					// In linear mode the extend point finishes the current segment as its end
					// point.
					OnLinearEndPointSelected( new Point3D( pt, 0f ) );
					inputState = InputState.CloseUDLRVector;

					if( udlrCountChangedHandler != null )
					{
						udlrCountChangedHandler( LinearInputPoints.Count );
					}
					break;
			}
		}

		/// <summary>
		/// Sets the start point and ignores a null pt. In the DoM2POffset state with an existing
		/// start, the new point is replaced by the midpoint, and the state is restored, e.g. start
		/// (0,0) and click (4,2) give (2,1).
		/// </summary>
		private void UpdateStartingPoint( Point3D pt, bool addToLinearInputPoints = true, LinearInputPoint.PointStyle pointStyle = LinearInputPoint.PointStyle.Entity )
		{
			if( pt != null )
			{
				/// if we were asked to do a 2-Point Middle Offset, should pt be averaged with existing startingPoint?
				if( (startingPoint != null) && inputState == InputState.DoM2POffset )
				{
					pt = startingPoint.MidPoint( pt );
					/// Restore inputState back to what it was before DoM2POffset.
					inputState = lastInputState;
				}

				startingPoint = pt;
				// Snapping measures from this 2D copy, so it must follow every change of start
				// point.
				SnappingHelper.StartingPoint = pt.Point2D();
				// inputPoints takes every start point. LinearInputPoints skips a point within
				// ToleranceDistance of its last entry only, so non-adjacent repeats are kept.
				inputPoints.Add( pt );
				if( addToLinearInputPoints )
				{
					LinearInputPoint previousPoint = LinearInputPoints.LastOrDefault();
					if( previousPoint == null || !previousPoint.InputPoint.Equal( StartingPoint, Units.ToleranceDistance ) )
					{
						LinearInputPoints.Add( new LinearInputPoint( StartingPoint, pointStyle ) );
					}
				}
				SetUDLRCursor( startingPoint, drawType, true, true );
			}
		}

		private void UpdateEndingPoint( Point3D pt )
		{
			UpdateEndingPoint( pt, true );
		}

		/// <summary>
		/// Same midpoint and de-duplication rules as UpdateStartingPoint, but for the end point. It
		/// does not touch inputPoints, snapping or the cursor, and the style is always Entity.
		/// </summary>
		private void UpdateEndingPoint( Point3D pt, bool addToLinearInputPoints )
		{
			if( pt != null )
			{
				/// if we were asked to do a 2-Point Middle Offset, should pt be averaged with existing endingPoint?
				if( (endingPoint != null) && inputState == InputState.DoM2POffset )
				{
					pt = endingPoint.MidPoint( pt );
					/// Restore inputState back to what it was before DoM2POffset.
					inputState = lastInputState;
				}

				endingPoint = pt;
				if( addToLinearInputPoints )
				{
					LinearInputPoint previousPoint = LinearInputPoints.LastOrDefault();
					if( previousPoint == null || !previousPoint.InputPoint.Equal( EndingPoint, Units.ToleranceDistance ) )
					{
						LinearInputPoints.Add( new LinearInputPoint( EndingPoint, LinearInputPoint.PointStyle.Entity ) );
					}
				}
			}
		}

		/// <summary>
		/// Same DoM2POffset midpoint rule for the axis point, using Average; no list is updated.
		/// </summary>
		private void UpdateAxisPoint( FPoint pt )
		{
			if( pt != null )
			{
				/// if we were asked to do a 2-Point Middle Offset, should pt be averaged with existing axisPoint?
				if( (axisPoint != null) && inputState == InputState.DoM2POffset )
				{
					pt = axisPoint.Average( pt );
					/// Restore inputState back to what it was before DoM2POffset.
					inputState = lastInputState;
				}

				axisPoint = pt;
			}
		}

		/// <summary>
		/// Clearing the start point also clears the snapping reference and the cursor, so nothing
		/// still measures from the old point.
		/// </summary>
		private void ClearStartingPoint()
		{
			startingPoint = null;
			SnappingHelper.StartingPoint = null;
			CleanupCursor();
		}

		/// <summary>
		/// Turns a dialog answer into a 2D offset. XYOffsetProperties are used as they are.
		/// DistanceProperties are mapped by currentCommand, e.g. Up gives (0,d) and Left gives
		/// (-d,0). Diagonals go through the angle constructor of XYOffsetProperties. Parallel and
		/// Perpendicular use cos and sin of angleToHorizontal, so PI/2 with d 5 gives about (0,5).
		/// </summary>
		private FPoint GetOffset( CommandStep step )
		{
			XYOffsetProperties offset = step.ModalGridStyle.Properties as XYOffsetProperties;
			if( offset != null )
			{
				return new FPoint( offset.XOffset.Value, offset.YOffset.Value );
			}
			else
			{
				DistanceProperties distProp = step.ModalGridStyle.Properties as DistanceProperties;
				if( distProp != null )
				{
					switch( currentCommand )
					{
						case UDLRCommand.Up:
							return new FPoint( 0f, distProp.Dist.Value );

						case UDLRCommand.Down:
							return new FPoint( 0f, -distProp.Dist.Value );

						case UDLRCommand.Left:
							return new FPoint( -distProp.Dist.Value, 0f );

						case UDLRCommand.Right:
							return new FPoint(  distProp.Dist.Value, 0f );

						case UDLRCommand.NE:
							XYOffsetProperties neOffset = new XYOffsetProperties( AngleNE, distProp.Dist.Value );
							return new FPoint( neOffset.xOffset, neOffset.yOffset );

						case UDLRCommand.NW:
							XYOffsetProperties nwOffset = new XYOffsetProperties( AngleNW, distProp.Dist.Value );
							return new FPoint( nwOffset.xOffset, nwOffset.yOffset );

						case UDLRCommand.SW:
							XYOffsetProperties swOffset = new XYOffsetProperties( AngleSW, distProp.Dist.Value );
							return new FPoint( swOffset.xOffset, swOffset.yOffset );

						case UDLRCommand.SE:
							XYOffsetProperties seOffset = new XYOffsetProperties( AngleSE, distProp.Dist.Value );
							return new FPoint( seOffset.xOffset, seOffset.yOffset );

						case UDLRCommand.Perpendicular:
						case UDLRCommand.Parallel:
							return new FPoint( (float)( Math.Cos( angleToHorizontal ) * distProp.Dist.Value ),
								(float)( Math.Sin( angleToHorizontal ) * distProp.Dist.Value ) );
					}
				}
			}
			// Other property types or commands give null, so callers must check.
			return (FPoint)null;
		}

        /// <summary>
        /// A one-shot handleCommandStepUserResults, when set, takes the result and is cleared, so
        /// the next result follows normal routing. Otherwise nothing is handled without a current
        /// command, and the step is routed by inputMode.
        /// </summary>
        public override bool CommandStepUserResults( CommandStep step )
        {
            bool handled = false;

            if( handleCommandStepUserResults != null )
            {
                handled = handleCommandStepUserResults( step );
                handleCommandStepUserResults = null;
            }
            else
            {
                // NOTE: if we're in rectangle mode, the initial click does not set a currentCommand.
                if( currentCommand != UDLRCommand.NoCommand )
                {
                    if( inputMode == InputMode.Rectangle )
                    {
                        handled = CommandStepUserResults_Rectangle( step );
                    }
                    else if( inputMode == InputMode.Arc )
                    {
                        handled = CommandStepUserResults_Arc( step );
                    }
                    else if( inputMode == InputMode.Spline )
                    {
                        handled = CommandStepUserResults_Spline( step );
                    }
                    else
                    {
                        handled = CommandStepUserResults_Other( step );
                    }
				}
			}

            return handled;
        }



		/// <summary>
		/// On cancel, a canceled ending offset puts the cursor back on the start point, and the
		/// result of ResetInputStates is returned. Otherwise the step is dispatched by inputState;
		/// states not listed return false.
		/// </summary>
		private bool CommandStepUserResults_Other( CommandStep step )
		{
			bool handled = false;

			// If the user canceled out of the dialog.
			if( step.UserMessage.Buttons == Shared.CommandStep.MessageSettings.MessageButtons.Cancel )
			{
				if( inputState == InputState.DoEndingOffset && startingPoint != null )
				{
					SetUDLRCursor( (PointF)StartingPoint, drawType, true, true );
				}
				handled = ResetInputStates();
			}
			else
			{
				switch( inputState )
				{
					case InputState.DoOffset:
						handled = CommandStepUserResults_Other_DoOffset( step );
						break;
					case InputState.DoEndingOffset:
						handled = CommandStepUserResults_Other_DoEndingOffset( step );
						break;

					case InputState.DoProperties:
						handled = CommandStepUserResults_Other_DoProperties( step );
						break;

					case InputState.DoAngleDistance:
					case InputState.DoXY:
						// These states expect XYOffsetProperties. The offset is added to
						// lastStartPoint, e.g. (1,2) plus (3,4) gives (4,6).
						XYOffsetProperties xyOffset = (XYOffsetProperties)step.ModalGridStyle.Properties;
						FPoint newPt = new FPoint( lastStartPoint.X + xyOffset.xOffset,
							lastStartPoint.Y + xyOffset.yOffset );
						handled = ProcessPoint( new Point3D( newPt, 0f ) );
						break;

					case InputState.DoAngleDistanceExtend:
					case InputState.DoXYExtend:
						// The extend variants only store the offset, which may be null, and move
						// to DoExtend; no point is created yet.
						calcOffsetExtend = step.ModalGridStyle.Properties as XYOffsetProperties;
						inputState = InputState.DoExtend;
						handled = true;
						break;

					case InputState.ShowError:
						// After an error message, input returns to the state that was active
						// before it.
						inputState = lastInputState;
						handled = true;
						break;
				}
			}

			return handled;
		}

		/// <summary>
		/// Helper method for CommandStepUserResults_Other().
		/// </summary>
		/// <param name="step"></param>
		/// <returns></returns>
		private bool CommandStepUserResults_Other_DoOffset( CommandStep step )
		{
			bool handled = false;
			// Handle the offset line separately.
			if( currentCommand == UDLRCommand.OffsetLine )
			{
				// Selected a line and was asked for the offset amount
				DistanceProperties distProperties = step.ModalGridStyle.Properties as DistanceProperties;
				if( distProperties != null )
				{
					// Both ends of the picked segment are taken to the input surface, shifted in
					// parallel there by the distance, and mapped back to world. The offset is
					// therefore measured in surface units.
					IViewInputTransformer inputTransformer = ( (IGraphicalView)JobPortal.CurrentView.View ).InputTransformer;

					PointF ptInSurface1 = (PointF)inputTransformer.GetSurfacePoint( lastLineSelection.ClosestSelectedSegment.Point0() );
					PointF ptInSurface2 = (PointF)inputTransformer.GetSurfacePoint( lastLineSelection.ClosestSelectedSegment.Point1() );

					LineSeg lineSegShifted = new LineSeg( (FPoint)ptInSurface1, (FPoint)ptInSurface2 ).ParallelDis( distProperties.Dist.Value );
					Point3D pt0 = (Point3D)inputTransformer.GetWorldPoint( lineSegShifted[ 0 ] );
					Point3D pt1 = (Point3D)inputTransformer.GetWorldPoint( lineSegShifted[ 1 ] );

					LineSeg3D inputLineSeg = new LineSeg3D( pt0, pt1 );

					// A registered segment handler takes the endpoints; otherwise the line is
					// drawn only if it passes LineSegValidForAdd.
					if( udlrSegmentCompleteHandler != null )
					{
						udlrSegmentCompleteHandler( inputLineSeg[ 0 ], inputLineSeg[ 1 ] );
						handled = true;
					}
					// Do a basic add.
					else if( LineSegValidForAdd( inputLineSeg ) )
					{
						DrawSelectedLine( inputLineSeg );
						handled = true;
					}

					UDLRLineSelectionInputEntityDetail selectedLine = new UDLRLineSelectionInputEntityDetail( lastLineSelection.RequestedSelectionPoint, inputLineSeg );

					// Restoring the earlier state lets the plan-view branch below know whether a
					// first or a next line was being selected.
					inputState = lastInputState;

					// In plan views (neither elevation nor isometric mask bit set), the shifted
					// line is fed back as a line selection. Other views switch to line-by-line
					// mode.
					if( ( JobPortal.CurrentView.ViewType & ( Shared.JobView.WindowType.ElevationMask | Shared.JobView.WindowType.IsometricMask ) ) == 0 )
					{
						if( inputState == InputState.DoSelectFirstLine )
						{
							HandleSelectFirstLine( selectedLine );
						}
						else if( inputState == InputState.DoSelectNextLine )
						{
							HandleSelectNextLine( selectedLine );
						}
						currentCommand = UDLRCommand.SelectLine;
					}
					// If we're in an elevation or isometric view.
					else if( currentCommand != UDLRCommand.NoCommand )
					{
						Mode = InputMode.LinearByLineMode;
						currentCommand = UDLRCommand.LineSelection;
					}

					// Reset the lastLineSelection for the UDLR.
					lastLineSelection = null;
					// Marks the offset as done, so the next AddPoint step does not treat a fresh
					// point as an end point.
					lastInputState = InputState.DoOffset;
				}
			}
			// Otherwise.
			else
			{
			    // Update the debugging dialogs
			    if (UDLRHandlingPointOffsetDialogHandler != null)
			        UDLRHandlingPointOffsetDialogHandler();

			    bool isComplete = false;
				// The strategy computes the point from the dialog relative to StartingPoint3D and
				// sets isComplete. lastMousePosition is updated even when the dialog is not
				// complete.
				Vector3DStruct projectedMouseProjection = PointOffsetStrategy.HandleDialog( step, StartingPoint3D, JobPortal.CurrentView.View as IGraphicalView, ref isComplete );

				lastMousePosition = (Point3D)projectedMouseProjection;
				if( isComplete )
				{
					handled = true;
					lastInputState = inputState;
					switch( inputMode )
					{
						// The area vertex is not added here. The AddPoint state with ClickPoint
						// lets GetNextCommandStep_AddPoint add it after its distance check.
						case InputMode.AreaMode:
							UpdateStartingPoint( lastMousePosition, false, LinearInputPoint.PointStyle.Entity );
							currentCommand = UDLRCommand.ClickPoint;
							inputState = InputState.AddPoint;
							break;

						case InputMode.LinearByPointMode:
							UpdateStartingPoint( lastMousePosition, true, LinearInputPoint.PointStyle.Entity );
							inputState = InputState.AddPoint;
							currentCommand = UDLRCommand.SelectEndPoint;
							break;

						case InputMode.PointMode:
							UpdateStartingPoint( lastMousePosition, true, LinearInputPoint.PointStyle.Entity );
							// The point and side handlers can end input by setting the mode to
							// NoMode, which is checked before the state is changed.
							UDLRPointCompleteHandler( startingPoint );
							if( inputMode != InputMode.NoMode )
								inputState = InputState.CloseUDLRVector;
							break;

						case InputMode.SideMode:
							UpdateStartingPoint( lastMousePosition, true, LinearInputPoint.PointStyle.Entity );
							UDLRSideCompleteHandler( startingPoint, false, UDLRCommand.CreateSidePoint );
							if( inputMode != InputMode.NoMode )
								inputState = InputState.CloseUDLRVector;
							break;

						case InputMode.MoveMode:
							UpdateStartingPoint( lastMousePosition, true, LinearInputPoint.PointStyle.Entity );
							UDLRMoveInputCompleteHandler( new Vector3D( startingPoint ), false );
							{
								SetUDLRCursor( (PointF)StartingPoint, InteractiveCursorPrimitive.DrawType.Point, true, true );
							}
							inputState = InputState.Done;
							break;

						case InputMode.SkipGapMode:
							SkipGapInputComplete( new Vector3D( lastMousePosition ), false );
							inputState = InputState.Done;
							break;

						default:
							// A complete dialog in any other mode is still reported as not
							// handled.
							handled = false;
							break;
					}
				}
				else
				{
					handled = false;
				}
			}

			return handled;
		}

		/// <summary>
		/// Helper method for CommandStepUserResults_Other().
		/// </summary>
		/// <param name="step"></param>
		/// <returns></returns>
		private bool CommandStepUserResults_Other_DoEndingOffset( CommandStep step )
		{
			bool handled = false;
			if( UDLRHandlingPointOffsetDialogHandler != null )
			    UDLRHandlingPointOffsetDialogHandler();

            // The strategy sets handled only when the dialog yields a complete point, measured
            // from endingPoint.
            Vector3DStruct newEndingPoint = PointOffsetStrategy.HandleDialog(step, endingPoint, JobPortal.CurrentView.View as IGraphicalView, ref handled);
			if( handled )
			{
				// A valid end point is staged as an AddPoint with SelectEndPoint and
				// lastInputState DoEndingOffset, so GetNextCommandStep_AddPoint passes it to
				// OnLinearEndPointSelected.
				if( IsDistanceBetweenPointsValid( StartingPoint3D, (Point3D)newEndingPoint ) )
				{
					lastMousePosition = (Point3D)newEndingPoint;
					lastInputState = inputState;
					currentCommand = UDLRCommand.SelectEndPoint;
					inputState = InputState.AddPoint;
				}
			}
			// True is returned in every case, even when the dialog was incomplete or the distance
			// was rejected.
			return true;
		}

		/// <summary>
		/// Helper method for CommandStepUserResults_Other().
		/// </summary>
		/// <param name="step"></param>
		/// <returns></returns>
		private bool CommandStepUserResults_Other_DoProperties( CommandStep step )
		{
			// Checks the distance, then applies it by mode. Skip-gap treats it as a vector from
			// the start, move modes hand the vector over and end the command, and other modes
			// offset the start point.
			bool handled = false;

			DistanceProperties distProps = step.ModalGridStyle.Properties as DistanceProperties;
			if( distProps != null )
			{
				// Validate that the input distance is within the acceptable range.
				if( IsSegmentLengthValid( ( (DistanceProperties)distProps ).Dist.Value ) )
				{
					if( inputMode == InputMode.SkipGapMode )
					{
						Vector3D vector = GetInputVectorFromDistanceProperties( distProps );
						SkipGapInputComplete( vector, true );
						handled = true;
					}
					else if( inputMode == InputMode.MoveMode || inputMode == InputMode.DirectionalOnlyMoveMode )
					{
						Vector3D vector = GetInputVectorFromDistanceProperties( distProps );

						UDLRMoveInputCompleteHandler( vector, true );
						inputState = InputState.Done;
						inputMode = InputMode.NoMode;
						currentCommand = UDLRCommand.NoCommand;
						handled = true;
					}
					else
					{
						// Without a start point the offset is measured from the origin.
						Point3D basePoint = this.startingPoint != null ? this.startingPoint : new Point3D( 0f, 0f, 0f);
						Vector2DStruct basePt = (Vector2DStruct) ConvertPointFromWorldToInputSurface( basePoint );
						Vector2DStruct offsetDir = GetInputSurfaceOffsetDirection();
						offsetDir.Scale( distProps.Dist.Value );
						// Worked in input-surface coordinates, e.g. surface start (10,10) with
						// Left and d 3 gives (7,10) before mapping back to world.
						Vector2DStruct inputSurfacePoint = basePt + offsetDir;	
						Point3D newPoint = ConvertPointFromInputSurfaceToWorld( inputSurfacePoint );
						handled = ProcessPoint(newPoint);							
					}
				}
				else
				{
					// show a warning to the user that their input is incorrect.
					string minDistString = JobPortal.Units.InternalToDisplayString( UDLRInputMin, Units.Type.Distance, true );
					string maxDistString = JobPortal.Units.InternalToDisplayString( UDLRInputMax, Units.Type.Distance, true );
					string inputDistString = JobPortal.Units.InternalToDisplayString( distProps.Dist.Value, Units.Type.Distance, true );
					errorMessage = string.Format( Strings.Text( Strings.ID.UDLRInvalidInputDistance ), inputDistString, minDistString, maxDistString );
					// The message shows the input and the allowed range in display units. The
					// ShowError state makes the next result return to lastInputState.
					inputState = InputState.ShowError;
					handled = true;
				}
			}
			return handled;
		}

		/// <summary>
		/// Returns a unit direction on the input surface for currentCommand, and Empty for commands
		/// not listed.
		/// </summary>
		Vector2DStruct GetInputSurfaceOffsetDirection()
		{
			Vector2DStruct offsetDir = Vector2DStruct.Empty;
			switch( currentCommand )
			{
				case UDLRCommand.Up:
					offsetDir = Vector2DStruct.UnitY;
					break;

				case UDLRCommand.Down:
					offsetDir = -Vector2DStruct.UnitY;
					break;

				case UDLRCommand.Left:
					offsetDir = -Vector2DStruct.UnitX;
					break;

				case UDLRCommand.Right:
					offsetDir = Vector2DStruct.UnitX;
					break;

				case UDLRCommand.NW:
				case UDLRCommand.NE:
				case UDLRCommand.SW:
				case UDLRCommand.SE:
				{
					float rangle = 0f;
					if( currentCommand == UDLRCommand.NE )
						rangle = AngleNE;
					else if( currentCommand == UDLRCommand.NW )
						rangle = AngleNW;
					else if( currentCommand == UDLRCommand.SW )
						rangle = AngleSW;
					else if( currentCommand == UDLRCommand.SE )
						rangle = AngleSE;
					// When the ortho angle is not simple, every diagonal is turned by the same
					// amount so that NE lands on zeroAngle. For instance, a zeroAngle 15 degrees
					// below AngleNE turns all four diagonals 15 degrees clockwise.
					if( !SimpleOrthoAngle( JobPortal, JobPortal.SnappingAndSelectionSettings.MainOrthoAngle, out float zeroAngle ) )
						rangle = rangle - AngleNE + zeroAngle;

					// The diagonal angles are in degrees, e.g. 90 becomes PI/2 and gives direction
					// (0,1).
					float rad = (float)(rangle / 180.0f * Math.PI);
					offsetDir = new Vector2DStruct( (float)Math.Cos( rad ), (float)Math.Sin( rad ) );
				}
				break;

				case UDLRCommand.Perpendicular:
				case UDLRCommand.Parallel:
					// angleToHorizontal is already in radians, so no conversion is needed.
					offsetDir = new Vector2DStruct( (float)( Math.Cos( angleToHorizontal ) ),
						(float)( Math.Sin( angleToHorizontal ) ) );
					break;
			}

			return offsetDir;
		}
		/// <summary>
		/// Scales the surface direction by the distance into a vector with z 0. A negative distance
		/// reverses it, and a command with no direction gives a zero vector.
		/// </summary>
		Vector3D GetInputVectorFromDistanceProperties( DistanceProperties props )
		{
			float d = props.Dist.Value;

			Vector2DStruct pt2DAfterTransform = GetInputSurfaceOffsetDirection();
			pt2DAfterTransform.Scale( d );
			return new Vector3D( pt2DAfterTransform.X, pt2DAfterTransform.Y, 0 );
		}

		/// <summary>
		/// Maps through the view's InputTransformer. Without a view or transformer it uses the XY
		/// values with z 0, so callers always get a point.
		/// </summary>
		private Point3D ConvertPointFromInputSurfaceToWorld( FPoint inputSurfacePoint )
		{
			Point3D ptWorld = null;
			if( JobPortal.CurrentView != null &&
				JobPortal.CurrentView.View != null &&
				( (IGraphicalView)JobPortal.CurrentView.View ).InputTransformer != null )
			{
				ptWorld = (Point3D)( (IGraphicalView)JobPortal.CurrentView.View ).InputTransformer.GetWorldPoint( inputSurfacePoint );
			}
			else
			{
				ptWorld = new Point3D( inputSurfacePoint.X, inputSurfacePoint.Y, 0f );
			}

			return ptWorld;
		}

		/// <summary>
		/// The reverse mapping. Its fallback keeps X and Y and drops z.
		/// </summary>
		private FPoint ConvertPointFromWorldToInputSurface( Point3D worldPoint )
		{
			FPoint inputSurfacePoint = null;
			if( JobPortal.CurrentView != null &&
				JobPortal.CurrentView.View != null &&
				( (IGraphicalView)JobPortal.CurrentView.View ).InputTransformer != null )
			{
				inputSurfacePoint = (FPoint)( (IGraphicalView)JobPortal.CurrentView.View ).InputTransformer.GetSurfacePoint(worldPoint);
			}
			else
			{
				inputSurfacePoint = new FPoint(worldPoint.X, worldPoint.Y);
			}

			return inputSurfacePoint;
		}

    }
}
