/*
 * Runs one interactive assistant command at a time inside the entity-manager framework.
 * AssistantManagerFactory either asks the portal for its existing manager or builds one directly.
 * AssistantManager keeps at most one CommandHandler in _commandHandler, and OpenHighlightArea
 * replaces it. While a handler is set, input, step, abort, help, ownership and job-replacement
 * calls are forwarded to it; when it is null they return defaults such as false, 0 or an empty
 * CommandStep. The manager also adds, updates and removes entities in the current view's
 * container, and after a job loads it removes every HighlightEntity and Area from the job.
 */
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using System;
using Daldaren.ServiceInterfaces;
using Daldaren.EntityManager;
using System.Windows.Forms;
using LormeNix.Win32;
using BlackboxLogger.Shared;
using Daldaren.Geometry;
using Daldaren.Shared.Display;
using Daldaren.Shared.Display.IdentityBase;
using Daldaren.Shared.Truss;
using Daldaren.Shared.JobHandling.Wrappers;
using Daldaren.Interfaces;

namespace Daldaren.EntityManager.Assistant
{
    #region class AssistantManagerFactory
    public class AssistantManagerFactory
    {
        /// <summary>
        /// Returns null when no portal is given. Otherwise it asks the portal for its assistant
        /// manager instance and casts it, so no new manager is built here. The cast throws
        /// InvalidCastException if the portal returns an object of another type.
        /// </summary>
        public static IAssistantManager NewInstance(IJobPortalEx jobPortal)
        {
            IAssistantManager assistantManager = null;
            if (jobPortal != null)
            {
                assistantManager = (IAssistantManager)jobPortal.GetAssistantManagerInstance();
            }
            return assistantManager;
        }

        [Obsolete("To be used internally only")]
        public IAssistantManager CreateInstance(IJobPortalEx jobPortal)
        {
            // Builds a fresh manager with no open command, without the portal lookup that
            // NewInstance uses.
            return new AssistantManager(jobPortal);
        }
    }
    #endregion

    #region class AssistantManager
    internal class AssistantManager : EntityManagerBase, IAssistantManager
    {
        #region private member variables
        /// <summary>
        /// The single open command, or null when none is open. IsCommandOpen, CloseCommand and the
        /// forwarding overrides all depend on this field.
        /// </summary>
        private CommandHandler _commandHandler = null;
        #endregion

        #region constructor
        public AssistantManager(IJobPortalEx jobPortal) : base(jobPortal)
		{
            _commandHandler = null;
		}
		#endregion

        #region IAssistantManager Members
        /// <summary>
        /// Any command already open is aborted and disposed first, so at most one handler exists.
        /// The new handler keeps a reference to this manager and is returned so the caller can
        /// drive it.
        /// </summary>
        public IHighlightAreaCommand OpenHighlightArea(string promptFirst, string promptNext, string promptInvlidLine, string warningInvalidClose, string captionInvalidClose)
         {
             CloseCommand();
             HighlightAreaCommand theCommand
                 = new HighlightAreaCommand(this, promptFirst, promptNext, promptInvlidLine, warningInvalidClose, captionInvalidClose, AssistantCommand.HighlightArea);
             _commandHandler = theCommand;
             return theCommand;
         }

        /// <summary>
        /// Aborts the open handler, disposes it and clears the field; with no handler it does
        /// nothing. It returns true in both cases, so callers cannot tell whether anything was
        /// closed.
        /// </summary>
        public bool CloseCommand()
        {
            if (_commandHandler != null)
            {
                _commandHandler.AbortCommand();
                _commandHandler.Dispose();
                _commandHandler = null;
            }
            return true;
        }

        #endregion

        #region public properties

        public bool IsCommandOpen
        {
            get { return (_commandHandler != null); }
        }
        #endregion

        #region public member functions

        /// <summary>
        /// Sets prompt on the CommandHandler for the command being used.
        /// </summary>
        /// <param name="prompt"></param>
        public void SetPrompt(string prompt)
        {
            // A prompt set while no command is open is dropped without notice.
            if (_commandHandler == null)
                return;

            _commandHandler.Prompt = prompt;
        }

