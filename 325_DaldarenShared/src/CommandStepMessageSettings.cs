using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared
{
    public partial class CommandStep
    {
        /// <summary>
        /// The texts of a warning shown in its own form (CustomWarningForm), its weight and id.
        /// </summary>
        public partial class MessageSettings
        {
            public string Message { get; set; }

            public string Caption { get; private set; }

            public string Detail { get; private set; }

            public string CheckBoxText { get; private set; }

            public WarningProperties.PriorityLevel MessagePriority { get; set; }

            public string MessageId { get; private set; }

            /// <summary>
            /// Whether the form shows the box that hides the message from now on.
            /// </summary>
            public bool DontShowMessageAgainDisplayed { get; set; }

            public void SetCustomWarningForm(string message, string caption, string detail, string checkBoxText, WarningProperties.PriorityLevel priority, string messageId)
            {
                Message = message;
                Caption = caption;
                Detail = detail;
                CheckBoxText = checkBoxText;
                MessagePriority = priority;
                MessageId = messageId;
            }
        }
    }
}
