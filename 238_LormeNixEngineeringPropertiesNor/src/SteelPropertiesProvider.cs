/*
 * Supplies steel properties for a material, reading them from EngPropManagerBC and, when snapshot
 * mode is on, caching them per material id until RefreshSnapShot clears the cache. A null material
 * or a missing result yields one shared default WShapeFlangeProperties instance, so GetProperties
 * never returns null and every such caller receives the same object.
 */
using System;
using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.EngineeringProperties.NorthAmerica.SteelProperties;
using System.Collections.Concurrent;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>  Provides North American Steel Properties
    /// </summary>
    [SupportsDesignStandards(DesignStandard.UnitedStates, DesignStandard.Canada)]
    public class SteelPropertiesProvider : NABasicProvider<ISteelProperties, ISteel>, ISteelPropertiesProvider
    {
        #region Public Methods
        /// <summary> Refresh snapshot in this BasicProvider clear out the dictionary
        /// </summary>
        public override void RefreshSnapShot()
        {
            // Emptying the map makes the next GetProperties call for each material read again.
            _steelPropertiesMap.Clear();
        }

        public override ISteelProperties GetProperties(ISteel mat)
        {
            if (mat == null)
            {
                return _nullProp;
            }

            ISteelProperties result;
            if (UsingSnapShotMode)
            {
                // A cached entry may be the shared default, stored after an earlier read returned
                // null, so that material is not read again until the cache is cleared.
                if (_steelPropertiesMap.TryGetValue(mat.Id, out result)) //take result
                {
                    return result;
                }

                result = Read(mat);
                if (result == null)
                {
                    result = _nullProp;
                }

                _steelPropertiesMap[mat.Id] = result;
                return result;
            }
            else
            {
                result = Read(mat);
                if (result == null)
                {
                    result = _nullProp;
                }

                return result;
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Looks properties up by material id and class type under the United States design
        /// standard.
        /// </summary>
        private ISteelProperties Read(IMaterial mat)
        {
            return EngPropManagerBC.GetEngProperties<ISteelProperties>(mat.Id, mat.MaterialClassType, DesignStandard.UnitedStates);
        }
        #endregion

        #region Private Members
        private readonly ConcurrentDictionary<Guid, ISteelProperties> _steelPropertiesMap = new ConcurrentDictionary<Guid, ISteelProperties>();

        private readonly ISteelProperties _nullProp = new SteelProperties.WShapeFlangeProperties();
        #endregion
    }
}
