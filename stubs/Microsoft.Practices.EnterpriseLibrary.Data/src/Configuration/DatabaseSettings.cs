// Stand-in for Enterprise Library's Data block settings section ("dataConfiguration"): names the
// connection string that a database is made from when no name is given.
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Configuration
{
    /// <summary>The "dataConfiguration" section: which connection string is the default database.</summary>
    public class DatabaseSettings : ConfigurationSection
    {
        private const string _defaultDatabaseProperty = "defaultDatabase";

        [ConfigurationProperty(_defaultDatabaseProperty, IsRequired = false)]
        public string DefaultDatabase
        {
            get { return (string)this[_defaultDatabaseProperty]; }
            set { this[_defaultDatabaseProperty] = value; }
        }
    }
}
