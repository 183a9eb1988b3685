using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Daldaren.Utilities;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Databases;
using Daldaren.Shared.Primitives;
using Daldaren.Shared.Controllers;
using Daldaren.Shared.Constructs;
using Daldaren.Shared.Interfaces;
using Daldaren.Shared.CreationInfo;
using Daldaren.Shared.Graphics3D;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Engine.PlottingControl;
using static Daldaren.Utilities.WindowSaver;
#if DEBUG
#else
using Strobe;
#endif
using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;


namespace Daldaren.UI
{
	using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
	using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
	// Graphics3D is Shared.dll's namespace here (a lower part's Daldaren.Graphics3D would hide it).
	using Graphics3D = Daldaren.Shared.Graphics3D;

	public partial class ProjectionView : DrawingView, IRegisterWindow, IDebugConsoleObject
	{
		#region Interactive Editing

		#region Begin/End

		private Vector3DStruct ScreenPointToPolygon(int screenX, int screenY, Polygon3D poly)
		{
			Vector3DStruct start = rendererEx.Unproject(new Vector3DStruct(screenX, screenY, 0));
			Vector3DStruct direction = GetSelectionRay(screenX, screenY).Direction;
			direction.Normalize();
			int[] triangles = poly.LastTriangles;
			if (triangles != null)
			{
				float position;
				for (int i = 0; i < triangles.Length; i += 3)
				{
					Vector3DStruct v0 = new Vector3DStruct(poly.X[triangles[i]], poly.Y[triangles[i]], poly.Z[triangles[i]]);
					Vector3DStruct v1 = new Vector3DStruct(poly.X[triangles[i + 1]], poly.Y[triangles[i + 1]], poly.Z[triangles[i + 1]]);
					Vector3DStruct v2 = new Vector3DStruct(poly.X[triangles[i + 2]], poly.Y[triangles[i + 2]], poly.Z[triangles[i + 2]]);
					if (GraphicsUtility3D.RayIntersectTriangle(start, direction, v0, v1, v2, out position))
					{
						direction.Scale(position);
						return new Vector3DStruct(start.X + direction.X, start.Y + direction.Y, start.Z + direction.Z);
					}
				}
			}
			return new Vector3DStruct();
		}

		private PointF[] GetProjectedPoly3DPoints(Daldaren.Shared.DrawingPrimitives.Polygon3D poly3d)
		{
			PointF[] polyPts = new PointF[poly3d.Count];
			for (int i = 0; i < poly3d.Count; i++)
			{
				polyPts[i] = rendererEx.Project(new Vector3DStruct(poly3d.X[i], poly3d.Y[i], poly3d.Z[i]));
			}
			return polyPts;
		}

