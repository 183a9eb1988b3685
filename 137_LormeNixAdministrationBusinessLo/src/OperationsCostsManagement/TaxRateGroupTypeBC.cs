/*
 * Gives tax rate group types the standard child-entity behavior with no additions; TaxRateGroupBC
 * resolves it to load a group's types.
 */
namespace LormeNix.Administration.BusinessLogic.OperationsCostsManagement
{
    #region Using Statements

    using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
    using LormeNix.Infrastructure.BC;

    #endregion // Using Statements

    public class TaxRateGroupTypeBC : ChildEntityBC<TaxRateGroupType>
    {
    }
}
