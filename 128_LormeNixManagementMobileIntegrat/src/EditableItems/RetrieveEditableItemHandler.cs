/*
 * Returns the lookup values of one editable field through the management metadata API; any
 * failure, including one while creating the API, is logged and returned as an error with an empty
 * value list.
 */
using System;
using System.Diagnostics;
using LormeNix.Foundation.Core.Logging;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.Management.MobileIntegration.DTO.EditableItems;
using LormeNix.MessengerService.Client;

namespace LormeNix.Management.MobileIntegration.EditableItems
{
    public class RetrieveEditableItemHandler : BaseMobileHandler<GetEditableItemMessage, GetEditableItemResponse>
    {
        protected override GetEditableItemResponse ProcessMessage(GetEditableItemMessage msg)
        {
            var response = new GetEditableItemResponse();
            try
            {

                IManagementMetadataAPI managementAPI = CreateManagementAPI<IManagementMetadataAPI>(response);
                if (managementAPI != null)
                {
                    response.LookupValues = managementAPI.GetLookupValues(msg.UserId, msg.Owner, msg.Item);
                }
            }
            catch (Exception e)
            {
                EventLogUtils.WriteLormeNixEntry(e.ToString(), EventLogEntryType.Error);
                response.Errors = new[] { e.Message };
                // Gives clients an empty list instead of null on failure; without a license the
                // list stays null and only the license error is set.
                response.LookupValues = new string[0];
            }
            return response;
        }
    }
}
