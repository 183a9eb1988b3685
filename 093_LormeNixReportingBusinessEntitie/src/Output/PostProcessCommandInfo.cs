using System;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    [Serializable()] // In order to pass around as .NET remoting parameters.
    public class PostProcessCommandInfo
    {
        private FileOpenWithType _openWithType;
        private string _physicalProgramPath;
        private Guid _logicalProgramId;
        private Guid _submittedByUserId;
        private string _commandLineArguments;
        private CommandRunType _runAction;
        private string _outputFileToProcess;
        private string _callerMachineName;
        private int _callerProcessId;

        public FileOpenWithType OpenWithType
        {
            get { return _openWithType; }
        }

        public string PhysicalProgramPath
        {
            get { return _physicalProgramPath; }
        }

        public Guid LogicalProgramId
        {
            get { return _logicalProgramId; }
        }

        public Guid SubmittedByUserId
        {
            get { return _submittedByUserId; }
        }

        public string CommandLineArguments
        {
            get { return _commandLineArguments; }
        }

        public CommandRunType RunAction
        {
            get { return _runAction; }
        }

        public string OutputFileToProcess
        {
            get { return _outputFileToProcess; }
        }

        public string CallerMachineName
        {
            get { return _callerMachineName; }
        }

        public int CallerProcessId
        {
            get { return _callerProcessId; }
        }

        public PostProcessCommandInfo(
            Guid userId,
            DeliveryDefinition deliveryDef,
            CommandRunType runAction,
            string outputFile,
            string callerMachineName,
            int callerProcessId)
        {
            // Validate the arguments.
            if (deliveryDef == null)
                throw new ArgumentNullException("deliveryDef");

            _submittedByUserId = userId;
            _openWithType = deliveryDef.FileOpenWithType ?? default(FileOpenWithType);
            _physicalProgramPath = deliveryDef.FilePhysicalProgram;
            _logicalProgramId = deliveryDef.OutputLogicalProgramId ?? Guid.Empty;
            _commandLineArguments = deliveryDef.FileCommandLine;
            _runAction = runAction;
            _outputFileToProcess = outputFile;
            _callerMachineName = callerMachineName; // The machine that the application that will perform the opening of the output file is currently running on (i.e. not the Report Server, or this machine).
            _callerProcessId = callerProcessId; // The ID of the process that will perform the opening of the output file (i.e. not the Report Server, or this process).
        }
    }
}
