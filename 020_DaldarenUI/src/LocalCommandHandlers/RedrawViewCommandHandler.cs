using System;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.UI.LocalCommandHandlers
{
    /// <summary>
    /// The program's redraw command (LocalCommands.RedrawView): draws the active view again. It is
    /// started by the program itself (ApplicationFrame, when another program asks it to bring a job
    /// forward), so it is in no menu and takes no shortcut.
    /// </summary>
    public class RedrawViewCommandHandler : LocalCommandHandlerBase
    {
        private static readonly Guid RedrawViewID = new Guid("{D2DC25EB-2DF4-4A25-B28E-37A38C69AF0D}");

        private readonly MainFrame _mainFrame;

        public RedrawViewCommandHandler(MainFrame frame)
        {
            _mainFrame = frame;
        }

        public override bool IsMyCommand(int commandID)
        {
            return (LocalCommands)commandID == LocalCommands.RedrawView;
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            if (cmd == null || !IsMyCommand(cmd.CommandID))
                return;
            cmd.Visible = false;
            cmd.Enabled = _mainFrame.ActiveView != null;
        }

        /// <summary>
        /// Draws the active view again (a drawing view rebuilds its picture); runs at once, so the
        /// handler holds no command afterwards.
        /// </summary>
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            if (command == null || !IsMyCommand(command.CommandID))
                return false;

            BaseView view = _mainFrame.ActiveView;
            DrawingView drawingView = view as DrawingView;
            if (drawingView != null)
                drawingView.DoRefresh();
            else if (view != null)
                view.Refresh();
            return false;
        }

        /// <summary>
        /// A redraw does not stop the command the user is running.
        /// </summary>
        public override bool CommandInteruptsOthers(int commandID)
        {
            return !IsMyCommand(commandID);
        }

        public override bool IsUndoableCommand(int commandID)
        {
            return !IsMyCommand(commandID) && base.IsUndoableCommand(commandID);
        }

        public override void AddCommands()
        {
            Command command = new Command(new CommandDefinition((int)LocalCommands.RedrawView,
                LocalCommands.RedrawView.ToString(),
                RedrawViewID,
                Strings.ID.Refresh,
                "ui.refresh.ico"),
                ViewType.AllViews,
                MenuCategories.None,
                BarCategories.None);
            command.AllowCommandToBeDisplayed = false;
            command.AllowCommandToHaveShortcut = false;
            AllValidCommands.Add(command);
        }
    }
}
