/*
 * A designer collection of data value wrappers over the items of a report's data values, producing
 * one DesignDataValue for each underlying item through CreateItem.
 */
using LormeNix.Reporting.ReportEngine.Core;
using System;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]
    internal class DesignDataValues
        : ObservableFacadeCollection<DesignDataValue, DataValue>
    {
        /// <summary>
        /// Keeps the whole DataValues object; the base collection receives only its Items.
        /// </summary>
        DataValues _rdlDataValues;

        internal DesignDataValues(BaseDesignItem parent, DataValues rdlDataValues)
            : base("DataValues", parent, rdlDataValues.Items)
        {
            _rdlDataValues = rdlDataValues;
        }

        protected internal override DesignDataValue CreateItem(BaseDesignItem parent, DataValue rdlItem)
        {
            return new DesignDataValue(parent, rdlItem);
        }
    }
}
