/*
 * Describes a user-defined dynamic field by adding a data type, an optional scale and a minimum
 * and maximum range to the base dynamic data. These four values are readonly and exposed through
 * getters only, so they are fixed at construction, while the inherited name, id and object types
 * stay settable.
 */
namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    public class UserDefinedDynamicData : DynamicData
    {
        #region Fields
        private readonly DataType _dynamicDataType;
        /// <summary>
        /// This is null when the constructor received no scale.
        /// </summary>
        private readonly int? _scale;
        /// <summary>
        /// Both bounds are kept as the strings given. They are not parsed here, and nothing checks
        /// that the minimum is below the maximum.
        /// </summary>
        private readonly string _minRange;
        private readonly string _maxRange;
        #endregion

        #region Constructor
        /// <summary>
        /// Initialises a new instance of the <see cref="UserDefinedDynamicData"/> class
        /// </summary>
        public UserDefinedDynamicData(CommonBusinessObjectType dynamicDataForObjectType,
            CommonBusinessObjectType dynamicDataBusinessObjectType, string dynamicId, 
            string name, DataType dynamicDataType, int? scale,
            string minRange, string maxRange)
            : base(dynamicDataForObjectType, dynamicDataBusinessObjectType, dynamicId, name)
        {
            _dynamicDataType = dynamicDataType;
            _scale = scale;
            _minRange = minRange;
            _maxRange = maxRange;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets DynamicDataType
        /// </summary>
        public DataType DynamicDataType
        {
            get { return _dynamicDataType; }
        }

        /// <summary>
        /// Gets Scale
        /// </summary>
        public int? Scale
        {
            get { return _scale; }
        }

        /// <summary>
        /// Gets MinRange
        /// </summary>
        public string MinRange
        {
            get { return _minRange; }
        }

        /// <summary>
        /// Gets MaxRange
        /// </summary>
        public string MaxRange
        {
            get { return _maxRange; }
        }
        #endregion Properties
    }
}