		private Graphics3D.RendererPrimitiveBatch CreateInputEditPointHighlight(PointF screenPt, float radius, float lineWeight, Color lineColor, PointHighlightType type)
		{
			Vector3DStruct start = new Vector3DStruct(screenPt.X - radius, screenPt.Y - radius, 0);
			Vector3DStruct end = new Vector3DStruct(screenPt.X + radius, screenPt.Y - radius, 0);
			Vector3DStruct end2 = new Vector3DStruct(screenPt.X - radius, screenPt.Y + radius, 0);
			Vector3DStruct end3 = new Vector3DStruct(screenPt.X + radius, screenPt.Y + radius, 0);

			int vertCount = 8;
			switch (type)
			{
				case PointHighlightType.Sqaure: vertCount = 8; break;
				case PointHighlightType.X: vertCount = 4; break;
				case PointHighlightType.Cross: vertCount = 4; break;
				case PointHighlightType.Diamond: vertCount = 8; break;
				case PointHighlightType.Triangle: vertCount = 6; break;
				case PointHighlightType.Circle: vertCount = 24; break;
				default: break;
			}

			//triangle-filled lines in 3D = thick rendered lines
			Graphics3D.RendererPrimitiveBatch batch = new Daldaren.Shared.Graphics3D.RendererPrimitiveBatch(
				Daldaren.Shared.Graphics3D.RendererPrimitiveTypes.TriangleList,
				Daldaren.Shared.Graphics3D.RendererPrimitiveBatchFlags.WorldTransformed, vertCount);

			switch (type)
			{
				case PointHighlightType.Sqaure:
				{
					batch.CreateTransformedWeightedLine(start, end, lineColor, lineWeight);
					batch.CreateTransformedWeightedLine(end, end3, lineColor, lineWeight);
					batch.CreateTransformedWeightedLine(end2, end3, lineColor, lineWeight);
					batch.CreateTransformedWeightedLine(start, end2, lineColor, lineWeight);
					break;
				}
				case PointHighlightType.X:
				{
					batch.CreateTransformedWeightedLine(start, end3, lineColor, lineWeight);
					batch.CreateTransformedWeightedLine(end2, end, lineColor, lineWeight);
					break;
				}
				case PointHighlightType.Cross:
				{
					Vector3DStruct top = new Vector3DStruct(screenPt.X, screenPt.Y - radius, 0);
					Vector3DStruct bottom = new Vector3DStruct(screenPt.X, screenPt.Y + radius, 0);
					Vector3DStruct left = new Vector3DStruct(screenPt.X - radius, screenPt.Y, 0);
					Vector3DStruct right = new Vector3DStruct(screenPt.X + radius, screenPt.Y, 0);
					batch.CreateTransformedWeightedLine(top, bottom, lineColor, lineWeight);
					batch.CreateTransformedWeightedLine(left, right, lineColor, lineWeight);
					break;
				}
				case PointHighlightType.Diamond:
				{
					Vector3DStruct top = new Vector3DStruct(screenPt.X, screenPt.Y - radius, 0);
					Vector3DStruct bottom = new Vector3DStruct(screenPt.X, screenPt.Y + radius, 0);
					Vector3DStruct left = new Vector3DStruct(screenPt.X - radius, screenPt.Y, 0);
					Vector3DStruct right = new Vector3DStruct(screenPt.X + radius, screenPt.Y, 0);
					batch.CreateTransformedWeightedLine(left, top, lineColor, lineWeight);
					batch.CreateTransformedWeightedLine(top, right, lineColor, lineWeight);
					batch.CreateTransformedWeightedLine(right, bottom, lineColor, lineWeight);
					batch.CreateTransformedWeightedLine(bottom, left, lineColor, lineWeight);
					break;
				}
				case PointHighlightType.Triangle:
				{
					Vector3DStruct top = new Vector3DStruct(screenPt.X, screenPt.Y - radius, 0);
					batch.CreateTransformedWeightedLine(end2, top, lineColor, lineWeight);
					batch.CreateTransformedWeightedLine(top, end3, lineColor, lineWeight);
					batch.CreateTransformedWeightedLine(end3, end2, lineColor, lineWeight);
					break;
				}
				case PointHighlightType.Circle:
				{
					Vector2DStruct[] cirlceVecs = new Vector2DStruct[12]; //30 degree circle
					int next;
					for (int i = 0; i < 12; i++)
					{
						double theta = (((double) (i)) * 0.5235987755982988);
						cirlceVecs[i] = new Vector2DStruct((float) (Math.Cos(theta)), (float) (Math.Sin(theta)));
					}//endfor i

					Vector3DStruct curr = Vector3DStruct.Empty;
					Vector3DStruct scWeighted = Vector3DStruct.Empty;
					for (int i = 0; i < 12; i++)
					{
						next = ((i + 1) % 12);
						curr.X = screenPt.X + cirlceVecs[i].X * radius;
						curr.Y = screenPt.Y + cirlceVecs[i].Y * radius;
						scWeighted.X = screenPt.X + cirlceVecs[next].X * radius;
						scWeighted.Y = screenPt.Y + cirlceVecs[next].Y * radius;
						batch.CreateTransformedWeightedLine(curr, scWeighted, lineColor, lineWeight);
					}//endfor i
					break;
				}
				default: break;
			}		
			return batch;
		}

