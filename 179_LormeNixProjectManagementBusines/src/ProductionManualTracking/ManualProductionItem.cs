using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking
{
    /// <summary>
    /// One component item of the manual production tracking (part 182): the quantity produced in
    /// the selected production pack, the quantity still to produce, and the pack's group item that
    /// holds it (Guid.Empty while the pack holds none).
    /// </summary>
    public class ManualProductionItem : Notifiable
    {
        private int _prodQty;
        private int _remQty;

        public ManualProductionItem(ComponentItem componentItem, int prodQty, int remQty, Guid groupItemId)
        {
            ComponentItem = componentItem;
            _prodQty = prodQty;
            _remQty = remQty;
            GroupItemId = groupItemId;
        }

        public ComponentItem ComponentItem { get; }

        public Guid GroupItemId { get; }

        public int ProdQty
        {
            get { return _prodQty; }
            set
            {
                if (_prodQty != value)
                {
                    _prodQty = value;
                    OnPropertyChanged();
                }
            }
        }

        public int RemQty
        {
            get { return _remQty; }
            set
            {
                if (_remQty != value)
                {
                    _remQty = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
