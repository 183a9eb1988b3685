/*
 * Runs an interactive command that sets up flat roof trusses from one picked entity segment. It
 * creates a roof plane and a ceiling plane, adds clipping references to both, and cuts them. It
 * then hands the rest of the work to a fill-gaps child command. Progress is held in an input-state
 * field. StartCommand sets the first state, MouseButton and GetNextCommandStep move it forward,
 * and Backspace undoes reference picks. The two planes share the same reference objects, added in
 * step. Once the child command exists, every input override forwards to it, and the child's
 * completion handler aborts this command.
 */
using Daldaren.DisplayProperties;
using Daldaren.Entity;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.EntityManager.User_Inputs;
using Daldaren.Geometry;
using Daldaren.Infrastructure.Portal;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.PropertiesAutoFrame;
using Daldaren.PropertiesPlane;
using Daldaren.PropertiesRoofSolid;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Interface;
using LormeNix.Settings;
using LormeNix.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;



namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
    /// <summary>
    /// Command that walks the user through picking a placement line, picking reference lines and
    /// filling gaps. Its working data lives in the fields below and is cleared by CleanUp when the
    /// command aborts.
    /// </summary>
    internal class InputFlatRoofTrussesCommand : BaseCommand
    {
        #region Data Members

        /// <summary>
        /// Steps of the command in the order they are normally reached.
        /// </summary>
        private enum InputFlatRoofTrussesInputState
        {
            /// <summary>
            /// Starting state, set by StartCommand. The properties grid is shown here and a left
            /// click on an entity moves on.
            /// </summary>
            SelectPlanePlacementLine,
            /// <summary>
            /// Set by MouseButton after the placement pick. The next GetNextCommandStep creates the
            /// planes from the stored segment.
            /// </summary>
            PlacePlanes,
            /// <summary>
            /// Each left click adds a clipping reference to both planes. A right click cuts the
            /// planes and moves on to RunFillGaps.
            /// </summary>
            SelectPlaneReferenceLines,
            /// <summary>
            /// The next GetNextCommandStep creates and starts the fill-gaps child command.
            /// </summary>
            RunFillGaps,
            Done
        }

        private InputFlatRoofTrussesInputState
            _inputState;

        /// <summary>
        /// Used to draw line and region highlights during picking. CleanUp aborts it through its
        /// IUserInput side.
        /// </summary>
        private IInteractiveSelectionManager _interactiveSelectionManager;

        /// <summary>
        /// Roof plane created in PlacePlanes. Its clipping references also drive the pointer
        /// highlights.
        /// </summary>
        private IPlane _plane;
        /// <summary>
        /// Ceiling plane created on the opposite detail of the same entity. Its clipping list is
        /// kept index-for-index equal to the roof plane's.
        /// </summary>
        private IPlane _ceilingPlane;

        /// <summary>
        /// Segment from the placement pick, consumed by the PlacePlanes state.
        /// </summary>
        private EntitySegment _planeEntitySegment;

        /// <summary>
        /// Working properties. They are rebuilt from the grid whenever the user confirms it in the
        /// first state, and PlacePlanes adjusts them before the planes are created.
        /// </summary>
        InputFlatRoofTrussesProperties _localProperties;
        
        /// <summary>
        /// While non-null, every input override forwards to this child instead of running its own
        /// state logic.
        /// </summary>
        private InputFillGapsCommand _fillGapsCommand;
       
        /// <summary>
        /// View type from StartCommand, passed on when the fill-gaps child is started.
        /// </summary>
        private ViewType _viewType;

        #endregion

        #region Construction

        public InputFlatRoofTrussesCommand(
            int cmdID,
            IJobPortalEx theJobPortal,
            AutoFrameManager parentManager,
            IInteractiveSelectionManager selectionMgr) :
            base(
            cmdID,
            theJobPortal,
            parentManager)
        {
            _interactiveSelectionManager = selectionMgr;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null when the entity manager is not an AutoFrameManager, because of the 'as' cast. Abort
        /// and RunFillGaps use it.
        /// </summary>
        private AutoFrameManager AutoFrameManager
        {
            get
            {
                return EntityManager as AutoFrameManager;
            }
        }

        #endregion

        #region Methods

        #region Command Overrides

        /// <summary>
        /// Stores the view, builds the starting properties and enters the first state. It returns
        /// true in every case.
        /// </summary>
        public override bool StartCommand(ViewType viewType)
        {
            _viewType = viewType;
            SetupInputFlatRoofTrussesProperties();
            
            _inputState = InputFlatRoofTrussesInputState.SelectPlanePlacementLine;

            return true;
        }

        /// <summary>
        /// Forwards to the fill-gaps child when it exists. Otherwise it builds a fresh step whose
        /// contents depend on the current state.
        /// </summary>
        public override CommandStep GetNextCommandStep()
        {
            if (_fillGapsCommand != null)
            {
                return _fillGapsCommand.GetNextCommandStep();
            }
            else
            {
                CommandStep step = new CommandStep();

                switch (_inputState)
                {
                    case InputFlatRoofTrussesInputState.SelectPlanePlacementLine:
                        {
                            // A new display container wraps the current working properties on each
                            // call. The facility and library accessors must be set so the grid can
                            // resolve its values.
                            DisplayInputFlatRoofTrussesProperties masterPropContainer = new DisplayInputFlatRoofTrussesProperties(_localProperties);
                            masterPropContainer.SetupCompositeProperties();

                            masterPropContainer.RecursivelySetFacilityAccessor(JobPortal.Job.FacilityAccessor);
                            ILibrarySettingsAccessor libraryAccessor = LibraryManager.CreateLibrarySettingsAccessor(base.JobPortal.Job);
                            DisplayPropertiesBaseUtilities.SetLibraryAccessorRecursively(masterPropContainer, libraryAccessor);

                            // The scheme names come in the same order that GetSchemedProperties
                            // returns them.
                            masterPropContainer.PossibleSchemes = GetSchemedProperties(JobPortal).Select(a => a.Item1).ToList();

                            step.ModelessGridStyle = new PropertyGridSingleObjectStyle(
                                masterPropContainer.DisplayPropertyName,
                                masterPropContainer);

                            step.Prompt = Strings.Text(Strings.ID.ID_FLATROOF_ADVISORY_5);


                            // Highlights selectable lines under the cursor so the user can see
                            // what a left click would pick.
                            _interactiveSelectionManager.BeginAutoLineHighlights(
                                new Type[] { typeof(ISelectable) });

                            break;
                        }

                    case InputFlatRoofTrussesInputState.PlacePlanes:
                        {
                            // PlacePlanes already sets the state to SelectPlaneReferenceLines; the
                            // assignment below sets the same state again.
                            PlacePlanes(_planeEntitySegment);
                            // The command stays on while the state moves on to picking reference
                            // lines, so it carries on with a new prompt.
                            step.CommandCurrentStatus = CommandStep.CommandStatus.StayOnCurrentCommand;
                            _inputState = InputFlatRoofTrussesInputState.SelectPlaneReferenceLines;
                            // Removes the properties grid, because the settings are fixed once the
                            // planes exist.
                            step.ModelessGridStyle = null;
                            step.Prompt = Strings.Text(Strings.ID.ID_CLIPPINGPLANE_PROMPT1);
                            break;
                        }

                    case InputFlatRoofTrussesInputState.SelectPlaneReferenceLines:
                        {
                            step.Prompt = Strings.Text(Strings.ID.ID_CLIPPINGPLANE_PROMPT1);
                            break;
                        }
                    case InputFlatRoofTrussesInputState.RunFillGaps:
                        {
                            // The step built above is replaced by the child command's first step.
                            step = RunFillGaps(step);
                            break;
                        }

                    case InputFlatRoofTrussesInputState.Done:
                        {
                            step.CommandCurrentStatus = CommandStep.CommandStatus.CommandComplete;
                            this.Abort();
                            break;
                        }
                }


                return step;
            }
        }

        /// <summary>
        /// Forwards to the child when it exists. Otherwise it hit-tests the click point for the
        /// nearest entity segment that accepts plane input, which may be null when nothing is hit.
        /// </summary>
        public override bool MouseButton(UserInput info)
        {
            if (_fillGapsCommand != null)
            {
                return _fillGapsCommand.MouseButton(info);
            }
            else
            {
                HitTestDetail hitDetail;
                PlaneManagerUtilities.FindClosestIAllowPlaneInput(info.Point, base.JobPortal, out hitDetail);

                EntitySegment entitySegment = hitDetail.ClosestEntitySegment;
                bool retVal = false;

                switch (_inputState)
                {
                    case InputFlatRoofTrussesInputState.SelectPlanePlacementLine:
                        {
                            if (info.LeftButtonDown && entitySegment != null)
                            {
                                // A left click on an entity is taken as the placement line; the
                                // hit segment is stored without checking its type.
                                _planeEntitySegment = entitySegment;
                                _inputState = InputFlatRoofTrussesInputState.PlacePlanes;
                                retVal = true;
                            }
                            break;
                        }

                    case InputFlatRoofTrussesInputState.SelectPlaneReferenceLines:
                        {
                            if (info.LeftButtonDown && entitySegment != null)
                            {
                                // Each left click on a segment adds one shared reference to both
                                // planes and redraws the highlights.
                                SetPlaneReference(entitySegment);

                                retVal = true;
                            }
                            else if (info.RightButtonDown)
                            {
                                // A right click ends reference picking. It cuts both planes,
                                // clears the line highlights and the custom cursor, and arms the
                                // fill-gaps hand-off for the next GetNextCommandStep.
                                CutPlanes();
                                _interactiveSelectionManager.EndAutoLineHighlights();
                                _interactiveSelectionManager.RemoveAllHighlights();
                                JobPortal.Cursor.CustomCursorPrimitives = null;
                                JobPortal.SetCursorChanged();
                                _inputState = InputFlatRoofTrussesInputState.RunFillGaps;
                                retVal = true;
                            }
                            break;
                        }
                }
                // True only when the click was used by the current state.
                return retVal;
            }

        }

        /// <summary>
        /// Forwards to the child when it exists. Otherwise only the first state reads back a
        /// confirmed grid; other states return false.
        /// </summary>
        public override bool CommandStepUserResults(CommandStep step)
        {
            if (_fillGapsCommand != null)
            {
                return _fillGapsCommand.CommandStepUserResults(step);
            }
            else
            {
                bool bRetVal = false;

                if (_inputState == InputFlatRoofTrussesInputState.SelectPlanePlacementLine)
                {
                    DisplayInputFlatRoofTrussesProperties displayProperties = null;

                    // we have the grid
                    if (step.ModelessGridStyle.Properties != null &&
                        step.ModelessGridStyle.Properties is DisplayInputFlatRoofTrussesProperties)
                    {
                        displayProperties = step.ModelessGridStyle.Properties as DisplayInputFlatRoofTrussesProperties;

                        // When the user picked a different scheme name, that scheme's stored
                        // properties replace the edited ones. If no matching scheme is found, the
                        // edited values are kept.
                        if (displayProperties.ContainedProperties.SchemeUsed != _localProperties.SchemeUsed)
                        {
                            InputFlatRoofTrussesProperties properties = FindSchemedProperties(displayProperties.ContainedProperties.SchemeUsed);
                            if (properties != null)
                            {
                                displayProperties.ContainedProperties = properties;
                                displayProperties.SetupCompositeProperties();
                            }
                        }

                        displayProperties.CleanUpCompositeProperties();
                        // The working properties are rebuilt from the grid's contained properties,
                        // so later changes in PlacePlanes act on _localProperties rather than on
                        // the grid's object.
                        _localProperties = new InputFlatRoofTrussesProperties(displayProperties.ContainedProperties);

                        bRetVal = true;
                    }
                }

                return bRetVal;
            }
            
        }

        /// <summary>
        /// Key input matters only once the fill-gaps child is running; before that it is never
        /// handled.
        /// </summary>
        public override bool ProcessKeyInput(UserKeyInput input)
        {
            if (_fillGapsCommand != null)
            {
                return _fillGapsCommand.ProcessKeyInput(input);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Backspace undoes the last reference pick. Abort tears the command down, yet false is
        /// still returned for it.
        /// </summary>
        public override bool InputEvent(UserInput info)
        {
            if (_fillGapsCommand != null)
            {
                return _fillGapsCommand.InputEvent(info);
            }
            else
            {
                if (info.EventDetails == UserInput.InputEvent.Backspace)
                {
                    return HandleBackupSteps();
                }
                else if (info.EventDetails == UserInput.InputEvent.Abort)
                {
                    Abort();
                }

                return false;
            }

        }

        /// <summary>
        /// Cleans up local state first, then clears this command from the manager, then runs the
        /// base abort.
        /// </summary>
        public override bool Abort()
        {
            CleanUp();
            AutoFrameManager.ClearCurrentCommand();

            return base.Abort();
        }
        #endregion

        #region Entity Creation 

        /// <summary>
        /// Finds the first scheme whose name matches exactly. The name must be non-empty and the
        /// scheme's properties must be of the flat roof type. For schemes "A" and "B", "B" gives
        /// new properties built from B with SchemeUsed "B", while "C" gives null.
        /// </summary>
        private InputFlatRoofTrussesProperties FindSchemedProperties(string newSchemeName)
        {
            var schemeTuple = GetSchemedProperties(JobPortal).Where(a => a.Item1 == newSchemeName).FirstOrDefault();

            if (schemeTuple != null && !string.IsNullOrEmpty(schemeTuple.Item1) && schemeTuple.Item2 != null)
            {
                return new InputFlatRoofTrussesProperties(schemeTuple.Item2) { SchemeUsed = (schemeTuple.Item1) };
            }
            return null;
        }

        /// <summary>
        /// Lists the facility's schemes for the flat roof display type as name/properties pairs.
        /// Item2 is null when a scheme's properties are of another type, because of the 'as' cast.
        /// </summary>
        private static List<Tuple<string, InputFlatRoofTrussesProperties>> GetSchemedProperties(IJobPortalEx jobPortal)
        {
            List<Tuple<string, InputFlatRoofTrussesProperties>> returnValue = new List<Tuple<string, InputFlatRoofTrussesProperties>>();

            foreach (Scheme scheme in SchemeTemplateManager.GetSchemeListForFacility(
                                                typeof(DisplayInputFlatRoofTrussesProperties).ToString(),
                                                jobPortal.Job.FacilityID))
            {
                returnValue.Add(new Tuple<string, InputFlatRoofTrussesProperties>(scheme.Name, scheme.Properties as InputFlatRoofTrussesProperties));
            }
            return returnValue;
        }


        /// <summary>
        /// Builds the job's default properties container and fills in a scheme name when none is
        /// set. It only sets the name; it does not load that scheme's properties.
        /// </summary>
        private void SetupInputFlatRoofTrussesProperties()
        {

            DisplayInputFlatRoofTrussesProperties masterPropContainer = JobPortal.Job.CreatePropertiesType<DisplayInputFlatRoofTrussesProperties>();
            masterPropContainer.SetupCompositeProperties();
            masterPropContainer.RecursivelySetFacilityAccessor(JobPortal.Job.FacilityAccessor);
            ILibrarySettingsAccessor libraryAccessor = LibraryManager.CreateLibrarySettingsAccessor(base.JobPortal.Job);
            DisplayPropertiesBaseUtilities.SetLibraryAccessorRecursively(masterPropContainer, libraryAccessor);


            masterPropContainer.PossibleSchemes = GetSchemedProperties(JobPortal).Select(a => a.Item1).ToList();

            if (string.IsNullOrEmpty(masterPropContainer.ContainedProperties.SchemeUsed) ||
                masterPropContainer.ContainedProperties.SchemeUsed == Strings.Text(Strings.ID.ID_DESC_NONE))
            {
                // The first available scheme wins. With no schemes, the default-scheme text is
                // used.
                masterPropContainer.ContainedProperties.SchemeUsed = masterPropContainer.PossibleSchemes != null && masterPropContainer.PossibleSchemes.Count > 0 ?
                    masterPropContainer.PossibleSchemes[0] : Strings.Text(Strings.ID.ID_DESC_GABE_DEFAULT);
            }


            _localProperties = new InputFlatRoofTrussesProperties(masterPropContainer.ContainedProperties);
        }

        /// <summary>
        /// Sets the heel height and ceiling offset from the left end bearing condition, then
        /// creates both planes. For example, with TrussDepth 12 and LeftEndVerticalOffset 4, No
        /// gives a heel of 4 and a ceiling offset of -(12-4) = -8, while Yes gives a heel of 12 and
        /// an offset of 0. Any other condition leaves both values unchanged.
        /// </summary>
        private void PlacePlanes(EntitySegment entitySegment)
        {
            if (_localProperties.LeftEndBearingCondition == DetailTrussBearingCondition.Yes)
            {
                _localProperties.RoofPlaneProperties.HeelHeight = _localProperties.TrussDepth;
                _localProperties.CeilingPlaneProperties.CeilingVerticalOffset = 0;
            }
            else if (_localProperties.LeftEndBearingCondition == DetailTrussBearingCondition.No || _localProperties.LeftEndBearingCondition == DetailTrussBearingCondition.Unspecified)
            {
                _localProperties.RoofPlaneProperties.HeelHeight = _localProperties.LeftEndVerticalOffset;
                _localProperties.CeilingPlaneProperties.CeilingVerticalOffset = -(_localProperties.TrussDepth - _localProperties.LeftEndVerticalOffset);
            }

            // The roof plane is placed at the midpoint of the picked segment.
            FPoint placementPoint = entitySegment.Seg2D.MidPoint;
            _plane = base.JobPortal.Managers.ManagerPlane.CreatePlane(entitySegment.SelectedEntity as Daldaren.ServiceInterfaces.IAllowPlaneInput, entitySegment, placementPoint, _localProperties.RoofPlaneProperties, true, null);

            // The ceiling plane's placement point is a quarter of the segment length from its end.
            FPoint ceilingProperty = entitySegment.Seg2D.FindPointProportionFromEnd(0.25f);
            _localProperties.CeilingPlaneProperties.Overhang = 0;
            _localProperties.CeilingPlaneProperties.HeelHeight = 0;

            // Only the LeftPlate and RightPlate methods are kept for the ceiling; any other method
            // is set to LeftPlate.
            if (!ValidHeelHeightMethodForCeiling())
            {
                _localProperties.CeilingPlaneProperties.HeelOffsetMethod = eHeelOffsetMethod.LeftPlate;
            }

            // The ceiling plane goes on the opposite detail of the same entity. This needs the
            // picked entity to implement IAllowPlaneInput.
            EntitySegment opposite = new EntitySegment(entitySegment.SelectedEntity, (entitySegment.SelectedEntity as IAllowPlaneInput).GetOppositeDetail(entitySegment.SelectedEntityDetail));
            _ceilingPlane = base.JobPortal.Managers.ManagerPlane.CreatePlane(opposite.SelectedEntity as Daldaren.ServiceInterfaces.IAllowPlaneInput, opposite, ceilingProperty, _localProperties.CeilingPlaneProperties, true, null);


            _inputState = InputFlatRoofTrussesInputState.SelectPlaneReferenceLines;
            AddViewCutHighLights(_plane);
        }

        private bool ValidHeelHeightMethodForCeiling()
        {
            bool retVal = false;

            eHeelOffsetMethod method = _localProperties.CeilingPlaneProperties.HeelOffsetMethod;
            switch (method)
            {
                case eHeelOffsetMethod.LeftPlate:
                case eHeelOffsetMethod.RightPlate:
                    retVal = true;
                    break;
            }

            return retVal;
        }


        /// <summary>
        /// The same reference object goes into both planes, so their clipping lists keep equal
        /// counts. HandleBackupSteps relies on this when it removes entries by index.
        /// </summary>
        private void SetPlaneReference(EntitySegment entitySegment)
        {
            PlaneReference planeReferencce = new PlaneReference(entitySegment);
            planeReferencce.ShiftClick = true;

            _plane.ClippingPlanes.Add(planeReferencce);
            _ceilingPlane.ClippingPlanes.Add(planeReferencce);
            AddViewCutHighLights(_plane);
        }

        #endregion

        /// <summary>
        /// Both planes must be cut so that the ceiling plane matches the roof plane.
        /// </summary>
        private void CutPlanes()
        {
            PlaneManagerUtilities.CompletePlaneCutting(this.JobPortal, _plane);

            // need to get the opposite edge too, or the cut will be off.
            PlaneManagerUtilities.CompletePlaneCutting(this.JobPortal, _ceilingPlane); 
        }

        /// <summary>
        /// Passes both planes to the child as IComplexPlane, with the FlatTruss class and gap data
        /// built from the left bearing condition. It starts the child and returns its first step.
        /// From then on, every override delegates to the child.
        /// </summary>
        private CommandStep RunFillGaps(CommandStep step)
        {
            List<IComplexPlane> planeEntities = new List<IComplexPlane>{_plane as IComplexPlane, _ceilingPlane as IComplexPlane};



            _fillGapsCommand = new InputFillGapsCommand(this.CommandID, JobPortal, AutoFrameManager, _interactiveSelectionManager, planeEntities, ShapeClass.FlatTruss, new DetailTrussGapData(true, _localProperties.LeftEndBearingCondition));
            _fillGapsCommand.FillGapsCommandCompleteHandler = FillgapsCommandComplete;
            _fillGapsCommand.StartCommand(_viewType);
            return _fillGapsCommand.GetNextCommandStep();

        }

        /// <summary>
        /// Aborting clears the child reference, the planes and the highlights.
        /// </summary>
        private void FillgapsCommandComplete()
        {
            this.Abort();
        }

        #region Common Functionality
        /// <summary>
        /// Only in the reference-picking state, removes the last reference from both planes at the
        /// same index and redraws. It returns true even when nothing was removed, so Backspace
        /// always counts as handled.
        /// </summary>
        private bool HandleBackupSteps()
        {

            if (_inputState == InputFlatRoofTrussesInputState.SelectPlaneReferenceLines)
            {
                // back up to the prior mouse step
                if (_plane.ClippingPlanes.Count > 0)
                {
                    int count = _plane.ClippingPlanes.Count - 1;
                    _plane.ClippingPlanes.RemoveAt(count);
                    _ceilingPlane.ClippingPlanes.RemoveAt(count);
                    
                    AddViewCutHighLights(_plane);
                }
            }
            return true;
        }

        /// <summary>
        /// Clearing the child reference stops the overrides from delegating. It also aborts the
        /// selection manager and marks the job as changed.
        /// </summary>
        private void CleanUp()
        {
            _plane = null;
            _ceilingPlane = null;
            _planeEntitySegment = null;
            _fillGapsCommand = null;

            ((IUserInput)_interactiveSelectionManager).AbortCommand();
            JobPortal.Job.SetJobChanged();
        }

        /// <summary>
        /// Clears all highlights, then redraws them in the elevation view. Each clipping reference
        /// of _plane gets a pointer highlight, with the last one flagged. The defining item and the
        /// tag segments of the passed plane get region highlights.
        /// </summary>
        private void AddViewCutHighLights(IPlane plane)
        {
            ViewType view = ViewType.Elevation;

            _interactiveSelectionManager.RemoveAllHighlights();

            // The reference list is read from the _plane field, not from the plane parameter.
            LineSeg3DCollection segCol = new LineSeg3DCollection();
            foreach (IPlaneReference planeReference in _plane.ClippingPlanes)
                segCol.Add(planeReference.BaseEntitySegment.Seg3D);

            for (int i = 0; i < segCol.Count; i++)
            {
                AddHighlightSegment(segCol, i, view, true);
            }

            _interactiveSelectionManager.CreateHighlight(
                 _plane.DefiningItem.Seg3D,
                HighlightID.Region,
                false,
                view);


            // these are the plane tag segments
            LineSeg3DCollection tagSegments = plane.GetTagSegments(ViewType.Cutbackup);

            for (int i = 0; i < tagSegments.Count; i++)
            {
                _interactiveSelectionManager.CreateHighlight(
                            tagSegments[i],
                    HighlightID.Region,
                    false,
                    view);
            }

        }

        /// <summary>
        /// Draws one segment of the collection. For three segments and i = 2, lastLine is true when
        /// lastLineEq is set. Segments whose length is zero within the distance tolerance are
        /// skipped.
        /// </summary>
        private void AddHighlightSegment(LineSeg3DCollection col, int i, ViewType view, bool lastLineEq)
        {
            // true only for the last element in the collection
            bool lastLine = i == col.Count - 1 && lastLineEq;

            // only draw if len > 0
            if (col[i].Length().IsNotZero(Units.ToleranceDistance))
            {
                _interactiveSelectionManager.CreateHighlight(
                    col[i],
                    HighlightID.PointerSelection,
                    lastLine,
                    view);
            }
        }
        #endregion
    }
        #endregion
}
