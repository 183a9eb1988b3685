/*
 * Pairs one sales status id with its description text.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class ProjectSalesStatusDTO : IProjectSalesStatusDTO
    {
        public string Description { get; set; }
        public int SalesStatusId { get; set; }       
    }
}
