/*
 * Lets the user click in a floor truss elevation to add a strongback at the picked horizontal
 * location, on whichever chord (top or bottom) is nearer the pick. A left click in the input state
 * switches the truss defaults to user-located strongbacks and records the entry. It then runs the
 * design engine's floor strongback command when possible, notifies listeners of the change and
 * moves to a cycle state. The next GetNextCommandStep cycles the command back to input so the user
 * can keep adding strongbacks. A right click moves to Complete, and the following step aborts the
 * command.
 */
extern alias assistant;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.Foundation.Units;
using LormeNix.Libraries.BusinessLogic.DataManagement;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Commands;
using LormeNix.MPS.Defaults;
using LormeNix.MPS.Library;
using LormeNix.Persistence.Utilities;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine;
using LormeNix.TrussDesignEngine.Commands;
using LormeNix.YardPlan.BusinessEntities;
using Daldaren.Entity.Truss;
using Daldaren.EntityManager;
using Daldaren.EntityManager.Assistant;
using Daldaren.Geometry;
using Daldaren.Interfaces.Helpers;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using System;

using System.Linq;
using OptiWIN;
using LormeNix.Geometry;
using Daldaren.API;
using Daldaren.LocalizedStrings;
using LormeNix.TrussSnapServices.BusinessEntities;
using Daldaren.DeveloperUtilities;
using LormeNix.CommonAPI.BusinessManagement;
using Daldaren.EntityManager.Options;
using LormeNix.TrussSnapServices;
using LormeNix.EntityType.BusinessServices;
using LormeNix.LumberRadar.Vendor;
using Daldaren.Interfaces;
using static Daldaren.Interfaces.Helpers.ICommandHelper;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.MessageUI;
using LormeNix.Materials.ModelAccess;
using Daldaren.Job.v3;
using LormeNix.Configurations.Assumptions;
using Daldaren.Utilities;
using LormeNix.Common.SecurityLogic.Entity;
using Shared.BusinessEntities;
using ImicroGateway.BusinessServices;
using LormeNix.Common.BusinessManagement;
using LormeNix.Common;
using Daldaren.Performance.PointSelection;
using LormeNix.CommonAPI.Interfaces;
using LormeNix.Common.BusinessEntities;
using Daldaren.Interfaces.Performance;
using Shared.BusinessEntitiesFactory.Mappers;
using Daldaren.DXFConverters;
using LormeNix.Settings;

namespace Daldaren.ServiceManager.TrussDesignEngine.Commands
{
    public class InputStrongbackCommand : TrussElevationCommand
    {

        private enum InputStrongbackCommandState
        {
            InputStrongBack,
            CycleUiUpdates,
            Complete
        }

        private StrongbackDetailProperties strongbackDetailProperties;
        private InputStrongbackCommandState commandState;
        private SnappingHelper snappingHelper;
        private TemporaryWebInputDrawingManager temporaryDrawingManager;

        private readonly ITrussDesignEngine _trussDesignEngine = null;
        /// <summary>
        /// Both fields stay null when no design engine is passed in. Strongbacks are then still
        /// recorded in the defaults, but the engine command is never run.
        /// </summary>
        private readonly CreateFloorStrongBackCommand _engineStrongBackCommand = null;


        public InputStrongbackCommand(int cmdID, IJobPortalEx theJobPortal, ITrussDesignEngine designEngine, TrussDesignManager trussDesignManager, assistant::Daldaren.EntityManager.IReferenceLineManager referenceLineManager, assistant::Daldaren.EntityManager.Assistant.InteractiveSelection.IInteractiveSelectionManager interactiveSelectionManager, TemporaryWebInputDrawingManager temporaryWebInputDrawingManager, SnappingHelper snappingHelper)
            : base(cmdID, theJobPortal, trussDesignManager)
        {
            if (designEngine != null)
            {
                this._trussDesignEngine = designEngine;
                this._engineStrongBackCommand = designEngine.GetCommand<CreateFloorStrongBackCommand>(TrussDesignEngineCommandIdentifier.CreateFloorStrongBack);
            }

            strongbackDetailProperties = StrongbackDetailProperties.New();
            commandState = InputStrongbackCommandState.InputStrongBack;

            this.snappingHelper = snappingHelper;
            this.temporaryDrawingManager = temporaryWebInputDrawingManager;
        }

        /// <summary>
        /// Builds a new step rather than using the base one. The input state prompts for a
        /// location, CycleUiUpdates completes with CycleCommand set and returns to input, and
        /// Complete aborts the command.
        /// </summary>
        public override CommandStep GetNextCommandStep()
        {

            CommandStep step = new CommandStep();

            switch (commandState)
            {
                case InputStrongbackCommandState.InputStrongBack:
                    step.CommandCurrentStatus = CommandStep.CommandStatus.NeedsUserInput;
                    step.Prompt = Strings.Text(Strings.ID.OPHRSM_INSERT_STRONGBACK_SPACE);

                    break;
                case InputStrongbackCommandState.CycleUiUpdates:
                    // The state is reset before returning, so the cycled command starts back at
                    // input rather than cycling again.
                    commandState = InputStrongbackCommandState.InputStrongBack;
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Completed;
                    step.CycleCommand = true;
                    break;

                case InputStrongbackCommandState.Complete:
                    step.CommandCurrentStatus = CommandStep.CommandStatus.Completed;
                    JobPortal.AbortCommand();
                    break;

                default:
                    break;
            }

            return step;
        }



