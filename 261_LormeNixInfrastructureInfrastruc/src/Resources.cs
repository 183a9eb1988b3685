using System;
using System.Collections.Generic;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.InfrastructureAPI
{
    /// <summary>
    /// Defines the area a data upgrader belongs to.
    /// </summary>
    /// <remarks>
    /// Do not alter the numbering because changing it will break versioning.
    /// Add a new area to the end of the enum with a new number.
    /// </remarks>
    public enum DataUpgraderArea
    {
        /// <summary>
        /// Used for upgraders that do not belong to any manufacturing area.
        /// </summary>
        Infrastructure = 0,

        /// <summary>
        /// Used for upgraders that belong to the Materials area.
        /// </summary>
        Materials = 1,

        /// <summary>
        /// Used for upgraders that belong to the LormeNix Common Data area.
        /// </summary>
        LormeNixCommon = 2,

        /// <summary>
        /// Used for upgraders that belong to the Reporting area.
        /// </summary>
        Reporting = 3,

        /// <summary>
        /// Used for upgraders that belong to the regional application components area.
        /// </summary>
        AppComponentRegional = 4,

        /// <summary>
        /// Used for upgraders that belong to the Production area.
        /// </summary>
        Production = 5,

        /// <summary>
        /// Used for upgraders that belong to the Structure area.
        /// </summary>
        Structure = 6,

        /// <summary>
        /// Used for upgraders that belong to the Engineering area.
        /// </summary>
        Engineering = 7,

        /// <summary>
        /// Used for upgraders that belong to the Management area.
        /// </summary>
        Management = 8
    }

    /// <summary>
    /// Defines the priority with which a data upgrader is executed.
    /// </summary>
    /// <remarks>
    /// Do not alter the numbering because changing it will break versioning.
    /// Add a new type to the end of the enum with a new number.
    /// </remarks>
    public enum DataUpgraderPriority
    {
        /// <summary>
        /// Do not upgrade.
        /// </summary>
        None = 0,

        /// <summary>
        /// Do the upgrade but do it last.
        /// </summary>
        Lowest = 1,

        /// <summary>
        /// Do the upgrade but do it last.
        /// </summary>
        Low = 1,

        /// <summary>
        /// Do the upgrade in the normal order.
        /// </summary>
        Normal = 101,

        /// <summary>
        /// Do the upgrade but do it first.
        /// </summary>
        High = 201,

        /// <summary>
        /// Do the upgrade but do it first.
        /// </summary>
        Highest = 300,

    }

    /// <summary>
    /// The value is the SQL Server major version number (13 for 2016), not a sequence number.
    /// </summary>
    public enum DatabaseManagementSystemVersion
    {
        /// <summary>
        /// SQL Server 2016
        /// </summary>
        SQLServer2016 = 13
    }

    /// <summary>
    /// Interface for the data upgrade functions.
    /// </summary>
    public interface IDataUpgrader
    {
        /// <summary>
        /// Gets the description of the upgrade.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the area.
        /// </summary>
        /// <value>
        /// The area.
        /// </value>
        DataUpgraderArea Area { get; }

        /// <summary>
        /// Gets a value indicating whether to upgrade the specified area first. 
        /// </summary>
        /// <value>
        /// The process order.
        /// </value>
        DataUpgraderPriority Priority { get; }

        /// <summary>
        /// Gets the initializers the upgrade depends on.
        /// </summary>
        IEnumerable<Type> InitializerDependencies { get;}

        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        void ExecuteUpgrade(IDataContext context, SysInfo sysInfo);
    }
}
