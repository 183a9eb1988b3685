/*
 * Two-phase contract: TrySum for each entity of type T, then SetTotal writes the result.
 */
using LormeNix.Integration.Nimbus.PamirModels;

namespace LormeNix.Integration.Nimbus.Export.DesignSummary
{
    internal interface IModelDesignPropertyCalculator<in T>
    {
        void TrySum(T entity);
        void SetTotal(ModelDesignPropertyAdapter designPropertyAdapter);
    }
}