        public override bool CommandStepUserResults(CommandStep step)
        {
            return base.CommandStepUserResults(step);
        }

        /// <summary>
        /// Aborting needs no cleanup, so it always reports success.
        /// </summary>
        public override bool Abort()
        {
            return true;
        }

        /// <summary>
        /// This is called by the UI to determine if the command should be active or not
        /// Don't check button states as the command may need to be linked from a menu item only
        /// </summary>
        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            // Enabled and Visible are set together and depend only on whether the current program
            // configuration is HSM, not on button state.
            cmd.Enabled  = cmd.Visible = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.HSM); 

        }









        public override bool MouseButton(UserInput info)
        {
            IModeledTrussFrame truss;
            ITrussProfile profile;
            //Is there a current truss, if not ignore the click
            if (!InTrussElevation(JobPortal, out profile, out truss))
            {
                // Clicks outside a truss elevation are consumed here so they never reach the base
                // handler.
                return true;   
            }
            if (info.LeftButtonDown )
            {

                switch (commandState)
                {
                    case InputStrongbackCommandState.InputStrongBack:
                        InputStrongBack(info, profile, truss);
                        return true;
                }
            }
            // A right click ends input from any state. The abort itself happens on the next
            // GetNextCommandStep.
            if (info.RightButtonDown)
            {
                this.commandState = InputStrongbackCommandState.Complete;
                return true;
            }

            // Left clicks in states other than input fall through to the base handler.
            return base.MouseButton(info);
        }


        /// <summary>
        /// Restarting always returns to the input state, even after Complete.
        /// </summary>
        public override bool StartCommand(ViewType viewType)
        {
            this.commandState = InputStrongbackCommandState.InputStrongBack;
            return true;
        }



        /// <summary>
        /// The profile parameter is named truss here. It is used only to notify its parent after
        /// the engine command runs.
        /// </summary>
        void InputStrongBack(UserInput info, ITrussProfile truss, IModeledTrussFrame modeledTrussFrame)
        {

            // The defaults are marked Unique and switched to user locations before the entry is
            // added.
            modeledTrussFrame.TrussDesign.Defaults.VibrationOptions.Unique = true;

            modeledTrussFrame.TrussDesign.Defaults.VibrationOptions.IStrongBack.CommonStrongBackLocation
                = LormeNix.Defaults.Interfaces.Desinfo.CommonStrongbackLocEnum.STBK_AT_USER_LOCATIONS;
            modeledTrussFrame.TrussDesign.Defaults.VibrationOptions.IStrongBack.Location = "User Locations";

            // These start at the float extremes so the first chord joint sets both values.
            float maxY = float.MinValue;
            float minY = float.MaxValue;

            float yDistTop, yDistBottom, xLoc;
            LormeNix.Defaults.Interfaces.Desinfo.CommonStrongBackLocation location;
            foreach (LormeNix.Analogs.IChord2 chord in modeledTrussFrame.TrussDesign.AnalogModel.Chords)
            {
                maxY = Math.Max(maxY, Math.Max(chord.StartJoint.Point.Y, chord.EndJoint.Point.Y));
                minY = Math.Min(minY, Math.Min(chord.StartJoint.Point.Y, chord.EndJoint.Point.Y));
            }

            // The pick Y is converted the same way as X below and compared with the highest and
            // lowest chord joint Y. For example, with chords spanning 0 to 12 and a pick at 9, the
            // top distance is 3 and the bottom is 9, so TopChord is chosen. An exact tie chooses
            // BottomChord.
            float loc = UnitsFactory.DefaultInstance.InternalToDistance(info.Point.Y, Units.LengthUnits.YardsFeetInches);

            yDistTop = Math.Abs(loc - maxY);
            yDistBottom = Math.Abs(loc - minY);
            location = yDistTop < yDistBottom ? LormeNix.Defaults.Interfaces.Desinfo.CommonStrongBackLocation.TopChord : LormeNix.Defaults.Interfaces.Desinfo.CommonStrongBackLocation.BottomChord;





            xLoc = UnitsFactory.DefaultInstance.InternalToDistance(info.Point.X, Units.LengthUnits.YardsFeetInches);
            modeledTrussFrame.TrussDesign.Defaults.VibrationOptions.IStrongBack.AddStrongBackUser(xLoc, location);

            // The engine command runs only when an engine was supplied and it accepts this frame.
            // Otherwise the entry stays in the defaults and the engine command is not run.
            if (_trussDesignEngine != null
                    && _engineStrongBackCommand != null
                    && _engineStrongBackCommand.CanExecute(modeledTrussFrame))
            {
                _engineStrongBackCommand.Execute(modeledTrussFrame);
                // After the engine command runs, both model listeners and the profile's parent are
                // told that the modeled truss changed.
                Daldaren.Engineering.TrussDesignEngineUtility.NotifyModelsOfTrussChanges(JobPortal, modeledTrussFrame, Daldaren.Shared.EntityChangeType.ModeledTruss);

                truss.Parent?.EntityChanged(truss, Daldaren.Shared.EntityChangeType.ModeledTruss);
            }


            // Moving to CycleUiUpdates makes the next step cycle the command back to input, ready
            // for another click.
            commandState = InputStrongbackCommandState.CycleUiUpdates;
        }


    }
}
