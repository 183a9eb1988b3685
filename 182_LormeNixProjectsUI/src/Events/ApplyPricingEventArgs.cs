/*
 * Carries the id of the entity to apply pricing to, plus the sender and shell id kept by
 * PricingBaseEventArgs; EntityId stays writable after construction.
 */
using System;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ApplyPricingEventArgs : PricingBaseEventArgs
    {
        private Guid _entityId;

        public ApplyPricingEventArgs(object sender, Guid entityId, Guid shellId)
            : base(sender, shellId)
        {
            _entityId = entityId;
        }

        public Guid EntityId
        {
            get { return _entityId; }
            set { _entityId = value; }
        }
    }
}
