/*
 * Places a lateral transfer line on the current level in one of three ways: by clicking an
 * existing roof solid edge, wall, truss or beam; by clicking two points while Ctrl is held; or by
 * Shift-clicking an edge and then offsetting it by a distance entered in a modal dialog.
 * CurrentState drives a small state machine. GetNextCommandStep builds the prompt and property
 * grid for the current state, and the mouse handlers and CommandStepUserResults move the state
 * forward. Point1 and Point2 keep the chosen endpoints between these calls and are cleared on
 * Escape or after creation.
 */
using LormeNix.AddIn.Resources.EngineeringProcess;
using Daldaren.Entity;
using Daldaren.EntityManager.Assistant;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DesignedDialogs;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using System;

namespace Daldaren.EntityManager
{
    public class InputTransferLineCommand : BaseCommand
    {
        /// <summary>
        /// Picks which step builder GetNextCommandStep runs. StartCommand resets it to Properties,
        /// Abort sets it to Done, and mouse clicks and dialog results advance it.
        /// </summary>
        private State CurrentState { get; set; }

        private DisplayProperties Properties { get; set; }

        /// <summary>
        /// Null means no first point has been picked yet. A non-null Point1 keeps the command in
        /// point-picking mode even after Ctrl is released.
        /// </summary>
        private FPoint Point1 { get; set; }

        private FPoint Point2 { get; set; }

        public InputTransferLineCommand(int commandId, IJobPortalEx jobPortal, EntityManagerBase parent)
                    : base(commandId, jobPortal, parent) { }

        public override bool StartCommand(ViewType viewType)
        {
            CurrentState = State.Properties;
            this.Properties = new DisplayProperties();
            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            var retStep = new CommandStep();

            // Done has no case, so after Abort an empty CommandStep is returned.
            switch (CurrentState)
            {
                case State.Properties:
                    NextStep_Properties(retStep);
                    break;
                case State.SelectLine:
                    NextStep_SelectLine(retStep);
                    break;
                case State.OffsetDialog:
                    NextStep_ShowOffsetDialog(retStep);
                    break;
                case State.Create:
                    NextStep_Create(retStep);
                    break;
            }

            return retStep;
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            // While the offset dialog is open, the results belong to that dialog and not to the
            // modeless property grid.
            if (CurrentState == State.OffsetDialog)
            {
                return UserResults_ShowOffsetDialog(step);
            }

            // Properties is replaced only when the grid hands back a DisplayProperties instance;
            // otherwise the earlier one is kept.
            if (step.ModelessGridStyle != null)
            {
                DisplayProperties props = step.ModelessGridStyle.Properties as DisplayProperties;
                if (props != null)
                {
                    Properties = props;
                }
            }
            return true;
        }

        public override bool InputEvent(UserInput info)
		{
			switch (info.EventDetails)
			{

				case UserInput.InputEvent.Escape:
                    // Clears a half-finished pick so the next click starts over. Returning true
                    // here skips the base handling for Escape.
                    Point1 = Point2 = null;
                    return true;
            }

			return base.InputEvent(info);
		}

        public override bool MouseMove(UserInput input)
        {
            switch (CurrentState)
            {
                case State.SelectLine:
                    return MouseMove_SelectLine(input);
                default:
                    return true;
            }
        }

        public override bool MouseButton(UserInput input)
        {
            bool ret = true;

            if (input.LeftButtonUp)
            {
                // Once Point1 is set, every left click is treated as a point pick, whether or not
                // Ctrl is still down.
                if (input.Details.HasFlag(UserInput.InputDetails.ControlIsDown)
                    || Point1 != null)
                {

                    // The first click stores the snapped cursor position. A later click within
                    // Units.ToleranceDistance of Point1 is ignored, so clicking the same spot
                    // twice cannot make a zero-length line.
                    if (Point1 == null)
                    {
                        this.Point1 = (FPoint)(JobPortal.Cursor.WorldSnapOrig);
                    }
                    else if (!this.Point1.Equal((FPoint)JobPortal.Cursor.WorldSnapOrig, Units.ToleranceDistance))
                    {
                        this.Point2 = ((FPoint)JobPortal.Cursor.WorldSnapOrig);
                        CurrentState = State.Create;
                    }
                    ret = true;
                }
                else if(TryGetSegment(input, out var segment))
                {
                    // Segment mode uses the snapped edge's endpoints as they are. Shift sends them
                    // to the offset dialog instead of creating the line straight away.
                    Point1 = segment.StartPoint;
                    Point2 = segment.EndPoint;

                    if (input.Details.HasFlag(UserInput.InputDetails.ShiftIsDown))
                    {
                        CurrentState = State.OffsetDialog;
                    }
                    else
                    {
                        CurrentState = State.Create;
                    }
                    ret = true;
                }
                
            }
            return ret;
        }

