using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The manager of the commands every job shares. It keeps the job's undo states: each saved
    /// state names the manager that saved it and the undoable command routed last (part 332 saves
    /// one after it changes properties, so that the undo button shows ModifyProperties).
    /// </summary>
    public class CommonCommandsManager : EntityManagerBase
    {
        private readonly List<UndoState> undoStates = new List<UndoState>();

        public CommonCommandsManager(IJobPortalEx jobPortal) : base(jobPortal)
        {
        }

        /// <summary>
        /// The saved states, the latest last.
        /// </summary>
        public IList<UndoState> UndoStates
        {
            get { return undoStates.AsReadOnly(); }
        }

        public void SaveUndoState(IEntityManager manager)
        {
            undoStates.Add(new UndoState(manager, JobPortal?.PreviouslyRoutedUndoableCommand));
        }

        public sealed class UndoState
        {
            internal UndoState(IEntityManager manager, Daldaren.Shared.Command command)
            {
                Manager = manager;
                Command = command;
            }

            public IEntityManager Manager { get; }

            public Daldaren.Shared.Command Command { get; }
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial class EntityManagers
    {
        /// <summary>
        /// The common commands manager among the registered ones, or null.
        /// </summary>
        public IEntityManager ManagerCommonCommands
        {
            get { return FindManager(typeof(Daldaren.EntityManager.CommonCommandsManager)); }
        }
    }
}
