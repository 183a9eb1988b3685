/*
 * Runs an interactive, multi-step command that changes the line type of one repair gusset already
 * placed in the truss elevation view. StartCommand copies the selected gusset's settings into an
 * editable properties object. GetNextCommandStep then drives a small state machine kept in
 * _commandState: it shows the property grid and waits for a pick, waits for a second pick if one
 * is needed, and then asks the engine to build the redefined gusset. Mouse clicks on wood members
 * supply the reference points, snapped through the shared SnappingHelper. On success the original
 * gusset is deleted, models are notified and the command ends; on failure the user is told and the
 * command goes back to its first step.
 */
extern alias assistant;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MemberProblem.TrussDesignEngine.Properties.Repairs;
using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.Settings;
using LormeNix.TrussDesignEngine.Commands;
using Daldaren.Engineering;
using Daldaren.Entity;
using assistant::Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;

namespace Daldaren.EntityManager
{

    /// <summary>
    /// StartCommand has to run first, because the mouse and step handlers read _properties,
    /// _profileTruss and _modeledTruss, which it fills in.
    /// </summary>
    internal class RedefineGussetLineTypeCommand : TrussElevationSymmetryCommand
    {
        #region Fields
        /// <summary>
        /// Engine command that actually builds the redefined gusset; SelectEntityToAddGusset
        /// accepts a pick only when this is not null.
        /// </summary>
        private readonly LormeNix.TrussDesignEngine.Commands.RedefineGussetLineTypeCommand _redefinitionCommand;
        /// <summary>
        /// Engine command used after a successful redefinition to delete the gusset that was being
        /// edited.
        /// </summary>
        private readonly DeleteRepairGussetCommand _deleteRepairGussetCommand;
        /// <summary>
        /// Current step of the state machine; it is set to SetLineType at construction, at start
        /// and after a failed attempt.
        /// </summary>
        private InputState _commandState;
        private IInteractiveSelectionManager _selectionManager;
        private SnappingHelper _snappingHelper;
        private IJob _job;
        private IModeledTrussFrame _modeledTruss;
        private ITrussProfile _profileTruss;
        /// <summary>
        /// Editable copy of the gusset's settings, built in StartCommand; when it is null the first
        /// step shows no grid and just cycles.
        /// </summary>
        private TrussDesignRepairGussetProperties _properties;
        /// <summary>
        /// Grid wrapper around _properties, recreated each time the first step is shown; the engine
        /// reads the user's chosen line type from it.
        /// </summary>
        private DisplayTrussDesignRepairGussetProperties _displayProps;
        /// <summary>
        /// Reference points in truss coordinates, already shifted by the profile's CapOriginOffset;
        /// both are reset to a default Point2D after each attempt.
        /// </summary>
        private LormeNix.Geometry.Point2D _selectedPoint1;
        private LormeNix.Geometry.Point2D _selectedPoint2;
        private TrussDesignWoodMember _selectedMember;
        /// <summary>
        /// Entity selected when the command started, kept so its RepairGusset can be deleted once
        /// the new one exists.
        /// </summary>
        private TrussDesignRepairGusset _selectedGusset;
        #endregion

        #region Enumerations
        /// <summary>
        /// State of command
        /// </summary>
        private enum InputState
        {
            /// <summary>
            /// Waiting for the line type to be set in the grid and for the first reference point to
            /// be picked.
            /// </summary>
            SetLineType = 0,
            /// <summary>
            /// Reached only for the Segment line type, which needs a second picked point.
            /// </summary>
            SelectRefPoint2,
            /// <summary>
            /// Both points are known, so the next step runs the engine.
            /// </summary>
            RedefineGusset
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cmdID"></param>
        /// <param name="manager"></param>
        /// <param name="interactiveSelectionManager"></param>
        /// <param name="engine"></param>
        /// <param name="snappingHelper"></param>
        public RedefineGussetLineTypeCommand(int cmdID, TrussDesignManager manager, IInteractiveSelectionManager interactiveSelectionManager, LormeNix.TrussDesignEngine.ITrussDesignEngine engine, SnappingHelper snappingHelper)
            : base(cmdID, manager.JobPortal, manager)
        {
            // Without an engine both engine commands stay null, and UpdateUIClues then never
            // enables the command.
            if (engine != null)
            {
                _redefinitionCommand = engine.GetCommand<LormeNix.TrussDesignEngine.Commands.RedefineGussetLineTypeCommand>(TrussDesignEngineCommandIdentifier.RedefineGussetLineType);
                _deleteRepairGussetCommand = engine.GetCommand<DeleteRepairGussetCommand>(TrussDesignEngineCommandIdentifier.DeleteRepairGusset);
            }
            _selectionManager = interactiveSelectionManager;
            _snappingHelper = snappingHelper;
            _job = manager.JobPortal.Job;
            _commandState = InputState.SetLineType;
        }
        #endregion

