/*
 * Pricing payload naming changed entities either as a list or as one id; each constructor fills
 * only its own field.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Events
{
    public sealed class PricingChangedEventArgs : PricingBaseEventArgs
    {
        private List<Guid> _entityIdList;
        private Guid _entityId;

        public PricingChangedEventArgs(object sender, List<Guid> entityIdList, Guid shellId)
            : base(sender, shellId)
        {
            // EntityId stays at its default here, and EntityIdList stays null in the single-id
            // constructor, so a subscriber tells the two forms apart by which field is set.
            _entityIdList = entityIdList; 
        }

        public PricingChangedEventArgs(object sender, Guid entityId, Guid shellId)
            : base(sender, shellId)
        {
            _entityId = entityId;
        }

        public List<Guid> EntityIdList
        {
            get { return _entityIdList; }
            set { _entityIdList = value; }
        }

        public Guid EntityId
        {
            get { return _entityId; }
            set { _entityId = value; }
        }
    }
}
