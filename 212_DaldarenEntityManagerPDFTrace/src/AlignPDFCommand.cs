/*
 * Rotates the selected PDF trace so that a line the user draws on it becomes horizontal. The first
 * GetNextCommandStep hands point input to the manager's UDLR input helper and registers
 * UDLRCompleteHandler. When the user has entered two points, that callback stores them and
 * advances the state. The next step then measures the line's angle and subtracts it from the
 * entity's rotation. Abort and the callback both stop the helper, and Abort also detaches the
 * handler.
 */
using System.Linq;
using Daldaren.ErrorProvider.SDK;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.CAD;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared;
using Daldaren.LocalizedStrings;
using Daldaren.EntityManager.Assistant;


namespace Daldaren.EntityManager.PDFTrace

{
    public class AlignPDFCommand : BaseCommand
    {
        /// <summary>
        /// Command states
        /// </summary>
        private enum AlignPDFState
        {
            /// <summary>
            /// The state flow is PickLine, then PromptOrientationValue (set only by
            /// UDLRCompleteHandler), then Done; nothing in this class prompts for a value.
            /// </summary>
            Done,
            PickLine,
            PromptOrientationValue,
        }
        private AlignPDFState commandState = AlignPDFState.PickLine;
        private FPoint startPoint;
        private FPoint endPoint;

        /// <summary>
        /// ParentManager 
        /// </summary>
        private PDFTraceManager ParentManager
        {
            get
            {
                return EntityManager as PDFTraceManager;
            }
        }

        /// <summary>
        /// AlignPDFCommand - constructor for the class
        /// </summary>
        /// <param name="id"></param>
        /// <param name="jobPortal"></param>
        /// <param name="entityManager"></param>
        public AlignPDFCommand(int id, IJobPortalEx jobPortal, IEntityManager entityManager)
            : base(id, jobPortal, entityManager)
        {
        }

        /// <summary>
        /// Route the command.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="viewType"></param>
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            // Clears the points from any earlier run so a new run cannot reuse a stale line.
            commandState = AlignPDFState.PickLine;
            startPoint = null;
            endPoint = null;

            return true;
        }

        /// <summary>
        /// Start the command
        /// </summary>
        /// <param name="viewType"></param>
        /// <returns></returns>
        public override bool StartCommand(ViewType viewType)
        {
            return base.StartCommand(viewType);
        }
        /// <summary>
        /// Execute the next commandStep
        /// </summary>
        /// <returns></returns>
        public override CommandStep GetNextCommandStep()
        {

            CommandStep cs = new CommandStep();

            switch (commandState)
            {
                case AlignPDFState.PickLine:
                {
                    // will pick two points and then create a line
                    ParentManager.UDLRManager.UDLRInputCompleteHandler = new UDLRInputCompletedDelegate(UDLRCompleteHandler);
                    // Draws a full stretch cursor while picking. The settings below clear any
                    // point offset strategy and change how the offset dialog behaves.
                    ParentManager.UDLRManager.DrawType = InteractiveCursorPrimitive.DrawType.STRETCH_FULL_CURSOR;
                    ParentManager.UDLRManager.ClearPointOffsetStrategy();
                    ParentManager.UDLRManager.OffsetDialogPopupReversed = true;
                    ParentManager.UDLRManager.EnableSuppressAdditionalXYOffset = true;
                    // Returns without setting a status, so the command stays in PickLine and waits
                    // for the callback; each extra call registers the handler again.
                    return cs;
                }
                case AlignPDFState.PromptOrientationValue:
                {
                    // The angle to the horizontal is negated and added, so the line's angle is
                    // subtracted. For example, an entity at 0.1 rad and a picked line at 0.3 rad
                    // end at -0.2 rad.
                    var lineSeg = new LineSeg(startPoint, endPoint);
                    var angle = (float)-lineSeg.FindAngleToHorizontal();
                    // If the manager finds no selected PDF trace, the command completes without
                    // rotating anything.
                    var alignEntity = ParentManager.GetSelectedPDFTraceEntity();
                    if (alignEntity != null)
                    {
                        alignEntity.AngleRadians += angle;
                        alignEntity.Parent.EntityChanged(alignEntity, EntityChangeType.Properties);
                    }
                    cs.CommandCurrentStatus = CommandStep.CommandStatus.CommandComplete;
                    commandState = AlignPDFState.Done;
                    break;
                }
                // Reports completion again on any call made after the work is done.
                case AlignPDFState.Done:
                {
                    cs.CommandCurrentStatus = CommandStep.CommandStatus.CommandComplete;
                    commandState = AlignPDFState.Done;
                    break;
                }
            }
            return cs;
        }

        /// <summary>
        /// Called by the UDLR manager once both points are entered; the parameter name endPoint
        /// hides the field, hence the this. prefix.
        /// </summary>
        private void UDLRCompleteHandler(FPoint startingPoint, FPoint endPoint)
        {
            this.startPoint = startingPoint;
            this.endPoint = endPoint;

            // Abort the command in order to release the mouse
            ParentManager.UDLRManager.AbortCommand();
            // The rotation is applied on the next GetNextCommandStep call, not in this callback.
            commandState = AlignPDFState.PromptOrientationValue;
        }
        /// <summary>
        /// Store User results from the CommandStep
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        public override bool CommandStepUserResults(CommandStep step)
        {
            // No state reads user results, so this always returns false.
            bool retVal = false;
            switch(commandState)
            {
            }

            return retVal;
        }

        /// <summary>
        /// Abort the pending command no matter what state it is in.
        /// </summary>
        /// <returns>whether the abort was successful</returns>
        public override bool Abort()
        {
            // Stops the UDLR input and drops the handler so the helper no longer calls back into
            // this command after an abort.
            commandState = AlignPDFState.Done;
            ParentManager.UDLRManager.AbortCommand();
            ParentManager.UDLRManager.UDLRInputCompleteHandler = null;
            return true;
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            // Always enabled; the selection is checked only when the rotation is applied.
            cmd.Enabled = true;
            cmd.Visible = true;
        }

        /// <summary>
        /// Return whether or not the pending command is complete.
        /// </summary>
        /// <returns></returns>
        public override bool CommandComplete
        {
            get
            {
                return commandState == AlignPDFState.Done;
            }
        }
    }
}