        #region IUIClient - Methods
        /// <summary>
        /// Called by Job Editor to start command.
        /// </summary>
        public override bool StartCommand(ViewType viewType)
        {
            // The start fails unless the job is showing a truss elevation; this call also fills in
            // the profile and the modeled truss that every later step uses.
            if (TrussElevationCommand.InTrussElevation(JobPortal, out _profileTruss, out _modeledTruss))
            {
                // Only a single selected repair gusset is loaded; in any other case _properties
                // keeps whatever value it already had, and the command still starts.
                if (_modeledTruss != null && JobPortal.SelectedItemCount == 1 && JobPortal.Job.SelectedItems.Contains(typeof(TrussDesignRepairGusset)))
                {
                    var selectedGusset = (TrussDesignRepairGusset)JobPortal.Job.SelectedItems.GetAt(0).Entity;
                    _selectedGusset = selectedGusset;
                    var gusset = selectedGusset.RepairGusset;

                    // Copies the existing gusset's settings so the redefined gusset keeps them. A
                    // missing sheathing shows as the name "Unspecified", SingleLayer maps to
                    // Single or Dual layers, and UseOrthogonalOffset picks Orthogonal or Polar
                    // offsets.
                    var gInfo = new GussetInfo
                    {
                        Gusset = gusset,
                        EditLineType = true,
                        EditOnlyLineType = true,
                        Label = gusset.Label,
                        IsStructural = gusset.IsStructural,
                        HorizOffset = gusset.HorizOffset,
                        VertOffset = gusset.VertOffset,
                        RefPoint1 = gusset.RefPoint1,
                        RefPoint2 = gusset.RefPoint2,
                        LineType = gusset.RepairLineDefinition,
                        OffsetDirection = gusset.UseOrthogonalOffset ? RepairOffsetDir.Orthogonal : RepairOffsetDir.Polar,
                        Length = gusset.Length,
                        Width = gusset.Width,
                        RepairSizeDetermination = gusset.RepairSizeDetermination,
                        UsePresetSizes = gusset.UsePresetSizes,
                        Angle = 0.0F,
                        ApplicationFace = gusset.ApplicationFace,
                        MaterialName = gusset.Sheathing != null ? gusset.Sheathing.Name : "Unspecified",
                        Sheathing = gusset.Sheathing,
                        NumLayers = gusset.SingleLayer ? RepairLayerCount.Single : RepairLayerCount.Dual,
                        MinPercentSharedLoad = gusset.MinPercentSharedLoad,
                        PercentSharedLoad = gusset.PercentSharedLoad,
                        AllowedPartNum = (AllowedPart)gusset.AllowedPartNumber,
                        Upgrade_CheckGrainDirection = gusset.UpgradeOption_CheckGrainDirection,
                        Upgrade_DoubleLayer = gusset.UpgradeOption_DoubleLayer,
                        MedialJustification = gusset.GussetMedialJustification,
                        LateralJustification = gusset.GussetLateralJustification,
                        ConsiderListId = _redefinitionCommand.RetrieveTrussMaterialListID(_modeledTruss)
                    };

                    _properties = new TrussDesignRepairGussetProperties(gusset, gInfo, _job);
                }
                // The selection is cleared only after the gusset has been read from it, so the
                // clicks that follow start from an empty selection.
                JobPortal.Job.SelectedItems.ClearWithEntityDeselected(JobPortal);
                _commandState = InputState.SetLineType;
                return base.StartCommand(viewType);
            }
            return false;
        }

        /// <summary>
        /// The command is always visible, but it is enabled only when exactly one repair gusset is
        /// selected, the RSA engineering configuration is not active and the engine command exists.
        /// </summary>
        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            cmd.Visible = true;
            cmd.Enabled = false;
            if (JobPortal.SelectedItemCount == 1
                && JobPortal.Job.SelectedItems.Contains(typeof(TrussDesignRepairGusset))
                && !ProgramConfiguration.IsCurrentConfiguration(TrussDesignConfigurations.RsaEngineering)) // Only enable for existing Gussets
            {
                var edit = (TrussDesignRepairGusset)JobPortal.Job.SelectedItems.GetAt(0).Entity;
                cmd.Enabled = (edit != null && _redefinitionCommand != null);
            }
        }

