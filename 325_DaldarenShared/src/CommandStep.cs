using LormeNix.DisplayProperties;
using Daldaren.Shared.DisplayProperties;

// The members of a command step that the entity managers set and read (written from part 190's
// callers; no part declares them).
namespace Daldaren.Shared
{
    public partial class CommandStep
    {
        /// <summary>
        /// Where a command stands after a step.
        /// </summary>
        public enum CommandStatus
        {
            StayOnCurrentCommand,
            StayOnCurrentCommandPromptForSelection,
            Complete,
            CommandComplete = Complete,
            Completed = Complete,
            CommandCompletedByCommand,
            ExecutionDone,
            Cancelled,
            // Part 324's option review grid command's name.
            Canceled = Cancelled,
            EXIT,
            // Part 295: the step did nothing (its work ran when it was asked for).
            NotProcessed,
        // Part 088's names: the step finished, or completed the command; the next step; the command
        // cycles; data was entered; the command stalled; not known.
        StepComplete = NotProcessed + 1,
        NextStep,
        Cycle,
        DataEntered,
        STALLED,
        Unknown,
        // Part 020: the command was aborted because it failed (a TalmeRa save or upload).
        Error,
        // Part 020's main frame: the command is ready for input (its prompts are shown), or not
        // yet (a step whose values are not set; the status bar is cleared unless it prompts).
        Ready,
        NotReady,
        // Part 324's strongback input: the command waits for the user's click (it stays on).
        NeedsUserInput = StayOnCurrentCommand,
        // Part 324's gusset line type command: the command goes on to its next step.
        Continue = NextStep
        }

        /// <summary>
        /// The text the status bar shows.
        /// </summary>
        public string Prompt { get; set; }

        /// <summary>
        /// The name of the command the step belongs to.
        /// </summary>
        public string CommandName { get; set; }

        public CommandStatus CommandCurrentStatus { get; set; } = CommandStatus.StayOnCurrentCommand;

        /// <summary>
        /// Whether the command starts again when it completes.
        /// </summary>
        public bool CycleCommand { get; set; }

        /// <summary>
        /// Whether the user set the values of the step's grid.
        /// </summary>
        public bool ValuesSet { get; set; }

        /// <summary>
        /// The grid the step shows as a dialog (the user must answer it), or null.
        /// </summary>
        public PropertyGridStyleBase ModalGridStyle { get; set; }

        /// <summary>
        /// The grid the step shows beside the view while it runs, or null.
        /// </summary>
        public PropertyGridStyleBase ModelessGridStyle { get; set; }

        /// <summary>
        /// The message the step asks the user, and the button the user chose.
        /// </summary>
        public MessageSettings UserMessage { get; } = new MessageSettings();

        /// <summary>
        /// The view the step opens or changes, or null.
        /// </summary>
        public ViewUpdate ViewChange { get; set; }

        /// <summary>
        /// Whether the status bar's prompts are cleared when the step is done.
        /// </summary>
        public bool ClearPrompts { get; set; }

        /// <summary>
        /// The work the step runs in the background (with progress and cancelling), and its result.
        /// </summary>
        public AsyncStep AsynchronousStep { get; set; }

        public partial class MessageSettings
        {
            /// <summary>
            /// The buttons the message shows before it is answered, and the one chosen after.
            /// </summary>
            public MessageButtons Buttons { get; set; }

            /// <summary>
            /// How the message is shown: a message box, or a dialog that picks a file (whose path
            /// comes back in Message).
            /// </summary>
            public MessageForm Form { get; set; }

            public string MessageTitle { get; set; }

            public string IconName { get; set; }

            /// <summary>
            /// The file dialog's filter, e.g. "IFC files|*.ifc;".
            /// </summary>
            public string Filter { get; set; }

            /// <summary>
            /// The folder the file dialog opens in (null: the one it last showed).
            /// </summary>
            public string InitialDirectory { get; set; }

            public enum MessageForm
            {
                MessageBox,
                OpenFileMessage,
                SaveFileMessage,
                // Part 020: the warning shown in CustomWarningForm (with its "don't show again" box),
                // a dialog the step brings (CustomDialog) and the dialog that picks a folder.
                WarningMessage,
                CustomDialog,
                FolderBrowserDialog,
                // Part 324's dado cuts command: its refusal, a message box (its priority gives the weight).
                Critical = MessageBox
            }

            /// <summary>
            /// <summary>
            /// Sets the message the step asks, its weight, the buttons it shows and its id.
            /// </summary>
            public void SetMessage(WarningProperties.PriorityLevel priority, string message, string caption, MessageButtons buttons, string messageId)
            {
                Message = message;
                Caption = caption;
                MessagePriority = priority;
                Buttons = buttons;
                MessageId = messageId;
            }
        }

        /// <summary>
        /// The building modeler's steps: part 113 imports the name and calls nothing in it.
        /// </summary>
        public partial class BuildingModeler { }
    }
}
