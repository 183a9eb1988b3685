/*
 * Optional links to a labor cost scheme, a cutting sort and a work station.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    public interface IProductionDetail
    {
        Guid? LaborCostSchemesId { get; set; }
        Guid? CuttingSortsId { get; set; }
        Guid? WorkStationsId { get; set; }
    }
}
