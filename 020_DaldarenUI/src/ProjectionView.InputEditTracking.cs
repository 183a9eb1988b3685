using System;
using Daldaren.Shared.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.Graphics3D;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.UI;
using Daldaren.Shared.DrawingPrimitives.Interface;
using static Daldaren.Utilities.WindowSaver;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Daldaren.Shared.Internal.MathUtility;
using IPersistXML = Daldaren.Shared.Interfaces.IPersistXML;
namespace Daldaren.UI
{
	using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
	using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
	/// <summary>
	/// The 3D Projection View uses the I3DRenderer interface to render objects.  The view
	/// uses PrimitiveBatches to render the DrawingPrimitive objects.
	/// </summary>
	public partial class ProjectionView : DrawingView, IRegisterWindow, IDebugConsoleObject
	{
		#region Interactive Editing and input
		protected bool InputEdit_MouseMove(MouseEventArgs e)
		{
			Vector3DStruct transformedSnapPoint;
			Primitive3DHitTestDetail hitDetailUnderCursor;

			// While the grips are shown but none is being dragged, only grip hover is tracked;
			// snapping and surface detection are skipped and the event is reported as handled.
			if (editActionEnabled && !inputEditDraggingGrip)
			{
				// Test for hits on editable grips.
				bool hitGrip = snappingHelper.GetGripPoint(e.Location, inputEditGripPoints, out inputEditGripPointIndex);
				if (hitGrip)
				{
					inputEditActivePoint = inputEditGripPoints[inputEditGripPointIndex];
					inputEditDrawMouseCross = true;
				}
				else
				{
					inputEditDrawMouseCross = false;
				}

				return true;
			}
			else if (inputEditActionEnabled || editActionEnabled)
			{
				// Get the list of hits.
				List<Primitive3DHitTestDetail> detailList = HitTestCurrentPrimitives(e.X, e.Y, true);

				// Filter the list to include only primitives with snap types.
				List<Primitive3DHitTestDetail> filteredList = new List<Primitive3DHitTestDetail>(detailList.Count);
				for (int i = 0; i < detailList.Count; i++)
				{
					// Primitives with SnapType.None cannot give a snap point, so they take part in
					// neither snapping nor surface selection.
					if (detailList[i].Primitive.SnapTypes != Primitive.SnapType.None)
					{
						filteredList.Add(detailList[i]);
					}
				}

				Primitive3DHitTestDetail biggestHit = null;
				if (filteredList.Count > 0)
				{
					// The first filtered hit is treated as the best; this relies on
					// HitTestCurrentPrimitives returning hits in priority order.
					biggestHit = filteredList[0];
					inputEditActiveDetail = biggestHit;
				}
				else
				{
					inputEditActiveDetail = null;
					inputEditActiveSnap = Primitive.SnapType.None;
				}

				// Surface constraint determination.
				if (!InputEditSurfaceLocked && (InteractiveCursor.ConstraintSurface.InputPoints.Count < 1 && filteredList.Count > 0))
				{
					List<InputSurfaceDef> inputEditSurfaceList = new List<InputSurfaceDef>();
					for (int i = 0; i < filteredList.Count; i++)
					{
						// Line primitives have no face that can define a plane, so they are
						// excluded from surface candidates.
						if (filteredList[i].ClosestFace != null && filteredList[i].ClosestFace.IsFaceValid &&
							!(filteredList[i].Primitive is LinePrimitive3D))
						{
							InputSurfaceDef inputSurface = new InputSurfaceDef(filteredList[i].ClosestFace, filteredList[i].Group);
							inputEditSurfaceList.Add(inputSurface);
						}
					}
					inputEditSurfaceConstraints = inputEditSurfaceList.ToArray();
					inputEditSurfaceIndex = -1;
					inputEditPlane = Plane3DStruct.OriginXY;

					if (inputEditSurfaceList.Count > 0)
					{
						inputEditSurfaceIndex = 0;
						Vector3DStruct vectorNormal = inputEditSurfaceConstraints[0].Normal;
						// The plane goes through the previous active point, because the new
						// snapped point is not computed until further down.
						inputEditPlane = new Plane3DStruct(inputEditActivePoint, vectorNormal);

						// Setup the cursor for the constraint surface drawing.
						InteractiveCursor.ConstraintSurface.ConstraintPlanes = new Plane3DStruct[] { inputEditPlane };
						InteractiveCursor.ConstraintSurface.ActiveConstraintPlaneIndex = 0;
					}
				}

				// Convert the actual point to a snapped point
				if (biggestHit != null || !InteractiveCursor.ForceSnapping)
				{
					inputEditActivePoint = snappingHelper.GetSnapPoint(e.Location, biggestHit, inputEditPlane, InputEditSurfaceLocked, filteredList);
					inputEditActiveSnap = InteractiveCursor.SnapTypeCursor;
				}

				mousePtLast = e.Location;
				// Before the first point with a visible constraint surface, only the cursor end
				// point is updated; no move is sent to listeners.
				if (InteractiveCursor.ConstraintSurface.IsHidden || InteractiveCursor.ConstraintSurface.InputPoints.Count > 0)
				{
					UserInput userInput = InputEdit_GetUserInput(e);
					NotifyMouseMove(userInput);
				}
				else
				{
					// Otherwise, update the snapEndPoint value from the ActiveInputPoint.
					InteractiveCursor.WorldPointEnd3D = inputEditActivePoint;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// When the camera is updated, recompute the Drawing Plane based on the Active View
		/// and the current input transformer
		/// </summary>
		private void InputEdit_OnCameraChange()
		{
			if (!inputEditActionEnabled && !editActionEnabled)
			{
				return;
			}

			bool updateSurfaceList = false;
			// SurfaceConstraint and SurfaceLockFirstInput recompute the plane from the candidate
			// surfaces; PlaneConstraint takes a fixed plane; NoConstraint clears it.
			switch (InteractiveCursor.ConstraintSurface.ContraintSetType)
			{
				case CursorContraintSetType.NoConstraint:
					inputEditPlane = Plane3DStruct.Empty;
					updateSurfaceList = false;
					break;
				case CursorContraintSetType.SurfaceConstraint:
				case CursorContraintSetType.SurfaceLockFirstInput:
					updateSurfaceList = true;
					break;
				case CursorContraintSetType.PlaneConstraint:
					inputEditPlane = InteractiveCursor.ConstraintSurface.ActiveConstraintPlane;
					updateSurfaceList = false;
					break;
			}
			if (updateSurfaceList && !InputEditSurfaceLocked)
			{
				inputEditSurfaceIndex = 0;
				if (InteractiveCursor.ConstraintSurface.SurfaceSelectionType == ConstraintSurfaceSelectionType.ClosestToView)
				{
					// Determine best drawing plane based on the camera view.
					Vector3DStruct normal = camera.Direction;
					float maxLookAtFactor = 0.0f;
					int maxLookAtFactorIndex = -1;
					float lookAtFactor;
					if (inputEditSurfaceConstraints != null && inputEditSurfaceConstraints.Length > 0)
					{
						for (int i = 0; i < inputEditSurfaceConstraints.Length; i++)
						{
							// The absolute dot product rates how squarely each face faces the
							// camera: 1 means the face normal is parallel to the view direction, 0
							// means the face is seen edge-on, so a back-facing face scores the
							// same as a front-facing one.
							lookAtFactor = Math.Abs(normal.Dot(inputEditSurfaceConstraints[i].Normal));
							if (lookAtFactor > maxLookAtFactor)
							{
								maxLookAtFactor = lookAtFactor;
								maxLookAtFactorIndex = i;
							}
						}
					}
					// Falls back to the first face when every face is exactly edge-on; the case
					// with no constraints is handled below.
					inputEditSurfaceIndex = Math.Max(maxLookAtFactorIndex, 0);
				}

				if (inputEditSurfaceConstraints != null && inputEditSurfaceConstraints.Length > 0)
				{
					Vector3DStruct pointOnPlane = inputEditStartPointDefined ? inputEditStartPoint : inputEditActivePoint;
					// If the index is -1 here (all candidate faces edge-on), indexing the array
					// fails, so any change to the selection above must keep the index at 0 or
					// higher when constraints exist.
					Plane3DStruct newPlane = new Plane3DStruct(pointOnPlane, inputEditSurfaceConstraints[inputEditSurfaceIndex].Normal);

					// When the surface is locked, the plane is replaced only if the first three
					// input points lie on it within an eighth of an inch; otherwise the previous
					// plane stays.
					if (!InputEditSurfaceLocked || PointsCoplanar(newPlane, InteractiveCursor.ConstraintSurface.InputPoints.ToArray()))
					{
						// If the surface isn't locked, fitting the provided points to the plane is not necessary.
						inputEditPlane = newPlane;
						// Once we check for surface intersections with PointsCoplanar, the options are no longer necessary.
						inputEditSurfaceConstraints = new InputSurfaceDef[] { inputEditSurfaceConstraints[inputEditSurfaceIndex] };
					}
				}
				else
				{
					inputEditSurfaceIndex = -1;
				}
			}
			UpdateViewTransformerOrientation();
		}

		private bool PointsCoplanar(Plane3DStruct plane, Vector3DStruct[] points)
		{
			// Only the first three points are tested, because three points fix a plane; later
			// points are not checked.
			int max = Math.Min(points.Length, 3);
			for (int i = 0; i < max; i++)
			{
				Vector3DStruct pt = points[i];
				if (!plane.IsPointOn(pt, Units.TolEighthInchToInternal))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Find the unit axis vector that is closest to this vector.
		/// Note: This is only valid for vectors within (-45,+45) of axes.
		/// </summary>
		/// <param name="vectorDir">Vector to evaluate.</param>
		/// <returns>Unit vector representing the closest axis to the vector.</returns>
		private static Vector3DStruct GetClosestUnitAxis(Vector3DStruct vectorDir)
		{
			Vector3DStruct closest = Vector3DStruct.Empty;
			float dot = 0.0f;
			float compareDot = vectorDir.Dot(Vector3DStruct.UnitX);
			// Strict greater-than with dot starting at 0 means a zero vector returns Empty, and on
			// ties the earlier axis (X, then Y) wins. Example: (0.7, 0.7, 0) returns UnitX.
			if (Math.Abs(compareDot) > Math.Abs(dot))
			{
				closest = Vector3DStruct.UnitX;
				dot = compareDot;
			}
			compareDot = vectorDir.Dot(Vector3DStruct.UnitY);
			if (Math.Abs(compareDot) > Math.Abs(dot))
			{
				closest = Vector3DStruct.UnitY;
				dot = compareDot;
			}
			compareDot = vectorDir.Dot(Vector3DStruct.UnitZ);
			if (Math.Abs(compareDot) > Math.Abs(dot))
			{
				closest = Vector3DStruct.UnitZ;
				dot = compareDot;
			}
			// The sign is kept so the result points the same way as the input, e.g. (0, -0.9, 0.1)
			// gives -UnitY.
			if (dot < 0.0f)
			{
				closest = -closest;
			}

			return closest;
		}

		private Vector3DStruct GetLocalViewUpDirection(Vector3DStruct inputSurfaceNormal)
		{
			Vector3DStruct closest = GetClosestUnitAxis(camera.Up_Actual);
			// DotTol allows for near-parallel cases: for an up axis within DotTol of the normal,
			// the plane's own in-plane "up" would degenerate, so a perpendicular axis is chosen
			// instead.
			if (Math.Abs(inputSurfaceNormal.Dot(closest)) + DotTol >= 1.0f)
			{
				// Not a valid "up" because it is too close to the surface normal - use a reverse production operation - to get the perpendicular.
				closest = GetClosestUnitAxis(closest.Cross(camera.Perpendicular));
			}

			// Flip if pointing downward
			if (camera.Up_Actual.Dot(closest) < 0.0f)
			{
				closest = -closest;
			}

			return closest;
		}

		private Vector3DStruct GetLocalViewOrigin()
		{
			Vector3DStruct localViewOrigin = Vector3DStruct.Empty;
			if (inputEditStartPointDefined)
			{
				if (InteractiveCursor.ConstraintSurface.InputPoints.Count > 0 && InteractiveCursor.ConstraintSurface.RestrictSurfaceToInputPoints)
				{
					// If the constraint surface is only included in the input vectors (which may happen with a surfaceConstraint PL)
					// we cannot use the inputEditStartPointDefined because may not exist on the constraintSurface.
					localViewOrigin = InteractiveCursor.ConstraintSurface.InputPoints[0];
				}
				else
				{
					localViewOrigin = inputEditStartPoint;
				}
			}
			else if (!GetInputEditActivePoint().IsEmpty())
			{
				localViewOrigin = GetInputEditActivePoint();
			}
			else
			{
				// With no start or active point, the origin is the model's bounding-box centre
				// dropped onto Z = 0.
				CubeF ext = polygonList.Bounds3D;
				Vector3DStruct center = ext.Center;
				localViewOrigin.X = center.X;
				localViewOrigin.Y = center.Y;
				localViewOrigin.Z = 0.0f;
			}
			return localViewOrigin;
		}

		private Ray3DStruct GetSelectionRay(float screenPointX, float screenPointY)
		{
			// Screen depth 0 and 1 unproject to the near and far clip planes; their difference
			// gives the ray direction through the pixel.
			Vector3DStruct nearPoint = rendererEx.Unproject(new Vector3DStruct(screenPointX, screenPointY, 0.0f));
			Vector3DStruct farPoint = rendererEx.Unproject(new Vector3DStruct(screenPointX, screenPointY, 1.0f));
			return new Ray3DStruct(nearPoint, farPoint - nearPoint);
		}

		private void UpdateViewTransformerOrientation()
		{
			// An empty plane means no constraint (NoConstraint sets it), so input passes through
			// untransformed.
			if (inputEditPlane.IsEmpty())
			{
				inputTransformer.SetIdentity();
				return;
			}

			// Find a ray from the screen and compute the point on the plane.
			int screenX = ClientSize.Width / 2;
			int screenY = ClientSize.Height / 2;

			Ray3DStruct selectionRay = GetSelectionRay(screenX, screenY);
			Vector3DStruct intersection = new Vector3DStruct();
			if (selectionRay.IntersectPlane(inputEditPlane, out intersection))
			{
				// Create the transform based on this origin point.
				Vector3DStruct normal = inputEditPlane.Normal;

				// Ensure the normal points towards the camera - the rotation direction is dependent on it.
				if (camera.Direction.Dot(normal) > 0.0f)
				{
					normal = -normal;
				}
				Vector3DStruct up = GetLocalViewUpDirection(normal);

				Vector3DStruct origin = GetLocalViewOrigin();
				inputTransformer.SetLocalView_YZ(up, normal, origin);
			}
		}

		private PointHighlightType GetSnapHighlightType(Primitive.SnapType primitiveSnapType)
		{
			PointHighlightType pointHighlightType = PointHighlightType.Cross;
			switch (primitiveSnapType)
			{
				// Square for endpoint
				case Primitive.SnapType.EndPointSnap:
					pointHighlightType = PointHighlightType.Sqaure;
					break;
				// Triangle for Closest Point on Line
				case Primitive.SnapType.ClosestPoint:
					pointHighlightType = PointHighlightType.Triangle;
					break;
				// Circle for Mid Point
				case Primitive.SnapType.MidpointSnap:
					pointHighlightType = PointHighlightType.Circle;
					break;
				// X for intersection point
				case Primitive.SnapType.IntersectionPointSnap:
					pointHighlightType = PointHighlightType.X;
					break;
				// Cross otherwise (default)
				default:
					pointHighlightType = PointHighlightType.Cross;
					break;
			}
			return pointHighlightType;
		}

		private bool InputEdit_UpdateInteractiveDisplay()
		{
			// Clear the display first.
			bool lineEdited = false;
			inputEditDisplayBatches = null;
			List<RendererPrimitiveBatch> primitiveBatches = new List<RendererPrimitiveBatch>();

			float ptSize = 10.0f;
			float cursorSize = 5.0f;
			const float cursorThickness = 2.0f;
			if (editActionEnabled && InteractiveCursor.GripPoints.Count > 0)
			{
				foreach (GripPoint grip in InteractiveCursor.GripPoints)
				{
					// Project the coordinates on to the HUD coordinates.
					Vector3DStruct gripCoord = grip.Coordinate;
					PointF projectedPoint = rendererEx.Project(gripCoord);

					// If an edit is underway, this is a shown in dragging state.
					Color color = inputEditDraggingGrip ? Color.Green : Color.Red;
					PointHighlightType pointType = PointHighlightType.X;
					switch (grip.DrawType)
					{
						case GripPointDrawType.Rectangle:
							pointType = PointHighlightType.Sqaure;
							break;
						case GripPointDrawType.Diamond:
							pointType = PointHighlightType.Diamond;
							break;
						case GripPointDrawType.Triangle:
							// The Triangle grip type is drawn with a circle marker.
							pointType = PointHighlightType.Circle;
							break;
					}

					RendererPrimitiveBatch gripNodeBatch = CreateInputEditPointHighlight(projectedPoint, cursorSize, cursorThickness, color, pointType);
					primitiveBatches.Add(gripNodeBatch);
				}
				if (inputEditDrawMouseCross)
				{
					PointF projMousePoint = rendererEx.Project(inputEditActivePoint);
					RendererPrimitiveBatch crossNodeBatch = CreateInputEditPointHighlight(projMousePoint, cursorSize * 2.0f, cursorThickness, Color.Black, PointHighlightType.Cross);
					primitiveBatches.Add(crossNodeBatch);
				}

				// Update the display batches.
				inputEditDisplayBatches = primitiveBatches.ToArray();
				lineEdited = true;
			}

			Color cursorColor = DrawingViewCursor.StretchyLinePen.Color;
			Color snapColor = DrawingViewCursor.SnapPen.Color;
			Color startPointColor = Color.Red;
			// Gripshow results - if we are actively editing a grip - we should show stuff in order to enhance the operation.
			if (inputEditDisplayLine && inputEditDraggingGrip)
			{
				Vector3DStruct start = inputEditGripPoints[inputEditGripPointIndex];
				Vector3DStruct end = GetInputEditActivePoint();

				// Connect the dots - the stretchy line from the grip to the end point.
				Vector3DStruct delta = end - start;
				// Lines shorter than the tolerance or clipped out by ProjectLine are skipped,
				// which avoids degenerate zero-length segments.
				if ((delta.Length > Units.ToleranceDistance) && (ProjectLine(start, end, out Vector2DStruct projStartPoint, out Vector2DStruct projEndPoint)))
				{
					RendererPrimitiveBatch stretchyLineBatch = new RendererPrimitiveBatch(RendererPrimitiveTypes.Lines, RendererPrimitiveBatchFlags.Unique);
					stretchyLineBatch.CreateTransformedWeightedLine(new Vector3DStruct(projStartPoint.X, projStartPoint.Y, 0.0f), new Vector3DStruct(projEndPoint.X, projEndPoint.Y, 0.0f), cursorColor, cursorThickness);
					primitiveBatches.Add(stretchyLineBatch);
				}

				// Provide the node (sq, minX diamond) around the endpoint as assigned based on snap type.
				Vector3DStruct cursorPoint = GetInputEditActivePoint();
				PointF projPoint = Project(cursorPoint);
				PointHighlightType pointHighlightType = GetSnapHighlightType(inputEditActiveSnap);
				RendererPrimitiveBatch pointBatch = CreateInputEditPointHighlight(projPoint, ptSize, cursorThickness, snapColor, pointHighlightType);

				primitiveBatches.Add(pointBatch);
				inputEditDisplayBatches = primitiveBatches.ToArray();
			}

			// Grip editing without input mode stops here, so no status update, axis indicator or
			// surface grid is drawn.
			if (!inputEditActionEnabled || polygonList.Count == 0)
			{
				return lineEdited;
			}

			// Normal highlights are done here. First, we mark the current highlighted grip.
			Vector3DStruct activePoint;
			if (inputEditActiveDetail != null)
			{
				// Show the snap highlight at the active point if there is a hit.
				activePoint = GetInputEditActivePoint();
				PointF projPoint = Project(activePoint);
				PointHighlightType pointHighlightType = GetSnapHighlightType(inputEditActiveSnap);
				RendererPrimitiveBatch pointBatch = CreateInputEditPointHighlight(projPoint, ptSize, cursorThickness, snapColor, pointHighlightType);

				primitiveBatches.Add(pointBatch);
			}
			else
			{
				// Show an X only if there is no hit.
				activePoint = inputEditActivePoint;
				PointF projPoint = Project(activePoint);
				RendererPrimitiveBatch pointBatch = CreateInputEditPointHighlight(projPoint, ptSize, cursorThickness, snapColor, PointHighlightType.Cross);

				primitiveBatches.Add(pointBatch);
			}

			// The startPoint is constant across all drawing modes.
			if (inputEditStartPointDefined)
			{
				Vector3DStruct startPoint = GetInputEditStartPoint();
				PointF projSPoint = Project(startPoint);
				RendererPrimitiveBatch startPointBatch = CreateInputEditPointHighlight(projSPoint, ptSize, cursorThickness, startPointColor, PointHighlightType.X);

				primitiveBatches.Add(startPointBatch);
			}
			// It's more logical to show the CurrentInputPoint.  The ActivePoint moves around
			mainFrame.CommandUI.StatusBar.SetRelativeXY(activePoint.X, activePoint.Y);

			if (inputEditDisplayDimensions)
			{
				GetMeasurementDisplay(primitiveBatches);
			}
			else if (inputEditDisplayLine && !inputEditDraggingGrip)
			{
				// Make a line from the start point to the current mouse point
				Vector3DStruct start = GetInputEditStartPoint();
				Vector3DStruct end = GetInputEditActivePoint();

				Vector3DStruct delta = end - start;
				if ((delta.Length > Units.ToleranceDistance) && ProjectLine(start, end, out Vector2DStruct projStartPoint, out Vector2DStruct projEndPoint))
				{
					RendererPrimitiveBatch lineBatch = new RendererPrimitiveBatch(RendererPrimitiveTypes.Lines, RendererPrimitiveBatchFlags.Unique);
					lineBatch.CreateTransformedWeightedLine(new Vector3DStruct(projStartPoint.X, projStartPoint.Y, 0.0f), new Vector3DStruct(projEndPoint.X, projEndPoint.Y, 0.0f), cursorColor, cursorThickness);
					primitiveBatches.Add(lineBatch);
				}
			}

			DrawOnScreenWorldAxis(primitiveBatches);

			if (inputEditDisplayPlaneSurface)
			{
				// Display a plane around the under development point of focus.
				DrawInputSurfacePlaneGrid(primitiveBatches);
			}

			if (primitiveBatches.Count > 0)
			{
				this.inputEditDisplayBatches = primitiveBatches.ToArray();
				lineEdited = true;
			}

			return lineEdited;
		}

		private void DrawOnScreenWorldAxis(List<RendererPrimitiveBatch> primitiveBatches)
		{
			Vector3DStruct xHUD = camera.Project_Parallel(Vector3DStruct.UnitX);
			Vector3DStruct yHUD = camera.Project_Parallel(Vector3DStruct.UnitY);
			Vector3DStruct zHUD = camera.Project_Parallel(Vector3DStruct.UnitZ);

			// The projected axes are negated to turn them into screen coordinates, whose Y grows
			// downward, for the on-screen indicator.
			Vector2DStruct x = new Vector2DStruct(-xHUD.X, -xHUD.Y);
			Vector2DStruct y = new Vector2DStruct(-yHUD.X, -yHUD.Y);
			Vector2DStruct z = new Vector2DStruct(-zHUD.X, -zHUD.Y);
			// The indicator centre sits one radius in from the bottom-left corner, then is moved
			// by the border, so the axes with length screenAxisRadius stay inside the view.
			Vector2DStruct half = new Vector2DStruct(this.ClientRectangle.Left + screenAxisRadius, this.ClientRectangle.Bottom - screenAxisRadius);

			// We must also translate the Vector projecgted on the screen to the bottom-left of our view (taking the border into account).
			var origin = new Vector3DStruct(half.X + screenAxisBorder, half.Y - screenAxisBorder, 0.0f);

			Vector3DStruct xAxis = origin + new Vector3DStruct(x.X * screenAxisRadius, x.Y * screenAxisRadius, 0.0f);
			Vector3DStruct yAxis = origin + new Vector3DStruct(y.X * screenAxisRadius, y.Y * screenAxisRadius, 0.0f);
			Vector3DStruct zAxis = origin + new Vector3DStruct(z.X * screenAxisRadius, z.Y * screenAxisRadius, 0.0f);

			RendererPrimitiveBatch screenAxes = new RendererPrimitiveBatch(RendererPrimitiveTypes.Lines, RendererPrimitiveBatchFlags.Unique);
			const float axisSize = 2.0f;
			screenAxes.CreateTransformedWeightedLine(origin, xAxis, Color.Red, axisSize);
			screenAxes.CreateTransformedWeightedLine(origin, yAxis, Color.Green, axisSize);
			screenAxes.CreateTransformedWeightedLine(origin, zAxis, Color.Blue, axisSize);

			primitiveBatches.Add(screenAxes);
		}

		private void DrawViewTransformerTestSymbols(List<RendererPrimitiveBatch> primitiveBatches)
		{
			if (!inputTransformer.IsContextValid())
			{
				return;
			}

			float axisLength = 10.0f;
			float axisThickness = Units.TolInchToInternal * 3.0f;

			// Axes
			Vector3DStruct yAxisP = Vector3DStruct.Scale(Vector3DStruct.UnitY, axisLength);
			Vector3DStruct yAxisN = Vector3DStruct.Scale(Vector3DStruct.UnitY, -axisLength);
			Vector3DStruct xAxisN = Vector3DStruct.Scale(Vector3DStruct.UnitX, -axisLength);
			Vector3DStruct xAxisP = Vector3DStruct.Scale(Vector3DStruct.UnitX, axisLength);

			// Transform axes into world space
			Vector3DStruct yAxisPW = inputTransformer.TransformLocalToWorld(yAxisP);
			Vector3DStruct yAxisNW = inputTransformer.TransformLocalToWorld(yAxisN);
			Vector3DStruct xAxisNW = inputTransformer.TransformLocalToWorld(xAxisN);
			Vector3DStruct xAxisPW = inputTransformer.TransformLocalToWorld(xAxisP);

			// Create our line-list batch
			RendererPrimitiveBatch screenAxes = new RendererPrimitiveBatch(RendererPrimitiveTypes.Lines, RendererPrimitiveBatchFlags.SkipTransform);

			screenAxes.CreateWeightedLine(xAxisNW, xAxisPW, Color.Red, axisThickness, camera.Direction);
			screenAxes.CreateWeightedLine(yAxisPW, yAxisNW, Color.Green, axisThickness, camera.Direction);

			// The Z marker is drawn half an axis length past the +Y end, running along the local X
			// direction.
			Vector3DStruct zAxisP = Vector3DStruct.Scale(Vector3DStruct.Normalize(xAxisPW - xAxisNW), axisLength / 2.0f);
			Vector3DStruct zAxisPW = yAxisPW + zAxisP;
			Vector3DStruct zAxisPW2 = zAxisPW + zAxisP;
			screenAxes.CreateWeightedLine(zAxisPW, zAxisPW2, Color.Blue, axisThickness, camera.Direction);

			primitiveBatches.Add(screenAxes);
		}
		#endregion Interactive Editing and View Initializing
	}
}
