/*
 * Observable collection facade over the Items of an RDL StaticColumns element. It is named
 * "StaticColumns" and wraps each StaticColumn in a DesignStaticColumn under the given parent.
 */
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using System;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]
    class DesignStaticColumns : ObservableFacadeCollection<DesignStaticColumn, StaticColumn>
    {
        #region Member variables

        private StaticColumns _rdlStaticColumns;
        #endregion

        internal DesignStaticColumns(BaseDesignItem parent, StaticColumns rdlStaticColumns) : base("StaticColumns", parent, rdlStaticColumns.Items)
        {
            _rdlStaticColumns = rdlStaticColumns;
        }

        protected internal override DesignStaticColumn CreateItem(BaseDesignItem parent, StaticColumn rdlItem)
        {
            return new DesignStaticColumn(parent, rdlItem);
        }
    }
}