		private Graphics3D.RendererPrimitiveBatch[] CreateInputEditPrimitiveHighlights(
			Daldaren.Shared.DrawingPrimitives.Polygon3D prim, int snapIndex, 
			System.Drawing.PointF[] screenPts,
			System.Drawing.Color lineColor, 
			System.Drawing.Color pointColor,  
			System.Drawing.Color snappedColor)
		{
			if (screenPts == null)
			{
				screenPts = this.GetProjectedPoly3DPoints(prim);
			}
			

			//Lines
			Graphics3D.RendererPrimitiveBatch batch = new Graphics3D.RendererPrimitiveBatch(
				Graphics3D.RendererPrimitiveTypes.TriangleList,
				Graphics3D.RendererPrimitiveBatchFlags.WorldTransformed, prim.Count * 2);

			for (int i = 0; i < screenPts.Length; i++)
			{
				int next = (i+1) % screenPts.Length;

				Vector3DStruct curr = new Vector3DStruct(screenPts[i].X, screenPts[i].Y, 0);
				Vector3DStruct scWeighted = new Vector3DStruct(screenPts[next].X, screenPts[next].Y, 0);
				batch.CreateTransformedWeightedLine(curr, scWeighted, lineColor, 4f);
			}//endfor i

			//points
			Graphics3D.RendererPrimitiveBatch batch2 = new Graphics3D.RendererPrimitiveBatch(
				Graphics3D.RendererPrimitiveTypes.TriangleList,
				Graphics3D.RendererPrimitiveBatchFlags.WorldTransformed, prim.Count * 2);

			float pointSize = 4;
			for (int i = 0; i < screenPts.Length; i++)
			{
				Vector3DStruct pMin = new Vector3DStruct(screenPts[i].X - pointSize, screenPts[i].Y - pointSize, 0);
				Vector3DStruct pMax = new Vector3DStruct(screenPts[i].X + pointSize, screenPts[i].Y - pointSize, 0);
				Vector3DStruct pMax2 = new Vector3DStruct(screenPts[i].X + pointSize, screenPts[i].Y + pointSize, 0);
				Vector3DStruct pMin2 = new Vector3DStruct(screenPts[i].X - pointSize, screenPts[i].Y + pointSize, 0);
				Color color = i == snapIndex ? snappedColor : pointColor;
				batch2.AddTriangle(pMin, pMax, pMax2, Vector3DStruct.Empty, color);
				batch2.AddTriangle(pMin, pMax2, pMin2, Vector3DStruct.Empty, color);
			}//endfor i

			return new Graphics3D.RendererPrimitiveBatch[] { batch, batch2 };
		}

		private Graphics3D.RendererPrimitiveBatch CreateInputEditPrimitiveLabel(string text, Color foreground, Color background, PointF screenPos)
		{
			//Create label
			Size textSize = TextRenderer.MeasureText(text, this.Font);
			int textPadding = 5;
			textSize = new Size(textSize.Width + textPadding * 2, textSize.Height + textPadding * 2);
			Bitmap labelImg = new Bitmap(textSize.Width, textSize.Height);
			Graphics labelGraphics = System.Drawing.Graphics.FromImage(labelImg);
			labelGraphics.Clear(background);
			Pen borderPen = new Pen(foreground);
			labelGraphics.DrawRectangle(borderPen, 0, 0, textSize.Width - 1, textSize.Height - 1);
			borderPen.Dispose();
			Brush textBrush = new SolidBrush(foreground);
			PointF targTxtPnt = new PointF(textPadding, textPadding);
			labelGraphics.DrawString(text, this.Font, textBrush, targTxtPnt);
			textBrush.Dispose();
			labelGraphics.Dispose();

			Graphics3D.RendererPrimitiveBatch textBatch = new Graphics3D.RendererPrimitiveBatch(
				Graphics3D.RendererPrimitiveTypes.TriangleList,
				Graphics3D.RendererPrimitiveBatchFlags.WorldTransformed | Graphics3D.RendererPrimitiveBatchFlags.Textured, 2);
			textBatch.Texture = labelImg;

			float halfW = textSize.Width / 2f, halfH = textSize.Height / 2f;
			//left-top
			Vector3DStruct v0 = new Vector3DStruct(screenPos.X - halfW, screenPos.Y - halfH, 0);
			PointF uv0 = new PointF(0, 0);
			//right-top
			Vector3DStruct v1 = new Vector3DStruct(screenPos.X + halfW, screenPos.Y - halfH, 0);
			PointF uv1 = new PointF(1, 0);
			//right-bot
			Vector3DStruct v2 = new Vector3DStruct(screenPos.X + halfW, screenPos.Y + halfH, 0);
			PointF uv2 = new PointF(1, 1);
			//left-bot 
			Vector3DStruct v3 = new Vector3DStruct(screenPos.X - halfW, screenPos.Y + halfH, 0);
			PointF uv3 = new PointF(0, 1);

			textBatch.AddTriangle(
				v0, uv0, v1, uv1, v2, uv2, Vector3DStruct.Empty, Color.White);
			textBatch.AddTriangle(
				v0, uv0, v2, uv2, v3, uv3, Vector3DStruct.Empty, Color.White);

			return textBatch;
		}

