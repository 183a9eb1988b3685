using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using LormeNix.UI;
using Daldaren.ApplicationHub.Extentions;
using Daldaren.GraphClasses;
using Daldaren.Interfaces;
using Daldaren.Interop;
using Daldaren.Router;
using Daldaren.Services.AnimationService;
using Daldaren.Services.SectionViewService;
using Daldaren.Services.StereoViewService;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Graphics3D;
using WindingOrder = LormeNix.Utilities.Renderer.WindingOrder; // the renderer's face winding (part 304)
using Daldaren.Shared.UI;
using Daldaren.UI.LocalCommandHandlers;

namespace Daldaren.UI
{
    using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
    /// <summary>
    /// Main projection view for the MiDb Plus project manager application
    /// </summary>
    public partial class ProjectionView : DrawingView, Daldaren.Utilities.WindowSaver.IRegisterWindow, IDebugConsoleObject
    {
        #region Initialization and State Saving

        protected override void Dispose(bool disposing)
        {
            // Only managed references are dropped; the renderer type is disposed here because this
            // view holds it.
            if (disposing)
            {
				polygonList = null;
				rendererEx = null;
				rendererAnimationService = null;
				rendererSectionViewService = null;
				rendererStereoViewService = null;
	
                if (rendererType != null)
                {
                    rendererType.Dispose();
                    rendererType = null;
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region painting and sizing

        /// <summary>
        /// Gets the tab order of the specified renderer type.
        /// </summary>
        /// <param name="rendererTypeArg">The renderer type arg.</param>
        /// <returns></returns>
        private static int TabOrder(I3DRendererType rendererTypeArg)
        {
            // Tab numbers start at 2 and add the index of the renderer type in the handler's list;
            // a type not in the list keeps 2.
            System.Type curType = rendererTypeArg.GetType();
            int tabNumber = 2;
            for (int i = 0; i < View3DCommandHandler.I3DRendererTypes.Length; i++)
            {
                if (curType == View3DCommandHandler.I3DRendererTypes[i])
                {
                    tabNumber += i;
                    break;
                }
            }
            return tabNumber;
        }

        /// <summary>
        /// Handles the <see cref="E:System.Windows.Forms.Control.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The camera must learn the new client size before the repaint so the projection
            // matches the window.
            camera.ViewSize = ClientSize;
            Invalidate();
        }
        #endregion

        /// <summary>
        /// Escape cancels an active grip drag and consumes the key; any other key, or Escape with
        /// no drag, goes to normal processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (inputEditDraggingGrip && keyData == Keys.Escape)
            {
                inputEditDraggingGrip = false;
                Invalidate();
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Invokes the Debug Console.
        /// </summary>
        private void ShowDebugConsole()
        {
            if (currentDebugConsole == null || !currentDebugConsole.Created)
            {
                currentDebugConsole = new DebugConsole(this);
                currentDebugConsole.Show();
            }
        }


        /// <summary>
        /// Given a screen point, returns the unit direction vector into the screen (in world space)
        /// to be used to zoom about, for smart zooming (to zoom into a point in space)
        /// </summary>
        /// <param name="screenPoint">The screen point</param>
        /// <returns>unit direction vector to zoom about</returns>
        private Vector3DStruct GetZoomAboutDirection(Point screenPoint)
        {
            Vector3DStruct zoomAbout;
            // Near and far unprojects give the exact ray under the cursor; the fallback below
            // estimates it from field of view when no extended renderer exists.
            if (rendererEx != null)
            {
                //this seems to be the most accurate
                Vector3DStruct n = rendererEx.Unproject(new Vector3DStruct(screenPoint.X, screenPoint.Y, 0));
                Vector3DStruct f = rendererEx.Unproject(new Vector3DStruct(screenPoint.X, screenPoint.Y, 1));
                zoomAbout = f - n;
                zoomAbout.Normalize();
            }
            else
            {
                //friday night estimate old method
                float screenX = screenPoint.X - (ClientSize.Width / 2f);
                float screenY = screenPoint.Y - (ClientSize.Height / 2f);

                float ar = camera.AspectRatio;
                float fov = camera.FieldOfView;
                // Cursor offset is scaled to half the field of view on each axis; the wider axis
                // uses the full field of view and the other is reduced by the aspect ratio.
                screenX = screenX / (ClientSize.Width / 2f) * (((ar >= 1) ? fov : fov * ar) / 2f);
                screenY = screenY / (ClientSize.Height / 2f) * (((ar >= 1) ? fov / ar : fov) / 2f);

                // The target is rotated about the camera position by the two angles to get a point
                // in the cursor's direction.
                Vector3DStruct q = camera.Target;
                q.Translate(-camera.Position);
                q.Rotate(camera.Up, screenX);
                q.Rotate(camera.Perpendicular, -screenY);
                q.Translate(camera.Position);

                zoomAbout = (q - camera.Position);
                zoomAbout.Normalize();
            }

            return zoomAbout;
        }

        /// <summary>
        /// Handles zooming and navigating the view (roll whell navigation)
        /// </summary>
        /// <param name="e">Mouse event args</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Wheel delta is usually a multiple of 120 per notch; holding only Control divides the
            // step by ten for fine zooming.
            float zoomAmt = e.Delta * cameraNavLinearStepPerPixelMinor;

            if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
            {
                zoomAmt = (zoomAmt / 10.0f);
            }

            Vector3DStruct zoomAbout = GetZoomAboutDirection(e.Location);

            // In orthographic view, moving along the view axis alone shifts the world point under
            // the cursor; the point is unprojected before and after the move and the camera is
            // panned back by the difference so the cursor stays anchored.
            if (useOrthographicView && rendererEx != null)
            {
                Vector3DStruct pos = rendererEx.Unproject(new Vector3DStruct(e.X, e.Y, 0));
                //yuk
                camera.Move(0, 0, zoomAmt);
                // The renderer must receive the moved camera before the second unproject,
                // otherwise both unprojects use the old camera and the difference is zero.
                rendererType.SetCamera(camera.Position, camera.Target, camera.Up);
                Vector3DStruct newPos = rendererEx.Unproject(new Vector3DStruct(e.X, e.Y, 0)) - pos;
                float moveLength = newPos.Length;

                // A zero-length difference cannot be normalised, so the correcting pan is skipped.
                if (moveLength != 0)
                {
                    Vector3DStruct newPosNormalized = Vector3DStruct.Normalize(newPos);

                    // Dot with the unit difference times its length is the plain component of the
                    // difference along each camera axis.
                    float percenttoMoveX = newPosNormalized.Dot(camera.Perpendicular) * moveLength;
                    float percenttoMoveY = newPosNormalized.Dot(camera.Up) * moveLength;

                    camera.Move(-percenttoMoveX, -percenttoMoveY, 0);
                }
            }
            else
            {
                // In perspective the camera moves along the ray under the cursor, so the cursor
                // point is zoomed towards rather than the screen centre.
                zoomAbout.Scale(zoomAmt);
                camera.Translate(zoomAbout);
            }

            Render();
        }

        /// <summary>
        /// Sets the mouse cursor according to what type of navigation is being performed.
        /// For performance, cursors are precached and there are few and there is much redunancy
        /// in the switching; therefore we just check if there was a change in type, otherwise do nothing.
        /// </summary>
        /// <param name="args">Mouse event args to use to determine the current nav type</param>
        private void SetMouseCursor(MouseEventArgs args)
        {
            Cursor newCrsr = GetMouseNavCursor(GetNavigationType(args));
            // Before the drag threshold is passed a pressed button shows the hand cursor, since
            // the press may still become a click selection.
            if (!mouseMoved)
            {
                if (args.Button == MouseButtons.Left ||
                   args.Button == MouseButtons.Right ||
                   args.Button == MouseButtons.Middle)
                {
                    newCrsr = System.Windows.Forms.Cursors.Hand;
                }
            }
            Cursor = newCrsr;
        }


        /// <summary>
        /// Gets a navigation cursor applicable to the requested navigation mode
        /// </summary>
        /// <param name="navigationMode">The navigation mode to get the cursor of</param>
        /// <returns>A cursor applicable to the requested navigation mode</returns>
        private Cursor GetMouseNavCursor(ProjectionNavigationType navigationMode)
        {
            Cursor retCruor = System.Windows.Forms.Cursors.Default;
            switch (navigationMode)
            {
                case ProjectionNavigationType.RotateWorld:
                    retCruor = Cursors.SizeAll;
                    break;
                case ProjectionNavigationType.RotateLook:
                    retCruor = Cursors.Cross;
                    break;
                case ProjectionNavigationType.Zoom:
                    retCruor = Cursors.NoMoveVert;
                    break;
                case ProjectionNavigationType.Pan:
                    retCruor = Cursors.NoMove2D;
                    break;
                case ProjectionNavigationType.RotateAboutTarget:
                    retCruor = Cursors.VSplit;
                    break;
            }
            return retCruor;
        }

        /// <summary>
        /// Handles starting navigation
        /// </summary>
        /// <param name="e">Mouse event args</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {

            // Alt with left or right button is claimed by this view so the main frame does not
            // also treat the Alt press as its own.
            if ((Control.ModifierKeys & Keys.Alt) > 0 &&
             ((e.Button & MouseButtons.Left) > 0 ||
            (e.Button & MouseButtons.Right) > 0) )
            {
                //alt key mouse click processed by view; supercedes all other forms
                mainFrame.AltKeyProcessedByView = true;
            }

            //if this view is not the main image so activate it (but continue processing regardless)
            if (mainFrame.ActiveView != this)
            {
                Daldaren.Utilities.WindowSaver.TopMostForm(this).Activate();
                // A click that only activates this view sets mouseMoved, so releasing the button
                // does not select anything or open a menu.
                this.ChangeActiveView();

                mouseMoved = true;
                //switching views but dont want to navigate just yet, possibly a selection
            }
            else
            {
                mouseMoved = false;
            }

 			if (editActionEnabled)
            {
                int foundIndex;
                // Pressing on a grip starts a drag and returns early, so navigation never begins
                // for that press.
                if (snappingHelper.GetGripPoint(new PointF(e.X, e.Y), inputEditGripPoints, out foundIndex))
                {
                    inputEditActivePoint = inputEditGripPoints[foundIndex];
                    this.InteractiveCursor.CursorType = InteractiveCursorPrimitive.DrawType.CrossBoth;
                    inputEditDraggingGrip = true;
                    mouseMoved = true;
                    return;
                }
                else
                {
                    this.InteractiveCursor.CursorType = InteractiveCursorPrimitive.DrawType.None;
                }
            }

            SetMouseCursor(e);
            mousePtStart = e.Location;
            mousePtLast = e.Location;

            // Every press that gets here begins renderer navigation; release always ends it in
            // OnMouseUp, including grip drags.
            RendererType.BeginNavigation();

            //force focus to here so can use keys
            if (!ContainsFocus)
            {
                // Focus is taken so keys such as Escape reach ProcessCmdKey during a drag.
                Win32Helper.SetFocus(Handle);
            }
        }

        
        /// <summary>
        /// Handles when Mouse button is double-clicked
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDoubleClick(EventArgs e)
        {
            // A double click is replayed as a left release with Clicks of 2, which the selection
            // path flags as a double click; the screen position is converted to client
            // coordinates.
            Point clientPoint = PointToClient(Control.MousePosition);
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 2, clientPoint.X, clientPoint.Y, 0));

