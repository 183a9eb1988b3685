/*
 * Editable handle for a single hanger connector. The constructor copies fifteen values from the
 * provider's typed Hanger into private fields, covering manufacturer, grouping, quantity,
 * dimensions, gauges, image and series. Each property setter stores a differing value and then
 * raises a change notification with the property's name. Equal values are ignored, and the Hanger
 * model is not written back. CreateConsiderMaterial wraps the handle for a consider list.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Because the class implements the dimension, weight and series interfaces alongside
    /// IConnectorMaterial, code working through IHasWidth, IHasDepth or IHasHeight reads the same
    /// fields that the setters below maintain.
    /// </summary>
    public sealed class HangerHandle : TypedMaterialHandle<Hanger>, IConnectorMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasDepth, IHasWeight, IHasWidth, IHasSeries, IHasHeight
    {
        #region Variables

        private Guid _manufacturerId;
        private HangerGroupType _hangerGroup;
        /// <summary>
        /// This field and _series hold null when the model supplies null, and their setters compare
        /// them by text rather than by reference.
        /// </summary>
        private string _connectorGroupName;
        private int _containerQuantity;
        private ConnectorApplicationTypes _application;
        private float _depth;
        private float _flangeWidth;
        private float _gaugeGirder;
        private float _gaugeTruss;
        private float _height;
        private Guid _idImage;
        private float _installationGap;
        private string _series;
        private float _weight;
        private float _width;

        #endregion

        #region Properties

        public override MaterialType MaterialType
        {
            get { return MaterialType.Hanger; }
        }

        public Guid ManufacturerId
        {
            get { return _manufacturerId; }
            set
            {
                // Every setter in this class follows one pattern: return when the value is equal,
                // otherwise store it and then notify. As a result, listeners always find the new
                // value in place when the notification arrives.
                if (value == _manufacturerId) return;
                _manufacturerId = value;
                OnPropertyChanged("ManufacturerId");
            }
        }

        public HangerGroupType HangerGroup
        {
            get { return _hangerGroup; }
            set
            {
                // HangerGroup and Application are enums compared by value, and any value of the
                // enum type is stored as given.
                if (value == _hangerGroup) return;
                _hangerGroup = value;
                OnPropertyChanged("HangerGroup");
            }
        }

        public string ConnectorGroupName
        {
            get { return _connectorGroupName; }
            set
            {
                if (value == _connectorGroupName) return;
                _connectorGroupName = value;
                OnPropertyChanged("ConnectorGroupName");
            }
        }

        public int ContainerQuantity
        {
            get { return _containerQuantity; }
            set
            {
                // Integer comparison is exact, so 12 replacing 12 raises nothing and 24 replacing
                // 12 raises ContainerQuantity.
                if (value == _containerQuantity) return;
                _containerQuantity = value;
                OnPropertyChanged("ContainerQuantity");
            }
        }

        public ConnectorApplicationTypes Application
        {
            get { return _application; }
            set
            {
                if (value == _application) return;
                _application = value;
                OnPropertyChanged("Application");
            }
        }

        public float Depth
        {
            get { return _depth; }
            set
            {
                if (value == _depth) return;
                _depth = value;
                OnPropertyChanged("Depth");
            }
        }

        public float FlangeWidth
        {
            get { return _flangeWidth; }
            set
            {
                if (value == _flangeWidth) return;
                _flangeWidth = value;
                OnPropertyChanged("FlangeWidth");
            }
        }

        public float GaugeGirder
        {
            get { return _gaugeGirder; }
            set
            {
                if (value == _gaugeGirder) return;
                _gaugeGirder = value;
                OnPropertyChanged("GaugeGirder");
            }
        }

        public float GaugeTruss
        {
            get { return _gaugeTruss; }
            set
            {
                if (value == _gaugeTruss) return;
                _gaugeTruss = value;
                OnPropertyChanged("GaugeTruss");
            }
        }

        public float Height
        {
            get { return _height; }
            set
            {
                if (value == _height) return;
                _height = value;
                OnPropertyChanged("Height");
            }
        }

        /// <summary>
        /// The property is named ImageID while the model member is ImageId; notifications use
        /// ImageID.
        /// </summary>
        public Guid ImageID
        {
            get { return _idImage; }
            set
            {
                if (value == _idImage) return;
                _idImage = value;
                OnPropertyChanged("ImageID");
            }
        }

        public float InstallationGap
        {
            get { return _installationGap; }
            set
            {
                // As with the other float setters, equality is exact: 0.0625 replacing 0.0625 is
                // skipped, while NaN never equals itself and so always notifies.
                if (value == _installationGap) return;
                _installationGap = value;
                OnPropertyChanged("InstallationGap");
            }
        }

        public string Series
        {
            get { return _series; }
            set
            {
                if (value == _series) return;
                _series = value;
                OnPropertyChanged("Series");
            }
        }

        public float Weight
        {
            get { return _weight; }
            set
            {
                if (value == _weight) return;
                _weight = value;
                OnPropertyChanged("Weight");
            }
        }

        public float Width
        {
            get { return _width; }
            set
            {
                if (value == _width) return;
                _width = value;
                OnPropertyChanged("Width");
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// TypedMaterial is read once and the fields are assigned directly, so construction raises
        /// no notifications. _installationGap is assigned last, but no field is derived from
        /// another, so the order has no effect.
        /// </summary>
        internal HangerHandle(ITypedMaterialProvider<Hanger> materialProvider) : base(materialProvider)
        {
            Hanger hanger = materialProvider.TypedMaterial;
            _manufacturerId = hanger.ManufacturerId;
            _hangerGroup = hanger.HangerGroup;
            _connectorGroupName = hanger.ConnectorGroupName;
            _containerQuantity = hanger.ContainerQuantity;
            _application = hanger.Application;
            _depth = hanger.Depth;
            _flangeWidth = hanger.FlangeWidth;
            _gaugeGirder = hanger.GaugeGirder;
            _gaugeTruss = hanger.GaugeTruss;
            _height = hanger.Height;
            _idImage = hanger.ImageId;
            _series = hanger.Series;
            _weight = hanger.Weight;
            _width = hanger.Width;
            _installationGap = hanger.InstallationGap;
        }

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            // The wrapper is typed on HangerHandle and receives this handle together with the list
            // id.
            return new ConsiderMaterialHandle<HangerHandle>(considerListId, this);
        }

        #endregion
    }
}
