/*
 * Drives the interactive creation, offsetting, shifting and erasing of reference lines. The host
 * routes a command through RouteCommand, then alternates GetNextCommandStep (issues prompts or
 * dialogs and builds lines), MouseButton (records picked lines or planes) and
 * CommandStepUserResults (reads the offset dialog). Progress is held in shared fields:
 * currentCommand, inputState, the timePrompted counter and the selected-geometry arrays. Four of
 * the commands are handed to separate command objects kept in CurrentCommand, and every entry
 * point forwards to them. Optional delegates let a calling manager receive finished lines instead
 * of having them auto-mapped, and the Escape path of InputEvent clears all of them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DesignedDialogs;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager.Assistant
{
	/// <summary>
	/// This should be the class that government all distance type functions.
	/// It should track a current dimension method to verify that the current view is supported.
	/// </summary>
	class ReferenceLineManager : EntityManagerBase, IReferenceLineManager, IManageSimpleModify, IManageAllowToShift, IManageModify, IInteractiveHighlightManager
	{
		/// <summary>
		/// Snapshot of a parallel-to-line pick, rebuilt by each call to SetWorkingReferenceLine and
		/// handed to the parallel-offset handler when the line is completed.
		/// </summary>
		private class InputData
		{
			public EntitySegment EntitySeg{ get; set; }
			public bool IsRefLineOffsetFromEntity { get; set; }
			public float DistanceOffsetFromEntity { get; set; }
		}

		/// <summary>
		/// Steps of the built-in state machine. SetPrompt makes the next GetNextCommandStep issue a
		/// prompt. The DoSelect states wait for a click in MouseButton, DoOffsetDistance shows the
		/// offset dialog, and the DoCreate states build the line. Done clears currentCommand on the
		/// following step. InvalidReferenceLineSelected is entered when the validation handler
		/// rejects a pick.
		/// </summary>
		protected enum ReferenceLineInputState
		{
			SetPrompt, 
			DoSelectLine,
			DoSelectPlane,
			DoOffsetDistance,
			DoCreateParallelLineToLine,
			DoCreateParOrPerpInt2Line,
			DoCreateOnParallelToIntOf2Planes,
			DoCreateParOrPerpInt3Planes,
			DoErase,
			DoSelectReferenceLine,
			Done,
            InvalidReferenceLineSelected,
		}

		/// <summary>
		/// Tells OnParOrPerpToLineThruIntOf2Lines and OnParOrPerpToLineThruIntOf3Planes whether the
		/// new line is parallel or perpendicular to the picked line.
		/// </summary>
		public enum TypeOfDrawingLine
		{
			PARALLEL,
			PERPENDICULAR
		}

		#region member fields
		/// <summary>
		/// Bit tested against UserInput.Details in MouseButton. Whether a set bit asks for the
		/// offset dialog or skips it depends on ReferenceLineManagerUtilities.ShiftTurnsONOffset.
		/// </summary>
		private const int ShiftKeyFlag = 16;

		/// <summary>
		/// Enum id of the command this manager is running, kept apart from the CurrentCommand
		/// object. None means idle, and both HasActiveCommand and GetCurrentCommandID read this
		/// field.
		/// </summary>
		protected ReferenceLineCommand currentCommand = ReferenceLineCommand.None;
		
		/// <summary>
		/// Current step of the built-in state machine. RouteCommand and
		/// InitializeGeneralReferenceLineInputMode move it to SetPrompt, and the Done step returns
		/// the manager to idle.
		/// </summary>
		private ReferenceLineInputState inputState = ReferenceLineInputState.SetPrompt;
		/// <summary>
		/// Slots 0 and 1 hold the two lines picked for the intersection commands, indexed by
		/// timePrompted - 1. RouteCommand and AbortCommand replace the array with a fresh one.
		/// </summary>
		private LineSeg[] linesSelected = new LineSeg[4];
		/// <summary>
		/// Slot 0 receives the intersection of the two picked lines and is later used as the point
		/// the new line passes through.
		/// </summary>
		private FPoint[] intPoint2D = new FPoint[2];
		/// <summary>
		/// Receives the common point of the three picked planes, which becomes the pass-through
		/// point of the new line.
		/// </summary>
		private Point3D intPoint3D = new Point3D();
		/// <summary>
		/// Slot 0 receives the line where the two picked planes meet.
		/// </summary>
		private LineEq3D[] intLineEq3D = new LineEq3D[2];
		/// <summary>
		/// Last line picked by the user. It is the base for SetWorkingReferenceLine, for the
		/// parallel or perpendicular construction, and for the angle shown in the offset dialog.
		/// </summary>
		private LineSeg  selectedLine = new LineSeg();
		/// <summary>
		/// Planes picked so far, indexed by timePrompted - 1. A missed pick stores null in its
		/// slot.
		/// </summary>
		private Plane3D[] planesSelected = new Plane3D[3];
		/// <summary>
		/// Number of prompts issued in a multi-pick command. The SetPrompt step increments it, a
		/// missed plane pick decrements it, and non-intersecting geometry resets it to 0 so the
		/// prompts start over.
		/// </summary>
		private int timePrompted = 0;
		/// <summary>
		/// Offset taken from the dialog. It is set back to 0 before each final pick so that an
		/// earlier value is not reused when no dialog is shown.
		/// </summary>
		private float distanceOffset =0;
		/// <summary>
		/// Entity segment reported by the snapping helper for the last successful line pick in
		/// GetSelectedLine.
		/// </summary>
		private EntitySegment selectedEntitySegment;
		private InputData inputData = new InputData();
		/// <summary>
		/// Reference line being built or last created. GetSelectedLine also sets it when the user
		/// picks an existing reference line.
		/// </summary>
		private IReferenceLine workingReferenceLine;
		/// <summary>
		/// Last prompt shown. Default branches show it again while the manager waits for input.
		/// </summary>
		private string promptedString;
		/// <summary>
		/// Set when input is started through InitializeGeneralReferenceLineInputMode and copied
		/// onto each new line, so that RemoveAllTemporaryReferenceLines can find those lines later.
		/// It is cleared after the completion callback or a removal.
		/// </summary>
		private bool IsTempRefLine = false;
		/// <summary>
		/// When false, the line-pick commands are disabled in LengthHeight views; see
		/// GetReferenceLineCommandStates.
		/// </summary>
		private bool elevationViewCommandActive = true;
		/// <summary>
		/// Passed to the snapping helper in GetSelectedLine. A value other than Mask.ALL or zero
		/// also narrows the line highlighting turned on in GetNextCommandStep.
		/// </summary>
		private Mask snappingMask = Mask.ALL;
		/// <summary>
		/// An interactive selection manager used to easily input lines and planes.
		/// </summary>
		protected IInteractiveSelectionManager interactiveSelectionManager = null;

		/// <summary>
		/// Object used to create output delta dxf delta compare file.
		/// </summary>
		private IUDLRManager udlrManager;

		private bool useContinuousInput = false;
		private bool disableXYOffsetDialog = false;

		/// <summary>
		/// Command started when a completion handler is assigned. None stands for
		/// InputLinePArToLine.
		/// </summary>
		private ReferenceLineCommand defaultInputType = ReferenceLineCommand.None;

		private SnappingAndSelectionSettings customSnapSettings = null;

		/// <summary>
		/// When set, finished lines go to this delegate instead of being auto-mapped. It is cleared
		/// after one call, in CallbackToCallingManager.
		/// </summary>
		private ReferenceLineInputCompletedDelegate referenceLineInputCompleteHandler;
		private ReferenceLinePointSelectionDelegate pointSelectionHandler = null;
		private ReferenceLineInputTypeSelectedDelegate referenceLineInputTypeSelectedHandler = null;

		private ReferenceLinePointPointToPointCompleteDelegate referenceLinePointToPointCompleteHandler = null;
		private ReferenceLinePointSlopeCompleteDelegate referenceLinePointSlopeCompleteHandler = null;

		private ReferenceLineBetweenTwoLinesCompleteDelegate referenceLineBetweenTwoLinesCompleteHandler = null;
		private ReferenceLineParallelOffsetCompleteDelegate referenceLineParallelOffsetCompleteHandler = null;

		private ReferenceLinePerpToPointCompleteDelegate referenceLinePerpToPointCompleteHandler = null;
		private ReferenceLineIntTwoLinesTwoLinesCompleteDelegate referenceLineIntTwoLinesTwoLinesCompleteHandler = null;

        /// <summary>
        /// Result written by the validation handler. Values other than Valid pick the error prompt
        /// shown in GetNextCommandStep.
        /// </summary>
        private ReferenceLineValidity validReferenceLineState = ReferenceLineValidity.Valid;
        private ReferenceLineInputValidationDelegate referenceLineInputValidationHandler = null;

		/// <summary>
		/// Type filter passed to SnappingHelper.GetSnapLine. Both AbortCommand and Escape set it
		/// back to null.
		/// </summary>
		protected Type[] validTypesForSelection;
		private bool disableDisplayNumberOfSegments;
        #endregion

		/// <summary>
		/// Holds no state of its own; helper managers are created later in AddSubEntityManagers.
		/// </summary>
		public ReferenceLineManager( IJobPortalEx jobPortal ) : base( jobPortal )
		{
		}

        #region member properties

        /// <summary>
        /// Gets the selected entity segment.
        /// </summary>
        /// <value>The selected entity segment.</value>
        public EntitySegment SelectedEntitySegment
        {
            get { return selectedEntitySegment; }
        }
		/// <summary>
		/// An interactive selection manager used to easily input lines and planes.
		/// </summary>
		public IInteractiveHighlightManager InteractiveHighlightManager
		{
			// Returns null until AddSubEntityManagers has run, which is why every highlight
			// wrapper below checks for null.
			get{ return interactiveSelectionManager; }
		}

		/// <summary>
		/// Manager used to create the output file used for delta dxf rendering. 
		/// </summary>
		public IUDLRManager UDLRManager
		{
			get { return udlrManager;}
		}

		public bool UseContinuousInput
		{
			get { return useContinuousInput; }
			set { useContinuousInput = value; }
		}

        public bool DisableXYOffsetDialog
		{
			get { return disableXYOffsetDialog; }
			set { disableXYOffsetDialog = value; }
		}

		private ReferenceLineCommand DefaultInputType
		{
			get { return defaultInputType; }
			set { defaultInputType = value; }
		}

		public bool CommandsActiveInElevationView
		{
			get { return elevationViewCommandActive; }
			set { elevationViewCommandActive = value; }
		}

		public Mask SnappingMask
		{
			get { return snappingMask; }
			set { snappingMask = value; }
		}

		public SnappingAndSelectionSettings CustomSnapSettings
		{
			get { return customSnapSettings; }
			set { customSnapSettings = value; }
		}
		
		/// <summary>
		/// Assigning this handler also restarts input, so it works as the entry point for a calling
		/// manager that wants one reference line back.
		/// </summary>
		public ReferenceLineInputCompletedDelegate ReferenceLineInputCompleteHandler
		{
			get
			{ 
				return referenceLineInputCompleteHandler; 
			}
			set
			{ 
				// Every assignment, including null, resets the disabled list to the four commands
				// run by separate command objects. A non-null value then starts input.
				referenceLineInputCompleteHandler = value;
				SetDefaultDisabledCommands();
				if( value != null )
				{
					// Example: with DefaultInputType None, the parallel-to-line command
					// InputLinePArToLine is started. After InitializeDefaultInputType with another
					// command, that command is started instead.
					ReferenceLineCommand inType = DefaultInputType == ReferenceLineCommand.None ? ReferenceLineCommand.InputLinePArToLine : DefaultInputType; 
					InitializeGeneralReferenceLineInputMode( inType );
				}
			}
		}
		
		public ReferenceLinePointSelectionDelegate PointSelectionHandler
		{
			get
			{ 
				return pointSelectionHandler; 
			}
			set
			{ 
				pointSelectionHandler = value;
			}
		}

		public ReferenceLineInputTypeSelectedDelegate ReferenceLineInputTypeSelectedHandler
		{
			get { return referenceLineInputTypeSelectedHandler; }
			set { referenceLineInputTypeSelectedHandler = value; }
		}

		public ReferenceLinePointPointToPointCompleteDelegate ReferenceLinePointToPointCompleteHandler
		{
			get { return referenceLinePointToPointCompleteHandler; }
			set { referenceLinePointToPointCompleteHandler= value; }
		}

		public ReferenceLinePointSlopeCompleteDelegate ReferenceLinePointSlopeCompleteHandler
		{
			get { return referenceLinePointSlopeCompleteHandler; }
			set { referenceLinePointSlopeCompleteHandler = value; }
		}

		public ReferenceLineBetweenTwoLinesCompleteDelegate ReferenceLineBetweenTwoLinesCompleteHandler
		{
			get { return referenceLineBetweenTwoLinesCompleteHandler; }
			set { referenceLineBetweenTwoLinesCompleteHandler = value; }
		}

		public ReferenceLineParallelOffsetCompleteDelegate ReferenceLineParallelOffsetCompleteHandler
		{
			get { return referenceLineParallelOffsetCompleteHandler; }
			set { referenceLineParallelOffsetCompleteHandler = value; }
		}

		public ReferenceLinePerpToPointCompleteDelegate ReferenceLinePerpToPointCompleteHandler
		{
			get { return referenceLinePerpToPointCompleteHandler; }
			set { referenceLinePerpToPointCompleteHandler = value; }
		}
		
		public ReferenceLineIntTwoLinesTwoLinesCompleteDelegate ReferenceLineIntTwoLinesTwoLinesCompleteHandler
		{
			get { return referenceLineIntTwoLinesTwoLinesCompleteHandler; }
			set { referenceLineIntTwoLinesTwoLinesCompleteHandler = value; }
		}

        public ReferenceLineInputValidationDelegate ReferenceLineInputValidationHandler
        {
            get { return referenceLineInputValidationHandler; }
            set { referenceLineInputValidationHandler = value; }
        }
        #endregion

        /// <summary>
        /// Delivers one finished line, then drops the handler and the temporary flag. Lines created
        /// afterwards without a new handler are therefore auto-mapped and stored as permanent.
        /// </summary>
        private void CallbackToCallingManager(IReferenceLine refL)
		{
			if( referenceLineInputCompleteHandler != null )
			{
				referenceLineInputCompleteHandler( refL );
			}

			// Once the handler is cleared, IsCommandDisabled no longer applies the disabled list
			// unless an input-type handler is still set.
			referenceLineInputCompleteHandler = null;
			IsTempRefLine = false;
		}

		/// <summary>
		/// Creates a new reference line offset by a given distance.
		/// </summary>
		/// <param name="fOffset">The offset to us2e.</param>
		/// <returns></returns>
		public IReferenceLine OffsetReferenceLine( float fOffset )
		{
	    	// Moves the working line in place. The equation and the segment are both shifted by
	    	// the same distance so the two stay consistent. When there is no working line, null is
	    	// returned and nothing changes.
	    	if( this.workingReferenceLine != null )
		    {
				//change the line eq and line seq of the reference line to reflect the offset
				LineEq OffsetLineEq = this.workingReferenceLine.ReferenceLineEq.ParallelDis(fOffset);
				LineSeg OffsetLineSeg = this.workingReferenceLine.ReferenceLineSeg.ParallelDis(fOffset);
				this.workingReferenceLine.ReferenceLineEq = OffsetLineEq;
				this.workingReferenceLine.ReferenceLineSeg = OffsetLineSeg;

				//this essentially prepares the change to be undone by the undomanager
				this.JobPortal.Job.EntityChanged( this.workingReferenceLine );
			}

            return this.workingReferenceLine;
		}
	
        #region public methods
        
		/// <summary>
		/// Stores the type so that later assignments of ReferenceLineInputCompleteHandler start the
		/// same command, then starts it at once.
		/// </summary>
		public void InitializeDefaultInputType( ReferenceLineCommand defaultInputType )
		{
			this.DefaultInputType = defaultInputType;
			InitializeGeneralReferenceLineInputMode( this.DefaultInputType );
		}

		/// <summary>
		/// Used to setup the command to route the proper command.
		/// </summary>
		/// <param name="inputType">The type of input to use.</param>
		protected virtual void InitializeGeneralReferenceLineInputMode( ReferenceLineCommand inputType )
		{
			// Lines created from here on carry the temporary flag until a callback or a removal
			// clears it.
			this.IsTempRefLine = true;
			
			// Routes only when idle in both senses. The enum must be None, and the command object
			// must be the placeholder that the CurrentCommand getter builds with id 0. If anything
			// is running, only inputState is reset.
			if( this.currentCommand == ReferenceLineCommand.None && this.CurrentCommand.CommandID == (int)ReferenceLineCommand.None )
			{
                // The found command has its id overwritten only for the RouteCommand call; the
                // original id is saved first so it can be restored right after.
                Command cmd = this.FindCommand((int)inputType);
                int tempCmdId = cmd.CommandID;

                //we need to dely modifying the CommandID to limit the impact of the change.
                //If you do not set it back and an exception hands, you can have "Overlay command ambiguity issue.
                cmd.CommandID = (int)inputType;

                //set the command temporarily
                this.RouteCommand( cmd, JobPortal.CurrentView.ViewType );

                // The original id is put back immediately after routing, which keeps the change as
                // short as the existing comment above asks.
                cmd.CommandID = tempCmdId;
			}
			
			// Makes the next GetNextCommandStep issue the first prompt of the chosen command.
			this.inputState = ReferenceLineInputState.SetPrompt;
		}
		
		/// <summary>
		/// Made available to give the client the ability to remove all temporary reference lines 
		/// as needed.
		/// </summary>
		public void RemoveAllTemporaryReferenceLines()
		{
			// Deletes only lines flagged as temporary that also implement ISimpleModify. The job
			// is marked changed whenever any reference line exists, even when none of them was
			// temporary.
			EntityCollection allEntCollection = EntityEnumerableUtilities.GetAllEntitiesOfType( this.JobPortal.Job, typeof(IReferenceLine), true ); 
			if( allEntCollection.Count > 0 )
			{
				foreach( IReferenceLine refLine in allEntCollection )
				{
					if( refLine.IsTempReferenceLine && refLine is ISimpleModify )
					{
						((ISimpleModify)refLine).Delete();
					}
				}
				this.JobPortal.Job.SetJobChanged();
			}

			// Cleared even when nothing was deleted, so later lines are created as permanent.
			this.IsTempRefLine = false;
		}

		/// <summary>
		/// Override if you would like a different selection filter type.
		/// </summary>
		public Type[] ValidTypesForSelection
		{
			get{ return this.validTypesForSelection; }
			set { this.validTypesForSelection = value; }
		}

		/// <summary>
		/// Sets the reference lines commands to disable.
		/// </summary>
		/// <param name="commandsToDisable">The commands to disable.</param>
		public void SetReferenceLinesCommandsToDisable(List<ReferenceLineCommand> commandsToDisable)
		{
			// A non-null list is kept by reference, not copied, so later Clear and Add calls
			// through SetDefaultDisabledCommands or AppendToDisabledCommands change the caller's
			// list. Null empties the current list instead.
			if(commandsToDisable != null)
			{
				this.commandsToDisable = commandsToDisable;
			}
			else
			{
				this.commandsToDisable.Clear();
			}
		}

		/// <summary>
		/// Sets the default disabled commands.
		/// </summary>
		private void SetDefaultDisabledCommands()
		{
			// The four defaults are exactly the commands that RouteCommand hands to separate
			// command objects.
			this.commandsToDisable.Clear();
			this.commandsToDisable.Add(ReferenceLineCommand.InputLineBetweenTwoLines);
			this.commandsToDisable.Add(ReferenceLineCommand.InputLineThruIntersectionOf2Lines);
			this.commandsToDisable.Add(ReferenceLineCommand.InputAtSlopeThreePoints);
			this.commandsToDisable.Add(ReferenceLineCommand.InputLineAtIntersectionOf2Lines2Lines);
		}

		/// <summary>
		/// Appends to the disabled commands.
		/// </summary>
		/// <param name="disableCommand">The disable command.</param>
		public void AppendToDisabledCommands(ReferenceLineCommand disableCommand)
		{
			// Duplicates are not checked; Contains in IsCommandDisabled gives the same answer
			// either way.
			this.commandsToDisable.Add(disableCommand);
		}

		/// <summary>
		/// Determines whether is command disabled.
		/// </summary>
		/// <param name="cmd">The cmd.</param>
		/// <returns>
		/// 	<c>true</c> if [is command disabled] [the specified cmd]; otherwise, <c>false</c>.
		/// </returns>
		private bool IsCommandDisabled(ReferenceLineCommand cmd)
		{
			// The list only counts while a completion handler or an input-type handler is set.
			// With neither set, every command reports as enabled.
			if( (referenceLineInputCompleteHandler != null || referenceLineInputTypeSelectedHandler != null) && this.commandsToDisable.Contains(cmd) )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Gets or sets the commands to disable.
		/// </summary>
		/// <value>The commands to disable.</value>
		protected List<ReferenceLineCommand> commandsToDisable = new List<ReferenceLineCommand>();

		public bool DisableDisplayNumberOfSegments
		{
			get 
			{ 
				return disableDisplayNumberOfSegments;
			}
			set
			{
				disableDisplayNumberOfSegments = value;
			}
		}

		/// <summary>
		/// Gets the properties for the assistant command from the manager.
		/// </summary>
		/// <param name="referenceLineCommand"></param>
		/// <param name="isEnabled"></param>
		/// <param name="isChecked"></param>
		public void GetReferenceLineCommandStates( ReferenceLineCommand referenceLineCommand, out bool isEnabled, out bool isChecked )
		{
			// Public form that drops the visibility result of the private overload.
			bool discardState = true;
			GetReferenceLineCommandStates( referenceLineCommand, out isEnabled, out isChecked, out discardState );
		}

        /// <summary>
        /// Builds one hidden parent command, under the None id, and registers the creation and
        /// erase commands as its subcommands. Each subcommand carries its enum id and name, a fixed
        /// Guid, a display string, an icon, the view types where it is offered and a menu category.
        /// Each gets no shortcut.
        /// </summary>
        public override void AddCommands()
		{
			Command cmd;

			cmd = new Command(new CommandDefinition((int)ReferenceLineCommand.None, 
			                                        ReferenceLineCommand.Assist.ToString(),
			                                        new System.Guid("239A5446-ADBA-4B67-80D1-05368D16C5FF"),
			                                        Strings.ID.ReferenceLineAssist,
			                                        "referenceline.ico"),
			                  ViewType.LengthHeight|ViewType.Plan,
			                  MenuCategories.ReferenceLine,
			                  BarCategories.Plate,
			                  20,0);
			// The parent is never shown itself; it only groups the subcommands.
			cmd.AllowCommandToBeDisplayed = false;
			
			Command cmdtemp = new Command( new CommandDefinition( (int)ReferenceLineCommand.InputLinePArToLine,
			                                                       ReferenceLineCommand.InputLinePArToLine.ToString(),
			                                                       new System.Guid("5CEFF764-1859-46fa-A1AF-5C2D6407B16B"),
			                                                       Strings.ID.ReferenceLineInputRefLinePArToLine,
			                                                       "referenceLine.inputRefLinePartoLine.ico"), 
			                                        ViewType.LengthHeight|ViewType.Plan,
			                                        MenuCategories.ReferenceLine_Assist, BarCategories.Plate, 0,1);
			
			cmdtemp.AddShortcut( ShortcutPicker.ValidShortcuts.None );
			// Uses this class's SupportedInputModes, which adds the plate editor mode to the base
			// modes.
			cmdtemp.SupportedInputModes = this.SupportedInputModes;
			cmd.SubCommands.Add( cmdtemp );
			
			cmdtemp = new Command(	new CommandDefinition((int)ReferenceLineCommand.InputLineThruIntersectionOf2Lines,
			                                               ReferenceLineCommand.InputLineThruIntersectionOf2Lines.ToString(),
			                                               new System.Guid("986D73E4-03FC-4f8b-A316-D1F236068F7A"),
			                                               Strings.ID.ReferenceLineInputRefLineThruIntersectionOf2Lines,
			                                               "referenceLine.throughTheIntersectionOfTwoPoints.ico"), 
			                                        ViewType.LengthHeight|ViewType.Plan,
			                                        MenuCategories.ReferenceLine_Assist, BarCategories.Plate, 0,2);
			
			cmdtemp.AddShortcut( ShortcutPicker.ValidShortcuts.None );
			cmdtemp.SupportedInputModes = this.SupportedInputModes;
			cmd.SubCommands.Add( cmdtemp );
			
			cmdtemp = new Command( new CommandDefinition( (int)ReferenceLineCommand.InputAtSlopeThreePoints,
			                                              ReferenceLineCommand.InputAtSlopeThreePoints.ToString(),
			                                              new System.Guid("B5F9AAD5-F764-477e-95DC-790CD3348185"), 
			                                              Strings.ID.ReferenceLineInputAtSlopeThreePoints,
			                                              "referenceLine.throughAPointAtSlope.ico"),
			                                        ViewType.LengthHeight|ViewType.Plan,
			                                        MenuCategories.ReferenceLine_Assist, BarCategories.Plate, 0,3);
			
			cmdtemp.AddShortcut( ShortcutPicker.ValidShortcuts.None );
			cmdtemp.SupportedInputModes = this.SupportedInputModes;
			cmd.SubCommands.Add( cmdtemp );
			
			cmdtemp = new Command( new CommandDefinition( (int)ReferenceLineCommand.InputLineBetweenTwoLines, 
			                                              ReferenceLineCommand.InputLineBetweenTwoLines.ToString(),
			                                              new Guid("A3EEEE55-79F1-491d-99A8-19EF110869E2"), Strings.ID.ReferenceLineBetweenTwoLines,
			                                              "referenceLine.betweenTwoLines.ico"),
			                                         ViewType.LengthHeight|ViewType.Plan,
			                                         MenuCategories.ReferenceLine_Assist, BarCategories.Plate, 0,4); 
			cmdtemp.AddShortcut( ShortcutPicker.ValidShortcuts.None );
			cmdtemp.SupportedInputModes = this.SupportedInputModes;
			cmd.SubCommands.Add( cmdtemp );

			// Offered in Plan and Elevation views, unlike most of the others, which use
			// LengthHeight and Plan.
			cmdtemp = new Command( new CommandDefinition( (int)ReferenceLineCommand.InputLineAtIntersectionOf2LinesParallelOrPerpToLine,
			                                              ReferenceLineCommand.InputLineAtIntersectionOf2LinesParallelOrPerpToLine.ToString(),
			                                              new Guid("2F628C8F-8C79-4462-9779-C088ACA2BB11"), 
			                                              Strings.ID.ReferenceLineInputParPerpTo2LinesIntersectedLines,
			                                              "referenceLine.inputLineatintersection2LinesPartoLineico.ico"),
			                                        ViewType.Plan|ViewType.Elevation,
			                                        MenuCategories.ReferenceLine_Assist, BarCategories.Plate,0,5);
			
			cmdtemp.AddShortcut( ShortcutPicker.ValidShortcuts.None );
			cmdtemp.SupportedInputModes = this.SupportedInputModes;
			cmd.SubCommands.Add( cmdtemp );

			cmdtemp = new Command( new CommandDefinition( (int)ReferenceLineCommand.InputLinePerpToLine,
			                                              ReferenceLineCommand.InputLinePerpToLine.ToString(),
			                                              new Guid("3882ED63-8FC4-47ae-89DF-EA4ECBD421A2"),
			                                              Strings.ID.ReferenceLineInputParPerpToLine,
			                                              "referenceLine.inputLineatintersection2LinesPERPtoLineico.ico"),
			                                        ViewType.LengthHeight|ViewType.Plan, 
			                                        MenuCategories.ReferenceLine_Assist, BarCategories.Plate,0,6);
			
			cmdtemp.AddShortcut( ShortcutPicker.ValidShortcuts.None );
			cmdtemp.SupportedInputModes = this.SupportedInputModes;
			cmd.SubCommands.Add( cmdtemp );
			
			cmdtemp = new Command( new CommandDefinition( (int)ReferenceLineCommand.InputLineAtIntersectionOf2Lines2Lines,
			                                              ReferenceLineCommand.InputLineAtIntersectionOf2Lines2Lines.ToString(),
			                                              new Guid("B4935DF3-A29D-47ad-AD5A-D55A59DBCFF9"),
			                                              Strings.ID.ReferenceLineInputTwoLinesIntersecting2Lines,
			                                              "referenceLine.inputLineAtIntersectionof2Lines2lines.ico"), 
			                                        ViewType.LengthHeight|ViewType.Plan,
			                                        MenuCategories.ReferenceLine_Assist, BarCategories.Plate, 0, 7);

			cmdtemp.AddShortcut( ShortcutPicker.ValidShortcuts.None );
			cmdtemp.SupportedInputModes = this.SupportedInputModes;
			cmd.SubCommands.Add( cmdtemp );

			// The plane-based commands are offered in Plan view only.
			cmdtemp = new Command( new CommandDefinition( (int)ReferenceLineCommand.InputLineAtIntersectionOf2Planes, 
			                                              ReferenceLineCommand.InputLineAtIntersectionOf2Planes.ToString(),
			                                              new Guid("94EBC2F9-1CF5-435e-A921-BBEA2946E65A"),
			                                              Strings.ID.ReferenceLineInputParPerpToIntersectionOf2Planes,
			                                              "referenceLine.inputLineatintersection2planes.ico"), 
			                                        ViewType.Plan,
			                                        MenuCategories.ReferenceLine_Assist, BarCategories.Plate, 0,8);

			cmdtemp.AddShortcut( ShortcutPicker.ValidShortcuts.None );
			// The plane-based commands take base.SupportedInputModes, which lacks the plate editor
			// flag added by the override below.
			cmdtemp.SupportedInputModes = base.SupportedInputModes;
			cmd.SubCommands.Add( cmdtemp );

			cmdtemp = new Command( new CommandDefinition( (int)ReferenceLineCommand.InputLineAtIntersectionOf3Planes3DParallelLine,
			                                              ReferenceLineCommand.InputLineAtIntersectionOf3Planes3DParallelLine.ToString(),
			                                              new Guid("BF36F2F6-C6D0-4f5a-97D8-4F5D7107663E"),
			                                              Strings.ID.ReferenceLineInputParPerpTo3PlanesLine,
			                                              "referenceLine.InputLineTheIntersection3PlanesParallelLine.ico"), 
			                                        ViewType.Plan,
			                                        MenuCategories.ReferenceLine_Assist, BarCategories.Plate, 0, 9);
			cmdtemp.AddShortcut( ShortcutPicker.ValidShortcuts.None );
			cmdtemp.SupportedInputModes = base.SupportedInputModes;
			cmd.SubCommands.Add( cmdtemp );

			cmdtemp = new Command( new CommandDefinition( (int)ReferenceLineCommand.InputLineThruIntersectionOf3Planes,
			                                              ReferenceLineCommand.InputLineThruIntersectionOf3Planes.ToString(),
			                                              new Guid("87D7FC89-7922-4cd0-9601-078C3D11BCFE"), 
			                                              Strings.ID.ReferenceLineInputParPerpToIntersectionOf3Planes,
			                                              "referenceLine.InputLineThroughintersection3Planes.ico"), 
			                                        ViewType.Plan,
			                                        MenuCategories.ReferenceLine_Assist, BarCategories.Plate, 0,10);
			
			cmdtemp.AddShortcut( ShortcutPicker.ValidShortcuts.None );
			cmdtemp.SupportedInputModes = base.SupportedInputModes;
			cmd.SubCommands.Add( cmdtemp );

			cmdtemp = new Command( new CommandDefinition( (int)ReferenceLineCommand.EraseReferenceLine, 
			                                              ReferenceLineCommand.EraseReferenceLine.ToString(),
			                                              new System.Guid("1B736E4E-1D27-4a6e-B250-B47732BF4229"),
			                                              Strings.ID.ReferenceLineErase,
			                                              "referenceLine.eraseReferenceLine.ico"), 
			                                        ViewType.Plan|ViewType.Elevation,
			                                        MenuCategories.ReferenceLine_Assist, BarCategories.Plate, 0,11);
			
			cmdtemp.AddShortcut( ShortcutPicker.ValidShortcuts.None );
			cmdtemp.SupportedInputModes = this.SupportedInputModes;
			cmd.SubCommands.Add( cmdtemp );

			// Only the parent is registered; the subcommands are reached through its SubCommands
			// list.
			this.AllValidCommands.Add(cmd);
		}
		
		/// <summary>
		/// Must run before any command is routed. RouteCommand calls AbortCommand on both helpers,
		/// and the highlight calls go through interactiveSelectionManager.
		/// </summary>
		public override void AddSubEntityManagers()
 		{
			this.interactiveSelectionManager = InteractiveSelectionFactory.NewInstance(JobPortal);
			this.AssistantManagers.Add( this.interactiveSelectionManager );

			//Add the DLRM manager
			this.udlrManager = UDLRManagerFactory.NewInstance(JobPortal);
			this.AssistantManagers.Add( this.udlrManager );
		}

		/// <summary>
		/// The supported input modes.
		/// </summary>
		public override LormeNix.Settings.InputMode SupportedInputModes
		{
			get 
			{ 
				// Adds the plate editor mode to whatever the base class allows.
				return base.SupportedInputModes | StructureInputMode.PlateEditor;
			}
		}

		/// <summary>
		/// Questionably made up of an editor ref line tool & and assistant tool
		///  Expected input: Mouse button down in the edit tool.
		///					Mouse button down in the assist tool.
		/// </summary>
		/// <param name="info">The parameters defining The UserInput to operate on.</param>
		/// <returns>True if this manager has cared about this input and consumed it</returns>
		public override bool MouseButton( UserInput info )
		{		
			// Returns true only when a click moved the state machine forward, which tells the host
			// to ask for the next command step.
			bool dataChanged = false;
			// Example: if Details has the flag bit set and ShiftTurnsONOffset is true, the offset
			// dialog is requested. If ShiftTurnsONOffset is false, the meaning flips and a click
			// without the bit requests the dialog.
			bool offsetDlgRequested = ( 0 != ((int)info.Details & ShiftKeyFlag) );
			if( !ReferenceLineManagerUtilities.ShiftTurnsONOffset )
				offsetDlgRequested = !offsetDlgRequested;

			// if the command is interactive command that handle its own events
			if( ( (ReferenceLineCommand)this.CurrentCommand.CommandID == ReferenceLineCommand.InputLineAtIntersectionOf2Lines2Lines
				|| (ReferenceLineCommand)this.CurrentCommand.CommandID == ReferenceLineCommand.InputLineThruIntersectionOf2Lines
            || (ReferenceLineCommand)this.CurrentCommand.CommandID == ReferenceLineCommand.InputAtSlopeThreePoints
            || (ReferenceLineCommand)this.CurrentCommand.CommandID == ReferenceLineCommand.InputLineBetweenTwoLines) )
			{
				return this.CurrentCommand.MouseButton( info );
			}

			//LEFT BUTTON
			if( info.LeftButtonDown )
			{
				// Only left clicks in a DoSelect state are used. A click in any other state
				// returns false.
				switch( this.currentCommand )
				{
					//input a line by selecting an existing line PProducelar or parallel to the selected line
					case ReferenceLineCommand.InputLinePArToLine:
						if( this.inputState == ReferenceLineInputState.DoSelectLine )
						{
                            bool isline = false;
							// If nothing snaps, a new empty LineSeg comes back. If an existing
							// reference line is picked, GetSelectedLine also sets
							// workingReferenceLine, but the next call replaces it.
							this.selectedLine = GetSelectedLine( info, out isline );

							// Builds a zero-offset candidate along the picked line, so that the
							// validation handler has a line to inspect.
							this.SetWorkingReferenceLine( 0 );

                            // Resets the result so that a rejection from an earlier click does not
                            // carry over.
                            this.validReferenceLineState = ReferenceLineValidity.Valid;

                            if (referenceLineInputValidationHandler != null)
                            {
                                // The handler may change the validity through the ref argument.
                                // Any value other than Valid leads to an error prompt, and then
                                // the user picks again.
                                referenceLineInputValidationHandler(this.workingReferenceLine, ref validReferenceLineState);

                                if (validReferenceLineState != ReferenceLineValidity.Valid)
                                {
                                    this.inputState = ReferenceLineInputState.InvalidReferenceLineSelected;
                                }
                            }

                            if (validReferenceLineState == ReferenceLineValidity.Valid)
                            {
                                if( offsetDlgRequested )
                                {
                                    this.inputState = ReferenceLineInputState.DoOffsetDistance;
                                }
                                else
                                {
                                    this.inputState = ReferenceLineInputState.DoCreateParallelLineToLine;
                                }

                              		// Only valid picks report a change. A rejected pick still
                              		// changes inputState, but returns false.
                              		dataChanged = true;
                            }
						}
						break;

					//input a line by selecting a point then two lines
					case ReferenceLineCommand.InputLineAtIntersectionOf2LinesParallelOrPerpToLine:
					case ReferenceLineCommand.InputLinePerpToLine:
						if( this.inputState == ReferenceLineInputState.DoSelectLine )
						{
							// The SetPrompt step has already incremented timePrompted, so the
							// first click sees 1 and stores into slot 0, and the second click sees
							// 2 and stores into slot 1.
							if( timePrompted == 1 )
							{
								this.linesSelected[timePrompted-1] = GetSelectedLine( info );
								
								this.inputState = ReferenceLineInputState.SetPrompt;
								dataChanged = true;
							}
							else if( timePrompted == 2 )
							{
								this.linesSelected[timePrompted-1] = GetSelectedLine( info );
							
								//make 2 line equation object to find the intersection between them
								LineEq lineEq00 = new LineEq( linesSelected[0] );
								LineEq lineEq01 = new LineEq( linesSelected[1] );

								// if lines parallel then start the process over
								if( !lineEq00.Intersect( lineEq01, out this.intPoint2D[0] ) )
								{
									timePrompted = 0;
								}

								this.inputState = ReferenceLineInputState.SetPrompt;
								dataChanged = true;
							}
							else if( timePrompted == 3 )
							{
								// The third click picks the line that the new reference line is
								// made parallel or perpendicular to.
								this.selectedLine = GetSelectedLine( info );
							
								// Builds a candidate along the picked line. The
								// perpendicular-to-point handler reads its equation, and otherwise
								// DoCreateParOrPerpInt2Line replaces it with a line through the
								// intersection.
								this.SetWorkingReferenceLine( 0 );

								this.distanceOffset = 0;

                                this.inputState = offsetDlgRequested ? ReferenceLineInputState.DoOffsetDistance : ReferenceLineInputState.DoCreateParOrPerpInt2Line;

								dataChanged = true;
							}
						}
						break;

					//input a line by selecting three planes or 2 planes and line
					case ReferenceLineCommand.InputLineAtIntersectionOf3Planes3DParallelLine:
					case ReferenceLineCommand.InputLineThruIntersectionOf3Planes:
						if( this.inputState == ReferenceLineInputState.DoSelectPlane )
						{
							// Keeps the index inside the three-slot plane array.
							if( timePrompted >= 1 && timePrompted <= 3 )
							{
								this.planesSelected[ timePrompted -1 ] = GetSelectedPlane( info.Point );

								if( this.planesSelected[ timePrompted -1 ] == null )
								{
									// A missed pick subtracts one, because the following
									// SetPrompt adds one back. Example: a missed second plane
									// gives 2 - 1 = 1. The next prompt asks for the second plane
									// again and moves the count to 2.
									timePrompted = timePrompted - 1; 
								}
								
								this.inputState = ReferenceLineInputState.SetPrompt;
							}

							// Runs only after a successful third pick; a missed third pick leaves
							// timePrompted at 2. Parallel or coincident planes give no single
							// point, so the sequence restarts.
							if( timePrompted == 3 )
							{
								//calculate the intersection of the 3 planes here
								bool bintersect = this.planesSelected[0].Intersect( this.planesSelected[1], this.planesSelected[2], out this.intPoint3D );

								if( !bintersect )
								{
									timePrompted = 0;
								}
							}
							// Any click in the plane-picking state reports a change, including a
							// miss, so that the host asks again.
							dataChanged = true;
						}
                        else if (this.inputState == ReferenceLineInputState.DoSelectLine)
                        {
							this.distanceOffset = 0;

                            this.selectedLine = GetSelectedLine(info);

                            if (offsetDlgRequested)
                            {
                                this.inputState = ReferenceLineInputState.DoOffsetDistance;
                            }
                            else
                            {
                                this.inputState = ReferenceLineInputState.DoCreateParOrPerpInt3Planes;
                            }

                            dataChanged = true;
                        }
						break;
						
					//input a line by selecting two planes
					case ReferenceLineCommand.InputLineAtIntersectionOf2Planes:
						if( this.inputState == ReferenceLineInputState.DoSelectPlane )
						{
							// Keeps the index inside the first two slots for this two-plane
							// command.
							if( timePrompted >= 1 && timePrompted <= 2 )
							{
								this.planesSelected[ timePrompted-1 ] = GetSelectedPlane( info.Point );
								
								// Same scheme as the three-plane case: a miss subtracts one so
								// that the following prompt asks for the same plane again.
								if( this.planesSelected[ timePrompted-1 ] == null )
								{
									timePrompted -= 1; 
								}
								
								this.inputState = ReferenceLineInputState.SetPrompt;

								if( timePrompted == 2 )
								{
									// Reads the second plane again at the same click point before
									// the planes are intersected.
									this.planesSelected[1] = GetSelectedPlane( info.Point );
									this.distanceOffset = 0;
										
									// if lines parallel then start the process over
									if( !this.planesSelected[0].Intersect( this.planesSelected[1], out this.intLineEq3D[0] ) )
									{
										timePrompted = 0;
									}
									else
									{
										// find out if the mouse is clicked to the left or right of the line
										if( offsetDlgRequested )
										{
											this.inputState = ReferenceLineInputState.DoOffsetDistance;
										}
										else
										{
											this.inputState = ReferenceLineInputState.DoCreateOnParallelToIntOf2Planes;
										}
									}
								}

								dataChanged = true;
							}
						}
						break;
				}
			}
			
			return dataChanged;
		}
		
		/// <summary>
		/// Gets the current command.  
		/// Creates a null command when a reference line command is not currently being used.
		/// </summary>
		private BaseCommand CurrentCommand 
		{
			// Never returns null. A NoCommand placeholder with id 0 is created on demand, so
			// callers can read CommandID and call its methods without checks, and setting null
			// simply brings the placeholder back.
			get 
			{ 
				if( this.currentCommandObject == null )
				{
					this.currentCommandObject = new NoCommand(0,this.JobPortal);
				}

				return this.currentCommandObject;
			}
			set{ this.currentCommandObject = value; }
		}

		private BaseCommand currentCommandObject;

		/// <summary>
		/// Starts the command with the given id. Any running command is torn down first.
		/// </summary>
		public override bool RouteCommand( Shared.Command command, ViewType viewType )
		{
			ReferenceLineCommand newCommand = (ReferenceLineCommand)command.CommandID;

            // Drops any delegated command object, so the checks below that read CurrentCommand see
            // the placeholder.
            this.CurrentCommand = null;

            //if there has been a previous command abort it
            //a command ID of zero is same as "none"
			if( this.currentCommand != ReferenceLineCommand.None )
			{
				//old stuff that's needed due to command exiting abort nonsense
				this.udlrManager.AbortCommand();
				this.interactiveSelectionManager.AbortCommand();
				// Marks the old run as finished before temporary lines and selections are
				// discarded.
				this.inputState = ReferenceLineInputState.Done;

				this.RemoveAllTemporaryReferenceLines();
				this.workingReferenceLine = null;

				this.InteractiveHighlightManager.EndAutoLineHighlights();

				// Fresh arrays and a zero counter, so picks from the aborted command cannot leak
				// into the new one.
				this.linesSelected = new LineSeg[4];
				this.planesSelected = new Plane3D[3];
				this.selectedLine = new LineSeg();
				this.planesSelected = new Plane3D[3];
				this.intLineEq3D = new LineEq3D[2];
				this.intPoint2D = new FPoint[2];
				this.timePrompted = 0;
				
			}
			
			bool bCommandRouted = false;

			// Built-in commands only set the enum and SetPrompt. Delegated commands get a command
			// object that receives this manager, and its StartCommand result decides whether the
			// command counts as routed. Erase moves straight to DoErase. Unknown ids return false,
			// but any running command has already been aborted above.
			switch( newCommand )
			{
				case ReferenceLineCommand.None:
				case ReferenceLineCommand.InputLineAtIntersectionOf2PlanesParallelToLine:
				case ReferenceLineCommand.InputLineAtIntersectionOf2PlanesPerpToLine:
				//Input a line by selecting an existing line producelar or parallel to existing line
				case ReferenceLineCommand.InputLinePArToLine:
				case ReferenceLineCommand.InputLineAtIntersectionOf2Planes:
				//input a line by selecting three planes or 2 planes and line
				case ReferenceLineCommand.InputLineAtIntersectionOf3Planes3DParallelLine:
				case ReferenceLineCommand.InputLineThruIntersectionOf3Planes:
				//input a line by selecting an existing line producelar or parallel to existing line
				case ReferenceLineCommand.InputLineAtIntersectionOf2LinesParallelOrPerpToLine:
				case ReferenceLineCommand.InputLinePerpToLine:
				case ReferenceLineCommand.InputLineAtIntersectionOf3Planes:
					// The None case also lands here, so routing None reports success and leaves
					// the manager idle with a SetPrompt state.
					currentCommand = newCommand;
					this.inputState = ReferenceLineInputState.SetPrompt;
					bCommandRouted = true;
					break;
                case ReferenceLineCommand.InputLineThruIntersectionOf2Lines:
                    this.currentCommand = newCommand;
                    this.CurrentCommand = new PointToPointCommand((int)ReferenceLineCommand.InputLineThruIntersectionOf2Lines, JobPortal, udlrManager, this);
                    bCommandRouted = this.CurrentCommand.StartCommand(viewType);
                    break;
                case ReferenceLineCommand.InputAtSlopeThreePoints:
                    this.currentCommand = newCommand;
                    this.CurrentCommand = new PointSlopeCommand((int)ReferenceLineCommand.InputAtSlopeThreePoints, JobPortal, udlrManager, this);
                    bCommandRouted = this.CurrentCommand.StartCommand(viewType);
                    break;
                case ReferenceLineCommand.InputLineBetweenTwoLines:
				    this.currentCommand = newCommand;
                    this.CurrentCommand = new Between2LinesCommand((int)ReferenceLineCommand.InputLineBetweenTwoLines, JobPortal, this);
                    bCommandRouted = this.CurrentCommand.StartCommand(viewType);
                    break;
                case ReferenceLineCommand.InputLineAtIntersectionOf2Lines2Lines:
					this.currentCommand = newCommand;
                    this.CurrentCommand = new Int2Lines2LinesCommand((int)ReferenceLineCommand.InputLineAtIntersectionOf2Lines2Lines, JobPortal, this);
                    bCommandRouted = this.CurrentCommand.StartCommand(viewType);
					break;
				case ReferenceLineCommand.EraseReferenceLine:
					this.currentCommand = newCommand;
					this.inputState = ReferenceLineInputState.DoErase;
					bCommandRouted = true;
					break;
				case ReferenceLineCommand.AutoMapReferenceLine:
					// Flips the setting without touching currentCommand or inputState.
					this.JobPortal.SnappingAndSelectionSettings.AutoMapWorkline = !this.JobPortal.SnappingAndSelectionSettings.AutoMapWorkline;
					bCommandRouted = true;
					break;
			}

			//If the command was routed and there's an input type handler call it.
			if( bCommandRouted && referenceLineInputTypeSelectedHandler != null )
			{
				// The input-type handler is also called for the auto-map toggle and for None,
				// because both count as routed.
				referenceLineInputTypeSelectedHandler( newCommand );
			}

			return bCommandRouted;
		}

		/// <summary>
		/// Removes every reference line from its parent container, whether temporary or not.
		/// </summary>
		public void EraseAllReferencLines()
		{
			EntityCollection entityCollection = EntityEnumerableUtilities.GetAllEntitiesOfType(this.JobPortal.Job, typeof(IReferenceLine), true); 
			if(entityCollection.Count > 0)
			{
				foreach( IEntity entity in entityCollection )
				{
					if( entity is IReferenceLine )
					{
						entity.RemoveFromParentContainer();
					}
				}
			}
		}

		/// <summary>
		/// When a jobload is triggered, this method will be called to perform any required cleanup.
		/// </summary>
		/// <returns></returns>
		public override bool CleanUpAfterJobLoad()
		{
      		// Clears reference lines on every job load, so none survive into the loaded job.
      		EraseAllReferencLines();
			return true;
		}

		/// <summary>
		/// Tells you whether a command with the given ID should interupt any current command.
		/// </summary>
		/// <param name="commandID"></param>
		/// <returns></returns>
		public override bool CommandInteruptsOthers( int commandID )
		{
			// Only the auto-map toggle reports that it does not interrupt; every other id does.
			if( commandID == (int)ReferenceLineCommand.AutoMapReferenceLine ) 
				return false;

			return true;
		}
		
		/// <summary>
		/// A finished delegated command is dropped first. Control then falls to
		/// GetNextCommandStep(0), which has no case for the delegated enum ids and returns a blank
		/// step, apart from the highlight handling.
		/// </summary>
		public override CommandStep GetNextCommandStep()
		{
			if(	this.CurrentCommand.CommandComplete )
				this.CurrentCommand = null;

			if((ReferenceLineCommand)this.CurrentCommand.CommandID == ReferenceLineCommand.InputLineAtIntersectionOf2Lines2Lines  ||
				(ReferenceLineCommand)this.CurrentCommand.CommandID == ReferenceLineCommand.InputLineThruIntersectionOf2Lines ||
                (ReferenceLineCommand)this.CurrentCommand.CommandID == ReferenceLineCommand.InputAtSlopeThreePoints ||
                (ReferenceLineCommand)this.CurrentCommand.CommandID == ReferenceLineCommand.InputLineBetweenTwoLines )
			{
				return this.CurrentCommand.GetNextCommandStep();
			}

			return GetNextCommandStep( 0 );
		}
		/// <summary>
		/// Adds 180 degrees to angles below zero or equal to 180, within Units.ToleranceAngle, and
		/// leaves other angles as they are. Examples: -30 becomes 150, 180 becomes 360, 90 stays
		/// 90.
		/// </summary>
		static public float CheckImageAngleDirection( float angle )
		{
			if( angle.IsLessThan( 0.0f, Units.ToleranceAngle ) || angle.IsEqual( 180, Units.ToleranceAngle ) )
			{
				return angle + 180.0f;
			}
			else
			{
				return angle;
			}
		}

		/// <summary>
		/// Advances the built-in state machine by one step and returns what the host should show. A
		/// non-zero myStringID replaces only the first prompt of InputLinePArToLine.
		/// </summary>
		public CommandStep GetNextCommandStep( Strings.ID myStringID )
		{
			CommandStep commandStep = new CommandStep();

			// Line highlighting is stopped on every step and turned back on at the end only when
			// the next state waits for a line.
			this.InteractiveHighlightManager.EndAutoLineHighlights();

			switch( this.currentCommand )
			{
				case ReferenceLineCommand.InputLinePArToLine:
					switch( this.inputState )
					{
						case ReferenceLineInputState.SetPrompt:
							// Zero means use the default prompt, which differs depending on
							// whether a calling manager will receive the line.
							if( myStringID == 0 ) 
							{
								if( this.referenceLineInputCompleteHandler == null )
								{
									commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineSelectLineOrOffsetLikeThis );
								}
								else
								{
									commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineSelectLinePerpToPointPoint );
								}
							} 
							else 
							{
								commandStep.Prompt = Strings.Text( myStringID );
							}
							// Saved so that the default branch can show the same prompt again
							// while waiting for the click.
							this.promptedString = commandStep.Prompt;
							this.inputState = ReferenceLineInputState.DoSelectLine;

							break;

                        case ReferenceLineInputState.InvalidReferenceLineSelected:

                            // Only InvalidInputPoint has its own message; every other rejection
                            // shows the must-intersect text.
                            switch (validReferenceLineState)
                            {
                                case ReferenceLineValidity.InvalidInputPoint:
                                    commandStep.Prompt = Strings.Text(Strings.ID.ReferenceLineInvalidDownHereTryAgain);
                                    break;
                                case ReferenceLineValidity.InvalidLinesSelectedMustIntersect:
                                    commandStep.Prompt = Strings.Text(Strings.ID.ReferenceLineInvalidLinesParallelMustIntersect);
                                    break;
                                default:
                                    commandStep.Prompt = Strings.Text(Strings.ID.ReferenceLineInvalidLinesParallelMustIntersect);
                                    break;
                            }

                            this.promptedString = commandStep.Prompt;

                            // Goes straight back to waiting for a line, so the next click is
                            // validated afresh.
                            this.inputState = ReferenceLineInputState.DoSelectLine;
                            break;

						case ReferenceLineInputState.DoOffsetDistance:
							// The perpendicular angle comes back in radians and is converted to
							// degrees. Example: π/2 gives 180 × 0.5 = 90.
							float angleHz = (float)(180*(this.selectedLine.FindPerpAngleToHorizontal()/Math.PI));

							DistanceProperties distProperties = new DistanceProperties();
							distProperties.Angle = CheckImageAngleDirection( angleHz );
							distProperties.DirectionType = DistanceProperties.DirectionalType.VERT_HORIZONTAL;
							
							// The host shows this modal dialog. Its values come back through
							// CommandStepUserResults, which rebuilds the line at the entered
							// offset and moves to DoCreateParallelLineToLine; inputState is not
							// changed here.
							commandStep.ModalGridStyle = new PropertyGridDesignedFormStyle( "Reference Offset Distance", distProperties, typeof( DirectionalDialog ) );
							commandStep.Prompt = this.promptedString;
							break;

						case ReferenceLineInputState.DoCreateParallelLineToLine:
							// With a parallel-offset handler the line is neither added to a
							// container nor auto-mapped. The handler's return value decides
							// whether input ends or another line is picked.
							if( referenceLineParallelOffsetCompleteHandler != null && this.workingReferenceLine != null)
							{
								// The working line must also implement IReferenceLineEntity for
								// this cast. The segment and offset come from the InputData filled
								// by SetWorkingReferenceLine.
								if(referenceLineParallelOffsetCompleteHandler(this.inputData.EntitySeg, ((IReferenceLineEntity)this.workingReferenceLine).ReferenceLineEq, inputData.DistanceOffsetFromEntity ))
								{
									this.inputState = ReferenceLineInputState.Done;
									commandStep.CycleCommand = false;
								}
								else
								{
									this.inputState = ReferenceLineInputState.DoSelectLine;
									commandStep.CycleCommand = true;
								}
							}
							else
							{
								//create  step to cause user input modes to be cleared
								commandStep = new CommandStep();
								// unconditionally place the line at zero offset.  If the user want to alter the offset
								// then they can use the modal panel or grip later.
								if( this.workingReferenceLine != null )
								{
									// Auto-mapping applies only when no calling manager will
									// receive the line.
									if( ReferenceLineInputCompleteHandler == null )
									{
										ReferenceLineManagerUtilities.AutoMapWorkline( JobPortal, this.workingReferenceLine );
									}

									// Marks the candidate as a finished line before it is stored.
									this.workingReferenceLine.IsReferenceLineValid = true;
									
									// Make sure the reference line gets added to the current container.
									IEntityContainer currentContainer = this.JobPortal.CurrentView.CurrentContainer as IEntityContainer;
									if( currentContainer != null )
									{
										currentContainer.AddEntity( this.workingReferenceLine );
									}
								}

								// Reports completion while the line is kept. Without a handler the
								// command cycles back to SetPrompt for another line; with one it
								// calls back once and ends.
								commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Complete;

								if( this.referenceLineInputCompleteHandler == null  )
								{
									inputState = ReferenceLineInputState.SetPrompt;
									commandStep.CycleCommand = true;
								}
								else
								{
									CallbackToCallingManager( this.workingReferenceLine );
									inputState = ReferenceLineInputState.Done;
									commandStep.CycleCommand = false;
								}
							}
							break;

						// Reached on the step after creation. Clearing the enum makes
						// HasActiveCommand return false.
						case ReferenceLineInputState.Done:
							this.currentCommand = ReferenceLineCommand.None;
							this.promptedString = null;
							break;

						// Covers the waiting states by showing the last prompt again.
						default:
							commandStep.Prompt = promptedString;
							break;
					}
					break;

				case ReferenceLineCommand.InputLineAtIntersectionOf2LinesParallelOrPerpToLine:
				case ReferenceLineCommand.InputLinePerpToLine:
					switch( this.inputState )
					{
						case ReferenceLineInputState.SetPrompt:
							// Prompt sequence: count 0 asks for the first line, 1 for the second,
							// and 2 or more for the reference line. The count then rises, so the
							// click handler sees 1, 2 and 3.
							if( timePrompted == 0 )
							{
								commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineInputSelectIntersectionPoint );
							}
							else if( timePrompted == 1 )
							{
								commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineInputSelectSecondLine );
							}
							else 
							{
								if (currentCommand.Equals(ReferenceLineCommand.InputLineAtIntersectionOf2LinesParallelOrPerpToLine))
								{
								    commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineSelectLineOrOffsetLikeThis );
								}
								else
								{
									commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineSelectLinePerpOrOffsetLikeThis );
								}
							}

							timePrompted ++;
							this.promptedString = commandStep.Prompt;
							this.inputState = ReferenceLineInputState.DoSelectLine;
							break;

						// Unlike the parallel-to-line case, no prompt text is set while the dialog
						// is shown.
						case ReferenceLineInputState.DoOffsetDistance:
							float angle = (float)(180*(this.selectedLine.FindPerpAngleToHorizontal()/Math.PI));
					
							DistanceProperties distProperties = new DistanceProperties();
							distProperties.Angle = CheckImageAngleDirection( angle);
							distProperties.DirectionType = DistanceProperties.DirectionalType.VERT_HORIZONTAL;

							commandStep.ModalGridStyle = new PropertyGridDesignedFormStyle( "Reference Offset Distance", distProperties, typeof( DirectionalDialog ));
							break;

						case ReferenceLineInputState.DoCreateParOrPerpInt2Line:
							// With the perpendicular-to-point handler, no entity is created. The
							// handler gets the picked segment, the candidate's equation and the
							// intersection point, and the counter is reset here because this path
							// skips the Done step's reset.
							if( currentCommand == ReferenceLineCommand.InputLinePerpToLine && referenceLinePerpToPointCompleteHandler != null && workingReferenceLine != null )
							{
								referenceLinePerpToPointCompleteHandler( this.selectedEntitySegment,((IReferenceLineEntity)this.workingReferenceLine).ReferenceLineEq, this.intPoint2D[0] );
								this.inputState = ReferenceLineInputState.Done;
								commandStep.CycleCommand = false;
								this.timePrompted = 0;
							}
							else
							{
								commandStep = new CommandStep();
								LineEq newRefLineEq;
								// Both variants pass through intPoint2D[0] and apply
								// distanceOffset, which stays 0 when no dialog was used.
								if( currentCommand == ReferenceLineCommand.InputLineAtIntersectionOf2LinesParallelOrPerpToLine )
								{
									newRefLineEq = OnParOrPerpToLineThruIntOf2Lines(this.selectedLine, TypeOfDrawingLine.PARALLEL, this.intPoint2D[0], this.distanceOffset);
								}
								else
								{
									newRefLineEq = OnParOrPerpToLineThruIntOf2Lines(this.selectedLine, TypeOfDrawingLine.PERPENDICULAR, this.intPoint2D[0], this.distanceOffset);
								}
							
								// Replaces the candidate built by the click with a new entity
								// through the intersection. That entity is valid and carries the
								// temporary flag and the view type.
								this.workingReferenceLine = CreateReferenceLineEntityFromLineEquation( newRefLineEq );
								if( ReferenceLineInputCompleteHandler == null )
								{
									ReferenceLineManagerUtilities.AutoMapWorkline( JobPortal, this.workingReferenceLine );
								}
							
								IEntityContainer currentContainer = this.JobPortal.CurrentView.CurrentContainer as IEntityContainer;
								if( currentContainer != null )
								{
									currentContainer.AddEntity( this.workingReferenceLine );
								}

								//do callback to calling manager if in editor mode
								CallbackToCallingManager( this.workingReferenceLine );
								// Unlike the parallel-to-line command, this command always ends
								// after one line.
								this.inputState = ReferenceLineInputState.Done;
								commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
							}
							break;

						case ReferenceLineInputState.Done:
							this.currentCommand = ReferenceLineCommand.None;
							this.promptedString = null;
							// Reset so that a later run of this command starts at the first
							// prompt.
							this.timePrompted = 0;
							break;

						default:
							commandStep.Prompt = promptedString;
							break;
					}
					break;

				case ReferenceLineCommand.InputLineAtIntersectionOf3Planes3DParallelLine:
				case ReferenceLineCommand.InputLineThruIntersectionOf3Planes:
					switch( this.inputState )
					{
						case ReferenceLineInputState.SetPrompt:
							// Set before the counter check, so the three plane prompts wait for a
							// plane. The fourth prompt, at count 3, switches to waiting for a
							// line.
							this.inputState = ReferenceLineInputState.DoSelectPlane;
							if( timePrompted == 0 )
							{
								commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineInputSelectFirstPlane );
							}
							else if( timePrompted == 1 )
							{
								commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineInputSelectSecondPlane );
							}
							else if( timePrompted == 2 )
							{
								commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineInputSelectThirdPlane );
							}
							else if( timePrompted == 3 )
							{
								if( currentCommand.Equals(ReferenceLineCommand.InputLineAtIntersectionOf3Planes3DParallelLine))
								{
									commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineSelectLineOrOffsetLikeThis );
									
								}
								else
								{
									commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineSelectLinePerpOrOffsetLikeThis );
								}
								this.inputState = ReferenceLineInputState.DoSelectLine;
							}

							// Raised after the prompt is chosen. Example: the third plane prompt
							// moves the count from 2 to 3, which is the value the click handler
							// checks before intersecting.
							timePrompted ++;
							this.promptedString = commandStep.Prompt;
							break;

						case ReferenceLineInputState.DoOffsetDistance:
							float angle;
											
							// The parallel variant shows the angle perpendicular to the picked
							// line; the through variant shows the line's own angle.
							if( currentCommand == ReferenceLineCommand.InputLineAtIntersectionOf3Planes3DParallelLine )
							{
								angle = (float)(180*(this.selectedLine.FindPerpAngleToHorizontal()/Math.PI));
							}
							else
							{
								angle = (float)(180*(this.selectedLine.FindAngleToHorizontal()/Math.PI));
							}

							DistanceProperties distProperties = new DistanceProperties();
							distProperties.Angle = CheckImageAngleDirection( angle );
							distProperties.DirectionType = DistanceProperties.DirectionalType.VERT_HORIZONTAL;

							commandStep.ModalGridStyle = new PropertyGridDesignedFormStyle( "Reference Offset Distance", distProperties, typeof( DirectionalDialog ));
							break;

						// The 3D intersection point is reduced to 2D inside
						// OnParOrPerpToLineThruIntOf3Planes before the line is built.
						case ReferenceLineInputState.DoCreateParOrPerpInt3Planes:
							LineEq newRefLineEq;
							if( currentCommand == ReferenceLineCommand.InputLineAtIntersectionOf3Planes3DParallelLine )
							{
								newRefLineEq = OnParOrPerpToLineThruIntOf3Planes( this.selectedLine, TypeOfDrawingLine.PARALLEL, this.intPoint3D, this.distanceOffset);
							}
							else
							{
								newRefLineEq = OnParOrPerpToLineThruIntOf3Planes( this.selectedLine, TypeOfDrawingLine.PERPENDICULAR, this.intPoint3D, this.distanceOffset);
							}

							this.workingReferenceLine = CreateReferenceLineEntityFromLineEquation( newRefLineEq );
							if( ReferenceLineInputCompleteHandler == null )
							{
								ReferenceLineManagerUtilities.AutoMapWorkline( JobPortal, this.workingReferenceLine );
							}

							IEntityContainer currentContainer = this.JobPortal.CurrentView.CurrentContainer as IEntityContainer;
							if( currentContainer != null )
							{
								currentContainer.AddEntity( this.workingReferenceLine );
							}

							//do callback to calling manager if in editor mode
							CallbackToCallingManager( this.workingReferenceLine );	
							this.inputState = ReferenceLineInputState.Done;
							commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
							break;

						case ReferenceLineInputState.Done:
							this.currentCommand = ReferenceLineCommand.None;
							this.promptedString = null;
							break;
						default:
							commandStep.Prompt = promptedString;
							break;
					}
					break;

				case ReferenceLineCommand.InputLineAtIntersectionOf2Planes:
					switch( this.inputState )
					{
						case ReferenceLineInputState.SetPrompt:
							// Only counts 0 and 1 have prompts; after a failed intersection the
							// count is 0, so the first prompt comes back.
							if( timePrompted == 0 )
							{
								commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineInputSelectFirstOfTwoPlanes );
							}
							else if( timePrompted == 1 )
							{
								commandStep.Prompt = Strings.Text( Strings.ID.ReferenceLineInputSelectSecondOfTwoPlanes );
							}
							timePrompted ++;
							this.promptedString = commandStep.Prompt;
							this.inputState = ReferenceLineInputState.DoSelectPlane;
							break;

						case ReferenceLineInputState.DoOffsetDistance:
							// A zero-offset 2D line along the plane intersection is built only to
							// compute the dialog angle; it is not stored.
							LineSeg aLine = new LineSeg();
							aLine = OnParallelToIntOf2Planes( this.intLineEq3D[0], 0f);
							float angle = (float)(180*(aLine.FindPerpAngleToHorizontal()/Math.PI));

							DistanceProperties distProperties = new DistanceProperties();
							distProperties.Angle = CheckImageAngleDirection( angle );
							distProperties.DirectionType = DistanceProperties.DirectionalType.VERT_HORIZONTAL;

							commandStep.ModalGridStyle = new PropertyGridDesignedFormStyle( "Reference Offset Distance", distProperties, typeof( DirectionalDialog ));

							break;

						case ReferenceLineInputState.DoCreateOnParallelToIntOf2Planes:
							LineSeg newRefLineSeg = new LineSeg();
							// The same construction, now shifted by the entered offset, or by 0
							// when no dialog was used.
							newRefLineSeg = OnParallelToIntOf2Planes( this.intLineEq3D[0], this.distanceOffset);
							
							this.workingReferenceLine = CreateReferenceLineEntityFromLineSegment( newRefLineSeg );
							
							IEntityContainer currentContainer = this.JobPortal.CurrentView.CurrentContainer as IEntityContainer;
							if( currentContainer != null )
							{
								currentContainer.AddEntity( this.workingReferenceLine );
							}

							if( this.ReferenceLineInputCompleteHandler == null )
							{
								ReferenceLineManagerUtilities.AutoMapWorkline( JobPortal, this.workingReferenceLine );
							}

							//do callback to calling manager if in editor mode
							CallbackToCallingManager( this.workingReferenceLine );
							this.inputState = ReferenceLineInputState.Done;
							commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
							break;

						case ReferenceLineInputState.Done:
							this.currentCommand = ReferenceLineCommand.None;
							this.promptedString = null;
							break;
						default:
							commandStep.Prompt = promptedString;
							break;
					}
					break;

				case ReferenceLineCommand.EraseReferenceLine:
					switch( this.inputState )
					{						
						// Erases every reference line, then calls the parameterless
						// GetNextCommandStep. With no delegated object set, that re-enters this
						// method in the Done state, so one step both erases and exits.
						case ReferenceLineInputState.DoErase:
							EraseAllReferencLines();
							this.inputState = ReferenceLineInputState.Done;
							commandStep = GetNextCommandStep();
							break;

						case ReferenceLineInputState.Done:
                            // Resets the manager and reports EXIT, so the host leaves the command.
                            this.AbortCommand();
                            commandStep.CommandCurrentStatus = CommandStep.CommandStatus.EXIT;
							break;
					}
					break;
			}

			// Highlighting is turned back on only while a line pick is expected. A custom mask
			// narrows it; Mask.ALL or an empty mask use the default highlighting.
			if( this.inputState == ReferenceLineInputState.DoSelectLine 
					|| this.inputState == ReferenceLineInputState.DoSelectReferenceLine)
			{
				if( this.InteractiveHighlightManager != null )
				{
					if( !this.SnappingMask.IsZero && this.SnappingMask != Mask.ALL )
					{
						this.BeginAutoLineHighlights( this.SnappingMask );
					}
					else
						this.InteractiveHighlightManager.BeginAutoLineHighlights();
				}
			}

			return commandStep;
		}

		/// <summary>
		/// Handles values coming back from the offset dialog. Delegated commands handle their own
		/// results. For the built-in commands, only the DoOffsetDistance state uses the step, and
		/// the return value says whether it was used.
		/// </summary>
		public override bool CommandStepUserResults( CommandStep step )
		{
			if((ReferenceLineCommand)this.CurrentCommand.CommandID == ReferenceLineCommand.InputLineAtIntersectionOf2Lines2Lines ||
				(ReferenceLineCommand)this.CurrentCommand.CommandID == ReferenceLineCommand.InputLineThruIntersectionOf2Lines ||
                    (ReferenceLineCommand)this.CurrentCommand.CommandID == ReferenceLineCommand.InputAtSlopeThreePoints ||
                    (ReferenceLineCommand)this.CurrentCommand.CommandID == ReferenceLineCommand.InputLineBetweenTwoLines )
			{
				return this.CurrentCommand.CommandStepUserResults( step );
			}

			bool bResultsUsed = false;

			switch( this.currentCommand )
			{
				case ReferenceLineCommand.InputLinePArToLine:
					switch( this.inputState )
					{
						case ReferenceLineInputState.DoOffsetDistance:
							DistanceProperties distProperties = step.ModalGridStyle.Properties as DistanceProperties;
							if( distProperties != null )
							{
								// This command rebuilds the working line at the entered offset,
								// unlike the others, which only store distanceOffset. A step
								// without DistanceProperties keeps the zero-offset candidate built
								// at the click.
								SetWorkingReferenceLine( distProperties.Dist.Value );
							}
							this.inputState = ReferenceLineInputState.DoCreateParallelLineToLine;
							bResultsUsed = true;
							break;
					}
					break;

				case ReferenceLineCommand.InputLineAtIntersectionOf2LinesParallelOrPerpToLine:
				case ReferenceLineCommand.InputLinePerpToLine:
					switch( this.inputState )
					{
						case ReferenceLineInputState.DoOffsetDistance:
							DistanceProperties distProperties = step.ModalGridStyle.Properties as DistanceProperties;
							if( distProperties != null )
							{
								// Stored for DoCreateParOrPerpInt2Line; a missing property object
								// counts as an offset of 0.
								this.distanceOffset = distProperties.Dist.Value;
							}
							else
							{
								this.distanceOffset = 0;
							}

							if( this.currentCommand == ReferenceLineCommand.InputLineAtIntersectionOf2LinesParallelOrPerpToLine
								|| this.currentCommand == ReferenceLineCommand.InputLinePerpToLine)
							{
								this.inputState = ReferenceLineInputState.DoCreateParOrPerpInt2Line;
							}
							
							bResultsUsed = true;
							break;
					}
					break;
									
				case ReferenceLineCommand.InputLineAtIntersectionOf3Planes3DParallelLine:
				case ReferenceLineCommand.InputLineThruIntersectionOf3Planes:
					switch( this.inputState )
					{
						case ReferenceLineInputState.DoOffsetDistance:
							DistanceProperties distProperties = step.ModalGridStyle.Properties as DistanceProperties;
							if( distProperties != null )
							{
								// Used by the three-plane construction in the next step.
								this.distanceOffset = distProperties.Dist.Value;
							}
							else
							{
								this.distanceOffset = 0;
							}
							this.inputState = ReferenceLineInputState.DoCreateParOrPerpInt3Planes;
							bResultsUsed = true;
							break;
					}
					break;

				case ReferenceLineCommand.InputLineAtIntersectionOf2Planes:
					switch( this.inputState )
					{
						case ReferenceLineInputState.DoOffsetDistance:
							DistanceProperties distProperties = step.ModalGridStyle.Properties as DistanceProperties;
							if( distProperties != null )
							{
								// Used by OnParallelToIntOf2Planes in the
								// DoCreateOnParallelToIntOf2Planes step.
								this.distanceOffset = distProperties.Dist.Value;
							}
							else
							{
								this.distanceOffset = 0;
							}
							this.inputState = ReferenceLineInputState.DoCreateOnParallelToIntOf2Planes;
							bResultsUsed = true;
							break;
						}
					break;

				default:
					// Puts the last prompt back on the step and reports the results as unused.
					step.Prompt = this.promptedString;
					break;
			}
			
			return bResultsUsed;
		}

		/// <summary>
		/// Sets the working reference line.
		/// </summary>
		/// <param name="offsetValue">The offset value.</param>
		private void SetWorkingReferenceLine( float offsetValue )
		{				
			// A new entity is made on every call and is not added to any container here. The
			// creating step, or a handler, decides where it goes.
			this.workingReferenceLine = ReferenceLineFactory.NewInstance();
			this.workingReferenceLine.Create( this.selectedLine.ParallelDis(offsetValue) );
				
			this.workingReferenceLine.IsTempReferenceLine = this.IsTempRefLine;
				
			this.workingReferenceLine.ViewTypeCreatedIn = this.JobPortal.CurrentView.ViewType;

			// An exact comparison. Example: 0 gives false, and 2.5 gives true along with
			// DistanceOffsetFromEntity 2.5.
			bool refLineOffset = offsetValue != 0;

			this.inputData = new InputData() { EntitySeg = this.selectedEntitySegment, IsRefLineOffsetFromEntity = refLineOffset, DistanceOffsetFromEntity = offsetValue};
		}

		/// <summary>
		/// Aborts the command.
		/// </summary>
		/// <returns></returns>
		public override bool AbortCommand()
		{
			// Whatever comes next, the state machine stops and counters and offsets are cleared.
			this.inputState = ReferenceLineInputState.Done;
			this.timePrompted = 0;
			this.distanceOffset = 0;

			// If the next command belongs to another manager, this behaves like Escape and resets
			// every handler and setting, returning that path's false. Otherwise only selections
			// and filters are reset and handlers are kept, so the next command of this manager can
			// still use them.
			if( !IsMyCommand( this.CommandAboutToStart ) )
			{
				UserInput escKeyInput = new UserInput();
				escKeyInput.EventDetails = UserInput.InputEvent.Escape;
				return InputEvent( escKeyInput );
			}
			else
			{
				//reset all values to their starting values.  THIS IS NEEDED
				this.linesSelected = new LineSeg[4];
				this.planesSelected = new Plane3D[3];
				this.selectedLine = new LineSeg();
				this.planesSelected = new Plane3D[3];
				this.intLineEq3D = new LineEq3D[2];
				this.intPoint2D = new FPoint[2];
				this.currentCommand = ReferenceLineCommand.None;
				// Setting null brings back the id-0 placeholder, so a delegated command object
				// does not outlive the abort.
				this.CurrentCommand = null;
				
				// Clears the selection filter along with the geometry; handlers and other settings
				// are untouched on this path.
				this.ValidTypesForSelection = null;

				// New empty InputData, so a stale segment or offset cannot reach the
				// parallel-offset handler.
				this.inputData = new InputData(); 

				return true;
			}
		}

		public override bool InputEvent( UserInput info )
		{
			// Escape is the only event handled. It returns false so the host keeps passing the key
			// on, and every other event is ignored.
			switch( info.EventDetails )
			{
				case UserInput.InputEvent.Escape:
					
					this.CurrentCommand = null;
					this.currentCommand = ReferenceLineCommand.None;
					this.inputState = ReferenceLineInputState.Done;
		
					// Temporary lines are removed before the working line and handler are dropped.
					RemoveAllTemporaryReferenceLines();
					
					this.workingReferenceLine = null;
 					// Dropping the completion handler makes later lines permanent and auto-mapped
 					// by default.
 					this.referenceLineInputCompleteHandler = null;
					InteractiveHighlightManager.EndAutoLineHighlights();
					DefaultInputType = ReferenceLineCommand.None;
					this.ValidTypesForSelection = null;
					
				    #region UI Delegate Reset

                    //re-initialize delegates
					this.inputData = new InputData(); 
					// Restores every caller-set option to its field default, so the next caller
					// starts clean.
					this.UseContinuousInput = false; 
					this.SnappingMask = Mask.ALL; 
					this.CustomSnapSettings = null; 
					this.DisableXYOffsetDialog = false; 
					this.CommandsActiveInElevationView = true; 

					// Passing null empties the disabled list rather than restoring the four
					// defaults.
					this.SetReferenceLinesCommandsToDisable( null );
					this.PointSelectionHandler = null;

					this.referenceLinePointToPointCompleteHandler = null;
					this.referenceLinePointSlopeCompleteHandler = null;

					this.referenceLineInputTypeSelectedHandler = null;

					this.referenceLineBetweenTwoLinesCompleteHandler = null;
					this.referenceLineParallelOffsetCompleteHandler = null;

					this.referenceLineIntTwoLinesTwoLinesCompleteHandler = null;
					this.referenceLinePerpToPointCompleteHandler = null;

					#endregion
					
					return false;
			}
			
			return false;
		}
		
		/// <summary>
		/// Given an entity type, return whether that type is one
		/// possibly owned by this manager (this is the type of input that
		/// can be consumed)
		/// </summary>
		/// <param name="entity">The parameters defining The IEntity to operate on.</param>
		/// <returns>True if part of its data type heirarchy</returns>
		public override bool IsMyEntity( IEntity entity )
		{
			// Claims every reference line entity, temporary or not.
			return entity is IReferenceLine;		
		}
		
		/// <summary>
		/// Given an entity, return it's display props if part of this tool's
		/// data type heirarchy.
		/// Returns null if not part of the type heirarchy that this tool handles
		/// </summary>
		/// <param name="entity">The IEntity to get props from if matches my type.</param>
	    /// <returns>DisplayProperties that this tool cares about</returns>
		public override LormeNix.DisplayProperties.DisplayPropertiesBase GetDisplayProperties( IEntity entity )
		{
			// This manager supplies no display properties for its entities.
			return null;
		}

		/// <summary>
		/// Given an entity, set it's type specific display info if
		/// it is a member of me
		/// </summary>
		/// <param name="entity">The IEntity to set props on if match type</param>
		/// <param name="displayProperties">The DisplayProperties to apply</param>
		/// <returns>True if part of my heirarchy and therefore of my interest</returns>
		public override bool SetDisplayProperties( IEntity entity, LormeNix.DisplayProperties.DisplayPropertiesBase displayProperties )
		{
			// Always reports that it did not apply the properties.
			return false;
		}
		
		/// <summary>
		/// Given a command ID, return whether that command is one
		/// possibly owned by this manager (this is the type of input that
		/// can be consumed)
		/// </summary>
		/// <param name="commandID">The id of the command to check for my interest.</param>
		/// <returns>True if this cares about this command</returns>
		public override bool IsMyCommand( int commandID )
		{
			// Recognises the same ids that RouteCommand handles, including the auto-map toggle.
			// Any other id returns false.
			switch( (ReferenceLineCommand)commandID )
			{
				case ReferenceLineCommand.None:
				case ReferenceLineCommand.InputLineAtIntersectionOf2PlanesParallelToLine:
				case ReferenceLineCommand.InputLineAtIntersectionOf2PlanesPerpToLine:
				case ReferenceLineCommand.InputLinePArToLine:
				case ReferenceLineCommand.InputLineAtIntersectionOf2Planes:
				case ReferenceLineCommand.InputLineAtIntersectionOf3Planes3DParallelLine:
				case ReferenceLineCommand.InputLineThruIntersectionOf3Planes:
				case ReferenceLineCommand.InputLineAtIntersectionOf2LinesParallelOrPerpToLine:
				case ReferenceLineCommand.InputLinePerpToLine:
				case ReferenceLineCommand.InputLineAtIntersectionOf2Lines2Lines:
				case ReferenceLineCommand.EraseReferenceLine:
				case ReferenceLineCommand.InputLineAtIntersectionOf3Planes:
				case ReferenceLineCommand.AutoMapReferenceLine:
				case ReferenceLineCommand.InputLineThruIntersectionOf2Lines:
				case ReferenceLineCommand.InputAtSlopeThreePoints:
				case ReferenceLineCommand.InputLineBetweenTwoLines:
					return true;
			}

			return false;
		}

        public override String HelpTopicName
        {
            get
            {
                //chm file format: ReferenceLines
                return "::/Reference_Lines.htm";
            }
        }

		/// <summary>
		/// Updates the UI command clues.
		/// </summary>
		/// <param name="cmd">The cmd.</param>
		/// <param name="args">The args.</param>
		public override void UpdateUIClues(Command cmd, IUICommandArgs args)
		{
			bool enabled, optionSelected, visible;

			// Visibility comes from the private overload, which the public overload discards.
			this.GetReferenceLineCommandStates((ReferenceLineCommand)cmd.CommandID, out enabled, out optionSelected, out visible);

			cmd.Enabled = enabled;
			cmd.Checked = optionSelected;
			cmd.Visible = visible;
		}

		public override bool HasActiveCommand()
		{ 
			// Reads only the enum, so a delegated command counts as active through its enum id
			// even though its object lives in CurrentCommand.
			return this.currentCommand != ReferenceLineCommand.None; 
		}

        /// <summary>
        /// Three groups. The first is never checked and is enabled and visible unless disabled. The
        /// second is checked while running and depends on the view. The auto-map toggle mirrors its
        /// setting. Unknown ids are visible but disabled.
        /// </summary>
        private void GetReferenceLineCommandStates( ReferenceLineCommand referenceLineCommand, out bool isEnabled, out bool isChecked, out bool isVisible )
		{
			switch( referenceLineCommand )
			{
				case ReferenceLineCommand.None:
				case ReferenceLineCommand.InputLineAtIntersectionOf2PlanesParallelToLine:
				case ReferenceLineCommand.InputLineAtIntersectionOf2PlanesPerpToLine:
				case ReferenceLineCommand.InputLineAtIntersectionOf2Planes:
				case ReferenceLineCommand.InputLineAtIntersectionOf3Planes3DParallelLine:
				case ReferenceLineCommand.InputLineThruIntersectionOf3Planes:
				case ReferenceLineCommand.InputLineAtIntersectionOf2LinesParallelOrPerpToLine:
				case ReferenceLineCommand.EraseReferenceLine:
				case ReferenceLineCommand.InputLineAtIntersectionOf3Planes:
					isChecked = false;
                    isVisible = isEnabled = !IsCommandDisabled(referenceLineCommand);
					return;

				case ReferenceLineCommand.InputLinePArToLine:
                case ReferenceLineCommand.InputLinePerpToLine:
                case ReferenceLineCommand.InputLineAtIntersectionOf2Lines2Lines:
				case ReferenceLineCommand.InputLineThruIntersectionOf2Lines:
				case ReferenceLineCommand.InputAtSlopeThreePoints:
				case ReferenceLineCommand.InputLineBetweenTwoLines:
					isChecked = (currentCommand == referenceLineCommand);
                    
					// In a truss integration job viewing a truss profile, these commands are
					// hidden but keep their enabled state.
					if( this.JobPortal.Job.IsTrussIntegrationJob && IsTrussElevationView(JobPortal.CurrentView as IViewRouter) )
					{
						isEnabled = !IsCommandDisabled(referenceLineCommand);
						isVisible = false;
					}
					else if( ViewType.LengthHeight.HasFlag( JobPortal.CurrentView.ViewType ) && !CommandsActiveInElevationView )
					{
						isEnabled = false;
                        isVisible = true;
					}
					else
					{
                    	isVisible = isEnabled = !IsCommandDisabled(referenceLineCommand);
					}
					return;

				case ReferenceLineCommand.AutoMapReferenceLine:
					isChecked = this.JobPortal.SnappingAndSelectionSettings.AutoMapWorkline;
                    isEnabled = true;
                    isVisible = true;
					return;

				default:
					isEnabled = false;
					isChecked = false;
                    isVisible = true;
					return;
			}
		}

        private bool IsTrussElevationView(IViewRouter viewRouter)
        {
            // True only for a non-null router whose view type lies within LengthHeight and whose
            // viewed entity is a truss profile.
            return viewRouter != null && ViewType.LengthHeight.HasFlag( viewRouter.ViewType ) && viewRouter.ViewedEntity is ITrussProfile;
        }

        /// <summary>
		/// Gets the current command id.
		/// </summary>
		/// <returns>The current command id that this manager has acknowledged.</returns>
		public override int GetCurrentCommandID()
		{
			// Casts the enum; None is reported while idle.
			return (int)this.currentCommand;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns>A runtime resource buffer to be added to the active manager.</returns>
		public override RuntimeResourceBuffer RegisterResources()
		{
			// Returns an empty buffer.
			return new RuntimeResourceBuffer();
		}

		public IReferenceLine CreateReferenceLineEntityFromLineEquation( LineEq newLineEq )
		{
			// Also replaces workingReferenceLine. The entity is not added to a container here; the
			// caller does that.
			this.workingReferenceLine = ReferenceLineFactory.NewInstance();							

			this.workingReferenceLine.Create(newLineEq);
			this.workingReferenceLine.IsReferenceLineValid = true;

			this.workingReferenceLine.IsTempReferenceLine = this.IsTempRefLine;

			//set the view that this reference line was created on
			this.workingReferenceLine.ViewTypeCreatedIn = this.JobPortal.CurrentView.ViewType;

			return this.workingReferenceLine;
		}

		public IReferenceLine CreateReferenceLineEntityFromLineSegment( LineSeg newLineSeg )
		{
			// Same as the equation overload, but the entity is built from a finite segment.
			this.workingReferenceLine = ReferenceLineFactory.NewInstance();							

			this.workingReferenceLine.Create(newLineSeg);
			this.workingReferenceLine.IsReferenceLineValid = true;

			this.workingReferenceLine.IsTempReferenceLine = this.IsTempRefLine;

			//set the view that this reference line was created on
			this.workingReferenceLine.ViewTypeCreatedIn = this.JobPortal.CurrentView.ViewType;

			return this.workingReferenceLine;
		}

		public IReferenceLine FindClosestRefLine ( System.Drawing.PointF point  )
		{
			// Returns the first reference line found in the job's selected items, in enumeration
			// order, or null when none is selected.
			IReferenceLine returnRefLine = null;

			HitTestDetail detail = new HitTestDetail( ViewType.Plan, (FPoint)point, new Mask[]{ Mask.ALL } );

			foreach( HitTestDetail detailFinder in this.JobPortal.Job.SelectedItems )	
			{
				if( detailFinder.Entity is IReferenceLine )
				{
					returnRefLine = detailFinder.Entity as IReferenceLine;
					break;
				}
			}

			return returnRefLine;
		}

		/// <summary>
		/// Snaps the click to a line using SnappingMask and ValidTypesForSelection. On failure it
		/// returns an empty LineSeg and leaves selectedEntitySegment unchanged. When the snapped
		/// entity is a reference line, it also becomes the working line.
		/// </summary>
		public LineSeg GetSelectedLine( UserInput info, out bool isRefLine )
		{
			isRefLine = false;
			LineSeg selectedLineTemp = new LineSeg();
			
			LineSeg snapLine;
			EntitySegment tag;
			if( SnappingHelper.GetSnapLine( info, this.JobPortal, this.SnappingMask, this.ValidTypesForSelection, true, out snapLine, out tag))
			{
				selectedLineTemp = snapLine;
				this.selectedEntitySegment = tag;
				if( tag.SelectedEntity is IReferenceLine )
				{
					isRefLine = true;
					this.workingReferenceLine = tag.SelectedEntity as IReferenceLine;
				}
			}
			return selectedLineTemp;

		}

		/// <summary>
		/// For callers that do not need to know whether a reference line was hit.
		/// </summary>
		public LineSeg GetSelectedLine( UserInput info )
		{
			bool isRefLine = false;
			return GetSelectedLine( info, out isRefLine );
		}

		/// <summary>
		/// Returns the equation of the planar section closest to the point in the current view, or
		/// null when nothing is hit. MouseButton counts null as a missed pick.
		/// </summary>
		public Plane3D GetSelectedPlane( System.Drawing.PointF point )
		{
			Plane3D tmpPlane = null;
			HitTestDetail tmpDetail = this.JobPortal.GetAllSelectablesInCurrentView().GetAllEntitiesOfType( typeof(IPlanerSection), false ).HitTestForClosest( this.JobPortal, point, Mask.ALL );

			if( tmpDetail != null )
			{
				IPlanerSection tmpPlanerSection = tmpDetail.Entity as IPlanerSection;
				if( tmpPlanerSection != null )
				{
					tmpPlane = tmpPlanerSection.PlaneEqn;
				}
			}

			return tmpPlane;
		}
		
		public void RemoveExistingReferenceLine()
		{
			EntityCollection entityCollection = new EntityCollection();
			// Searches the whole job, but removes each found line through the current view's
			// container only.
			entityCollection = EntityEnumerableUtilities.GetAllEntitiesOfType( this.JobPortal.Job, typeof(IReferenceLine), true ); 
			if( entityCollection != null )
			{
				if( entityCollection.Count > 0 )
				{
					foreach( IEntity entity in entityCollection )
					{
						IEntityContainer currentContainer = this.JobPortal.CurrentView.CurrentContainer as IEntityContainer;
						if( currentContainer != null )
						{
							currentContainer.RemoveEntity( entity );
						}
					}
				}
			}
		}

		/// <summary>
		/// First builds the line perpendicular to the picked line through the point. PERPENDICULAR
		/// offsets that line; PARALLEL takes its perpendicular through the same point, which is
		/// parallel to the picked line, and then offsets it. Example: picked line y = 0 and point
		/// (3,4) give x = 3 or y = 4 before the offset.
		/// </summary>
		public LineEq OnParOrPerpToLineThruIntOf2Lines( LineSeg aSelectedLine, TypeOfDrawingLine aType, FPoint intersectedPoint, float offset )
		{			
			LineEq  selectedLineEq         = new LineEq( aSelectedLine );			
			LineEq  lineEqPerpToSelectLine = selectedLineEq.Perpendicular( intersectedPoint );
			LineEq  lineEqOffset;
			if( aType == TypeOfDrawingLine.PERPENDICULAR )
			{
				lineEqOffset = lineEqPerpToSelectLine.ParallelDis( offset );
			}
			else
			{
				lineEqOffset = lineEqPerpToSelectLine.Perpendicular( intersectedPoint ).ParallelDis( offset );
			}
			
			return lineEqOffset;
		}

		/// <summary>
		/// Same construction as the two-line version, using the 3D point reduced to 2D with
		/// Point2D.
		/// </summary>
		public LineEq OnParOrPerpToLineThruIntOf3Planes( LineSeg aSelectedLine, TypeOfDrawingLine aType,Point3D intersected3DPoint, float offset )
		{						
			LineEq  selectedLineEq         = new LineEq( aSelectedLine );
			LineEq  lineEqPerpToSelectLine = selectedLineEq.Perpendicular( intersected3DPoint.Point2D() );
			LineEq  lineEqOffset;
			if( aType == TypeOfDrawingLine.PERPENDICULAR )
			{
				lineEqOffset = lineEqPerpToSelectLine.ParallelDis( offset );
			}
			else
			{
				lineEqOffset = lineEqPerpToSelectLine.Perpendicular( intersected3DPoint.Point2D() ).ParallelDis( offset );
			}
			
			return lineEqOffset;
 		}

		/// <summary>
		/// Builds a second point one step along the line's A and B components from a point on it,
		/// then makes a 2D segment and offsets it. Example: a point at (2,3) with A = 1 and B = 0
		/// gives a segment from (2,3) to (3,3). With A and B both 0 the two points coincide.
		/// </summary>
		public LineSeg OnParallelToIntOf2Planes( LineEq3D intersectedLine, float offset )
		{
			LineSeg newLine;
			Point3D firstPoint = intersectedLine.Point0();
			Point3D secPoint = new Point3D( firstPoint.X + intersectedLine.A, firstPoint.Y + intersectedLine.B, 1.0F );

			newLine = new LineSeg( firstPoint.Point2D(), secPoint.Point2D() );

			return newLine.ParallelDis( offset );
 		}

		/// <summary>
		/// Returns the first temporary reference line in the current container, or null. The
		/// container must be an IEntityContainer for the cast to succeed.
		/// </summary>
		private IReferenceLine GetTemporaryRefLine()
		{
			IReferenceLine refLine = null;

			//get a list of reference lines in the current workspace
			EntityCollection entCollection = EntityEnumerableUtilities.GetAllEntitiesOfType( ((IEntityContainer)JobPortal.CurrentView.CurrentContainer).Entities, typeof(IReferenceLine), true );

			foreach( IReferenceLine refApp in entCollection )
			{
				if( refApp.IsTempReferenceLine )
				{
					refLine = refApp;
					break;
				}
			}

			return refLine;
		}

		/// <summary>
		/// This can be overridden to mandate that 100% of the
		/// entities actively managed require a special assistant manager to be in place.
		/// If set to true, it requires ALL entities of this type to have one of these.
		/// Can only be overridden once per application
		/// </summary>
		public override bool AssistantManagerOnly
		{
			// True, so every reference line is handled through this assistant manager.
			get{ return true; }
		}

		public bool Delete( ISimpleModify myEntity )
		{
			// Passes on the entity's own Delete result.
			if( myEntity.Delete() )
			{
				return true;
			}

			return false;
		}

		public override bool IsEnabled( GeometricEditCommand cmdID, IEntity selectedEntity )
		{
			// Only Delete and Shift are offered for reference lines.
			if( cmdID == GeometricEditCommand.Delete || cmdID == GeometricEditCommand.Shift )
			{
				return true;
			}
			
			return false;
		}

		public override bool OverridesEnabled( GeometricEditCommand cmdID )
		{
			// Always true, so IsEnabled decides every geometric edit command for these entities.
			return true;
		}

		public bool Shift( IAllowToShift myEntity, float distance )
		{    
			// Moves a reference line sideways by the vector from GetShiftDirection. Other
			// entities, or a null vector, return false.
			if( myEntity is IReferenceLine )
			{
				Vector3D direction = GetShiftDirection( myEntity, distance );
				if( direction != null)
				{
					Transform transFormRefLine = new Transform();
					transFormRefLine.Translate( new FPoint( direction.A, direction.B ) );

					//shift the reference lines
					this.GeometricTransform( (myEntity as IModify), transFormRefLine );

					return true;
				}
			}

			return false;
		}	

        /// <summary>
        /// Projects the first point of a segment of the line onto the offset copy and returns the
        /// difference. Example: line y = 0 with distance 3 gives (0, ±3, 0), the sign set by
        /// ParallelDis. Non-reference entities give null.
        /// </summary>
        public Vector3D GetShiftDirection(IAllowToShift myEntity, float shiftDistance)
		{
			if( myEntity is IReferenceLine )
			{
				IReferenceLine refLine = myEntity as IReferenceLine;
				LineEq offsetLineEq = refLine.ReferenceLineEq.ParallelDis( shiftDistance );
				FPoint point = refLine.ReferenceLineEq.GetASegment()[0];
				FPoint projectPoint = offsetLineEq.Project( point );

				return new Vector3D(projectPoint.X -point.X, projectPoint.Y -point.Y, 0.0f);
			}
			return null;
		}

		public bool AssignToLevel( IModify myEntity, BribeLio level )
		{
			// Assigning to a level is not supported for these entities.
			return false;
		}	

		public bool Elevate( IModify myEntity,float distance )
		{
			// Elevating is not supported either.
			return false;
		}

		public IModify Copy( IModify myEntity )
		{
			// Copy returns null, so callers get no copy.
			return null;
		}

		/// <summary>
		/// Applies the transform, tells the parent about a move or resize so that undo and the view
		/// can react, and marks the job changed. It always returns true.
		/// </summary>
		public bool GeometricTransform( IModify myEntity, ITransform transform )
		{
			myEntity.GeometricTransform( transform );
			
			//Send out entitychanged notification.
			IEntity entity = myEntity;
			if( entity != null && entity.Parent != null )
			{
				entity.Parent.EntityChanged( entity, EntityChangeType.MoveResize );
			}
			
			JobPortal.Job.SetJobChanged();

			return true;
		}

		public bool Cut( IModify myEntity )
		{
			// Cut is not supported.
			return false;
		}
		
		public bool Paste( IModify myEntity, ITransform transform )
		{
			// Paste is not supported.
			return false;
		}
		
		/// <summary>
		/// Each highlight wrapper forwards to the interactive selection manager and does nothing
		/// before AddSubEntityManagers has created it.
		/// </summary>
		public void BeginAutoLineHighlights()
		{
			if( this.InteractiveHighlightManager != null )
			{
				this.InteractiveHighlightManager.BeginAutoLineHighlights();
			}
		}

		public void BeginAutoLineHighlights( params Type[] highlightTypes )
		{
			if( this.InteractiveHighlightManager != null )
			{
				this.InteractiveHighlightManager.BeginAutoLineHighlights( highlightTypes ); 
			}
		}

		public void BeginAutoLineHighlights( Mask highlightMask )
		{
			if( this.InteractiveHighlightManager != null )
			{
				this.InteractiveHighlightManager.BeginAutoLineHighlights( highlightMask );
			}
		}

		public void BeginAutoLineHighlights( Mask highlightMask, params Type[] highlightTypes )
		{
			if( this.InteractiveHighlightManager != null )
			{
				this.InteractiveHighlightManager.BeginAutoLineHighlights( highlightMask, highlightTypes);
			}
		}

		public void BeginAutoLineHighlights( GetHightlightSegment getSegment )
		{
			if( this.InteractiveHighlightManager != null )
			{
				this.InteractiveHighlightManager.BeginAutoLineHighlights( getSegment );
			}
		}

		public void BeginAutoLineHighlights( GetHighlightSegment3D getSegment )
		{
			if( this.InteractiveHighlightManager != null )
			{
				this.InteractiveHighlightManager.BeginAutoLineHighlights( getSegment );
			}
		}
		
		public void EndAutoLineHighlights()
		{
			if( this.InteractiveHighlightManager != null )
			{
				this.InteractiveHighlightManager.EndAutoLineHighlights();
			}
		}
		
		public void BeginAutoPlaneHighlights()
		{
			if( this.InteractiveHighlightManager != null )
			{
				this.InteractiveHighlightManager.BeginAutoPlaneHighlights();
			}
		}
		
		public void EndAutoPlaneHighlights()
		{
			if( this.InteractiveHighlightManager != null )
			{
				this.InteractiveHighlightManager.EndAutoPlaneHighlights();
			}
		}

		public override string GetFriendlyName()
		{
			// Localised display name of this manager.
			return Strings.Text( Strings.ID.ReferenceLineFriendlyName );
		}
        #endregion
    }
}
