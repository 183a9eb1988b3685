using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The truss design manager's commands and entity handlers, as the job portal hands a manager's
    /// commands to the program (AddCommands fills AllValidCommands; the program routes a command to
    /// the manager that owns it, which runs it and hands it the user's input) and as part 324's
    /// handlers of its entities are joined to it.
    /// </summary>
    public partial class TrussDesignManager
    {
        private enum TrussDesignCommand
        {
            NoCommand = 0,
            DadoCuts = 1
        }

        private ManagerCommandList managerCommands = new ManagerCommandList();

        private BaseCommand currentCommand;

        private List<TrussDesignEntityHandlerBase> entityHandlers;

        /// <summary>
        /// The primitives the manager's commands draw over the truss elevation to be clicked (the
        /// dado cuts' chord outlines and cut icons).
        /// </summary>
        internal TemporaryDrawingManager TemporaryDrawingManager { get; private set; }

        /// <summary>
        /// The handlers of the manager's entities (the dado cuts).
        /// </summary>
        private List<TrussDesignEntityHandlerBase> EntityHandlers
        {
            get { return entityHandlers ?? (entityHandlers = new List<TrussDesignEntityHandlerBase> { new DadoCutHandler(this) }); }
        }

        /// <summary>
        /// The dado cuts and strongback input commands of the truss elevation, run through the loaded
        /// design engine.
        /// </summary>
        public override void AddCommands()
        {
            managerCommands = new ManagerCommandList();
            TemporaryDrawingManager = new TemporaryDrawingManager(JobPortal);

            var definition = new CommandDefinition((int)TrussDesignCommand.DadoCuts, TrussDesignCommand.DadoCuts.ToString(),
                new Guid("26C16D4D-33D4-4DFE-9D29-99CF9FF51180"), Daldaren.LocalizedStrings.Strings.ID.DADO_CUT, string.Empty);
            AllValidCommands.Add(new Command(definition, ViewType.TrussElevation, MenuCategories.Truss, BarCategories.TrussViewToolbar));
            managerCommands.Add(new DadoCutsCommand((int)TrussDesignCommand.DadoCuts, JobPortal, TrussDesignEngineUtility.Engine, TemporaryDrawingManager, this));
            AddStrongbackCommand();
        }

        public override bool IsMyCommand(int commandID)
        {
            return managerCommands.ContainsCommand(commandID);
        }

        /// <summary>
        /// Starts the command in the view; false when it can't run there.
        /// </summary>
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            currentCommand = managerCommands.GetCommand(command.CommandID);
            if (currentCommand == null || !currentCommand.StartCommand(viewType))
            {
                currentCommand = null;
                return false;
            }
            return true;
        }

        public override bool HasActiveCommand()
        {
            return currentCommand != null && !currentCommand.CommandComplete;
        }

        public override int GetCurrentCommandID()
        {
            return currentCommand?.CommandID ?? 0;
        }

        public override CommandStep GetNextCommandStep()
        {
            return currentCommand == null ? new CommandStep() : currentCommand.GetNextCommandStep();
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            return currentCommand != null && currentCommand.CommandStepUserResults(step);
        }

        /// <summary>
        /// A click goes to the primitive the running command drew under it, then to the command.
        /// </summary>
        public override bool MouseButton(UserInput info)
        {
            if (currentCommand == null)
            {
                return false;
            }
            if (info.LeftButtonDown)
            {
                TemporaryDrawingManager.Click(info.Point);
            }
            return currentCommand.MouseButton(info);
        }

        public override bool MouseMove(UserInput info)
        {
            return currentCommand != null && currentCommand.MouseMove(info);
        }

        public override bool AbortCommand()
        {
            bool aborted = currentCommand != null && currentCommand.Abort();
            currentCommand = null;
            return aborted;
        }

        /// <summary>
        /// The dado cuts command is enabled where the loaded engine gives its command to add a cut and
        /// its command says (a gable or hip truss's elevation), the others as each command says.
        /// </summary>
        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            if (managerCommands.GetCommand(cmd.CommandID) is DadoCutsCommand dadoCuts)
            {
                cmd.Enabled = TrussDesignEngineUtility.Engine?.GetCommand<LormeNix.TrussDesignEngine.Commands.AddDadoCutCommand>(
                    LormeNix.TrussDesignEngine.Commands.TrussDesignEngineCommandIdentifier.AddDadoCut) != null && dadoCuts.ShouldEnable();
            }
            else
            {
                managerCommands.GetCommand(cmd.CommandID)?.UpdateUIClues(cmd, args);
            }
        }

        public override bool IsMyEntity(IEntity entity)
        {
            return EntityHandlers.Any(handler => handler.IsMyEntity(entity));
        }

        public override DisplayPropertiesBase GetDisplayProperties(IEntity entity)
        {
            return EntityHandlers.FirstOrDefault(handler => handler.IsMyEntity(entity))?.GetDisplayProperties(entity);
        }

        public override bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties)
        {
            TrussDesignEntityHandlerBase handler = EntityHandlers.FirstOrDefault(h => h.IsMyEntity(entity));
            return handler != null && handler.SetDisplayProperties(entity, displayProperties);
        }
    }
}
