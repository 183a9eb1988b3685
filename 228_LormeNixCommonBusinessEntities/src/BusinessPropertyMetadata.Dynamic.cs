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
            return copy;
        }
    }
}