        public override bool Abort()
        {
            CurrentState = State.Done;
            return base.Abort();
        }

        private void NextStep_Properties(CommandStep step)
        {
            // The grid edits this command's DisplayProperties. Falling through to
            // NextStep_SelectLine means the first step carries both the grid and the selection
            // prompt.
            step.ModelessGridStyle = new LormeNix.DisplayProperties.PropertyGridSingleObjectStyle(Properties.DisplayPropertyTypeName, Properties);

            NextStep_SelectLine(step);
        }

        private void NextStep_SelectLine(CommandStep step)
        {
            // Setting the state here sends later mouse moves to MouseMove_SelectLine.
            this.CurrentState = State.SelectLine;

            SetUpCursor();

            step.Prompt =
                "Left click to place lateral transfer line. SHIFT left click to offset. CTRL left click for point selection.";
        }

        private void NextStep_ShowOffsetDialog(CommandStep step)
        {
            var line = new LineEq(this.Point1 , this.Point2);

            // Takes the vector from the origin's projection on the line to its projection on the
            // line returned by ParallelDis(1), and turns its direction into degrees. For example,
            // a normalized vector of (0,1) gives Atan2(1,0) = 90, and (-1,0) gives 180. The dialog
            // then shows this as the direction of a positive offset.
            var angle = (float)(System.Math.Atan2(((line.ParallelDis(1)).Project(new FPoint())-line.Project(new FPoint())).NormalizedVector().Y, ((line.ParallelDis(1)).Project(new FPoint())-line.Project(new FPoint())).NormalizedVector().X) * 180.0 / System.Math.PI);
            
            DistanceProperties distProps = new DistanceProperties();
            distProps.Angle = angle;
            distProps.DirectionType = DistanceProperties.DirectionalType.Angle;

            step.ModalGridStyle = new PropertyGridDesignedFormStyle(
                "Offset lateral line distance",                
                distProps,
                typeof(DirectionalDialog));

            // Lets a cancel come back through CommandStepUserResults, where it is handled in
            // UserResults_ShowOffsetDialog.
            step.ModalGridStyle.ManagerHandlesCancel = true;

            step.Prompt = "Offset lateral line distance";

        }

        private void NextStep_Create(CommandStep step)
        {
            var ltl = new LateralTransferLine(new LineSeg(Point1, Point2));

            JobPortal.Job.CurrentLevel.AddEntity(ltl);
            // Clears the endpoints so the next placement starts from segment selection.
            Point1 = Point2 = null;

            // The finishing step also carries the property grid and prompt, and is marked
            // CommandComplete.
            NextStep_Properties(step);
            step.CommandCurrentStatus = CommandStep.CommandStatus.CommandComplete;
        }

        private bool UserResults_ShowOffsetDialog(CommandStep step)
        {
            // A Buttons value of ShowOKCancel is taken as a cancel: the command goes back to
            // selection and creates nothing.
            if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.ShowOKCancel)
            {
                this.CurrentState = State.SelectLine;
            }
            else
            {
                var props = step.ModalGridStyle.Properties as DistanceProperties;

                if (props != null)
                {
                    // A null distance leaves the state at OffsetDialog, so the next step shows the
                    // dialog again.
                    if (props.Dist != null)
                    {
                        var line = new LineSeg(Point1, Point2);
                        // Shifts the whole segment sideways by the entered distance, for example
                        // 12 units, and the shifted endpoints become the line that gets created.
                        var offsetLine = line.ParallelDis(props.Dist.Value);
                        Point1 = offsetLine.StartPoint;
                        Point2 = offsetLine.EndPoint;
                        CurrentState = State.Create;
                    }

                }
            }

