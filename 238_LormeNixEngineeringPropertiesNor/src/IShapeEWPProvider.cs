/*
 * Returns IShapeEWP properties for a material, reading them through EngPropManagerBC by id,
 * material class type and design code. In snapshot mode, results are kept per material id until
 * RefreshSnapShot clears them. Outside snapshot mode, every call reads again.
 */
using System;
using System.Collections.Concurrent;
using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Provide Single reference IShapeEWP material properties
    /// </summary>
    public sealed class IShapeEWPProvider : NABasicProvider<IIShapeEWPProperties, IIShapeEWP>, IIShapeEWPProvider
    {
        #region member variables

        private readonly ConcurrentDictionary<Guid, IShapeEWPProperties> _shapePropertiesMap
            = new ConcurrentDictionary<Guid, IShapeEWPProperties>();

        /// <summary>
        /// One shared empty instance stands for null materials and for reads that find nothing, so
        /// all those callers get the same object.
        /// </summary>
        private readonly IShapeEWPProperties _nullProp = new IShapeEWPProperties();

        #endregion

        #region IEngineeringPropertiesProvider implementation

        public override void RefreshSnapShot()
        {
            _shapePropertiesMap.Clear();
        }

        public override IIShapeEWPProperties GetProperties(IIShapeEWP mat)
        {
            if (mat == null)
                return _nullProp;

            if (UsingSnapShotMode && _shapePropertiesMap.TryGetValue(mat.Id, out var shapeProp))
                return shapeProp;

            shapeProp = Read(mat);

            // Because the empty instance is cached too, a material with no stored data is not read
            // again until the next RefreshSnapShot.
            if (shapeProp == null)
                shapeProp = _nullProp;

            if (UsingSnapShotMode)
                _shapePropertiesMap[mat.Id] = shapeProp;

            return shapeProp;
        }

        public IDesignValues CreateDefaultProperties(IMaterial material)
        {
            // Any other material type gets null rather than an empty object.
            return material is IIShapeEWP ? new IShapeEWPProperties() : null;
        }

        #endregion

        #region Private methods

        private IShapeEWPProperties Read(IIShapeEWP mat)
        {
            return EngPropManagerBC.GetEngProperties<IShapeEWPProperties>(mat.Id, mat.MaterialClassType, DesignCode);
		}

        #endregion
    }
}
