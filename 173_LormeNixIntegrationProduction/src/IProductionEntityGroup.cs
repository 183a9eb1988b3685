/*
 * Pairs a workstation's identifier, name and type with the sequence of production entities grouped
 * under it.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.Production
{
    public interface IProductionEntityGroup
    {
         Guid WorkstationId { get; }
         string WorkstationName { get; }
         string WorkstationType { get; }
         IEnumerable<IProductionEntity> Entities { get; }
    }
}
