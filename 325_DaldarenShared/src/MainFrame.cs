using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using Daldaren.ServiceInterfaces;
using MessageButtons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons;

// What part 020's main frame (MainFrame) asks of Shared.dll: the system drawing's line ids, the
// view change's extra data, the router's model style and details, the portal's view and command
// members, a dropped file, the tool window and message helpers. Written from its callers; no part
// declares them.
namespace Daldaren.Shared.UI
{
    /// <summary>
    /// The families of what the program itself draws over the views (not an entity's lines).
    /// </summary>
    public enum SystemDrawFamily
    {
        /// <summary>Filled shapes (backgrounds, outlines of boxes and pop-ups).</summary>
        SolidPolygon
    }

    /// <summary>
    /// The lines the program itself draws: the overview's background and zoom outline, the
    /// advanced zoom box, the hover pop-up's outline, the selection preview and the drawing panel
    /// (texts). Each is its own switch bit (see Types.MaskDetail).
    /// </summary>
    public enum SystemDrawID
    {
        OverviewBackground,
        OverviewZoomOutline,
        AdvancedZoom,
        HighlightPopupOutline,
        SelectionPreview,
        DrawingPanel
    }

    /// <summary>
    /// The styles of the UCS (axes) symbol a view draws.
    /// </summary>
    public enum UCSSymbolFamily
    {
        Skinny
    }

    /// <summary>
    /// The lines of the UCS symbol; after the program's own lines, so that its switch bit is its own.
    /// </summary>
    public enum UCSSymbolLineID
    {
        NormalLine = (int)SystemDrawID.DrawingPanel + 1
    }
}

namespace Daldaren.Shared
{
    using Daldaren.Interfaces;

    /// <summary>
    /// How a job's model is built: standard (plan with elevations), planar (a flat layout), in 3D
    /// (every elevation is a view of the 3D model) or as top decking.
    /// </summary>
    public enum ModelingStyle
    {
        Standard,
        Planar,
        ThreeD,
        TopDecking
    }

    public partial class ViewUpdate
    {
        private object additionalData;

        /// <summary>
        /// A view change that opens the view at the tab position (-1 for the end).
        /// </summary>
        public ViewUpdate(IViewRouter router, ActionType action, ViewType viewType, int tabOrder)
            : this(router, action, viewType, tabOrder, null)
        {
        }

        /// <summary>
        /// The tab position the view opens at among its frame's views (-1 for the end): the fourth
        /// argument of the constructor.
        /// </summary>
        public int TabOrder
        {
            get { return FrameIndex; }
        }

        /// <summary>
        /// What the new view needs beyond its router (a 3D view's renderer type; a view's own data
        /// carried into a new view frame); the renderer type given to the constructor until set.
        /// </summary>
        public object Object
        {
            get { return additionalData ?? RendererType; }
            set { additionalData = value; }
        }

        /// <summary>
        /// The title the new view shows instead of its usual one (null for the usual).
        /// </summary>
        public string CustomTitle { get; set; }

        /// <summary>
        /// The command started in the new view once it is made (-1 for none).
        /// </summary>
        public int DefaultCommandID { get; set; } = -1;

        /// <summary>
        /// The bookmark a new drawing view opens at (null to open as usual).
        /// </summary>
        public ViewBookmark CustomViewBookmark { get; set; }
    }

    /// <summary>
    /// A file dropped on a view (UserInput.InputEvent.FileDragDrop).
    /// </summary>
    public class UserInputFileDragDropEventArgs : EventArgs
    {
        public UserInputFileDragDropEventArgs(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>The full path of the file dropped.</summary>
        public string FileName { get; }
    }

    public partial class CommandStep
    {
        /// <summary>
        /// The text the status bar shows beside the step's prompt for the relative position (null
        /// for none).
        /// </summary>
        public string RelativePositionText { get; set; }
    }

    public partial class ToolWindowUpdateCollection
    {
        /// <summary>
        /// The update of the tool window of the type, or null when there is none (the last one when
        /// there are several).
        /// </summary>
        public ToolWindowUpdate GetSingleToolUpdate(ToolWindowTypes windowType)
        {
            return this.LastOrDefault(update => update != null && update.WindowType == windowType);
        }
    }

