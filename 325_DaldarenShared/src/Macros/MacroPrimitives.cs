using System;
using Daldaren.Geometry;

// What part 332's macro steps and validations (and part 020's views) read from the program:
// written from their callers; no part declares them.
namespace Daldaren.Shared
{
    /// <summary>
    /// A visual shortcut a command step offers: a spot in the view (or a button on the ribbon bar)
    /// that runs a command or an action of the step when hit.
    /// </summary>
    public class VisualShortcutDetail
    {
        [Flags]
        public enum VisualShortcutFlags
        {
            None = 0,
            /// <summary>
            /// The shortcut also shows on the ribbon bar.
            /// </summary>
            Ribbon = 1 << 0
        }

        public VisualShortcutFlags ShortcutFlags { get; set; }

        /// <summary>
        /// Where the shortcut is, in world coordinates.
        /// </summary>
        public FPoint Location { get; set; }

        /// <summary>
        /// What the shortcut draws; its middle is where it is hit when there is one.
        /// </summary>
        public DrawingPrimitives.PrimitiveBuffer PrimitiveBuffer { get; set; }

        /// <summary>
        /// Run when the shortcut is hit.
        /// </summary>
        public Action OnHit { get; set; }

        /// <summary>
        /// The command the shortcut runs; empty when it runs none.
        /// </summary>
        public Guid CommandID { get; set; }

        public bool IsCommand => CommandID != Guid.Empty;

        /// <summary>
        /// A text the shortcut shows on the 3D view's screen, at the corners its location names.
        /// </summary>
        public class ScreenText
        {
            public ScreenText(string displayText, Daldaren.Interfaces.EntityInfo.PopUpAlignment textLocation)
            {
                DisplayText = displayText;
                TextLocation = textLocation;
            }

            public string DisplayText { get; set; }

            /// <summary>
            /// The corners of the view the text is shown at (TopLeft, TopRight, BottomRight,
            /// BottomLeft, or several of them).
            /// </summary>
            public Daldaren.Interfaces.EntityInfo.PopUpAlignment TextLocation { get; set; }
        }

        /// <summary>
        /// The text the shortcut shows on the 3D view's screen (null: none).
        /// </summary>
        public ScreenText ScreenDisplayText { get; set; }
    }
}

namespace Daldaren.Shared.UIMessages
{
    /// <summary>
    /// A message the engineering gives on an entity of a job (a design entity lists them).
    /// </summary>
    public interface IUIMessage
    {
        string LevelName { get; }

        Daldaren.Shared.Logging.ErrorLevel Severity { get; }

        string EntityTypeName { get; }

        string EntityLabel { get; }

        string Text { get; }

        string HelpID { get; }
    }
}

namespace Daldaren.Shared.Validation
{
    /// <summary>
    /// Why a job could not be opened: the message, and the exception behind it if any.
    /// </summary>
    public class BrokenRule
    {
        public BrokenRule(string errorMessage, Exception exception = null)
        {
            ErrorMessage = errorMessage;
            Exception = exception;
        }

        public string ErrorMessage { get; }

        public Exception Exception { get; }

        public string InnerExceptionMessage => Exception?.InnerException?.Message;
    }
}
