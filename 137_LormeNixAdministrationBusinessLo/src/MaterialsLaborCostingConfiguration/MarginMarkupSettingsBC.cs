/*
 * Loads margin and markup settings for one configuration block through MarginMarkupSettingsDAC.
 */
namespace LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration
{
	using System;
	using System.Collections.Generic;
    using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
    using LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration;
    using LormeNix.Infrastructure.BC;

    public class MarginMarkupSettingsBC : RootEntityBC<MarginMarkupSettings>
	{
		internal List<MarginMarkupSettings> GetMarginMarkupSettingsByConfigurationBlock(Guid blockId)
		{
			List<MarginMarkupSettings> marginMarkupSettings = null;
			MarginMarkupSettingsDAC marginMarkupSettingsDAC = this.DAC as MarginMarkupSettingsDAC;
			// Returns null, not an empty list, when the block id is empty or the inherited DAC is
			// not a MarginMarkupSettingsDAC; otherwise the DAC's list is returned.
			if (blockId != Guid.Empty && marginMarkupSettingsDAC != null)
			{
				marginMarkupSettings = marginMarkupSettingsDAC.GetMarginMarkupSettingsByConfigurationBlock(blockId);
			}
			return marginMarkupSettings;
		}
	}
}
