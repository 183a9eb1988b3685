using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The program's portal: routes the commands of a view to their handlers (the program's own
    /// command handlers first, in the order given, then the view's job: the router itself where it
    /// handles commands, else its job's entity managers), steps the running command and raises each
    /// step for the windows (CommandStepComplete), and hands the user's input to the running command.
    /// One command runs at a time; a command that does not interrupt others (a zoom) runs over the
    /// running one, which goes on when it ends.
    /// </summary>
    public class AppPortal : IAppPortal
    {
        /// <summary>
        /// A command that was started: its handler, the command and the view router it was started in.
        /// </summary>
        private sealed class RunningCommand
        {
            public ICommandHandler Handler;
            public Command Command;
            public IViewRouter ViewRouter;
        }

        /// <summary>
        /// What the program offers after a crash in place of closing (a job's reload, the program's
        /// relaunch): the service manager's recovery handler, set up when the services start.
        /// </summary>
        public Daldaren.Exceptions.IExceptionRecoveryHandler CrashRecoveryHandler { get; private set; }

        internal void SetupCrashManagement(Services services)
        {
            CrashRecoveryHandler = new Daldaren.Exceptions.ExceptionRecoveryHandler(services);
        }

        private readonly List<ICommandHandler> localHandlers = new List<ICommandHandler>();
        private readonly Stack<RunningCommand> interruptedCommands = new Stack<RunningCommand>();
        private IAsyncStepExecutor asyncStepExecutor;
        private RunningCommand current;
        private IViewRouter activeViewRouter;

        public event CommandStepCompleteDelegate CommandStepComplete;

        public event SingleClickCommandCompleteDelegate SingleClickCommandComplete;

        public event UserInputProcessingCompleteDelegate UserInputProcessingComplete;

        public event KeyInputProcessingCompleteDelegate KeyInputProcessingComplete;

        public event CommandAbortCompleteDelegate CommandAbortComplete;

        public event CommandRoutingBeginDelegate CommandRoutingBegin;

        public event GridPropertyValueChangedDelegate PropertyValueChanged;

        /// <summary>
        /// Takes the program's own command handlers (a handler given before is kept once) and what
        /// runs the long steps of their commands.
        /// </summary>
        internal void AddLocalCommandHandlers(ICommandHandler[] handlers, IAsyncStepExecutor executor)
        {
            if (handlers != null)
            {
                foreach (ICommandHandler handler in handlers)
                {
                    if (handler != null && !localHandlers.Contains(handler))
                        localHandlers.Add(handler);
                }
            }
            if (executor != null)
                asyncStepExecutor = executor;
        }

        /// <summary>
        /// The managers the suite installs, made on a portal of no job, with their commands.
        /// </summary>
        private List<LocalCommandHandlerBase> managersOfNoJob;

        /// <summary>
        /// Every command of the local handlers and of the active view's job, each once; with no job
        /// open, the managers' commands are those of the managers the suite installs, as they make
        /// them on no job (the window makes its ribbon of them as it starts).
        /// </summary>
        internal CommandArray GetAllCommands()
        {
            var commands = new CommandArray();
            var added = new HashSet<Command>();
            IEnumerable<ICommandHandler> handlers = HandlersOf(activeViewRouter);
            if ((activeViewRouter as IViewRouterEx)?.JobPortal?.Managers == null)
            {
                if (managersOfNoJob == null)
                {
                    var portal = new JobPortal(string.Empty);
                    managersOfNoJob = JobPortal.ManagerTypes.Select(type => Activator.CreateInstance(type, (IJobPortalEx)portal))
                        .OfType<LocalCommandHandlerBase>().ToList();
                    foreach (LocalCommandHandlerBase manager in managersOfNoJob)
                        manager.AddCommands();
                }
                handlers = handlers.Concat(managersOfNoJob);
            }
            foreach (LocalCommandHandlerBase handler in handlers.OfType<LocalCommandHandlerBase>())
            {
                foreach (Command command in handler.AllValidCommands)
                {
                    if (command != null && added.Add(command))
                        commands.Add(command);
                }
            }
            return commands;
        }

        /// <summary>
        /// Whether a command runs in any view.
        /// </summary>
        public bool HasCurrentCommand
        {
            get { return current != null; }
        }

        /// <summary>
        /// The view router of the view the running command was started in; null while none runs.
        /// </summary>
        public IViewRouter CurrentCommandActiveViewRouter
        {
            get { return current?.ViewRouter; }
        }

        /// <summary>
        /// Raises the step for the windows: the view router given as sender shows it, else the main
        /// window does (a crash recovery's view change, a dialog's step).
        /// </summary>
        public void RaiseCommandStepComplete(CommandStep step, object sender = null)
        {
            CommandStepComplete?.Invoke(sender as IViewRouter, step);
        }

        /// <summary>
        /// Raises PropertyValueChanged for a property the user changed in a property grid.
        /// </summary>
        public void RaisePropertyValueChanged(string propertyName, string category, string containerTypeName, object value)
        {
            PropertyValueChanged?.Invoke(propertyName, category, containerTypeName, value);
        }

        /// <summary>
        /// The command of the identity among the commands of the router's view; false when none is.
        /// </summary>
        public bool TryGetCommandFromGuid(Guid commandID, IViewRouter viewRouter, out Command command)
        {
            command = FindCommand(viewRouter, commands => commands.FindID(commandID));
            return command != null;
        }

        /// <summary>
        /// The command of the int id among the commands of the router's view; false when none is.
        /// </summary>
        public bool TryGetCommandFromMangledID(int commandID, IViewRouter viewRouter, out Command command)
        {
            command = FindCommand(viewRouter, commands => commands.FindID(commandID));
            return command != null;
        }

        /// <summary>
        /// The command whose shortcut is the key in the router's view (the user's shortcuts first,
        /// else the commands' own); false when the key is no shortcut there.
        /// </summary>
        public bool TryGetShortcutKeyCommand(UserKeyInput keyInput, IViewRouter viewRouter, out Command command)
        {
            command = null;
            if (keyInput == null)
                return false;
            ViewType viewType = viewRouter != null ? viewRouter.ViewType : keyInput.ViewType;
            var shortcut = RuntimeDrawingDataManager.CommandsAndShortcuts.Find(keyInput.KeyData, viewType);
            return shortcut != null && TryGetCommandFromGuid(shortcut.CommandID, viewRouter, out command);
        }

        /// <summary>
        /// Fills the arguments with the commands offered in the view (all of them when there is no
        /// view type), each handler first bringing its commands' state up to date (UpdateUIClues);
        /// the commands whose state changed are also the changed commands.
        /// </summary>
        public void UICommands(UICommandArgs args, IViewRouter viewRouter)
        {
            if (args == null)
                return;
            foreach (LocalCommandHandlerBase handler in HandlersOf(viewRouter).OfType<LocalCommandHandlerBase>())
            {
                foreach (Command command in handler.AllValidCommands)
                {
                    if (command == null || !IsOffered(command, args.ViewType))
                        continue;
                    UpdateCommandState(handler, command, args);
                    args.AllCommands.Add(command);
                }
            }
        }

        /// <summary>
        /// Runs the command of the int id in the active view.
        /// </summary>
        public void DoCommand(int commandID)
        {
            Command command;
            if (TryGetCommandFromMangledID(commandID, activeViewRouter, out command))
                DoCommand(command, activeViewRouter);
        }

        /// <summary>
        /// Runs the command in the router's view (the active view's when none is given): the
        /// handler that owns it routes it, and the command's steps follow while it runs. The running
        /// command is aborted first, unless the new one does not interrupt others.
        /// </summary>
        public void DoCommand(Command command, IViewRouter viewRouter)
        {
            if (command == null)
                return;
            viewRouter = viewRouter ?? activeViewRouter;
            // A command number is a handler's own (several managers number theirs from 1): the
            // handler that lists the command (or a command it is a sub-command of) routes it, else
            // the first that takes its number.
            ICommandHandler handler = HandlersOf(viewRouter).FirstOrDefault(h => h is LocalCommandHandlerBase local && local.AllValidCommands.FindID(command.UniqueID) == command)
                ?? HandlersOf(viewRouter).FirstOrDefault(h => h.IsMyCommand(command.CommandID));
            if (handler == null)
                return;

            var localHandler = handler as LocalCommandHandlerBase;
            if (current != null)
            {
                if (localHandler == null || localHandler.CommandInteruptsOthers(command.CommandID))
                {
                    // The running command is aborted, and so are those it ran over.
                    while (current != null)
                    {
                        RunningCommand aborted = current;
                        current = interruptedCommands.Count > 0 ? interruptedCommands.Pop() : null;
                        aborted.Handler.AbortCommand();
                        SetCurrentEntityManager(aborted, null);
                        CommandAbortComplete?.Invoke(aborted.ViewRouter);
                    }
                }
                else
                {
                    interruptedCommands.Push(current);
                    current = null;
                }
            }

            if (localHandler != null)
                localHandler.CommandAboutToStart = command.CommandID;
            CommandRoutingBegin?.Invoke(command, viewRouter, handler as IUserInput);

            var running = new RunningCommand { Handler = handler, Command = command, ViewRouter = viewRouter };
            ViewType viewType = viewRouter != null ? viewRouter.ViewType : ViewType.None;
            // The command is the current one while it routes: its handler reads the view it runs in.
            current = running;
            bool started = handler.RouteCommand(command, viewType);
            if (!started && !handler.HasActiveCommand())
            {
                // The command did its work as it was routed.
                EndCommand(running, false);
                return;
            }

            SetCurrentEntityManager(running, handler as IEntityManager);
            StepCommand();
        }

        /// <summary>
        /// Asks the running command for its next step now (the one of the router's view; any when
        /// no router is given). Nothing runs: nothing happens.
        /// </summary>
        public void ForceNextCommandStep(IViewRouter viewRouter = null)
        {
            if (current != null && (viewRouter == null || current.ViewRouter == null || current.ViewRouter == viewRouter))
                StepCommand();
        }

        /// <summary>
        /// Hands the user's answer to the step to the running command, which goes on to its next step
        /// when it asks to; a command that is no longer active is over.
        /// </summary>
        public void RaiseCommandStepUserResults(CommandStep step)
        {
            if (current == null || step == null)
                return;
            if (current.Handler.CommandStepUserResults(step) && current.Handler.HasActiveCommand())
                StepCommand();
            else if (!current.Handler.HasActiveCommand())
                EndCommand(current, false);
        }

        /// <summary>
        /// Hands the changed property values of a modeless grid's step to the running command, as its
        /// answer to the step.
        /// </summary>
        public void ProcessPropertyValueChange(CommandStep step, IViewRouter viewRouter)
        {
            RaiseCommandStepUserResults(step);
        }

        /// <summary>
        /// Aborts the command running in the router's view (any running command when no router is
        /// given); the windows hear of it (CommandAbortComplete). None running: nothing happens.
        /// </summary>
        public void AbortCommand(IViewRouter viewRouter)
        {
            if (current == null || (viewRouter != null && current.ViewRouter != null && current.ViewRouter != viewRouter))
                return;
            RunningCommand aborted = current;
            aborted.Handler.AbortCommand();
            EndCommand(aborted, true);
        }

        private const UserInput.InputDetails PressAtPoint = UserInput.InputDetails.LeftButtonDown | UserInput.InputDetails.HasPoint;

        /// <summary>
        /// Hands a press or release of a mouse button to the running command; a command that took it
        /// goes on to its next step (its manager's assistant's, where one took it). With none running,
        /// a left press at a point of a view (the window's carries both in its details, a macro's
        /// replay is LeftButtonDown) selects what it is on; a press that names entities (a tree's
        /// node, a 3D view's pick; not a right one) selects them, and a right one is taken (for the
        /// tree's menu). A selection is a click complete at once: the windows hear of it
        /// (SingleClickCommandComplete) and bring their commands up to date.
        /// </summary>
        public void ProcessMouseButton(ref UserInput input, IViewRouter viewRouter)
        {
            var userInput = current?.Handler as IUserInput;
            var manager = current?.Handler as EntityManagerBase;
            if (manager != null)
                manager.InputAssistant = null;
            bool handled = userInput != null && userInput.MouseButton(input);
            IViewRouter router = viewRouter ?? current?.ViewRouter ?? activeViewRouter;
            if (handled)
                StepCommand(manager?.InputAssistant);
            else if (current == null && input.SelectedEntityIDs == null && (input.LeftButtonDown || (input.Details & PressAtPoint) == PressAtPoint))
            {
                (router as ViewRouter)?.SelectAt(input);
                SingleClickCommandComplete?.Invoke(router);
            }
            else if (current == null && input.SelectedEntityIDs != null && (input.Details & UserInput.InputDetails.RightButton) == 0)
            {
                (router as ViewRouter)?.SelectNamed(input);
                SingleClickCommandComplete?.Invoke(router);
            }
            else if (current == null && input.SelectedEntityIDs != null)
                handled = true; // A right press on what it names (a job tree's node) is for its menu.
            UserInputProcessingComplete?.Invoke(router, InputType.MouseButton, handled, ref input, null);
        }

        /// <summary>
        /// Hands a move of the mouse to the running command; a command that took it goes on to its
        /// next step.
        /// </summary>
        public void ProcessMouseMove(ref UserInput input, IViewRouter viewRouter)
        {
            var userInput = current?.Handler as IUserInput;
            bool handled = userInput != null && userInput.MouseMove(input);
            IViewRouter router = viewRouter ?? current?.ViewRouter ?? activeViewRouter;
            if (handled)
                StepCommand();
            UserInputProcessingComplete?.Invoke(router, InputType.MouseMove, handled, ref input, null);
        }

        /// <summary>
        /// Hands an input event (a drop, a pick in a list) to the running command, which goes on to
        /// its next step when it took it and ends at an Escape it did not take; with no command
        /// running, to the program's own handlers, and when none takes it to the manager of the
        /// entity the router's view shows.
        /// </summary>
        public void ProcessInputEvent(ref UserInput input, IViewRouter viewRouter)
        {
            bool handled = false;
            IViewRouter router = viewRouter ?? current?.ViewRouter ?? activeViewRouter;
            if (current != null)
            {
                var userInput = current.Handler as IUserInput;
                handled = userInput != null && userInput.InputEvent(input);
                if (handled)
                    StepCommand();
                else if (input.EventDetails == UserInput.InputEvent.Escape)
                {
                    // The window sends Escape to abort the command (MainFrame.AbortCurrentCommand,
                    // the Escape key, a middle click).
                    AbortCommand(router);
                    handled = true;
                }
            }
            else
            {
                // The program's own handlers first (a file dropped on the window), then the viewed entity's manager.
                UserInput given = input;
                handled = localHandlers.OfType<IUserInput>().Any(handler => handler.InputEvent(given));
                if (!handled && router != null)
                    router.HandleInputEventForViewedEntity(input);
            }
            UserInputProcessingComplete?.Invoke(router, InputType.OtherInput, handled, ref input, null);
        }

        /// <summary>
        /// Hands an input directed at no particular view to the running command.
        /// </summary>
        public void ProcessInputEvent(ref UserInput input)
        {
            ProcessInputEvent(ref input, null);
        }

        /// <summary>
        /// Hands a key to the running command; a key it does not take (pressed, not released) starts
        /// the command whose shortcut it is in the router's view, and Escape ends the running command
        /// (the window hands every key pressed in a view here).
        /// </summary>
        public void ProcessKeyInput(ref UserKeyInput input, IViewRouter viewRouter)
        {
            bool handled = false;
            Command shortcut = null;
            IViewRouter router = viewRouter ?? current?.ViewRouter ?? activeViewRouter;
            var localHandler = current?.Handler as LocalCommandHandlerBase;
            if (localHandler != null && input != null)
            {
                handled = localHandler.ProcessKeyInput(input);
                if (handled)
                    StepCommand();
            }
            if (!handled && input != null && !input.IsKeyUp && TryGetShortcutKeyCommand(input, router, out shortcut))
            {
                DoCommand(shortcut, router);
                handled = true;
            }
            else if (!handled && input != null && !input.IsKeyUp && input.KeyCode == System.Windows.Forms.Keys.Escape && current != null)
            {
                AbortCommand(router);
                handled = true;
            }
            KeyInputProcessingComplete?.Invoke(router, InputType.OtherInput, handled, ref input, handled ? shortcut : null);
        }

        /// <summary>
        /// The active view is about to change: a running command that may not be aborted keeps the
        /// view (args.Cancel); with none running, the router's view decides.
        /// </summary>
        public void BeforeCurrentViewChange(ViewChangingEventArgs args, IViewRouter viewRouter)
        {
            if (args == null)
                return;
            var localHandler = current?.Handler as LocalCommandHandlerBase;
            if (localHandler != null)
                args.Cancel |= !localHandler.CommandCanBeAborted(current.Command.CommandID);
            else if (current == null && viewRouter != null)
                args.Cancel |= !viewRouter.CommandCanBeAborted();
        }

        /// <summary>
        /// The active view changed: the router is now the active one, and the handlers of its view
        /// (the local handlers and the job's managers) are told.
        /// </summary>
        public void OnCurrentViewChange(ViewChangedEventArgs args, IViewRouter viewRouter)
        {
            activeViewRouter = viewRouter;
            foreach (LocalCommandHandlerBase handler in HandlersOf(viewRouter).OfType<LocalCommandHandlerBase>())
                handler.OnCurrentViewChange(args);
        }

        /// <summary>
        /// A view is being made for the router. The portal has nothing to prepare; it takes the
        /// router on once the view is made (ProcessNewViewEnd).
        /// </summary>
        public void ProcessNewViewStart(IViewRouter viewRouter)
        {
        }

        /// <summary>
        /// The view of the router was made or not: a router that has its view is the one the portal
        /// acts on when it is given none, until the active view changes.
        /// </summary>
        public void ProcessNewViewEnd(IViewRouter viewRouter)
        {
            if (viewRouter != null && viewRouter.View != null)
                activeViewRouter = viewRouter;
        }

        /// <summary>
        /// The handlers of the router's view, in routing order: the local handlers, then the router
        /// where it handles commands itself, else its job's entity managers that handle commands.
        /// </summary>
        private IEnumerable<ICommandHandler> HandlersOf(IViewRouter viewRouter)
        {
            foreach (ICommandHandler handler in localHandlers)
                yield return handler;

            var routerHandler = viewRouter as ICommandHandler;
            if (routerHandler != null)
            {
                yield return routerHandler;
                yield break;
            }

            EntityManagers managers = (viewRouter as IViewRouterEx)?.JobPortal?.Managers;
            if (managers == null)
                yield break;
            foreach (IEntityManager manager in managers)
            {
                var handler = manager as ICommandHandler;
                if (handler != null && !localHandlers.Contains(handler))
                    yield return handler;
            }
        }

        /// <summary>
        /// The first command that the lookup finds among the commands of the router's view handlers.
        /// </summary>
        private Command FindCommand(IViewRouter viewRouter, Func<CommandArray, Command> lookup)
        {
            foreach (LocalCommandHandlerBase handler in HandlersOf(viewRouter).OfType<LocalCommandHandlerBase>())
            {
                Command command = lookup(handler.AllValidCommands);
                if (command != null)
                    return command;
            }
            return null;
        }

        /// <summary>
        /// Whether the command is offered in the view type (every command when there is no view type).
        /// </summary>
        private static bool IsOffered(Command command, ViewType viewType)
        {
            return viewType == ViewType.None || (command.CommandView & viewType) != 0 || command.CommandView == viewType;
        }

        /// <summary>
        /// Has the handler bring the state of the command and its sub-commands up to date (and, for a
        /// context menu, of its context commands, which the menu lists); a command whose state changed
        /// is added to the changed commands.
        /// </summary>
        private static void UpdateCommandState(LocalCommandHandlerBase handler, Command command, UICommandArgs args)
        {
            bool visible = command.Visible;
            bool enabled = command.Enabled;
            bool isChecked = command.Checked;
            handler.UpdateUIClues(command, args);
            if (visible != command.Visible || enabled != command.Enabled || isChecked != command.Checked)
                args.ChangedCommands.Add(command);
            foreach (Command subCommand in command.SubCommands)
            {
                if (subCommand != null)
                    UpdateCommandState(handler, subCommand, args);
            }
            if (args.ForContextUse)
            {
                foreach (Command contextCommand in command.ContextCommands)
                    UpdateCommandState(handler, contextCommand, args);
            }
        }

        /// <summary>
        /// Steps the running command: each step is run (its long work by the program's executor) and
        /// raised for the windows, which show it and put the user's answer into it; the answer goes
        /// back to the command (CommandStepUserResults), which asks for its next step at once or waits
        /// for the user's input. A command whose step ends it, or that is no longer active, is over.
        /// </summary>
        private void StepCommand(ICommandHandler assistant = null)
        {
            while (current != null)
            {
                RunningCommand running = current;
                // The assistant that took the click (the UDLR manager's rectangle) steps while its
                // input runs; the command steps once it is done.
                ICommandHandler stepped = assistant != null && assistant.HasActiveCommand() ? assistant : running.Handler;
                CommandStep step = stepped.GetNextCommandStep() ?? new CommandStep();
                if (step.AsynchronousStep != null && asyncStepExecutor != null)
                    asyncStepExecutor.Execute(step.AsynchronousStep);
                RaiseCommandStepComplete(step, running.ViewRouter);
                if (current != running)
                    return;

                bool goesOn = stepped.CommandStepUserResults(step);
                if (current != running)
                    return;
                if (IsEndOfCommand(step.CommandCurrentStatus) || !running.Handler.HasActiveCommand())
                {
                    EndCommand(running, step.CommandCurrentStatus == CommandStep.CommandStatus.Cancelled);
                    return;
                }
                if (!goesOn)
                    return;
            }
        }

        private static bool IsEndOfCommand(CommandStep.CommandStatus status)
        {
            switch (status)
            {
                case CommandStep.CommandStatus.Complete:
                case CommandStep.CommandStatus.CommandCompletedByCommand:
                case CommandStep.CommandStatus.ExecutionDone:
                case CommandStep.CommandStatus.Cancelled:
                case CommandStep.CommandStatus.EXIT:
                case CommandStep.CommandStatus.Error:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The command is over: the windows hear of it (aborted, or complete), and a command it ran
        /// over goes on with its next step.
        /// </summary>
        private void EndCommand(RunningCommand running, bool aborted)
        {
            if (current == running)
                current = null;
            SetCurrentEntityManager(running, null);

            if (aborted)
                CommandAbortComplete?.Invoke(running.ViewRouter);
            else
                SingleClickCommandComplete?.Invoke(running.ViewRouter);

            if (current == null && interruptedCommands.Count > 0)
            {
                current = interruptedCommands.Pop();
                if (current.Handler.HasActiveCommand())
                    StepCommand();
                else
                    EndCommand(current, false);
            }
        }

        /// <summary>
        /// The job of the command's view knows the manager whose command runs (null: none runs).
        /// </summary>
        private static void SetCurrentEntityManager(RunningCommand running, IEntityManager manager)
        {
            IJobPortalEx jobPortal = (running.ViewRouter as IViewRouterEx)?.JobPortal;
            if (jobPortal == null)
                return;
            if (manager != null)
                jobPortal.CurrentEntityManager = manager;
            else if (jobPortal.CurrentEntityManager == running.Handler)
                jobPortal.CurrentEntityManager = null;
        }
    }
}
