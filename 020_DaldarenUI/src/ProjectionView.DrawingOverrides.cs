/*
 * Draws and exports the 3D projection view. It writes elevation lines to DXF, renders the view to
 * an image stream, drives the renderer's camera, model and per-frame temporary primitives, and
 * handles navigation, bookmarks and textures. The shared `dataChanged` flag is set by the switch
 * and visibility listeners and by texture refreshes. `Render` reads it to decide whether to resend
 * the model primitives, and `OnPaint` clears it after each paint. The texture methods share the
 * association map and the active and deactivated name sets, so associations must be rebuilt before
 * `ApplyDrawingPrimitiveTextures` assigns texture names to primitives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Debug;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Graphics3D;
using Daldaren.Shared.Graphics3D.Texturing;
using Daldaren.UI.Controls.Texturing;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Utilities;
using static Daldaren.Utilities.WindowSaver;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.Graphics3D.RendererManager;

namespace Daldaren.UI
{
	using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
	public partial class ProjectionView : DrawingView, IRegisterWindow, IDebugConsoleObject
	{
		#region DrawingView Overrides
		/// <summary>
		/// Only the Elevation3D view exports the renderer's own 2D line output. Every other view
		/// type falls through to the base export.
		/// </summary>
		public override void SaveDXFDWG(SaveAsDXFArgs args)
		{
			if (ViewType == ViewType.Elevation3D)
			{
				RectangleF rect = GetDrawingBufferWorldBounds();
				float scaleFactor = DXFObject.DXFObject.GetScaleFactor(args.OutputProperties);
				// The output size is the world bounds times the DXF scale factor, truncated to
				// ints. For example, bounds of 100 x 50 with a factor of 2 request 200 x 100.
				PrimitiveRenderingOutputArgs dimensions = new PrimitiveRenderingOutputArgs(PointF.Empty, new Size((int)(rect.Width * scaleFactor), (int)(rect.Height * scaleFactor)));
				RenderedPrimitive2D renderedPrimitive = rendererType.Get2DPrimitive(dimensions);

				if (renderedPrimitive.HasLineData)
				{
					RectangleF pt0Rect = DrawingUtilities.CreateRectangleBounds(renderedPrimitive.PointBegin);
					RectangleF pt1Rect = DrawingUtilities.CreateRectangleBounds(renderedPrimitive.PointEnd);
					// `left` and `top` are the smaller of the bounds built from the begin points
					// and from the end points. Subtracting them moves the smallest coordinates to
					// zero, so a begin X of 15 with a minimum of 12 is written as 3.
					float left = (float)Math.Min(pt0Rect.Left, pt1Rect.Left);
					float top = (float)Math.Min(pt0Rect.Top, pt1Rect.Top);

					DXFObject.DXFObject newDXF = new DXFObject.DXFObject();
					newDXF.OpenFile(args.FileName, true);

					DXFObject.EntityProps props = new DXFObject.EntityProps();
					props.layerName = ((IJobInformationProvider)ViewRouter).Name;
					for (int index = 0; index < renderedPrimitive.LineCount; ++index)
					{
						Geometry.FPoint fPoint1 = new Geometry.FPoint(renderedPrimitive.PointBegin[index].X - left, renderedPrimitive.PointBegin[index].Y - top);
						Geometry.FPoint fPoint2 = new Geometry.FPoint(renderedPrimitive.PointEnd[index].X - left, renderedPrimitive.PointEnd[index].Y - top);
						newDXF.AddLine(props, new Geometry.LineSeg(fPoint1, fPoint2));
					}
					// The progress total is twice the record count, stepped by 1. `Finished` runs
					// only after `CloseFile` has written everything.
					ProgressBarIncrementor progressBarIncrement = new ProgressBarIncrementor(this, 2*newDXF.DXFRecords.Count, 1);
					newDXF.CloseFile(true, progressBarIncrement);
					progressBarIncrement.Finished();
				}
			}
			else
			{
				base.SaveDXFDWG(args);
			}
		}
        #endregion DrawingView Overrides

        #region Drawing Stuff

        #region DrawingView Overrides
        /// <summary>
        /// Sizes a virtual page in inches, draws the buffer into either a metafile or a
        /// half-resolution bitmap, and writes it to the stream.
        /// </summary>
        public override bool SaveImageToStream(System.IO.Stream stream, System.Drawing.Imaging.ImageFormat frmt, ImageSize size)
		{
			// return false if calling this function causes the view to render before it's ready.
			if (DrawingBuffer != null)
			{
				RectangleF pageSize = new RectangleF(0,0,0,0);
				// A wider view gets a height of 8.5 and a taller one 11, and the width follows the
				// aspect ratio. For example, 800 x 600 gives 8.5 x 11.33, so at 96 dpi the bitmap
				// is 544 x 408 after halving.
				float dimension = (Width > Height ? 8.5f: 11);
				pageSize.Height = dimension;
				pageSize.Width  = dimension * ((float)Width / (float)Height);

				System.Drawing.Image image = null;
				if (frmt == System.Drawing.Imaging.ImageFormat.Emf)
				{
					// The metafile is created on the stream against this control's device context.
					// Its content goes into the stream as it is drawn, which is why `Save` is
					// skipped for EMF below.
					Graphics g = CreateGraphics();
					IntPtr hdc = g.GetHdc();
					image = new System.Drawing.Imaging.Metafile(stream, hdc);
					g.ReleaseHdc(hdc);
					g.Dispose();
				}
				else
				{
					Graphics g = CreateGraphics();
					image = new Bitmap( (int)(pageSize.Width * g.DpiX) / 2, (int)(pageSize.Height * g.DpiY) / 2 );
					g.Dispose();
				}

                var graphics = System.Drawing.Graphics.FromImage(image);
				// Inches are needed so that the inch-sized `pageSize` clip matches the page. The
				// white fill gives the image an opaque background before `DrawBuffer` paints over
				// it.
				graphics.PageUnit = System.Drawing.GraphicsUnit.Inch;
				graphics.SetClip(pageSize);
				graphics.FillRectangle(System.Drawing.Brushes.White, graphics.VisibleClipBounds);

				DrawBuffer(graphics);
				
				graphics.Dispose();

				if (frmt != System.Drawing.Imaging.ImageFormat.Emf) image.Save(stream, frmt);
				image.Dispose();

				return true;

			}
			else return false;
		}
		#endregion DrawingView Overrides

		#region viewer methods
		/// <summary>
		/// A null Graphics makes the renderer draw to its own target.
		/// </summary>
		private void Render()
		{
			Render(null);
		}

		/// <summary>
		/// Pushes the camera and view settings, then resends the model only if `dataChanged` is
		/// set. The temporary primitives are rebuilt on every call and the world translation is
		/// applied before drawing.
		/// </summary>
		private void Render(Graphics grfx)
		{
			// `currentGraphicsContext` is set only during `OnPaint`. Outside a paint it is null,
			// so the error display is silently skipped.
			if (!RendererType.IsInitialized || !this.Visible)
			{
				string message = string.Format("{0} renderer could not be initialized.", rendererType.ViewName);
				if (SystemInformation.TerminalServerSession)
					message += "\n(This may be due to incompatibility with the current Terminal Services configuration -- Remote Desktop).";

				DrawErrorDisplay(currentGraphicsContext, message);
				return;
			}
			try
			{
				RendererType.SetPerspective(camera.FieldOfView, camera.AspectRatio, camera.Near, camera.Far );
				RendererType.SetCamera(camera.Position, camera.Target, camera.Up);
				RendererType.SetViewOptions(CurrentViewState);
                RendererType.SetBackColor(this.BackColor);

				if (dataChanged)
				{
					// The model, back colour and switch colour go to the renderer only when the
					// data changed, which keeps unchanged frames cheap.
					RendererType.ViewBackgroundColor = this.BackColor;
					RendererType.ColorToSwitchTo = DrawingUtilities.InvertColor(this.BackColor);
					RendererType.SetModelPrimitives(polygonList);
				}

				// Temporaries are cleared on every frame so that cursor, edit and clip-volume
				// batches from the previous render do not pile up.
				temporaryPrimitives.ClearBatches();
				// Custom textures for cursor primitives are not supported.
				if (InteractiveCursor.Visible && InteractiveCursor.HasCustomPrimitives)
				{
					foreach (PrimitiveBuffer cursorSection in InteractiveCursor.CustomPrimitiveSections.Values)
					{
						temporaryPrimitives.AddBatches(GetTemporaryPrimitiveBatches(cursorSection));
					}
				}

				// Refreshes `inputEditDisplayBatches` so that the check below sees the current
				// edit state.
				InputEdit_UpdateInteractiveDisplay();
				if (inputEditDisplayBatches != null)
				{
					temporaryPrimitives.AddBatches(inputEditDisplayBatches);
				}

				DrawAuxiliaryDisplayInfo();

				// Centerpoint translation
				if (VolumeClipEnable)
				{
					// With clipping on, the world is shifted by the clip bounds' translation, the
					// clip cube goes to the section service, and its outline is drawn as
					// temporaries.
					Vector3DStruct translation = clipVolume.GetClipBoundsTranslation();
					RendererType.TranslateWorld(translation.X, translation.Y, translation.Z);
					// Set the clip plane cube
					this.rendererSectionViewService.ClipVolume = clipVolume.Bounds;
					clipVolume.SetCameraDirection(camera.Direction);
					// Draw the volume lines
					temporaryPrimitives.AddBatches(clipVolume.GetVolumePrimitives()); 
				}
				else
				{
					CubeF worldBounds3D = polygonList.Bounds3D;
					if (worldBounds3D.IsValid())
					{
						// Negating the model's 3D centre puts that centre at the origin. With
						// invalid bounds a zero translation is set instead, which replaces any
						// earlier shift.
						Vector3DStruct translation = -worldBounds3D.Center;
						RendererType.TranslateWorld(translation.X, translation.Y, translation.Z);
					}
					else
					{
						RendererType.TranslateWorld(0, 0, 0);
					}
				}

				// Dynamic effect primitives are added only when the view enables them and the
				// collection both filters and holds them.
				if	(dynamicRendererEffectsEnable && polygonList.FilterDynamicRendererEffectPrimitives && polygonList.HasDynamicRendererEffectPrimitives)
				{
					RendererPrimitiveData dynamicData = polygonList.GetDynamicRendererEffectPrimitiveData(camera);
					temporaryPrimitives.AddBatches(dynamicData);
				}

				if (rendererEx != null)
				{
					rendererEx.SetTemporaryPrimitives(temporaryPrimitives);
				}
				if (grfx == null) 
					RendererType.Render();
				else
					RendererType.Render(grfx);
			}
			catch (Exception e)
			{
				DrawErrorDisplay(currentGraphicsContext, string.Format("Error encountered while rendering view.\n({0})", e.Message));
			}

			// Cleared even after an error display, so a failed render is not repainted again
			// through WM_PAINT.
			NeedsWMPaint = false;
		}


		/// <summary>
		/// Turns a cursor section into renderer batches. Its 3D primitives go through a
		/// `Primitive3DCollection`, and its flat 2D primitives become polygons and lines at Z = 0.
		/// The result can then be shifted to the input-edit point.
		/// </summary>
		private RendererPrimitiveData GetTemporaryPrimitiveBatches(PrimitiveBuffer primitives)
		{
			RendererPrimitiveData tempData = new RendererPrimitiveData();

			Primitive3DCollection tempVols = new Primitive3DCollection(primitives, null);
			tempVols.FilterDynamicRendererEffectPrimitives = dynamicRendererEffectsEnable;
			if (dynamicRendererEffectsEnable)
			{
				RendererPrimitiveData dynamicData = tempVols.GetDynamicRendererEffectPrimitiveData(camera);
				tempData.AddBatches(dynamicData);
			}

			foreach (Primitive3DInfo prim3dInfo in tempVols)
			{
				foreach (Polygon3D polygon in ((Primitive3D)prim3dInfo).ExtractPolygons())
				{
					// A polygon with no `LastTriangles` has nothing to fill, so it is skipped.
					if (polygon.LastTriangles != null)
					{
						tempData.AddBatches(RendererPrimitiveData.FromPolygon3D(polygon, Primitive3DStyle.Default));
					}
				}
			}

			RendererPrimitiveBatch auxLineBatch = null;
			float pointZ = 0F;
			var auxLineColor = System.Drawing.Color.Navy;
			var auxLineDefaultColorStyle = new ColorLineStyleInfo(System.Drawing.Color.FromArgb(64, System.Drawing.Color.Black), System.Drawing.Color.Navy, 1F, 0F, null);
			// Only closed polylines and Line primitives produce output here. Open polylines and
			// all other kinds are ignored.
			foreach (Primitive primitive in PrimitiveBuffer.FlattenPrimitives(primitives, false))
			{
				PolyLine polyLine = primitive as PolyLine;
				if (polyLine != null)
				{
					if (polyLine.Closed)
					{
						var polygon = new Polygon3D(polyLine.Points.Length, primitive.Mask) { ColorLineStyle = auxLineDefaultColorStyle };

						for (int i = 0; i < polyLine.Points.Length; i++)
						{
							polygon.AddPoint(polyLine.Points[i].X, polyLine.Points[i].Y, pointZ);
						}

						// A polygon without a valid normal or triangles is dropped rather than
						// sent as a broken batch.
						if (polygon.HasValidNormal && polygon.LastTriangles != null)
						{
							tempData.AddBatches(RendererPrimitiveData.FromPolygon3D(polygon, Primitive3DStyle.Default));
						}
					}
				}

				Line line = primitive as Line;
				if (line != null)
				{
					if (auxLineBatch == null)
					{
						// The batch is created lazily, so that a Lines batch is added only when at
						// least one line exists.
						auxLineBatch = new RendererPrimitiveBatch(RendererPrimitiveTypes.Lines);
					}
					auxLineBatch.AddLine(line.Start.X, line.Start.Y, pointZ, line.End.X, line.End.Y, pointZ, auxLineColor);
				}
			}

			if (auxLineBatch != null)
			{
				tempData.AddBatch(auxLineBatch);
			}

			if (InteractiveCursor.TransformCustomPrimitives)
			{
				// Add translation of world origin to view location
				Vector3DStruct worldOrigin = GetInputEditActivePoint();
				// Z is zeroed so that the shift is only in the plane. For example, an active point
				// (10, 5, 3) moves vertex (1, 1, 0) to (11, 6, 0).
				worldOrigin.Z = 0;
				foreach (RendererPrimitiveBatch batch in tempData.Batches)
				{
					for (int i = 0; i < batch.Vertices.Count; i++)
					{
						batch.Vertices[i].Position = Vector3DStruct.Add(batch.Vertices[i].Position, worldOrigin);
					}
				}
			}

			return tempData;
		}

		/// <summary>
		/// Does nothing when there is no Graphics. Otherwise it clears to white, draws the error
		/// icon and message at the top left, and draws a red bar with a square under it at the
		/// bottom right.
		/// </summary>
		private void DrawErrorDisplay(Graphics grfx, string message)
		{
			if (grfx == null)
				return;

			grfx.Clear(System.Drawing.Color.White);

			Icon errorIcon = SystemIcons.Error;
			grfx.DrawIcon(errorIcon, 10, 10);

			if (!string.IsNullOrEmpty(message))
				grfx.DrawString(
												message,
												Font,
												Brushes.Black,
												errorIcon.Width + 20, 10);

			int sbarwidth  = 4;
			int sbarHeight = 32;
			int space      = 8;

			// For a 400 x 300 client area, x is 388 and y is 252. The bar spans y 252–284 and the
			// square starts at 288, ending 8 pixels above the bottom.
			int x	= ClientSize.Width - sbarwidth - space;
			int y = ClientSize.Height - sbarHeight - space*2;

			grfx.FillRectangle(Brushes.Red, x, y, sbarwidth, sbarHeight);
			grfx.FillRectangle(Brushes.Red, x, y+sbarHeight+space/2, sbarwidth, sbarwidth);

		}

		/// <summary>
		/// Paints only when the buffer is current and non-empty, a renderer exists and the clip has
		/// area. `currentGraphicsContext` is set just for this paint, so error displays land on the
		/// paint surface.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			if (IsBufferUptodate && drawingbuffer != null && drawingbuffer.Count > 0 && RendererType != null)
			{
				if (e.ClipRectangle.Width > 0 && e.ClipRectangle.Height > 0)
				{
					currentGraphicsContext = e.Graphics;

					// `UpdateBuffer`'s result is ORed into the flag, which keeps any change
					// already raised by the listeners. `DrawBuffer` handles changed data and a
					// plain `Render` handles the rest.
					dataChanged |= UpdateBuffer();

					if (dataChanged)
						DrawBuffer();
					else
						Render();

					// This is where the flag set by the switch and texture handlers is consumed,
					// so the next unchanged paint skips resending the model.
					dataChanged = false;
					currentGraphicsContext = null;
				}
			}
		}
		#endregion DrawingView Overrides
		#endregion Drawing Stuff

		#region IView Members
		public override void JobChanged()
		{
			// The refresh runs before the base class handles the job change.
			DoRefresh();
			base.JobChanged();
		}
		#endregion IView Members

		#region IDrawingListener Members
		public override void SwitchesUpdated(VisibilitySwitches.SwitchTree.EntityVisibilityNodeCollection entityVisibilityNodes, TriStateSwitchTreeNode rootObject, TriStateSwitchTreeNode nodeUpdated)
		{
			DoRefresh();
			// Marks the model stale so that the next render sends the primitives again with the
			// new visibility.
			dataChanged = true;
			base.SwitchesUpdated(entityVisibilityNodes, rootObject, nodeUpdated);
		}
		#endregion

		#region ISwitchesListener Members
		internal override void UpdateSwitchesTree(bool forceRepopulate)
		{
			base.UpdateSwitchesTree(forceRepopulate);
			dataChanged = true;
			// `Invalidate` leads to `OnPaint`, which renders and then clears the flag just set.
			this.Invalidate();
		}

		public override void UpdateSwitchTreeDataFromMask(Mask overallMask)
		{
			dataChanged = true;
			base.UpdateSwitchTreeDataFromMask(overallMask);
		}
		#endregion

		#region ZoomWindow interface
		public override bool UpdateSwitchTreeImmediately
		{
			get
			{
				return base.UpdateSwitchTreeImmediately;
			}
			set
			{
				// The flag is set on every assignment, even when the value does not change.
				dataChanged = true;
				base.UpdateSwitchTreeImmediately = value;
			}

		}
		public override void StartWindowPan()
		{
			// Panning only toggles the drag flag. Clearing it is left to `CleanupWindowPan`.
			leftClickDragZoominprogress = true;
		}

		public override void CleanupWindowPan()
		{
			leftClickDragZoominprogress = false;
		}

		public override bool IsValidDockableView
		{
			get { return true; }
		}
		#endregion

		#region Implementation of IViewRouterSubscriber & associated
		public override bool SubscribeToViewRouter(IViewRouter vwr)
		{
			bool subscribed = base.SubscribeToViewRouter(vwr);
			if (subscribed)
			{
				// destroy the previous render, to ensure visibility data is up to date.
				IViewRouterEx rt = viewRouter as IViewRouterEx;
				if (rt != null)
					rt.ClearLastDrawnPrimitives();
			}
			return subscribed;
		}
		#endregion

        #region Information needed to analyze constraint
        public override object GetAdditionalViewUpdateData()
		{
			// The extra update data is the renderer's runtime Type.
			return rendererType.GetType();
		}

		internal override void UpdateVisualShortcuts(IEnumerable<VisualShortcutDetail> shortcutDetails)
		{
			// When the shortcut handler reports a change, the cached text model is dropped so that
			// it is rebuilt on refresh.
			if (this.VisualShortcutHandler.Update(shortcutDetails))
			{
				// force reconstruction of text model.
				textPrimitiveData = null;
				DoRefresh();
			}
		}
		#endregion

		#region ISupportViewNavigation Members
		public override bool ZoomToSelected(bool addToZoomStack)
		{
			CubeF bounds = GetObjectZoomBound();
			// Needs non-empty bounds with non-negative width and height. The current bookmark,
			// with best-fit turned off, is fitted to the bounds by the navigator and then animated
			// to.
			if (!bounds.IsEmpty && bounds.Width >= 0 && bounds.Height >= 0)
			{
				ViewBookmark bookmark = Bookmark;
				bookmark.BestFit = false;
				Navigator.ZoomToBounds(bookmark, bounds);
				AnimateSetFlyTo(bookmark);
				if (addToZoomStack)
				{
					// The stack receives a freshly read `Bookmark`, taken from the camera state at
					// this point.
					ZoomStack.Add(Bookmark);
				}
				return true;
			}
			return false;
		}

		public override ViewBookmark Bookmark
		{
			get
			{
				// Combines the camera state with the view state, stored as `ViewSubID`, the
				// renderer's type and view name joined by a newline, the view type and the viewed
				// entity. Visibility switches are added when switch data exists.
				ViewBookmark bookmark = camera.GetBookmark();
				bookmark.ViewSubID = (int)CurrentViewState;
				bookmark.ViewInfo = RendererType.GetType().ToString() + "\n" + RendererType.ViewName;
				bookmark.ViewType = ViewType;
				bookmark.ViewedEntityID = ViewRouter != null ? ViewRouter.ViewedEntityID : Guid.Empty;
				RuntimeDrawingData[] viewingData = VisibilitySwitchData?.ToRuntimeDrawingData(ViewType);
				if (viewingData != null)
					bookmark.VisibilityCollection = SwitchInfoCollection.FromRuntimeDrawingData(viewingData);

				return bookmark;
			}
			set
			{
				// The camera is applied and validated first, and `ViewSubID` is cast back to the
				// view state. Saved visibility is merged into the current runtime drawing data,
				// and the switch tree is updated, which also marks the data changed.
				camera.SetFromBookmark(value);
				ValidateCameraView();

				CurrentViewState = (ViewState3D)value.ViewSubID;
				SwitchInfoCollection viewingData = value.VisibilityCollection;
				if (viewingData != null)
				{
					RuntimeDrawingData[] drawingData=VisibilitySwitchData.ToRuntimeDrawingData(ViewType);
					viewingData.UpdateRuntimeDrawingData(drawingData);
					VisibilitySwitchData.UpdateFromRuntimeDrawingData(drawingData);

					UpdateSwitchesTree(false);
				}

				this.Invalidate();
			}
		}
		#endregion	

		#region ISupportViewNavigator Members
		public override IViewNavigator Navigator
		{
            get 
			{
				// The navigator is created on first use and reused afterwards.
				if (navigator == null)
					navigator = new ProjectionViewNavigator(this);
				return navigator;
			}
		}
		
		#endregion

		#region ITransformingView Members


		public override ViewNavigationInfo GetViewInformation()
		{
			// Uses the 3D world bounds and their centre together with the client rectangle.
			return new ViewNavigationInfo(WorldBounds3D, ClientRectangle, WorldBounds3D.Center);
		}


		public override IViewInputTransformer InputTransformer
		{
			get
			{
				return inputTransformer;
			}
		}

		public override void ZoomIn(bool zoomAboutMouse)
		{
			// Zooming walks the camera by `walkStepSize`, forward for in and backward for out.
			WalkCamera(walkStepSize, zoomAboutMouse);
		}

		public override void ZoomOut(bool zoomAboutMouse)
		{
			WalkCamera(-walkStepSize, zoomAboutMouse);
		}
		public override void ScaleForBestFit()
		{
			Reset3DView();
		}
		#endregion

		#region Specialized methods for ProjectionView
		public void RotateCamera(float horizontalAngle, float verticalAngle)
		{
			camera.RotateLook(horizontalAngle, verticalAngle);
			Render();
		}

		public void RotateWorld(float horizontalAngle, float verticalAngle)
		{
			camera.RotateWorld(horizontalAngle, verticalAngle);
			Render();
		}

		public void WalkCamera(float distance, bool aboutMouse)
		{
			// Moves along the camera direction, or along the direction toward the cursor when
			// zooming about the mouse. With direction (0, 0, 1) and distance -5 the camera moves
			// by (0, 0, -5). The view renders at once, without invalidating.
			Vector3DStruct direction = camera.Direction;
			if (aboutMouse)
			{
				Point mousePosition = PointToClient(Control.MousePosition);
				direction = GetZoomAboutDirection(mousePosition);
			}
			direction.Scale(distance);
			camera.Translate(direction);
			Render();
		}

		public void Reset3DView()
		{
			ResetCameraView();
			Render();
		}	

		public string RegisterWindowID
		{
			get
			{
				// The ID is the renderer's view type name.
				return RendererType.ViewType.ToString();
			}
		}

		#endregion

		#region Texture Methods

		/// <summary>
		/// Strips the texture name from each primitive and replaces its colour style with
		/// `customColor`, or null when none is given. Polygons also lose their per-vertex normals
		/// and colours.
		/// </summary>
		private void ScrubPrimitives(ColorLineStyleInfo customColor = null)
		{
			foreach (Primitive3DInfo prim3dInfo in polygonList)
			{
				var prim3d = (Primitive3D)prim3dInfo;
				prim3d.TextureName = null;
				prim3d.ColorLineStyle = customColor;
				var polygon = prim3d as Polygon3D;
				if (polygon != null)
				{
					polygon.PerVertexNormals = null;
					polygon.PerVertexColors = null;
				}
			}
		}

		private void RefreshRendererPrimitives()
		{
			// The flag is raised around this render so that the renderer receives the primitives
			// again, then it is lowered.
			dataChanged = true;
			Render();
			dataChanged = false;
		}

		private void CalculateMeshNormals()
		{
			foreach (Primitive3DInfo prim3dInfo in polygonList)
			{
				var prim3d = (Primitive3D)prim3dInfo;
				var solid = prim3d as Solid3D;
				if (solid != null)
				{
					// Only solids recompute normals, using the collection's default winding
					// direction.
					solid.CalculateNormals(polygonList.DefaultFaceWindingDirection);
				}
			}
		}

		private bool IsTextureDataInitialized
		{
			// The texture data counts as initialized once the map exists. `ClearRendererTextures`
			// nulls it again, so the next apply reloads the saved settings.
			get { return texturePrimAssociationMap != null; }
		}

		private void InitializeRendererTextures()
		{
			ProjectionViewTextureSettings textureSettings = ProjectionViewTextureSettings.Load();
			UpdatePrimitiveTextureAssociations(textureSettings);
		}

		private void ClearRendererTextures()
		{
            // Empty settings move every active texture name into the deactivated set and remove it
            // from the renderer. Nulling the map afterwards forces a reload on the next apply.
            UpdatePrimitiveTextureAssociations(new ProjectionViewTextureSettings()); 
			texturePrimAssociationMap = null;
		}

		private void UpdatePrimitiveTextureAssociations(ProjectionViewTextureSettings textureSettings)
		{
			// The previous active set becomes the deactivated set, and each of those textures is
			// removed from the renderer first. For example, if {A, B} were active and the new
			// settings use B and C, then A and B are removed and B and C are created again.
			textureNamesDeactive = textureNamesActive ?? new HashSet<string>();
			textureNamesActive = new HashSet<string>();
			if (textureNamesDeactive.Count > 0)
			{
				foreach (string deletedTextureName in textureNamesDeactive)
				{
					if (RendererTextures.ContainsTextureName(deletedTextureName))
					{
						RendererTextures.RemoveTexture(deletedTextureName);
					}
				}
			}

			if (texturePrimAssociationMap == null)
			{
				texturePrimAssociationMap = new Dictionary<string, PrimitiveTextureAssociation>();
			}
			else
			{
				texturePrimAssociationMap.Clear();
			}

			// Only the default texture and the associated textures are loaded. Other definitions
			// in the settings are skipped.
			var relevantTextureIDs = new HashSet<string>();
			if (!string.IsNullOrEmpty(textureSettings.DefaultTextureID))
			{
				relevantTextureIDs.Add(textureSettings.DefaultTextureID);
			}
			if (textureSettings.TextureAssociations != null)
			{
				for (int i = 0; i < textureSettings.TextureAssociations.Length; i++)
				{
					PrimitiveTextureAssociation primTextureData = textureSettings.TextureAssociations[i];
					// `Dictionary.Add` throws if two associations share a `PrimitiveType`.
					texturePrimAssociationMap.Add(primTextureData.PrimitiveType, primTextureData);
					relevantTextureIDs.Add(primTextureData.TextureID);
				}
			}

			if (textureSettings.TextureDefinitions != null)
			{
				foreach (TextureDefinition textureDefinition in textureSettings.TextureDefinitions)
				{
					if (relevantTextureIDs.Contains(textureDefinition.TextureID))
					{
						ImageResource imgResource = TextureSelectionForm.GetImageResource(textureDefinition.ImageResourcePath);
						// A definition whose image resource does not resolve is left out of the
						// active set and never created.
						if (imgResource != null)
						{
							textureNamesActive.Add(textureDefinition.TextureID);
							if (!RendererTextures.ContainsTextureName(textureDefinition.TextureID))
							{

								System.Drawing.Bitmap bitmap = imgResource.GetImage();
								// Scales and offsets are stored in inches and converted to
								// internal distance units for the renderer.
								float scaleX = UnitsFactory.DefaultInstance.DistanceToInternal(textureDefinition.TextureScaleX, Daldaren.Shared.Units.LengthUnits.Inches);
								float scaleY  = UnitsFactory.DefaultInstance.DistanceToInternal(textureDefinition.TextureScaleY, Daldaren.Shared.Units.LengthUnits.Inches);
								SizeF scale = new SizeF(scaleX, scaleY);
								float offsetX = UnitsFactory.DefaultInstance.DistanceToInternal(textureDefinition.TextureOffsetX, Daldaren.Shared.Units.LengthUnits.Inches);
								float offsetY = UnitsFactory.DefaultInstance.DistanceToInternal(textureDefinition.TextureOffsetY, Daldaren.Shared.Units.LengthUnits.Inches);
								PointF offset = new PointF(offsetX, offsetY);

								RendererTextures.CreateTexture(
									textureDefinition.TextureID,
									bitmap,
									scale,
									offset,
									textureDefinition.TextureDisplayMode,
									textureDefinition.TextureOrientation,
                                    textureDefinition.TextureOffsetMode);
							}
						}
					}
				}
			}

			// The default ID is kept even when its definition failed to load.
			textureDefaultApplicationID = textureSettings.DefaultTextureID;
		}

		/// <summary>
		/// Looks up the mask's runtime drawing data and uses its invariant name as the key into the
		/// association map. The map must exist, and a missing name yields false.
		/// </summary>
		private bool GetPrimitiveTextureInfo(Mask colorMask, out PrimitiveTextureAssociation textureData)
		{
			bool textureDataFound = false;
			textureData = null;

			RuntimeDrawingData runtimeData = RuntimeDrawingDataManager.GetRuntimeDrawingData(colorMask);
			if (runtimeData != null && !string.IsNullOrEmpty(runtimeData.InvariantName))
			{
				if (texturePrimAssociationMap.TryGetValue(runtimeData.InvariantName, out textureData))
				{
					textureDataFound = true;
				}
			}

			return textureDataFound;
		}

		private void ApplyDrawingPrimitiveTextures()
		{
			// The first call loads the saved settings. Later calls with textures turned off clear
			// everything, which fills the deactivated set used below.
			if (!IsTextureDataInitialized)
			{
				InitializeRendererTextures();
			}
			else if (!useTextures)
			{
				ClearRendererTextures();
			}

			// Returns early when there are no associations and nothing to remove. A null map,
			// after a clear, continues so that stale names are stripped.
			if (texturePrimAssociationMap != null && texturePrimAssociationMap.Count == 0 && textureNamesDeactive.Count == 0)
			{
				return;
			}

			if (textureCustomColorStyle == null)
			{
				textureCustomColorStyle = new ColorLineStyleInfo(System.Drawing.Color.White, System.Drawing.Color.Black, 1, 0, null);
			}

			if (RendererManager.HasInstalledTextureDesignators)
			{
				// Each group is handled once, applying designated textures when both switches are
				// on and removing them otherwise.
				var texturableGroupsList = new HashSet<GroupPrimitive>();
				foreach (Primitive3DInfo prim3dInfo in polygonList)
				{
					if (!texturableGroupsList.Contains(prim3dInfo.Group))
					{
						texturableGroupsList.Add(prim3dInfo.Group);
						if (useTextures && textureDesignatorsEnable)
						{
							RendererManager.ApplyDesignatedTextureResource(prim3dInfo.Group);
						}
						else
						{
							RendererManager.RemoveDesignatedTextureResource(prim3dInfo.Group);
						}
					}
				}
			}

			foreach (Primitive3DInfo prim3dInfo in polygonList)
			{
				var prim3d = (Primitive3D)prim3dInfo;
				if (prim3d.IsTextureCustomizable)
				{
					var textureName = prim3d.TextureName;
					if (!string.IsNullOrEmpty(textureName))
					{
						// A deactivated texture is stripped, along with the white custom style if
						// it is that exact instance. Any name that is neither active nor
						// deactivated is left untouched.
						if (textureNamesDeactive.Contains(textureName))
						{
							prim3d.TextureName = null;
							if (prim3d.ColorLineStyle == textureCustomColorStyle)
							{
								prim3d.ColorLineStyle = null;
							}
						}
						else if (!textureNamesActive.Contains(textureName))
						{
							continue;
						}
					}

					if (useTextures)
					{
						bool enableColorBlending = true;
						PrimitiveTextureAssociation bestPrimTextureData;
						// An association found through the colour mask wins. Otherwise the default
						// texture applies to primitives that qualify.
						if (GetPrimitiveTextureInfo(prim3d.ColorMask, out bestPrimTextureData))
						{
							prim3d.TextureName = bestPrimTextureData.TextureID;
							enableColorBlending = bestPrimTextureData.ApplyPrimitiveColor;
						}
						else if (!string.IsNullOrEmpty(textureDefaultApplicationID) && PrimitiveSupportsDefaultTexture(prim3d))
						{
							prim3d.TextureName = textureDefaultApplicationID;
						}
						
						// Only primitives without their own style are changed. They get the fixed
						// white and black style when the association or the global setting turns
						// off colour blending.
						if (prim3d.ColorLineStyle == null)
						{
							// primitive colors take precedence over texture colors
							if (!enableColorBlending || !texturePrimColorEnable)
							{
								prim3d.ColorLineStyle = textureCustomColorStyle;
							}
						}
					}
				}
			}
		}

		private bool PrimitiveSupportsDefaultTexture(Primitive3D prim)
		{
			// The default texture needs drawing-primitive application, a fully opaque colour and
			// no explicit style. 0x80FF0000 has alpha 128 and fails, while 0xFF00FF00 passes the
			// alpha check.
			if (prim.TextureApplication != TextureApplicationType.DrawingPrimitive)
			{
				return false;
			}
			const uint overflowMask = 0xFF000000;
			if (((prim.GetColorValue() & overflowMask) >> 24) < 255) // check alpha value
			{
				return false;
			}
			if (prim.ColorLineStyle != null)
			{
				return false;
			}
			return true;
		}

		public void ShowTextureTool()
		{
			// ORs every primitive's colour mask so that the dialog knows which categories are
			// present.
			Mask overallMask = (Mask)0;
			foreach (Primitive3DInfo prim3dInfo in polygonList)
			{
				var prim3d = (Primitive3D)prim3dInfo;
				overallMask |= prim3d.ColorMask;
			}

			var textureDialog = new TextureSelectionForm(ProjectionViewTextureSettings.Load(), overallMask);
			if (textureDialog.ShowDialog() == DialogResult.OK)
			{
				// On OK, textures are turned on and the settings are saved, rebuilt, applied and
				// sent to the renderer. The dialog is disposed in both outcomes.
				this.useTextures = true;
				ProjectionViewTextureSettings textureSettings = textureDialog.GetTextureSettings();
				textureSettings.Save();

				UpdatePrimitiveTextureAssociations(textureSettings);
				ApplyDrawingPrimitiveTextures();

				RefreshRendererPrimitives();
			}
			textureDialog.Dispose();
		}
		#endregion Texture Methods
	}


}
