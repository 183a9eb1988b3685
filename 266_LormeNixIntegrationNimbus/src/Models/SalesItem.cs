/*
 * A sales item with its own, client and project ids, its reference and the DeleteLocalModelOnSync
 * flag.
 */
using BelvoDex.Gateways.Designer.Client;

namespace LormeNix.Integration.Nimbus.Models
{
    public class SalesItem
    {
        public long Id { get; internal set; }
        public long ClientId { get; internal set; }
        public long ProjectId { get; internal set; }
        public string Reference { get; internal set; }
        public bool DeleteLocalModelOnSync { get; set; }

        /// <summary>
        /// Copies all five fields from the DTO one to one; afterwards only the flag stays publicly
        /// settable.
        /// </summary>
        public static SalesItem FromDto(SalesItemDto dto)
        {
            return new SalesItem
            {
                Id = dto.Id,
                ClientId = dto.ClientId,
                ProjectId = dto.ProjectId,
                Reference = dto.Reference,
                DeleteLocalModelOnSync = dto.DeleteLocalModelOnSync
            };
        }
    }
}
