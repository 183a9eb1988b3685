using Daldaren.Shared;

namespace IFCImportExport
{
    internal partial class ImportCommand
    {
        /// <summary>
        /// The import has finished: the command is complete.
        /// </summary>
        private void GetNextCommandStep_Done(CommandStep step)
        {
            step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
        }
    }
}
