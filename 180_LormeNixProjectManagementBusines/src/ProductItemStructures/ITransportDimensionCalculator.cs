/*
 * Contract for computing a transport height and a transport length from a sequence of component
 * members.
 */
using System.Collections.Generic;

using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    public interface ITransportDimensionCalculator
    {
        double GetTransportHeight(IEnumerable<IComponentMember> geometry);

        double GetTransportLength(IEnumerable<IComponentMember> geometry);
    }
}