            return true;
        }

        private bool MouseMove_SelectLine(UserInput input)
        {
            // Point mode draws a rubber-band line from Point1 to the snapped cursor. Segment mode
            // highlights the edge under the cursor instead.
            if (input.Details.HasFlag(UserInput.InputDetails.ControlIsDown) 
                || Point1 != null)
            {
                var cursor = JobPortal.Cursor;

                cursor.WantSnapping = true;
                cursor.Visible = true;

                // Clearing the primitives first means the preview disappears whenever snapping
                // fails.
                cursor.CustomCursorPrimitives = null;
                cursor.CursorType = InteractiveCursorPrimitive.DrawType.CustomPrimitives;

                // The preview line is drawn only when the helper reports a snap and a first point
                // already exists.
                if (new SnappingHelper(JobPortal).MouseMove(input))
                {
                    if (Point1 != null)
                    {
                        cursor.CustomCursorPrimitives = new PrimitiveBuffer()
                        {
                            new Line(
                                Types.MaskDetail(FamilyType.LateralTransferLine, Daldaren.EntityManager.Assistant.InteractiveSelection.HighlightID.Violator),
                                Point1,
                                JobPortal.Cursor.WorldSnapOrig)
                        };
                    }
                }

                JobPortal.SetCursorChanged();
            }
            else
            {
                // When no edge is found, the cursor is left untouched.
                if (TryGetSegment(input, out var segment))
                {
                    var prim = new PrimitiveBuffer()
                        {
                            new Line(
                                Types.MaskDetail(FamilyType.LateralTransferLine, Daldaren.EntityManager.Assistant.InteractiveSelection.HighlightID.Violator),
                                segment.StartPoint,
                                segment.EndPoint)
                        };

                    InteractiveCursorPrimitive cursor = JobPortal.Cursor;

                    cursor.Visible = true;
                    cursor.CustomCursorPrimitives = prim;
                    cursor.CursorType = InteractiveCursorPrimitive.DrawType.AxisBox;
                    JobPortal.SetCursorChanged();
                }
            }
            return true;
        }

        private bool TryGetSegment(UserInput input, out LineSeg segment)
        {
            // Edges of these four families are the only ones that can be picked as the base for a
            // transfer line.
            Mask mask = Types.Mask(FamilyType.RoofSolidEdge) | Types.Mask(FamilyType.CommonWall) | Types.Mask(FamilyType.Truss) | Types.Mask(FamilyType.Beam);

            if (SnappingHelper.GetSnapLine(input, JobPortal, mask, null, true, out LineSeg seg, out var es))
            {
                segment = seg;
                return true;
            }
            // On failure the out value is still whatever GetSnapLine wrote to it. The caller reads
            // segment only when this returns true.
            segment = seg;
            return false;
        }

        private void SetUpCursor()
        {
            // Keeps the cursor on the current level's surface, hides that surface and turns off
            // forced snapping. Snapping is turned back on in point mode by MouseMove_SelectLine.
            JobPortal.Cursor.ConstraintSurface.ContraintSetType = CursorContraintSetType.Level;
            JobPortal.Cursor.ConstraintSurface.IsHidden = true;
            JobPortal.Cursor.ForceSnapping = false;
            JobPortal.Cursor.Visible = true;
            this.JobPortal.Cursor.CustomCursorPrimitives = null;
            JobPortal.SetCursorChanged();
        }

        [Serializable]
        private class DisplayProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
        {
            public DisplayProperties()
            {
            }

            /// <summary>
            /// Returns null, so these display properties have no base properties behind them.
            /// </summary>
            public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties() => null;

            [System.ComponentModel.Browsable(false)]
            public override string DisplayPropertyName => this.DisplayPropertyTypeName;

            [System.ComponentModel.Browsable(false)]
            public override string DisplayPropertyTypeName => AddInStrings.Text(EngineeringProcessStrings.LateralTransferLineName);
        }

        /// <summary>
        /// Properties shows the grid and falls into SelectLine. SelectLine waits for clicks,
        /// OffsetDialog waits for a distance, Create adds the entity, and Done ends the command.
        /// </summary>
        private enum State
        {
            Properties,
            SelectLine,
            OffsetDialog,
            Create,
            Done
        }
    }
}
