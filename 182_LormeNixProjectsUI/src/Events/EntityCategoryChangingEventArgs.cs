/*
 * Payload for a pending category change on one entity, tied to a shell through
 * ShellAwareEventArgs.
 */
using System;
using LormeNix.Foundation.UI.Events;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Events
{
    public sealed class EntityCategoryChangingEventArgs : ShellAwareEventArgs
    {
        private Guid _entityId;
        private bool _isCanceled;

        public EntityCategoryChangingEventArgs(Guid entityId, Guid shellId)
            : base(shellId)
        {
            _entityId = entityId;
        }

        public Guid EntityId
        {
            get { return _entityId; }
            set { _entityId = value; }
        }

        /// <summary>
        /// Starts false; because Prism passes this one instance to every subscriber, a value set by
        /// one handler is seen by later handlers and by any code still holding the instance.
        /// </summary>
        public bool IsCanceled
        {
            get { return _isCanceled; }
            set { _isCanceled = value; }
        }
    }
}
