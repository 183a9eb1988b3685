namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Describes an extra data field by the object type it belongs to, the type of its data and an
    /// id string.
    /// </summary>
    public class DynamicData
    {
        #region Fields
        /// <summary>
        /// DynamicId is a string, and QueryProperty copies it into the DynamicId attribute of the
        /// XML.
        /// </summary>
        private string _dynamicId;
        private string _name;
        private CommonBusinessObjectType _dynamicDataForObjectType;
        private CommonBusinessObjectType _dynamicDataBusinessObjectType;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets or sets name
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the type of business object that the dynamic data is for
        /// </summary>
        public CommonBusinessObjectType DynamicDataForObjectType
        {
            get { return _dynamicDataForObjectType; }
            set { _dynamicDataForObjectType = value; }
        }

        /// <summary>
        /// Gets or sets the id of the dynamic data
        /// </summary>
        public string DynamicId
        {
            get { return _dynamicId; }
            set { _dynamicId = value; }
        }

        /// <summary>
        /// Gets or sets the business object of the dynamic data
        /// </summary>
        public CommonBusinessObjectType DynamicDataBusinessObjectType
        {
            get { return _dynamicDataBusinessObjectType; }
            set { _dynamicDataBusinessObjectType = value; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Initialises a new instance of the <see cref="DynamicData"/> class
        /// </summary>
        public DynamicData(CommonBusinessObjectType dynamicDataForObjectType, CommonBusinessObjectType dynamicDataBusinessObjectType, string dynamicId, string name)
        {
            _dynamicDataForObjectType = dynamicDataForObjectType;
            _dynamicDataBusinessObjectType = dynamicDataBusinessObjectType;
            _dynamicId = dynamicId;
            _name = name;
        }
        #endregion Constructors
    }
}