    public abstract partial class LocalCommandHandlerBase
    {
        /// <summary>
        /// Makes the handler's commands anew: its valid commands are those its AddCommands adds
        /// (the main frame calls it once for each handler it makes).
        /// </summary>
        public void SetupInternalCommands()
        {
            AllValidCommands.Clear();
            AddCommands();
            CommandShortcutLookup.Register(this, AllValidCommands);
        }
    }

    /// <summary>
    /// The program's idle state as an automation run (a macro, a test) waits for it: the main frame
    /// sets it on each pass of its idle updates.
    /// </summary>
    public static class AutomationHelper
    {
        private static readonly System.Threading.ManualResetEvent idleEvent = new System.Threading.ManualResetEvent(false);

        /// <summary>Whether the program was idle at its last idle pass.</summary>
        public static bool IsIdle { get; private set; }

        /// <summary>Set while the program is idle; an automation run waits on it.</summary>
        public static System.Threading.WaitHandle IdleEvent
        {
            get { return idleEvent; }
        }

        public static void SetIdle(bool isIdle)
        {
            IsIdle = isIdle;
            if (isIdle)
                idleEvent.Set();
            else
                idleEvent.Reset();
        }
    }
}

namespace Daldaren.Interfaces
{
    using Daldaren.Shared;

    public partial interface IViewRouter
    {
        /// <summary>
        /// What the view shows now: its type and the entity viewed (IsJob for the job itself).
        /// </summary>
        ViewDetails CreateViewDetails();

        /// <summary>
        /// How the router's job is modeled (an elevation of a 3D model is a view of it).
        /// </summary>
        ModelingStyle ModelStyle { get; }

        /// <summary>
        /// The router of the job's view that is active now (the main frame sets it back after it
        /// asks another view's commands).
        /// </summary>
        IViewRouter CurrentView { get; }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    public partial class CustomWarningForm
    {
        /// <summary>
        /// Shows the warning over the owner with the sound of its weight (a question, a caution, an
        /// error) and gives the button chosen.
        /// </summary>
        public DialogResult ShowDialogEx(IWin32Window owner, WarningProperties.PriorityLevel level)
        {
            switch (level)
            {
                case WarningProperties.PriorityLevel.Question:
                case WarningProperties.PriorityLevel.YesNo:
                    SystemSounds.Question.Play();
                    break;
                case WarningProperties.PriorityLevel.Error:
                case WarningProperties.PriorityLevel.Critical:
                    SystemSounds.Hand.Play();
                    break;
                case WarningProperties.PriorityLevel.High:
                case WarningProperties.PriorityLevel.Caution:
                case WarningProperties.PriorityLevel.Warning:
                    SystemSounds.Exclamation.Play();
                    break;
                default:
                    SystemSounds.Asterisk.Play();
                    break;
            }
            return owner == null ? ShowDialog() : ShowDialog(owner);
        }
    }

    public partial class PropertyGridDesignedFormStyle
    {
        /// <summary>
        /// A new form of the style's form type showing its properties (made with the properties
        /// when the form takes them, else empty); null without a form type.
        /// </summary>
        public object CreateDesignedForm()
        {
            if (FormType == null)
                return null;
            if (Properties != null && FormType.GetConstructor(new[] { Properties.GetType() }) != null)
                return Activator.CreateInstance(FormType, Properties);
            return Activator.CreateInstance(FormType);
        }
    }

    /// <summary>
    /// The warning settings are a program setting (the services keep the messages the user hid).
    /// </summary>
    public partial class WarningProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>
        /// No dialog left on by the user yet.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            DialogVisibilityPreferences = new List<string>();
        }
    }

    public static partial class DisplayPropertiesBaseMessaging
    {
        /// <summary>
        /// Shows the message unless the user hid its id (then the default answer: OK, or Yes for a
        /// question); allowHide offers to hide it from now on.
        /// </summary>
        public static MessageButtons ShowMessage(WarningProperties.PriorityLevel level, string text, string caption, MessageButtons buttons, bool allowHide, string messageId)
        {
            bool suppressed = false;
            return ShowMessage(null, allowHide, level, text, caption, buttons, CommandStep.MessageSettings.MessageForm.WarningMessage,
                default(CommandStep.MessageSettings.MessageOptions), DefaultAnswer(buttons), null, null, messageId, ref suppressed);
        }