		private Graphics3D.RendererPrimitiveBatch CreateInputEditDimensionLabel(Vector3DStruct dimLineStart, Vector3DStruct dimLineEnd)
		{
			Vector3DStruct dim = dimLineEnd - dimLineStart;
			float dimLen = dim.Length;
			dim.Normalize();

			Vector3DStruct labelPos = dimLineStart + Vector3DStruct.Scale(dim, dimLen / 2f);
			PointF labelPosSc = rendererEx.Project(labelPos);
			string labelText = UnitsFactory.DefaultInstance.InternalToDisplayString(dimLen, Units.Type.Distance, true);

			return this.CreateInputEditPrimitiveLabel(labelText, Color.Black, Color.White, labelPosSc); 
		}

		private Graphics3D.RendererPrimitiveBatch[] CreateInputEditDimension(Vector3DStruct dimStart, 
			Vector3DStruct dimEnd, Vector3DStruct offsetDir, Color lineColor, float lineThickness)
		{
			Graphics3D.RendererPrimitiveBatch batch = new Graphics3D.RendererPrimitiveBatch(
				Graphics3D.RendererPrimitiveTypes.TriangleList,
				Graphics3D.RendererPrimitiveBatchFlags.WorldTransformed, 6);

			Vector3DStruct offStart = dimStart + offsetDir;
			Vector3DStruct offEnd = dimEnd + offsetDir;

			PointF dimStartSc = rendererEx.Project(dimStart);
			Vector3DStruct dimStartSc3d = new Vector3DStruct(dimStartSc.X, dimStartSc.Y, 0);
			PointF dimEndSc = rendererEx.Project(dimEnd);
			Vector3DStruct dimEndSc3d = new Vector3DStruct(dimEndSc.X, dimEndSc.Y, 0);

			PointF offStartSc = rendererEx.Project(offStart);
			Vector3DStruct offStartSc3d = new Vector3DStruct(offStartSc.X, offStartSc.Y, 0);
			PointF offEndSc = rendererEx.Project(offEnd);
			Vector3DStruct offEndSc3d = new Vector3DStruct(offEndSc.X, offEndSc.Y, 0);

			batch.CreateTransformedWeightedLine(dimStartSc3d, offStartSc3d, lineColor, lineThickness);
			batch.CreateTransformedWeightedLine(offStartSc3d, offEndSc3d, lineColor, lineThickness);
			batch.CreateTransformedWeightedLine(dimEndSc3d, offEndSc3d, lineColor, lineThickness);

			Graphics3D.RendererPrimitiveBatch labelBatch = this.CreateInputEditDimensionLabel(offStart, offEnd);

			return new Graphics3D.RendererPrimitiveBatch[] { batch, labelBatch };
		}

