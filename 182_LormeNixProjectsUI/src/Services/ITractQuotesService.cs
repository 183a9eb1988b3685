/*
 * Builds DataTable sources for tract projects and quotes. GetDataSource and LoadTractQuotesDetails
 * both take a caller-owned dictionary of TractQuote keyed by long.
 */
using System.Collections.Generic;
using System.Data;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Services
{
	public interface ITractQuotesService
	{
		DataTable CreateDataTableFromTractProject(Project tractProject, bool getQuoteProject = false);

		/// <summary>
		/// isEditable defaults to true, and getQuoteProject above defaults to false.
		/// </summary>
		DataTable GetDataSource(QueryPacket queryPacket, Project quoteProject,
			Dictionary<long, TractQuote> tractQuoteDetails, bool isEditable = true);

		void SetQueryFilters(QueryPacket queryPacket, Project quoteProject);

		void LoadTractQuotesDetails(Project quoteProject, Dictionary<long, TractQuote> tractQuoteDetails);
	}
}
