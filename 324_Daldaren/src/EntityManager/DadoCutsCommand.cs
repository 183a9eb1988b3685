/*
 * Runs the interactive dado-cut tool in truss elevation as a state machine. StartCommand fetches
 * the add, delete and edit engine commands and subscribes to clicks on temporary primitives. Each
 * chord-selection step rebuilds the clickable primitives through
 * DadoCutFunctionalityCreationDirector and displays them. A click is routed to the current
 * provider's edit, delete or input handler, in that order of precedence, and only records the
 * outcome as a state. GetNextCommandStep then acts on that state: it returns to chord selection,
 * opens the property grid for the selected cut, or shows an error dialog. Grid results come back
 * through CommandStepUserResults and are applied through the stored edit handler.
 */
namespace Daldaren.EntityManager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Daldaren.EntityManager.Assistant;
    using Daldaren.Entity;
    using Daldaren.Geometry;
    using Daldaren.Interfaces;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;
    using Daldaren.Shared.DisplayProperties;
    using Daldaren.Shared.DisplayProperties.DragOn;
    using Daldaren.Shared.DrawingPrimitives;
    using Daldaren.Shared.PropertyNames;
    using Daldaren.Shared.WoodAnalyze;
    using LormeNix.DisplayProperties;
    using LormeNix.Materials.API;
    using LormeNix.Geometry;
    using LormeNix.Geometry.Utilities;
    using LormeNix.BuildingCode;
    using LormeNix.Defaults;
    using LormeNix.ModeledTruss;
    using LormeNix.TrussDesignEngine;
    using LormeNix.TrussDesignEngine.Commands;
    using Engineering = Daldaren.Engineering;
    using LocalizedStrings = Daldaren.LocalizedStrings;
    using LormeNix.TrussDesignEngine.Utilities;
    using Daldaren.Trusson.ElevationController;

    internal sealed class DadoCutsCommand : TrussElevationCommand
    {
        #region Fields
        /// <summary>
        /// Click handling sets DadoCutSelected, DadoCutAdded, DadoCutDeleted or Error, and grid
        /// results set DadoCutEdited or Error. The completion step turns Selected and Edited into
        /// EditingProperties. It sends Added and Deleted back to SelectChord, and the error dialog
        /// also returns to SelectChord.
        /// </summary>
        private enum DadoCutsCommandState
        {
            SelectChord,
            DadoCutAdded,
            DadoCutDeleted,
            EditingProperties,
            Complete,
            DadoCutEdited,
            DadoCutSelected,
            Error
        }

        private DadoCutsCommandState _dadoCutsCommandState = DadoCutsCommandState.SelectChord;
        /// <summary>
        /// Created fresh on each StartCommand. It is shared with every chord add handler and shown
        /// in the chord-selection grid, where CutNotPlaced and the offset are reset on each visit.
        /// </summary>
        private DisplayDadoCutProperties _displayProps;
        private ITrussDesignEngine _designEngine;
        private ITrussProfile _trussProfile;
        /// <summary>
        /// Replaced, not appended to, when HandleInput or HandlePropertiesEdit report errors
        /// through their out parameter, and by the depth check's one message.
        /// </summary>
        private List<string> _errorMessages = new List<string>();

        /// <summary>
        /// Replaced on each refresh, and every click is looked up in it. While it is still null,
        /// before the first refresh, clicks are ignored.
        /// </summary>
        private DadoCutFunctionalityProvider _dadoCutFunctionalityProvider;
        private TemporaryDrawingManager _temporaryDadoDrawingManager;

        private AddDadoCutCommand _addDadoCutCommand;
        private DeleteDadoCutCommand _deleteDadoCutCommand;
        private EditDadoCutCommand _editDadoCutCommand;
        /// <summary>
        /// Written through the out argument of GetEditHandler on every click that reaches that
        /// call, whether the call succeeds or not. The selected-cut, edited-cut and grid steps all
        /// read the cut from it.
        /// </summary>
        private DadoCutEditHandler editHandler;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="cmdID">The command ID.</param>
        /// <param name="theJobPortal">The job portal.</param>
        public DadoCutsCommand(int cmdID, IJobPortalEx theJobPortal, ITrussDesignEngine designEngine, TemporaryDrawingManager temporaryDrawingManager, TrussDesignManager manager)
            : base(cmdID, theJobPortal, manager)
        {
            _designEngine = designEngine;
            _temporaryDadoDrawingManager = temporaryDrawingManager;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Start the command
        /// </summary>
        /// <param name="viewType">The View Type</param>
        /// <returns>A bool</returns>
        public override bool StartCommand(ViewType viewType)
        {
            ITrussProfile theTruss;
            IModeledTrussFrame modTruss;

            // If not in truss elevation, don't do anything
            if (!InTrussElevation(base.JobPortal, out theTruss, out modTruss))
            {
                return false;
            }

            // Back door: error, but just get out
            if ((object)theTruss == null || (object)modTruss == null)
            {
                return false;
            }

            base.JobPortal.Job.SelectedItems.ClearWithEntityDeselected(base.JobPortal);

            _trussProfile = theTruss;

            _displayProps = new DisplayDadoCutProperties();

            // The command fetch and the event subscription run only when
            // AreEventsAndCommandsHookedUp is false. A restart with the add and delete commands
            // present, and the manager reporting its events hooked up, keeps the earlier
            // subscription instead of adding another.
            if (!AreEventsAndCommandsHookedUp())
            {
                _addDadoCutCommand = _designEngine.GetCommand<AddDadoCutCommand>(TrussDesignEngineCommandIdentifier.AddDadoCut);
                _deleteDadoCutCommand = _designEngine.GetCommand<DeleteDadoCutCommand>(TrussDesignEngineCommandIdentifier.DeleteDadoCut);
                _editDadoCutCommand = _designEngine.GetCommand<EditDadoCutCommand>(TrussDesignEngineCommandIdentifier.EditDadoCut);

                _temporaryDadoDrawingManager.TemporaryPrimitiveClicked += this.TemporaryPrimitiveClicked;
            }

            // Every start begins at chord selection, whatever state an earlier run ended in.
            _dadoCutsCommandState = DadoCutsCommandState.SelectChord;


            return base.StartCommand(viewType);
        }

        /// <summary>
        /// Determines if the events are hooked up correctly
        /// </summary>
        /// <returns>bool</returns>
        private bool AreEventsAndCommandsHookedUp()
        {
            // Only the delete and add commands are checked here; the edit command is not.
            return _deleteDadoCutCommand != null
                && _addDadoCutCommand != null
                && _temporaryDadoDrawingManager.EventsAreHookedUp;
        }

        /// <summary>
        /// Get the next step in the command.
        /// </summary>
        /// <returns>The command step to use.</returns>
        public override CommandStep GetNextCommandStep()
        {
            CommandStep step = new CommandStep();

            // This switch only builds the step; the helpers and the click handler make the state
            // changes.
            switch (_dadoCutsCommandState)
            {
                case DadoCutsCommandState.SelectChord:
                    step = GetNextCommandStep_SelectChord(step);
                    break;
                // These five states share one helper, which maps each of them to its follow-up
                // state.
                case DadoCutsCommandState.DadoCutAdded:
                case DadoCutsCommandState.DadoCutDeleted:
                case DadoCutsCommandState.DadoCutEdited:
                case DadoCutsCommandState.DadoCutSelected:
                case DadoCutsCommandState.Error:
                    step = GetNextCommandStep_DadoCutOperationComplete(step);
                    break;
                case DadoCutsCommandState.EditingProperties:
                    step = GetNextCommandStep_EditingProperties(step);
                    break;
                // Finishing clears the job selection, so no dado cut stays selected after the
                // command ends.
                case DadoCutsCommandState.Complete:
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Completed;
                    base.JobPortal.Job.SelectedItems.ClearWithEntityDeselected(base.JobPortal);
                    break;
                default:
                    break;
            }

            return step;
        }

        public override bool MouseButton(UserInput info)
        {
            // While the state is anything other than Complete, left-button presses return true
            // without reaching the base handler. Cuts are picked through the temporary-drawing
            // click event instead.
            if (info.LeftButtonDown)
            {
                if (_dadoCutsCommandState != DadoCutsCommandState.Complete)
                    return true;
            }

            return base.MouseButton(info);
        }

        /// <summary>
        /// Handles a temporary primitive clicked event by selecting, deleting or adding a dado cut
        /// depending on the clicked primitive.
        /// </summary>
        /// <param name="closestPrimitive">The clicked primitive.</param>
        /// <param name="clickedPoint">The clicked point.</param>
        private void TemporaryPrimitiveClicked(Primitive closestPrimitive, FPoint clickedPoint)
        {
            // Handlers are tried in the order edit, delete, input. A primitive that has none of
            // them leaves the state unchanged.
            if (_dadoCutFunctionalityProvider != null)
            {
                if (_dadoCutFunctionalityProvider.GetEditHandler(closestPrimitive, out editHandler))
                {
                    TrussDesignDadoCut dc = editHandler.DadoCutEntity;
                    if (dc != null)
                    {
                        // The cut is added to the job selection with a hit-test detail at the
                        // click point, and its parent is told it was selected, so it shows as
                        // selected while its properties are edited.
                        HitTestDetail temp = new HitTestDetail(
                            ViewType.TrussElevation,
                            clickedPoint,
                            new Mask[] { Mask.ALL });
                        temp.ClosestEntitySegment = new EntitySegment(dc, Types.LocalMask(Mask.ALL), 0, ViewType.TrussElevation);
                        base.JobPortal.Job.SelectedItems.Add(temp);
                        dc.Parent.EntityChanged(dc, EntityChangeType.Selected);
                    }
                    // Set whenever an edit handler is found, even if that handler has no cut
                    // entity.
                    _dadoCutsCommandState = DadoCutsCommandState.DadoCutSelected; // will prompt to edit properties
                }
                else
                {
                    DadoCutDeleteHandler deleteHandler;
                    if (_dadoCutFunctionalityProvider.GetDeleteHandler(closestPrimitive, out deleteHandler))
                    {
                        base.JobPortal.Job.SelectedItems.Clear();
                        deleteHandler.HandleDelete(base.JobPortal);
                        _dadoCutsCommandState = DadoCutsCommandState.DadoCutDeleted;
                    }
                    else
                    {
                        DadoCutInputHandler inputHandler;
                        if (_dadoCutFunctionalityProvider.GetInputHandler(closestPrimitive, out inputHandler))
                        {
                            base.JobPortal.Job.SelectedItems.Clear();

                            // check to see if cut depth is too large with the current stocks
                            if (!inputHandler.ValidateCutDepth())
                            {
                                _dadoCutsCommandState = DadoCutsCommandState.Error;
                                float maxDepthInInches = DisplayDadoCutProperties.GetMaxDadoDepthBasedOnMember(((TrussDesignMember)inputHandler.Member).Member.Material.Name);
                                float convertedDepth = UnitsFactory.DefaultInstance.DistanceFromSuite(maxDepthInInches);
                                string depthString = UnitsFactory.DefaultInstance.InternalToDisplayString(convertedDepth, Daldaren.Shared.Units.Type.Distance, true);
                                // Replaces any earlier messages with this single one.
                                _errorMessages = new List<string> { "The dado cut depth was too large for the selected chord. The max allowable depth is " + (depthString) + "." };
                            }
                            else if (_dadoCutsCommandState == DadoCutsCommandState.EditingProperties)
                            {
                                _dadoCutsCommandState = DadoCutsCommandState.DadoCutAdded;
                            }
                            else if (inputHandler.HandleInput(clickedPoint, out _errorMessages))
                            {
                                _dadoCutsCommandState = DadoCutsCommandState.DadoCutAdded;
                            }
                            else
                            {
                                _dadoCutsCommandState = DadoCutsCommandState.Error;
                            }
                        }
                    }
                }
            }
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            // Acts only while properties are being edited. Both the success and failure branches
            // return true; every other state returns false.
            if (_dadoCutsCommandState == DadoCutsCommandState.EditingProperties)
            {
                // The grid may hand back the properties directly or wrapped. When wrapped, they
                // are the first item of a MergedDisplayPropertiesContainer that is itself the
                // first item of a PropertyGridListContainer. Any other shape leaves them null.
                DisplayDadoCutProperties dadoCutProperties = step.ModelessGridStyle.Properties as DisplayDadoCutProperties;
                if (dadoCutProperties == null)
                {
                    PropertyGridListContainer listContainer = step.ModelessGridStyle.Properties as PropertyGridListContainer;
                    if (listContainer != null && listContainer.Count > 0)
                    {
                        MergedDisplayPropertiesContainer mergedContainer = listContainer[0] as MergedDisplayPropertiesContainer;
                        if (mergedContainer != null && mergedContainer.Count > 0)
                        {
                            dadoCutProperties = mergedContainer[0] as DisplayDadoCutProperties;
                        }
                    }
                }

                // When the properties are null, HandlePropertiesEdit is skipped by the
                // short-circuit, and the error dialog shows whatever _errorMessages held before.
                if (dadoCutProperties != null
                    && editHandler.HandlePropertiesEdit(dadoCutProperties.ContainedProperties, out _errorMessages))
                {
                    _trussProfile.EntityChanged(editHandler.DadoCutEntity, EntityChangeType.Shape);

                    _dadoCutsCommandState = DadoCutsCommandState.DadoCutEdited;

                    return true;
                }
                else 
                {
                    // The failure path also raises a shape change for the cut before switching to
                    // the error dialog.
                    _trussProfile.EntityChanged(editHandler.DadoCutEntity, EntityChangeType.Shape);
                    _dadoCutsCommandState = DadoCutsCommandState.Error; // error dialog
                    return true;                    
                }           
            }
            return false;
        }
        /// <summary>
        /// Gets the next command step when _dadoCutsCommandState is set to SelectChord
        /// </summary>
        private CommandStep GetNextCommandStep_SelectChord(CommandStep step)
        {
            // Rebuilding on every visit makes the clickable primitives reflect cuts that were just
            // added, deleted or edited.
            RefreshDrawingPrimitives();
            step.Prompt = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.PromptSelectDadoStep1);
            // These resets apply to the shared properties object, which both the grid and the
            // chord add handlers use.
            _displayProps.CutNotPlaced = true;
            _displayProps.ContainedProperties.CutOffsetDistance = 0;

            step.ModelessGridStyle = new PropertyGridSingleObjectStyle(
                "Dado Cut Properties",
                _displayProps);

            return step;
        }

        /// <summary>
        /// Refreshes the temporary drawings available to be selected for dado cut creation/editing/deletion
        /// </summary>
        private void RefreshDrawingPrimitives()
        {
            // A new director is built each time from the current truss, commands and shared
            // display properties.
            DadoCutFunctionalityCreationDirector director =
                new DadoCutFunctionalityCreationDirector(
                    _trussProfile,
                    _deleteDadoCutCommand,
                    _addDadoCutCommand,
                    _editDadoCutCommand,
                    _displayProps);

            _dadoCutFunctionalityProvider = director.CreateDadoCutFunctionalityProvider();
            _temporaryDadoDrawingManager.StartInteractiveDrawing(_dadoCutFunctionalityProvider.DrawingPrimitives);
        }

        /// <summary>
        /// Gets the next command step when _dadoCutsCommandState is set to DadoCutAdded, DadoCutDeleted,
        /// DadoCutEdited, DadoCutSelected or Error
        /// </summary>
        private CommandStep GetNextCommandStep_DadoCutOperationComplete(CommandStep step)
        {
            // Selected goes straight to EditingProperties. Edited refreshes the primitives,
            // reselects the cut and goes to EditingProperties. Added and Deleted go to
            // SelectChord, and Error shows the dialog, which itself sets SelectChord.
            switch(_dadoCutsCommandState)
            {
                case DadoCutsCommandState.DadoCutSelected:
                    _dadoCutsCommandState = DadoCutsCommandState.EditingProperties;
                    break;
                case DadoCutsCommandState.DadoCutEdited:
                    RefreshDrawingPrimitives();
                    // No click point exists at this stage, so the selection is rebuilt after the
                    // refresh using the centre of the cut's display polygon as the hit point.
                    HitTestDetail temp = new HitTestDetail(
                        ViewType.TrussElevation,
                        editHandler.DadoCutEntity.DisplayPolygon.Centre(),
                        new Mask[] { Mask.ALL });
                    temp.ClosestEntitySegment = new EntitySegment(editHandler.DadoCutEntity, Types.LocalMask(Mask.ALL), 0, ViewType.TrussElevation);
                    base.JobPortal.Job.SelectedItems.Clear();
                    base.JobPortal.Job.SelectedItems.Add(temp);
                    editHandler.DadoCutEntity.Parent.EntityChanged(editHandler.DadoCutEntity, EntityChangeType.Selected);
                    _dadoCutsCommandState = DadoCutsCommandState.EditingProperties;
                    break;
                case DadoCutsCommandState.DadoCutAdded:
                case DadoCutsCommandState.DadoCutDeleted:
                    _dadoCutsCommandState = DadoCutsCommandState.SelectChord;
                    break;
                case DadoCutsCommandState.Error:
                    GetNextCommandStep_DisplayErrorDialog(step);
                    break;
                default:
                    break;
            }

            // The models are notified of a Move change after every state handled here, including
            // selection and errors.
            Engineering.TrussDesignEngineUtility.NotifyModelsOfTrussChanges(
                base.JobPortal,
                _trussProfile.ModeledTrussFrame(),
                EntityChangeType.Move);

            // Each of these steps is reported as completed with CycleCommand set.
            step.CommandCurrentStatus = CommandStep.CommandStatus.Completed;
            step.CycleCommand = true;

            return step;
        }

        /// <summary>
        /// Gets the next command step when _dadoCutsCommandState is set to EditingProperties
        /// </summary>
        private CommandStep GetNextCommandStep_EditingProperties(CommandStep step)
        {
            // Builds a fresh properties object from the cut's internal data, whether its member's
            // angle is vertical, and the member. It does not use the shared _displayProps.
            DisplayDadoCutProperties props = new DisplayDadoCutProperties(
                editHandler.DadoCutEntity.InternalDadoCut,
                editHandler.DadoCutEntity.Member.Member.Angle.IsAngleVertical(),
                editHandler.DadoCutEntity.Member.Member);

            step.ModelessGridStyle = new PropertyGridSingleObjectStyle(
                "Dado Cut Properties",
                props);
            step.Prompt = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.PromptSelectDadoStep2);

            return step;
        }

        private CommandStep GetNextCommandStep_DisplayErrorDialog(CommandStep step)
        {
            // Joins the collected messages with one message per line.
            step.UserMessage.Message = String.Join("\n", _errorMessages);
            step.UserMessage.MessageTitle = "Invalid Input";
            step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.OK;
            step.UserMessage.Form = CommandStep.MessageSettings.MessageForm.Critical;
            step.UserMessage.MessagePriority = Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.Critical;
            base.JobPortal.ShowUserMessage(step);
            // After the dialog, the next step goes back to chord selection.
            _dadoCutsCommandState = DadoCutsCommandState.SelectChord;
            return step;
        }

        /// <summary>
        /// True only in truss elevation with a truss design whose application type is Gable or Hip.
        /// </summary>
        public bool ShouldEnable()
        {
            if (!this.InTrussElevation(out IModeledTrussFrame modeledTruss))
                return false;
            
            if (modeledTruss.TrussDesign == null)
                return false;

            return modeledTruss.TrussDesign.Defaults.TrussApplicationType == TrussApplicationType.Gable
                || modeledTruss.TrussDesign.Defaults.TrussApplicationType == TrussApplicationType.Hip;
        }
        #endregion
    }
}
