/*
 * Creates the management costing API on first read and caches it, a null result included, in two
 * unlocked static fields. If the factory throws, the flag stays false and the next read tries
 * again.
 */
using LormeNix.ManagementApp.Interfaces.Costing;
using LormeNix.ManagementApp.Interfaces;

namespace Daldaren.SuiteHelpers
{
    public static class ManagementCostingAPIAccessor
    {
        static IManagementCostingAPI costingProvider;
        static bool costingProviderInitialized = false;

        public static IManagementCostingAPI ManagementCostingAPIProvider
        {
            get
            {
                if (!costingProviderInitialized)
                {
                    costingProvider = ManagementAPIFactory.Create<IManagementCostingAPI>();
                    costingProviderInitialized = true;
                }

                return costingProvider;
            }
        }
    }
}
