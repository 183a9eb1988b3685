/*
 * Provides interactive point, polyline, area and line-selection input: it registers the
 * directional navigation command tree, seeds the starting point of an input run, and sends mouse
 * events to handlers chosen by currentCommand. CreateStartPoint and PresetLineArray set the
 * starting point and the first segment, then move currentCommand to SelectEndPoint or ClickPoint
 * so that the next left click is routed as an end or area point. MouseMove draws cursor and
 * highlight feedback, and MouseButton dispatches clicks. Both read the state fields shared with
 * the class's other partial parts: currentCommand, inputMode, inputState, arcState and
 * splineState. The line-selection helpers work out which end of a picked geometry segment the user
 * meant, from where the selection point lies.
 */
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Interfaces;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using LormeNix.Settings;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.EntityManager.Assistant.InteractiveSelection;

namespace Daldaren.EntityManager.Assistant
{
	// Inside the namespace, so that it is not hidden by the namespace Daldaren.DisplayProperties.
	using DisplayProperties = Daldaren.Shared.DisplayProperties;

	/// <summary>
	/// Handles Up/Down/Left/Right (UDLR) style interactive input: start and end
	/// points, polylines, areas, arcs, splines and line selection.
	/// </summary>
	internal partial class UDLRManager : EntityManagerBase, IUDLRManager, IUDLRManagerInternal
	{
		#region Member Variables
		/// <summary>
		/// Segments chosen during line selection; this part only declares and initialises the list.
		/// </summary>
		private List<LineSeg3D> selectedLines = new List<LineSeg3D>();
		private bool closeInterruptsCommand = true;
		List<LinearInputPoint> linearInputPoints = new List<LinearInputPoint>();
		private bool autoSetCommandComplete = true;
		private bool isInputLinearEntitiesAfterBackSpaceRemoved = true;
		/// <summary>
		/// While false, MouseMove checks pairs of mouse moves to decide when to turn tracing back
		/// on, and MouseButton ignores left clicks except for the Perpendicular, Parallel and
		/// SelectLine commands.
		/// </summary>
		private bool VisibleUDLRCursor = true;
		/// <summary>
		/// Entities created from selected geometry lines; HandleSelectFirstLine appends to this
		/// list as it adds each entity to the current container.
		/// </summary>
		private List<UDLRLinearInputEntity> linearInputEntities = new List<UDLRLinearInputEntity>();
		private string extraUDLRString = "";
		private string firstPrompt = string.Empty;
		private string secondPrompt = string.Empty;
		private string closeUDLRVectorPrompt = string.Empty;
		/// <summary>
		/// Together with udlrInputMin, the defaults allow any value from Units.ToleranceDistance up
		/// to float.MaxValue.
		/// </summary>
		private float udlrInputMax = float.MaxValue;
		private float udlrInputMin = Units.ToleranceDistance;

		/// <summary>
		/// Draw style passed to SetUDLRCursor when a start point is seeded by CreateStartPoint or
		/// PresetLineArray.
		/// </summary>
		private InteractiveCursorPrimitive.DrawType drawType = InteractiveCursorPrimitive.DrawType.LinesFor2D;
		/// <summary>
		/// Defaults to true and is exposed through UDLRRightClickOnEmptyPolylineAborts.
		/// </summary>
		private bool udlrRightClickOnEmptyPolylineAborts = true;

		#endregion

		#region Properties

