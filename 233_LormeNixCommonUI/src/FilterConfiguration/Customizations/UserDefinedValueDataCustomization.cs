/*
 * Lets the value column of a user-defined field accept null input when its dynamic metadata
 * declares a Date or Boolean data type.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Common.UI.FilterConfiguration.Customizations
{
    public sealed class UserDefinedValueDataCustomization : IGridColumnDataCustomization
    {
        public void Customize(IBusinessPropertyGridColumnData columnData)
        {
            BusinessPropertyMetadata udfBpm = columnData.Property;
            object dataTypeObject;

            // DynamicMetadata is read as a string-keyed dictionary; a missing DataType key, or a
            // value of another type, leaves the column unchanged.
            if (udfBpm.Id == Metadata.UserDefinedFieldBusinessPropertyValue &&
                ((IDictionary<string, object>)udfBpm.DynamicMetadata).TryGetValue("DataType", out dataTypeObject) &&
                dataTypeObject is DataType)
            {
                DataType dataType = (DataType)dataTypeObject;
                if (dataType == DataType.Date || dataType == DataType.Boolean)
                {
                    columnData.AllowNullInput = true;
                }
            }
        }
    }
}