		public override void InteractiveCursorChanged(InteractiveCursorPrimitive newCursor)
		{
			bool changedCurVis = InteractiveCursor.Visible != newCursor.Visible;
			bool surfChanged = newCursor.ConstraintSurface.IsChanged;

			//update base class display
			base.InteractiveCursorChanged(newCursor);

			//tracker may have turned itself on/off
			bool drawTracker = InteractiveCursor.Visible;

			//if visibility has changed
			if (changedCurVis)
			{
				//reset
				this.InputEdit_Abort();

				//if should draw, start from beginning
				if (drawTracker)
				{
					this.InputEdit_Begin();
					surfChanged = true;
				}//endif drawTracker
			}//endif changedCurVis

			//allow edit of actions if grip points changed
			editActionEnabled = InteractiveCursor.GripPoints.Count > 0;

			//only update if necessary
			if (inputEditActionEnabled || editActionEnabled)
			{
				//dervied for our dynamic input
				inputEditDisplayLine = (InteractiveCursor.CursorType == InteractiveCursorPrimitive.DrawType.Drag);
				inputEditDisplayDimensions = InteractiveCursor.HeadsUpInfo.IsOn;
				inputEditDisplayPlaneSurface = !InteractiveCursor.ConstraintSurface.IsHidden;
				if (surfChanged)
				{
					//update the base nimbus surface
					newCursor.ConstraintSurface.IsChanged = false;
					InteractiveCursor.ConstraintSurface.UpdateFromContraintSurface(newCursor.ConstraintSurface);

					//auto-surface mode
					this.inputEditStartPoint = InteractiveCursor.WorldPointStart3D;
					inputEditAutoSurfaceEnabled = false;
					List<InputSurfaceDef> surfaces = new List<InputSurfaceDef>();
					switch (newCursor.ConstraintSurface.ContraintSetType)
					{
						case CursorContraintSetType.DynamicNone:
						{
							inputEditDisplayPlaneSurface = false;
							break;
						}
						case CursorContraintSetType.PlanarXY:
						{
							surfaces.Add(new InputSurfaceDef(Vector3DStruct.UnitZ, CursorContraintSetType.PlanarXY));
							break;
						}
						case CursorContraintSetType.FollowInputPoints:
						{
							if (newCursor.ConstraintSurface.ConstraintPlaneCount > 0)
							{
								for (int i = 0; i < newCursor.ConstraintSurface.ConstraintPlaneCount; i++)
								{
									surfaces.Add(new InputSurfaceDef(
										newCursor.ConstraintSurface.ConstraintPlanes[i].Normal, 
										CursorContraintSetType.FollowInputPoints));
								}//endfor i
							}//endif existing points
							break;
						}
						case CursorContraintSetType.DynamicAll:
						{
							this.inputEditAutoSurfaceEnabled = true;
							break;
						}
					}//endswitch CursorContraintSetType

					if (newCursor.ConstraintSurface.AllowCardinalAxes)
					{
						surfaces.AddRange(this.inputEditCardinalSurfaces);
					}
					inputEditSurfaceConstraints = surfaces.ToArray();
					
					inputEditGripPoints = new List<Vector3DStruct>();
					for (int i = 0; i < newCursor.GripPoints.Count; i++)
					{
						inputEditGripPoints.Add(newCursor.GripPoints[i].Coordinate);
					}

					//update pos
					this.InputEdit_OnCameraChange();
				}//endif surfChanged

				if (InputEditSurfaceLocked)
				{
					ProjectionViewSettings settings = (ProjectionViewSettings)ProgramSettings.GetProgramSetting(typeof(ProjectionViewSettings));
					if (settings != null)
					{
						InteractiveCursor.ConstraintSurface.IsHidden |= settings.HideGridAfterConstrained;
						inputEditDisplayPlaneSurface = !InteractiveCursor.ConstraintSurface.IsHidden;
					}
				}

				//draw
				this.Invalidate();
			}//endif make updates
		}

		private bool InputEditSurfaceLocked
		{
			get
			{
				return (InteractiveCursor.ConstraintSurface.RestrictSurfaceToInputPoints &&
					InteractiveCursor.ConstraintSurface.InputPoints.Count > 2) ||
					InteractiveCursor.ConstraintSurface.ContraintSetType == CursorContraintSetType.FollowInputPoints;
			}
		}

		InputSurfaceDef[] GetHitResultSurfaces(Daldaren.Shared.Primitive3DHitTestDetail[] hitResults)
		{
			List<InputSurfaceDef> normals = new List<InputSurfaceDef>();
			HashSet<InputSurfaceDef> normalMap = new HashSet<InputSurfaceDef>(new ParallelSurfaceComparer(DotTol));

			int maxCount = 5;

			for (int i = 0; i < hitResults.Length; i++)
			{
				if (hitResults[i].ClosestFace != null &&
					hitResults[i].ClosestFace.IsFaceValid &&
					!(hitResults[i].Primitive is Daldaren.Shared.DrawingPrimitives.LinePrimitive3D))
				{
					normalMap.Add(new InputSurfaceDef(hitResults[i].ClosestFace, hitResults[i].Group));
				}

				//we don't need more than maxCount surfaces to construct a transform
				if (normalMap.Count >= maxCount)
				{
					break;
				}
			}//endfor i

			foreach (InputSurfaceDef surface in normalMap)
			{
				//don't add empty normals
				if (!surface.Normal.IsEmpty())
				{
					//finally add the pt
					if (surface.Normal.IsValid())
					{
						normals.Add(surface);
					}
				}
			}

			return normals.ToArray();
		}