        /// <summary>
        /// Called by Job Editor when it is ready for the next step.
        /// </summary>
        public override CommandStep GetNextCommandStep()
        {
            var step = new CommandStep();
            switch (_commandState)
            {
                // The first step switches to a pick box that snaps to truss catch points, so the
                // reference-point click lands on a member.
                case InputState.SetLineType:
                    // Update the cursor.
                    JobPortal.Cursor.CursorType = InteractiveCursorPrimitive.DrawType.PickBox;
                    JobPortal.Cursor.SnapTypeCursor = Primitive.SnapType.TrussCatchPoints;
                    JobPortal.Cursor.WantSnapping = true;
                    JobPortal.Cursor.CustomChange = false;
                    JobPortal.Cursor.CustomCursorPrimitives = null;
                    JobPortal.Cursor.Visible = true;
                    JobPortal.SetCursorChanged();
                    step = GetNextCommandStep_SetLineType(step);
                    break;
                case InputState.SelectRefPoint2:
                    SetPrompt(step);
                    step = GetNextCommandStep_SelectRefPoint(step);
                    break;
                case InputState.RedefineGusset:
                    step = GetNextCommandStep_RedefineGusset(step);
                    break;
                default:
                    step = new CommandStep();
                    break;
            }
            return step;
        }

        /// <summary>
        /// Called when the truss Editor receives mouse message.
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public override bool MouseButton(UserInput info)
        {
            bool dispatchEvent = false;

            // This command does not handle double clicks and reports them as not dispatched.
            if (info.DoubleClick)
            {
                return false;
            }
            // A right click cancels: the plain arrow cursor without snapping is restored before
            // the manager aborts the command.
            if (info.RightButtonDown)
            {
                JobPortal.Cursor.CursorType = InteractiveCursorPrimitive.DrawType.Arrow;
                JobPortal.Cursor.SnapTypeCursor = Primitive.SnapType.None;
                JobPortal.Cursor.WantSnapping = false;
                JobPortal.Cursor.CustomChange = false;
                JobPortal.Cursor.CustomCursorPrimitives = null;
                JobPortal.Cursor.Visible = true;
                JobPortal.SetCursorChanged();
                Manager.AbortCommand();
                dispatchEvent = true;
            }

            if (info.LeftButtonDown)
            {
                FPoint p;
                // For MemberBeforeFinalMedial a single click is enough, because the second point
                // is derived from the clicked member's direction instead of being picked.
                if (_commandState == InputState.SetLineType &&
                     _properties.GstInfo.LineType == RepairLineType.MemberBeforeFinalMedial &&
                     _snappingHelper.MouseButton(info, out p) && SelectRefPoint(true, info, p))
                {
                    //Using update command RefPoint2, we need to follow the knee of the webs
                    var set = new EntityCollection(_profileTruss.TrussDesignEntities.Filter(true, typeof(TrussDesignWoodMember)));
                    if (set.Any())
                    {
                        // The closest member is found again from the raw click point, not the
                        // snapped one, so that its centre-line angle can be read.
                        var detail = set.HitTestForClosest(JobPortal, info.Point);
                        if (detail.ClosestDistance < info.Tolerance)
                        {
                            var member = detail.Entity as TrussDesignWoodMember;
                            var angle = member.GetMLine(LineLocn.Center).Line.GetAngle();
                            if (member != null && member.Member is IWoodMember)
                            {
                                // Example: with _selectedPoint1 at (10, 4) and a member centre
                                // line at angle 0, this gives (11, 4); at angle π/2 it gives (10,
                                // 5).
                                _selectedPoint2 = new LormeNix.Geometry.Point2D
                                    (_selectedPoint1.X + ((float)Math.Cos(angle)) * 1.0F, _selectedPoint1.Y + ((float)Math.Sin(angle) * 1.0F)); //The distance must be 1
                            }
                        }
                    }
                    // The state moves to RedefineGusset even when no member is hit here; in that
                    // case _selectedPoint2 keeps its reset value.
                    _commandState = InputState.RedefineGusset;
                    dispatchEvent = true;
                }
                else if (_commandState == InputState.SetLineType &&
                            _snappingHelper.MouseButton(info, out p) && SelectRefPoint(true, info, p))
                {
                    // Only the Segment line type needs a second pick; other line types go straight
                    // to redefinition.
                    if (_properties.GstInfo.LineType == RepairLineType.Segment)
                    {
                        _commandState = InputState.SelectRefPoint2;
                    }
                    else
                    {
                        _commandState = InputState.RedefineGusset;
                    }
                    dispatchEvent = true;
                }
                else if (_commandState == InputState.SelectRefPoint2 &&
                         _snappingHelper.MouseButton(info, out p) && SelectRefPoint(false, info, p))
                {
                    _commandState = InputState.RedefineGusset;
                    dispatchEvent = true;
                }
            }

            // True only when the click was a cancel or moved the state machine forward.
            return dispatchEvent;
        }

