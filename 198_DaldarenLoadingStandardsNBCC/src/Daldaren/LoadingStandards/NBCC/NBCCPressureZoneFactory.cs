using System;
using Daldaren.ServiceInterfaces;
using LormeNix.Engineering.BuildingCode.NBCC;

namespace Daldaren.LoadingStandards.NBCC
{
    /// <summary>
    /// The base of the NBCC zone factories: the NBCC properties the zones are computed from.
    /// </summary>
    public abstract class NBCCPressureZoneFactory<T> : PressureZoneEntityFactory<T> where T : PressureZoneEntity
    {
        private readonly LoadingStandardPropertiesNBCC loadingStandardProperties;

        protected NBCCPressureZoneFactory(LoadingStandardPropertiesNBCC properties)
        {
            if (properties == null)
                throw new ArgumentNullException("properties");
            loadingStandardProperties = properties;
        }

        protected LoadingStandardPropertiesNBCC LoadingStandardProperties
        {
            get { return loadingStandardProperties; }
        }
    }
}
