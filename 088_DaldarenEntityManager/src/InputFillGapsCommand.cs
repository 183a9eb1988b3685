/*
 * Runs a state-machine command that finds gaps in roof framing, previews each one and fills it
 * with trusses. It works either on every gap in the given or all complex planes, or on one gap
 * bounded by two picked parallel lines. Each GetNextCommandStep call runs FillGapsCommandStep on
 * the current FillGapsInputState, while mouse, key, escape and property-grid callbacks only change
 * that state for the next step to act on. Gaps are held in the auto-frame manager's interaction
 * aggregator and walked with its LocationOfAutoFrameSelection index, which PerformFillGap,
 * MoveGapDataIterator, ProcessPreviousFillGaps and DoneFillGapCommandStep move forward and back.
 * When the gaps run out the command finishes, hands its steps to an outlookers sub-command held in
 * CurrentCommandObject, or runs valley blocking; Abort clears previews and then notifies the
 * completion handler or the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.DisplayProperties;
using Daldaren.Shared;
using Daldaren.Utilities;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.LocalizedStrings;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Shared.Truss;
using LormeNix.EntityTypes;
using Daldaren.Shared.DisplayProperties;
using System.Windows.Forms;
using Daldaren.ServiceInterfaces.Truss;
using LormeNix.Infrastructure.Entity;
using Daldaren.Entity.DataEntities;
using LormeNix.Settings;

#pragma warning disable CS0612

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
    using Configuration = LormeNix.Settings.Configuration; // namespace Daldaren.Configuration would hide the enum here
    /// <summary>
    /// GetNextCommandStep, MouseButton, CommandStepUserResults and InputEvent first check whether a
    /// sub-command sits in CurrentCommandObject and forward to it if so, so this class's own state
    /// machine only reacts to them while CurrentCommandObject is a NoCommand.
    /// </summary>
    class InputFillGapsCommand : BaseCommand
    {
        /// <summary>
        /// Signature of the callback that Abort runs in place of clearing the manager's current
        /// command, so a caller can chain its own work after this command ends.
        /// </summary>
        public delegate void FillGapsCommandCompleteDelegate();

        /// <summary>
        /// States consumed by FillGapsCommandStep: ProcessGaps starts the whole-job path and
        /// SelectOneGapStartLine the single-gap path, the Interactive states loop once per gap, and
        /// Done ends the run.
        /// </summary>
        private enum FillGapsInputState
        {
            Done = 0,
            ProcessGaps = 1,
            InteractiveSetupGap = 2,
            InteractiveStandBy = 3,
            InteractiveFillGap = 4,
            InteractiveSkipGap = 5,
            DoPreviousFillGap = 6,
            DoReversePlanes = 7,
            /// <summary>
            /// Set by MarkStepCompleteForceCommandStep so that the forced extra step only reports
            /// Complete and does no other work.
            /// </summary>
            ForceCommandStep_MarkStepComplete = 8,
            SelectOneGapStartLine = 9,
            SelectOneGapEndLine = 10,
            SelectOneGapTemplate = 11,
            ProcessOneGap = 12,
            /// <summary>
            /// Assigned only while valley blocking runs in DoneFillGapCommandStep;
            /// FillGapsCommandStep has no case for it, so a step built in this state is left
            /// unchanged.
            /// </summary>
            ValleyBlockingComplete = 13
        }

        /// <summary>
        /// Backing field for FillGapsCommandCompleteHandler; when null, Abort clears the
        /// AutoFrameManager's current command instead.
        /// </summary>
        private FillGapsCommandCompleteDelegate fillGapsCommandCompleteHandler;
        /// <summary>
        /// Current state, changed both by the step handlers and by input callbacks, which only
        /// record what the next FillGapsCommandStep call should do.
        /// </summary>
        private FillGapsInputState _inputState;
        private IInteractiveSelectionManager _interactiveSelectionManager;
        /// <summary>
        /// Gap currently previewed; set from CreateFillGapHighlight and ProcessPreviousFillGaps,
        /// and used by InteractiveFillGapsUserResults as the cache to compare edits against when
        /// the current entry is not an existing fill gap.
        /// </summary>
        private GapDataCache _gapDataIterator;
        /// <summary>
        /// Grid properties last shown or edited; InteractiveFillGapCommandStep casts it to
        /// DisplayFillGapsProperties to apply them to an existing fill gap.
        /// </summary>
        private LormeNix.DisplayProperties.DisplayPropertiesBase selectedProps;

        /// <summary>
        /// Fill-gap defaults built from the job in the constructor; used for detection in
        /// ProcessGapsCommandStep and ProcessOneGapCommandStep, and its DesiredTrussShapeType
        /// decides whether UpdateDetailTrussesMaterials does anything.
        /// </summary>
        private FillGapsProperties _fillGapsProps;

        /// <summary>
        /// Toggled by Tab through DoReversePlanes and reset to false when processing, filling or
        /// finishing; CreateFillGapHighlight copies it into the gap's UseReversedPlanes.
        /// </summary>
        private bool _useReversePlanes = false;

        public FillGapsCommandCompleteDelegate FillGapsCommandCompleteHandler
        {
            get { return fillGapsCommandCompleteHandler; }
            set { fillGapsCommandCompleteHandler = value; }
        }

        /// <summary>
        /// The second constructor stores its plane list here as given, so it can become null;
        /// SelectedPlanes swaps null for an empty list before use.
        /// </summary>
        private List<IComplexPlane> _planes = new List<IComplexPlane>();
        private List<IComplexPlane> SelectedPlanes
        {
            get {
                if (_planes == null)
                {
                    _planes = new List<IComplexPlane>();
                }

                return this._planes;
            }
        }

        /// <summary>
        /// The selection manager passed to the constructor also serves as the highlight manager, so
        /// both roles act on one object.
        /// </summary>
        private IInteractiveHighlightManager interactiveHighlightManager
        {
            get { return this._interactiveSelectionManager; }            
        }
        /// <summary>
        /// The owning manager cast to AutoFrameManager with as, so it yields null if the base
        /// EntityManager is of another type.
        /// </summary>
        private AutoFrameManager AutoFrameManager
        {
            get
            {
                return base.EntityManager as AutoFrameManager;
            }
        }

        /// <summary>
        /// Every complex plane in the job, filled on first use by PlanesToProcess and not refreshed
        /// afterwards in this class.
        /// </summary>
        private EntityCollection allPlanesInJob;
        private TrussManager trussMgr;

        private TrussProperties TrussJobProperties
        {
            get
            {
                return TrussMgr.GetJobTrussProperties();
            }                        
        }

        /// <summary>
        /// Found through the job portal's manager list by the ITrussManager interface and cast to
        /// the concrete TrussManager; once found, later reads reuse the stored instance.
        /// </summary>
        public TrussManager TrussMgr
        {
            get {
                if (this.trussMgr != null)
                {
                    return this.trussMgr;
                }

                this.trussMgr = (TrussManager)base.JobPortal.Managers.FindManager(typeof(ITrussManager));
                return this.trussMgr;
            }
        }

        /// <summary>
        /// Planes that gap detection and truss creation work on: a new collection of the
        /// constructor-supplied planes when there are any, otherwise every IComplexPlane in the
        /// job.
        /// </summary>
        private EntityCollection PlanesToProcess
        {
            get
            {
                if (this.SelectedPlanes.Any())
                {
                    return new EntityCollection(this.SelectedPlanes);
                }

                return this.allPlanesInJob ??
                       (this.allPlanesInJob =
                           (EntityCollection) EntityEnumerableUtilities.GetAllEntitiesOfType(
                               (IEntityParent) base.JobPortal.Job, typeof(IComplexPlane), true));
            }
        }

        private AutoFrameProgramSettings programSettings;

        /// <summary>
        /// Auto-frame program settings fetched on first read and kept; DoneFillGapCommandStep reads
        /// AutoInputOutlookers from them.
        /// </summary>
        private AutoFrameProgramSettings AFProgramSettings
        {
            get
            {
                if ( programSettings == null)
                programSettings =
                    (AutoFrameProgramSettings)LormeNix.DisplayProperties.ProgramSettings.GetProgramSetting(
                    typeof(AutoFrameProgramSettings));
                return programSettings;
            }
        }

        /// <summary>
        /// View passed to StartCommand, kept so the outlookers sub-command can be started in the
        /// same view.
        /// </summary>
        private ViewType _viewType;
        private BaseCommand currentCommandObject;

        /// <summary>
        /// Sub-command that takes over step, mouse, grid and escape handling; it starts as a
        /// NoCommand so the state machine here is active, and only DoneFillGapCommandStep replaces
        /// it, with an InputOutlookersCommand.
        /// </summary>
        private BaseCommand CurrentCommandObject
        {
            get
            {
                if (currentCommandObject == null)
                {
                    currentCommandObject = new NoCommand(0, base.JobPortal);
                }

                return currentCommandObject;
            }
            set
            {
                currentCommandObject = value;
            }
        }

        /// <summary>
        /// Whole-job constructor: builds fill-gap defaults from the job, hides the truss shape
        /// choice, takes spacing from the job truss properties and asks for non-truss shapes;
        /// reading TrussJobProperties here means the truss manager must already be findable through
        /// the job portal.
        /// </summary>
        public InputFillGapsCommand(int cmdID, IJobPortalEx theJobPortal, AutoFrameManager parentManager, IInteractiveSelectionManager selectionMgr)
            : base(cmdID, theJobPortal, parentManager)
        {
            this._interactiveSelectionManager = selectionMgr;
            this._fillGapsProps =
                theJobPortal.Job.CreatePropertiesType<Daldaren.Shared.DisplayProperties.DisplayFillGapsProperties>()
                    .ContainedProps;
            this._fillGapsProps.ShowShapeTrussType = false;
            this._fillGapsProps.DesiredTrussSpacing = this.TrussJobProperties.Spacing;
            this._fillGapsProps.DesiredTrussShapeType = ShapeClass.NonTruss;
        }
        /// <summary>
        /// Constructor for a given plane list: applies the first constructor's defaults, then shows
        /// the shape choice and stores the requested shape and detail-truss data; a Detail shape
        /// makes each preview assign materials to its detail trusses.
        /// </summary>
        public InputFillGapsCommand(int cmdID, IJobPortalEx theJobPortal, AutoFrameManager parentManager, IInteractiveSelectionManager selectionMgr, List<IComplexPlane> planes, ShapeClass desiredTrussShapeType, DetailTrussGapData detailTrussGapData)
            : this(cmdID, theJobPortal, parentManager, selectionMgr)
        {
            this._planes = planes;
            this._fillGapsProps.ShowShapeTrussType = true;
            this._fillGapsProps.DesiredTrussShapeType = desiredTrussShapeType;
            this._fillGapsProps.DetailTrussGapData = detailTrussGapData;
            
        }

        /// <summary>
        /// Set only by the single-gap constructor and used by the line-picking states;
        /// DoneFillGapCommandStep removes its temporary lines and drops it.
        /// </summary>
        IReferenceLineManager _referenceLineManager;
        /// <summary>
        /// Single-gap constructor with the same defaults as the first plus the reference-line
        /// manager; setting _singleFillGap is the only way StartCommand picks
        /// SelectOneGapStartLine, so _referenceLineManager is set whenever the line-picking states
        /// run.
        /// </summary>
        public InputFillGapsCommand(int cmdID, IJobPortalEx theJobPortal, AutoFrameManager parentManager, IInteractiveSelectionManager selectionMgr,
            IReferenceLineManager refLineManager)
            : base(cmdID, theJobPortal, parentManager)
        {
            this._interactiveSelectionManager = selectionMgr;
            this._referenceLineManager = refLineManager;
            this._fillGapsProps =
                theJobPortal.Job.CreatePropertiesType<Daldaren.Shared.DisplayProperties.DisplayFillGapsProperties>()
                    .ContainedProps;
            this._fillGapsProps.ShowShapeTrussType = false;
            this._fillGapsProps.DesiredTrussSpacing = this.TrussJobProperties.Spacing;
            this._fillGapsProps.DesiredTrussShapeType = ShapeClass.NonTruss;
            this._singleFillGap = true;
        }

        /// <summary>
        /// True only for the single-gap constructor; selects the line-picking entry state and the
        /// single-gap finish in DoneFillGapCommandStep.
        /// </summary>
        bool _singleFillGap;

        /// <summary>
        /// Records the view and picks the entry state; no work happens until the first
        /// GetNextCommandStep call.
        /// </summary>
        public override bool StartCommand(ViewType viewType)
        {
            _viewType = viewType;
            if (_singleFillGap)
            {
                _inputState = FillGapsInputState.SelectOneGapStartLine;
            }
            else
            {
                this._inputState = FillGapsInputState.ProcessGaps;
            }
            return true;
        }

        /// <summary>
        /// While no sub-command runs, a new CommandStep is filled by the state machine; otherwise
        /// the sub-command builds the step.
        /// </summary>
        public override CommandStep GetNextCommandStep()
        {
            if (this.CurrentCommandObject is NoCommand)
            {
                var command = new CommandStep();
                FillGapsCommandStep(ref command);
                return command;
            }
            else
            {
                return this.CurrentCommandObject.GetNextCommandStep();
            }
        }

        /// <summary>
        /// Clicks only move the state: left click in standby fills the shown gap, right click in
        /// standby skips it, and right click while waiting for a template ends picking and
        /// processes the gap without one. Returns true only when one of these cases applied.
        /// </summary>
        public override bool MouseButton(UserInput info)
        {
            if( this.CurrentCommandObject is NoCommand)
            {
            bool flag = false;

            if (info.LeftButtonDown)
            {
                if (_inputState == FillGapsInputState.InteractiveStandBy)
                {
                    this._inputState = FillGapsInputState.InteractiveFillGap;
                    flag = true;
                }
            }
            else if (info.RightButtonDown)
            {
                switch (_inputState)
                {
                    case FillGapsInputState.InteractiveStandBy:
                        this._inputState = FillGapsInputState.InteractiveSkipGap;
                        flag = true;
                        break;
                    // No template was picked, so _roofSupportDetail stays null and
                    // ProcessOneGapCommandStep falls back to the start or end entity as template.
                    case FillGapsInputState.SelectOneGapTemplate:
                        {
                            _interactiveSelectionManager.EndAutoLineHighlights();
                            this._interactiveSelectionManager.AbortCommand();
                            this._inputState = FillGapsInputState.ProcessOneGap;
                            flag = true;
                        }
                        break;
                }
            }
            
            return flag;
            }
            else
            {
                return this.CurrentCommandObject.MouseButton(info);
            }
        }

        /// <summary>
        /// Grid results are taken only while a gap preview waits in standby; in any other own state
        /// they are refused with false.
        /// </summary>
        public override bool CommandStepUserResults(CommandStep step)
        {
            if (this.CurrentCommandObject is NoCommand)
            {
                if (this._inputState == FillGapsInputState.InteractiveStandBy)
                {
                    InteractiveFillGapsUserResults(step);

                    return true;
                }

                return false;
            }
            return this.CurrentCommandObject.CommandStepUserResults(step);
        }

        /// <summary>
        /// Tab in standby flips the reversed-planes choice for the next step, which rebuilds the
        /// preview; this check runs before the sub-command question, and other keys go to the base
        /// handling.
        /// </summary>
        public override bool ProcessKeyInput(UserKeyInput input)
        {
            if (input.KeyCode == Keys.Tab && this._inputState == FillGapsInputState.InteractiveStandBy)
            {
                this._inputState = FillGapsInputState.DoReversePlanes;
                return true;
            }

            return base.ProcessKeyInput(input);
        }

        /// <summary>
        /// Escape backs out one step: during single-gap picking it removes the last picked line's
        /// highlight, deletes that line and asks for it again; on the first pick it does nothing;
        /// in any other state it asks for the previous gap. Finish aborts the whole command through
        /// the job portal.
        /// </summary>
        public override bool InputEvent(UserInput info)
        {
            if (this.CurrentCommandObject is NoCommand)
            {
            if (info.EventDetails == UserInput.InputEvent.Escape)
            {
                switch (this._inputState)
                {
                    case FillGapsInputState.SelectOneGapEndLine:
                        // The end-line state is entered only after ReferenceLineInputComplete
                        // stored a start pick, so the start entity and line are set here.
                        this._interactiveSelectionManager.RemoveAllHighlightsForEntity(((IEntity)_startSelectedEntity).ContainingLevel, _startSelectedEntity);
                        ((ISimpleModify)_startSelectedRefLine).Delete();
                        _startSelectedRefLine = null; _startSelectedEntity = null;
                        this._inputState = FillGapsInputState.SelectOneGapStartLine;
                        break;
                    case FillGapsInputState.SelectOneGapTemplate:
                        {
                            // The template state is entered only after an end line parallel to the
                            // start was stored, so the end fields are set here; the interactive
                            // template selection is also stopped before going back.
                            this._interactiveSelectionManager.RemoveAllHighlightsForEntity(((IEntity)_endSelectedEntity).ContainingLevel, _endSelectedEntity);
                            _interactiveSelectionManager.EndAutoLineHighlights();
                            this._interactiveSelectionManager.AbortCommand();
                            ((ISimpleModify)_endSelectedRefLine).Delete();
                            _endSelectedRefLine = null; _endSelectedEntity = null;
                            this._inputState = FillGapsInputState.SelectOneGapEndLine;
                        }
                        break;

                    case FillGapsInputState.SelectOneGapStartLine:
                        break;

                    default:
                        this._inputState = FillGapsInputState.DoPreviousFillGap;
                        break;
                }

                return true;
            }
            else if (info.EventDetails == UserInput.InputEvent.Finish)
            {
                base.JobPortal.AbortCommand();
                return true;
            }
            }
            else
            {
                return this.CurrentCommandObject.InputEvent(info);
            }

            // Reached only for events other than Escape and Finish while no sub-command runs.
            return false;
        }

        /// <summary>
        /// Clears previews and selection first, then runs exactly one of the completion handler or
        /// the manager's ClearCurrentCommand, and finally the base abort.
        /// </summary>
        public override bool Abort()
        {
            CleanUp();

            if ( FillGapsCommandCompleteHandler != null )
                FillGapsCommandCompleteHandler();
            else
                this.AutoFrameManager.ClearCurrentCommand();

            return base.Abort();
        }

        #region Command State Machine

        /// <summary>
        /// Runs the work for the current state and fills the step; several handlers set _inputState
        /// again themselves, so one call can pass through more than one state, as setup falling
        /// straight into standby.
        /// </summary>
        private void FillGapsCommandStep(ref CommandStep step)
        {
            switch (this._inputState)
            {                
                // Reversing rebuilds the current gap's preview with the flipped flag and then
                // waits in standby again.
                case FillGapsInputState.DoReversePlanes:
                    this._useReversePlanes = !this._useReversePlanes;
                
                    InteractiveSetupGapCommandStep(step);
                    break;

                // Whole-job detection starts unreversed.
                case FillGapsInputState.ProcessGaps:
                    this._useReversePlanes = false;
                    ProcessGapsCommandStep(ref step);
                    break;

                // Starts single-gap picking fresh: forgets any earlier template, clears selection
                // and highlights, turns on automatic line highlights and points the reference-line
                // manager at ReferenceLineInputComplete with the allowed end types; the manager's
                // own step is used and only its prompt is replaced.
                case FillGapsInputState.SelectOneGapStartLine:
                    _roofSupportDetail = null;
                    base.JobPortal.Job.SelectedItems.ClearWithEntityDeselected(base.JobPortal);                    
                    _interactiveSelectionManager.RemoveAllHighlights();
                    interactiveHighlightManager.BeginAutoLineHighlights();
                    _referenceLineManager.ReferenceLineInputValidationHandler = null;
                    _referenceLineManager.ReferenceLineInputCompleteHandler = new ReferenceLineInputCompletedDelegate(ReferenceLineInputComplete);
                    _referenceLineManager.ValidTypesForSelection = this.ValidTypesForFillGapEnds;
                    step = this._referenceLineManager.GetNextCommandStep();
                    step.Prompt = Strings.Text(Strings.ID.PICK_FIRST_FILL_GAP_LINE);
                    break;
                case FillGapsInputState.SelectOneGapEndLine:
                    _referenceLineManager.ReferenceLineInputValidationHandler = null;
                    _referenceLineManager.ReferenceLineInputCompleteHandler = new ReferenceLineInputCompletedDelegate(ReferenceLineInputComplete);
                    _referenceLineManager.ValidTypesForSelection = this.ValidTypesForFillGapEnds;
                    step = this._referenceLineManager.GetNextCommandStep();
                    // The state is read again after the reference-line manager built its step, so
                    // the prompt follows whichever state is current then: the second-line prompt
                    // while still picking the end, the template prompt otherwise.
                    if(_inputState == FillGapsInputState.SelectOneGapEndLine)
                        step.Prompt = Strings.Text(Strings.ID.PICK_SECOND_FILL_GAP_LINE);
                    else
                        step.Prompt = Strings.Text(Strings.ID.PICK_FILL_GAP_TEMPLATE);
                    break;
                // Template picking: a single click selects one IRoofTruss with pan and zoom
                // allowed, and OneGapSelectionComplete receives the result.
                case FillGapsInputState.SelectOneGapTemplate:
                    var selArgs = new SelectionArgs(
                        SelectionStyle.SINGLE_CLICK_BOTH |
                        SelectionStyle.Mod_SingleClickFirstToFront |
                        SelectionStyle.Mod_PanZoomEnabled,
                        OneGapSelectionComplete,
                        typeof(IRoofTruss));

                    selArgs.HighlightAfterSelection = HighlightAfterSelection.SelectedEntities;
                    _interactiveSelectionManager.StartInteractiveSelection(selArgs);
                    step.Prompt = Strings.Text(Strings.ID.PICK_TEMPLATE);
                    break;
                // Entered from a template pick or a right click; builds the gap from the stored
                // start and end picks.
                case FillGapsInputState.ProcessOneGap:
                    this._useReversePlanes = false;
                    ProcessOneGapCommandStep(ref step);
                    break;

                case FillGapsInputState.InteractiveSetupGap:
                    InteractiveSetupGapCommandStep(step);
                    break;

                case FillGapsInputState.InteractiveStandBy:
                    InteractiveStandByCommandStep(step);
                    break;
                
                // Committing a gap resets the reverse toggle so the next gap's preview starts
                // unreversed.
                case FillGapsInputState.InteractiveFillGap:
                    this._useReversePlanes = false;
                    InteractiveFillGapCommandStep(ref step);
                    break;

                case FillGapsInputState.InteractiveSkipGap:
                    InteractiveSkipGapCommandStep(ref step);
                    break;

                // Entered on Escape from any interactive state; reopens the gap before the current
                // index.
                case FillGapsInputState.DoPreviousFillGap:
                    ProcessPreviousFillGaps(ref step);
                    break;

                case FillGapsInputState.ForceCommandStep_MarkStepComplete:
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                    break;

                // Ends the run: tears down the interactive state, clears prompts and switches off
                // the automatic line highlights begun for single-gap picking.
                case FillGapsInputState.Done:
                    this._useReversePlanes = false;
                    DoneFillGapCommandStep(ref step);
                    step.ClearPrompts = true;
                    this._interactiveSelectionManager.EndAutoLineHighlights();
                    break;
            }
        }

        /// <summary>
        /// Single-gap pick data: the picked entity, the reference line made for it, and that line
        /// as segment and as equation; the end fields below mirror these.
        /// </summary>
        ISelectable _startSelectedEntity;
        IReferenceLine _startSelectedRefLine;
        LineSeg _startReferenceLineSeg;
        LineEq _startReferenceLine;

        ISelectable _endSelectedEntity;
        IReferenceLine _endSelectedRefLine;
        LineSeg _endReferenceLineSeg;
        LineEq _endReferenceLine;

        /// <summary>
        /// Callback from the reference-line manager. The first pick fills the start fields and asks
        /// for the end line; the second fills the end fields and accepts them only if the end line
        /// is parallel to the start, otherwise the state stays on the end line so the next pick
        /// overwrites them.
        /// </summary>
        void ReferenceLineInputComplete(IReferenceLine selectedRefLine)
        {
            if (_inputState == FillGapsInputState.SelectOneGapStartLine)
            {
                _startSelectedRefLine = selectedRefLine;
                _startSelectedEntity = this._referenceLineManager.SelectedEntitySegment.SelectedEntity;
                _startReferenceLineSeg = selectedRefLine.ReferenceLineSeg;
                _startReferenceLine = selectedRefLine.ReferenceLineEq;
                _inputState = FillGapsInputState.SelectOneGapEndLine;
            }
            else
            {
                _endSelectedRefLine = selectedRefLine;
                _endSelectedEntity = this._referenceLineManager.SelectedEntitySegment.SelectedEntity;
                _endReferenceLineSeg = selectedRefLine.ReferenceLineSeg;
                _endReferenceLine = selectedRefLine.ReferenceLineEq;
                if (_startReferenceLine.IsParallel(_endReferenceLine))
                {
                    _inputState = FillGapsInputState.SelectOneGapTemplate;
                }
                else
                {
                    _inputState = FillGapsInputState.SelectOneGapEndLine;
                }
            }
            
        }

        /// <summary>
        /// Hit detail of the picked template truss; cleared each time start-line picking begins.
        /// </summary>
        HitTestDetail _roofSupportDetail;
        /// <summary>
        /// Acts only while a template is awaited; takes the first selected detail and moves on to
        /// building the gap.
        /// </summary>
        void OneGapSelectionComplete(SelectionResults results)
        {
            if (_inputState == FillGapsInputState.SelectOneGapTemplate)
            {
                _roofSupportDetail = results.SelectedDetails.GetAt(0);
                _inputState = FillGapsInputState.ProcessOneGap;
            }
        }
        /// <summary>
        /// Entity kinds that may bound a single gap; each read returns a new array of these five
        /// types.
        /// </summary>
        Type[] ValidTypesForFillGapEnds
        {
            get
            {
                return new Type[]
                {
                    typeof (IStructural),
                    typeof (IPlane),
                    typeof (IWorklineSimple),                    
                    typeof (IReferenceLine),                    
                    typeof (IWorkPoint)
                };
            }
        }

        /// <summary>
        /// Builds the preview for the gap at the current index when that entry is still raw gap
        /// data, then waits in standby; a null collection or an entry already turned into a fill
        /// gap gets no new preview. The value CreateFillGapHighlight returns replaces
        /// _gapDataIterator.
        /// </summary>
        void InteractiveSetupGapCommandStep(CommandStep step)
        {
            this._inputState = FillGapsInputState.InteractiveSetupGap;

            ArrayList gapCollection =
                this.AutoFrameManager.AutoframeInteractionAggregator.GetAutoFrameSelection(this.AutoFrameManager.LocationOfAutoFrameSelection);
            if (gapCollection != null)
            {
                if (gapCollection[0] is GapDataCache)
                {
                    _gapDataIterator = CreateFillGapHighlight(step,
                        gapCollection,
                        base.JobPortal, this.TrussJobProperties,
                        this.PlanesToProcess, 
                        TrussMgr,
                        this._interactiveSelectionManager, this.interactiveHighlightManager,
                        _gapDataIterator,
                        this._useReversePlanes);
                }
            }

            InteractiveStandByCommandStep(step);
        }

        /// <summary>
        /// Skipping removes the preview and its temporary entities, leaves the gap unfilled and
        /// advances to the next gap or finishes.
        /// </summary>
        void InteractiveSkipGapCommandStep(ref CommandStep step)
        {
            this._inputState = FillGapsInputState.InteractiveSkipGap;

            AutoFrameHelper.CleanUpAfterSkipGap(base.JobPortal);

            IInteractiveAutoFrame er;
            AutoFrameHelper.CleanUpInteractive(this._interactiveSelectionManager, this.interactiveHighlightManager, base.JobPortal, out er);
            MoveGapDataIterator(ref step);
        }

        /// <summary>
        /// Steps back to the previous gap and marks the state InteractiveFillGap, so the next step
        /// applies the grid properties to that gap. The index drops by one but not below zero: from
        /// 3 it becomes 2 after the previews are cleared, while at 0 nothing is cleared and the
        /// first gap is reopened.
        /// </summary>
        void ProcessPreviousFillGaps(ref CommandStep step)
        {
            if (base.JobPortal.Job.SelectedItems.Count > 0)
            {
                base.JobPortal.Job.SelectedItems.ClearWithEntityDeselected(base.JobPortal);
            }

            if (this.AutoFrameManager.LocationOfAutoFrameSelection > 0)
            {
                IInteractiveAutoFrame er;
                AutoFrameHelper.CleanUpInteractive(this._interactiveSelectionManager, this.interactiveHighlightManager, base.JobPortal, out er);
            }

            _useReversePlanes = false;
            if (this.AutoFrameManager.LocationOfAutoFrameSelection > 0)
            {
                this.AutoFrameManager.LocationOfAutoFrameSelection--;                
            }

            this._inputState = FillGapsInputState.InteractiveFillGap;

            ArrayList fillGapCollection = this.AutoFrameManager.AutoframeInteractionAggregator.GetAutoFrameSelection(this.AutoFrameManager.LocationOfAutoFrameSelection);
            if (fillGapCollection != null)
            {
                step.Prompt = Strings.Text(Strings.ID.AUTOFRAME_FILL_GAP_IS_SELECTED);
                // For an already filled gap each entry is selected through a hit detail and its
                // properties are shown for editing with the truss spacing counts filled in; the
                // last entry's properties and gap data become the current ones.
                if (fillGapCollection[0] is IFillGaps)
                {
                    step.Prompt = Strings.Text(Strings.ID.AUTOFRAME_GAP_PROPERTY_CHANGES_FROM_PREVIOUS_CHANGES_MESSAGE);
                    foreach (IFillGaps fillGapEntity in fillGapCollection)
                    {
                        // Plan view, default point and an all-type mask; only ClosestEntitySegment
                        // matters, pointing the selection at the fill gap.
                        HitTestDetail click = new HitTestDetail(
                           ViewType.PlanView, new FPoint(),
                           new Mask[] { Mask.SALL });
                        click.ClosestEntitySegment = new EntitySegment(fillGapEntity as ISelectable, Types.LocalMask(click.ClosestTypeMask));

                        Daldaren.Shared.DisplayProperties.DisplayFillGapsProperties gapProps = 
                            new Daldaren.Shared.DisplayProperties.DisplayFillGapsProperties(fillGapEntity.Properties);
                        gapProps.EdittingProps = true;

                        AutoFrameHelper.PopulateTrussSpacingCounts(fillGapEntity, gapProps);

                        step.ModelessGridStyle = new LormeNix.DisplayProperties.PropertyGridSingleObjectStyle(Strings.Text(Strings.ID.DEFAULT_GAP_PROPS), gapProps);
                        _gapDataIterator = fillGapEntity.GapDataCache;
                        selectedProps = gapProps;
                        base.JobPortal.Job.SelectedItems.Add(click);
                        // Each fill gap is reported as updated so views redraw it as selected; the
                        // job is marked changed once after the loop.
                        base.JobPortal.Job.EntityChanged(fillGapEntity, EntityChangeType.UPDATE);
                    }
                    base.JobPortal.Job.SetJobChanged();
                }               
            }   
        }

        /// <summary>
        /// Applies properties edited in the grid. The cache compared is the existing fill gap's
        /// when the current entry is one, otherwise the previewed gap data. A changed gable setting
        /// makes an existing fill gap recalculate in place with the state left in standby; manual
        /// gap data is re-initialized and its gables refreshed; detected gap data is found again
        /// with the new settings and replaced by the first overlapping result. Other changes only
        /// re-initialize the gap.
        /// </summary>
        void InteractiveFillGapsUserResults(CommandStep step)
        {
            Daldaren.Shared.DisplayProperties.DisplayFillGapsProperties fillGapPropsDisplay =
                    (step.ModelessGridStyle.Properties as Daldaren.Shared.DisplayProperties.DisplayFillGapsProperties);

            this.selectedProps = fillGapPropsDisplay;


            ArrayList fillGapCollection =
                this.AutoFrameManager.AutoframeInteractionAggregator.GetAutoFrameSelection(this.AutoFrameManager.LocationOfAutoFrameSelection);
            if (fillGapCollection != null)
            {
                GapDataCache gapCacheToUse = _gapDataIterator;
                if (fillGapCollection[0] is IFillGaps)
                {
                    gapCacheToUse = ((IFillGaps)fillGapCollection[0]).GapDataCache;
                }
                FillGapsProperties newFillGapsDefaultProps = new FillGapsProperties(fillGapPropsDisplay.ContainedProps);
                // Only gable-related settings are compared here; spacing and other edits take the
                // plain re-initialize path below.
                if (gapCacheToUse != null && gapCacheToUse.Properties.GableOffsetLine != newFillGapsDefaultProps.GableOffsetLine
                    || gapCacheToUse.Properties.GableTrussOffset != newFillGapsDefaultProps.GableTrussOffset
                    || gapCacheToUse.Properties.GableTrussBottomChordOffset != newFillGapsDefaultProps.GableTrussBottomChordOffset
                    || gapCacheToUse.Properties.GableTrussReferenceEdge != newFillGapsDefaultProps.GableTrussReferenceEdge
                    || gapCacheToUse.Properties.PlaceGableTruss != newFillGapsDefaultProps.PlaceGableTruss
                    || gapCacheToUse.Properties.StructuralGable != newFillGapsDefaultProps.StructuralGable
                    )
                {
                    if (fillGapCollection[0] is IFillGaps)
                    {
                        IFillGaps fillGap = (IFillGaps)fillGapCollection[0];
                        fillGap.GapDataCache.Properties = new FillGapsProperties(newFillGapsDefaultProps);
                        AutoFrameHelper.RecalculateGap(fillGap,
                        this.TrussJobProperties,
                        base.JobPortal, this.PlanesToProcess, this.TrussMgr);
                        return;
                    }
                    else if (fillGapCollection[0] is GapDataCache)
                    {
                        // Manually made gaps cannot be found again by detection, so they are
                        // rebuilt from their own data with the new properties.
                        if (gapCacheToUse.GapOriginType == GapDataCache.GapType.Manual)
                        {
                            gapCacheToUse.Properties = new FillGapsProperties(fillGapPropsDisplay.ContainedProps);
                            AutoFrameHelper.InitializeGap(gapCacheToUse);
                            AutoFrameHelper.RefreshGapGables(gapCacheToUse, gapCacheToUse.Properties, TrussJobProperties, base.JobPortal, PlanesToProcess, TrussMgr);
                            this._inputState = FillGapsInputState.InteractiveSetupGap;
                            return;

                        }
                        // Detection reruns on the same planes with the edited defaults; if no
                        // detected gap overlaps the current one, nothing is replaced and the state
                        // stays in standby.
                        var fillGapList = AutoFrameHelper.DetectFramingGaps(newFillGapsDefaultProps,
                        this.TrussJobProperties,
                        base.JobPortal, this.PlanesToProcess, this.TrussMgr);
                        foreach(var detectedGapData in fillGapList)
                        {
                            if ( gapCacheToUse.GapOverlaps(detectedGapData) )
                            {
                                this.AutoFrameManager.AutoframeInteractionAggregator.ReplaceGapData(this.AutoFrameManager.LocationOfAutoFrameSelection,
                                    detectedGapData);
                                AutoFrameHelper.InitializeGap(detectedGapData);
                                this._inputState = FillGapsInputState.InteractiveSetupGap;
                                return;
                            }

                        }

                    }
                    else
                    {
                        gapCacheToUse.Properties = new FillGapsProperties(fillGapPropsDisplay.ContainedProps);
                        AutoFrameHelper.InitializeGap(gapCacheToUse);
                        this._inputState = FillGapsInputState.InteractiveSetupGap;
                        return;
                    }
                }
                else
                {
                    // Setting InteractiveSetupGap makes the next step rebuild the preview from the
                    // re-initialized gap.
                    gapCacheToUse.Properties = new FillGapsProperties(fillGapPropsDisplay.ContainedProps);
                    AutoFrameHelper.InitializeGap(gapCacheToUse);
                    this._inputState = FillGapsInputState.InteractiveSetupGap;
                }
            }
        }


        /// <summary>
        /// Ends gap processing in one of three ways: single-gap mode finishes at once; with
        /// automatic outlookers enabled an outlookers sub-command takes over; otherwise the run
        /// finishes, with a valley-blocking pass first under the local-display configuration.
        /// Temporary reference lines are removed and the manager dropped before any of these.
        /// </summary>
        void DoneFillGapCommandStep(ref CommandStep step)
        {
            IInteractiveAutoFrame er;
            AutoFrameHelper.CleanUpInteractive(this._interactiveSelectionManager, this.interactiveHighlightManager, base.JobPortal, out er);
            if (this._referenceLineManager != null)
            {
                this._referenceLineManager.RemoveAllTemporaryReferenceLines();
                this._referenceLineManager = null;
            }
            if ( _singleFillGap )
            {
                // Moving the index past the last gap leaves the next auto-frame entry as the
                // current one.
                this.AutoFrameManager.LocationOfAutoFrameSelection++;
                step.ClearPrompts = true;
                step.ModelessGridStyle = null;
                step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                _inputState = FillGapsInputState.Done;
                base.JobPortal.AbortCommand();
            }
            else if (this.AFProgramSettings.AutoInputOutlookers)
            {
                // The forced step makes the view ask for another step; from then on
                // CurrentCommandObject is no longer a NoCommand, so the outlookers command gets
                // the steps and input. This command is aborted here only if its first step is
                // already complete, otherwise OutlookerCommandComplete aborts it later.
                MarkStepCompleteForceCommandStep();
                this.CurrentCommandObject = new InputOutlookersCommand(this.CommandID, base.JobPortal, this.AutoFrameManager, this._interactiveSelectionManager);
                (this.CurrentCommandObject as InputOutlookersCommand).OutlookerCommandCompleteHandler = OutlookerCommandComplete;

                this.CurrentCommandObject.StartCommand(_viewType);

                step = this.CurrentCommandObject.GetNextCommandStep();
                if (step.CommandCurrentStatus == CommandStep.CommandStatus.Complete)
                {
                    step.ClearPrompts = true;
                    _inputState = FillGapsInputState.Done;
                    base.JobPortal.AbortCommand();
                }
            }
            else
            {
                this.AutoFrameManager.LocationOfAutoFrameSelection++;

                step.ClearPrompts = true;
                // Valley blocking runs once with its step built immediately; the state is moved
                // off the forced state and back so the second call forces one more step, and then
                // Done is set for the abort.
                if (ProgramConfiguration.IsCurrentConfiguration(Configuration.LormeNixLocalDisplay))
                {
                    MarkStepCompleteForceCommandStep();
                    AutoValleyBlockingCommand blockCommand = new AutoValleyBlockingCommand(this.CommandID, base.JobPortal, this.AutoFrameManager, this);
                    step = blockCommand.GetNextCommandStep();
                    this._inputState = FillGapsInputState.ValleyBlockingComplete;
                    MarkStepCompleteForceCommandStep();
                    blockCommand = null;
                }
                else
                {
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                }

                _inputState = FillGapsInputState.Done;
                base.JobPortal.AbortCommand();
            }
        }

        /// <summary>
        /// Moves to the forced-complete state and asks the current view for one more step, doing
        /// nothing if already in that state, so the next FillGapsCommandStep only marks the step
        /// complete.
        /// </summary>
        private void MarkStepCompleteForceCommandStep()
        {
            if (this._inputState != FillGapsInputState.ForceCommandStep_MarkStepComplete)
            {
                this._inputState = FillGapsInputState.ForceCommandStep_MarkStepComplete;
                base.JobPortal.CurrentView.ForceNextCommandStep();
            }
        }

        /// <summary>
        /// return true if the gap data iterator has been incremented to a new value
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        bool MoveGapDataIterator(ref CommandStep step)
        {
            // Advances the index, skipping gaps whose area already holds framing-set trusses by
            // calling itself again; only the outer call's result is returned, and a nested call
            // that runs out of gaps finishes the command. With 4 entries counted without
            // outlookers and index 2, 2+1 < 4 so the index becomes 3; from 3, 3+1 is not below 4,
            // so DoneFillGapCommandStep runs.
            bool wasUpdated = false;
            int fillGapCount;
            fillGapCount = this.AutoFrameManager.AutoframeInteractionAggregator.GetAutoFrameCountWithoutOutlookers();
            if ((this.AutoFrameManager.LocationOfAutoFrameSelection + 1) < fillGapCount)
            {
                wasUpdated = true;
                {
                    this.AutoFrameManager.LocationOfAutoFrameSelection++;
                }


                var fillGap =
                    this.AutoFrameManager.AutoframeInteractionAggregator.GetAutoFrameSelection(this.AutoFrameManager.LocationOfAutoFrameSelection);

                // Raw gap data is checked for existing trusses; an entry that is already a fill
                // gap goes straight to setup.
                if(fillGap[0] is GapDataCache)
                {
                    if (AutoFrameHelper.GapContainsExistingFramingSetTrusses(fillGap[0] as GapDataCache, base.JobPortal))
                    {
                        MoveGapDataIterator(ref step);
                    } else
                    {
                        InteractiveSetupGapCommandStep(step);
                    }
                }
                else
                {
                    InteractiveSetupGapCommandStep(step);
                }
            }
            else
            {
                wasUpdated = false;
                DoneFillGapCommandStep(ref step);
            }

            return wasUpdated;
        }

        /// <summary>
        /// Builds the preview for one gap: clears earlier interactive entities, stores the reverse
        /// flag on the gap's properties, creates its trusses, assigns detail materials and wraps
        /// them in a fill gap kept in a scratch pad rather than the level. It then adds highlight
        /// entities to the level and shows the gap's properties in the grid. The gapDataIterator
        /// parameter is overwritten and returned, so the result is the collection's first entry as
        /// GapDataCache.
        /// </summary>
        GapDataCache CreateFillGapHighlight(CommandStep step, ArrayList fillGapCollection, IJobPortalEx jobPortal, 
                                        TrussProperties trussProperties, EntityCollection allPlanesInJob,
                                        TrussManager trussManager,
                                        IInteractiveSelectionManager interactiveSelectionManager, IInteractiveHighlightManager interactiveHighlightManager,
                                        GapDataCache gapDataIterator,
                                        bool useReversePlanes)
        {
            IInteractiveAutoFrame er;
            AutoFrameHelper.CleanUpInteractive(interactiveSelectionManager, interactiveHighlightManager, jobPortal, out er);

            GapDataCache fillGapCache = fillGapCollection[0] as GapDataCache;
            gapDataIterator = fillGapCache;
            fillGapCache.Properties.UseReversedPlanes = useReversePlanes;

            EntityCollection gapEntities = AutoFrameHelper.CreateGapTrusses(fillGapCache, trussProperties,
                jobPortal, allPlanesInJob, trussManager);

            UpdateDetailTrussesMaterials(jobPortal, gapEntities);

            IFillGaps fillGap = CreateFillGap(fillGapCache, gapEntities, jobPortal, true);

            LineSeg fillGapSegment = fillGapCache.GapSegment;
            
            FillGapsProperties fillGapProps = fillGapCache.Properties;
            // An even spacing split appears to center truss location using an even split in the width
            // required to cover the gap segment.
            if (fillGapProps.SpacingMethodType == FillGapsProperties.SpacingMethod.FixedSpacing &&
                fillGapProps.OddSpacingLocationType == FillGapsProperties.OddSpacingLocation.StartAndEnd)
            {
                // Two half-segments run from each end to the midpoint, and only the first is
                // linked to the fill gap.
                IEntity entity = InteractiveFillGapEntityFactory.NewInstance(
                    new LineSeg(fillGapSegment[0], fillGapSegment.MidPoint), 
                                    false,
                                    jobPortal.Units, 
                                    fillGap);
                jobPortal.Job.CurrentLevel.AddEntity(entity);
                entity = InteractiveFillGapEntityFactory.NewInstance(
                    new LineSeg(fillGapSegment[1], fillGapSegment.MidPoint), 
                                    false,
                                    jobPortal.Units, 
                                    null);
                jobPortal.Job.CurrentLevel.AddEntity(entity);
            }
            else
            {
                // The middle highlight is left out only for fixed spacing with the odd space at
                // the center; every other combination that reaches this branch shows it.
                bool needsMiddleHighlight = fillGapProps.SpacingMethodType != FillGapsProperties.SpacingMethod.FixedSpacing ||
                                            fillGapProps.OddSpacingLocationType != FillGapsProperties.OddSpacingLocation.Center;

                IEntity entity = InteractiveFillGapEntityFactory.NewInstance(fillGapSegment, 
                                                                            needsMiddleHighlight,
                                                                            jobPortal.Units, fillGap);
                jobPortal.Job.CurrentLevel.AddEntity(entity);
            }
            Daldaren.Shared.DisplayProperties.DisplayFillGapsProperties fillGapPropsDisplay = 
                new Daldaren.Shared.DisplayProperties.DisplayFillGapsProperties(fillGapProps);
            // The spacing counts shown in the grid come from the fill gap just built from this
            // gap's trusses.
            AutoFrameHelper.PopulateTrussSpacingCounts(fillGap, fillGapPropsDisplay);

            step.ModelessGridStyle = new LormeNix.DisplayProperties.PropertyGridSingleObjectStyle(fillGapPropsDisplay.DisplayPropertyName, 
                fillGapPropsDisplay);

            return gapDataIterator;

        }

        /// <summary>
        /// Runs only when detail trusses were requested. For each detail roof truss among the new
        /// entities it builds truss typing data with no connections or bearings, looks up the
        /// entity-type ID for it, takes the job's material properties for that ID and rebuilds the
        /// truss with them.
        /// </summary>
        private void UpdateDetailTrussesMaterials(IJobPortalEx jobPortal, EntityCollection gapEntities)
        {
            if(_fillGapsProps.DesiredTrussShapeType != ShapeClass.Detail)
            { return; }

            foreach(IEntity e in gapEntities)
            {
                if(e is IRoofTruss rt)
                {
                    if(rt.Properties.ShapeStatus == ShapeClass.Detail)
                    {
                        IAutoTrussTypeData abc = AutoTrussTypeDataFactory.NewInstance(
                            Enumerable.Empty<ITrussTypingConnection>(),
                            Enumerable.Empty<ITrussTypingConnection>(),
                            Enumerable.Empty<ITrussTypingBearing>(),
                            jobPortal);

                        ITrussTypeData trussTypeData = TrussTypeDataCreator.CreateTrussTypeData(rt, abc);
                        Guid trussTypeID = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityTypeID(trussTypeData);
                        var trussMaterials = TrussUtilities.GetTrussMaterialSelectionProperties(jobPortal.Job);
                        rt.Properties.TrussMemberMaterialProperties = trussMaterials.GetMaterialProperties(trussTypeID);
                        rt.ReBuildTruss();
                    }
                }
            }
        }

        /// <summary>
        /// Puts the command in standby: marks the step stalled unless it is already complete and
        /// prompts that a gap is selected; the next change comes from a click, Tab, Escape or grid
        /// results.
        /// </summary>
        void InteractiveStandByCommandStep(CommandStep step)
        {
            this._inputState = FillGapsInputState.InteractiveStandBy;
            if (step.CommandCurrentStatus != CommandStep.CommandStatus.Complete)
            {
                step.CommandCurrentStatus = CommandStep.CommandStatus.STALLED;
            }
            step.Prompt = Strings.Text(Strings.ID.AUTOFRAME_FILL_GAP_IS_SELECTED);
        }

        /// <summary>
        /// Commits the current gap. Raw gap data gets real trusses and a fill gap on the current
        /// level; with reversed planes the start and end gable trusses become the gap's supports
        /// and structurals. The fill gap replaces the preview in the aggregator only if trusses
        /// were created. An existing fill gap instead takes the last edited grid properties and is
        /// recalculated. Both paths then clear selection and previews and advance.
        /// </summary>
        void InteractiveFillGapCommandStep(ref CommandStep step)
        {
            this._inputState = FillGapsInputState.InteractiveFillGap;
            var fillGapCollection = this.AutoFrameManager.AutoframeInteractionAggregator.GetAutoFrameSelection(this.AutoFrameManager.LocationOfAutoFrameSelection);
            if (fillGapCollection[0] is GapDataCache)
            {                
                GapDataCache fillGapCache = fillGapCollection[0] as GapDataCache;

                ITruss startGableTruss, endGableTruss;
                EntityCollection gapEntities = AutoFrameHelper.CreateGapTrusses(fillGapCache,
                    this.TrussJobProperties,
                    base.JobPortal, this.PlanesToProcess, this.TrussMgr,
                    out startGableTruss, out endGableTruss);

                IFillGaps fillGap = CreateFillGap(fillGapCache, gapEntities, base.JobPortal, false);

                if(fillGapCache.Properties.UseReversedPlanes)
                {
                    if(startGableTruss != null)
                    {
                        fillGap.GapDataCache.BelowLeftConnection.GapGableData.GableTruss = startGableTruss;
                        fillGap.GapDataCache.BelowLeftConnection.RoofSupport = startGableTruss;
                        fillGap.GapDataCache.StartStructural = startGableTruss;
                        // A piggyback on the gable is linked back to it and, when its reference
                        // edge points the other way, has its ends swapped and is rebuilt so both
                        // edges share one direction; the end gable below gets the same treatment.
                        ITruss startPiggy = startGableTruss.AssociatedPiggy;
                        if (startPiggy != null)
                        {
                            startPiggy.AssociatedPiggy = startGableTruss;
                            if (!startPiggy.ReferenceEdge.ToVector3D().IsSameDirectionAs(startGableTruss.ReferenceEdge.ToVector3D()))
                            { 
                                startPiggy.SwapEnds();
                                startPiggy.ReBuildTruss();
                                ((IEntityParent)startPiggy).EntityChanged(startPiggy, EntityChangeType.ChildModified);    
                            }
                        }
                    }
                    if (endGableTruss != null)
                    {
                        fillGap.GapDataCache.AboveRightConnection.GapGableData.GableTruss = endGableTruss;
                        fillGap.GapDataCache.AboveRightConnection.RoofSupport = endGableTruss;                        
                        fillGap.GapDataCache.EndStructural = endGableTruss;
                        ITruss endPiggy = endGableTruss.AssociatedPiggy;
                        if (endPiggy != null)
                        {
                            endPiggy.AssociatedPiggy = endGableTruss;
                            if (!endPiggy.ReferenceEdge.ToVector3D().IsSameDirectionAs(endGableTruss.ReferenceEdge.ToVector3D()))
                            {
                                endPiggy.SwapEnds();                                
                                endPiggy.ReBuildTruss();
                                ((IEntityParent)endPiggy).EntityChanged(endPiggy, EntityChangeType.ChildModified);
                            }
                        }
                    }
                }

                //We don't want an Empty fillGapsScratchPad
                if (gapEntities.Count > 0)
                {
                    this.AutoFrameManager.AutoframeInteractionAggregator.SwapHighlightWithFillGap(this.AutoFrameManager.LocationOfAutoFrameSelection,
                                                                                                   fillGap);
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                }
            }
            else if (fillGapCollection[0] is IFillGaps)
            {
                IFillGaps fillGap = fillGapCollection[0] as IFillGaps;
                Daldaren.Shared.DisplayProperties.DisplayFillGapsProperties fillGapPropsDisplay = 
                    this.selectedProps as
                         Daldaren.Shared.DisplayProperties.DisplayFillGapsProperties;

                // selectedProps holds the last grid properties, set by ProcessPreviousFillGaps or
                // InteractiveFillGapsUserResults.
                fillGap.GapDataCache.Properties = new FillGapsProperties(fillGapPropsDisplay.ContainedProps);

                AutoFrameHelper.RecalculateGap(fillGap, this.TrussJobProperties, base.JobPortal,
                    this.PlanesToProcess, this.TrussMgr);
                step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
            }
            if (base.JobPortal.Job.SelectedItems.Count > 0)
            {
                base.JobPortal.Job.SelectedItems.ClearWithEntityDeselected(base.JobPortal);
            }
            // Clears the helper's shared record of a reversed truss so it does not carry over to
            // the next gap.
            AutoFrameHelper.trussReversedForCurrentGap = null;
            IInteractiveAutoFrame interactiveAutoFrame;
            AutoFrameHelper.CleanUpInteractive(this._interactiveSelectionManager, this.interactiveHighlightManager, base.JobPortal, out interactiveAutoFrame);
            MoveGapDataIterator(ref step);
        }

        /// <summary>
        /// Finds every gap in the planes being processed, using the command defaults with spacing
        /// synced to the job and a custom cursor shown during the search, then queues or fills them
        /// and moves to the first gap or finishes.
        /// </summary>
        void ProcessGapsCommandStep(ref CommandStep step)
        {
            this.AutoFrameManager.SetHardwareCursorExt(InteractiveCursorPrimitive.HardwareCursorType.CUSTOM);
            // Synchronize the defaults in this command with the defaults established in the Truss Properties Window

            this._fillGapsProps.ActualTrussSpacing = this.TrussJobProperties.Spacing;

            var fillGapList = AutoFrameHelper.DetectFramingGaps(_fillGapsProps,
                this.TrussJobProperties,
                base.JobPortal, this.PlanesToProcess, this.TrussMgr);
            this.AutoFrameManager.SetHardwareCursorExt(InteractiveCursorPrimitive.HardwareCursorType.Default);
            PerformFillGap(fillGapList);            

            MoveGapDataIterator(ref step);
        }

        /// <summary>
        /// In interactive mode the gaps are only queued in the aggregator for one-by-one review,
        /// and the index is placed for the next MoveGapDataIterator call; otherwise each gap at
        /// once gets trusses and a fill gap on the level. With an empty aggregator and three gaps
        /// the index starts at 0, 0-3 is not above 0 so it stays 0, the decrement gives -1, and the
        /// next advance lands on 0.
        /// </summary>
        void PerformFillGap(List<GapDataCache> allGapData)
        {
            if (PerformInteractiveFillGaps)
            {
                this.AutoFrameManager.LocationOfAutoFrameSelection = this.AutoFrameManager.AutoframeInteractionAggregator.GetAutoFrameCountWithoutOutlookers();

                int addCount = this.AutoFrameManager.AutoframeInteractionAggregator.Add(allGapData);
                if( this.AutoFrameManager.LocationOfAutoFrameSelection - addCount  <= 0 )
                {
                    this.AutoFrameManager.LocationOfAutoFrameSelection = 0;
                }
                else
                {
                    this.AutoFrameManager.LocationOfAutoFrameSelection -= addCount; // Make sure this counter is back where it was before we added a bunch of gaps
                }
                this.AutoFrameManager.LocationOfAutoFrameSelection--;
            }
            else
            {
                foreach (GapDataCache fillGaps in allGapData)
                {
                    EntityCollection gapEntities = AutoFrameHelper.CreateGapTrusses(fillGaps, this.TrussJobProperties,
                      base.JobPortal, this.PlanesToProcess, this.TrussMgr);

                    IFillGaps fillGap = CreateFillGap(fillGaps, gapEntities, base.JobPortal, false);
                }
            }
        }


        /// <summary>
        /// This truss detail command does not create reference lines for every line in the model. It lets you interatively select a figure
        /// from an elevation and a profile and then use those two view lines as reference to do a fill gap.
        /// </summary>
        /// <param name="step"></param>
        void ProcessOneGapCommandStep(ref CommandStep step)
        {
            // Builds a single gap from the two picked lines and the template, using the same
            // spacing sync and cursor handling as whole-job detection.
            this.AutoFrameManager.SetHardwareCursorExt(InteractiveCursorPrimitive.HardwareCursorType.CUSTOM);
            this._fillGapsProps.ActualTrussSpacing = this.TrussJobProperties.Spacing;

            // The far end is where the perpendicular through the start segment's midpoint meets
            // the end line, so the gap line crosses from one picked line to the other.
            var remoteEndPoint = _startReferenceLine.Perpendicular(_startReferenceLineSeg.MidPoint).Intersect(_endReferenceLine);

            // construct line under user picks
            LineSeg gapLine = new LineSeg(_startReferenceLineSeg.MidPoint, remoteEndPoint); // can be an angle ...
            // Half-width of the search area: 1000 feet converted to internal units, reaching that
            // far on each side of the gap line.
            float gapQueryRadius = UnitsFactory.DefaultInstance.DistanceToInternal(1000f, Units.LengthUnits.Feet);

            PolygonN gapRect = new PolygonN();

            var gapLineStart = gapLine.ParallelDis(gapQueryRadius);
            var gapLineEnd = gapLine.ParallelDis(-gapQueryRadius);

            // Corners go in ring order, along one offset line and back along the other, so the
            // polygon is a rectangle around the gap line.
            gapRect.AddPoint(gapLineStart.StartPoint);
            gapRect.AddPoint(gapLineStart.EndPoint);
            gapRect.AddPoint(gapLineEnd.EndPoint);
            gapRect.AddPoint(gapLineEnd.StartPoint);


            ILinearStructural startStr = _startSelectedEntity as ILinearStructural;
            ILinearStructural endStr = _endSelectedEntity as ILinearStructural;
            // Template choice: the picked template truss, else the start entity, else the end
            // entity, taken only if it is a roof truss; with none of these no gap is generated.
            IRoofTruss picked = _roofSupportDetail?.Entity as IRoofTruss;
            // we need a picked gable to , normalize data for the callee and make sure that the support 
            // drawn from gap and the templates are the same
            if (picked == null)
            {
                picked = _startSelectedEntity as IRoofTruss;
            }
            if (picked == null)
            {
                picked = _endSelectedEntity as IRoofTruss;
            }

            List<GapDataCache> gapList = null;
            if (picked != null)
            {
                gapList = AutoFrameHelper.GenerateSingleFramingGap(
                    _fillGapsProps,
                    this.TrussJobProperties,
                    base.JobPortal,
                    this.PlanesToProcess,
                    this.TrussMgr,
                    gapRect,
                    _startReferenceLineSeg,
                    _endReferenceLineSeg,
                    startStr,
                    endStr,
                    picked);

                this.AutoFrameManager.SetHardwareCursorExt(InteractiveCursorPrimitive.HardwareCursorType.Default);
                // An empty result queues nothing, and the advance below then finds no new gap.
                if (gapList.Any())
                {
                    PerformFillGap(gapList);
                }
            }
            else
            {
                this.AutoFrameManager.SetHardwareCursorExt(InteractiveCursorPrimitive.HardwareCursorType.Default);

            }

            // automatically transition to the next step even if nothing is created, so that we exit the command upon completion
            {
                MoveGapDataIterator(ref step);
            }
        }

        /// <summary>
        /// Wraps gap trusses in a new fill gap: previews go into a new scratch pad on the current
        /// level and committed gaps straight onto the level. Each truss becomes a gap entity, then
        /// a label and the handle point are created.
        /// </summary>
        static IFillGaps CreateFillGap(GapDataCache gapData, EntityCollection gapEntities,
            IJobPortalEx jobPortal, bool addToScratchPad)
        {
            IFillGaps fillGap = FillGapsFactory.NewInstance(gapData);
            if (addToScratchPad)
            {
                IScratchPad scratchPad = ScratchPadFactory.NewInstance(jobPortal.Job.CurrentLevel as IEntityContainer);
                scratchPad.AddEntity(fillGap);
            }
            else
            {
                jobPortal.Job.CurrentLevel.AddEntity(fillGap);
            }

            foreach (IEntity gapEntity in gapEntities)
            {
                fillGap.AddGapEntity(gapEntity);
            }

            AutoFrameHelper.CreateLabel(fillGap, jobPortal);
            fillGap.CalculateHandlePoint();

            return fillGap;
        }
        #endregion

        #region Support Functions

        /// <summary>
        /// Read fresh from program settings on every access, unlike AFProgramSettings; true only
        /// for the Interactive fill-gap interaction type.
        /// </summary>
        bool PerformInteractiveFillGaps
        {
            get
            {
                var autoFrameProgramSettings =
                    (AutoFrameProgramSettings)
                        LormeNix.DisplayProperties.ProgramSettings.GetProgramSetting(typeof(AutoFrameProgramSettings));
                return (autoFrameProgramSettings.FillGapInteractionType ==
                        AutoFrameProgramSettings.FillGapInteraction.Interactive);
            }            
        }

        /// <summary>
        /// Used by Abort: removes skip and interactive temporary entities, stops any interactive
        /// selection and marks the job changed.
        /// </summary>
        private void CleanUp()
        {
            AutoFrameHelper.CleanUpAfterSkipGap(base.JobPortal);
            IInteractiveAutoFrame er;
            AutoFrameHelper.CleanUpInteractive(this._interactiveSelectionManager, this.interactiveHighlightManager, base.JobPortal, out er);
            this._interactiveSelectionManager.AbortCommand();
            base.JobPortal.Job.SetJobChanged();
        }

        /// <summary>
        /// Set as the outlookers sub-command's completion handler, so its end also aborts this
        /// command through the job portal.
        /// </summary>
        void OutlookerCommandComplete()
        {
            base.JobPortal.AbortCommand();
        }
        #endregion

    }
}
