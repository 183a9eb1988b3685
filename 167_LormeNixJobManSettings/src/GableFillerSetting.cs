/*
 * Holds a job's gable filler settings: stud spacings, louvered gable dimensions, the gable type,
 * four nested GableSettings groups, and the main and horizontal materials and consider lists. Each
 * material and consider list object is kept next to its Guid ID. The objects are not serialized,
 * so after loading only the IDs exist, and each getter resolves its object through
 * MaterialDeserializeUtils on first read. Both constructors run Initialize first, and the
 * serialization constructor then lets SerializationHelper.SetFields overwrite fields from the
 * stream. Clone gives the copy its own nested GableSettings, while Copy writes into the existing
 * nested objects instead of replacing them.
 */
using LormeNix.Defaults.Interfaces;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;
using System;
using System.Runtime.Serialization;

namespace LormeNix.JobManSettings
{
    /// <summary>
    /// IGableFillerSettings is implemented explicitly for the nested groups and enum members, so
    /// callers using the interface get read-only views typed with the interface's own enums.
    /// </summary>
    [Serializable]
    public class GableFillerSetting : IGableFillerSettings, ISettingsPluginProperties, ISerializable, ICloneable
    {
        public GableSettings GableSettings
        {
            get => _gableSettings;
            set => _gableSettings = value;
        }
        public float FillerStudSpacing
        {
            get => _fillerStudSpacing;
            set => _fillerStudSpacing = value;
        }

        public GableSettings ValleyGableSettings
        {
            get => _valleyGableSettings;
            set => _valleyGableSettings = value;
        }

        public GableSettings HorizontalGableSettings
        {
            get => _horizontalGableSettings;
            set => _horizontalGableSettings = value;
        }

        public float CalHipStudSpacing
        {
            get => _calHipStudSpacing;
            set => _calHipStudSpacing = value;
        }

        public GableSettings FlatChordGableSettings
        {
            get => _flatChordGableSettings;
            set => _flatChordGableSettings = value;
        }
        public float RectWidth
        {
            get => _rectWidth;
            set => _rectWidth = value;
        }
        public float TriWidth
        {
            get => _triWidth;
            set => _triWidth = value;
        }
        public float TriHeight
        {
            get => _triHeight;
            set => _triHeight = value;
        }
        public LouveredGableMethod RectOrTri
        {
            get => _rectOrTri;
            set => _rectOrTri = value;
        }

        public LouveredGableDirection WidthOrHeight
        {
            get => _widthOrHeight;
            set => _widthOrHeight = value;
        }

        public GableType GableType
        {
            get => _gableType;
            set => _gableType = value;
        }

