using Daldaren.Shared;

using System;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Base class which encapsulates all the low level functionality of handling a Command
    /// </summary>
    public abstract class CommandHandler : IDisposable
    {
        /// <summary>
        /// Set only in the constructor, so the command ID cannot change once the handler exists.
        /// </summary>
        private int _commandID;
        public int CommandID { get { return _commandID; } }

        /// <summary>
        /// The ID is fixed for the handler's lifetime; the assistant manager reports it as the
        /// current command ID.
        /// </summary>
        public CommandHandler(int commandID)
        {
            _commandID = commandID;
        }

        /// <summary>
        /// Called by the manager to get the next input request; implementations with nothing to ask
        /// may return an empty step.
        /// </summary>
        public abstract CommandStep GetNextCommandStep();

        /// <summary>
        /// Once a step request is presented to the manager, this method is called to hand off the user results
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        public abstract bool CommandStepUserResults(CommandStep step);

        /// <summary>
        /// Enables resumption of a command when a regeneration occurs
        /// </summary>
        public abstract void Continue();

        /// <summary>
        /// The manager has forwarded its MouseButton event to us
        /// </summary>
        /// <param name="info"></param>
        /// <returns>true if this event was used</returns>
        public abstract bool MouseButton(UserInput info);

        /// <summary>
        /// The manager has forwarded its MouseMove event to us
        /// </summary>
        /// <param name="info"></param>
        /// <returns>true if this event was used</returns>
        public abstract bool MouseMove(UserInput info);

        /// <summary>
        /// A backspace request forwarded by the manager
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public abstract bool BackspaceEvent(UserInput info);

        /// <summary>
        /// A command abortion request
        /// </summary>
        /// <returns>true if the request to abort was accepted</returns>
        public abstract bool AbortCommand();

        /// <summary>
        /// All commands --> false, unless a non-interacting command type (like editors)
        /// </summary>
        /// <returns></returns>
        public abstract bool CommandInteruptsOthers();

        /// <summary>
        /// Is the entity one managed by this instance?
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public abstract bool IsMyEntity(IEntity entity);

        //if replace job fires while command running
        public abstract bool ReplaceJobEvent();

        /// <summary>
        /// Help is always of the form "::/This.htm"
        /// </summary>
        public abstract string HelpTopicName { get; }

        /// <summary>
        /// The input prompt which indicates what is needed next
        /// </summary>
        public abstract string Prompt { get; set; }

        #region IDisposable Members

        /// <summary>
        /// Any additional cleaning which may be neccessary
        /// </summary>
        public abstract void Dispose();

        #endregion
    }
}
