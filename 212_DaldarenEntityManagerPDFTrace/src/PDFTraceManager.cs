using System.Linq;
using Daldaren.EntityManager.Assistant;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.CAD;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.EntityManager.PDFTrace
{
    /// <summary>
    /// The manager of the job's PDF traces: registers this part's five commands, hands each command
    /// call to the one running, and makes and finds the traces the commands work on (written from
    /// the commands' calls; no part holds it).
    /// </summary>
    public class PDFTraceManager : EntityManagerBase
    {
        private enum PDFTraceCommands
        {
            NoCommand,
            CreatePDF,
            AlignPDF,
            AssignPDFToLevel,
            AdjustPDFAlpha,
            CropPDF
        }

        private ManagerCommandList managerCommands = new ManagerCommandList();
        private BaseCommand currentCommand;

        public PDFTraceManager(IJobPortalEx jobPortal)
            : base(jobPortal)
        {
        }

        /// <summary>
        /// The input manager the align command takes its two points from.
        /// </summary>
        internal IUDLRManager UDLRManager { get; set; }

        public override void AddCommands()
        {
            // Rebuilt on every call so that no command is registered twice.
            managerCommands = new ManagerCommandList();
            managerCommands.Add(new NoCommand((int)PDFTraceCommands.NoCommand, JobPortal));
            AddCommand(PDFTraceCommands.CreatePDF, "5B0F3C1E-7A42-4D8B-9E61-2C7D8A4F1B30", Strings.ID.PDFTraceCreate, new CreatePDFCommand((int)PDFTraceCommands.CreatePDF, JobPortal, this));
            AddCommand(PDFTraceCommands.AlignPDF, "8E2A6D4B-31C7-4F05-A9D2-6B1E3C7F0A52", Strings.ID.PDFTraceAlign, new AlignPDFCommand((int)PDFTraceCommands.AlignPDF, JobPortal, this));
            AddCommand(PDFTraceCommands.AssignPDFToLevel, "C47D1B92-0E5A-4A36-8F1B-D93E2A6C5B74", Strings.ID.PDFTraceAssignToLevel, new AssignPDFToLevelCommand((int)PDFTraceCommands.AssignPDFToLevel, JobPortal, this), AssignPDFToLevelCommand.ParamLevel);
            AddCommand(PDFTraceCommands.AdjustPDFAlpha, "1F9E4C27-B86D-4E13-9A5C-7D20E8B3F6A1", Strings.ID.PDFTraceAdjustAlpha, new AdjustPDFAlphaCommand((int)PDFTraceCommands.AdjustPDFAlpha, JobPortal, this), AdjustPDFAlphaCommand.ParamAlpha);
            AddCommand(PDFTraceCommands.CropPDF, "E6B35A08-4C9F-4B72-8D1E-0A5F7C2B9D36", Strings.ID.PDFTraceCrop, new CropPDFCommand((int)PDFTraceCommands.CropPDF, JobPortal, this));
        }

        // One menu and toolbar entry a command, with the parameter the command reads, if any.
        private void AddCommand(PDFTraceCommands id, string guid, Strings.ID text, BaseCommand command, string parameterName = null)
        {
            CommandDefinition definition = new CommandDefinition((int)id, id.ToString(), new System.Guid(guid), text, "pdftrace." + id.ToString().ToLowerInvariant() + ".ico");
            if (parameterName != null)
                definition.Parameters.Add(parameterName, new CommandParameterDefinition(parameterName));
            AllValidCommands.Add(new Command(definition, ViewType.AllViews, MenuCategories.None, BarCategories.Detail, 0, (int)id));
            managerCommands.Add(command);
        }

        public override void AddSubEntityManagers()
        {
            UDLRManager = UDLRManagerFactory.NewInstance(JobPortal);
            AssistantManagers.Add(UDLRManager);
        }

        public override bool IsMyCommand(int commandID)
        {
            return managerCommands.ContainsCommand(commandID);
        }

        /// <summary>
        /// Starts the command with the user's parameters; a command that declines leaves none running.
        /// </summary>
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            currentCommand = managerCommands.GetCommand(command.CommandID);
            if (currentCommand == null || !currentCommand.RouteCommand(command, viewType))
            {
                currentCommand = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Whether one of the manager's commands runs and is not done.
        /// </summary>
        public override bool HasActiveCommand()
        {
            return currentCommand != null && !(currentCommand is NoCommand) && !currentCommand.CommandComplete;
        }

        public override int GetCurrentCommandID()
        {
            return currentCommand == null ? (int)PDFTraceCommands.NoCommand : currentCommand.CommandID;
        }

        public override CommandStep GetNextCommandStep()
        {
            return currentCommand == null ? new CommandStep() : currentCommand.GetNextCommandStep();
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            return currentCommand != null && currentCommand.CommandStepUserResults(step);
        }

        public override bool MouseButton(UserInput info)
        {
            return currentCommand != null && currentCommand.MouseButton(info);
        }

        /// <summary>
        /// Aborts the running command; the manager is idle only when the command agrees.
        /// </summary>
        public override bool AbortCommand()
        {
            if (currentCommand == null)
                return false;
            bool aborted = currentCommand.Abort();
            if (aborted)
                currentCommand = null;
            return aborted;
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            BaseCommand command = managerCommands.GetCommand(cmd.CommandID);
            if (command != null)
                command.UpdateUIClues(cmd, args);
        }

        public override bool IsMyEntity(IEntity entity)
        {
            return entity is PDFTraceEntity;
        }

        /// <summary>
        /// The first PDF trace of the selection, or null when none is selected.
        /// </summary>
        internal PDFTraceEntity GetSelectedPDFTraceEntity()
        {
            return JobPortal.Job.SelectedItems.GetAllOfType<PDFTraceEntity>().FirstOrDefault();
        }

        /// <summary>
        /// A new trace of the primitives (in page space), placed as the arguments say; the caller
        /// adds it to a level.
        /// </summary>
        internal PDFTraceEntity CreatePDFTraceObject(PrimitiveBuffer primitives, PDFTraceEntityArgs args)
        {
            return new PDFTraceEntity(primitives, args);
        }
    }
}
