/*
 * Supplies posi properties for each material. When snapshot mode is on, results are cached by
 * material ID, and RefreshSnapShot empties that cache.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Collections.Concurrent;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Provides engineering properties for posi webs.
    /// </summary>
    public sealed class PosiPropertiesProvider : NABasicProvider<IPosiProperties, IMetalWeb>, IPosiPropertiesProvider
    {
        /// <summary>
        /// Snapshot cache keyed by material ID; it is filled only while UsingSnapShotMode is true.
        /// </summary>
        private readonly ConcurrentDictionary<Guid,PosiProperties> _posiPropertiesMap = new ConcurrentDictionary<Guid,PosiProperties>();
        /// <summary>
        /// One shared empty instance, returned for a null material or when no data is found.
        /// </summary>
        private readonly PosiProperties _nullProp = new PosiProperties();
        
        /// <inheritdoc />
		public override void RefreshSnapShot() // Resets the snapshot
        {
            _posiPropertiesMap.Clear();
        }

		/// <inheritdoc />
		public override IPosiProperties GetProperties(IMetalWeb mat) // Get the properties for the material passed in
		{
		    if (mat == null)
                return _nullProp;
		    if (UsingSnapShotMode)
            {
                if (_posiPropertiesMap.TryGetValue(mat.Id, out var prop))
                    return prop;
            }
		    var returnValue = Read(mat);
		    // Missing data is replaced by the empty instance, which is also cached, so the miss is
		    // not read again until the next refresh.
		    if (returnValue == null)
                returnValue = _nullProp;
		    if (UsingSnapShotMode)
                _posiPropertiesMap[mat.Id] = returnValue;
		    return returnValue;
		}

        private PosiProperties Read(IMaterial posi)
		{
			// Looks up the data by material ID, material class type and the provider's DesignCode.
			return EngPropManagerBC.GetEngProperties<PosiProperties>(posi.Id, posi.MaterialClassType,DesignCode);
		}
	}
}
