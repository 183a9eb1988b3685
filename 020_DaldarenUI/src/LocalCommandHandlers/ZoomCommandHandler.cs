/*
 * Runs the zoom, pan and view-transform commands for one frame's active drawing view. It registers
 * the commands with their menu and toolbar placements and enables, checks or renames them from the
 * view's state. It runs them in RouteCommand and drives the interactive rectangle drag and window
 * pan through MouseButton and GetNextCommandStep. The current command and input state are static,
 * so every handler instance shares them, while each instance keeps its own frame, drag start point
 * and advanced-zoom overlay. Most event entry points forward to the active frame's handler when
 * this frame is not active. Cleanup ends each interactive command and resets the shared state,
 * mouse routing and cursor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LormeNix.Settings;

using Daldaren;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Support;
using static Daldaren.Shared.Units;
using UserInput = Daldaren.Shared.UserInput;

namespace Daldaren.UI.LocalCommandHandlers
{
	using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
	/// <summary>
	/// One instance exists per MainFrame, built with that frame. Methods that begin with an
	/// IsMyFrameActive check hand the call to ActiveFrame's own ZoomCommandHandler, so whichever
	/// instance receives an event, the active frame's handler acts on it.
	/// </summary>
	public class ZoomCommandHandler : Daldaren.Shared.LocalCommandHandlerBase, Daldaren.Interfaces.ICommandHandler, Daldaren.Interfaces.IUserInput, Daldaren.Shared.IReflectionIdentity
	{
		/// <summary>
		/// Fixed identifiers passed to the CommandDefinition objects built in AddCommands;
		/// GroupZoomID belongs to the ZoomNavigation parent command rather than to a single action.
		/// </summary>
		private static readonly Guid ZoomAdvancedID = new Guid("3B020162-017B-47db-83CF-4E78EBEFDDDC");
		private static readonly Guid GroupZoomID = new Guid("13BE202D-B935-4eea-995B-9A23A301D6ED");
		private static readonly Guid ZoomRectangleID = new Guid("478F642E-77E1-4c0c-B247-46436C3C0861");
		private static readonly Guid ZoomBestFitID = new Guid("37129568-C1B5-4929-87FF-C766EC2B8853");
		private static readonly Guid ZoomPreviousID = new Guid("D7C817F5-7A42-431a-8256-4BEFC9C5CC3B");
		private static readonly Guid ZoomNextID = new Guid("2ED3A0F7-6274-401f-B7DE-502866388FD2");
		private static readonly Guid PanID = new Guid("4EF695EF-884D-472c-B087-42B416ABDEB2");
		
		/// <summary>
		/// Every command reads and changes this frame's ActiveView. ActiveFrame is compared with
		/// this frame to decide whether to forward a call.
		/// </summary>
		Daldaren.UI.MainFrame mainFrame; // private Owning Frame.
		/// <summary>
		/// World-space corner where a rectangle drag began; set on left-button press in MouseButton
		/// and read again on release to build the zoom area.
		/// </summary>
		PointF startPoint;
		/// <summary>
		/// Set while advanced zoom waits for a decision. While it is non-null, UpdateUIClues
		/// disables most zoom commands. On release of a too-small drag, its Bounds give the size of
		/// the fallback zoom area.
		/// </summary>
		private DrawingViewOverlay advancedZoomActive = null;
		/// <summary>
		/// Built on first use of ZoomNavigationCommand; AddCommands hangs the main-bar subcommands
		/// and context commands on this one object.
		/// </summary>
		private Command zoomNavigationCommand = null;	// Top level Navigation for using in Toolbars.

		// all instance of this handler will use the same current command & input state.
		private static LocalCommands currentCommand = LocalCommands.NoCommand;

		/// <summary>
		/// The Started values mean a command is armed and waiting for a left press; the Doing
		/// values mean a press has begun a drag. AdvancedZoomPendingDecision is set when advanced
		/// zoom shows its overlay and waits for a press.
		/// </summary>
		internal enum ZoomCommandInputState
		{
			None,
			StartedDragRectangle,
			DoingDragRectangle,
			StartedWindowPan,
			DoingWindowPan,
			AdvancedZoomPendingDecision,
		}

		/// <summary>
		/// Static like currentCommand, so a drag begun through one frame's handler is seen by every
		/// other instance.
		/// </summary>
		private static ZoomCommandInputState inputState = ZoomCommandInputState.None;

		public ZoomCommandHandler(Daldaren.UI.MainFrame frame)
		{
			this.mainFrame = frame;
		}

		/// <summary>
		/// On the active frame, a pan in progress is torn down by Cleanup, which ends any drag,
		/// cleans up the window pan and stops local mouse routing; other commands are left running.
		/// It returns true either way, and otherwise forwards to the active frame's handler.
		/// </summary>
		public override bool OnCurrentViewChange(ViewChangedEventArgs args)
		{
			if (IsMyFrameActive)
			{
				if (currentCommand == LocalCommands.ZoomPan)
				{
					Cleanup(); // if we recently switched views, clean up the commands, don't send CurrentViewChanged.
				}
				return true;
			}
			return ActiveFrame.ZoomCommandHandler.OnCurrentViewChange(args);
		}

		/// <summary>
		/// ZoomIn and ZoomOut remain the current command after they run until Cleanup resets it,
		/// for example through the default case of GetNextCommandStep, so hover stays off until
		/// then.
		/// </summary>
		public override bool DisableHoverOver
		{
			get
			{
				return currentCommand == LocalCommands.ZoomRectangle ||
					currentCommand == LocalCommands.ZoomPan ||
					currentCommand == LocalCommands.ZoomIn ||
					currentCommand == LocalCommands.ZoomOut ||
					currentCommand == LocalCommands.ZoomInAboutMouse ||
					currentCommand == LocalCommands.ZoomOutAboutMouse;
			}
			
		}

		/// <summary>
		/// The id is cast straight to LocalCommands, so any id outside this list of sixteen,
		/// including values that name no enum member, returns false.
		/// </summary>
		public override bool IsMyCommand(int commandID)
		{
			LocalCommands commands = (LocalCommands)commandID;
			switch (commands)
			{
				case LocalCommands.ZoomNavigation:
				case LocalCommands.ZoomPan:
				case LocalCommands.ZoomIn:
				case LocalCommands.ZoomOut:
				case LocalCommands.ZoomInAboutMouse:
				case LocalCommands.ZoomOutAboutMouse:
				case LocalCommands.ZoomBestFit:
				case LocalCommands.ZoomRectangle:
				case LocalCommands.ZoomAdvanced:
				case LocalCommands.ZoomPrevious:
				case LocalCommands.ZoomNext:
				case LocalCommands.ZoomToSelection:
				case LocalCommands.RotateViewPos:
				case LocalCommands.RotateViewNeg:
				case LocalCommands.MirrorView:
				case LocalCommands.ResetViewTransform:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Each of this handler's commands falls in the Menu license category; any other id is
		/// decided by the base class.
		/// </summary>
		public override LicenseCategory GetCommandLicense(int commandID)
		{
			if (IsMyCommand(commandID))
			{
				return LicenseCategory.Menu;
			}
			return base.GetCommandLicense(commandID);
		}

		/// <summary>
		/// The listed zoom and pan commands return false. Any other id, including ZoomNavigation
		/// and the four rotate, mirror and reset commands, keeps the default true.
		/// </summary>
		public override bool CommandInteruptsOthers(int commandID)
		{
			bool interrupt = true;
			LocalCommands localCommand = (Daldaren.UI.LocalCommands)commandID;
			switch (localCommand)
			{
				case LocalCommands.ZoomIn:
				case LocalCommands.ZoomOut:
				case LocalCommands.ZoomInAboutMouse:
				case LocalCommands.ZoomOutAboutMouse:
				case LocalCommands.ZoomBestFit:
				case LocalCommands.ZoomRectangle:
				case LocalCommands.ZoomPrevious:
				case LocalCommands.ZoomNext:
				case LocalCommands.ZoomPan:
				case LocalCommands.ZoomToSelection:
				case LocalCommands.ZoomAdvanced:
					interrupt = false;
					break;
				default:
					break;
			}
			return interrupt;
		}

		/// <summary>
		/// Sets Enabled, Checked, Visible and display text for one command from the active view and
		/// from whether advanced zoom is showing its overlay.
		/// </summary>
		public override void UpdateUIClues(Command cmd, IUICommandArgs args)
		{
			if (!IsMyFrameActive)
			{
				ActiveFrame.ZoomCommandHandler.UpdateUIClues(cmd, args); // update for the active frame
				return;
			}

			// With no frame or no active view, this handler's own commands are hidden and disabled
			// and the method stops at once.
			if (mainFrame == null ||
				mainFrame.ActiveView == null)
			{
				if (IsMyCommand(cmd.CommandID))
				{
					cmd.Visible = cmd.Enabled = false;
					return;
				}
				// don't return, some of these commands should be enabled and visible even 
				// there's no view, see below switch cases.
			}

			if (cmd != null)
			{
				switch ((LocalCommands)cmd.CommandID)
				{
					// About-mouse zooms are left with whatever Enabled and Checked state they
					// already carry.
					case LocalCommands.ZoomInAboutMouse:
					case LocalCommands.ZoomOutAboutMouse:
						break;
					// Needs a DrawingView with no advanced overlay. A context-toolbar copy also
					// needs its CommandView flags to contain the active view type, so the
					// PlanView-only toolbar copy is disabled in a Model view.
					case LocalCommands.ZoomBestFit:
						cmd.Enabled = mainFrame.ActiveView != null &&
							mainFrame.ActiveView is DrawingView &&
							advancedZoomActive == null && // disable if advanced zoom it active
							(cmd.MenuCategory != MenuCategories.ContextToolbar ||
							(cmd.CommandView & mainFrame.ActiveView.ViewType) == mainFrame.ActiveView.ViewType);
						break;
					case LocalCommands.ZoomIn:
					case LocalCommands.ZoomOut:
						cmd.Enabled = mainFrame.ActiveView != null &&
							mainFrame.ActiveView is DrawingView && 
							advancedZoomActive == null; // disable if advanced zoom it active
						break;
					case LocalCommands.ZoomPan:
						cmd.Enabled = mainFrame.ActiveView != null &&
							mainFrame.ActiveView is DrawingView &&
							advancedZoomActive == null && // disable if advanced zoom it active
							(cmd.MenuCategory != MenuCategories.ContextToolbar ||
							(cmd.CommandView & mainFrame.ActiveView.ViewType) == mainFrame.ActiveView.ViewType);
						// Pan acts as a toggle, so it shows checked for as long as it is the
						// current command.
						cmd.Checked = (LocalCommands)cmd.CommandID == currentCommand;
						// A ProjectionView shows the PanCommandForPITO string as the label; every
						// other view shows PanCommand.
						cmd.DisplayNameID = (mainFrame.ActiveView is ProjectionView) ?
							Daldaren.LocalizedStrings.Strings.ID.PanCommandForPITO : Daldaren.LocalizedStrings.Strings.ID.PanCommand;
						break;
					case LocalCommands.ZoomRectangle:
						// Limited to five view types, with the same no-overlay and context-toolbar
						// rules as pan.
						cmd.Enabled = mainFrame.ActiveView != null && 
							mainFrame.ActiveView is DrawingView &&
							advancedZoomActive == null && // disable if advanced zoom it active
							(mainFrame.ActiveView.ViewType == ViewType.Model ||
							mainFrame.ActiveView.ViewType == ViewType.Erection ||
							mainFrame.ActiveView.ViewType == ViewType.PlanView ||
							mainFrame.ActiveView.ViewType == ViewType.ProjectionView ||
							mainFrame.ActiveView.ViewType == ViewType.MemberPackager) &&
							(cmd.MenuCategory != MenuCategories.ContextToolbar ||
							(cmd.CommandView & mainFrame.ActiveView.ViewType) == mainFrame.ActiveView.ViewType) ? true : false;
						cmd.Checked = (LocalCommands)cmd.CommandID == currentCommand;
						break;
					case LocalCommands.ZoomAdvanced:
						// Unlike the others, this ignores advancedZoomActive, so the command stays
						// enabled while its overlay is up and can be invoked again to cancel. A
						// null ActiveView fails the is test and disables it.
						cmd.Enabled = mainFrame.ActiveView is DrawingView && 
							(mainFrame.ActiveView.ViewType == ViewType.Model ||
							mainFrame.ActiveView.ViewType == ViewType.Erection ||
							mainFrame.ActiveView.ViewType == ViewType.PlanView ||
							mainFrame.ActiveView.ViewType == ViewType.ProjectionView ||
							mainFrame.ActiveView.ViewType == ViewType.MemberPackager);
						cmd.Checked = (LocalCommands)cmd.CommandID == currentCommand;
						break;
					// Enabled only when the active view's zoom stack has an entry behind the
					// current one; the peeked value is only tested for null.
					case LocalCommands.ZoomPrevious:
						cmd.Enabled = false;
						if (mainFrame.ActiveView != null && advancedZoomActive == null)
						{// disable if advanced zoom it active
							object vb = mainFrame.ActiveView.ZoomStack.PeekBack();
							if (vb != null)
							{
								cmd.Enabled = true;
							}
						}
						break;
					case LocalCommands.ZoomNext:
						cmd.Enabled = false;
						if (mainFrame.ActiveView != null && advancedZoomActive == null)
						{// disable if advanced zoom it active
							object vb = mainFrame.ActiveView.ZoomStack.PeekForward();
							if (vb != null)
							{
								cmd.Enabled = true;
							}
						}
						break;
					// Enabled when the job portal reports the selection has a valid view for this
					// view type; the label switches to the plural string when more than one item
					// is selected.
					case LocalCommands.ZoomToSelection:
						cmd.Enabled = false;
						DrawingView dv = mainFrame.ActiveView as DrawingView;
						if (dv != null && dv.ViewRouter.JobPortal().SelectedHasValidViewForDrawing(mainFrame.ActiveView.ViewType))
						{
							cmd.Enabled = true;
							cmd.DisplayName = Strings.Text(Strings.ID.ZoomToSelectedCommand);
							if (mainFrame.ActiveViewRouter.SelectedItemCount > 1)
							{
								cmd.DisplayName = Strings.Text(Strings.ID.ZoomToSelectedCommands);
							}
						}
						break;
					// These are always visible and enabled for any DrawingView, with no overlay or
					// stack checks.
					case LocalCommands.ZoomNavigation:
					case LocalCommands.RotateViewPos:
					case LocalCommands.RotateViewNeg:
					case LocalCommands.MirrorView:
					case LocalCommands.ResetViewTransform:
						cmd.Visible = true;
						cmd.Enabled = mainFrame.ActiveView != null && mainFrame.ActiveView is DrawingView;
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// The handler takes part in every input mode.
		/// </summary>
		public override LormeNix.Settings.InputMode SupportedInputModes => InputMode.AllInputModesSupported;

		/// <summary>
		/// Only LostInputFocus is acted on; every other event returns false.
		/// </summary>
		public override bool InputEvent(UserInput info)
		{
			if (!IsMyFrameActive)
			{
				return ActiveFrame.ZoomCommandHandler.InputEvent(info);
			}

			if (info.EventDetails == UserInput.InputEvent.LostInputFocus)
			{
				// On focus loss, zoom overlays are dropped. If advanced zoom was waiting, the
				// stack steps back one entry and that bookmark is restored, undoing the best fit
				// advanced zoom applied. The command is then aborted, which returns true even
				// without a DrawingView.
				DrawingView draw = mainFrame.ActiveView as DrawingView;
				if (draw != null)
				{
					RemoveZoomOverlays(draw.ViewOverlays);
					advancedZoomActive = null;
					if (currentCommand == LocalCommands.ZoomAdvanced)
					{
						currentCommand = LocalCommands.ZoomPrevious;
						ViewBookmark vb = (ViewBookmark)draw.ZoomStack.GoBack();
						if (vb != null)
						{
							DoBookmarkZoom(draw, vb);
						}
					}
					mainFrame.UpdateUICommands();
				}
				return AbortCommand();
			}
			return false;
		}

		/// <summary>
		/// Matches overlays named "zoomoverlay", the name RouteCommand gives the
		/// AdvancedZoomOverlay. Matches are gathered first and removed in a second pass, so the
		/// collection is not changed while it is being enumerated.
		/// </summary>
		private static void RemoveZoomOverlays(OverlayCollection overlays)
		{
			OverlayCollection overlaysToRemove = new OverlayCollection();
			foreach (DrawingViewOverlay overlay in overlays)
			{
				if (overlay.Name == "zoomoverlay")
				{
					overlaysToRemove.Add(overlay);	// Ok, we'll add to a temporary collection
				}					 
			}
			foreach (DrawingViewOverlay overlay in overlaysToRemove)
			{
				overlays.Remove(overlay);			// Now, remove each of the overlays that were removed from the collection.
			}
		}

		/// <summary>
		/// Always returns true once Cleanup has reset the shared state.
		/// </summary>
		public override bool AbortCommand()
		{
			Cleanup();
			return true;
		}

		/// <summary>
		/// True also when no application frame exists or it has no active view frame, because
		/// ActiveFrame then falls back to this frame.
		/// </summary>
		private bool IsMyFrameActive => ActiveFrame == this.mainFrame;

		private Daldaren.UI.MainFrame ActiveFrame
		{
			get
			{
				if (Daldaren.UI.ApplicationFrame.HasInstance)
				{
					return Daldaren.UI.ApplicationFrame.Instance.ActiveViewFrame ?? this.mainFrame;
				}
				return this.mainFrame;
			}
		}

		/// <summary>
		/// Runs a command on the active DrawingView and records it as currentCommand. It returns
		/// false when the active view is not a DrawingView or the id is not handled here.
		/// </summary>
		public override bool RouteCommand(Command command, ViewType viewType)
		{
			if (!IsMyFrameActive)
			{
				return ActiveFrame.ZoomCommandHandler.RouteCommand(command, viewType);
			}

			bool handled = false;
			DrawingView draw = mainFrame.ActiveView as DrawingView;
			if (draw != null)
			{
				LocalCommands localCommand = (LocalCommands) command.CommandID;
				// Zoom overlays are cleared before every command except an about-mouse zoom while
				// advanced zoom is active; those are refused below, so the overlay must survive
				// them.
				if (currentCommand != LocalCommands.ZoomAdvanced ||
					(localCommand != LocalCommands.ZoomInAboutMouse && localCommand != LocalCommands.ZoomOutAboutMouse))
				{
					RemoveZoomOverlays(draw.ViewOverlays);
				}
				switch(localCommand)
				{
					// Pan toggles: invoking it while it is current aborts it and cleans up the
					// window pan. Otherwise the view starts a window pan, the frame sends mouse
					// events here, and the state waits for a left press.
					case LocalCommands.ZoomPan:
						if (currentCommand == LocalCommands.ZoomPan)
						{
							AbortCommand(); // Have to do this before calling CleanupWindowPan, since it changes the next command step
							handled = true;
							draw.CleanupWindowPan();
						}
						else
						{
							draw.StartWindowPan();
							mainFrame.HandleLocalMouseEvents = true;
							currentCommand = LocalCommands.ZoomPan;
							inputState = ZoomCommandInputState.StartedWindowPan;
							handled = true;
						}
						break;
					case LocalCommands.ZoomToSelection:
						currentCommand = LocalCommands.ZoomToSelection;
						draw.ZoomToSelected(true);
						handled = true;
						break;
					case LocalCommands.ZoomIn:
						currentCommand = LocalCommands.ZoomIn;
						// The about-mouse variants below pass true to the same view methods; these
						// plain zooms pass false.
						draw.ZoomIn(false);
						handled = true;
						break;
					case LocalCommands.ZoomOut:
						currentCommand = LocalCommands.ZoomOut;
						draw.ZoomOut(false);
						handled = true;
						break;
					case LocalCommands.ZoomInAboutMouse:
						// While advanced zoom waits, about-mouse zooms are refused with false,
						// leaving the overlay, stack and state untouched.
						if (currentCommand == LocalCommands.ZoomAdvanced)
						{
							return false;
						}
						currentCommand = LocalCommands.ZoomInAboutMouse;
						draw.ZoomIn(true);
						handled = true;
						break;
					case LocalCommands.ZoomOutAboutMouse:
						if (currentCommand == LocalCommands.ZoomAdvanced)
						{
							return false;
						}
						currentCommand = LocalCommands.ZoomOutAboutMouse;
						draw.ZoomOut(true);
						handled = true;
						break;
					// The bookmark taken after fitting is pushed, making the fitted view an entry
					// ZoomPrevious and ZoomNext can step through.
					case LocalCommands.ZoomBestFit:
						currentCommand = LocalCommands.ZoomBestFit;
						draw.ScaleForBestFit();
						draw.ZoomStack.Add(draw.Bookmark);
						handled = true;
						break;
					case LocalCommands.ZoomAdvanced:
						// A second ZoomAdvanced cancels. If the view was A before, this branch
						// pushed A and then the fitted view B, so GoBack returns A and restores it
						// before the abort.
						if (currentCommand == LocalCommands.ZoomAdvanced)
						{
							advancedZoomActive = null;
							currentCommand = LocalCommands.ZoomPrevious;
							ViewBookmark vb1 = (ViewBookmark)draw.ZoomStack.GoBack();
							if (vb1 != null)
							{
								DoBookmarkZoom(draw, vb1);
							}
							AbortCommand();
							handled = true;
						}
						else
						{
							// The current view is pushed only if it differs from the stack's
							// current entry, so two equal bookmarks are not stacked back to back.
							ViewBookmark vb1 = (ViewBookmark)draw.ZoomStack.PeekCurrent();
							if (!draw.Bookmark.Equals(vb1))
							{
								draw.ZoomStack.Add(draw.Bookmark);
							}
							currentCommand = LocalCommands.ZoomAdvanced;
							inputState = ZoomCommandInputState.AdvancedZoomPendingDecision;
							// The window corners are converted to world coordinates before
							// ScaleForBestFit changes the mapping, so they describe the view as it
							// was; they are handed to the overlay.
							float scale = 1;
							Size size = draw.ClientSize;
							PointF curBottomLeft = draw.DPtoWP(new Point(0, 0));
							PointF curTopRight = draw.DPtoWP(new Point(size.Width, size.Height));

							draw.ScaleForBestFit();
							if (scale == 1)
							{
								AdvancedZoomOverlay overlay = new AdvancedZoomOverlay("zoomoverlay", draw, 1, ViewType.Model,
									draw.ViewRouter.ViewedEntity, curBottomLeft, curTopRight);
								draw.ViewOverlays.Add(overlay);
								advancedZoomActive = overlay;
							}
							draw.ZoomStack.Add(draw.Bookmark);
							// Mouse events are routed here so the next left press in MouseButton
							// turns the pending advanced zoom into a rectangle zoom.
							mainFrame.HandleLocalMouseEvents = true;
							handled = true;
						}
						break;
					// Rectangle zoom also toggles: a second invocation aborts, otherwise it arms
					// the drag and waits for a left press.
					case LocalCommands.ZoomRectangle:
						if (currentCommand == LocalCommands.ZoomRectangle)
						{
							AbortCommand();
							handled = true;
						}
						else
						{
							currentCommand = LocalCommands.ZoomRectangle;
							inputState = ZoomCommandInputState.StartedDragRectangle;
							mainFrame.HandleLocalMouseEvents = true;
							handled = true;
						}
						break;
					// Steps the zoom stack back one entry and applies the bookmark found there to
					// the view.
					case LocalCommands.ZoomPrevious:
						currentCommand = LocalCommands.ZoomPrevious;
						ViewBookmark bvb = draw.ZoomStack.GoBack() as ViewBookmark;
						DoBookmarkZoom(draw, bvb);
						handled = true;
						break;
					case LocalCommands.ZoomNext:
						currentCommand = LocalCommands.ZoomNext;
						ViewBookmark fvb = draw.ZoomStack.GoForward() as ViewBookmark;
						DoBookmarkZoom(draw, fvb);
						handled = true;
						break;
					// Each invocation turns the view by 10 through ViewRotation and redraws;
					// RotateViewNeg subtracts the same step.
					case LocalCommands.RotateViewPos:
						currentCommand = LocalCommands.RotateViewPos;
						draw.ViewRotation += 10; // Counter clockwise
						draw.DoRefresh();
						handled = true;
						break;
					case LocalCommands.RotateViewNeg:
						currentCommand = LocalCommands.RotateViewNeg;
						draw.ViewRotation -= 10; // Clockwise
						draw.DoRefresh();
						handled = true;
						break;
					// Only the Y sign flips. From the reset value (1, -1) a mirror gives (1, 1),
					// and a second mirror returns (1, -1).
					case LocalCommands.MirrorView:
						currentCommand = LocalCommands.MirrorView;
						draw.ViewSign = new PointF(draw.ViewSign.X, -draw.ViewSign.Y);
						draw.DoRefresh();
						handled = true;
						break;
					// Rotation returns to 0 and the sign to (1, -1) whatever rotations or mirrors
					// came before.
					case LocalCommands.ResetViewTransform:
						currentCommand = LocalCommands.ResetViewTransform;
						draw.ViewRotation = 0;
						draw.ViewSign = new PointF(1, -1);
						draw.DoRefresh();
						handled = true;
						break;
					default:
						break;
				}
			}
			return handled;
		}

		/// <summary>
		/// Because currentCommand is static, this reports a command started through any frame's
		/// handler, not just this one.
		/// </summary>
		public override bool HasActiveCommand()
		{
			if (!IsMyFrameActive)
			{
				return ActiveFrame.ZoomCommandHandler.HasActiveCommand();
			}

			return currentCommand != LocalCommands.NoCommand;
		}

		/// <summary>
		/// A null view is ignored; the bookmark is assigned as given.
		/// </summary>
		private void DoBookmarkZoom( DrawingView view, ViewBookmark vb)
		{
			if (view != null)
			{
				view.Bookmark = vb;
			}
		}

		/// <summary>
		/// Created once and reused, so every subcommand and context command AddCommands attaches
		/// lands on the same parent object.
		/// </summary>
		private Command ZoomNavigationCommand
		{
			get
			{
				if (null == zoomNavigationCommand)
				{
					CommandDefinition def = new CommandDefinition(
						(int)LocalCommands.ZoomNavigation,
						LocalCommands.ZoomNavigation.ToString(),
						GroupZoomID,
						Strings.ID.ZoomExtents,
						"ui.zoom_value.ico");
					zoomNavigationCommand = new Command(def,
						ViewType.Layout |
						ViewType.ElevationView |
						ViewType.Erection |
						ViewType.LoadViewMemberList |
						ViewType.MemberPackager |
						ViewType.MemberPackagerSpreadSheet |
						ViewType.Model |
						ViewType.NailFootprint |
						ViewType.PlanView |
						ViewType.ProjectionView |
						ViewType.ProjectionView |
						ViewType.PITO,
						MenuCategories.MainBar, 
						BarCategories.CommonItems, 3, 0);
				}
				return zoomNavigationCommand;
			}
		}

		/// <summary>
		/// Each definition is built once and reused for several Command objects, one per placement.
		/// These are main-bar subcommands of the navigation group, context-menu commands on the
		/// group, and PlanView context-toolbar copies added straight to AllValidCommands. The group
		/// itself is registered last, after everything is attached.
		/// </summary>
		public override void AddCommands()
		{
			Command command = null;

			// Shared set of four view types for most commands; best fit and the navigation group
			// use a wider set.
			ViewType viewTypes = ViewType.Model | ViewType.Erection | ViewType.PlanView | ViewType.ProjectionView;

			CommandDefinition advancedZoom = new CommandDefinition((int)LocalCommands.ZoomAdvanced,
				LocalCommands.ZoomAdvanced.ToString(), ZoomAdvancedID, Strings.ID.ZoomAdvancedCommand, "ui.zoomadvanced.ico");
			command = new Command(advancedZoom, viewTypes, MenuCategories.MainBar, BarCategories.CommonItems, 3, 12);
			command.AddShortcut(ShortcutPicker.ValidShortcuts.None);
			ZoomNavigationCommand.SubCommands.Add(command);
			command.SupportedInputModes = InputMode.AllInputModesSupported;

			CommandDefinition rectZoom = new CommandDefinition((int)LocalCommands.ZoomRectangle,
				LocalCommands.ZoomRectangle.ToString(), ZoomRectangleID, Strings.ID.ZoomCommandWindow, "ui.zoomwindow.ico");
			command = new Command(rectZoom, viewTypes, MenuCategories.MainBar, BarCategories.CommonItems, 3, 2);
			command.AddShortcut(ShortcutPicker.ValidShortcuts.None);
			ZoomNavigationCommand.SubCommands.Add(command);
			command.SupportedInputModes = InputMode.AllInputModesSupported;

			CommandDefinition zoomBestFit = new CommandDefinition((int)LocalCommands.ZoomBestFit,
				LocalCommands.ZoomBestFit.ToString(), ZoomBestFitID, Strings.ID.ZoomCommandBestFit, "ui.zoom_fit.ico");
			command = new Command(zoomBestFit, ViewType.Layout |
				ViewType.ElevationView |
				ViewType.Erection |
				ViewType.LoadViewMemberList |
				ViewType.MemberPackager |
				ViewType.MemberPackagerSpreadSheet |
				ViewType.Model |
				ViewType.NailFootprint |
				ViewType.PlanView |
				ViewType.ProjectionView |
				ViewType.ProjectionView |
				ViewType.PITO,
				MenuCategories.MainBar, BarCategories.CommonItems, 3, 0);
			command.AddShortcut(ShortcutPicker.ValidShortcuts.None);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			ZoomNavigationCommand.SubCommands.Add(command);

			CommandDefinition zoomPrevious = new CommandDefinition((int)LocalCommands.ZoomPrevious,
				LocalCommands.ZoomPrevious.ToString(), ZoomPreviousID, Strings.ID.ZoomCommandPrevious, "ui.zoomprevious.ico");
			command = new Command(zoomPrevious, viewTypes, MenuCategories.MainBar, BarCategories.CommonItems, 3, 8);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			ZoomNavigationCommand.SubCommands.Add(command);

			CommandDefinition zoomNext = new CommandDefinition((int)LocalCommands.ZoomNext,
				LocalCommands.ZoomNext.ToString(), ZoomNextID, Strings.ID.ZoomCommandNext, "ui.zoomnext.ico");
			command = new Command(zoomNext, viewTypes, MenuCategories.MainBar, BarCategories.CommonItems, 3, 9);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			ZoomNavigationCommand.SubCommands.Add(command);

			// Not used anywhere, but we still need this for context menu to work.  No Toolbar for this.
			CommandDefinition panZoom = new CommandDefinition((int)LocalCommands.ZoomPan,
				LocalCommands.ZoomPan.ToString(), PanID, Strings.ID.PanCommand, "ui.pan.ico");
			command = new Command(panZoom, viewTypes, MenuCategories.MainBar, BarCategories.CommonItems, 3, 10);
			// Pan takes the Ctrl and Pan_MenuItem shortcut flags; the context-menu and toolbar
			// copies below repeat them.
			command.AddShortcut(ShortcutPicker.ValidShortcuts.Ctrl | ShortcutPicker.ValidShortcuts.Pan_MenuItem);
			command.AllowCommandToBeDisplayed = false;// don't let users see this command form menu or toolbar
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			ZoomNavigationCommand.SubCommands.Add(command);

// The rotate, mirror and reset commands are registered only when HideFeaturesUnderConsideration is
// true. Each uses the UnderConstruction string id, then sets DisplayName to fixed English text.
if (Daldaren.Security.SecurityChecker.HideFeaturesUnderConsideration)
{
			command = new Command(new CommandDefinition((int)LocalCommands.RotateViewPos,
				LocalCommands.RotateViewPos.ToString(), new Guid("82D015DD-1B12-415D-B0C5-9D9AFEE25E92"), Strings.ID.UnderConstruction,  "underConstruction.ico"),
				viewTypes, MenuCategories.MainBar, BarCategories.CommonItems, 3, 10);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			command.DisplayName = "Rotate View 10°";
			ZoomNavigationCommand.SubCommands.Add(command);

			command = new Command(new CommandDefinition((int)LocalCommands.RotateViewNeg,
				LocalCommands.RotateViewNeg.ToString(), new Guid("BD4CE468-00E6-44F9-80D7-BDB17C6F74F6"),Strings.ID.UnderConstruction, "underConstruction.ico"),
				viewTypes, MenuCategories.MainBar, BarCategories.CommonItems, 3, 10);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			command.DisplayName = "Rotate View -10°";
			ZoomNavigationCommand.SubCommands.Add(command);

			command = new Command(new CommandDefinition((int)LocalCommands.MirrorView,
				LocalCommands.MirrorView.ToString(), new Guid("7DA4543A-80DD-4E3C-9E9E-F6974F765AC4"), Strings.ID.UnderConstruction, "underConstruction.ico"),
				viewTypes, MenuCategories.MainBar, BarCategories.CommonItems, 3, 10);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			command.DisplayName = "Mirror View";
			ZoomNavigationCommand.SubCommands.Add(command);

			command = new Command(new CommandDefinition((int)LocalCommands.ResetViewTransform,
				LocalCommands.ResetViewTransform.ToString(), new Guid("682D827D-FC70-444E-A1F5-365C7B2F3D3C"), Strings.ID.UnderConstruction, "underConstruction.ico"),
				viewTypes, MenuCategories.MainBar, BarCategories.CommonItems, 3, 10);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			command.DisplayName = "Reset View Transform";
			ZoomNavigationCommand.SubCommands.Add(command);
}

			// Context-menu copy of the rectangle zoom built from the same definition as the
			// main-bar one.
			command = new Command(rectZoom, viewTypes, MenuCategories.Context, BarCategories.All, 3, 6);
			command.AddShortcut(ShortcutPicker.ValidShortcuts.None);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			ZoomNavigationCommand.ContextCommands.Add(command);

			// PlanView-only context-toolbar copy; the CommandView check in UpdateUIClues keeps it
			// disabled in other view types.
			command = new Command(rectZoom, ViewType.PlanView, MenuCategories.ContextToolbar, BarCategories.All, -2, 1);
			command.AddShortcut(ShortcutPicker.ValidShortcuts.None);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			AllValidCommands.Add(command);

			command = new Command(zoomBestFit, ViewType.Layout |
				ViewType.ElevationView |
				ViewType.Erection |
				ViewType.LoadViewMemberList |
				ViewType.MemberPackager |
				ViewType.MemberPackagerSpreadSheet |
				ViewType.Model |
				ViewType.NailFootprint |
				ViewType.PlanView |
				ViewType.ProjectionView |
				ViewType.ProjectionView |
				ViewType.PITO,
				MenuCategories.Context, BarCategories.All, 3, 7);
			command.AddShortcut(ShortcutPicker.ValidShortcuts.None);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			ZoomNavigationCommand.ContextCommands.Add(command);

			command = new Command(zoomBestFit, ViewType.PlanView, MenuCategories.ContextToolbar, BarCategories.All, -2, 2);
			command.AddShortcut(ShortcutPicker.ValidShortcuts.None);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			AllValidCommands.Add(command);

			command = new Command(zoomPrevious, viewTypes, MenuCategories.Context, BarCategories.All, 3, 8);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			ZoomNavigationCommand.ContextCommands.Add(command);

			command = new Command(zoomNext, viewTypes, MenuCategories.Context, BarCategories.All, 3, 9);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			ZoomNavigationCommand.ContextCommands.Add(command);

			command = new Command(panZoom, viewTypes, MenuCategories.Context, BarCategories.All, 3, 10);
			command.AddShortcut(ShortcutPicker.ValidShortcuts.Ctrl | ShortcutPicker.ValidShortcuts.Pan_MenuItem);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			ZoomNavigationCommand.ContextCommands.Add(command);

			command = new Command(panZoom, ViewType.PlanView, MenuCategories.ContextToolbar, BarCategories.All,
				-1, 0);
			command.AddShortcut(ShortcutPicker.ValidShortcuts.Ctrl | ShortcutPicker.ValidShortcuts.Pan_MenuItem);
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			AllValidCommands.Add(command);


			// Zoom to selection has no main-bar entry: it appears only on the context toolbar of
			// Model and PITO views, grouped under "ZoomTo".
			command = new Command(new CommandDefinition((int)LocalCommands.ZoomToSelection, 
				LocalCommands.ZoomToSelection.ToString(), new Guid("FA8728DD-084D-4D89-91BD-D902BDECC411"), Strings.ID.ZoomToSelectionCommand,
				"ui.zoom_value.ico"),
				ViewType.Model | ViewType.PITO,
				MenuCategories.ContextToolbar, BarCategories.All, -2, 0);
			command.ContextMenuGroupingType = @"ZoomTo";
			command.SupportedInputModes = InputMode.AllInputModesSupported;
			AllValidCommands.Add(command);

			AllValidCommands.Add(ZoomNavigationCommand);
		}

		/// <summary>
		/// Claims every mouse move while any command is current, without acting on it.
		/// </summary>
		public override bool MouseMove(UserInput info)
		{
			if (!IsMyFrameActive)
			{
				return ActiveFrame.ZoomCommandHandler.MouseMove(info);
			}

			return currentCommand != LocalCommands.NoCommand;
		}

		/// <summary>
		/// Drives the interactive drags from left-button presses and releases. It returns true only
		/// when a press or release changed the drag.
		/// </summary>
		public override bool MouseButton(UserInput info)
		{
			if (!IsMyFrameActive)
			{
				return ActiveFrame.ZoomCommandHandler.MouseButton(info);
			}

			bool bReturn = false;
			DrawingView draw;
			switch (currentCommand)
			{
				case LocalCommands.ZoomPan:
					draw = mainFrame.ActiveView as DrawingView;
					if (draw != null)
					{
						// A press in the armed state starts dragging; a release ends the drag and
						// rearms the state, so another pan can follow without invoking the command
						// again.
						if (inputState == ZoomCommandInputState.StartedWindowPan && info.LeftButtonDown)
						{
							inputState = ZoomCommandInputState.DoingWindowPan;
							draw.DoWindowPan();
							bReturn = true;
						}
						else if (inputState == ZoomCommandInputState.DoingWindowPan && info.LeftButtonUp)
						{
							draw.EndWindowPan();
							inputState = ZoomCommandInputState.StartedWindowPan;
							bReturn = true;
						}
					}
					break;
				case LocalCommands.ZoomRectangle:
				case LocalCommands.ZoomAdvanced:
					// Rectangle zoom always continues. Advanced zoom becomes a rectangle zoom only
					// on a left press in a supported view; any other button leaves it waiting.
					if (currentCommand == LocalCommands.ZoomRectangle ||
						(mainFrame.ActiveView is DrawingView && 
						(info.ViewType == ViewType.Model |
						info.ViewType == ViewType.Erection |
						info.ViewType == ViewType.PlanView |
						mainFrame.ActiveView.ViewType == ViewType.ProjectionView |
						mainFrame.ActiveView.ViewType == ViewType.MemberPackager) && 
						info.LeftButtonDown))
					{
						currentCommand = LocalCommands.ZoomRectangle;
					}
					else
					{
						break;
					}
					draw = mainFrame.ActiveView as DrawingView;

					if (draw != null)
					{
						// The overlay is removed as the drag starts, but advancedZoomActive is
						// kept so the release can still use its bounds.
						RemoveZoomOverlays(draw.ViewOverlays);
						if (info.ViewType == ViewType.Model |
							info.ViewType == ViewType.Erection |
							info.ViewType == ViewType.PlanView |
							mainFrame.ActiveView.ViewType == ViewType.ProjectionView |
							mainFrame.ActiveView.ViewType == ViewType.MemberPackager)
						{
							// The press shows the interactive rectangle cursor anchored at the
							// press point in world coordinates and stores that point in
							// startPoint.
							if (info.LeftButtonDown)
							{
								draw.InteractiveCursor.Visible = true;
								draw.InteractiveCursor.ShowOnlyInclusiveBoxes = true;
								draw.InteractiveCursor.CursorType =
									Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.DrawType.dtRectangle;
								draw.InteractiveCursor.WorldPointStart = startPoint = draw.DPtoWP(new Point((int)info.Point.X, (int)info.Point.Y));
								inputState = ZoomCommandInputState.DoingDragRectangle;
								bReturn = true;
							}
							else if (info.LeftButtonUp && inputState == ZoomCommandInputState.DoingDragRectangle)
							{
								PointF endPoint = draw.DPtoWP(new Point((int)info.Point.X, (int)info.Point.Y));
								float left = Math.Min(startPoint.X, endPoint.X);
								float top = Math.Min(startPoint.Y, endPoint.Y);
								SizeF size = new SizeF(Math.Abs(startPoint.X - endPoint.X), Math.Abs(startPoint.Y - endPoint.Y));
								RectangleF zoomArea = new RectangleF(new PointF(left, top), size);
								BaseView bv = mainFrame.ActiveView;
								bool valid = ValidZoomSize(bv, zoomArea);
								// A too-small drag after advanced zoom becomes an overlay-sized
								// area centred on the rectangle's location. With overlay bounds of
								// 100 by 60 and location (10, 20), the result is (-40, -10) with
								// size 100 by 60. A plain click lands here with its click point as
								// the location.
								if (!valid && advancedZoomActive != null)
								{
									PointF center = zoomArea.Location;
									RectangleF rect = advancedZoomActive.Bounds;
									zoomArea = new RectangleF(new PointF(center.X - 0.5f * rect.Width, center.Y - 0.5f * rect.Height), 
										new SizeF(rect.Width, rect.Height));
									advancedZoomActive = null;
									valid = true;
								}
								else
								{
									valid = ValidZoomSize(bv, zoomArea);
								}
								if (valid)
								{
									mainFrame.UpdateActiveViewZoom(zoomArea);
								}
								// Whether or not the view zoomed, the state returns to None, so
								// GetNextCommandStep reports the command complete and cleans up.
								inputState = ZoomCommandInputState.None;
								bReturn = true;
							}
						}
					}
					break;
				default:
					break;
			}
			return bReturn;
		}

		/// <summary>
		/// A null view is never valid. Both sides must be strictly larger than the limit, so a
		/// zero-size click fails whenever the limit is positive.
		/// </summary>
		private static bool ValidZoomSize(BaseView activeView, RectangleF zoomArea)
		{
			bool valid = false;
			if (activeView != null)
			{
				if (activeView is LayoutSheetView)
				{	// Layout view is not a DrawingView, so it must be treated differently just to be safe.
					// No zoom allowed on layout view that is smaller than 1 inch in any direction.
					float value = activeView.ViewRouter.Units.DistanceToInternal(1, LengthUnits.Inches);
					if (zoomArea.Width > value && zoomArea.Height > value)
					{
						valid = true;
					}
				}
				else
				{ // No zoom allowed smaller than 1/2 inch in any direction.
					// Other views compare each side with half the internal length returned for one
					// HalfInch unit.
					float value = activeView.ViewRouter.Units.DistanceToInternal(1, LengthUnits.HalfInch);
					if (zoomArea.Width > value / 2 && zoomArea.Height > value / 2)
					{
						valid = true;
					}
				}
			}
			return valid;
		}

		/// <summary>
		/// Sets the prompt and cursor for the current step, and finishes commands that have no
		/// further step.
		/// </summary>
		public override CommandStep GetNextCommandStep()
		{
			if (!IsMyFrameActive)
			{
				return ActiveFrame.ZoomCommandHandler.GetNextCommandStep();
			}

			CommandStep step = new CommandStep();
			switch (currentCommand)
			{
				case LocalCommands.ZoomPan:
					// An armed pan shows the hand cursor and asks for a start point; while
					// dragging only the prompt changes. Any other pan state yields an empty step.
					if (inputState == ZoomCommandInputState.StartedWindowPan)
					{
						mainFrame.ActiveView.Cursor = Cursors.Hand;
						step.Prompt = Strings.Text(Strings.ID.SelectStartingLocationCommand);
					}
					else if (inputState == ZoomCommandInputState.DoingWindowPan)
					{
						step.Prompt = Strings.Text(Strings.ID.DraggingToPan);
					}
					break;
				case LocalCommands.ZoomRectangle:
					// After a rectangle release, the state is None, so the step is marked Complete
					// and Cleanup runs. Before and during the drag, the arrow cursor and drag
					// prompt are shown.
					if (inputState == ZoomCommandInputState.None)
					{
						step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
						Cleanup();
					}
					else
					{
						mainFrame.ActiveView.Cursor = Cursors.Arrow;
						step.Prompt = Strings.Text(Strings.ID.DraggingZoomArea);
					}
					break;
				case LocalCommands.ZoomAdvanced:
					// Advanced zoom gives a prompt only while waiting for its decision.
					if(inputState == ZoomCommandInputState.AdvancedZoomPendingDecision)
					{
						step.Prompt = Strings.Text(Strings.ID.AdvancedZoomPrompt);
					}
					break;
				default:
					// One-shot commands such as zoom in, best fit, previous, next and the view
					// transforms, as well as NoCommand, are reset here.
					Cleanup();
					break;
			}
			return step;
		}

		/// <summary>
		/// Command-specific teardown is chosen from currentCommand, so this must run before
		/// currentCommand is changed elsewhere.
		/// </summary>
		private void Cleanup()
		{
			DrawingView draw = mainFrame.ActiveView as DrawingView;
			if (draw != null)
			{
				if (currentCommand == LocalCommands.ZoomAdvanced)
				{
					RemoveZoomOverlays(draw.ViewOverlays);
				}
				// A drag in progress is ended first. The window pan started on the view is always
				// cleaned up.
				if (currentCommand == LocalCommands.ZoomPan)
				{
					if (inputState == ZoomCommandInputState.DoingWindowPan)
					{
						draw.EndWindowPan();
					}
					draw.CleanupWindowPan();
				}
				// Hides the rectangle cursor and resets ShowOnlyInclusiveBoxes, both of which
				// MouseButton set on press.
				if (currentCommand == LocalCommands.ZoomRectangle)
				{
					draw.InteractiveCursor.Visible = false;
					draw.InteractiveCursor.ShowOnlyInclusiveBoxes = false;
				}
			}
			// The shared reset runs even when the active view is not a DrawingView: default
			// cursor, no local mouse routing, and both statics back to their idle values.
			advancedZoomActive = null;
			if (mainFrame.ActiveView != null)
			{
				mainFrame.ActiveView.Cursor = Cursors.Default;
			}
			mainFrame.HandleLocalMouseEvents = false;
			currentCommand = LocalCommands.NoCommand;
			inputState = ZoomCommandInputState.None;
		}

		/// <summary>
		/// Always false; none of these commands acts on step results.
		/// </summary>
		public override bool CommandStepUserResults(Daldaren.Shared.CommandStep step)
		{
			return false; // no further actions at this point.
		}

		/// <summary>
		/// Name comes from the StatusModelZoom string.
		/// </summary>
		public override string GetFriendlyName()
		{
			return Strings.Text(Strings.ID.StatusModelZoom);
		}
	}
}