            base.OnDoubleClick(e);
        }


        /// <summary>
        /// Creates context menu on first use, so that it can be an OLE drop target
        /// </summary>
        private ButtonItem SelectionContextMenu
        {
            // Built on first use and added to the global context menu bar so it exists before it
            // is popped.
            get
            {
                if (selectionContextMenu == null)
                {
                    selectionContextMenu = new ButtonItem("3DF2Menu_" + this.Text);
                    selectionContextMenu.Style = LormeNix.UI.UIStyle.CurrentBarStyle;
                    MainFrm.CommandUI.BarManager.GlobalContextMenuBar.Items.Add(selectionContextMenu);
                }

                return selectionContextMenu;
            }
        }
 
        private void ContextSelectionHandler(object sender, EventArgs e)
        {
            ButtonItem item = sender as ButtonItem;
            if (item != null)
            {
                // Tag is set to a ContextSelectionItem when menu items are built, so the cast
                // holds for items from this menu.
                ContextSelectionItem select = (ContextSelectionItem)item.Tag;
                Guid g = select.id;
                // Uses the input saved when the menu was popped, so modifier keys held at the time
                // of the click apply, and the choice is selected at its elevation.
                SelectEntityById(lastUserInput, g, true);
            }
        }

        /// <summary>
        /// Called for when the mouse Button Click process is completed.
        /// Completes when the InputEdit anchor has been set and also when the mouse has been 
        /// clicked normally to perform a selection.
        /// </summary>
        /// <param name="handled">Indicates if the click as completed as handled.</param>
        /// <param name="input">The user input</param>
        public override void OnMouseButtonComplete(bool handled, ref UserInput input)
        {
        }

