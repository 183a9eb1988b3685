/*
 * Registers a lowest-priority Management-area upgrader that depends on the same two initializers
 * as DataUpgrader. Its upgrade step performs no work.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.ProjectManagement.BusinessManagers;
using INIT2 = LormeNix.Administration.BusinessManagers.Initializer;
using INIT1 = LormeNix.ProjectManagement.BusinessManagers.Initializer;
using LormeNix.Management.Data.Updater.Properties;

namespace LormeNix.Management.Data.Updater
{
    public sealed class RegionalDataUpgrader : IDataUpgrader
    {
        #region Properties

        public DataUpgraderArea Area { get { return DataUpgraderArea.Management; } }
        public DataUpgraderPriority Priority { get { return DataUpgraderPriority.Lowest; } }
        public string Description { get { return Properties.Resources.RegionalDataUpgrader_Description; } }
        public IEnumerable<Type> InitializerDependencies { get { return new Type[] { typeof(INIT2), typeof(INIT1) }; } }

        #endregion

        #region Methods

        /// <summary>
        /// Leaves the context and sysInfo untouched and returns at once, so running it changes no
        /// data.
        /// </summary>
        public void ExecuteUpgrade(IDataContext context, SysInfo sysInfo)
        {
        }

        #endregion
    }
}
