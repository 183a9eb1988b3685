/*
 * Holds the pricing engine, the facility services to add automatically and the recost price
 * settings that a recosting run is given, and exposes each one through a read-only property.
 */
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;

namespace LormeNix.Projects.UI.Dialogs.Recosting
{
    public class RecostingArgs
    {
        private IPricingEngine _pricingEngine;
        private List<FacilityService> _autoAddFacilityServices;
        private RecostPriceSettingsArgs _recostPriceSettingsArgs;

        /// <summary>
        /// Stores the three arguments exactly as passed, without copying them or checking for null,
        /// so the properties return these same references.
        /// </summary>
        public RecostingArgs(IPricingEngine pricingEngine, List<FacilityService> autoAddFacilityServices, RecostPriceSettingsArgs recostPriceSettingsArgs)
        {
            _pricingEngine = pricingEngine;
            _autoAddFacilityServices = autoAddFacilityServices;
            _recostPriceSettingsArgs = recostPriceSettingsArgs;
        }

        public IPricingEngine PricingEngine => _pricingEngine;

        public List<FacilityService> AutoAddFacilityServices => _autoAddFacilityServices;

        public RecostPriceSettingsArgs RecostPriceSettingsArgs => _recostPriceSettingsArgs;
    }
}