		public bool UDLRRightClickOnEmptyPolylineAborts {
            get {return udlrRightClickOnEmptyPolylineAborts; }
            set { udlrRightClickOnEmptyPolylineAborts = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The input point collection is bound to the same job portal as the base manager.
        /// </summary>
        public UDLRManager(IJobPortalEx jobPortal) : base(jobPortal)
		{
			inputPoints = new InputPointCollection(jobPortal);
		}

        #endregion

        #region Public Methods

        public override void InitializeManagerDefaults() {}

		/// <summary>
		/// Make it so that point, startPoint, is the current starting point
		/// </summary>
		/// <param name="startPoint"></param>
		public void CreateStartPoint(FPoint startPoint, LineSeg firstLineSeg)
		{
			// The 2D start point is lifted into 3D at Z = 0, and the same 3D value also becomes
			// lastMousePosition.
			Point3D startPoint3D = new Point3D(startPoint, 0);
			// Only LinearByPointMode passes true here; PresetLineArray always passes false.
			bool lineStartMode = inputMode == InputMode.LinearByPointMode;
			UpdateStartingPoint(startPoint3D, lineStartMode, LinearInputPoint.PointStyle.Entity);
			firstPointOfRun = startPoint;
			lastMousePosition = startPoint3D;
			// SelectEndPoint is the default next command, and area mode replaces it below.
			currentCommand = UDLRCommand.SelectEndPoint;
			// A null first segment leaves any earlier veryFirstLinearInputSegment as it was; a
			// non-null one is copied, not kept by reference.
			if (firstLineSeg != null)
			{
                veryFirstLinearInputSegment = new LineSeg(firstLineSeg);
			}
			// In area mode the start point goes straight into workingArea, because the usual
			// point-selection click is skipped; the next click is then handled as ClickPoint.
			if (inputMode == InputMode.AreaMode)
			{
				workingArea.AddPoint(startingPoint);//Add this point in because we are bypassing point selection
				SetUDLRCursor((PointF)StartingPoint, drawType, true, true);
				currentCommand = UDLRCommand.ClickPoint;
				inputState = InputState.Done;
			}
			else if (inputMode == InputMode.LinearByPointMode)
			{
				// In modes other than area and LinearByPointMode no cursor is set and inputState
				// keeps its earlier value.
				SetUDLRCursor((PointF)StartingPoint, drawType, true, true);
				currentCommand = UDLRCommand.SelectEndPoint;
				inputState = InputState.Done;
			}
		}

		/// <summary>
		/// Make the array, Points, the current polyline.  And, make
		/// its last point the current startpoint
		/// </summary>
		public void PresetLineArray(Point3DArray points)
		{
			// Any other input mode ignores the preset array completely.
			if (inputMode != InputMode.LinearByPointMode)
				return ;
			int calcLabel = points.Count;
			// An empty array returns at once and leaves the current polyline and starting point
			// unchanged.
			if (calcLabel < 1)
				return ;
			// The last point becomes the new starting point, so drawing continues from the end of
			// the preset polyline.
			int i = calcLabel - 1;		// Index off last point
            // Existing input points are replaced, not appended to; every preset point is stored
            // with the Entity style.
            LinearInputPoints.Clear();
            foreach(Point3D pt in points)
            {
                LinearInputPoints.Add(new LinearInputPoint(pt.Point2D(), LinearInputPoint.PointStyle.Entity));             
			}
            // Example: for points (0,0), (10,0), (10,5) the starting point becomes (10,5) and the
            // first segment becomes (0,0)-(10,0).
            FPoint newStartPoint = points[i].Point2D();
            UpdateStartingPoint(new Point3D(newStartPoint, 0), false, LinearInputPoint.PointStyle.Entity);
            firstPointOfRun = StartingPoint;
			LineSeg firstLine;
			// A single-point array gives a zero-length first segment from that point to itself.
			if (i > 0)
				firstLine = new LineSeg(points[0].Point2D(), points[1].Point2D());
			else
				firstLine = new LineSeg(points[0].Point2D(), points[0].Point2D());
			veryFirstLinearInputSegment = firstLine;
            SetUDLRCursor((PointF)StartingPoint, drawType, true, true);
			currentCommand = UDLRCommand.SelectEndPoint;
			inputState = InputState.Done;
		}

		/// <summary>
		/// Define the commands
		/// </summary>
		public override void AddCommands()
		{
			// The parent NAV command only holds the sub commands: it is hidden from display and
			// defined for the Plan view only, while each child is defined for the four views in
			// allViewsExceptBlank.
			Command UDLRNAV = new Command(new CommandDefinition((int)UDLRCommand.NAV, "NavCmd", new Guid("B07C9BE5-E3EE-46C8-9AF9-D97073C5C2AB"), Strings.ID.NAV_Name, string.Empty), ViewType.Plan, MenuCategories.Health, BarCategories.All, 30, 0);
			UDLRNAV.AllowCommandToBeDisplayed = false;
			UDLRNAV.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;

			// Combines the Plan, Elevation, References and ThreeD view flags.
			ViewType allViewsExceptBlank = ViewType.Plan | ViewType.Elevation | ViewType.References | ViewType.ThreeD;

			// Each of the eight direction commands gets a Ctrl shortcut and its Shift+Ctrl
			// variant; the final constructor argument goes up by one for each sub command, from 0
			// to 15.
			Command goUp = new Command(new CommandDefinition((int)UDLRCommand.Up, UDLRCommand.Up.ToString(), new Guid("6C53477E-92ED-4798-B2FB-8ED6BD673944"), Strings.ID.UDLR_GoUp, @"UDLR.goUp.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 0);
			goUp.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Ctrl_I);
			goUp.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Shift_Ctrl_I);
			goUp.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;
			UDLRNAV.SubCommands.Add(goUp);

			Command goDown = new Command(new CommandDefinition((int)UDLRCommand.Down, UDLRCommand.Down.ToString(), new Guid("84499D19-65D5-49f2-B4FD-67B01D6E4B60"), Strings.ID.UDLR_GoDown, @"UDLR.goDown.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 1);
			goDown.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Ctrl_M);
			goDown.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Shift_Ctrl_M);
			goDown.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;
			UDLRNAV.SubCommands.Add(goDown);

			Command goLeft = new Command(new CommandDefinition((int)UDLRCommand.Left, UDLRCommand.Left.ToString(), new Guid("4FB71E9E-C710-4f4f-8046-E52EF6DC2A30"), Strings.ID.UDLR_GoLeft, @"UDLR.goLeft.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 2);
			goLeft.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Ctrl_J);
			goLeft.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Shift_Ctrl_J);
			goLeft.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;
			UDLRNAV.SubCommands.Add(goLeft);

			Command goRight = new Command(new CommandDefinition((int)UDLRCommand.Right, UDLRCommand.Right.ToString(), new Guid("C997D3B0-DD9F-4298-AC85-5E6179AD2248"), Strings.ID.UDLR_GoRight, @"UDLR.goRight.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 3);
			goRight.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Ctrl_K);
			goRight.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Shift_Ctrl_K);
			goRight.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;
			UDLRNAV.SubCommands.Add(goRight);

			Command goNW = new Command(new CommandDefinition((int)UDLRCommand.NW, UDLRCommand.NW.ToString(), new Guid("72D5C565-BD98-42c4-B1F1-707598BC7A08"), Strings.ID.UDLR_GoNW, @"UDLR.goNorthWest.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 4);
			goNW.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Ctrl_Y);
			goNW.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Shift_Ctrl_Y);
			goNW.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;
			UDLRNAV.SubCommands.Add(goNW);

			Command goNE = new Command(new CommandDefinition((int)UDLRCommand.NE, UDLRCommand.NE.ToString(), new Guid("C98E970E-3E70-4163-9666-CBAFC14A2453"), Strings.ID.UDLR_GoNE, @"UDLR.goNorthEast.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 5);
			goNE.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Ctrl_U);
			goNE.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Shift_Ctrl_U);
			goNE.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;
			UDLRNAV.SubCommands.Add(goNE);

			Command goSW = new Command(new CommandDefinition((int)UDLRCommand.SW, UDLRCommand.SW.ToString(), new Guid("CDF2B81E-EABB-4adf-A712-DB8A010C4024"), Strings.ID.UDLR_GoSW, @"UDLR.goSouthWest.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 6);
			goSW.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.U);
			goSW.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Shift_U);
			goSW.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;
			UDLRNAV.SubCommands.Add(goSW);

			Command goSE = new Command(new CommandDefinition((int)UDLRCommand.SE, UDLRCommand.SE.ToString(), new Guid("AFD1729A-F1B6-4e69-BE7C-0DE4E494BDB6"), Strings.ID.UDLR_GoSE, @"UDLR.goSouthEast.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 7);
			goSE.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.I);
			goSE.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Shift_I);
			goSE.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;
			UDLRNAV.SubCommands.Add(goSE);

			// Close gets one shortcut only, with no Shift variant.
			Command goClose = new Command(new CommandDefinition((int)UDLRCommand.Close, UDLRCommand.Close.ToString(), new Guid("A5C84BED-83C3-4895-B5B1-5C0C5B98734F"), Strings.ID.UDLR_COMMAND_CLOSE, @"UDLR.close.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 8);
			goClose.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Ctrl_P);
			goClose.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;
			UDLRNAV.SubCommands.Add(goClose);

			// Parallel, Perpendicular, Curve and SkipGap leave RakeElevation out of their
			// supported input modes; the other sub commands include it.
			Command parallel = new Command(new CommandDefinition((int)UDLRCommand.Parallel, UDLRCommand.Parallel.ToString(), new Guid("5E9D886F-4F35-41b9-A638-6297B7F64107"), Strings.ID.UDLR_COMMAND_PARALLEL, @"UDLR.parallel.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 9);//no shortcut
			parallel.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Unassigned);
			parallel.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard;
			UDLRNAV.SubCommands.Add(parallel);

			Command perpendicular = new Command(new CommandDefinition((int)UDLRCommand.Perpendicular, UDLRCommand.Perpendicular.ToString(), new Guid("1C6194A1-9A04-43ff-BE4A-F9DCE7C3A9F4"), Strings.ID.UDLR_COMMAND_PERPENDICULAR, @"UDLR.Perpendicular.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 10);//no shortcut
			perpendicular.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Unassigned);
			perpendicular.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard;
			UDLRNAV.SubCommands.Add(perpendicular);

			Command extend = new Command(new CommandDefinition((int)UDLRCommand.Extend, UDLRCommand.Extend.ToString(), new Guid("C7C5AC83-6951-4bfb-A31A-65870A63C561"), Strings.ID.UDLR_COMMAND_EXTEND, @"UDLR.Extend.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 11);//no shortcut
			extend.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Unassigned);
			extend.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;
			UDLRNAV.SubCommands.Add(extend);

			Command curve = new Command(new CommandDefinition((int)UDLRCommand.Curve, UDLRCommand.Curve.ToString(), new Guid("C09770FC-F9C3-4abc-A716-99FAB4650290"), Strings.ID.UDLR_COMMAND_CURVE, @"UDLR.Curve.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 12);//no shortcut
			curve.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Unassigned);
			curve.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard;
			UDLRNAV.SubCommands.Add(curve);

			Command angleDistance = new Command(new CommandDefinition((int)UDLRCommand.AngleDistance, UDLRCommand.AngleDistance.ToString(), new Guid("4BCC1B9B-FD1B-41e5-8CA8-C2B8FACEF83C"), Strings.ID.UDLR_COMMAND_ANGLE_DISTANCE, @"UDLR.AngleDistance.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 13);//no shortcut
			angleDistance.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Unassigned);
			angleDistance.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;
			UDLRNAV.SubCommands.Add(angleDistance);

			Command XY = new Command(new CommandDefinition((int)UDLRCommand.XY, UDLRCommand.XY.ToString(), new Guid("F1D882EB-6DF5-4363-B790-10236F965B35"), Strings.ID.UDLR_COMMAND_XY, @"UDLR.XY.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 14);//no shortcut
			XY.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.Unassigned);
			XY.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation;
			UDLRNAV.SubCommands.Add(XY);

			// SkipGap is the only non-direction sub command with an assigned shortcut; Parallel
			// through XY are given Unassigned.
			Command gapFill = new Command(new CommandDefinition((int)UDLRCommand.SkipGap, UDLRCommand.SkipGap.ToString(), new Guid("D1CED131-F778-4475-B9B4-D1958C7ADCB7"), Strings.ID.UDLR_COMMAND_SKIP_GAP, @"UDLR.SkipGap.ico"), allViewsExceptBlank, MenuCategories.Health, BarCategories.All, 0, 15);
			gapFill.AddShortcut(DisplayProperties.ShortcutPicker.ValidShortcuts.SkipGap);
			gapFill.SupportedInputModes = StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard;
			UDLRNAV.SubCommands.Add(gapFill);

			// Only the parent is registered; the sub commands are reached through its SubCommands
			// list.
			this.AllValidCommands.Add(UDLRNAV);
		}

		public override void AddSubEntityManagers()
		{
			// The interactive selection and heads-up cursor managers are created here and
			// registered as assistant managers of this manager.
			interactiveSelectionManager = InteractiveSelectionFactory.NewInstance(this.JobPortal);
			this.AssistantManagers.Add(interactiveSelectionManager);
			headsUpCursorMgr = new HeadsUpCursorManager(JobPortal);
			this.AssistantManagers.Add(headsUpCursorMgr);
		}

		public override LormeNix.Settings.InputMode SupportedInputModes
		{
			// The same three mode flags given to most of the sub commands.
			get { return StructureInputMode.ReleaseGrouping | LormeNix.Settings.InputMode.Standard | StructureInputMode.RakeElevation; }
		}

		/// <summary>
		/// Mouse Move Event Handler
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		public override bool MouseMove(UserInput info)
		{
			// Returns true only when a branch below reports that it handled the move; with
			// NoCommand it returns false at once.
			bool useThis = false;
			if (currentCommand == UDLRCommand.NoCommand)
			{
				return useThis;
			}
			else if (currentCommand == UDLRCommand.SelectArc && arcState == ArcState.ThirdPoint)
			{
				if (arcState == ArcState.ThirdPoint)
				{
					useThis = MouseMove_ArcSelectThirdPoint(info);
				}
			}
			else if (currentCommand == UDLRCommand.SelectSpline && splineState == SplineState.NextPoint)
			{
				if (splineState == SplineState.NextPoint)
				{
					useThis = MouseMove_SplineNextPoint(info);
				}
			}

			else if (currentInputType == UDLRUserInputType.LineSelection)
			{
				if (info.EventArgs is UserInput3DInteractionEventArgs)
				{
					LineSeg3D line = ((UserInput3DInteractionEventArgs)info.EventArgs).GetClosestSegment(info.Pt3D);
					if (line != null)
					{
						tempBuffer = new PrimitiveBuffer();

						// The entity mask is left at its default, while the highlight mask picks
						// the snap-line highlight colour.
						Mask mask = default(Mask);
						Mask highlightMask = Types.MaskDetail(FamilyType.Highlights, HighlightID.SnapLine);
						Color thisColor = RuntimeDrawingDataManager.GetMaskColor(highlightMask);

						ColorLineStyleInfo clsInfo = new ColorLineStyleInfo(Color.Transparent, thisColor, 1, 3);
						tempBuffer.Add(new LinePrimitive3D(line.StartPoint, line.EndPoint, mask, highlightMask, clsInfo));
						DrawTemporaryBuffer();
						useThis = true;
					}
				}
			}
			else
			{
				// Cursor tracking and snapping are skipped while a lines-complete handler is set,
				// or during Parallel or Perpendicular.
				if (udlrLinesCompleteHandler == null && currentCommand != UDLRCommand.Perpendicular && currentCommand != UDLRCommand.Parallel)
				{
					// With the cursor hidden, the first move records its position. A later move
					// that differs from it, yet stays within info.Tolerance in both X and Y, turns
					// tracing on. Example: with (5,5) recorded and a tolerance of 0.5, a move to
					// (5.2,5.1) turns tracing on, while a move to (7,5) does not. Either way, the
					// flag is cleared so that the next move records a new position. A move to
					// exactly the same X and Y leaves the flag set.
					if (VisibleUDLRCursor == false)
					{
						if (oneMouseMoveReceived == false)
						{
							oneMouseMoveReceived = true;
							lastMousePosition = (Daldaren.Geometry.Point3D)info.Pt3D;
						}
						else if ((lastMousePosition.X != info.Point.X) | (lastMousePosition.Y != info.Point.Y))
						{
							oneMouseMoveReceived = false;
							if (Math.Abs(lastMousePosition.X - info.Point.X) < info.Tolerance)
							{
								if (Math.Abs(lastMousePosition.Y - info.Point.Y) < info.Tolerance)
								{
									TurnOnUDLRTracing();
								}
							}
						}
					}

					// Snapping is tried only outside Arch3D views. When the helper takes the move,
					// the reversible-cursor callback comes before the arc preview, and the arc
					// preview uses the snapped original point when the cursor is snapped.
					if ((info.ViewType & ViewType.Arch3D) == 0 && SnappingHelper.MouseMove(info))
					{
						if (udlrReversableCursor != null)
							udlrReversableCursor();
						else if (inputMode == InputMode.Arc && arcState == ArcState.ThirdPoint)
						{
							FPoint last = JobPortal.Cursor.Snapped ? JobPortal.Cursor.WorldSnapOrig : info.Point;
							SetUDLRArcCursor(StartingPoint, axisPoint, last, info);
						}
						JobPortal.SetCursorChanged();
						useThis = true;
					}
					else
					{
						// When the move is not snapped, the cursor end takes the raw 3D point and
						// the move is reported as not handled.
						JobPortal.Cursor.WorldPointEnd3D = info.Pt3D;
						JobPortal.SetCursorChanged();
						if (udlrReversableCursor != null)
							udlrReversableCursor();
					}
				}
			}
			return useThis;
		}

		/// <summary>
		/// Created lazily on the first get; setting it to null makes the next get create a new
		/// helper.
		/// </summary>
		public SnappingHelper SnappingHelper
		{
			get
			{
				if (snappingHelper == null)
				{
					snappingHelper = new SnappingHelper(this);
				}
				return snappingHelper;
			}
			set
			{
				snappingHelper = value;
			}
		}

		private bool OriginalHeadsUpDisplay
		{
			get { return _originalHeadsUpDisplay; }
			set { _originalHeadsUpDisplay = value; }
		}

		/// <summary>
		/// Mouse Button Event handler
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		public override bool MouseButton(UserInput info)
		{
			// Script views are ignored, so every mouse button event there returns false.
			if (info.ViewType == ViewType.Script)
			{
				return false; //only let this run in Model space
			}
				
			// Left clicks are dispatched only while the UDLR cursor is visible or the command is
			// Perpendicular, Parallel or SelectLine; otherwise they fall through to the
			// right-button and button-up checks.
			if (info.LeftButtonDown)
			{
				if (VisibleUDLRCursor == true || currentCommand == UDLRCommand.Perpendicular || currentCommand == UDLRCommand.Parallel || currentCommand == UDLRCommand.SelectLine)
				{
					//if last command was m-to-m-plus-offset, don't use point with mouseDown offset
					if (inputState == InputState.DoM2POffset && (info.Details & UserInput.InputDetails.MouseLeftDownOffset) != 0)
						info.Details &= ~UserInput.InputDetails.MouseLeftDownOffset;

					// Each handler's result is returned directly, so the first command that
					// matches decides whether the click is used.
					if (currentCommand == UDLRCommand.SelectStartingPoint)
					{
						return MouseButtonSelectStartingPoint(info);
					}
					else if (currentCommand == UDLRCommand.ClickPoint)
					{
						return MouseButtonClickPoint(info);
					}
					else if (currentCommand == UDLRCommand.SelectEndPoint)
					{
						return MouseButtonSelectEndPoint(info);
					}
					else if (currentCommand == UDLRCommand.CreatePoint || currentCommand == UDLRCommand.InputVector)
					{
						return MouseButtonCreatePointORInputVector(info);
					}
					else if (currentCommand == UDLRCommand.CreateSidePoint)
					{
						return MouseButtonCreateSidePoint(info);
					}
					else if (currentCommand == UDLRCommand.Parallel || currentCommand == UDLRCommand.Perpendicular)
					{
						return MouseButtonParallelORPerpendicular(info);
					}
					else if (currentCommand == UDLRCommand.Extend)
					{
						return MouseButtonExtend(info);
					}
					else if (currentCommand == UDLRCommand.SelectRectangle)
					{
						return MouseButtonSelectRectangle(info);
					}
					else if (currentCommand == UDLRCommand.SelectArc)
					{
						return MouseButtonSelectArc(info);
					}
					else if (currentCommand == UDLRCommand.SelectSpline)
					{
						return MouseButtonSelectSpline(info);
					}
					else if (currentCommand == UDLRCommand.SelectLine)
					{
						return MouseButtonSelectLine(info);
					}
					else if (currentCommand == UDLRCommand.OrthogonalLine)
					{
						return MouseButtonSelectOrthogonalLeftDown(info);
					}
					else if (currentCommand == UDLRCommand.Outline)
					{
						return MouseButtonSelectOutline(info);
					}
					else if (currentCommand == UDLRCommand.LineSelection)
					{
						return MouseButtonLineSelection(info);
					}
					// Commands with no left-click handler report the click as not handled.
					return false;
				}
			}
			// A right click is handled for SelectEndPoint, for SelectStartingPoint outside
			// LinearByPointMode, or in area, line-by-line, arc and spline modes whatever the
			// current command.
			if (info.RightButtonDown)
			{
				if (currentCommand == UDLRCommand.SelectEndPoint || (currentCommand == UDLRCommand.SelectStartingPoint && inputMode != InputMode.LinearByPointMode) || inputMode == InputMode.AreaMode || inputMode == InputMode.LinearByLineMode || inputMode == InputMode.Arc || inputMode == InputMode.Spline)
				{
					return MouseRightButton(info);
				}
			}
			// Button release matters only for OrthogonalLine with a visible cursor, and it pairs
			// with the left-down handler for that command.
			if (info.LeftButtonUp)
			{
				if (VisibleUDLRCursor == true && currentCommand == UDLRCommand.OrthogonalLine)
				{
					return MouseButtonSelectOrthogonalLeftUp(info);
				}
			}
			return false;
		}

		/// <summary>
		/// Calculate the first of the two end points of the first segment of the detected geometry
		/// line.
		/// </summary>
		/// <param name="detail"></param>
		/// <returns></returns>
		LineSeg CalculateFirstLineSelection(UDLRLineSelectionInputEntityDetail detail)
		{
			// A 2D copy of the closest segment is swapped so that end 0 is the end nearer the
			// requested point. Example: for (0,0)-(10,0) and a request at (9,1), end 1 is about
			// 1.41 away and end 0 about 9.06, so the result is (10,0)-(0,0). A tie keeps the
			// original order.
			LineSeg lineSeg = new LineSeg(detail.ClosestSelectedSegment.LineSeg2D());
			if (lineSeg[1].Distance(detail.RequestedSelectionPoint.Point2D()) < lineSeg[0].Distance(detail.RequestedSelectionPoint.Point2D()))
				lineSeg.SwapEnds();
			return lineSeg;
		}

		/// <summary>
		/// Search the selected geometry segment for the end of the userline using startpoint as the from point.
		/// If the startpoint lies on the geometry segment, the selection is the segment endpoint lying
		/// in the direction of the requested selection point.  Otherwise it is the segment endpoint
		/// farther from the startpoint.
		/// </summary>
		/// <param name="detail">Contains the selection geometry</param>
		/// <param name="startPoint">Identifies the start of the line</param>
		/// <returns></returns>
		private FPoint CalculateNextLineSelectionEndPoint(UDLRLineSelectionInputEntityDetail detail, FPoint startPoint)
		{
			LineSeg lineSeg = detail.ClosestSelectedSegment.LineSeg2D();
			LineEq lineEq = new LineEq(lineSeg);
			// The perpendicular through startPoint splits the plane, and the sign of its
			// evaluation tells on which side of the start a point lies along the segment.
			LineEq lineEqPerp = lineEq.Perpendicular(startPoint);

			// When the start lies on the segment, the request is projected onto it and the end on
			// the same side is chosen. Example: for segment (0,0)-(10,0), start (4,0) and request
			// (8,3), the projection (8,0) and the end (10,0) lie on the same side of x = 4, so
			// (10,0) is returned.
			if (lineSeg.PointOn(startPoint))
			{
				// if we're currently building a line that lies on the geometry, project the request onto the geometry
				FPoint thisProj = lineEq.Project(detail.RequestedSelectionPoint.Point2D());

				// evaluate the requested point in the direction of the closest selected segment from the previous point
				float thisProjEvaluate = lineEqPerp.Evaluate(thisProj);
				float zzz = lineEqPerp.Evaluate(lineSeg[0]);

				// test for zero cases
				float zzzAbs = Math.Abs(zzz);
				// If one end sits on the perpendicular, meaning the start is at that end, the
				// other end is returned. If both ends or neither end are within tolerance, the
				// sign test below decides.
				float zeroEvalAbs = Math.Abs(lineEqPerp.Evaluate(lineSeg[1]));
				if (zzzAbs < Units.ToleranceDistance && zeroEvalAbs > Units.ToleranceDistance)
				{
					return lineSeg[1];
				}
				else if (zeroEvalAbs < Units.ToleranceDistance && zzzAbs > Units.ToleranceDistance)
				{
					return lineSeg[0];
				}

				//return the segment endpoint that is in the same direction (positive or negative evaluation) as the closest selected segment and the requested point
				return (zzz * thisProjEvaluate > 0) ? lineSeg[0] : lineSeg[1];
			}

			//take the endpoint farther from the start point
			if (lineSeg[0].DistanceSq(startPoint) > lineSeg[1].DistanceSq(startPoint))
				return lineSeg[0];

			// A start off the segment takes the farther end, and equal distances return end 1.
			return lineSeg[1];
		}

		void HandleSelectFirstLine(UDLRLineSelectionInputEntityDetail selectedDetail)
		{
			// The first line is oriented so that its start is the segment end nearest the user's
			// pick.
			LineSeg firstLine = CalculateFirstLineSelection(selectedDetail);
			UDLRLinearInputEntity inputEntity;
			// The handler supplied by the caller builds the input entity from the detail and the
			// oriented segment and returns it through the out parameter.
			udlrGetLinearInputEntityHandler(selectedDetail, firstLine, true, out inputEntity);
			// The new entity is tracked in linearInputEntities, added to the current container,
			// and the job is marked changed.
			linearInputEntities.Add(inputEntity);
			JobPortal.CurrentContainer.AddEntity(inputEntity);
			JobPortal.Job.SetJobChanged();

			// Later picks are handled in the next-line selection state rather than as the first
			// line.
			inputState = InputState.DoSelectNextLine;
		}
		#endregion
	}
}
