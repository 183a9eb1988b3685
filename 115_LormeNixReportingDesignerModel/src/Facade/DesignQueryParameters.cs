/*
 * Exposes a query's engine QueryParameters items as an observable collection named
 * "QueryParameters", with CreateItem supplying a DesignQueryParameter wrapper for each engine
 * parameter.
 */
using System;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	/// <summary>
	/// An object that represents the parameters of a data set query
	/// </summary>
	[Serializable]
	internal class DesignQueryParameters : ObservableFacadeCollection<DesignQueryParameter, LormeNix.Reporting.ReportEngine.Core.QueryParameter>
	{
		private LormeNix.Reporting.ReportEngine.Core.QueryParameters _rdlQueryParameters;

		internal DesignQueryParameters(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.QueryParameters rdlQueryParameters) :
			base("QueryParameters", parent, rdlQueryParameters.Items)
		{
			_rdlQueryParameters = rdlQueryParameters;
		}

		override protected internal DesignQueryParameter CreateItem(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.QueryParameter rdlItem)
		{
			return new DesignQueryParameter(parent, rdlItem);
		}
	}
}
