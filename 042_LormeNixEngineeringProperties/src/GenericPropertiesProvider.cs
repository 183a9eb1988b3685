using System;
using System.Collections.Generic;
using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties
{
    /// <summary>
    /// Base provider that loads design values per material from the database and, in snapshot mode,
    /// caches them per material instance.
    /// </summary>
    public abstract class GenericPropertiesProvider<TInterface, TEntity, TMaterial> : IEngineeringPropertiesProvider<TInterface, TMaterial> where TInterface : IDesignValues
                                                                                                                                                 where TEntity : class, TInterface, new()
                                                                                                                                                 where TMaterial : IMaterial
    {
        #region Private Fields
        /// <summary>
        /// Keyed by the material object, so caching depends on TMaterial's equality; two objects
        /// for the same id may be cached separately.
        /// </summary>
        private readonly Dictionary<TMaterial, TEntity> _propertiesMap = new Dictionary<TMaterial, TEntity>();
        /// <summary>
        /// A single shared default instance is returned whenever a material has no stored values or
        /// is null.
        /// </summary>
        private readonly TEntity _nullProp = new TEntity();

        private IPropertyService _service = new GenericPropertyService();
        private bool _usingSnapShotMode;
        private DesignStandard _designCode;
        private bool _applyLumberTreatmentFactors = true;
        #endregion Private Fields


        protected GenericPropertiesProvider()
        {
        }
        /// <summary>
        /// determines whether we go to the DB for every request (false) or we basically take a snapshot of the state of the properties
        /// </summary>
        public bool UsingSnapShotMode
        {
            get { return _usingSnapShotMode; }
            set
            {
                _usingSnapShotMode = value;
                // Turning snapshot mode off empties the cache so stale entries are not reused if
                // it is turned on again.
                if (!_usingSnapShotMode)
                {
                    RefreshSnapShot();
                }
            }
        }

        public void RefreshSnapShot()
        {
            _propertiesMap.Clear();
        }
        
        public TInterface GetProperties(TMaterial mat)
        {
            //No properties have been modeled that match the material id. A default profile will be returned
            if (mat == null)
            {
                return (TInterface)(object)_nullProp;
            }

            //check if this particular Id was kept in memory, if not then go to DB
            if (!_usingSnapShotMode || !_propertiesMap.TryGetValue(mat, out var prop))
            {
                prop = _service.GetEngProperties(mat.Id, mat.MaterialClassType, _designCode);

                if (prop == null)
                {
                    //No properties have been modeled that match the material id. A default profile will be returned
                    prop = _nullProp;
                }
                if (_usingSnapShotMode)
                {
                    //store it so we don't have to go to DB next time
                    _propertiesMap[mat] = prop;
                }
            }

            return prop;
        }
        IDesignValues IBasicProvider.GetProperties(IMaterial mat)
        {
            // The cast throws InvalidCastException when the material is not a TMaterial.
            return GetProperties((TMaterial) mat);
        }
        /// <summary>
        /// Used by the lumber provider. if 'true' then the lumber treatment factors are taken into account when GetProperties() is called
        /// </summary>
        public bool ApplyLumberTreatmentFactors
        {
            get
            {
                return _applyLumberTreatmentFactors;
            }
            set
            {
                _applyLumberTreatmentFactors = value;
            }
        }
        public DesignStandard DesignCode
        {
            get
            {
                return _designCode;
            }
            set
            {
                if (!Equals(_designCode, value))
                {
                    RefreshSnapShot();
                }
                _designCode = value;
            }
        }
        /// <summary>
        /// Replacing the service lets a different source supply the values, for example in tests.
        /// </summary>
        internal IPropertyService PropertyService
        {
            get { return _service; }
            set { _service = value; }
        }
        internal interface IPropertyService
        {
            TEntity GetEngProperties(Guid id, MaterialClassType materialClassType, DesignStandard designCode);
        }
        private class GenericPropertyService : IPropertyService
        {
            public TEntity GetEngProperties(Guid id, MaterialClassType materialClassType, DesignStandard designCode)
            {
                return EngPropManagerBC.GetEngProperties<TEntity>(id, materialClassType, designCode);
            }
        }
    }
}
