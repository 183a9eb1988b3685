/*
 * Audit integration for structures. It holds an AuditManager and an audit StructureWrapper, checks
 * the lock status of a model file for a job number, and refreshes a structure's file locations;
 * both checks return lists of BrokenRule.
 */
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Service for integrating audit with Structure entities within the application framework
    /// </summary>
    public interface IAuditStructureService
    {
        #region Properties

        AuditManager AuditManager { get; set; }

        StructureWrapper AuditStructureWrapper { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// addCorrectiveMessage defaults to true.
        /// </summary>
        IList<BrokenRule> GetModelLockStatus(string modelFilePath, string jobNumber, bool addCorrectiveMessage = true);

        IList<BrokenRule> RefreshFileLocations(Structure structure);
        #endregion
    }
}
