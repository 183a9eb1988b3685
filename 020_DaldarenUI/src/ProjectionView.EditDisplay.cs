/*
 * Builds the renderer batches that overlay the projection view: a grid plane on the input edit
 * surface, axis-by-axis measurement legs between the edit start and active points, camera-target
 * axes, face normals, debug outlines of the selected polygons, and screen-anchored text from the
 * visual shortcuts. UpdateBuffer pulls pending changes from ViewRouter and sets dataChanged.
 * DrawBuffer then calls UpdatePolygons, which rebuilds polygonList from the drawing buffer before
 * Render. polygonList's bounds size the grid and offset the target axes. The normals,
 * debug-selection and text batches are kept in fields and reused across draws, and
 * DrawAuxiliaryDisplayInfo adds them to temporaryPrimitives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Daldaren.Interfaces.Structures;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DrawingPrimitives.Materials;
using Daldaren.Shared.Graphics3D;
using WindingOrder = LormeNix.Utilities.Renderer.WindingOrder; // the renderer's face winding (part 304)
using Daldaren.Shared.DebugTools;
using Daldaren.Shared.PropertyBag;
using Daldaren.Utilities;

namespace Daldaren.UI
{
	using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
	using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
	public partial class ProjectionView : DrawingView, WindowSaver.IRegisterWindow, IDebugConsoleObject
	{
		#region Input edit control
		/// <summary>
		/// Adds a translucent quad and grid lines on inputEditPlane, centred on the local view
		/// origin and sized from the polygon bounds. When a surface constraint is current, it also
		/// adds a cyan outline of that constraint's source face and sets the status-bar text.
		/// Nothing is added while the plane is empty.
		/// </summary>
		private void DrawInputSurfacePlaneGrid(List<RendererPrimitiveBatch> primitiveBatches)
		{
			if (inputEditPlane.IsEmpty())
				return;

			var cx = GetLocalViewOrigin();
			var n = inputEditPlane.Normal;

			// find planar dimensions
			var bbox = polygonList.Bounds3D;
			// Half the average of the bounds' width and height gives the grid radius, and the
			// extent radius is 1.5 times that; e.g. width 40 and height 20 give sizeAvg 30,
			// gridRad 15 and extentRad 22.5.
			var sizeAvg = (bbox.Width + bbox.Height) / 2;
			var extentRad = sizeAvg / 2 * 1.5f;
			var gridRad = sizeAvg / 2;

			var gridPrimColor = Color.FromArgb(96, Color.White);
			var normalLineColor = Color.Gray;

			// calc grid spacing and line counts
			var spacing = inputEditGridSpacing;
			// Line counts cover each full span and are clamped to [5, GridLineCountMax]; with
			// spacing 2, u = ceil(30/2) = 15 and v = ceil(45/2) = 23.
			var u = (int)Math.Ceiling(gridRad * 2 / spacing);
			var v = (int)Math.Ceiling(extentRad * 2 / spacing);
			u = DrawingUtilities.Clamp(u, 5, GridLineCountMax);
			v = DrawingUtilities.Clamp(v, 5, GridLineCountMax);

			// adjust extents to normalize aspect ratio
			var extentAspect = extentRad / gridRad;
			// The larger count is cut back so v/u does not exceed the 1.5 extent ratio; 23/15 ≈
			// 1.53 > 1.5, so v becomes (int)(15 * 1.5) = 22.
			var gridAspect = (float)v / u;
			if (gridAspect > extentAspect)
				v = (int)(u * extentAspect);
			else if (gridAspect < extentAspect)
				u = (int)(v / extentAspect);

			// recalc based on adjusted dimensions
			extentRad = v / 2F * spacing;
			// The radii are recomputed from the final counts so the quad matches the line
			// positions; with v 22, u 15 and spacing 2, extentRad becomes 22 and gridRad becomes
			// 15.
			gridRad = u / 2F * spacing;

			// define plane extents along each local axis
			var extX_n = Vector3DStruct.Scale(Vector3DStruct.UnitX, -extentRad) + Vector3DStruct.Scale(Vector3DStruct.UnitY, gridRad);
			var extX_p = Vector3DStruct.Scale(Vector3DStruct.UnitX, extentRad) + Vector3DStruct.Scale(Vector3DStruct.UnitY, gridRad);
			var extX_pn = Vector3DStruct.Scale(Vector3DStruct.UnitX, extentRad) + Vector3DStruct.Scale(Vector3DStruct.UnitY, -gridRad);
			var extX_nn = Vector3DStruct.Scale(Vector3DStruct.UnitX, -extentRad) + Vector3DStruct.Scale(Vector3DStruct.UnitY, -gridRad);
			var rotAxis = default(Vector3DStruct);
			var rotRads = 0F;

			// align global X-axis with plane normal
			var u0 = Vector3DStruct.UnitX;
			// When OrientNormal returns true, its axis and angle turn -Z onto the plane normal and
			// are applied to the local X axis and the corners. rotAxis and rotRads are kept so the
			// grid lines can receive the same turn later.
			if (GraphicsUtility3D.OrientNormal(-Vector3DStruct.UnitZ, n, out rotAxis, out rotRads))
			{
				u0.Rotate(rotAxis, rotRads);
				extX_n.Rotate(rotAxis, rotRads);
				extX_p.Rotate(rotAxis, rotRads);
				extX_pn.Rotate(rotAxis, rotRads);
				extX_nn.Rotate(rotAxis, rotRads);
			}

			// align local Y-axis with screen "down"
			var cameraUp = GetLocalViewUpDirection(n);
			var cameraRight = Vector3DStruct.Normalize(n.Cross(cameraUp));
			var rotAxis2 = default(Vector3DStruct);
			var rotRads2 = 0F;
			// A second rotation turns the already-rotated local X axis onto the screen-right
			// direction, which is the normal crossed with the view up. This keeps the grid square
			// to the screen, and the same axis and angle are reused for the line batch.
			if (GraphicsUtility3D.OrientNormal(u0, cameraRight, out rotAxis2, out rotRads2))
			{
				cameraRight.Rotate(rotAxis2, rotRads2);
				extX_n.Rotate(rotAxis2, rotRads2);
				extX_p.Rotate(rotAxis2, rotRads2);
				extX_pn.Rotate(rotAxis2, rotRads2);
				extX_nn.Rotate(rotAxis2, rotRads2);
			}

			// The corners are translated only after both rotations, because those rotations are
			// about the origin; the line batch is instead built at cx and rotated about cx.
			extX_n.Translate(cx);
			extX_p.Translate(cx);
			extX_pn.Translate(cx);
			extX_nn.Translate(cx);

			// flip plane to face camera
			if (extX_n.Z < extX_nn.Z && extX_p.Z < extX_pn.Z)
			{
				// swap z values
				extX_nn.Z = extX_n.Z;
				extX_n.Z = extX_pn.Z;
				extX_p.Z = extX_pn.Z;
				extX_pn.Z = extX_nn.Z;

				// reverse aligned rotation
				rotRads = -rotRads;
			}

			// construct grid plane primitive
			var gridPlaneBatch = new RendererPrimitiveBatch(RendererPrimitiveTypes.TriangleList, RendererPrimitiveBatchFlags.None);
			// The quad is two triangles sharing the diagonal from the (-X,+Y) corner to the
			// (+X,-Y) corner. Both use the plane normal and white at alpha 96.
			gridPlaneBatch.AddTriangle(extX_n, extX_p, extX_pn, n, gridPrimColor);
			gridPlaneBatch.AddTriangle(extX_n, extX_pn, extX_nn, n, gridPrimColor);
			primitiveBatches.Add(gridPlaneBatch);

			// construct grid lines
			var gridLinesDisplayBatch = new RendererPrimitiveBatch(RendererPrimitiveTypes.Lines, RendererPrimitiveBatchFlags.None);

			// lay out vertical grid plane lines
			var start_v = Vector3DStruct.Empty;
			var end_v = Vector3DStruct.Empty;
			// The lines run along X at Y offsets starting at -(u/2)*spacing, with integer halving.
			// For u 15 and spacing 2 the offsets run -14 to 14, and index u/2 is always at offset
			// 0, so the centre line drawn in red lies on the origin.
			var hStart = -(u / 2) * spacing;
			for (int i = 0; i < u; i++)
			{
				start_v = cx + Vector3DStruct.Scale(Vector3DStruct.UnitX, -extentRad) + Vector3DStruct.Scale(Vector3DStruct.UnitY, hStart);
				end_v = cx + Vector3DStruct.Scale(Vector3DStruct.UnitX, extentRad) + Vector3DStruct.Scale(Vector3DStruct.UnitY, hStart);
				gridLinesDisplayBatch.AddLine(start_v, end_v, i == (u / 2) ? Color.Red : normalLineColor);
				hStart += spacing;
			}

			// lay out horizontal grid plane lines
			var start_h = Vector3DStruct.Empty;
			var end_h = Vector3DStruct.Empty;
			// The lines run along Y at X offsets from -(v/2)*spacing and span ±gridRad. Index v/2
			// falls at X offset 0 and is drawn in green.
			var vStart = -(v / 2) * spacing;
			for (int i = 0; i < v; i++)
			{
				start_h = cx + Vector3DStruct.Scale(Vector3DStruct.UnitX, vStart) + Vector3DStruct.Scale(Vector3DStruct.UnitY, gridRad);
				end_h = cx + Vector3DStruct.Scale(Vector3DStruct.UnitX, vStart) + Vector3DStruct.Scale(Vector3DStruct.UnitY, -gridRad);
				gridLinesDisplayBatch.AddLine(start_h, end_h, i == (v / 2) ? Color.Green : normalLineColor);
				vStart += spacing;
			}

			// apply plane rotation
			if (!rotAxis.IsEmpty() && rotRads != 0F)
				gridLinesDisplayBatch.Rotate(rotAxis, rotRads, cx);
			// The lines are rotated about cx in the same order as the corners, so the lines and
			// the quad share one frame. Each rotation is skipped when its axis is empty or its
			// angle is zero. The first angle is the one possibly negated by the facing check
			// above.
			if (!rotAxis2.IsEmpty() && rotRads2 != 0F)
				gridLinesDisplayBatch.Rotate(rotAxis2, rotRads2, cx);

			primitiveBatches.Add(gridLinesDisplayBatch);

			// An index of -1 means no surface constraint is current; any other value indexes
			// inputEditSurfaceConstraints.
			if (inputEditSurfaceIndex != -1)
			{
				var iSurfCurr = inputEditSurfaceConstraints[inputEditSurfaceIndex];

				if (iSurfCurr.SourceFacePoints != null)
				{
					var highlightColor = Color.FromArgb(255, Color.Cyan);
					var _ = camera.Direction;
					const float ScreenSpaceThickness = 4F;
					// Each source-face edge is projected to screen space and drawn as a 4-pixel
					// line at z 0 in an OverlayDepth batch. Edge i joins point i to point (i+1) %
					// Length, so 4 points give edges 0-1, 1-2, 2-3 and 3-0. Edges for which
					// ProjectLine returns false are skipped.
					var srcFaceEdgeBatch = new RendererPrimitiveBatch(RendererPrimitiveTypes.TriangleList, RendererPrimitiveBatchFlags.OverlayDepth);

					// determine poly edge projections
					Vector2DStruct srcEdge_p0 = default(Vector2DStruct), srcEdge_p1 = default(Vector2DStruct);
					for (int i = 0; i < iSurfCurr.SourceFacePoints.Length; i++)
					{
						var i_n = (i + 1) % iSurfCurr.SourceFacePoints.Length;
						if (ProjectLine(iSurfCurr.SourceFacePoints[i], iSurfCurr.SourceFacePoints[i_n], out srcEdge_p0, out srcEdge_p1))
							srcFaceEdgeBatch.CreateTransformedWeightedLine(new Vector3DStruct(srcEdge_p0.X, srcEdge_p0.Y, 0), new Vector3DStruct(srcEdge_p1.X, srcEdge_p1.Y, 0), highlightColor, ScreenSpaceThickness);
					}

					// The batch is inserted at the front of the list, and only when at least one
					// edge was projected.
					if (srcFaceEdgeBatch.Vertices.Count > 0)
						primitiveBatches.Insert(0, srcFaceEdgeBatch);
				}

				// A named surface shows its name. Otherwise three lines show the up, normal and
				// horizontal vectors, and the text goes to the middle status-bar slot with the
				// outer slots emptied.
				string statusText = null;
				if (!string.IsNullOrEmpty(iSurfCurr.SurfaceName))
				{
					statusText = iSurfCurr.SurfaceName;
				}
				else
				{
					// document current surface properties
					var p_sf_n = inputEditPlane.Normal;
					var p_sf_u = GetLocalViewUpDirection(p_sf_n);
					var p_sf_v = Vector3DStruct.Normalize(p_sf_n.Cross(p_sf_u));
					statusText = string.Format("Up: {0}\nPlane: {1}\nHorz: {2}", p_sf_u, p_sf_n, p_sf_v);
				}

				if (statusText != null)
					mainFrame.CommandUI.StatusBar.SetEntityInfoStrings(string.Empty, statusText, string.Empty);
			}
		}

		/// <summary>
		/// Returns false when no start point is defined or when the active point lies within
		/// ToleranceDistance of it. Otherwise it adds the measurement batches and returns true. The
		/// path runs from start along X, then Y, then Z, drawn as red, green and blue legs, and
		/// each leg is drawn only when its component exceeds tolerance.
		/// </summary>
		private bool GetMeasurementDisplay(List<RendererPrimitiveBatch> primitiveBatches)
		{
			if (!inputEditStartPointDefined)
				return false;

			var ret = false;
			var points = new Vector3DStruct[] { GetInputEditStartPoint(), GetInputEditActivePoint() };
			var start = points[0];
			var end = points[1];

			if ((end - start).Length > Units.ToleranceDistance)
			{
				var measurementPrimBatch = new RendererPrimitiveBatch(RendererPrimitiveTypes.TriangleList, RendererPrimitiveBatchFlags.None, 2);
				primitiveBatches.Add(measurementPrimBatch);

				// draw weighted lines in screen space
				var ringPenLen = UnitsFactory.DefaultInstance.DistanceToInternal(1 / 12F, Units.LengthUnits.Feet);
				var ringThickness = 4F;
				var ringColor = Color.FromArgb(255, 32, 32, 32);
				var viewDir = camera.Direction;

				// calc text offset
				var textLabelBatch = CreateInputEditDimensionLabel(start, end);
				// The label for the full start-to-end distance is always added first; the per-leg
				// dimensions below are extra.
				primitiveBatches.Add(textLabelBatch);

				// draw cardinal axis lines only
				var x0 = end.X - start.X;
				var y0 = end.Y - start.Y;
				var z0 = end.Z - start.Z;
				var useX = Math.Abs(x0) > Units.ToleranceDistance;
				var useY = Math.Abs(y0) > Units.ToleranceDistance;
				var useZ = Math.Abs(z0) > Units.ToleranceDistance;
				// axisCount is the number of components above tolerance. A delta of (3,0,4) gives
				// 2: a yellow direct line plus red and blue legs, each with a dimension. A delta
				// of (0,5,0) gives 1: only the green leg, with no yellow line and no leg
				// dimensions.
				var axisCount = Convert.ToInt32(useX) + Convert.ToInt32(useY) + Convert.ToInt32(useZ);
				var opacity = 255;

				// draw simple yellow measurement if off-axis
				if (axisCount != 1)
					measurementPrimBatch.CreateWeightedLine(start, end, Color.FromArgb(opacity, Color.Yellow), ringPenLen, viewDir);

				// draw cardinal measurement
				if (useX && useY && useZ)
				{
					// When all three axes are used, a cyan line runs from start to end's position
					// at start's Z, and it gets its own label.
					var pathDist = new Vector3DStruct(start.X + x0, start.Y + y0, start.Z);
					measurementPrimBatch.CreateWeightedLine(start, pathDist, Color.FromArgb(opacity, Color.Cyan), ringPenLen, viewDir);

					var textLabelBatch2 = CreateInputEditDimensionLabel(start, pathDist);
					primitiveBatches.Add(textLabelBatch2);
				}

				// pathX, pathY and pathZ are accumulated even for skipped axes, so each leg starts
				// where the previous one ends; a skipped axis shifts the path only by its
				// sub-tolerance component.
				var pathX = start + Vector3DStruct.Scale(Vector3DStruct.UnitX, x0);
				if (useX)
				{
					measurementPrimBatch.CreateWeightedLine(start, pathX, Color.FromArgb(opacity, Color.Red), ringPenLen, viewDir);
					if (axisCount != 1)
						primitiveBatches.AddRange(CreateInputEditDimension(start, pathX, (y0 < 0) ? Vector3DStruct.UnitY : -Vector3DStruct.UnitY, ringColor, ringThickness));
				}

				var pathY = pathX + Vector3DStruct.Scale(Vector3DStruct.UnitY, y0);
				if (useY)
				{
					measurementPrimBatch.CreateWeightedLine(pathX, pathY, Color.FromArgb(opacity, Color.Green), ringPenLen, viewDir);
					if (axisCount != 1)
						primitiveBatches.AddRange(CreateInputEditDimension(pathX, pathY, (x0 < 0) ? -Vector3DStruct.UnitX : Vector3DStruct.UnitX, ringColor, ringThickness));
				}

				var pathZ = pathY + Vector3DStruct.Scale(Vector3DStruct.UnitZ, z0);
				if (useZ)
				{
					measurementPrimBatch.CreateWeightedLine(pathY, pathZ, Color.FromArgb(opacity, Color.Blue), ringPenLen, viewDir);
					if (axisCount != 1)
					{
						// The Z-leg offset follows the sign of y0 when Y is significant, otherwise
						// the sign of x0. Here the offset points with the component, not against
						// it.
						Vector3DStruct rdir = default(Vector3DStruct);
						if (Math.Abs(y0) > Units.ToleranceDistance)
							rdir = (y0 < 0) ? -Vector3DStruct.UnitY : Vector3DStruct.UnitY;
						else
							rdir = (x0 < 0) ? -Vector3DStruct.UnitX : Vector3DStruct.UnitX;

						primitiveBatches.AddRange(CreateInputEditDimension(pathY, pathZ, rdir, ringColor, ringThickness));
					}
				}

				ret = true;
			}
			return ret;
		}
		#endregion

		// View options
		public bool AuxiliaryDisplayCameraTarget
		{
			get { return auxiliaryDisplayCameraTargetEnable; }
			set
			{
				auxiliaryDisplayCameraTargetEnable = value;
				// Changing the flag invalidates the control so the next paint adds or drops the
				// target axes.
				Invalidate();
			}
		}

		/// <summary>
		/// Builds, on every call, three 20-unit lines (±10) through the camera target offset by the
		/// polygon bounds centre: red along X, green along Y and blue along Z.
		/// </summary>
		private RendererPrimitiveBatch GetAuxiliaryTargetAxisDisplay()
		{
			var ret = new RendererPrimitiveBatch(RendererPrimitiveTypes.Lines);
			float length = 10;

			var cx = camera.Target + polygonList.Bounds3D.Center;
			var pt0 = new Vector3DStruct(cx.X - length, cx.Y, cx.Z);
			var pt1 = new Vector3DStruct(cx.X + length, cx.Y, cx.Z);
			ret.AddLine(pt0, pt1, Color.Red);
			pt0 = new Vector3DStruct(cx.X, cx.Y - length, cx.Z);
			pt1 = new Vector3DStruct(cx.X, cx.Y + length, cx.Z);
			ret.AddLine(pt0, pt1, Color.Green);
			pt0 = new Vector3DStruct(cx.X, cx.Y, cx.Z - length);
			pt1 = new Vector3DStruct(cx.X, cx.Y, cx.Z + length);
			ret.AddLine(pt0, pt1, Color.Blue);

			return ret;
		}

		// text display
		private RendererPrimitiveData GetTextDisplay(IEnumerable<VisualShortcutHandler.VisualShortcut> shortcuts)
		{
			// The text batches are built only while textPrimitiveData is null. After that, the
			// cached data is returned unchanged, whatever shortcuts are passed.
			if (textPrimitiveData == null)
			{
				textPrimitiveData = new RendererPrimitiveData();
				foreach (var shortcut in shortcuts.Where(s => s.Detail.ScreenDisplayText != null))
				{
					var displayText = shortcut.Detail.ScreenDisplayText;

					// draw 2D text to bitmap
					var text = displayText.DisplayText;
					var pen = TextPen;
					// Each text is rendered into a bitmap sized by MeasureText, cleared with the
					// view's BackColor and drawn with TextPen's brush. That bitmap becomes the
					// batch texture.
					var size = TextRenderer.MeasureText(text, TextFont);
					var texture = new Bitmap(size.Width, size.Height);
					var grfx = Graphics.FromImage(texture);
					grfx.Clear(this.BackColor);
					grfx.DrawString(text, TextFont, pen.Brush, new PointF(0, 0));
					grfx.Dispose();

					// draw 2D text in alignment position
					var textPrimBatch = new RendererPrimitiveBatch(RendererPrimitiveTypes.TriangleList, RendererPrimitiveBatchFlags.AlphaTestPrimaryColor | RendererPrimitiveBatchFlags.AlphaTestTexture, 2);
					textPrimBatch.Texture = texture;
					var hRad = size.Height / 2F;
					var wRad = size.Width / 2F;

					// select screen positions based on alignment
					if (displayText.TextLocation.HasFlag(Daldaren.Interfaces.EntityInfo.PopUpAlignment.TopLeft))
						TextTriangles(new PointF(this.ClientRectangle.Left + (int)wRad, this.ClientRectangle.Top + (int)hRad), textPrimBatch, hRad, wRad);
					if (displayText.TextLocation.HasFlag(Daldaren.Interfaces.EntityInfo.PopUpAlignment.TopRight))
						TextTriangles(new PointF(this.ClientRectangle.Right - (int)wRad, this.ClientRectangle.Top + (int)hRad), textPrimBatch, hRad, wRad);
					if (displayText.TextLocation.HasFlag(Daldaren.Interfaces.EntityInfo.PopUpAlignment.BottomRight))
						TextTriangles(new PointF(this.ClientRectangle.Right - (int)wRad, this.ClientRectangle.Bottom - (int)hRad), textPrimBatch, hRad, wRad);
					if (displayText.TextLocation.HasFlag(Daldaren.Interfaces.EntityInfo.PopUpAlignment.BottomLeft))
						TextTriangles(new PointF(this.ClientRectangle.Left + (int)wRad, this.ClientRectangle.Bottom - (int)hRad), textPrimBatch, hRad, wRad);

					textPrimitiveData.AddBatch(textPrimBatch);
				}
			}
			return textPrimitiveData;
		}
		/// <summary>
		/// The caller passes the half-height as horzRad, which offsets Y, and the half-width as
		/// vertRad, which offsets X. The quad's corners a, b, c and d are clockwise with UVs (0,0),
		/// (1,0), (1,1) and (0,1) at z 1, and it is split into triangles a-b-c and a-c-d.
		/// </summary>
		private void TextTriangles(PointF screenPos, RendererPrimitiveBatch primitiveBatch, float horzRad, float vertRad)
		{
			// create transformed texel verts, define texture coordinates in clockwise order
			var vert_a = new Vector3DStruct(screenPos.X - vertRad, screenPos.Y - horzRad, 1);
			var vert_b = new Vector3DStruct(screenPos.X + vertRad, screenPos.Y - horzRad, 1);
			var vert_c = new Vector3DStruct(screenPos.X + vertRad, screenPos.Y + horzRad, 1);
			var vert_d = new Vector3DStruct(screenPos.X - vertRad, screenPos.Y + horzRad, 1);
			var texUv_a = new PointF(0.0F, 0.0F);
			var texUv_b = new PointF(1.0F, 0.0F);
			var texUv_c = new PointF(1.0F, 1.0F);
			var texUv_d = new PointF(0.0F, 1.0F);

			primitiveBatch.AddTriangle(vert_a, texUv_a, vert_b, texUv_b, vert_c, texUv_c, Vector3DStruct.Empty, Color.White);
			primitiveBatch.AddTriangle(vert_a, texUv_a, vert_c, texUv_c, vert_d, texUv_d, Vector3DStruct.Empty, Color.White);
		}

		// normals display
		private bool AuxiliaryDisplayNormals
		{
			// The display is on exactly when the cached batch exists. Setting true rebuilds the
			// batch from the current polygonList: one centroid-to-normal line per Polygon3D and
			// one per face of each Solid3D, while other primitive types add nothing. Setting false
			// drops the batch.
			get { return auxiliaryDisplayNormalsBatch != null; }
			set
			{
				if (value)
				{
					auxiliaryDisplayNormalsBatch = new RendererPrimitiveBatch(RendererPrimitiveTypes.Lines);
					var normalDisplayLen = auxiliaryDisplayNormalLen;
					var normalColor = Color.Cyan;
					foreach (Primitive3DInfo info in polygonList)
					{
						var prim = (Primitive3D)info;
						var normal = default(Vector3DStruct);
						var centroid = default(Vector3DStruct);
						var normalEnd = default(Vector3DStruct);
						if (prim is Polygon3D)
						{
							var p = (Polygon3D)prim;
							normal = p.Normal;
							centroid = p.Centroid;
							normalEnd = Vector3DStruct.Add(centroid, Vector3DStruct.Scale(normal, normalDisplayLen));
							auxiliaryDisplayNormalsBatch.AddLine(centroid, normalEnd, normalColor);
						}
						else if (prim is Solid3D)
						{
							var solid = (Solid3D)prim;
							foreach (IPolygonalFace f in solid.Faces)
							{
								normal = f.FaceNormal;
								centroid = f.CalculateCentroid();
								normalEnd = Vector3DStruct.Add(centroid, Vector3DStruct.Scale(normal, normalDisplayLen));
								auxiliaryDisplayNormalsBatch.AddLine(centroid, normalEnd, normalColor);
							}
						}
					}
				}
				else
					auxiliaryDisplayNormalsBatch = null;
				Invalidate();
			}
		}

		/// <summary>
		/// The length is read only when a normals batch or the debug selection lines are built, so
		/// a change does not affect lines that were already built.
		/// </summary>
		private float AuxiliaryDisplayNormalLen
		{
			get { return auxiliaryDisplayNormalLen; }
			set { auxiliaryDisplayNormalLen = value; }
		}

		/// <summary>
		/// Copies the polygon's parallel X, Y and Z arrays into one vector per vertex, prim.Count
		/// in all.
		/// </summary>
		private Vector3DStruct[] GetPrimPoints(Polygon3D prim)
		{
			var ret = new Vector3DStruct[prim.Count];
			for (int i = 0; i < prim.Count; i++)
				ret[i] = new Vector3DStruct(prim.X[i], prim.Y[i], prim.Z[i]);
			return ret;
		}
		/// <summary>
		/// A null hit detail or a null selection clears the debug data. Otherwise two batches are
		/// built: lines for polygon outlines, normals and hit-face triangles, and points for the
		/// vertices.
		/// </summary>
		private void GenerateDebugSelectedPrimitiveInfo(Primitive3DHitTestDetail primaryHitDetail, Polygon3D[] allSelectedPolys)
		{
			if (primaryHitDetail == null || allSelectedPolys == null)
			{
				debugSelectedPrimitiveInfo = null;
				return;
			}

			// calc normal and polys centroids and construct centroid - normal display lines
			// display all selected polygon normals

			// build new hit test data
			debugSelectedPrimitiveInfo = new RendererPrimitiveData();
			var polyInfoBatch = new RendererPrimitiveBatch(RendererPrimitiveTypes.Lines);
			var vertBatch = new RendererPrimitiveBatch(RendererPrimitiveTypes.Points);
			debugSelectedPrimitiveInfo.AddBatch(polyInfoBatch);
			debugSelectedPrimitiveInfo.AddBatch(vertBatch);

			var polyColor = Color.Cyan;
			// The hit-face colour starts as magenta and becomes yellow when the primary hit
			// primitive is one of the selected polygons.
			var polyHilightColor = Color.Magenta;
			var pointColor = Color.Red;

			// generate display data
			for (int i = 0; i < allSelectedPolys.Length; i++)
			{
				var pts = GetPrimPoints(allSelectedPolys[i]);

				for (int j = 0; j < pts.Length; j++)
				{
					var ptStart = pts[j];
					// The modulo closes each outline by joining the last vertex back to the first.
					var ptEnd = pts[(j + 1) % pts.Length];
					polyInfoBatch.AddLine(ptStart, ptEnd, polyColor);
					vertBatch.AddPoint(pts[j], pointColor);
				}

				// display normals
				var centroid2 = GraphicsUtility3D.CalculateCentroid(pts);
				var normal2 = allSelectedPolys[i].Normal;
				polyInfoBatch.AddLine(centroid2, centroid2 + Vector3DStruct.Scale(normal2, auxiliaryDisplayNormalLen), polyColor);

				if (primaryHitDetail.Primitive == allSelectedPolys[i])
					polyHilightColor = Color.Yellow;
			}

			// generate hit detail data
			if (primaryHitDetail.ClosestFace != null && primaryHitDetail.ClosestFace.IsFaceValid)
			{
				// get face triangles
				int[] tris = null;
				// Triangle indices come from Polygon3D.GetTriangles or Mesh.Face.Triangles; any
				// other face type draws no triangles. The indices are read in threes and look up
				// vertices gathered through GetFaceVertex.
				if (primaryHitDetail.ClosestFace is Polygon3D)
					tris = ((Polygon3D)primaryHitDetail.ClosestFace).GetTriangles();
				else if (primaryHitDetail.ClosestFace is Daldaren.Shared.Mesh.Face)
					tris = ((Daldaren.Shared.Mesh.Face)primaryHitDetail.ClosestFace).Triangles;

				// draw triangle faces
				if (tris != null)
				{
					var verts = new Vector3DStruct[primaryHitDetail.ClosestFace.FaceIndexCount];
					for (int i = 0; i < verts.Length; i++)
						verts[i] = primaryHitDetail.ClosestFace.GetFaceVertex(i);

					for (int i = 0; i < tris.Length; i += 3)
					{
						var pt0 = verts[tris[i]];
						var pt1 = verts[tris[i + 1]];
						var pt2 = verts[tris[i + 2]];
						polyInfoBatch.AddLine(pt0, pt1, polyHilightColor);
						polyInfoBatch.AddLine(pt1, pt2, polyHilightColor);
						polyInfoBatch.AddLine(pt2, pt0, polyHilightColor);
					}
				}
			}
		}

		/// <summary>
		/// Called per draw. The target axes are rebuilt each time, while the normals and
		/// debug-selection batches are reused. debugDisplayScreenData is shown once and then
		/// cleared, so it appears for a single draw. Text is added only when the handler has at
		/// least one shortcut.
		/// </summary>
		private void DrawAuxiliaryDisplayInfo()
		{
			if (auxiliaryDisplayCameraTargetEnable)
				temporaryPrimitives.AddBatch(GetAuxiliaryTargetAxisDisplay());
			if (auxiliaryDisplayNormalsBatch != null)
				temporaryPrimitives.AddBatch(auxiliaryDisplayNormalsBatch);
			if (debugSelectedPrimitiveInfo != null)
				temporaryPrimitives.AddBatches(debugSelectedPrimitiveInfo);
			if (debugDisplayScreenData.BatchCount > 0)
			{
				temporaryPrimitives.AddBatches(debugDisplayScreenData);
				debugDisplayScreenData.ClearBatches();
			}

			// draw persistent text
			if (VisualShortcutHandler?.Shortcuts?.Any() == true)
				temporaryPrimitives.AddBatches(GetTextDisplay(this.VisualShortcutHandler.Shortcuts));
		}

		/// <summary>
		/// Updates the drawing buffer with the changes of the viewed entity
		/// </summary>
		protected override bool UpdateBuffer()
		{
			// Returns the result of base.UpdateDrawingBuffer, or false when ViewRouter is null or
			// there is nothing to apply. IsBufferUptodate is set even when nothing changed.
			var switchingViewedEntities = false;

			// allow updates if not failed and not viewing a null entity
			if (ViewRouter != null)
			{
				var viewEntityID = ViewRouter.ViewedEntityID;

				// refresh after switching viewed entity contexts
				var switchedViewEntity = previousViewEntityID != viewEntityID;

				// On a change of viewed entity, the title is refreshed, the new ID is remembered
				// and the buffer is cleared before fetching. This means the new entity's data is
				// not merged into the old one's.
				if (switchedViewEntity)
				{
					DisplayTitlebar();
					previousViewEntityID = viewEntityID;
					ClearDrawingBuffer();
				}

				// update changed buffer or switching viewed entities
				var drawBuffer = ViewRouter.GetDrawingBuffer();
				IsBufferUptodate = true;

				// The update also runs with an empty buffer after a switch, so the cleared view is
				// still applied. dataChanged makes the next UpdatePolygons rebuild.
				if (drawBuffer.Count > 0 || switchedViewEntity)
				{
					switchingViewedEntities = base.UpdateDrawingBuffer(drawBuffer);

					// new canvas trigger
					dataChanged = true;
				}
			}

			return switchingViewedEntities;
		}

		protected override void DrawBuffer(Graphics grfx)
		{
			// Polygons are refreshed before Render so the frame uses the latest buffer; the
			// parameterless overload passes a null Graphics.
			UpdatePolygons();
			Render(grfx);
		}
		protected void DrawBuffer()
		{
			DrawBuffer(null);
		}
		private void UpdatePolygons()
		{
			StatusListener.UpdateStatus("Projection View: Update Polygons");

			// The rebuild runs only when a buffer exists and dataChanged is set. The collection
			// settings are applied before normals and textures, which depend on them.
			if (DrawingBuffer != null && dataChanged)
			{
				// defines which primitives are visible (i.e. part of the Viewable Entity and not ignored or grayed)
				var checkVisibility = new CheckVisibilityDelegate(IsVisible);

				// fill polygon queue with visible 3D primitives from CanvasBuffer
				polygonList = new Primitive3DCollection(this.DrawingBuffer, checkVisibility);
				polygonList.FilterDynamicRendererEffectPrimitives = dynamicRendererEffectsEnable;
				polygonList.CalculateFaceNormals = debugAutoCalculateMeshNormals;
				// The debug inverse flag selects counter-clockwise winding; otherwise the default
				// is clockwise.
				polygonList.DefaultFaceWindingDirection = debugInverseMeshNormalCalculation ? WindingOrder.CounterClockwise : WindingOrder.Clockwise;
				if (polygonList.CalculateFaceNormals)
					CalculateMeshNormals();
				if (useTextures)
					ApplyDrawingPrimitiveTextures();

				// initial values for camera
				ValidateCameraView();

				// ValidateCameraView runs on every rebuild. ResetCameraView runs only the first
				// time the bounds are valid, so later rebuilds keep the user's camera.
				if (!isCameraInitialized)
				{
					if (polygonList.Bounds3D.IsValid())
					{
						ResetCameraView();
						isCameraInitialized = true;
					}
				}
			}
		}
	}
}
