/*
 * Reports the production API's boolean outcome for setting or clearing an item's tracking point;
 * the set and clear handlers both use it.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System.Runtime.Serialization;

    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class UpdateProductionTrackingPointResult : Response {
        [DataMember]
        public bool Result { get; set; }
    }
}
