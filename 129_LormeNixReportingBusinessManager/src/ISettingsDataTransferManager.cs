#region

using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Reporting.BusinessEntities;

#endregion

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    ///     Defines the contract for a settings type manager implementing the conversion of Reporting related settings entities
    ///     from and to XML, in addition to performing the entities merge during import
    /// </summary>
    public interface ISettingsDataTransferManager : ICompositeIdDataTransferManager, IDataTransferManager, IDataManager
    {
        /// <summary>
        /// Tells whether the entity's owner is among the given owners; an empty list gives no owner
        /// to find.
        /// </summary>
        bool IsOwnerDefined(IDataMoverIntegration entity, IEnumerable<IDataMoverIntegration> availableOwners);
    }
}
