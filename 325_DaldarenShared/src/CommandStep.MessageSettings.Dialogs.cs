using System;
using System.Collections.Generic;

namespace Daldaren.Shared
{
    public partial class CommandStep
    {
        /// <summary>
        /// What the main program (part 020, MainFrame.ShowUserMessage) reads to show a step's file,
        /// folder, warning or custom dialog, and what it writes back: the files or folder chosen
        /// and whether the user asked not to see the warning again.
        /// </summary>
        public partial class MessageSettings
        {
            /// <summary>
            /// Options of the file dialogs.
            /// </summary>
            [Flags]
            public enum MessageOptions
            {
                None = 0,
                /// <summary>
                /// With no InitialDirectory, the file dialog opens in the folder it showed last.
                /// </summary>
                RestoreDirectory = 1
            }

            public MessageOptions AdditionalOptions { get; set; }

            /// <summary>
            /// Whether the open file dialog lets the user pick several files (they come back in Messages).
            /// </summary>
            public bool EnableMultiSelect { get; set; }

            /// <summary>
            /// The files the open file dialog returned (null when cancelled).
            /// </summary>
            public string[] Messages { get; set; }

            /// <summary>
            /// Whether the save file dialog asks before overwriting a file (as the dialog does by default).
            /// </summary>
            public bool OverwritePrompt { get; set; } = true;

            /// <summary>
            /// Whether the folder dialog offers to make a new folder (as the dialog does by default).
            /// </summary>
            public bool ShowNewFolderButton { get; set; } = true;

            /// <summary>
            /// The folder the folder dialog returned (null when cancelled).
            /// </summary>
            public string SelectedPath { get; set; }

            /// <summary>
            /// Whether the user ticked the warning form's box to hide this warning from now on.
            /// </summary>
            public bool DontShowMessageAgain { get; set; }

            /// <summary>
            /// The dialog shown for MessageForm.CustomDialog.
            /// </summary>
            public System.Windows.Forms.Form CustomDialog { get; set; }

            /// <summary>
            /// Further messages shown under the main one (e.g. one line per item a check failed on).
            /// </summary>
            public IList<string> NestedMessageCollection { get; set; }

            /// <summary>
            /// Whether the step has a message or dialog to show: a dialog form (file, folder, warning,
            /// or a custom dialog that is set), or a message box with text. The main program empties
            /// Message once shown, so a message box is shown once.
            /// </summary>
            public bool FormIsSetup()
            {
                switch (Form)
                {
                    case MessageForm.OpenFileMessage:
                    case MessageForm.SaveFileMessage:
                    case MessageForm.FolderBrowserDialog:
                    case MessageForm.WarningMessage:
                        return true;
                    case MessageForm.CustomDialog:
                        return CustomDialog != null;
                    default:
                        return !string.IsNullOrEmpty(Message);
                }
            }
        }
    }
}