		private Vector3DStruct GetInputEditActivePoint()
		{
			return this.inputEditActivePoint;
		}

		private Vector3DStruct GetInputEditStartPoint()
		{
			return this.inputEditStartPoint;
		}

		private Vector3DStruct UnProject(Vector3DStruct screenPoint)
		{
			if (rendererEx != null)
			{
				Vector3DStruct unprojected = rendererEx.Unproject(screenPoint);
				if (unprojected.IsValid())
				{
					return unprojected;
				}
			}
			return Vector3DStruct.Empty;
		}

		private PointF Project(Vector3DStruct worldPoint)
		{
			if (rendererEx != null)
			{
				return rendererEx.Project(worldPoint);
			}
			return PointF.Empty;
		}

		private Graphics3D.Plane3DStruct GetCameraNearPlane()
		{
			Vector3DStruct dir = camera.Direction;

			Vector3DStruct origin = camera.Position;
            CubeF modelbbox = polygonList.Bounds3D;
            if (modelbbox.IsValid())
            {
                origin -= -modelbbox.Center;
            }

			origin += dir * camera.Near;
			return new Graphics3D.Plane3DStruct(origin, dir);
		}

		private LineClipState ClipLineToCamera(ref Vector3DStruct worldPointStart, ref Vector3DStruct worldPointEnd)
		{
			Graphics3D.Plane3DStruct nearPlane = GetCameraNearPlane();

			bool ptStartInFront = nearPlane.IsPointInFront(worldPointStart);
			bool ptEndInFront = nearPlane.IsPointInFront(worldPointEnd);

			Vector3DStruct intersect = Vector3DStruct.Empty;

			//cliped
			if (ptStartInFront ^ ptEndInFront)
			{
				//Plane.IntersectLine(line) uses self as plane, but we have 2 planes here.  The
				//line plane and the camera plane.  Note: that line plane will have a calculated origin/normal
				//given the start and end points.  The origin will always be at the start point and 
				//the normal will always be based off the start and end 
				nearPlane.IntersectLine(worldPointStart, worldPointEnd, ref intersect);

				if (ptStartInFront)
				{
					worldPointEnd = intersect;
				}
				else
				{
					worldPointStart = intersect;
				}

				return LineClipState.Intersect;
			}
			//visible
			else if (ptStartInFront && ptEndInFront)
			{
				return LineClipState.Visilble;
			}
			//hidden
			else
			{
				return LineClipState.Hidden;
			}
		}

		private bool ProjectLine(Vector3DStruct worldPointStart, Vector3DStruct worldPointEnd, out Vector2DStruct screenPointStart, out Vector2DStruct screenPointEnd)
		{
			screenPointStart = Vector2DStruct.Empty;
			screenPointEnd = Vector2DStruct.Empty;

			if (rendererEx == null)
			{
				return false;
			}

			//clip to camera
			LineClipState clipState = ClipLineToCamera(ref worldPointStart, ref worldPointEnd);

			//check line visiblity
			if (clipState == LineClipState.Hidden)
			{
				return false;
			}
			else
			{
				screenPointStart = (Vector2DStruct)rendererEx.Project(worldPointStart);
				screenPointEnd = (Vector2DStruct)rendererEx.Project(worldPointEnd);
				return true;
			}
		}

		private bool ProjectVisible(Vector3DStruct worldPoint, out Vector2DStruct screenPoint)
		{
			bool pointVisible = false;
			screenPoint = Vector2DStruct.Empty;

			if (rendererEx != null)
			{
				//make sure point is in front of near plane
				if (GetCameraNearPlane().IsPointInFront(worldPoint))
				{
					pointVisible = true;
					screenPoint = (Vector2DStruct)rendererEx.Project(worldPoint);
				}
			}

			return pointVisible;
		}

		#endregion

		#region DPtoWP & WPtoDP

		public override PointF DPtoWP(Point devicePt)
		{
			return PointF.Empty;
		}

		public override Point WPtoDP(PointF worldPt)
		{
			return Point.Empty;
		}

		#endregion

		#region Begin/End

		protected void InputEdit_Begin()
		{
			if (rendererEx != null)
			{
				//enable
				inputEditActionEnabled = true;

				//reset
				this.mainFrame.CommandUI.StatusBar.RelativeDisplaysEnable(0f, 0f);
			}
		}