        #region AddEntity, RemoveEntity, and ChangedEntity
        /// <summary>
        /// Works only on the current view's container: nothing happens if there is no current view
        /// or if its container is not an IEntityContainer. An entity that is already in the
        /// container is not added twice; the container is told it changed with changeType instead.
        /// </summary>
        public void AddEntity(IEntity entity, EntityChangeType changeType)
        {
            if (JobPortal.CurrentView != null)
            {
                IEntityContainer parent = JobPortal.CurrentView.CurrentContainer as IEntityContainer;
                
                if (parent != null)
                {
                    if (!parent.Entities.Contains(entity))
                    {                        
                        parent.AddEntity(entity);                                   
                    }
                    else
                        parent.EntityChanged(entity, changeType);
                }
            }
        }

        /// <summary>
        /// Uses AreaChanged as the change kind when the entity is already present.
        /// </summary>
        public void AddEntity(IEntity entity)
        {
            this.AddEntity(entity, EntityChangeType.AreaChanged);
        }

        /// <summary>
        /// Removal goes through the entity itself, so unlike AddEntity it does not depend on there
        /// being a current view.
        /// </summary>
        public void RemoveEntity(IEntity entity)
        {
            entity.RemoveFromParentContainer();
        }

        /// <summary>
        /// Mirrors AddEntity with the branches in the other order: a present entity gets
        /// EntityChanged and an absent one is added. Both methods therefore leave the entity in the
        /// container.
        /// </summary>
        public void ChangedEntity(IEntity entity, EntityChangeType changeType)
        {
            if (JobPortal.CurrentView != null)
            {
                IEntityContainer parent = JobPortal.CurrentView.CurrentContainer as IEntityContainer;
                if (parent != null)
                {
                    if (parent.Entities.Contains(entity))
                        parent.EntityChanged(entity, changeType);
                    else
                        parent.AddEntity(entity);
                }
            }
        }

        public void ChangedEntity(IEntity entity)
        {
            this.ChangedEntity(entity, EntityChangeType.AreaChanged);
        }

        /// <summary>
        /// Erase all current entities of a type
        /// </summary>
        /// <param name="type"></param>
        private void EraseAllEntitiesOfType(Type type)
        {
            // Collects matching entities from the job as a whole rather than from the current
            // view.
            EntityCollection entities = JobPortal.Job.GetAllEntitiesOfType(type, true);
            // The job is marked changed only when at least one entity was removed, so an empty
            // result leaves the job's changed state as it was.
            if (entities.Count > 0)
            {
                foreach (IEntity entity in entities)
                {
                    entity.RemoveFromParentContainer();
                }
                JobPortal.Job.SetJobChanged();
            }
        }
        #endregion

        #region IEntityManager Members

        /// <summary>
        /// Adds the commands, which will be visible in menus, for this entity
        /// manager to the JobPortal.
        /// </summary>
        public override void AddCommands()
        {
        }

        public override void AddSubEntityManagers()
        {
            //no psm: none
        }

        /// <summary>
        /// The open command gets the first chance to handle a job replacement. The base handling
        /// runs only when there is no command or the command returns false.
        /// </summary>
        public override void ReplaceJobOccured()
        {
            if (_commandHandler != null && _commandHandler.ReplaceJobEvent())
                return;
            else
                base.ReplaceJobOccured();
        }

        public override bool RouteCommand(Command command, ViewType viewType)
        {
            return false;
        }

        public override bool MouseButton(Daldaren.Shared.UserInput info)
        {
            if (_commandHandler == null)
                return false;

            return _commandHandler.MouseButton(info);
        }

        public override bool MouseMove(Daldaren.Shared.UserInput info)
        {
            // Mouse movement is ignored while no view is current, even if a command is open.
            if (JobPortal.CurrentView == null)
                return false;

            if (_commandHandler == null)
                return false;

            return _commandHandler.MouseMove(info);
        }