        /// <summary>
        /// Resolves the material from _materialID when the cached object is null, which is the
        /// state after deserialization because _material is not serialized. If resolution gives
        /// back null, every later read tries again. The setter keeps _materialID in step with the
        /// assigned object and stores Guid.Empty for null.
        /// </summary>
        public IMaterial Material
        {
            get
            {
                if (_material == null)
                {
                    _material = MaterialDeserializeUtils.GetSerializedMaterial(_material, _materialID, null);
                }

                return _material;
            }
            set
            {
                _material = value;
                if (_material != null)
                {
                    _materialID = _material.Id;
                }
                else
                {
                    _materialID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as Material, but resolves with the Truss application category.
        /// The setter keeps _considerListID matched to the assigned list, or sets it to Guid.Empty.
        /// </summary>
        public IConsiderList ConsiderList
        {
            get
            {
                if (_considerList == null)
                {
                    _considerList = MaterialDeserializeUtils.GetSerializedConsiderList(_considerList, _considerListID, ApplicationCategoryEnum.Truss);
                }

                return _considerList;
            }
            set
            {
                _considerList = value;
                if (_considerList != null)
                {
                    _considerListID = _considerList.Id;
                }
                else
                {
                    _considerListID = Guid.Empty;
                }
            }
        }
        public bool HoriGable
        {
            get => _horiGable;
            set => _horiGable = value;
        }

        public string HoriStudLabel
        {
            get => _horiStudLabel;
            set => _horiStudLabel = value;
        }

        public GableStudDirection ContVertorHoriStuds
        {
            get => _contVertorHoriStuds;
            set => _contVertorHoriStuds = value;
        }

        public bool ContKingpost
        {
            get => _contKingpost;
            set => _contKingpost = value;
        }

        public SpacingMethod SpacingMethod
        {
            get => _spacingMethod;
            set => _spacingMethod = value;
        }

        public bool StructuralNoncontStuds
        {
            get => _structuralNoncontStuds;
            set => _structuralNoncontStuds = value;
        }

        /// <summary>
        /// Counterpart of Material for horizontal studs, with its own ID. It is resolved and
        /// cleared independently of Material.
        /// </summary>
        public IMaterial MaterialHori
        {
            get
            {
                if (_materialHori == null)
                {
                    _materialHori = MaterialDeserializeUtils.GetSerializedMaterial(_materialHori, _materialHoriID, null);
                }

                return _materialHori;
            }
            set
            {
                _materialHori = value;
                if (_materialHori != null)
                {
                    _materialHoriID = _materialHori.Id;
                }
                else
                {
                    _materialHoriID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Counterpart of ConsiderList for horizontal studs, also resolved with the Truss category
        /// and kept in step with _considerListHoriID.
        /// </summary>
        public IConsiderList ConsiderListHori
        {
            get
            {
                if (_considerListHori == null)
                {
                    _considerListHori = MaterialDeserializeUtils.GetSerializedConsiderList(_considerListHori, _considerListHoriID, ApplicationCategoryEnum.Truss);
                }

                return _considerListHori;
            }
            set
            {
                _considerListHori = value;
                if (_considerListHori != null)
                {
                    _considerListHoriID = _considerListHori.Id;
                }
                else
                {
                    _considerListHoriID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the stored ID without triggering resolution of ConsiderListHori.
        /// </summary>
        public Guid ConsiderListHoriID => _considerListHoriID;

        public GableFillerSetting()
        {
            Initialize();
        }

        /// <summary>
        /// Builds new nested GableSettings objects before assigning defaults, so calling this on a
        /// live instance detaches any nested objects that other code still holds. Values not set
        /// here keep GableSettings' own defaults: ValleyGableSettings keeps MinimumStudLength 0,
        /// and HorizontalGableSettings keeps StudFlow.LeftToRight.
        /// </summary>
        public virtual void Initialize()
        {
            GableSettings = new GableSettings();

            GableSettings.StudSpacing = 24.0f;
            GableSettings.MinimumStudLength = 12.0f;
            GableSettings.StudFlowDirection = StudFlow.PeakOut;

            FlatChordGableSettings = new GableSettings();

            FlatChordGableSettings.StudSpacing = 16.0f;
            FlatChordGableSettings.MinimumStudLength = 6.0f;
            FlatChordGableSettings.StudFlowDirection = StudFlow.LeftToRight;

            ValleyGableSettings = new GableSettings();

            ValleyGableSettings.StudSpacing = 48.0f;
            ValleyGableSettings.StudFlowDirection = StudFlow.OutsideIn;

            HorizontalGableSettings = new GableSettings();

            HorizontalGableSettings.StudSpacing = 24.0f;
            HorizontalGableSettings.MinimumStudLength = 12.0f;
            FillerStudSpacing = 48.0f;
            CalHipStudSpacing = 24.0f;
            RectWidth = 48.0f;
            TriWidth = 48.0f;
            TriHeight = 0.0f;
            RectOrTri = LouveredGableMethod.Rectangular;
            WidthOrHeight = LouveredGableDirection.Width;
            GableType = GableType.NoGable;
            // Going through the setters rather than the fields also resets the stored IDs to
            // Guid.Empty.
            Material = null;
            ConsiderList = null;

            HoriGable = false;
            HoriStudLabel = "ST";
            ContVertorHoriStuds = GableStudDirection.Vertical;
            ContKingpost = false;
            SpacingMethod = SpacingMethod.CenterOfStud;
            StructuralNoncontStuds = false;
            MaterialHori = null;
            ConsiderListHori = null;
        }

        /// <summary>
        /// Initialize runs first, so any field that SetFields leaves unassigned keeps its default.
        /// The material and consider list objects stay null and are resolved from their IDs on
        /// first read.
        /// </summary>
        public GableFillerSetting(SerializationInfo info, StreamingContext context)
        {
            Initialize();
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// MemberwiseClone copies references as they are, so the four GableSettings are then cloned
        /// so the copy does not share them. The material and consider list objects remain shared
        /// with the source.
        /// </summary>
        public virtual object Clone()
        {
            GableFillerSetting g = (GableFillerSetting)MemberwiseClone();

            g.GableSettings = (GableSettings)GableSettings.Clone();
            g.FlatChordGableSettings = (GableSettings)FlatChordGableSettings.Clone();
            g.ValleyGableSettings = (GableSettings)ValleyGableSettings.Clone();
            g.HorizontalGableSettings = (GableSettings)HorizontalGableSettings.Clone();
            return g;
        }

        /// <summary>
        /// Returns early on null or self. Scalars and material references are assigned by reading
        /// the source's getters, which may resolve its materials first. The four nested groups are
        /// copied into this instance's existing objects, so references to them held elsewhere see
        /// the new values. SettingFlags and SettingName are not copied.
        /// </summary>
        public virtual void Copy(GableFillerSetting from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;
            FillerStudSpacing = from.FillerStudSpacing;
            CalHipStudSpacing = from.CalHipStudSpacing;
            RectWidth = from.RectWidth;
            TriWidth = from.TriWidth;
            TriHeight = from.TriHeight;
            RectOrTri = from.RectOrTri;
            WidthOrHeight = from.WidthOrHeight;
            GableType = from.GableType;
            Material = from.Material;
            ConsiderList = from.ConsiderList;

            HoriGable = from.HoriGable;
            HoriStudLabel = from.HoriStudLabel;
            ContVertorHoriStuds = from.ContVertorHoriStuds;
            ContKingpost = from.ContKingpost;
            SpacingMethod = from.SpacingMethod;
            StructuralNoncontStuds = from.StructuralNoncontStuds;
            MaterialHori = from.MaterialHori;
            ConsiderListHori = from.ConsiderListHori;

            GableSettings.Copy(from.GableSettings);
            FlatChordGableSettings.Copy(from.FlatChordGableSettings);
            ValleyGableSettings.Copy(from.ValleyGableSettings);
            HorizontalGableSettings.Copy(from.HorizontalGableSettings);
        }

        public PersistedPropertiesFlags SettingFlags
        {
            get => _settingFlags;
            set => _settingFlags = value;
        }

        public string SettingName
        {
            get => _settingName;
            set => _settingName = value;
        }

        /// <summary>
        /// Field data is written by SerializationHelper.GetFieldData, the counterpart of the
        /// SetFields call in the serialization constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #region IGableFillerSettings

        /// <summary>
        /// Returns the same nested objects as the public properties, typed as IGableSettings.
        /// </summary>
        IGableSettings IGableFillerSettings.FlatChordGableSettings => _flatChordGableSettings;

        IGableSettings IGableFillerSettings.GableSettings => _gableSettings;

        IGableSettings IGableFillerSettings.HorizontalGableSettings => _horizontalGableSettings;

        IGableSettings IGableFillerSettings.ValleyGableSettings => _valleyGableSettings;

        /// <summary>
        /// These casts convert by underlying numeric value, so this class's enums and the interface
        /// enums must keep matching member values for the mapping to hold.
        /// </summary>
        LormeNix.Defaults.Interfaces.GableStudDirection IGableFillerSettings.ContVertorHoriStuds => (LormeNix.Defaults.Interfaces.GableStudDirection)_contVertorHoriStuds;

        LormeNix.Defaults.Interfaces.GableType IGableFillerSettings.GableType => (LormeNix.Defaults.Interfaces.GableType)_gableType;

        LormeNix.Defaults.Interfaces.LouveredGableMethod IGableFillerSettings.RectOrTri => (LormeNix.Defaults.Interfaces.LouveredGableMethod)_rectOrTri;

        LormeNix.Defaults.Interfaces.SpacingMethod IGableFillerSettings.SpacingMethod => (LormeNix.Defaults.Interfaces.SpacingMethod)_spacingMethod;

        LormeNix.Defaults.Interfaces.LouveredGableDirection IGableFillerSettings.WidthOrHeight => (LormeNix.Defaults.Interfaces.LouveredGableDirection)_widthOrHeight;

        #endregion

        /// <summary>
        /// Only the Guid beside each [NonSerialized] object is persisted, and that Guid is what the
        /// getters use to resolve the object again.
        /// </summary>
        [NonSerialized] private LormeNix.MaterialManagement.BusinessInterfaces.IMaterial _material;
        private Guid _materialID;
        [NonSerialized] private LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList _considerList;
        private Guid _considerListID;
        [NonSerialized] private LormeNix.MaterialManagement.BusinessInterfaces.IMaterial _materialHori;
        private Guid _materialHoriID;
        [NonSerialized] private LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList _considerListHori;
        private Guid _considerListHoriID;
        private GableType _gableType;
        private GableSettings _gableSettings;
        private LouveredGableMethod _rectOrTri;
        private LouveredGableDirection _widthOrHeight;
        private float _rectWidth;
        private float _triWidth;
        private float _triHeight;
        private GableSettings _valleyGableSettings;
        private GableSettings _flatChordGableSettings;
        private GableSettings _horizontalGableSettings;
        private float _fillerStudSpacing;
        private float _calHipStudSpacing;
        private bool _horiGable;
        private string _horiStudLabel;
        private GableStudDirection _contVertorHoriStuds;
        private SpacingMethod _spacingMethod;
        private bool _contKingpost;
        private bool _structuralNoncontStuds;
        /// <summary>
        /// Neither Initialize nor Copy touches these two values.
        /// </summary>
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;
    }
}
