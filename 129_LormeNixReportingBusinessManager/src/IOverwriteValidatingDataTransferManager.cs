#region

using LormeNix.Common.BusinessEntities;
using LormeNix.Reporting.BusinessEntities;

#endregion

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    ///     Defines the contract for a manager implementing the conversion of Reporting related entities from and to XML, valid
    ///     for conflict resolution type overwrite, in addition to performing the entities merge during import
    /// </summary>
    public interface IOverwriteValidatingDataTransferManager : IDataTransferManager, IDataManager
    {
        /// <summary>
        /// Says whether this entity may be replaced when a conflict is resolved by overwriting an
        /// existing target.
        /// </summary>
        bool IsOverwriteValid(IDataMoverIntegration entity);
    }
}
