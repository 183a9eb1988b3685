/*
 * Creates display wrappers for speed web zone properties, either directly from given properties or
 * from the job settings for an entity type.
 */
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using System;

namespace Daldaren.Shared.DisplayProperties
{
    public class DisplaySpeedWebZoneFactory : IDisplaySpeedWebZonePropertiesFactory
    {
        #region IDisplaySpeedWebZonePropertiesFactory Members

        public DisplayPropertiesBase GetDisplayProperties(ISpeedWebZoneProperties speedWebZoneProperties)
        {
            return new DisplaySpeedWebZoneProperties(speedWebZoneProperties);
        }

        public DisplayPropertiesBase GetDisplayProperties(IPropertiesContainer<LormeNix.Settings.ICommonJobSettings> settingsContainer, Guid entityTypeID)
        {
            IRoofTrussDetailSettings settings = (IRoofTrussDetailSettings)settingsContainer.CreatePropertiesFromType(typeof(DisplayRoofTrussSpeedWebZoneSettings));
            IRoofTrussDetailProperty detailProperty = settings.DetailPropertiesType(entityTypeID);
            // A detail of any other type yields a default wrapper. A matching detail is wrapped as
            // a copy.
            if (detailProperty is SpeedWebZoneProperties)
            {
                return new DisplaySpeedWebZoneProperties((SpeedWebZoneProperties)detailProperty.Copy());
            }
            return new DisplaySpeedWebZoneProperties();
        }

        #endregion
    }
}
