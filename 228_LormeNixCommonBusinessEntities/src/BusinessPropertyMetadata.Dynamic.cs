using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Common.BusinessEntities
{
    public partial class BusinessPropertyMetadata
    {
        /// <summary>
        /// A copy of this property for one item of dynamic data (a tracking point, a user-defined
        /// field, …): the same column read for that item, named after it.
        /// </summary>
        public BusinessPropertyMetadata CreateDynamicCopy(DynamicData dynamicData)
        {
            var copy = (BusinessPropertyMetadata)MemberwiseClone();
            copy.DynamicId = dynamicData.DynamicId;
            copy.DynamicName = dynamicData.Name;
            copy.DynamicDataBusinessObjectType = dynamicData.DynamicDataBusinessObjectType;
            copy._userDefinedFieldDataType = (dynamicData as UserDefinedDynamicData)?.DynamicDataType;
            return copy;
        }

        private LormeNix.Common.BusinessEntities.DataType? _userDefinedFieldDataType;

        /// <summary>
        /// Whether the property is a user-defined field's column whose values hold a time of day
        /// as well as a date (a field of the date and time type), so they are not cut to the date.
        /// </summary>
        public bool IsUDFTime
        {
            get { return _userDefinedFieldDataType == LormeNix.Common.BusinessEntities.DataType.DateTime; }
        }
    }
}
