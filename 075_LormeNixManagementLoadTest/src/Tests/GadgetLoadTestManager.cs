/*
 * Re-runs the dashboard queries of the currently logged-in user. For each gadget that user has
 * selected, the gadget's query model is serialized together with its filter content and then
 * executed through the query manager.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Management.LoadTest.Tests
{
    internal class GadgetLoadTestManager
    {
        public void RefreshDashboard()
        {

            ParseXmlOutParameters parseOuts = default(ParseXmlOutParameters);
            foreach (UserSelectedGadget gadget in ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>().GetAllByUser(LogonAPI.Instance.CurrentlyLoggedInUserId))
            {
                // Alternate content is used when it is not null, empty or whitespace; otherwise
                // the query model's main content is parsed. The parseOuts filled here go to the
                // search for the same gadget.
                string serializedQuery = MetadataParser.ParseXML(!string.IsNullOrWhiteSpace(gadget.QueryModel.AlternateContent) ? gadget.QueryModel.AlternateContent : gadget.QueryModel.Content, gadget.QueryModel.BusinessObjectMetadata, true, out parseOuts, false, gadget.FilterContent, true, true, gadget.QueryModel.IncludeHistory, false);
                ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(serializedQuery, parseOuts);
            }
        }
    }
}
