/*
 * Handles an add item request by asking the production API to add an item under a parent, then
 * turns the nullable id it returns into a reply with a success flag, an id and the job lock flag.
 */
namespace LormeNix.Management.ProductionIntegration {
    using LormeNix.Management.ProductionIntegration.DTO;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.Client;

    public class AddItemHandler : BaseMessageHandler<AddItemTask, AddItemResult> {
        protected override AddItemResult ProcessMessage(AddItemTask message) {
            AddItemResult result = new AddItemResult();

            var api = ManagementAPIFactory.Create<IManagementProductionAPI>();

            bool isJobLocked;

            long? itemId = api.AddItem(message.ParentId, message.ItemDescription,
                                        message.ItemQuantity, message.ItemUnitPrice, out isJobLocked);

            result.Result = itemId.HasValue;
            // No id gives -1 here, so callers should check Result first; for example a null id
            // yields Result false and ItemId -1.
            result.ItemId = (itemId.HasValue ? itemId.Value : -1);
            result.IsJobLocked = isJobLocked;

            return result;
        }
    }
}
