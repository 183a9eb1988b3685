using System;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.EntryDialogs;
using LormeNix.Settings;
using Daldaren.EntityManager.Assistant.NotePad;
using Daldaren.EntityManager.Assistant.Round;
using Daldaren.EntityManager.Assistant.Simulator;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ImportExport;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.GraphicsAbstraction;
using Daldaren.Shared.Icons;
using Daldaren.Statistics;
using Strings = Daldaren.LocalizedStrings.Strings;

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.EntityManager.Assistant
{
	/// <summary>
	/// Receives the finished area as its points in order.
	/// </summary>
	public delegate void HighlightCompleteDelegate(FPoint[] points);
	/// <summary>
	/// All FMassistant commands.
	/// </summary>
	public enum AssistantCommand
	{
		NoCommand,
		HighlightArea,
        InteractiveSelection
	}
	public delegate bool HandleCommandStepUserResults(CommandStep step);
	public enum HighlightSequenceChangeType
	{
		Initial,
		LineAdded,
		LineRemoved
	}
	/// <summary>
	/// Called every time the sequence changes while an area is being built.
	/// </summary>
	public delegate void HighlightSequenceChangedDelegate(HighlightSequence highlightSequence);
	#region interface IArea
	/// <summary>
	/// A polygonal area built up one point at a time.
	/// </summary>
	public interface IArea : IDraw, IEntity, ICloneable, ISupportedModes, Daldaren.Interfaces.IEntityID
	{
		bool AddPoint(Point3D aPoint);
		Point3DArray GetPoints();
		Point3D GetPoint(int index);
		Point3D GetLastPoint();
		int NumPoints();
		/// <summary>
		/// Returns false when there is no point left to remove.
		/// </summary>
		bool RemoveLastPoint();
	}
	#endregion
	#region interface IFMassistantManager
	public interface IAssistantManager : IEntityManager, ICommandHandler, IUserInput, IReflectionIdentity
	{
		/// <summary>This method allows using applications to start the highlight area command.
		/// It sets up all the commands delegates for you.</summary>
		/// <param name="promptFirst"> The prompt to set in the command when first starting.
		/// You can leave this as null and the default will be used.</param>
		/// <param name="promptNext"> The prompt to set in the command after a point is clicked.
		/// You can leave this as null and the default will be used.</param>
		/// <param name="promptInvlidLine"> The prompt to set in the command when an invalid
		/// line is clicked.
		/// You can leave this as null and the default will be used.</param>
		/// <param name="warningInvalidClose"> The warning to display when the area was not
		/// closed correctly when the exit command was issued.
		/// You can leave this as null and the default will be used.</param>
		/// <param name="captionInvalidClose"> The caption for the invalid close warning.
		/// You can leave this as null and the default will be used.</param>
		IHighlightAreaCommand OpenHighlightArea(string promptFirst, string promptNext, string promptInvlidLine,
			string warningInvalidClose, string captionInvalidClose);

		/// <summary>This method allows using applications to force the close command to occur.</summary>
		/// <returns>True if the command got closed.
		/// False if the command was already closed.</returns>
		bool CloseCommand();

		/// <summary>Flag is true if there is a command open in this manager.</summary>
		bool IsCommandOpen { get; }

		/// <summary>Changes the currently set prompt for active command</summary>
		/// <param name="prompt">The new prompt to set/display on the command.</param>
		void SetPrompt(string prompt);

		/// <summary>This method allows using applications to force the continue command to occur.</summary>
		void Continue();
	}
	public interface IHighlightAreaCommand
	{
		/// <summary>The highlight areas command will call this function when the area is completed.
		/// The argument passed in is an array of the points that make up the area.</summary>
		HighlightCompleteDelegate HighlightCompleteHandler { get;set; }

		/// <summary>The highlight areas command will call this function when the area has changed.
		/// The argument passed in is the highlight area sequence object that is currently
		/// building the sequence.</summary>
		HighlightSequenceChangedDelegate HighlightChangedHandler { get; set; }

		/// <summary>
		/// The prompt to set for the current command.
		/// </summary>
		string Prompt { get;set; }

		/// <summary>
		/// Controls whether the XY offset can be present even inside an
		/// input command.
		/// </summary>
		bool EnableShiftOffsetPrompt { get; set; }
	}
	#endregion
	#region interface ILine
	public interface ILine : IDraw, IEntity, ICloneable, ISupportedModes, Daldaren.Interfaces.IEntityID
	{
		FPoint Start {get;}

		FPoint End {get;}
	}
	#endregion
	#region interface IPoint
	public interface IPoint : IDraw, IEntity, ICloneable, ISupportedModes, Daldaren.Interfaces.IEntityID, IPointEx
	{

        Point3D Location
        {
            get;
            set;
        }

        float X
        {
            get;
        }

        float Y
        {
            get;
        }

        float Z
        {
            get;
        }
	}
	#endregion
	#region interface IPointOffsetStrategy
	/// <summary>
	/// Internal: decides how a clicked point is offset through a dialog. HandleDialog sets
	/// succeeded through ref, so read the returned vector only when it is true.
	/// </summary>
	internal interface IPointOffsetStrategy
	{
		void GetDialog(CommandStep step);
		Vector3DStruct HandleDialog(CommandStep step, Point3D pointToOffset, IGraphicalView view, ref bool succeeded);
		bool ShowDialog();
	}
	#endregion
	public delegate void SmartMoveEditsCompleteDelegate();
	/// <summary>
	/// Moves run in two stages: early edits begin with InitiateSmartMove and late edits with
	/// PerformLateEdits, each with its own completion handler.
	/// </summary>
	public interface ISmartMoveManager : IEntityManager, ICommandHandler, IUserInput, IReflectionIdentity
	{
		void InitiateSmartMove(EntityCollection movedEntities, Vector3D moveVector);
		void PerformLateEdits();

		SmartMoveEditsCompleteDelegate EarlyEditsCompleteHandler { get; set; }
		SmartMoveEditsCompleteDelegate LateEditsCompleteHandler { get; set; }
	}
	#region enum UDLRCommand
	/// <summary>These are the possible UDLRCommands.</summary>
	/// <remarks>Note: if you add one here, then you must add it to UDLRManager.UDLRCommandToString().</remarks>
	public enum UDLRCommand
	{
		/// <summary>No command has been selected.</summary>
		NoCommand,
		/// <summary>The command to create the initial point.</summary>
		CreatePoint,
		/// <summary>The command to select starting point of a multiple point input.</summary>
		SelectStartingPoint,
		/// <summary>Up</summary>
		Up,
		/// <summary>Down</summary>
		Down,
		/// <summary>Left</summary>
		Left,
		/// <summary>Right</summary>
		Right,
		/// <summary>Angle: 135 deg</summary>
		NW,
		/// <summary>Angle: 45 deg</summary>
		NE,
		/// <summary>Angle: 225 deg</summary>
		SW,
		/// <summary>Angle: 315 deg</summary>
		SE,
		/// <summary>This command is used to simulate an actual point on the model being left clicked.</summary>
		ClickPoint,
		/// <summary>This command is used to close up a MultiPoint input.</summary>
		Close,
		/// <summary>Point offset command entry.</summary>
		OffsetPoint,
		/// <summary>Line offset command entry.</summary>
		OffsetLine,
		/// <summary>The endpoint selection command.</summary>
		SelectEndPoint,
		/// <summary>A vector utilizing select</summary>
		InputVector,
		/// <summary>line-to-line perpendicular restraint mode</summary>
		Perpendicular,
		/// <summary>line-to-line parallel restraint mode</summary>
		Parallel,
		/// <summary>Extend Restraint mode</summary>
		Extend,
		/// <summary>Curve with radius and angle/arc length</summary>
		Curve,
		/// <summary>Angle and distance or distance and angle or dist,dist,angles</summary>
		AngleDistance,
		/// <summary>Direct X and Y offset input.</summary>
		XY,
		/// <summary>A new side point.</summary>
		CreateSidePoint,
		/// <summary>Enter a 2-point crosing rectangle input.</summary>
		SelectRectangle,
		/// <summary>Elliptical input command.</summary>
		SelectEllipse,
		/// <summary>Circle input command.</summary>
		SelectCircle,
		/// <summary>You selected an arc input.</summary>
		SelectArc,
		/// <summary>You selected a spline input.</summary>
		SelectSpline,
		/// <summary>SkipGap input command</summary>
		SkipGap,
		/// <summary>Line selection mode</summary>
		SelectLine,
		/// <summary>Orthogonal (only 90 degree turns) input command.</summary>
		OrthogonalLine,
		/// <summary>Used for entry of outlines, the complicated restraint from second point(before third) to end point
		/// moved</summary>
		Outline,
        /// <summary>Used when a line is selected as the first move input.</summary>
        LineSelection,
        /// <summary>Navigation command.</summary>
        NAV
	}
	#endregion
	#region enum UDLRResultType
	/// <summary>This enumeration lists possible input types for the UDLRManager and are used with the
	/// UDLRManager.EndResultType property.</summary>
	public enum UDLRResultType
	{
		/// <summary>Initial value.</summary>
		None,
		/// <summary>The UDLR command the user performed has a Point result.</summary>
		Point,
		/// <summary>The UDLR command the user performed has a Segment result.</summary>
		Segment,
		/// <summary>The UDLR command the user performed has a MultiPoint result.</summary>
		MultiPoint
	}
	#endregion
	#region enum UDLRUserInputType
	/// <summary>Enumerates possible user input types for UDLR input.</summary>
	public enum UDLRUserInputType
	{
		/// <summary>Initial value.</summary>
		None, 
		/// <summary>User input is targeted to support entry from point to point.</summary>
		PointToPoint,
		/// <summary>User input is targeted to support line selection input.</summary>
		LineSelection,
		/// <summary>User input is a single point without arrows.</summary>
		SinglePoint
	}
	#endregion
	#region enum InputMode
	/// <summary>
	/// Input modes the point-entry manager can run.
	/// </summary>
	public enum InputMode
	{
		NoMode,
		AreaMode,
		LinearByPointMode,
		LinearByLineMode,
		PointMode,
		Custom,
		SideMode,
		MoveMode,
		DirectionalOnlyMoveMode,
		Rectangle,
		Arc,
		Spline,
		SkipGapMode,
		Orthogonal
	}
	#endregion
	#region enum LinearEntityInputMethod
	/// <summary>Describes the method a user used to complete a linear entity input command</summary>
	public enum LinearEntityInputMethod
	{
		/// <summary>User used two point to point inputs</summary>
		[LocDisplayName(Strings.ID.UDLRPointSelection)]PointSelection,
		/// <summary>User selected a line</summary>
		[LocDisplayName(Strings.ID.UDLRlineSelection)]LineSelection,
		/// <summary>Walls laid out automatically (the wall input settings' default, part 330)</summary>
		ByAutoLayouts
	}
	#endregion
	#region enum LinearInputStyle
	/// <summary>Describes the method a user used to complete a linear entity input command</summary>
	public enum LinearInputStyle
	{
		/// <summary>User used two point to point inputs</summary>
		[LocDisplayName(Strings.ID.BasicLinearInputStyleDoubleLine)]DoubleLine,
		/// <summary>User selected a line</summary>
		[LocDisplayName(Strings.ID.BasicLinearInputStyleSingleLine)]SingleLine,
		/// <summary>User used the dialog</summary>
		[LocDisplayName(Strings.ID.BasicLinearInputStyleSingleWithDialog)]SingleWithDialog
	}
	#endregion
	#region enum ReferenceLineID
	/// <summary>Enumerates the DisplayPropertiesIDs available for a reference line</summary>
	public enum ReferenceLineSwitchID
	{
		/// <summary>Represents the primitive line structure</summary>
		[NoColor]
		[NoSwitch]
		[LocDisplayName(Strings.ID.CommandPromptPrimativeLine)]
		ReferenceLine = 0
	}
	#endregion
	#region enum ReferenceLineLineID
	/// <summary>Enumerates the LineIDs available for a reference line</summary>
	public enum ReferenceLineLineID
	{
		/// <summary>Represents the primitive line structure</summary>
		[NoSwitch]
		[LocDisplayName(Strings.ID.CommandPromptPrimativeLine)]
		ReferenceLine = 0
	}
	#endregion
	#region delegate ProcessPointCallback
	/// <summary>
	/// Called for each entered point.
	/// </summary>
	public delegate bool ProcessPointCallback(FPoint pt);
	#endregion
	#region delegate UpdateUICluesCallback
	public delegate void UpdateUICluesCallback(Command cmd);
	#endregion
	#region interface IUDLRManager
	public interface IUDLRManager : IEntityManager, ICommandHandler, IUserInput, IReflectionIdentity, IUDLRManagerInternal
	{
		void BeginUDLRDirectionalOnlyMoveInput(UDLRMoveInputCompletedDelegate udlrMoveComplete);
		void AddUICluesCallback(UpdateUICluesCallback callback);
		void RemoveUICluesCallback(UpdateUICluesCallback callback);
		void AddProcessPointCallback(ProcessPointCallback callback);
		void RemoveProcessPointCallback(ProcessPointCallback callback);
		/// <summary>
		/// Together with UDLRInputMax, bounds the input values this manager accepts.
		/// </summary>
		float UDLRInputMin { get; set; }
		float UDLRInputMax { get; set; }
		bool AutoSetCommandComplete { get; set; }
		void CreateStartPoint(FPoint startPoint, LineSeg firstLineSeg);
		void PresetLineArray(Point3DArray points);
		bool OffsetDialogPopupReversed { get; set; }
		bool ShowAngleAsSlope { get; set; }
		IDisplayArcInputProperties DisplayArcInputProperties { get; set; }
		IDisplaySplineInputProperties DisplaySplineInputProperties { get; set; }
		bool AllowContinuationAfterClose { get; set; }
		bool EnableSuppressAdditionalXYOffset { get; set; }
        void SetLineEquationPointOffsetStrategy(LineEq lineEquation);
		bool DisableXYOffsetDialog { get; set; }
		void ClearPointOffsetStrategy();
		bool IsInputLinearEntitiesAfterBackSpaceRemoved { get; set; }
		/// <summary>
		/// Number of points entered so far; UDLRCountChangedHandler reports each change.
		/// </summary>
		int Count { get; }
		string ExtraUDLRString { get; set; }
		bool ConstrainEllipse { get; set; }
		string FirstPrompt { get; set; }
		string SecondPrompt { get; set; }
		InteractiveCursorPrimitive.DrawType DrawType {get;set;}
		SnappingHelper SnappingHelper {get;set;}
		FPoint StartingPoint {get;}
		Point3D StartingPoint3D {get;}
		bool PerformingOffset {get;}
		/// <summary>
		/// minLength is the shortest segment accepted in line-selection input; the prompt delegate
		/// is optional and defaults to null.
		/// </summary>
		void SetupLinearInputByLineSelection(UDLRGetLinearInputEntityDelegate getInputEntity, UDLRLinesCompleteDelegate linesComplete, UDLRFlipDelegate flip, UDLRCenterDelegate center, UDLRContinueInputStepDelegate continueInput, float minLength, UDLRSetPromptDelegate udlrSetPromptHandler = null);
		void ClearLinearInputByLineSelection();
		bool CloseInterruptsCommand { get; set; }
		bool AutoSetStartAtOriginInEmptyJob { get; set; }
		void ResetLinearByPointInput();
		bool InGapInputMode {get;}

		void SetUDLRCursor(PointF point, InteractiveCursorPrimitive.DrawType cursorType, bool snapping, bool visible);
		bool UDLRRightClickOnEmptyPolylineAborts { get; set; }
		/// <summary>Returns the User Input Type used for the input</summary>
		UDLRUserInputType CurrentInputType { get; set; }
		/// <summary>Returns the End Result of UDLR for the input.</summary>
		UDLRResultType EndResultType { get; set; }

		/// <summary>A string (RUDLR)</summary>
		string CloseUDLRVectorPrompt { get; set; }

		UDLRInputCompletedDelegate UDLRInputCompleteHandler { get;set; }
		UDLRSegmentCompletedDelegate UDLRSegmentCompleteHandler{ get;set; }
		UDLRMultiPointCompletedDelegate UDLRMultiPointCompletedHandler{ get;set; }
		UDLRInputFinalizedDelegate UDLRInputFinalizedHandler{ get;set; }
		UDLRAreaCompletedDelegate UDLRAreaCompleteHandler{ get;set; }
		UDLRRightMouseButtonAreaInputDelegate UDLRRightMouseButtonDuringAreaInputHandler {get;set;}
		UDLRPolylineCompletedDelegate UDLRPolylineCompleteHandler{ get;set; }
		UDLRPointCompletedDelegate UDLRPointCompleteHandler{ get;set; }
		UDLRReversableCursor UDLRReversableCursorHandler{ get;set; }
		UDLRSideCompletedDelegate UDLRSideCompleteHandler{ get;set; }
		UDLRMoveInputCompletedDelegate UDLRMoveInputCompleteHandler{ get;set; }
		UDLRContinueInputStepDelegate UDLRContinueInputStepHandler{ get;set; }
		UDLRCountChangedDelegate UDLRCountChangedHandler{ get;set; }
		UDLRRectangleCompletedDelegate UDLRRectangleCompleteHandler{ get;set; }
		UDLRArcCompletedDelegate UDLRArcCompleteHandler{ get;set; }
		UDLRSplineCompletedDelegate UDLRSplineCompleteHandler{ get;set; }
		UDLROrthogonalLineCompletedDeleate UDLROrthogonalCompleteHandler{ get;set; }
		UDLRSkipGapEnabledDelegate UDLRSkipGapEnabledHandler{ get;set; }

		/// <summary>Used to determine whether or not a segment can be repeated in a repeat action.</summary>
		UDLRSkipGapEnabledDelegate UDLRRepeatSkipGapEnabledHandler { get; set; }

		/// <summary>Called whenever a user presses backspace during a linear entity input command</summary>
		UDLREntityInputBackspaceDelegate UDLREntityInputBackspaceHandler { get; set; }

		UDLRPoppingUpPointOffsetDialogDelegate UDLRPoppingUpPointOffsetDialogHandler { get; set; }

		UDLRHandlingPointOffsetDialogDelegate UDLRHandlingPointOffsetDialogHandler { get; set; }

		UDLRStartingPointSelectedDelegate UDLRStartingPointSelectedHandler { get; set; }

		/// <summary>
		/// A delegate that allows the inputing type command (UDLR, Interactive Selection, Highlight Area) to respond
		/// on a per command basis and determine the final result of the input command.  If false is response
		/// from the callback (which can be passed UserInput), the command is aborted and no further input is accepted.
		/// </summary>
        HandleCommandStepUserResults HandleCommandStepUserResults { get; set; }
	}

	#region UDLR Delegates and Enums

	/// <summary>
	/// Passed by ref, so the handler may replace the chosen starting point before it is used.
	/// </summary>
	public delegate void UDLRStartingPointSelectedDelegate(ref FPoint startingPoint);
	/// <summary>This delegate is called when the user enters the UDLR input.  It provides
	/// the start and end of the UDLR input.</summary>
	public delegate void UDLRInputCompletedDelegate(FPoint startingPoint, FPoint endPoint);
	/// <summary>This is for people who don't want to check for different types like the other
	/// delegates ask them to.  This will simply call UDLRInputCompletedDelegate with
	/// Lat/Long, Inches, Feet whatever is selected.</summary>
	/// <param name="info">Has the UDLR information from the command.</param>
	public delegate void UDLRInputFinalizedDelegate(UserInput info);
	/// <summary>A delegate to pass the area when the area is completed.</summary>
	/// <param name="pointList">An array containing all the points that make up the area
	/// completed by the user.</param>
	public delegate void UDLRAreaCompletedDelegate(Point3DArray pointList);
	/// <summary>
	/// Called for a right mouse click during area input.
	/// </summary>
	public delegate void UDLRRightMouseButtonAreaInputDelegate(UserInput info);
	/// <summary>Called when the UDLR command was a close command, returns the poly line
	/// that was input by the user through all the segments in the command..</summary>
	/// <param name="pointList">A polyline containing all the points the user
	/// input except for the closing segment points.</param>
	public delegate void UDLRPolylineCompletedDelegate(Point3DArray pointList, bool abort);
	/// <summary>Called when the UDLR command was a close command, returns the spline
	/// that was input by the user through all the segments in the command..</summary>
	/// <param name="pointList">A polyline containing all the points the user
	/// input except for the closing segment points.</param>
	public delegate void UDLRSplineCompletedDelegate(Point3DArray pointList, bool abort);
	/// <summary>Called when the UDLR command was a single point command.
	/// Returns the point that the user selected in the command.</summary>
	/// <param name="point">The point the user input in the UDLR command.</param>
	public delegate void UDLRPointCompletedDelegate(Point3D point);
	/// <summary>The delegate that the application sets to display the correct cursor.  The Cursor
	/// Manager can be pulled up for us to use stock cursors or it can manage the cursors that the
	/// display jobs manager passed to it.</summary>
	public delegate void UDLRReversableCursor();
	/// <summary>
	/// shiftDown reports the Shift key state, and command says which direction command produced the
	/// point.
	/// </summary>
	public delegate void UDLRSideCompletedDelegate(Point3D point, bool shiftDown, UDLRCommand command);
	/// <summary>Called when an input entered a move and was finished (by entering a second point
	/// in a point:point input).</summary>
	/// <param name="vector">The vector of the input..</param>
	public delegate void UDLRMoveInputCompletedDelegate(Vector3D vector, bool isVector);
	/// <summary>Called when the command step was handled, allowing using applications to 
	/// take over the XYOffsetDialog and allow it to be displayed after a right click.</summary>
	/// <param name="step">The command step was just handled.</param>
	public delegate void UDLRContinueInputStepDelegate(CommandStep step);
	/// <summary>Called after the list of points has been modified.</summary>
	/// <param name="count">The new count.</param>
	public delegate void UDLRCountChangedDelegate(int count);

	/// <summary>Called after the user input a segment</summary>
	/// <remarks>Return true if you wish the UDLR command to continue with next point, 
	/// false if you want the UDLR command to terminate.</remarks>
	public delegate bool UDLRSegmentCompletedDelegate(Point3D startingPoint,
		Point3D endPoint);
	/// <summary>Called after the user input multiple points</summary>
	/// <remarks>Return true if you wish the UDLR command to continue with another command, 
	/// false if you want the UDLR command to terminate.</remarks>
	public delegate bool UDLRMultiPointCompletedDelegate(IUDLRCompletedData info);
	/// <summary>
	/// Both corner points of the rectangle entered by the user.
	/// </summary>
	public delegate void UDLRRectangleCompletedDelegate(FPoint startPoint, FPoint endPoint);
	public delegate void UDLRArcCompletedDelegate(ArcSeg arcSeg);
	public delegate void UDLROrthogonalLineCompletedDeleate(FPoint startPoint, FPoint endPoint);
	/// <summary>
	/// Line display ID for the input line while it is being drawn.
	/// </summary>
	internal enum UDLRInputLineIDs
	{
		[NoSwitch]
		[LocDisplayName(Strings.ID.UDLRInputLine)]
		InputLine,
	}
	/// <summary>
	/// Return true to allow the skip-gap step.
	/// </summary>
	public delegate bool UDLRSkipGapEnabledDelegate();
	/// <summary>Gets called by the UDLRManager anytime there is a need to know a direction for inputting extra points
	/// and extra linear entities when confirming a UDLR input.</summary>
	/// <param name="inputSeg">The segment that was hit on (first segment on multipoint input).</param>
	/// <param name="isFirst">True if the inputSeg was the first segment input by the user for the current UDLR input.</param>
	/// <param name="inputEntity">The entity to use as a key to getting the correct add command manager.</param>
	public delegate void UDLRGetLinearInputEntityDelegate(IUDLRInputEntityDetail detail, LineSeg inputSeg, bool isFirst, out UDLRLinearInputEntity inputEntity);
	/// <summary>
	/// Receives every linear entity created by a line-selection input at once.
	/// </summary>
	public delegate void UDLRLinesCompleteDelegate(List<UDLRLinearInputEntity> linearInputEntities);
	/// <summary>
	/// Called right before the linear entities are inserted (after the add manager modifies the linear entities)
	/// This will allow the user to respond to a flip command when using line selection.
	/// </summary>
	public delegate void UDLRFlipDelegate();
	/// <summary>
	/// Called when the user asks for centering during line-selection input.
	/// </summary>
	public delegate void UDLRCenterDelegate();
	public delegate void UDLRSetPromptDelegate(CommandStep step);
	/// <summary>Called when the user hits the back space key and the UDLR delegate remove the last linear entity
	/// inserted for the command, allowing anyone to change related properties in the add manager</summary>
	public delegate void UDLREntityInputBackspaceDelegate();
	/// <summary>Called right before the Point Offset dialog is sent to the callback, allowing users to modify the dialog shown.</summary>
	public delegate void UDLRPoppingUpPointOffsetDialogDelegate();
	/// <summary>Called right before any manage active is called for the given add manager and before any scheduling post commit
	/// for the given add manager, allowing anyone to handle the results (make changes, get data from the add manager</summary>
	public delegate void UDLRHandlingPointOffsetDialogDelegate();
	/// <summary>Describes what defines each linear segment created</summary>
	public interface IUDLRInputEntityDetail
	{
		/// <summary>
		/// Returns a separate detail object, so changes to the copy leave the original unchanged.
		/// </summary>
		IUDLRInputEntityDetail Copy();
	}

	/// <summary>
	/// Result of a multi-point input. When IsClosed is true, the last point may equal the first.
	/// </summary>
	public interface IUDLRCompletedData
	{
		/// <summary>Returns a Point3DArray for all points (and the indexing for the IsClosed flag).</summary>
		Point3DArray Points { get;}
		/// <summary>Returns whether or not the last two points were collinear (not two points the same). 
		/// If true, then the end point may be expected to be the same as the start point.
		/// </summary>
		bool IsClosed { get;}
	}
	#endregion
	#endregion
}
