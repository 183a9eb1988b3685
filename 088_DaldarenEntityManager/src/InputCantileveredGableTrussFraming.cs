/*
 * Runs an interactive, repeating command that builds gable framing between a chosen gable truss
 * and a back-span truss. StartCommand sets the state to show the property grid. Each call to
 * GetNextCommandStep acts on the current state and starts a point selection; that selection's
 * callback moves the state on only when the pick is acceptable. Once both trusses are held, the
 * Done step creates a GableFraming on the back-span truss's level, fabricates it, clears
 * highlights and loops back to gable selection, so several framings can be placed in one run. The
 * framing properties are built lazily with a default sprocket material and are replaced by edits
 * from the grid.
 */
using System;
using LormeNix.DisplayProperties;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.EntityManager
{
    class InputCantileveredGableTrussFraming : BaseCommand
    {
        /// <summary>
        /// Current step of the input sequence; the selection callbacks, Abort and Backspace change
        /// it between calls to GetNextCommandStep.
        /// </summary>
        private InputState _inputState;
        /// <summary>
        /// Gable truss picked first; it is set only when the truss reports that gable end bracing
        /// is to be done.
        /// </summary>
        private IRoofTruss _gableTruss;
        /// <summary>
        /// Second truss, picked after the gable truss; it must differ from the gable truss, and its
        /// level receives the new framing.
        /// </summary>
        private IRoofTruss _backSpanSupport;
        private CantileveredGableFramingProperties _inputFramingProps;

        private IInteractiveSelectionManager interactiveSelectionManager;

        private enum InputState
        {
            Done,
            ShowProperties,
            SelectGableTruss,
            SelectBackspan
        }

        #region Properties

        /// <summary>
        /// Created on first read from the job's default display properties. SprocketMaterial is
        /// then replaced by a new design material selection built from the job's truss material for
        /// the verge sprocket span member. Abort nulls the field, so the next read rebuilds these
        /// defaults.
        /// </summary>
        CantileveredGableFramingProperties InputFramingProps
        {
            get
            {
                if (_inputFramingProps == null)
                {
                    _inputFramingProps = JobPortal.Job.CreatePropertiesType<DisplayCantileveredGableFramingProperties>().GetBaseProperties() as CantileveredGableFramingProperties;

                    TrussMaterialSelectionProperties trussMaterialSelectionProps = TrussUtilities.GetTrussMaterialSelectionProperties(JobPortal.Job);
                    TrussTypeMaterialProperties trussTypeMaterialProperties =
                                    trussMaterialSelectionProps.GetSimilarMaterialProperties(TrussMaterialTypes.VergeSprocket);
                    Daldaren.Materials.MaterialSelectionBase holddownMaterial = trussTypeMaterialProperties.GetSelectedMaterialForMemberType(TrussMemberTypes.VergeSprocketSpan.ToEntityTypeMember());
                    _inputFramingProps.SprocketMaterial = 
                        Daldaren.Materials.DesignMaterialSelection.NewInstance(holddownMaterial.ApplicationCategory, holddownMaterial as Daldaren.Materials.DesignMaterialSelection);
                }
                return _inputFramingProps;
            }
            set
            {
                _inputFramingProps = value;
            }
        }

        /// <summary>
        /// Returns the selection manager through its highlight interface, so both names act on the
        /// same object.
        /// </summary>
        private IInteractiveHighlightManager interactiveHighlightManager
        {
            get
            {
                return interactiveSelectionManager;
            }
        }

        #endregion

        public InputCantileveredGableTrussFraming(int cmdID, IJobPortalEx theJobPortal, IInteractiveSelectionManager selectionManager)
            : base(cmdID, theJobPortal)
        {
            interactiveSelectionManager = selectionManager;
        }

        public override bool StartCommand(ViewType viewType)
        {
            _inputState = InputState.ShowProperties;
            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            CommandStep cmd = new CommandStep();
            switch (_inputState)
            {
                case InputState.ShowProperties: // show properties grid.
                    {
                        DisplayCantileveredGableFramingProperties propMgr = new DisplayCantileveredGableFramingProperties(InputFramingProps);
                        propMgr.IsInInputMode = true;
                        cmd.ModelessGridStyle = new PropertyGridSingleObjectStyle(propMgr.DisplayPropertyTypeName, propMgr);
                        _inputState = InputState.SelectGableTruss;
                      
                    }
                    // The grid is shown and the gable-truss selection is started in the same step,
                    // so the first pick is prompted at once.
                    goto case InputState.SelectGableTruss;

                case InputState.SelectGableTruss: 
                    {
                        SelectionArgs selectionArgs = new SelectionArgs(
                            SelectionStyle.Style_Point | SelectionStyle.Mod_ReturnSelectionsEvenWhenNoneValid,
                            new SelectionComplete(GableTrussSelectionComplete),
                            new Type[] { typeof(IAllowGableEndBracing) });

                        interactiveSelectionManager.StartInteractiveSelection(selectionArgs);
                        // Clears the previous pick; GableTrussSelectionComplete sets it again only
                        // for an acceptable truss.
                        _gableTruss = null;

                        cmd.Prompt = Strings.Text(Strings.ID.kAtticGableTrussFramingInput_1);
                    }

                    break;

                case InputState.SelectBackspan:
                    {
                        SelectionArgs selectionArgs = new SelectionArgs(
                            SelectionStyle.Style_Point | SelectionStyle.Mod_ReturnSelectionsEvenWhenNoneValid,
                            new SelectionComplete(BackspanSelectionComplete),
                            new Type[] { typeof(IBackspanSupport) });

                        interactiveSelectionManager.StartInteractiveSelection(selectionArgs);
                        _backSpanSupport = null;

                        cmd.Prompt = Strings.Text(Strings.ID.kAtticGableTrussFramingInput_2);
                    }

                    break;

                case InputState.Done:

                    interactiveHighlightManager.EndAutoLineHighlights();
                    // Abort sets Done and nulls the gable truss, so this check stops a framing
                    // from being built after an abort.
                    if (CheckForComplete())
                    {
                        GableFraming gableFraming = new GableFraming(InputFramingProps, _backSpanSupport, _gableTruss);
                        _backSpanSupport.ContainingLevel.AddEntity(gableFraming);

                        GableFramingFabricator fabricator = new GableFramingFabricator(gableFraming, JobPortal);
                        fabricator.Fabricate();
                    }

                    interactiveSelectionManager.RemoveAllHighlights();
                    cmd.CommandCurrentStatus = CommandStep.CommandStatus.Cycle;
                    // After each framing the command loops to a fresh gable pick instead of
                    // ending, and the current properties are kept for the next framing.
                    _inputState = InputState.SelectGableTruss;
                    goto case InputState.SelectGableTruss;
            }
            return cmd;
        }

        /// <summary>
        /// Only the first hit detail is examined. A hit that is not an IAllowGableEndBracing roof
        /// truss with bracing to be done leaves the state unchanged, so the next step prompts for
        /// the gable truss again.
        /// </summary>
        private void GableTrussSelectionComplete(SelectionResults results)
        {
            if (results.SelectedDetails.Count > 0)
            {
                HitTestDetail hitDetail = results.SelectedDetails.GetAt(0);
                if (hitDetail.Entity is IAllowGableEndBracing)
                {
                    IRoofTruss gableTruss = hitDetail.Entity as IRoofTruss;
                    if ((gableTruss != null) && gableTruss.IsGableEndBracingToBeDone)
                    {
                        _gableTruss = gableTruss;
                        _inputState = InputState.SelectBackspan;
                    }
                }
            }
        }

        /// <summary>
        /// The first hit must be an IBackspanSupport that is also a roof truss other than the
        /// chosen gable truss. Otherwise the state stays at SelectBackspan and the prompt repeats.
        /// </summary>
        private void BackspanSelectionComplete(SelectionResults results)
        {
            if (results.SelectedDetails.Count > 0)
            {
                HitTestDetail hitDetail = results.SelectedDetails.GetAt(0);
                if (hitDetail.Entity is IBackspanSupport)
                {
                    IRoofTruss truss = hitDetail.Entity as IRoofTruss;
                    if (truss != null && truss != _gableTruss)
                    {
                        _backSpanSupport = truss;
                        _inputState = InputState.Done;
                    }
                }
            }
        }

        /// <summary>
        /// A new CantileveredGableFramingProperties constructed from the grid's base properties
        /// replaces InputFramingProps. Returns false when the grid holds no properties of this
        /// type.
        /// </summary>
        public override bool CommandStepUserResults(Daldaren.Shared.CommandStep step)
        {
            if ((step.ModelessGridStyle != null) && (step.ModelessGridStyle.Properties != null))
            {
                CantileveredGableFramingProperties framingProps = step.ModelessGridStyle.Properties.GetBaseProperties() as CantileveredGableFramingProperties;
                if (framingProps != null)
                {
                    InputFramingProps = new CantileveredGableFramingProperties(framingProps);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves to Done and drops the gable pick and the properties. A later Done step then builds
        /// nothing, and the next property read recreates the defaults.
        /// </summary>
        public override bool Abort()
        {
            _inputState = InputState.Done;
            _gableTruss = null;
            _inputFramingProps = null;
            return true;
        }

        /// <summary>
        /// Only Backspace is handled; any other event returns false.
        /// </summary>
        public override bool InputEvent(Daldaren.Shared.UserInput info)
        {
            if (info.EventDetails == UserInput.InputEvent.Backspace)
                return GoBackOneStep();
            return false;
        }

        private bool CheckForComplete()
        {
            if ((_gableTruss == null) || (_backSpanSupport == null))
                return false;
            return true;
        }

        /// <summary>
        /// Backspace during the back-span pick discards the gable truss and returns to gable
        /// selection. In any other state it changes nothing and returns false.
        /// </summary>
        private bool GoBackOneStep()
        {
            if (_inputState == InputState.SelectBackspan)
            {
                _gableTruss = null;
                _inputState = InputState.SelectGableTruss;
                return true;
            }
            return false;
        }

    }
}
