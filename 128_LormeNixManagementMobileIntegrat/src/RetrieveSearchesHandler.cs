/*
 * Builds one list of searches for a user from two calls to the management metadata API: plain
 * searches when the Leaf flag is set, then gadget queries for the filter types mapped from the
 * other flags. ConvertToGadgetFilterType turns the message's SearchType flags into
 * FilterConfiguration flags, and FilterType.None skips the gadget call.
 */
using System.Collections.Generic;
using FilterConfiguration = LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.Management.MobileIntegration.DTO;

namespace LormeNix.Management.MobileIntegration
{
    public class RetrieveSearchesHandler : BaseMobileHandler<GetSearchesMessage, GetSearchesResponse>
    {
        protected override GetSearchesResponse ProcessMessage(GetSearchesMessage query)
        {
            var response = new GetSearchesResponse();
            IManagementMetadataAPI managementAPI = CreateManagementAPI<IManagementMetadataAPI>(response);
            if (managementAPI != null)
            {
                var searches = new List<Search>();
                // Plain searches come first in the array, gadget queries after them.
                var queries = query.SearchesType.HasFlag(SearchType.Leaf);
                if (queries)
                {
                    searches.AddRange(managementAPI.GetSearches(query.UserId, query.BusinessObjMetadataIds));
                }

                var gadgetFilterType = ConvertToGadgetFilterType(query.SearchesType);
                if (gadgetFilterType != FilterConfiguration.FilterType.None)
                {
                    // The Shared flag is passed on to the gadget call, and the gadget type is
                    // always None here.
                    searches.AddRange(managementAPI.GetAvailableGadgetQueriesByUserId(query.UserId, gadgetFilterType,
                     FilterConfiguration.GadgetType.None, query.SearchesType.HasFlag(SearchType.Shared)));
                }

                response.Searches =searches.ToArray();
            }

            return response;
        }

        /// <summary>
        /// Ors one FilterType flag for each matching SearchType flag; Leaf and Shared add nothing.
        /// Example: Leaf|Saved|Portal gives Saved|Gadget, and Leaf alone gives None.
        /// </summary>
        private static FilterConfiguration.FilterType ConvertToGadgetFilterType(SearchType searchType)
        {
            FilterConfiguration.FilterType ret = FilterConfiguration.FilterType.None;

            if (searchType.HasFlag(SearchType.Layout))
            {
                ret |= FilterConfiguration.FilterType.Layout;
            }

            if (searchType.HasFlag(SearchType.Saved))
            {
                ret |= FilterConfiguration.FilterType.Saved;
            }
            if (searchType.HasFlag(SearchType.Custom))
            {
                ret |= FilterConfiguration.FilterType.Custom;
            }

            if (searchType.HasFlag(SearchType.Prism))
            {
                ret |= FilterConfiguration.FilterType.Prism;
            }

            // Portal and Gadget both map to FilterType.Gadget.
            if (searchType.HasFlag(SearchType.Portal) || searchType.HasFlag(SearchType.Gadget))
            {
                ret |= FilterConfiguration.FilterType.Gadget;
            }

            return ret;
        }
    }
}
