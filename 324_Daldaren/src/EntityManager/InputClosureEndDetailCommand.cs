/*
 * Auto-places system-generated construction details with no user input, then ends on the next
 * step. GetNextCommandStep must be called twice: the first call places the details and moves the
 * state to Done, and the second reports completion and has the parent manager abort the command.
 */
namespace Daldaren.EntityManager
{
    using Daldaren.Shared;

    internal class InputClosureEndDetailCommand : BaseAutoPlaceConstructionDetailCommand
    {
        public InputClosureEndDetailCommand(int cmdID, ConstructionDetailManager parentManager)
            : base(cmdID, parentManager) { }

        public override CommandStep GetNextCommandStep()
        {
            CommandStep nextStep = new CommandStep();
            
            // States other than the two handled below fall through and return a step with default
            // status.
            switch (inputState)
            {
                case ConstructionDetailManager.ConstructionDetailState.DoInputSymbol: // Auto Place
                    {
                        // The returned step keeps its default status here, so the caller asks
                        // again and reaches the Done branch.
                        ConstructionDetailManager.PlaceSystemGeneratedConstructionDetails(JobPortal);                        
                        inputState = ConstructionDetailManager.ConstructionDetailState.Done;
                    }
                    break;
                case ConstructionDetailManager.ConstructionDetailState.Done:
                    {
                        nextStep.CommandCurrentStatus = CommandStep.CommandStatus.COMMAND_COMPLETE;
                        this.inputState = ConstructionDetailManager.ConstructionDetailState.Done;
                        // Completion is reported and the parent manager is told to abort in the
                        // same call.
                        parentManager.AbortCommand();
                    }
                    break;
            }
            return nextStep;
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            // There is no user input to check, so every step result is accepted.
            return true;
        }		
    }
}