        /// <summary>
        /// Removes highlight entities and areas from the job that was just loaded, so none stored
        /// in a saved job remain after loading. It always reports success.
        /// </summary>
        public override bool CleanUpAfterJobLoad()
        {
            EraseAllEntitiesOfType(typeof(HighlightEntity));
            EraseAllEntitiesOfType(typeof(Area));

            return true;
        }
        
        public override bool CommandInteruptsOthers(int commandID)
        {
            if (_commandHandler == null)
                return false;
            return _commandHandler.CommandInteruptsOthers();
        }

        /// <summary>
        /// With no command open, an empty CommandStep is returned rather than null.
        /// </summary>
        public override CommandStep GetNextCommandStep()
        {
            if (_commandHandler != null)
                return _commandHandler.GetNextCommandStep();
            else
                return new CommandStep();
        }
                        
        public void Continue()
        {            
            if (_commandHandler != null)
                _commandHandler.Continue();
        } 
				
		public override bool CommandStepUserResults(CommandStep step)
        {
            if (_commandHandler == null)
                return false;
            return _commandHandler.CommandStepUserResults(step);
        }
        
        /// <summary>
        /// Returns true whenever a command exists, even if the handler refused the abort; the
        /// handler is closed only when it accepts. Closing calls the handler's AbortCommand a
        /// second time before disposing it.
        /// </summary>
        public override bool AbortCommand()
        {
            if (_commandHandler == null)
                return false;

            if(_commandHandler.AbortCommand())
                CloseCommand();

            return true;
        }
        
        /// <summary>
        /// Only KeyUp and Movement events are acted on. Any other event returns false and leaves
        /// the command open.
        /// </summary>
        public override bool InputEvent(UserInput info)
        {
            //we have a command
            if (_commandHandler == null)
                return false;

            bool usedMsg = false;

            //backspace/halt command
            if (info.EventDetails == UserInput.InputEvent.KeyUp)
            {
                // A key release ends the command: the interactive cursor is restored and the
                // handler is disposed without a call to its AbortCommand, unlike CloseCommand.
                base.RestoreInteractiveCursor();

                _commandHandler.Dispose();
                _commandHandler = null;
                usedMsg = true;
            }
            else if (info.EventDetails == UserInput.InputEvent.Movement)
            {
                // Movement events are passed to the handler's BackspaceEvent, and its result
                // decides whether the event counts as used.
                usedMsg = _commandHandler.BackspaceEvent(info);
            }

            return usedMsg;
        }

        /// <summary>
        /// With a command open, the handler decides ownership; otherwise this manager claims every
        /// HighlightEntity.
        /// </summary>
        override public bool IsMyEntity(IEntity entity)
        {
            if (_commandHandler != null)
                return _commandHandler.IsMyEntity(entity);
            else
                return entity is HighlightEntity;
        }
        
        public override LormeNix.DisplayProperties.DisplayPropertiesBase GetDisplayProperties(IEntity entity)
        {
            return null;
        }

        public override bool SetDisplayProperties(IEntity entity, LormeNix.DisplayProperties.DisplayPropertiesBase displayProperties)
        {
            return false;
        }

        public override bool IsMyCommand(int commandID)
        {
            return false;
        }

        public override string HelpTopicName
        {
            get
            {
                // The open command's help topic takes priority, and the fixed page is the
                // fallback.
                if (_commandHandler != null)
                    return _commandHandler.HelpTopicName;
                else
                    return "::/AssistantManager.htm";
            }
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            // Every command passed in is disabled, matching RouteCommand and IsMyCommand, which
            // claim none.
            cmd.Enabled = false;            
        }

        public override bool HasActiveCommand()
        {
            // Reports no active command even while _commandHandler is set; IsCommandOpen is the
            // test for an open command.
            return false;
        }

        public override int GetCurrentCommandID()
        {			
            // 0 stands for no open command.
            if (_commandHandler == null)
                return 0;
            return _commandHandler.CommandID;
        }        
 
        public override string GetFriendlyName()
        {
            return "Assistant Manager";
        }

        public override bool AssistantManagerOnly
        {
            get 
            {
                return true;
            }
        }
        #endregion
        #endregion
    }
    #endregion
}