        /// <summary>
        /// Handles Stopping of Nav Operation and also selection of element
        /// </summary>
        /// <param name="e">Mouse event args</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Control.MouseButtons reads the live state, so when other buttons are still down the
            // cursor keeps the nav shape for those.
            if (Control.MouseButtons == MouseButtons.None)
            {
                Cursor = System.Windows.Forms.Cursors.Default;
            }
            else
            {
                SetMouseCursor(e);
            }

            RendererType.EndNavigation();

            bool updateView = false;

            // Continue editing with InputEdit_MouseButton(e) if an inputEdit session was started.
            if (inputEditDraggingGrip)
            {
                UserInput input = InputEdit_GetUserInput(e);
                input.Details = UserInput.InputDetails.LeftButtonUp | UserInput.InputDetails.LmbMouseDragFinish | UserInput.InputDetails.Absolute;
                input.ViewType = this.ViewType;

                AppPortal.ProcessMouseButton(ref input, this.viewRouter);

                inputEditDraggingGrip = false;
                inputEditGripPointIndex = -1;
                return;
            }

            // If there were no movements, then mouse is clicked to select object,
            // otherwise it is orbiting the screen
            bool allMouseInputComplete = (Control.MouseButtons == MouseButtons.None);
            if (!mouseMoved && allMouseInputComplete)
            {
                //Left click means we're picking a part, so even if mouse has not
                //moved we have to refresh the screen
                if (e.Button == MouseButtons.Left)
                {
                    //evaluate InputEdit if it is active.
                    if (InputEdit_MouseButton(e))
                    {
                        updateView = true;
                    }
                    else
                    {
                        PerformEntitySelection(e);
                    }
                }
                else if (e.Button == MouseButtons.Middle)
                {
                    // Middle click is passed to the main frame as a full press and release pair.
                    mainFrame.MouseDownHandler(this, e);
                    mainFrame.MouseUpHandler(this, e);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    //evaluate InputEdit if it is active.
                    if (InputEdit_MouseButton(e))
                    {
                        updateView = true;
                    }
                    else
                    {
                        //util: show right-click menu
                        Point screenPoint = new Point(e.X, e.Y);
                        CommandArray viewCommands = GetViewCommands(true);
                        this.MainFrm.CommandUI.CreatePopupMenuFromCommands(screenPoint, this, viewCommands);
                    }
                }
            }
            else
            {
                // Any drag or partial release repaints, since the camera may have moved.
                updateView = true;
            }

