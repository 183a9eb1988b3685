/*
 * Writes a new value to one editable field through the management metadata API and reports whether
 * it succeeded. The editable check runs before the API is created, and every exception, including
 * that check, is logged, put into Errors and sets Result to false.
 */
using System;
using System.Diagnostics;
using LormeNix.Foundation.Core.Logging;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.Management.MobileIntegration.DTO.EditableItems;
using LormeNix.MessengerService.Client;

namespace LormeNix.Management.MobileIntegration.EditableItems
{
    public class SetEditableItemHandler : BaseMobileHandler<SetEditableItemMessage, SetEditableItemResponse>
    {
        protected override SetEditableItemResponse ProcessMessage(SetEditableItemMessage msg)
        {
            var response = new SetEditableItemResponse();
            try
            {
                var item = msg.Item;
                // A null or read-only item throws here, so the catch below reports it like any
                // other failure.
                if (item == null || !item.IsEditable)
                {
                    throw new Exception("Item is not editable.");
                }

                IManagementMetadataAPI managementAPI = CreateManagementAPI<IManagementMetadataAPI>(response);
                if (managementAPI != null)
                {
                    response.Result = managementAPI.SetEditableItem(msg.UserId, msg.Owner, item,
                        msg.NewValue, out string errorString, msg.Recost, true);
                    // A non-blank error from the API replaces any earlier errors while Result
                    // keeps the API's value.
                    if (!string.IsNullOrWhiteSpace(errorString))
                    {
                        response.Errors = new[] { errorString };
                    }
                }
            }
            catch (Exception e)
            {
                EventLogUtils.WriteLormeNixEntry(e.ToString(), EventLogEntryType.Error);
                response.Errors = new[] { e.Message };
                response.Result = false;
            }
            return response;
        }
    }
}
