/*
 * Has no fields; receiving it is enough to ask for the production job searches.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System.Runtime.Serialization;

    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class ProductionJobSearchesQuery : Message {
    }
}
