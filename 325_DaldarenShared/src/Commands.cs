using System;
using System.Collections;

namespace Daldaren.Shared
{
    /// <summary>
    /// The kind of view a command is asked about.
    /// </summary>
    public enum ViewType
    {
    }

    /// <summary>
    /// The commands of the program (all of them, or those whose state changed).
    /// </summary>
    [Serializable]
    public class CommandArray : CollectionBase
    {
    }

    /// <summary>
    /// The arguments of a command state update (see UICommandArgs).
    /// </summary>
    public interface IUICommandArgs
    {
    }

    /// <summary>
    /// A step of a command, with the message it shows the user.
    /// </summary>
    [Serializable]
    public class CommandStep
    {
        /// <summary>
        /// How a message asks the user.
        /// </summary>
        public class MessageSettings
        {
            /// <summary>
            /// The buttons a message shows (ShowOKCancel) and the one the user chose (OK, Cancel).
            /// </summary>
            public enum MessageButtons
            {
                OK,
                Cancel,
                ShowOKCancel
            }
        }
    }
}
