/*
 * Keeps a DesignStaticRow facade for each StaticRow in a StaticRows definition's Items list. The
 * base collection calls CreateItem to wrap each report-definition row under the given parent.
 */
using System;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	[Serializable]
	internal class DesignStaticRows : ObservableFacadeCollection<DesignStaticRow, StaticRow>
	{
		private StaticRows _rdlStaticRows;

		#region Ctor
		internal DesignStaticRows(BaseDesignItem parent, StaticRows rdlStaticRows)
			: base("StaticRows", parent, rdlStaticRows.Items)
		{
			_rdlStaticRows = rdlStaticRows;
		}
		#endregion

		#region Abstract method implementation

		protected internal override DesignStaticRow CreateItem(BaseDesignItem parent, StaticRow rdlItem)
		{
			return new DesignStaticRow(parent, rdlItem);
		}


		#endregion
	}
}
