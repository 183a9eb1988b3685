/*
 * Runs a search through the management metadata API and returns one page of its rows. Paging
 * arguments are checked before the try, so those ArgumentExceptions escape instead of becoming
 * response errors, while API failures yield null Results plus the message.
 */
using System;
using LormeNix.Management.MobileIntegration.DTO;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Metadata;

namespace LormeNix.Management.MobileIntegration
{
    public class SearchHandler : BaseMobileHandler<SearchMessage, SearchResponse>
    {
        protected override SearchResponse ProcessMessage(SearchMessage query)
        {
            if (query.Index < 0)
            {
                throw new ArgumentException("Index cannot be less than 0.");
            }
            if (query.MaxResults < 1)
            {
                throw new ArgumentException("MaxResults must be greater than 0.");
            }

            var response = new SearchResponse();
            try
            {
                IManagementMetadataAPI managementAPI = CreateManagementAPI<IManagementMetadataAPI>(response);
                if (managementAPI != null)
                {
                    var searchResult = managementAPI.ExecuteSearch(query.UserId, //userId to getsearchConfigs
                        query.SearchId, query.SearchText, query.OwnerDbId, query.QueryFilters);

                    // A missing result or table skips paging and conversion, and the result is
                    // returned as is with ActualTotalResults 0.
                    if (searchResult?.Table != null)
                    {
                        var table = searchResult.Table;
                        // Counted before slicing, so it is the full row count.
                        response.ActualTotalResults = table.Rows.Count;

                        //Slice up the table to deliver the requested portion.
                        if (table.Rows.Count > query.MaxResults)
                        {
                            var newTable = table.Clone(); //copy the schema.
                            // Example: Index 2, MaxResults 15 and 40 rows give start 30 and end
                            // 40, so rows 30 to 39 are copied; a start past the last row copies
                            // none. A table of at most MaxResults rows is returned whole.
                            int start = query.Index * query.MaxResults;
                            int end = Math.Min(start + query.MaxResults, table.Rows.Count);
                            for (int i = start; i < end; i++)
                            {
                                newTable.Rows.Add(table.Rows[i].ItemArray);
                            }
                            searchResult.Table = newTable;
                        }

                        // Runs after slicing, so only the returned rows are converted to display
                        // values.
                        managementAPI.ConvertInternalValuesToDisplay(searchResult.Table, searchResult.Fields);
                    }

                    response.Results = searchResult;
                }
            }
            catch (Exception ex)
            {
                response.Results = null;
                response.Errors = new[] { ex.Message };
            }

            return response;
        }
    }
}