            if (updateView)
            {
                //Change so rendered only once
                Render();
            }
        }

        /// <summary>
        /// Gathers user mouse input details and packages them into a UserInput struct. 
        /// For use with hit-testing 3DPrimitives.
        /// </summary>
        /// <param name="e">The arguments from the mouse event.</param>
        /// <returns>The completed UserInput.</returns>
        private UserInput GetUserInputInfo(MouseEventArgs e)
        {
            bool shift = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);
            bool ctrl = ((Control.ModifierKeys & Keys.Control) == Keys.Control);
            bool alt = ((Control.ModifierKeys & Keys.Alt) == Keys.Alt);

            UserInput input = MainFrm.CompleteMouseDetails(e, shift, ctrl, alt);
            input.ViewType = this.ViewType;
            return input;
        }

        /// <summary>
        /// Perform selection of MiDb parts in the plan view by clicking on them.
        /// </summary>
        /// <param name="e">The mouse button event</param>
        private void PerformEntitySelection(MouseEventArgs e)
        {
            bool shift = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);
            bool ctrl = ((Control.ModifierKeys & Keys.Control) == Keys.Control);
            bool alt = ((Control.ModifierKeys & Keys.Alt) == Keys.Alt);

            // Whether to send the selection to the mainframe and update the
            // plans panes
            bool updatePlanPanes = true;
            bool selectAtElevation = false;

            // And here are the ids of the objects clicked on
            Guid closestEntity = Guid.Empty;
            Guid[] parentEntityIds = null;

            // Hittest on our Projection View to find the Parent(s)
            List<Primitive3DHitTestDetail> result = HitTestCurrentPrimitives(e.X, e.Y);

            // Hits come sorted nearest first, so the id list keeps that order and each entity
            // appears once even when several of its primitives were hit.
            if (result != null && result.Count > 0)
            {
                List<Guid> parentEntityList = new List<Guid>();

                for (int i = 0; i < result.Count; i++)
                {
                    Primitive3DHitTestDetail r = result[i];
                    if (r.Group != null
                        && !parentEntityList.Contains(r.Group.ID))
                    {
                        parentEntityList.Add(r.Group.ID);
                    }
                }

                parentEntityIds = parentEntityList.ToArray();
            }

            // F2 key is down, show a context menu of options for which object to work on.
            // It may turn out there is only one result so only use the lists if there are 2 or more.
            if (parentEntityIds != null && Win32Helper.GetKeyState((int)Keys.F2) < 0)
            {
                //Make list of "More result options" to appear in l menu only if there is more than one
                System.Collections.ArrayList entityOptions = new System.Collections.ArrayList();

                if (parentEntityIds.Length > 0)
                {
                    //generate options
                    foreach (Guid g in parentEntityIds)
                    {
                        EntityInfo entityInfo = ((IJobInformationProvider)ViewRouter).GetEntityInfo(g);

                        // Entities with no name are left out of the choice list.
                        if (entityInfo != null && entityInfo.Name != null && entityInfo.Name != "")
                        {
                            entityOptions.Add(new ContextSelectionItem(entityInfo.LevelName + " - " + entityInfo.EntityTypeName + ": " + entityInfo.Name, 
                                g, (int)entityInfo.LevelHeight, entityInfo.Selected, entityInfo.IconName));
                        }
                    }

                    // With two or more named choices the menu decides the selection later, so
                    // nothing is sent to the plan panes now.
                    if (entityOptions.Count > 1)
                    {
                        updatePlanPanes = false;

                        // At most 20 entries are shown; the rest of the sorted list is dropped.
                        int maxElements = 20;
                        int entityCount = 0;

                        entityOptions.Sort();

                        SelectionContextMenu.SubItems.Clear();

                        int lastSortIndex = int.MinValue;
                        foreach (ContextSelectionItem item in entityOptions)
                        {
                            ButtonItem itemOption = new ButtonItem("3dF2_" + item.text, item.text);
                            itemOption.Click += ContextSelectionHandler;
                            itemOption.Tag = item;
                            itemOption.Checked = item.selected;

                            // Only want to start group if we previously found a sort index
							itemOption.BeginGroup = (lastSortIndex != int.MinValue && lastSortIndex != item.sort);

							lastSortIndex = item.sort;

                            SelectionContextMenu.SubItems.Add(itemOption);

                            if ((++entityCount) >= maxElements)
                            {
                                break;
                            }
                        }

                        Point screenPoint = PointToScreen(new Point(e.X, e.Y));
                        // Saved for ContextSelectionHandler, which runs after this method has
                        // returned.
                        lastUserInput = MainFrm.CompleteMouseDetails(e, shift, ctrl, alt);

                        // Pop the menu
                        SelectionContextMenu.PopupMenu(screenPoint);
                    }
                }

                // With one named choice the first hit id is taken, which may be an unnamed entity
                // rather than the named one, and it is selected at elevation.
                if (entityOptions.Count == 1)
                {
                    closestEntity = parentEntityIds[0];
                    selectAtElevation = true;
                }
            }
            else if (parentEntityIds != null && parentEntityIds.Length > 0)
            {
                // Found parent(s), just use the top one
                closestEntity = parentEntityIds[0];
            }
            else if (alt && shift == false && ctrl == false && ViewRouter.ViewedEntity is ISelectable)
            {
                // Found no parent(s) and Alt key is down, so select viewed page
                closestEntity = ViewRouter.ViewedEntityID;
                // Alt is cleared after it has been used to pick the viewed entity so it is not
                // also passed on as a modifier.
                alt = false;
            }

            if (debugShowSelectedPrimitiveInfo && result != null)
            {
                //Repopulate the debug polygon list with the contained polygons instead of all the ones found in the area being checked.
                Primitive3DHitTestDetail match = null;
                for (int i = 0; i < result.Count; i++)
                {
                    if (result[i].Group != null &&
                        result[i].Group.ID == closestEntity)
                    {
                        match = result[i];
                        break;
                    }
                }

                Polygon3D[] entityPolys = null;
                if (match != null)
                {
                    List<Polygon3D> entityPolyCollection = new List<Polygon3D>();
                    // The debug view is rebuilt from all primitives of the chosen entity, not just
                    // the ones under the ray.
                    foreach (Primitive primitiveItem in PrimitiveBuffer.FlattenPrimitives(match.Group.Primitives, closestEntity, true))
                    {
                        if (debugAutoCalculateMeshNormals && primitiveItem is Solid3D)
                        {
                            ((Solid3D)primitiveItem).CalculateNormals(debugInverseMeshNormalCalculation ? WindingOrder.Clockwise : WindingOrder.CounterClockwise);
                        }
                        if (primitiveItem is Primitive3D)
                        {  
                            entityPolyCollection.AddRange(((Primitive3D)primitiveItem).ExtractPolygons());
                        }
                    }

                    entityPolys = entityPolyCollection.ToArray();
                }

                GenerateDebugSelectedPrimitiveInfo(match, entityPolys);
            }

            // Sent even when nothing was hit; an empty id list then reaches the router as a click
            // on empty space.
            if (updatePlanPanes)
            {
                //translate input details to userInput object flags.
                UserInput userInput = MainFrm.CompleteMouseDetails(e, shift, ctrl, alt);
                if (e.Clicks == 2)
                {
                    userInput.Details |= UserInput.InputDetails.DoubleClick;
                    userInput.UseFirstEntityOnly = true;
                }

                SelectEntityById(userInput, closestEntity, selectAtElevation);
            }
        }

        /// <summary>
        /// Set's the view's EntityContainer's selected object with the provided id.
        /// </summary>
        private void SelectEntityById(UserInput userInput, Guid selectedEntity, bool selectAtElevation)
        {
            if (selectAtElevation)
            {
                userInput.Details |= UserInput.InputDetails.SelectAtElevation;
            }

            userInput.SelectedEntityIDs = new List<Guid>();
            // Guid.Empty means no entity, so the list is left empty rather than holding that id.
            if (selectedEntity != Guid.Empty)
            {
                userInput.SelectedEntityIDs.Add(selectedEntity);
            }
            NotifyMouseDown(userInput);
        }

        /// <summary>
        /// Informs the view router of the mouse click on the projection view.
        /// </summary>
        /// <param name="userInput"></param>
        private bool NotifyMouseDown(UserInput userInput)
        {
            userInput.ViewType = this.ViewType;
            // Selection is reported as a button press, so the release flag from the mouse details
            // is swapped for the press flag.
            userInput.Details &= ~UserInput.InputDetails.LeftButtonUp; //clear button up flag
            userInput.Details |= UserInput.InputDetails.LeftButtonDown; //signal button down
            // A left press, as the commands read it (the details name the left button for a right one too).
            userInput.LeftButtonDown = (userInput.Details & UserInput.InputDetails.RightButton) == 0;

            AppPortal.ProcessMouseButton(ref userInput, this.viewRouter);
            return (true);
        }

        /// <summary>
        /// Informs the view router of mouse movement in the projection.
        /// </summary>
        private void NotifyMouseMove(UserInput userInput)
        {
            userInput.ViewType = this.ViewType;
            AppPortal.ProcessMouseMove(ref userInput, this.viewRouter);
        }

        /// <summary>
        /// Gets the navigation type from the Mouse event args
        /// </summary>
        /// <param name="args">Mouse event args</param>
        /// <returns>Navigation type</returns>
        private ProjectionNavigationType GetNavigationType(MouseEventArgs args)
        {
            ProjectionNavigationType e = ProjectionNavigationType.None;

            // Combined buttons are checked before single ones, so left plus right pans rather than
            // rotating.
            if ((args.Button & MouseButtons.Left) == MouseButtons.Left &&
                (args.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                e = ProjectionNavigationType.Pan;
            }
            else if ((args.Button & MouseButtons.Middle) == MouseButtons.Middle &&
            (args.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                e = ProjectionNavigationType.RotateAboutTarget;
            }
            else if ((args.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                e = ProjectionNavigationType.RotateWorld;
            }
            else if ((args.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                e = ProjectionNavigationType.RotateLook;
            }
            else if (args.Button == MouseButtons.Middle)
            {
                e = ProjectionNavigationType.Zoom;
            }
            else if (args.Button == MouseButtons.XButton1)
            {
                e = ProjectionNavigationType.BookmarkPrev;
            }
            else if (args.Button == MouseButtons.XButton2)
            {
                e = ProjectionNavigationType.BookmarkNext;
            }

            // The swap option exchanges only the pan and zoom bindings.
            if (mouseNavSwapPanZoom)
            {
                if (e == ProjectionNavigationType.Zoom)
                {
                    e = ProjectionNavigationType.Pan;
                }
                else if (e == ProjectionNavigationType.Pan)
                {
                    e = ProjectionNavigationType.Zoom;
                }
            }

            // A left-drag zoom in progress turns what would be world rotation into zoom.
            if (e == ProjectionNavigationType.RotateWorld &&
                leftClickDragZoominprogress)
            {
                e = ProjectionNavigationType.Zoom;
            }

            return (e);
        }

        /// <summary>
        /// Handles the Mouse Move event and performs navigation according to the current cursor position.
        /// </summary>
        /// <param name="e">Mouse event args</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {

            if (!mouseMoved)
            {
                Point delta = new Point(mousePtStart.X - e.X, mousePtStart.Y - e.Y);

                // Movement of more than one pixel on either axis from the press point counts as a
                // drag; until then a release is a click.
                double moveMinForNav = 1;

                if (Math.Abs(delta.X) > moveMinForNav || Math.Abs(delta.Y) > moveMinForNav)
                {
                    mouseMoved = true;
                    SetMouseCursor(e);
                }
            }

            // Update any on-going InputEdits and skip normal navigation?
            if (e.Button == MouseButtons.None || inputEditDraggingGrip)
            {
                bool validGripIndex = InputEdit_MouseMove(e);

                if (editActionEnabled && inputEditDraggingGrip && inputEditGripPointIndex >= 0)
                {
                    inputEditDisplayLine = true;
                    Render();
                }
                if (validGripIndex)
                {
                    Render();
                }

                return;
            }

            bool refresh = false;
            // Delta is from the previous move, not the press point, so each event applies only the
            // new motion.
            Point delta1 = new Point(mousePtLast.X - e.X, mousePtLast.Y - e.Y);

            mousePtLast = e.Location;
            
            ProjectionNavigationType navigationMode = GetNavigationType(e);

            switch (navigationMode)
            {
                case ProjectionNavigationType.Pan:
                    if (mouseNavPerfectPanning && rendererEx != null &&
                        (useOrthographicView || inputEditDisplayPlaneSurface))
                    {
                        if (useOrthographicView)
                        {
                            // mousePtLast now holds the current point, so adding the delta gives
                            // the previous point; translating by previous minus current keeps the
                            // world point under the cursor.
                            Vector3DStruct dest = rendererEx.Unproject(new Vector3DStruct(mousePtLast.X + delta1.X, mousePtLast.Y + delta1.Y, 0));
                            Vector3DStruct start = rendererEx.Unproject(new Vector3DStruct(mousePtLast.X, mousePtLast.Y, 0));

                            Vector3DStruct translate = dest - start;
                            if (!translate.IsEmpty())
                            {
                                camera.Translate(translate);
                            }
                        }
                        else
                        {
                            //Using perfect panning with 3d rendering, there seems to be an error from the unprojection method, causing the object  
                            //to drag in the direction opposite of the mouse pan. 
                            //Therefore this part of the code transforms that unprojection to a plane aligned with the editplane-normal where 
                            //the mouse was picked, so we can unproject the that same plane-normal with the newly moved mouse position.

                            //moused picked worldspace coordinates at screenspace start of pan
                            Vector3DStruct nearPickedStart = rendererEx.Unproject(new Vector3DStruct(mousePtLast.X + delta1.X, mousePtLast.Y + delta1.Y, 0));
                            Vector3DStruct farPickedStart = rendererEx.Unproject(new Vector3DStruct(mousePtLast.X + delta1.X, mousePtLast.Y + delta1.Y, 1));

                            //mouse picked worldspace coordinates at original screenspace mouse position
                            Vector3DStruct nearPickedEnd = rendererEx.Unproject(new Vector3DStruct(mousePtLast.X, mousePtLast.Y, 0));
                            Vector3DStruct farPickedEnd = rendererEx.Unproject(new Vector3DStruct(mousePtLast.X, mousePtLast.Y, 1));


                            Vector3DStruct pointOnStart = default(Vector3DStruct);
                            Vector3DStruct pointOnEnd = default(Vector3DStruct);

                            //Infinite plane intersection points
                            if (inputEditPlane.IntersectLine(nearPickedStart, farPickedStart, ref pointOnStart) &&
                                inputEditPlane.IntersectLine(nearPickedEnd, farPickedEnd, ref pointOnEnd))
                            {
                                Vector3DStruct translate = pointOnStart - pointOnEnd;
                                if (!translate.IsEmpty())
                                {
                                    camera.Translate(translate);
                                }
                            }
                        }
                    }
                    else
                    {//standard panning
                        float moveX = delta1.X * cameraNavLinearStepPerPixelMajor;
                        float moveY = delta1.Y * cameraNavLinearStepPerPixelMajor;
                        // Standard panning follows the pointer; the swap option reverses both
                        // axes.
                        if (mouseNavSwapPanDir)
                        {
                            moveX *= -1;
                            moveY *= -1;
                        }
                        camera.Move(moveX, moveY, 0);
                    }
                    refresh = true;
                    break;
                case ProjectionNavigationType.RotateAboutTarget:
                    {
                        //use high speed rotation amount
                        float spinAmtWorld = (-delta1.X * cameraNavRotateStepPerPixelMinor);
                        float spinAmtLook = (delta1.Y * cameraNavRotateStepPerPixelMinor);

                        Vector3DStruct wo = camera.WorldOrigin;

                        // World origin is moved to the target for the rotation and then restored,
                        // so only this case orbits about the target.
                        camera.WorldOrigin = camera.Target;
                        camera.RotateWorld(spinAmtWorld, spinAmtLook);
                        camera.WorldOrigin = wo;

                        refresh = true;
                        break;
                    }
                case ProjectionNavigationType.RotateWorld:
                    {
                        //use standard rotation amount
                        float spinAmtWorld = (-delta1.X * cameraNavRotateStepPerPixelMinor);
                        float spinAmtLook = (delta1.Y * cameraNavRotateStepPerPixelMinor);

                        camera.RotateWorld(spinAmtWorld, spinAmtLook);
                        refresh = true;
                        break;
                    }
                case ProjectionNavigationType.RotateLook:
                    {
                        //use standard rotation amount, slow it a little more
                        float spinAmtWorld = (-delta1.X * cameraNavRotateStepPerPixelMinor) / 2;
                        float spinAmtLook = (delta1.Y * cameraNavRotateStepPerPixelMinor) / 2;

                        camera.RotateLook(spinAmtWorld, spinAmtLook);
                        refresh = true;
                        break;
                    }
                case ProjectionNavigationType.Zoom:
                    {
                        // Update cursor depending on zoom direction
                        if (delta1.Y < 0)
                        {
                            Cursor = Cursors.PanSouth;
                        }
                        else if (delta1.Y > 0)
                        {
                            Cursor = Cursors.PanNorth;
                        }
                        else
                        {
                            Cursor = Cursors.NoMoveVert;
                        }

                        // Shift Down = Perform Zoom
                        // Shift Up   = Move Clip Plane
                        if (VolumeClipEnable &&
                            (Control.ModifierKeys & Keys.Shift) == 0)
                        {
                            this.sliderPopUp.TrackBarValue += delta1.Y;
                        }
                        else
                        {
                            // yuck - have to standardize the real-time algorithm
                            camera.Move(0, 0, delta1.Y * cameraNavLinearStepPerPixelMajor * 10f);
                            refresh = true;
                        }

                        break;
                    }
            }

            // All three buttons with Shift, Control and Alt opens the debug console;
            // ShowDebugConsole opens only one at a time.
            if ((e.Button == (MouseButtons.Left | MouseButtons.Right | MouseButtons.Middle)) &&
                (Control.ModifierKeys == (Keys.Shift | Keys.Control | Keys.Alt)))
            {
                ShowDebugConsole();
            }

            if (refresh)
            {
                // Edit overlays are told of the camera change before the repaint so they are drawn
                // for the new view.
                if (inputEditActionEnabled)
                {
                    InputEdit_OnCameraChange();
                }

                Render();
            }

        }

        /// <summary>
        /// Hit tests the 3D primitives loaded into the polygon list determining the distance
        /// from screen mouse coordinates projected out into world space
        /// </summary>
        /// <param name="screenX">screen Coordinate X</param>
        /// <param name="screenY">screen Coordinate Y</param>
        /// <returns></returns>
        private List<Primitive3DHitTestDetail> HitTestCurrentPrimitives(int screenX, int screenY, bool includeInteractiveCursorPrims = false)
        {
            // Null is returned when there is no extended renderer, which callers treat the same as
            // no hits.
            List<Primitive3DHitTestDetail> pims = null;
            if (rendererEx != null)
            {
                Vector3DStruct rayPosition = rendererEx.Unproject(new Vector3DStruct(screenX, screenY, 0));
                // The ray runs from the near plane (depth 0) to the far plane (depth 1) under the
                // cursor and is normalised so hit distances are in world units.
                Vector3DStruct rayDirection = rendererEx.Unproject(new Vector3DStruct(screenX, screenY, 1)) - rayPosition;
                rayDirection.Normalize();

                pims = polygonList.HitTestAll(rayPosition, rayDirection);
                
                // Cursor highlight primitives are tested separately and only the closest hit is
                // merged, then the list is re-sorted so it stays ordered by distance.
                if (includeInteractiveCursorPrims)
                {
                    PrimitiveBuffer highlightBuffer = InteractiveCursor.GetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Highlight);

                    if (highlightBuffer != null && highlightBuffer.Count > 0)
                    {
                        Primitive3DCollection cursorPrimitiveHighlightList = new Primitive3DCollection(highlightBuffer);
                        Primitive3DHitTestDetail cursorHit = cursorPrimitiveHighlightList.HitTestClosest(rayPosition, rayDirection);
                        if (cursorHit != null)
                        {
                            pims.Add(cursorHit);
                            pims.Sort();
                        }
                    }            
                }
            }

            return pims;
        }

        /// <summary>
        /// Hit tests the 3D primitives loaded into the polygon list determining the distance
        /// from screen mouse coordinates projected out into world space
        /// Takes an additional halo width parameter that makes the hit test cast a bunch of rays around the mouse point in addition
        /// to an upcast ray from the projection from the plane selection screenspace after a InputEdit_MouseButton initial screenspace click from x screen pixels away. The hit test only returns the closest 3d primitive.
        /// </summary>
        /// <param name="screenX">screen Coordinate X</param>
        /// <param name="screenY">screen Coordinate Y</param>
        /// <param name="haloTolerance">screen pixel width to search around the mousepointer</param>
        /// <returns></returns>
        private Primitive3DHitTestDetail[] HitTestPolygonsHalo(int screenX, int screenY, int haloTolerance)
        {
            // Stays null when there is no extended renderer; callers must handle a null array as
            // well as an empty one.
            Primitive3DHitTestDetail[] result = null;

                if (rendererEx != null)
                {

                    //Cast a ray to the plane spanned by the plane surface coordinate first 
                    Vector3DStruct planeActivePoint = GetInputEditActivePoint();
                    // The active point is projected to screen and cast back as a ray, so the first
                    // ray in the list always passes through the point being edited.
                    PointF planeActivePointScreenNormal = rendererEx.Project(planeActivePoint);

                    Vector3DStruct planeActivePointScreenSpaceOriginRayPosition = rendererEx.Unproject(new Vector3DStruct(planeActivePointScreenNormal.X, planeActivePointScreenNormal.Y, 0));
                    Vector3DStruct planeActivePointScreenSpaceOriginRayEndPosition = rendererEx.Unproject(new Vector3DStruct(planeActivePointScreenNormal.X, planeActivePointScreenNormal.Y, 1));
                    Vector3DStruct planeActivePointScreenSpaceOriginRayDirection = planeActivePointScreenSpaceOriginRayEndPosition - planeActivePointScreenSpaceOriginRayPosition;
                    planeActivePointScreenSpaceOriginRayDirection.Normalize();

                    //List of ray cast positions and directions
                    List<Ray3DStruct> rayList = new List<Ray3DStruct>();
                    rayList.Add(new Ray3DStruct(planeActivePointScreenSpaceOriginRayPosition, planeActivePointScreenSpaceOriginRayDirection));

                    //Add mouse pointer ray if its not-exact to te plane activepoint (initial click of new editplane)
                    PointF mousePointer = new PointF(screenX, screenY);
                    // When the cursor sits exactly on the projected active point the two rays
                    // would be identical, so the mouse ray is added only when the points differ.
                    if (mousePointer != planeActivePointScreenNormal)
                    {
                        Vector3DStruct mousePointScreenSpaceOriginRayPosition = rendererEx.Unproject(new Vector3DStruct(mousePointer.X, mousePointer.Y, 0));
                        Vector3DStruct mousePointScreenSpaceOriginRayEndPosition = rendererEx.Unproject(new Vector3DStruct(mousePointer.X, mousePointer.Y, 1));
                        Vector3DStruct mousePointScreenSpaceOriginRayDirection = mousePointScreenSpaceOriginRayEndPosition - mousePointScreenSpaceOriginRayPosition;
                        mousePointScreenSpaceOriginRayDirection.Normalize();

                        rayList.Add(new Ray3DStruct(mousePointScreenSpaceOriginRayPosition, mousePointScreenSpaceOriginRayDirection));

                    }

                    //Construct a screenspace-halo using multiple rays in a <haloTolerance> wide grid around the projected x and y mouse pointer.
                    screenX = (int)planeActivePointScreenNormal.X;
                    screenY = (int)planeActivePointScreenNormal.Y;

                    // A tolerance of zero or less skips the halo and tests only the active-point
                    // ray and, when different, the mouse ray.
                    if (haloTolerance > 0)
                    {
                        // Eight rays at the corners and edge midpoints of a square of half-width
                        // haloTolerance; with tolerance 3 around (100,50) the corners are (97,47),
                        // (103,47), (97,53) and (103,53).
                        Point[] rayCastPoints =
                        {
                            //tl, tr, bl, br
                            new Point(screenX - haloTolerance, screenY - haloTolerance),
                            new Point(screenX + haloTolerance, screenY - haloTolerance),
                            new Point(screenX - haloTolerance, screenY + haloTolerance),
                            new Point(screenX + haloTolerance, screenY + haloTolerance),
                            //l, r, u, d
                            new Point(screenX - haloTolerance, screenY),
                            new Point(screenX + haloTolerance, screenY),
                            new Point(screenX, screenY - haloTolerance),
                            new Point(screenX, screenY + haloTolerance),
                        };

                        for (int curRay = 0; curRay < rayCastPoints.Length; curRay++)
                        {
                            Vector3DStruct rayPosition = rendererEx.Unproject(new Vector3DStruct(rayCastPoints[curRay].X, rayCastPoints[curRay].Y, 0));
                            Vector3DStruct rayDirection = rendererEx.Unproject(new Vector3DStruct(rayCastPoints[curRay].X, rayCastPoints[curRay].Y, 1)) - rayPosition;
                            rayDirection.Normalize();

                            rayList.Add(new Ray3DStruct(rayPosition, rayDirection));
                        }
                    }

                    //Sort the result by proximity (No TestHit class available)
                    List<Primitive3DHitTestDetail> halotemp = new List<Primitive3DHitTestDetail>();

                    RayIntersectResult outResult = new RayIntersectResult();
                    foreach (Primitive3DInfo primitive3DInfo in polygonList)
                    {
                        for (int i = 0; i < rayList.Count; i++)
                        {
                            if (primitive3DInfo.Primitive.IntersectRay(rayList[i].Position, rayList[i].Direction, ref outResult))
                            {

                                halotemp.Add(new Primitive3DHitTestDetail(primitive3DInfo, outResult.Distance, outResult.HitFace));
                                // A primitive is recorded once, from the first ray in the list
                                // that hits it, so its distance comes from the active-point ray
                                // when that one hits, not from the nearest ray.
                                break;
                            }
                        }
                    }

                    // Sorting relies on the detail type's own comparison, which orders by the
                    // recorded hit distance, so the closest primitive ends up first.
                    halotemp.Sort();
                    result = halotemp.ToArray();
                }
 
            return result;
        }
    }
}
