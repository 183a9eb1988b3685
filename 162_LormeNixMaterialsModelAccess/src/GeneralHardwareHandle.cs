/*
 * Editable handle for general hardware. The constructor copies the manufacturer id, weight,
 * hardware type and series from the provider's typed GeneralHardware, and each setter updates its
 * field and raises a change notification only when the new value differs. The class is neither
 * sealed nor internally constructed, so code outside this assembly can create or subclass it.
 * CreateConsiderMaterial wraps it for a consider list.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    public class GeneralHardwareHandle : TypedMaterialHandle<GeneralHardware>, IGeneralHardware, IMaterial, ISimpleProduct, IMaterialProduct, IHasSeries, IHasWeight, IProprietaryMaterial
    {
        #region Variables

        private Guid _manufacturerId;
        private float _weight;
        private string _series;
        private GeneralHardwareType _generalHardwareType;

        #endregion

        #region Properties
        public Guid ManufacturerId
        {
            get { return _manufacturerId; }
            set
            {
                if (value == _manufacturerId)
                    return;

                _manufacturerId = value;
                OnPropertyChanged("ManufacturerId");
            }
        }

        public float Weight
        {
            get { return _weight; }
            set
            {
                // The update is wrapped in a != test instead of an early return, with the same
                // effect: equal values raise nothing.
                if(value != _weight)
                {
                    _weight = value;
                    OnPropertyChanged("Weight");    
                }
            }
        }

        public string Series
        {
            get { return _series; }
            set
            {
                // String != compares contents, so the same text in a new string object leaves
                // Series unchanged and raises no notification.
                if (value != _series)
                {
                    _series = value;
                    OnPropertyChanged("Series");
                }
            }
        }

        public GeneralHardwareType GeneralHardwareType
        {
            get { return _generalHardwareType; }
            set
            {
                if(value != _generalHardwareType)
                {
                    _generalHardwareType = value;
                    OnPropertyChanged("GeneralHardwareType");
                }
            }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.GeneralHardware; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Fields are assigned directly, so no notifications fire while the handle is being built.
        /// </summary>
        public GeneralHardwareHandle(ITypedMaterialProvider<GeneralHardware> typedMaterialProvider) : base(typedMaterialProvider)
        {
            GeneralHardware generalHardware = typedMaterialProvider.TypedMaterial;
            _manufacturerId = generalHardware.ManufacturerId;
            _weight = generalHardware.Weight;
            _generalHardwareType = generalHardware.GeneralHardwareType;
            _series = generalHardware.Series;
        }

        #endregion

        #region Overrides

        /// <inheritdoc />
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            // A subclass still produces ConsiderMaterialHandle<GeneralHardwareHandle>, because the
            // type argument is fixed here.
            return new ConsiderMaterialHandle<GeneralHardwareHandle>(considerListId, this);
        }

        #endregion
    }
}
