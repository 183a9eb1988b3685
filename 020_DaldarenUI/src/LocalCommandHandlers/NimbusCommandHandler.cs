/*
 * Provides back, forward and refresh commands for the main frame's Nimbus browser view, registered
 * only when the Nimbus integration licence check passes. UpdateUIClues hides and disables all
 * three while the browser is missing or hidden, and otherwise shows them, with back and forward
 * enabled according to the browser's history flags. RouteCommand acts on the browser at once, then
 * calls AbortCommand and returns false. This class only ever sets the static current command to
 * NoCommand, so HasActiveCommand stays false and no command steps follow.
 */
using System;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Reporting.BusinessEntities;
using Daldaren.Security;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Services.Contracts;
using Daldaren.UI.Controls;
using Daldaren.UI.Controls.Reporting;
using Daldaren.UI.Views.CloudIntegrationView;
using Daldaren.UI.Views.ProductionView;
using Daldaren.UI.Views.ReportView;
using Daldaren.UI.Views.ShareView.CloudExchange;

namespace Daldaren.UI.LocalCommandHandlers
{
    public class NimbusCommandHandler : LocalCommandHandlerBase
    {
        private readonly MainFrame _mainFrame;
        private static LocalCommands _currentCommand = LocalCommands.NoCommand;

        public NimbusCommandHandler(MainFrame frame)
        {
            _mainFrame = frame;
        }
        public override string GetFriendlyName()
            => Strings.Text(Strings.ID.Construction_Cloud_Manager);

        public override bool IsMyCommand(int commandID)
        {
            // Unchecked cast: any ID other than the three Nimbus values falls to default and is
            // rejected.
            LocalCommands cmd = (LocalCommands)commandID;
            switch (cmd)
            {
                case LocalCommands.NimbusBack:
                case LocalCommands.NimbusForward:
                case LocalCommands.NimbusRefresh:
                    return true;
                default:
                    return false;
            }
        }
        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            if (cmd == null)
                return;

            var browser = _mainFrame.NimbusBrowserView;

            // With no browser, or with the browser hidden, the command is turned off completely
            // and the switch below is skipped.
            if (browser == null || browser.Visible == false)
            {
                cmd.Enabled = false;
                cmd.Visible = false;
                return;
            }
            else
            {
                cmd.Visible = true;
            }


            // An ID outside these three cases keeps Visible true and its Enabled value unchanged.
            switch ((LocalCommands)cmd.CommandID)
            {
                case LocalCommands.NimbusBack:
                    // Back and forward are enabled from the browser's own history state, so for
                    // example at the first page Back is disabled; Refresh is always enabled while
                    // the browser is visible.
                    cmd.Enabled = browser.CanGoBack;
                    break;
                case LocalCommands.NimbusForward:
                    cmd.Enabled = browser.CanGoForward;
                    break;
                case LocalCommands.NimbusRefresh:
                    cmd.Enabled = true;
                    break;

            }
        }

        public override bool AbortCommand()
        {
            _currentCommand = LocalCommands.NoCommand;
            return true;
        }
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            var browser = _mainFrame.NimbusBrowserView;

            // If the browser is missing or hidden, nothing happens and false is returned, the same
            // as after a handled command.
            if (browser == null || browser.Visible == false)
                return false;

            switch ((LocalCommands)command.CommandID)
            {
                case LocalCommands.NimbusBack:
                    browser.GoBack();
                    break;
                case LocalCommands.NimbusForward:
                    browser.GoForward();
                    break;
                case LocalCommands.NimbusRefresh:
                    browser.RefreshPage();
                    break;
            }
            // Every routed command, handled or not, finishes here: the state is reset and false is
            // returned, so no further steps are requested.
            AbortCommand();
            return false;
        }
        public override bool HasActiveCommand()
        {
            return _currentCommand != LocalCommands.NoCommand;
        }

        public override void AddCommands()
        {
            // Without the licence no commands are added, so none of the Nimbus navigation entries
            // are registered.
            if (!SecurityChecker.IsLicensedForNimbusIntegration)
                return;


            // Each of the three commands goes into the Navigate menu category with no toolbar
            // category and is available in all views.
            Command cmd = new Command(new CommandDefinition((int)LocalCommands.NimbusBack,
               LocalCommands.NimbusBack.ToString(),
                new Guid("{9798D216-D26B-4B11-A901-5578CC40B592}"),
                Strings.ID.Back,
                                              "general.previous.ico"),
                                             ViewType.AllViews,
                                             MenuCategories.Navigate,
                                             BarCategories.None);
            // Alt+Left is bound to Back, Alt+Right to Forward and Ctrl+F5 to Refresh.
            cmd.AddShortcut(ShortcutPicker.ValidShortcuts.Alt_Left);
            AllValidCommands.Add(cmd);


            cmd = new Command(new CommandDefinition((int)LocalCommands.NimbusForward,
               LocalCommands.NimbusForward.ToString(),
                new Guid("{F3DCF883-5F27-4414-BBBD-A2229803710B}"),
                Strings.ID.Forward,
                                              "general.next.ico"),
                                             ViewType.AllViews,
                                             MenuCategories.Navigate,
                                             BarCategories.None);
            cmd.AddShortcut(ShortcutPicker.ValidShortcuts.Alt_Right);
            AllValidCommands.Add(cmd);


            cmd = new Command(new CommandDefinition((int)LocalCommands.NimbusRefresh,
               LocalCommands.NimbusRefresh.ToString(),
                new Guid("{97A3BB69-C659-4DB4-8FAE-9C5AA8573F8F}"),
                Strings.ID.Refresh,
                                              "ui.refresh.ico"),
                                             ViewType.AllViews,
                                             MenuCategories.Navigate,
                                             BarCategories.None);
            cmd.AddShortcut(ShortcutPicker.ValidShortcuts.Ctrl_F5);
            AllValidCommands.Add(cmd);
        }
    }
}