        /// <summary>
        /// Shows the message over the owner (see the overload without one).
        /// </summary>
        public static MessageButtons ShowMessage(IWin32Window owner, WarningProperties.PriorityLevel level, string text, string caption, MessageButtons buttons, bool allowHide, string messageId)
        {
            bool suppressed = false;
            return ShowMessage(owner, allowHide, level, text, caption, buttons, CommandStep.MessageSettings.MessageForm.WarningMessage,
                default(CommandStep.MessageSettings.MessageOptions), DefaultAnswer(buttons), null, null, messageId, ref suppressed);
        }

        /// <summary>
        /// Shows a command step's message over the owner: its text with the nested messages under it.
        /// A message whose id the user hid answers its default result unshown. With allowHide the
        /// user may hide it from now on (messageWasSuppressed tells the caller to keep the warning
        /// settings); the answer is the button chosen.
        /// </summary>
        public static MessageButtons ShowMessage(IWin32Window owner, bool allowHide, WarningProperties.PriorityLevel level, string text, string caption,
            MessageButtons buttons, CommandStep.MessageSettings.MessageForm form, CommandStep.MessageSettings.MessageOptions additionalOptions,
            MessageButtons defaultResult, string iconName, IList<string> nestedMessages, string messageId, ref bool messageWasSuppressed)
        {
            messageWasSuppressed = false;
            if (!string.IsNullOrEmpty(messageId) && WarningProperties.FilteredMessages.GetValues(level).Contains(messageId))
                return defaultResult;

            string fullText = text ?? string.Empty;
            if (nestedMessages != null && nestedMessages.Count > 0)
                fullText += Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine, nestedMessages);

            MessageBoxButtons boxButtons;
            switch (buttons)
            {
                case MessageButtons.YesNo: boxButtons = MessageBoxButtons.YesNo; break;
                case MessageButtons.YesNoCancel: boxButtons = MessageBoxButtons.YesNoCancel; break;
                case MessageButtons.ShowOKCancel: boxButtons = MessageBoxButtons.OKCancel; break;
                case MessageButtons.RetryCancel: boxButtons = MessageBoxButtons.RetryCancel; break;
                default: boxButtons = MessageBoxButtons.OK; break;
            }
            MessageBoxIcon icon;
            switch (level)
            {
                case WarningProperties.PriorityLevel.Question:
                case WarningProperties.PriorityLevel.YesNo: icon = MessageBoxIcon.Question; break;
                case WarningProperties.PriorityLevel.Error:
                case WarningProperties.PriorityLevel.Critical: icon = MessageBoxIcon.Error; break;
                case WarningProperties.PriorityLevel.Low:
                case WarningProperties.PriorityLevel.Message: icon = MessageBoxIcon.Information; break;
                default: icon = MessageBoxIcon.Warning; break;
            }

            DialogResult result = owner == null
                ? MessageBox.Show(fullText, caption, boxButtons, icon)
                : MessageBox.Show(owner, fullText, caption, boxButtons, icon);

            MessageButtons answer;
            switch (result)
            {
                case DialogResult.Yes: answer = MessageButtons.Yes; break;
                case DialogResult.No: answer = MessageButtons.No; break;
                case DialogResult.OK: answer = MessageButtons.OK; break;
                // Retry goes on as OK does; Cancel (or closing the box) is Cancel.
                case DialogResult.Retry: answer = MessageButtons.OK; break;
                default: answer = MessageButtons.Cancel; break;
            }

            // A plain message the user may hide: asked once more, as the message box has no box to tick.
            if (allowHide && !string.IsNullOrEmpty(messageId) && answer != MessageButtons.Cancel
                && MessageBox.Show(owner, "Do not show this message again?", caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                WarningProperties.AddMessageID(level, WarningProperties.GetCurrentWarningSettings, messageId);
                messageWasSuppressed = true;
            }
            return answer;
        }

        private static MessageButtons DefaultAnswer(MessageButtons buttons)
        {
            return buttons == MessageButtons.YesNo || buttons == MessageButtons.YesNoCancel ? MessageButtons.Yes : MessageButtons.OK;
        }
    }
}
