using System;
using System.Data;
using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The values a variable's value column may take: for a variable (the constant the column's
    /// dynamic id names) of the selection list kind, the active items of its selection list
    /// category in their order, as a table with Id and Value columns; null for the other variables,
    /// whose values are typed.
    /// </summary>
    public class VariableValueLookupValuesProvider : IBusinessPropertyLookupValuesProvider
    {
        public object GetLookupValues(BusinessPropertyMetadata property)
        {
            if (property == null || !Guid.TryParse(property.DynamicId, out Guid constantId))
            {
                return null;
            }

            Constant constant = ManagerBCMapper.Instance.GetManagerBC<ConstantManagerBC, Constant>().Get(constantId);
            if (constant == null || constant.DataType != DataType.SelectionList || !constant.SelectionListCategoryId.HasValue)
            {
                return null;
            }

            var table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("Value", typeof(string));
            foreach (var item in ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(constant.SelectionListCategoryId.Value, true).OrderBy(item => item.ItemOrder))
            {
                table.Rows.Add(item.Id, item.Value);
            }

            return table;
        }
    }
}
