/*
 * Registers which business component serves each configuration type. The three named configuration
 * blocks and the ConfigurationBlock entity type all map to ConfigurationBlockBC, so that one
 * component handles each of them.
 */
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.BC;

namespace LormeNix.Administration.BusinessLogic
{
    public class AdministrationBCFactory : BaseBCFactory
    {
        protected override void AddTypesManually()
        {
            AddTypeToMap<ConfigurationBlockBC>("NumberingSystemAndOTStatusConfigurationBlock");
            AddTypeToMap<ConfigurationBlockBC>("CompaniesConfigurationBlock");
            AddTypeToMap<ConfigurationBlockBC>("CostingConfigurationBlock");
            AddTypeToMap<ConfigurationBlock, ConfigurationBlockBC>();
        }
    }
}
