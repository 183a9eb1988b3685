using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Scheduling
{
    public partial class CalendarManagerBC
    {
        /// <summary>
        /// The attributes of a calendar's work order template, one for each property it selects
        /// and in the template's order (the order in which the scheduled entities' attribute values
        /// are read, so that attribute i shows value i). A property with a dynamic id (a tracking
        /// point's or a user defined field's) carries that id; a user defined field's column kind
        /// and selection list come from the field. No template gives no attributes. The facility
        /// does not change the template's columns.
        /// </summary>
        public static IList<AttributeNamesData> GetAttributeNameFromWorkOrderTemplate(string workOrderTemplate, Guid facilityId)
        {
            var attributes = new List<AttributeNamesData>();
            if (string.IsNullOrWhiteSpace(workOrderTemplate))
            {
                return attributes;
            }

            QueryPacket packet = MetadataParser.GetPacketFromXML(workOrderTemplate, false);
            foreach (QueryProperty queryProperty in packet.QueryProperties.Where(qp => qp.IsSelected && qp.BusinessProperty is BusinessPropertyMetadata))
            {
                var property = (BusinessPropertyMetadata)queryProperty.BusinessProperty;
                Guid dynamicId;
                bool hasDynamicId = Guid.TryParse(property.DynamicId, out dynamicId);

                DataType userDefinedDataType;
                bool isUserDefined = property.TryGetDynamicMetadata(BusinessPropertyMetadata.DataTypeKey, out userDefinedDataType);

                Guid selectionListCategoryId = Guid.Empty;
                if (isUserDefined && hasDynamicId && userDefinedDataType == DataType.SelectionList)
                {
                    UserDefinedField field = ManagerBCMapper.Instance.GetManagerBC<UserDefinedFieldManagerBC, UserDefinedField>().Get(dynamicId, null, false);
                    selectionListCategoryId = field?.SelectionListCategoryId ?? Guid.Empty;
                }

                string name = !string.IsNullOrEmpty(queryProperty.Alias) ? queryProperty.Alias
                    : !string.IsNullOrEmpty(property.DynamicName) ? property.DynamicName : property.Name;

                attributes.Add(new AttributeNamesData(
                    name,
                    property,
                    isUserDefined ? ToDetailColumnDataType(userDefinedDataType, selectionListCategoryId) : ToDetailColumnDataType(property),
                    selectionListCategoryId,
                    isUserDefined && hasDynamicId ? dynamicId : Guid.Empty,
                    hasDynamicId ? new List<Guid> { dynamicId } : new List<Guid>(),
                    queryProperty.IsEditable && property.IsEditable));
            }

            return attributes;
        }

        /// <summary>The column kind of a user defined field's data type.</summary>
        private static DetailColumnDataType ToDetailColumnDataType(DataType dataType, Guid selectionListCategoryId)
        {
            switch (dataType)
            {
                case DataType.Date:
                case DataType.DateTime:
                    return DetailColumnDataType.Date;
                case DataType.Boolean:
                    return DetailColumnDataType.Checkbox;
                case DataType.SelectionList:
                    // The items of the field's own selection list.
                    return selectionListCategoryId != Guid.Empty ? DetailColumnDataType.FacilityCodeList : DetailColumnDataType.List;
                case DataType.Employee:
                    return DetailColumnDataType.Employee;
                case DataType.Numeric:
                case DataType.Int:
                case DataType.Decimal:
                case DataType.Int16:
                case DataType.Currency:
                case DataType.Percentage:
                case DataType.WholeNumberPercent:
                case DataType.Length:
                case DataType.PositiveDecimal:
                case DataType.PositiveInteger:
                    return DetailColumnDataType.SpinnerControl;
                case DataType.Text:
                case DataType.TextArea:
                    return DetailColumnDataType.Text;
                default:
                    return DetailColumnDataType.Property;
            }
        }

        /// <summary>The column kind of a plain property: by its type, else the property's own editor.</summary>
        private static DetailColumnDataType ToDetailColumnDataType(BusinessPropertyMetadata property)
        {
            if (property.IsDate && !property.IsTime)
            {
                return DetailColumnDataType.Date;
            }

            if (property.IsBool)
            {
                return DetailColumnDataType.TrueFalse;
            }

            return property.DataType == typeof(string) ? DetailColumnDataType.Text : DetailColumnDataType.Property;
        }
    }
}
