using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    /// <summary>
    /// Wrapper for a supplier group; all behaviour comes from GroupWrapper.
    /// </summary>
    public class SupplierGroupWrapper : GroupWrapper
    {
        #region Constructor

        /// <summary>
        /// Initialize an Instance of SupplierGroupWrapper
        /// </summary>
        public SupplierGroupWrapper()
            :base()
        {
        }

        /// <summary>
        /// Initialize an Instance of SupplierGroupWrapper
        /// </summary>
        public SupplierGroupWrapper(Group group, Guid facilityId, string auditDescription)
            : base(group,facilityId, auditDescription)
        {
        }

        #endregion
    }
}
