using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.DrawingPrimitives;

// The manager of the job's options, one for each job portal (the portal finds it in
// ServiceManager.dll): its option review grid command, the option activation it asks for, and the
// job's options as the service manager exports them for a site (part 185's site-specific option
// model). No part held it; written from those calls.
namespace Daldaren.ServiceManager.Options
{
    /// <summary>
    /// Runs the option commands of a job and makes its options active.
    /// </summary>
    public class OptionsManager : EntityManagerBase
    {
        private enum OptionsCommands
        {
            NoCommand,
            OptionReviewGrid
        }

        private ManagerCommandList managerCommands = new ManagerCommandList();

        private BaseCommand currentCommand;

        /// <summary>
        /// What the review grid command keeps between its runs (the options chosen last).
        /// </summary>
        internal OptionReviewGridCommandProperties ReviewGridCommandProperties;

        public OptionsManager(IJobPortalEx jobPortal)
            : base(jobPortal)
        {
        }

        public override void AddCommands()
        {
            // Rebuilt on every call so that no command is registered twice.
            managerCommands = new ManagerCommandList();
            managerCommands.Add(new NoCommand((int)OptionsCommands.NoCommand, JobPortal));
            var definition = new CommandDefinition((int)OptionsCommands.OptionReviewGrid, OptionsCommands.OptionReviewGrid.ToString(),
                new Guid("3D6C0A52-8F1E-4B7A-9C24-61E5B0D8F7A3"), Strings.ID.OPTION, "options.reviewgrid.ico");
            AllValidCommands.Add(new Command(definition, ViewType.Plan, MenuCategories.None, BarCategories.None, 0, (int)OptionsCommands.OptionReviewGrid));
            managerCommands.Add(new OptionReviewGridCommand((int)OptionsCommands.OptionReviewGrid, JobPortal, this));
        }

        public override bool IsMyCommand(int commandID)
        {
            return managerCommands.ContainsCommand(commandID);
        }

        /// <summary>
        /// Starts the command in the view; a command that declines leaves none running.
        /// </summary>
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            currentCommand = managerCommands.GetCommand(command.CommandID);
            if (currentCommand == null || !currentCommand.StartCommand(viewType))
            {
                currentCommand = null;
                return false;
            }
            return true;
        }

        public override bool HasActiveCommand()
        {
            return currentCommand != null && !(currentCommand is NoCommand) && !currentCommand.CommandComplete;
        }

        public override int GetCurrentCommandID()
        {
            return currentCommand == null ? (int)OptionsCommands.NoCommand : currentCommand.CommandID;
        }

        public override CommandStep GetNextCommandStep()
        {
            return currentCommand == null ? new CommandStep() : currentCommand.GetNextCommandStep();
        }

        /// <summary>
        /// Hands the user's answer to the running command; a step that completes or cancels it
        /// ends it.
        /// </summary>
        public override bool CommandStepUserResults(CommandStep step)
        {
            if (currentCommand == null)
                return false;
            bool goesOn = currentCommand.CommandStepUserResults(step);
            if (step.CommandCurrentStatus == CommandStep.CommandStatus.Complete || step.CommandCurrentStatus == CommandStep.CommandStatus.Cancelled)
                currentCommand = null;
            return goesOn;
        }

        public override bool AbortCommand()
        {
            if (currentCommand == null)
                return false;
            bool aborted = currentCommand.Abort();
            if (aborted)
                currentCommand = null;
            return aborted;
        }

        public override bool IsMyEntity(IEntity entity)
        {
            return entity is IOption || entity is IOptionContainer;
        }

        /// <summary>The job's active option; null when none is (or the job has no options).</summary>
        public IOption ActiveOption => JobPortal.Job.OptionContainer?.ActiveOption;

        /// <summary>Whether the job's option review grid shows options.</summary>
        public bool OptionReviewGridActive => JobPortal.Job.OptionReviewContainer?.OptionReviewGridActive ?? false;

        /// <summary>
        /// Makes the option the job's active one (none: the job without options), then keeps the
        /// drawing of the job as it now is with it (UpdateOptionDrawingBuffer).
        /// </summary>
        public void RequestOptionActivation(IOption option)
        {
            IOptionContainer container = JobPortal.Job.OptionContainer;
            if (container == null)
                return;
            if (option == null)
                container.ProcessOptionDeactivation(JobPortal, container.ActiveOption);
            else
                container.ProcessOptionActivation(JobPortal, option);
            UpdateOptionDrawingBuffer();
        }

        /// <summary>
        /// The active option (the option container when none is) keeps the plan drawing of the
        /// job's current level as it is now.
        /// </summary>
        public void UpdateOptionDrawingBuffer()
        {
            IOptionContainer container = JobPortal.Job.OptionContainer;
            IProvideOptionDrawingBuffer holder = (IProvideOptionDrawingBuffer)ActiveOption ?? container;
            if (holder == null)
                return;
            var buffer = new DrawingBuffer();
            foreach (IDraw entity in JobPortal.Job.CurrentLevel.Entities.OfType<IDraw>().Where(entity => !(entity is IOptionContainer)))
                buffer.AddRange(entity.GetDrawingBuffer(ViewType.PlanView, DrawingBufferArgs.Default));
            holder.OptionDrawingBuffer = buffer;
        }

        /// <summary>
        /// Adds the option of each chosen item of the tree (the item first, then those under it).
        /// </summary>
        public static void AssembleSelectedOptionsListRecursive(DisplayExportOptionItem item, List<object> selected)
        {
            if (item == null)
                return;
            if (item.Selected && item.Option != null)
                selected.Add(item.Option);
            foreach (DisplayExportOptionItem child in item.Children)
                AssembleSelectedOptionsListRecursive(child, selected);
        }

        /// <summary>
        /// Writes the job under the file name keeping only the options (at any depth) whose IDs are
        /// given, with what they hold: every other option is taken out of its parent first. The
        /// portal's job is changed (the caller opens it for this and closes it after).
        /// </summary>
        public static void ExportSiteSpecificOptions(IJobPortal jobPortal, HashSet<Guid> exportOptions, string fileName)
        {
            if (jobPortal == null)
                throw new ArgumentNullException(nameof(jobPortal));
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException(nameof(fileName));

            IJob job = jobPortal.Job;
            IOptionContainer container = job.OptionContainer;
            if (container != null)
            {
                RemoveOptionsNotExported(container, exportOptions ?? new HashSet<Guid>());
            }

            // The job is written through the program's portal of it (the one that saves jobs).
            if (!(jobPortal is IJobPortalEx portalEx) || !portalEx.SaveJobAs(fileName, new SaveJobOptions { ApplyLock = false }))
            {
                throw new InvalidOperationException("The site-specific options could not be written to " + fileName + ".");
            }
        }

        private static void RemoveOptionsNotExported(IEntityContainer parent, HashSet<Guid> exportOptions)
        {
            foreach (IOption option in parent.Entities.OfType<IOption>().ToList())
            {
                if (exportOptions.Contains(option.ID))
                {
                    RemoveOptionsNotExported(option, exportOptions);
                }
                else
                {
                    parent.RemoveEntity(option);
                }
            }
        }
    }
}