        /// <summary>
        /// Called when the user moves the mouse
        /// </summary>
        /// <param name="info"></param>
        /// <returns>True - This command handled mouse movement</returns>
        public override bool MouseMove(UserInput info)
        {
            // The snapping helper updates its snap marker, and the cursor is redrawn only when the
            // helper reports a change.
            if (_snappingHelper.MouseMove(info))
            {
                JobPortal.SetCursorChanged();
            }
            return base.MouseMove(info);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get the last step.
        /// </summary>
        /// <param name="step"></param>
        private CommandStep GetNextCommandStep_SelectRefPoint(CommandStep step)
        {
            SetPrompt(step);
            step.ModelessGridStyle = null;

            return step;
        }

        /// <summary>
        /// Hit-tests the snapped point against every wood member of the profile and accepts the
        /// closest one only when it lies within the input tolerance. An empty member set or a
        /// distant click returns false and leaves the state unchanged.
        /// </summary>
        private bool SelectRefPoint(bool isRefPoint1, UserInput info, FPoint point)
        {
            EntityCollection set = new EntityCollection
                (_profileTruss.TrussDesignEntities.Filter(true, typeof(TrussDesignWoodMember)));

            if (set.Any())
            {
                var detail = set.HitTestForClosest(JobPortal, (PointF)point);
                if (detail.ClosestDistance < info.Tolerance)
                {
                    return SelectEntityToAddGusset(isRefPoint1, detail);
                }
            }

            return false;
        }

        /// <summary>
        /// Select an entity to add the gusset
        /// Return true if something is selected
        /// </summary>
        private bool SelectEntityToAddGusset(bool isRefPonit1, HitTestDetail detail)
        {
            // _selectedMember is overwritten on every hit and becomes null when the closest entity
            // is not a wood member.
            _selectedMember = detail.Entity as TrussDesignWoodMember;
            if (_selectedMember != null && _selectedMember.Member is IWoodMember)
            {
                if (isRefPonit1)
                {
                    // The hit point is converted to truss coordinates with the profile's
                    // CapOriginOffset before it is stored.
                    _selectedPoint1 = detail.RequestedSelectionPoint.ToSuitePoint(
                        (x, y) => new LormeNix.Geometry.Point2D(x, y), _profileTruss.CapOriginOffset);
                }
                else
                {
                    _selectedPoint2 = detail.RequestedSelectionPoint.ToSuitePoint(
                        (x, y) => new LormeNix.Geometry.Point2D(x, y), _profileTruss.CapOriginOffset);
                }

                // A pick counts only when the engine command exists, so without an engine no click
                // ever advances the state.
                if (_redefinitionCommand != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get the Next Command Step to set live line type.
        /// </summary>
        /// <param name="step"></param>
        private CommandStep GetNextCommandStep_SetLineType(CommandStep step)
        {
            _commandState = InputState.SetLineType;
            if (AddProperties(step))
            {
                return step;
            }
            // With no properties to show, highlights and points are cleared and the step cycles,
            // so the command waits without a grid.
            _selectionManager.RemoveAllHighlights();
            _selectedPoint1 = new LormeNix.Geometry.Point2D();
            _selectedPoint2 = new LormeNix.Geometry.Point2D();
            step.ModelessGridStyle = null;
            step.CycleCommand = true;
            return step;
        }

        /// <summary>
        /// Add the display properties.
        /// </summary>
        private bool AddProperties(CommandStep step)
        {
            // Nothing is shown when StartCommand did not find a single repair gusset.
            if (_properties != null)
            {
                SetPrompt(step);
                step.ModelessGridStyle = null;
                // A new display wrapper is created each time, so the grid always reflects the
                // current _properties.
                _displayProps = new DisplayTrussDesignRepairGussetProperties(_properties);
                step.ModelessGridStyle = new PropertyGridSingleObjectStyle(_displayProps.DisplayPropertyName,
                    _displayProps);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Add Repair Gusset to truss
        /// </summary>
        private CommandStep GetNextCommandStep_RedefineGusset(CommandStep step)
        {
            // The engine builds the redefined gusset from the edited display properties and the
            // two picked points.
            if (CreateGusset() == GussetSolutionResult.NoSolutionFound)
            {
                MessageBox.Show(Strings.Text(Strings.ID.INTMSG_NoGussetSolution),
                Strings.Text(Strings.ID.INTMSG_WindowTitleFailure), MessageBoxButtons.OK, MessageBoxIcon.Error);
                _selectionManager.RemoveAllHighlights();
                _selectedPoint1 = new LormeNix.Geometry.Point2D();
                _selectedPoint2 = new LormeNix.Geometry.Point2D();
                step.ModelessGridStyle = null;
                step.CycleCommand = true;
                step.CommandCurrentStatus = CommandStep.CommandStatus.Continue;
                // After a failure the original gusset stays in place, and the command returns to
                // the first step so the user can change the line type or pick again.
                _commandState = InputState.SetLineType;
            }
            else
            {
                //It is needed to remove the NoneLine type gusset
                RemoveGusset();
                // The success path clears the same state as the failure path, then restores the
                // arrow cursor and aborts the command, so the command ends after one redefinition.
                _selectionManager.RemoveAllHighlights();
                _selectedPoint1 = new LormeNix.Geometry.Point2D();
                _selectedPoint2 = new LormeNix.Geometry.Point2D();
                step.ModelessGridStyle = null;
                step.CycleCommand = true;
                step.CommandCurrentStatus = CommandStep.CommandStatus.Continue;

                // Update the cursor.
                JobPortal.Cursor.CursorType = InteractiveCursorPrimitive.DrawType.Arrow;
                JobPortal.Cursor.SnapTypeCursor = Primitive.SnapType.None;
                JobPortal.Cursor.WantSnapping = false;
                JobPortal.Cursor.CustomChange = false;
                JobPortal.Cursor.CustomCursorPrimitives = null;
                JobPortal.Cursor.Visible = true;
                JobPortal.SetCursorChanged();
                JobPortal.AbortCommand();

                // Models are notified of the truss update last, after the old gusset has been
                // deleted.
                TrussDesignEngineUtility.NotifyModelsOfTrussChanges(
                        JobPortal, _modeledTruss, EntityChangeType.UPDATE);
            }
            return step;
        }

        /// <summary>
        /// Returns the engine's result; the caller treats only NoSolutionFound as a failure.
        /// </summary>
        private GussetSolutionResult CreateGusset()
        {
            return _redefinitionCommand.Execute(
                _modeledTruss,
                _displayProps,
                _selectedPoint1,
                _selectedPoint2);
        }
        /// <summary>
        /// Deletes the gusset that was selected at start from the modeled truss; this runs only
        /// after the new gusset has been created.
        /// </summary>
        private bool RemoveGusset()
        {
            return _deleteRepairGussetCommand.Execute(
                _modeledTruss,
                _selectedGusset.RepairGusset);
        }
        /// <summary>
        /// Helper function to return the InputState Prompt
        /// </summary>
        private void SetPrompt(CommandStep step)
        {
            // Only the two picking states set a prompt; RedefineGusset leaves the step's prompt as
            // it was.
            switch (_commandState)
            {
                case InputState.SetLineType:
                    step.Prompt = Strings.Text(Strings.ID.INTMSG_SelRedefineLineType);
                    break;
                case InputState.SelectRefPoint2:
                    step.Prompt = Strings.Text(Strings.ID.INTMSG_SelSegmentRedefineLineType);
                    break;
            }
        }

        /// <summary>
        /// While in the first state, each set of grid results rebuilds the grid around the same
        /// _displayProps, so the user's edits carry over to the next pick; the results are always
        /// reported as accepted.
        /// </summary>
        public override bool CommandStepUserResults(CommandStep step)
        {
            if (_commandState == InputState.SetLineType)
            {
                step.ModelessGridStyle = new PropertyGridSingleObjectStyle(
                    _displayProps.DisplayPropertyName, _displayProps);
            }
            return true;
        }
        #endregion
    }
}
