/*
 * Moves every selected PDF trace entity into a container the user picks by name: either a level or
 * the job itself. UpdateUIClues lists the job navigator entry followed by each level name, and
 * preselects the current parent level of the selected trace. RouteCommand resolves the chosen name
 * to a container and refuses the command when no level matches. GetNextCommandStep then reassigns
 * each selected trace and ends the command.
 */
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.CAD;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.ErrorProvider.SDK;
using Daldaren.EntityManager;
using Daldaren.EntityManager.Assistant;
using Daldaren.LocalizedStrings;

namespace Daldaren.EntityManager.PDFTrace
{
    public class AssignPDFToLevelCommand : BaseCommand
    {
        /// <summary>
        /// Assign does the move and switches to Done; a later call in Done also asks the job portal
        /// to abort the command.
        /// </summary>
        internal enum AssignPDFToLevelState
        {
            Done,
            Assign,
        }

        /// <summary>
        /// Must match the parameter name in the command definition that UpdateUIClues fills.
        /// </summary>
        public const string ParamLevel = "LevelToAssign";
        internal AssignPDFToLevelState commandState = AssignPDFToLevelState.Assign;
        /// <summary>
        /// Holds either the job itself or a level found by name; set by RouteCommand before any
        /// step runs.
        /// </summary>
        internal IEntityContainer targetLevel;

        public AssignPDFToLevelCommand(int id, IJobPortalEx jobPortal, IEntityManager entityManager)
            :base(id, jobPortal, entityManager)
        {
        }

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
        /// Route the command.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="viewType"></param>
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            commandState = AssignPDFToLevelState.Assign;
            UserCommandParameter userParam = command.Parameters.PopOne();
            string targetLevelName = userParam.Value.ToString();
            // The localized job navigator text stands for the job root; UpdateUIClues puts the
            // same text at the top of the list.
            if (targetLevelName == Strings.Text(Strings.ID.JOBNAVIGATOR))
            {
                targetLevel = JobPortal.Job; 
            }
            else
            {
                // If several levels share the name, the first one wins. With no match the result
                // is null, and RouteCommand returns false.
                targetLevel = JobPortal.Job.GetLevels.FirstOrDefault(l => l.EntityName == targetLevelName) as IEntityContainer;
            }
            // False means the chosen name matched no level and the command should not proceed.
            return (targetLevel != null);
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
                // Reached only on a call made after the move, and it also calls
                // JobPortal.AbortCommand.
                case (AssignPDFToLevelState.Done):
                    {
                        cs.CommandCurrentStatus = CommandStep.CommandStatus.CommandComplete;
                        JobPortal.AbortCommand();
                        break;
                    }
                case (AssignPDFToLevelState.Assign):
                    {
                        // Entities of other types in the selection are ignored; with no PDF traces
                        // selected, the command still completes.
                        foreach(PDFTraceEntity entity in JobPortal.Job.SelectedItems.GetAllOfType<PDFTraceEntity>())
                        {
                            entity.AssignToContainer(targetLevel);
                        }
                        cs.CommandCurrentStatus = CommandStep.CommandStatus.CommandComplete;
                        commandState = AssignPDFToLevelState.Done;
                        break;
                    }
            }
            return cs;
        }

        public override void UpdateUIClues(Command command, IUICommandArgs args)
        {
            command.Enabled = true;
            command.Visible = true;

            var paramObject = command.Definition.Parameters[ParamLevel];
            paramObject.StandardValues = JobPortal.Job.Levels.Select(l => l.EntityName);
            // Prepending puts the job navigator entry before the level names, so it appears first
            // in the list.
            paramObject.StandardValues = paramObject.StandardValues.Prepend(Strings.Text(Strings.ID.JOBNAVIGATOR));

            // When no PDF trace is selected or its parent is not a BribeLio, the job navigator
            // entry is preselected instead.
            var currentLevel = ParentManager.GetSelectedPDFTraceEntity()?.Parent as BribeLio;
            if(currentLevel != null)
            {
                paramObject.SelectedValues = new string[] { currentLevel.EntityName };
            }
            else
            {
                paramObject.SelectedValues = new string[] { Strings.Text(Strings.ID.JOBNAVIGATOR) };
            }
        }

        public override bool CommandComplete
        {
            get
            {
                // True only after the Assign step has run; unlike the other commands, this class
                // does not override Abort.
                return commandState == AssignPDFToLevelState.Done;
            }
        }
    }
}
