/*
 * Pricing payload listing the entities whose price lock changed and whether they are now locked;
 * sender and shell id live in PricingBaseEventArgs.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Events
{
    public sealed class PriceLockChangedEventArgs : PricingBaseEventArgs
    {
        private readonly IEnumerable<Guid> _lockedEntities;
        private readonly bool _isPriceLocked;

        public PriceLockChangedEventArgs(object sender, IEnumerable<Guid> lockedEntities, bool isPriceLocked, Guid shellId)
            : base(sender, shellId)
        {
            // Kept as passed, with no copy or null substitution, so a deferred query runs again on
            // each enumeration.
            _lockedEntities = lockedEntities;
            _isPriceLocked = isPriceLocked;
        }

        public IEnumerable<Guid> LockedEntities
        {
            get { return _lockedEntities; }
        }

        public bool IsPriceLocked
        {
            get { return _isPriceLocked; }
        }
    }
}
