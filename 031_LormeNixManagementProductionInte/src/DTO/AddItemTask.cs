/*
 * Carries an add item request: the parent id plus the new item's description, quantity and unit
 * price, all passed unchanged to the production API's AddItem.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System.Runtime.Serialization;

    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class AddItemTask : Message {
        [DataMember]
        public long ParentId { get; set; }

        [DataMember]
        public string ItemDescription { get; set; }

        [DataMember]
        public int ItemQuantity { get; set; }

        [DataMember]
        public decimal ItemUnitPrice { get; set; }
    }
}
