/*
 * Wraps one Business. GetBlock returns its block provider without a transaction, and GetFacilities
 * lists facility providers within one.
 */
using System.Collections.Generic;
using LormeNix.Materials.Common;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface IBusinessProvider : IProvider
    {
        #region Public Properties

        Business Business { get; }

        #endregion

        #region Other Public Methods

        IBlockProvider GetBlock();

        List<IFacilityProvider> GetFacilities(ITransactionProvider transaction);

        #endregion
    }
}
