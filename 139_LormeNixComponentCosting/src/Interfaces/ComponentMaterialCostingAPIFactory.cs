using LormeNix.Foundation.PluginsAPI;
using System.Linq;

namespace LormeNix.ComponentCosting.Interfaces
{
    /// <summary>
    /// Public factory class to create instances of Material Costing API.
    /// Note:
    /// Consumers can call the static method CreateComponentMaterialCostingAPI for material costing operations
    /// </summary>
    public static class ComponentMaterialCostingAPIFactory
    {
        #region METHODS

        #region PUBLIC

        /// <summary>
        /// Creates the <see cref="IComponentMaterialCostingAPI" />.
        /// </summary>
        /// <remarks>
        /// The consumer of the API must ensure the availability of the plugin dll by using his own mechanism
        /// </remarks>
        public static IComponentMaterialCostingAPI CreateComponentMaterialCostingAPI()
        {
            // FirstOrDefault returns null when the assembly is absent from the application folder
            // or exports no implementation, so callers must check the result; if several
            // implementations are found, only the first one returned is used.
            return PluginsManager.GetPluginsFromAssembly<IComponentMaterialCostingAPI>("LormeNix.ComponentCosting.dll", PluginsManager.SearchFolder.ApplicationFolder)
                                 .FirstOrDefault();
        }
        #endregion PUBLIC
        #endregion METHODS
    }
}