		protected void InputEdit_Abort()
		{
			//allow edit of actions if grip points changed
			editActionEnabled = false;
			inputEditActionEnabled = false;
			inputEditDisplayLine = false;
			inputEditDisplayDimensions = false;
			inputEditDisplayPlaneSurface = false;
			inputEditPlane = Daldaren.Shared.Graphics3D.Plane3DStruct.OriginXY;
			inputEditActivePoint = Daldaren.Shared.Vector3DStruct.Empty;
			inputEditStartPoint = Daldaren.Shared.Vector3DStruct.Empty;
			inputEditStartPointDefined = false;
			inputEditActiveDetail = null;
			inputEditActiveSnap = Daldaren.Shared.DrawingPrimitives.Primitive.SnapType.Input;
			inputEditAutoSurfaceEnabled = false;
			inputEditSurfaceConstraints = null;
			inputEditSurfaceIndex = -1;
			mainFrame.CommandUI.StatusBar.RelativeDisplaysDisable();
			this.Invalidate();
		}

		private UserInput InputEdit_GetUserInput(MouseEventArgs mouseArgs)
		{
			//get base struct
			UserInput userInput = this.GetUserInputInfo(mouseArgs);

			//override point
			userInput.Pt3D = inputEditActivePoint;
			if (inputEditActiveDetail != null && inputEditActiveDetail.Group != null)
			{
				userInput.EventArgs = new UserInput3DInteractionEventArgs(inputEditActiveDetail, inputEditGripPointIndex, userInput.Pt3D, this.InteractiveCursor.DragObject);
			}
			userInput.MousePosition = rendererEx.Project(userInput.Pt3D);
			return userInput;
		}

		protected bool InputEdit_MouseButton(MouseEventArgs e)
		{
			if (!inputEditActionEnabled)
			{
				return false;
			}

			bool handled = false;

			//if wanting to select wall surfaces.  
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left &&
				inputEditAutoSurfaceEnabled == true &&
				inputEditSurfaceIndex == -1 &&
				!InteractiveCursor.ConstraintSurface.RestrictSurfaceToInputPoints)
			{
				Primitive3DHitTestDetail[] hitResults = this.HitTestPolygonsHalo(e.X, e.Y, ProgramSettings.ViewProperties.ApertureSize);
				if (hitResults != null && hitResults.Length > 0)
				{
					//input surfaces sorts out faces since we can get duplicates 
					//as we are interested in the surface normal and the direction only.
					InputSurfaceDef[] normals = GetHitResultSurfaces(hitResults);

					//add the normals
					List<InputSurfaceDef> surfaces = new List<InputSurfaceDef>();
					surfaces.AddRange(normals);
					if (InteractiveCursor.ConstraintSurface.AllowCardinalAxes)
					{
						surfaces.AddRange(this.inputEditCardinalSurfaces);
					}
					this.inputEditSurfaceConstraints = surfaces.ToArray();

					//if not prev defined, update the pt
					if (!inputEditStartPointDefined)
					{
						this.inputEditStartPoint = GetInputEditActivePoint();
					}

					InputEdit_OnCameraChange();
				}
			}//endif left button

			//display tracker
			UserInput u = InputEdit_GetUserInput(e);

			//clicked - defines a start point so that it knows
			//which plane to use when sketching.
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left &&
				this.InteractiveCursor.ConstraintSurface.InputPoints.Count < 1)
			{
				this.inputEditStartPointDefined = true;
				this.inputEditStartPoint = inputEditActivePoint;
				handled = true;
				UpdateViewTransformerOrientation();
			}

			//right click eliminates the start pt and reverts to default plane
			if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
			{
				this.inputEditStartPointDefined = false;
				this.inputEditStartPoint = Vector3DStruct.Empty;
				this.inputEditSurfaceConstraints = null;
				this.inputEditSurfaceIndex = -1;
				this.inputEditPlane = Daldaren.Shared.Graphics3D.Plane3DStruct.OriginXY;
				this.mainFrame.CommandUI.StatusBar.SetEntityInfoStrings(string.Empty, string.Empty, string.Empty);
				handled = true;
				UpdateViewTransformerOrientation();
			}

			//allow controller to update as necessary
			handled |= NotifyMouseDown(u);
			return handled;
		}
		#endregion

		#endregion
	}
}
