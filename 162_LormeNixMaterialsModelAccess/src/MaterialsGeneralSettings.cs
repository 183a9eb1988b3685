/*
 * Provides the materials-wide general settings as a lazily created singleton, persisted as XML
 * through SettingsManagerBC under the fixed SettingsId. MaterialsGeneralSettings is the in-memory
 * form, whose internal setters clamp negative amounts and out-of-range percents.
 * MaterialsGeneralSettingsXML is a plain serializable mirror with public properties, and
 * MaterialsSettingsXMLTransformer copies values between the two and writes the record. On the
 * first read of MaterialsGeneralSettings.Instance, a stored record is turned into settings; when
 * none exists, default settings are created and saved. StockLengthRangeSettings is a separate
 * serializable start, end and increment triple.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Values are readable publicly but set only inside the assembly; the setters apply clamping,
    /// while the internal constructor does not.
    /// </summary>
    [Serializable]
    public class MaterialsGeneralSettings
    {
        /// <summary>
        /// Internal so the transformer can install the instance it builds from XML.
        /// </summary>
        internal static MaterialsGeneralSettings _instance;
        private bool _enforceOddSizeLimits;

        private float _depthMaxDecreaseAmount;
        private bool _depthMaxDecreaseAllowExceed;
        private float _depthMaxDecreasePercent;
        
        private float _depthMaxIncreaseAmount;
        private bool _depthMaxIncreaseAllowExceed;
        private float _depthMaxIncreasePercent;

        private float _widthMaxDecreaseAmount;
        private bool _widthMaxDecreaseAllowExceed;
        private float _widthMaxDecreasePercent;

        private float _widthMaxIncreaseAmount;
        private bool _widthMaxIncreaseAllowExceed;
        private float _widthMaxIncreasePercent;

        private bool _isAssemblyConsiderListAutoManaged;
        private float _sizeTolerance;
        private string[] _treatmentStandardValues;
        private bool _autoSelectStockLengthsInMaterialCostingScreen;

        public static MaterialsGeneralSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    // DoesXMLExist also loads a found record into the XML singleton. When none
                    // exists, _instance is assigned before UpdateXMLFromSettings runs because that
                    // method reads Instance for every value it copies, and those reads must return
                    // this same object.
                    if (!MaterialsGeneralSettingsXML.DoesXMLExist())
                    {
                        _instance = new MaterialsGeneralSettings();
                        MaterialsSettingsXMLTransformer.UpdateXMLFromSettings();
                    }
                    else
                        MaterialsSettingsXMLTransformer.BuildSettingsFromXML();
                }

                return _instance;
            }
        }

        public bool EnforceOddSizeLimits
        {
            get { return _enforceOddSizeLimits; }
            internal set { _enforceOddSizeLimits = value; }
        }

        public float DepthMaxDecreaseAmount
        {
            get { return _depthMaxDecreaseAmount; }
            internal set 
            {
                // Amounts are floored at zero, so -2.5 is stored as 0 and 2.5 as given; NaN passes
                // through because comparisons with it are false.
                _depthMaxDecreaseAmount = value < 0 ? 0 : value;
            }
        }

        public bool DepthMaxDecreaseAllowExceed
        {
            get { return _depthMaxDecreaseAllowExceed; }
            internal set { _depthMaxDecreaseAllowExceed = value; }
        }

        public float DepthMaxDecreasePercent
        {
            get { return _depthMaxDecreasePercent; }
            internal set 
            {
                // Decrease percents are clamped to 0..100, so 120 becomes 100 and -5 becomes 0.
                _depthMaxDecreasePercent = value < 0 ? 0 : (value > 100 ? 100 : value);
            }
        }

        public float DepthMaxIncreaseAmount
        {
            get { return _depthMaxIncreaseAmount; }
            internal set 
            {
                _depthMaxIncreaseAmount = value < 0 ? 0 : value;
            }
        }

        public bool DepthMaxIncreaseAllowExceed
        {
            get { return _depthMaxIncreaseAllowExceed; }
            internal set { _depthMaxIncreaseAllowExceed = value; }
        }

        public float DepthMaxIncreasePercent
        {
            get { return _depthMaxIncreasePercent; }
            internal set
            {
                // Increase percents are only floored at zero, so 150 is kept as 150.
                _depthMaxIncreasePercent = value < 0 ? 0 : value;
            }
        }

        public float WidthMaxDecreaseAmount
        {
            get { return _widthMaxDecreaseAmount; }
            internal set
            {
                _widthMaxDecreaseAmount = value < 0 ? 0 : value;
            }
        }

        public bool WidthMaxDecreaseAllowExceed
        {
            get { return _widthMaxDecreaseAllowExceed; }
            internal set { _widthMaxDecreaseAllowExceed = value; }
        }

        public float WidthMaxDecreasePercent
        {
            get { return _widthMaxDecreasePercent; }
            internal set
            {
                _widthMaxDecreasePercent = value < 0 ? 0 : (value > 100 ? 100 : value);
            }
        }

        public float WidthMaxIncreaseAmount
        {
            get { return _widthMaxIncreaseAmount; }
            internal set
            {
                _widthMaxIncreaseAmount = value < 0 ? 0 : value;
            }
        }

        public bool WidthMaxIncreaseAllowExceed
        {
            get { return _widthMaxIncreaseAllowExceed; }
            internal set { _widthMaxIncreaseAllowExceed = value; }
        }

        public float WidthMaxIncreasePercent
        {
            get { return _widthMaxIncreasePercent; }
            internal set
            {
                _widthMaxIncreasePercent = value < 0 ? 0 : value;
            }
        }

        public bool IsAssemblyConsiderListAutoManaged
        {
            get { return _isAssemblyConsiderListAutoManaged; }
            internal set { _isAssemblyConsiderListAutoManaged = value; }
        }

        public float SizeTolerance
        {
            get { return _sizeTolerance; }
            internal set { _sizeTolerance = value; }
        }

        public string[] TreatmentStandardValues
        {
            get
            {
                // A null list, from the parameterless constructor or a record without values, is
                // replaced by the four default codes on first read; the array itself is returned,
                // so changing its elements changes the settings.
                if (_treatmentStandardValues == null)
                {
                    _treatmentStandardValues = new string[] { "-", "I", "P", "T" };
                }

                return _treatmentStandardValues;
            }
            internal set
            {
                _treatmentStandardValues = value;
            }
        }

        public bool AutoSelectStockLengthsInMaterialCostingScreen
        {
            get { return _autoSelectStockLengthsInMaterialCostingScreen; }
            internal set { _autoSelectStockLengthsInMaterialCostingScreen = value; }
        }

        /// <summary>
        /// Assigns fields directly, so values from a stored record skip the setters' clamping, and
        /// a negative amount or a decrease percent above 100 is kept as read.
        /// </summary>
        internal MaterialsGeneralSettings(bool enforceOddSizeLimits,
            float depthMaxDecreaseAmount, bool depthMaxDecreaseAllowExceed, float depthMaxDecreasePercent,
            float depthMaxIncreaseAmount, bool depthMaxIncreaseAllowExceed, float depthMaxIncreasePercent,
            float widthMaxDecreaseAmount, bool widthMaxDecreaseAllowExceed, float widthMaxDecreasePercent,
            float widthMaxIncreaseAmount, bool widthMaxIncreaseAllowExceed, float widthMaxIncreasePercent,
            bool isAssemblyConsiderListAutoManaged, float sizeTolerance, string[] treatmentStandardValues, bool autoSelectStockLengthsInMaterialCostingScreen)
        {
            _enforceOddSizeLimits = enforceOddSizeLimits;
            _depthMaxDecreaseAmount = depthMaxDecreaseAmount;
            _depthMaxDecreaseAllowExceed = depthMaxDecreaseAllowExceed;
            _depthMaxDecreasePercent = depthMaxDecreasePercent;

            _depthMaxIncreaseAmount = depthMaxIncreaseAmount;
            _depthMaxIncreaseAllowExceed = depthMaxIncreaseAllowExceed;
            _depthMaxIncreasePercent = depthMaxIncreasePercent;

            _widthMaxDecreaseAmount = widthMaxDecreaseAmount;
            _widthMaxDecreaseAllowExceed = widthMaxDecreaseAllowExceed;
            _widthMaxDecreasePercent = widthMaxDecreasePercent;

            _widthMaxIncreaseAmount = widthMaxIncreaseAmount;
            _widthMaxIncreaseAllowExceed = widthMaxIncreaseAllowExceed;
            _widthMaxIncreasePercent = widthMaxIncreasePercent;

            _isAssemblyConsiderListAutoManaged = isAssemblyConsiderListAutoManaged;
            _sizeTolerance = sizeTolerance;
            _treatmentStandardValues = treatmentStandardValues;
            _autoSelectStockLengthsInMaterialCostingScreen = autoSelectStockLengthsInMaterialCostingScreen;
        }

        /// <summary>
        /// Leaves every flag false, every number zero and the treatment list null; these are the
        /// defaults saved when no record exists.
        /// </summary>
        public MaterialsGeneralSettings ()
        {
        }
    }

    /// <summary>
    /// Serialized form of the settings: its public properties are what XmlSerializer writes and
    /// reads, and it applies no clamping.
    /// </summary>
    [Serializable]
    public class MaterialsGeneralSettingsXML
    {
        /// <summary>
        /// Cached once loaded or created, and DoesXMLExist treats a non-null value as proof that
        /// the record exists.
        /// </summary>
        private static MaterialsGeneralSettingsXML _instance;
        [XmlIgnore]
        public static readonly Guid SettingsId = new Guid("{32D78B12-E9AA-4293-BBB6-DAEF2B56645A}"); //Instance Settings Owner

        public static MaterialsGeneralSettingsXML Instance
        {
                get
            {
                 // When no record is stored, a default instance is created and written at once, so
                 // the first UpdateXMLFromSettings saves the record twice, first with defaults and
                 // then with copied values.
                 if (!DoesXMLExist())
                {
                    _instance = new MaterialsGeneralSettingsXML();
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(MaterialsGeneralSettingsXML));
                    LormeNix.Infrastructure.ManagerBC.SettingsManagerBC.Update(SettingsId, LormeNix.Infrastructure.Entity.SettingsOwnerType.System, null, _instance, xmlSerializer);
                }

                return _instance;
            }
        }

        public bool EnforceOddSizeLimits { get; set; }
        public float DepthMaxDecreaseAmount { get; set; }
        public bool DepthMaxDecreaseAllowExceed { get; set; }
        public float DepthMaxDecreasePercent { get; set; }

        public float DepthMaxIncreaseAmount { get; set; }
        public bool DepthMaxIncreaseAllowExceed { get; set; }
        public float DepthMaxIncreasePercent { get; set; }

        public float WidthMaxDecreaseAmount { get; set; }
        public bool WidthMaxDecreaseAllowExceed { get; set; }
        public float WidthMaxDecreasePercent { get; set; }

        public float WidthMaxIncreaseAmount { get; set; }
        public bool WidthMaxIncreaseAllowExceed { get; set; }
        public float WidthMaxIncreasePercent { get; set; }

        public bool IsAssemblyConsiderListAutoManaged { get; set; }
        public float SizeTolerance { get; set; }
        public string[] TreatmentStandardValues { get; set; }

        public bool AutoSelectStockLengthsInMaterialCostingScreen { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild the object.
        /// </summary>
        public MaterialsGeneralSettingsXML ()
        {
        }

        /// <summary>
        /// Queries storage only while nothing is cached, and a successful Get is kept in _instance,
        /// so this check loads the record as a side effect. A null result means no record and
        /// leaves the cache empty, so the next call queries again.
        /// </summary>
        public static bool DoesXMLExist()
        {
            if (_instance != null)
            {
                return true;
            }

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(MaterialsGeneralSettingsXML));
            _instance = (MaterialsGeneralSettingsXML)LormeNix.Infrastructure.ManagerBC.SettingsManagerBC.Get(SettingsId, null, xmlSerializer);

            return _instance != null;
        }
    }
    
    /// <summary>
    /// Both methods work on the two singletons rather than on passed objects.
    /// </summary>
    public static class MaterialsSettingsXMLTransformer
    {
        /// <summary>
        /// Replaces the settings singleton with a new object built from the stored record through
        /// the internal constructor; each argument reads MaterialsGeneralSettingsXML.Instance,
        /// which stays cached after the first read.
        /// </summary>
        public static void BuildSettingsFromXML()
        {
            MaterialsGeneralSettings._instance = new MaterialsGeneralSettings(MaterialsGeneralSettingsXML.Instance.EnforceOddSizeLimits,
                MaterialsGeneralSettingsXML.Instance.DepthMaxDecreaseAmount, MaterialsGeneralSettingsXML.Instance.DepthMaxDecreaseAllowExceed, MaterialsGeneralSettingsXML.Instance.DepthMaxDecreasePercent,
                MaterialsGeneralSettingsXML.Instance.DepthMaxIncreaseAmount, MaterialsGeneralSettingsXML.Instance.DepthMaxIncreaseAllowExceed, MaterialsGeneralSettingsXML.Instance.DepthMaxIncreasePercent,
                MaterialsGeneralSettingsXML.Instance.WidthMaxDecreaseAmount, MaterialsGeneralSettingsXML.Instance.WidthMaxDecreaseAllowExceed, MaterialsGeneralSettingsXML.Instance.WidthMaxDecreasePercent,
                MaterialsGeneralSettingsXML.Instance.WidthMaxIncreaseAmount, MaterialsGeneralSettingsXML.Instance.WidthMaxIncreaseAllowExceed, MaterialsGeneralSettingsXML.Instance.WidthMaxIncreasePercent,
                MaterialsGeneralSettingsXML.Instance.IsAssemblyConsiderListAutoManaged, MaterialsGeneralSettingsXML.Instance.SizeTolerance, MaterialsGeneralSettingsXML.Instance.TreatmentStandardValues,
                MaterialsGeneralSettingsXML.Instance.AutoSelectStockLengthsInMaterialCostingScreen);
        }

        /// <summary>
        /// Copies every setting into the XML mirror and then persists it; reading
        /// MaterialsGeneralSettings.Instance here builds the settings first if they are not yet
        /// loaded.
        /// </summary>
        public static void UpdateXMLFromSettings()
        {
            MaterialsGeneralSettingsXML.Instance.EnforceOddSizeLimits = MaterialsGeneralSettings.Instance.EnforceOddSizeLimits;
            MaterialsGeneralSettingsXML.Instance.DepthMaxDecreaseAmount = MaterialsGeneralSettings.Instance.DepthMaxDecreaseAmount;
            MaterialsGeneralSettingsXML.Instance.DepthMaxDecreaseAllowExceed = MaterialsGeneralSettings.Instance.DepthMaxDecreaseAllowExceed;
            MaterialsGeneralSettingsXML.Instance.DepthMaxDecreasePercent = MaterialsGeneralSettings.Instance.DepthMaxDecreasePercent;

            MaterialsGeneralSettingsXML.Instance.DepthMaxIncreaseAmount = MaterialsGeneralSettings.Instance.DepthMaxIncreaseAmount;
            MaterialsGeneralSettingsXML.Instance.DepthMaxIncreaseAllowExceed = MaterialsGeneralSettings.Instance.DepthMaxIncreaseAllowExceed;
            MaterialsGeneralSettingsXML.Instance.DepthMaxIncreasePercent = MaterialsGeneralSettings.Instance.DepthMaxIncreasePercent;

            MaterialsGeneralSettingsXML.Instance.WidthMaxDecreaseAmount = MaterialsGeneralSettings.Instance.WidthMaxDecreaseAmount;
            MaterialsGeneralSettingsXML.Instance.WidthMaxDecreaseAllowExceed = MaterialsGeneralSettings.Instance.WidthMaxDecreaseAllowExceed;
            MaterialsGeneralSettingsXML.Instance.WidthMaxDecreasePercent = MaterialsGeneralSettings.Instance.WidthMaxDecreasePercent;

            MaterialsGeneralSettingsXML.Instance.WidthMaxIncreaseAmount = MaterialsGeneralSettings.Instance.WidthMaxIncreaseAmount;
            MaterialsGeneralSettingsXML.Instance.WidthMaxIncreaseAllowExceed = MaterialsGeneralSettings.Instance.WidthMaxIncreaseAllowExceed;
            MaterialsGeneralSettingsXML.Instance.WidthMaxIncreasePercent = MaterialsGeneralSettings.Instance.WidthMaxIncreasePercent;

            MaterialsGeneralSettingsXML.Instance.IsAssemblyConsiderListAutoManaged = MaterialsGeneralSettings.Instance.IsAssemblyConsiderListAutoManaged;
            MaterialsGeneralSettingsXML.Instance.SizeTolerance = MaterialsGeneralSettings.Instance.SizeTolerance;
            // The treatment array is assigned by reference, so both objects share one array.
            MaterialsGeneralSettingsXML.Instance.TreatmentStandardValues = MaterialsGeneralSettings.Instance.TreatmentStandardValues;
            MaterialsGeneralSettingsXML.Instance.AutoSelectStockLengthsInMaterialCostingScreen = MaterialsGeneralSettings.Instance.AutoSelectStockLengthsInMaterialCostingScreen;

            // The serializer is built for the XML type, so the stored layout matches what
            // DoesXMLExist reads back with Get.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(MaterialsGeneralSettingsXML));
            LormeNix.Infrastructure.ManagerBC.SettingsManagerBC.Update(MaterialsGeneralSettingsXML.SettingsId, LormeNix.Infrastructure.Entity.SettingsOwnerType.System, null, MaterialsGeneralSettingsXML.Instance, xmlSerializer);
        }
    }

    /// <summary>
    /// A length range described by start, end and step, with no check that start is below end or
    /// that the step is positive.
    /// </summary>
    [Serializable]
    public class StockLengthRangeSettings
    {
        public int StartLength { get; set; }
        public int EndLength { get; set; }
        public int Increment { get; set; }

        public StockLengthRangeSettings(int start, int end, int increment)
        {
            StartLength = start;
            EndLength = end;
            Increment = increment;
        }

        /// <summary>
        /// Parameterless constructor for serializers that rebuild the object by setting its
        /// properties.
        /// </summary>
        public StockLengthRangeSettings()
        {
        }
    }
}
