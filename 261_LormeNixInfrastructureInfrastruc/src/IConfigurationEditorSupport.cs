using System.Collections.Generic;
using LormeNix.Foundation.Units.Configuration;

namespace LormeNix.Infrastructure.InfrastructureAPI
{
    /// <summary>
    /// What the configuration editor asks of the suite about a configuration's database: whether it
    /// is reached and current, and its system unit scheme (ConfigurationEditorSupport).
    /// </summary>
    public interface IConfigurationEditorSupport
    {
        bool CacheConnectionStatuses { get; set; }

        IEnumerable<UnitSchemeInfo> GetUnitSchemes();

        DbConnectionStatus GetConnectionStatus(string dbConnectionString);

        UnitSchemeInfo GetCurrentUnitScheme(string dbConnectionString);

        bool SetCurrentUnitScheme(string dbConnectionString, string unitScheme);

        void Initialize();

        void Reset();
    }

    /// <summary>
    /// The state of a configuration's database as the configuration editor shows it.
    /// </summary>
    public enum DbConnectionStatus
    {
        /// <summary>Reached, and its version fits the product.</summary>
        Connected,

        /// <summary>Reached, but its version or dataset does not fit the product.</summary>
        CommunicationsProblem,

        /// <summary>Not reached.</summary>
        ConnectionFailed
    }
}
