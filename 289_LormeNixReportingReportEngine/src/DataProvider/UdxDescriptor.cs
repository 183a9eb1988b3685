namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// This class is instantiated to hold user specified UDX (User Data Extension) 
    /// information which is used by the command line report engine.
    /// </summary>
    public class UdxDescriptor
    {
        private string _name;
        private string _displayName;
        private string _description;
        private string _connectionString;
        private UdxProviderOverride _providerOverride;

        //  Query to get the list of tables in the user data base (optional)
        private string _tablesQuery;

        //  A format string for querying the columns of a give table in the user database
        private string _columnsQueryFormat;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">User specifed Name of the UDX</param>
        /// <param name="displayName">User Specified Display of the UDX</param>
        /// <param name="description">User Specified Description of the UDX</param>
        /// <param name="connectionString">User Specified Connection string of the user database that contains the UDX</param>
        public UdxDescriptor(string name, string displayName, string description, string connectionString)
            : this(name, displayName, description, connectionString, UdxProviderOverride.None, null, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">User specifed Name of the UDX</param>
        /// <param name="displayName">User Specified Display Name of the UDX</param>
        /// <param name="description">User Specified Description of the UDX</param>
        /// <param name="connectionString">User Specified Connection string of the user database that contains the UDX</param>
        /// <param name="providerOverride">User Specified overide of the Output_Provider.mdb</param>
        /// <param name="tablesQuery">User Specified Table query</param>
        /// <param name="columnsQueryFormat">User Specified Column query format</param>
        public UdxDescriptor(string name, string displayName, string description, string connectionString, UdxProviderOverride providerOverride, string tablesQuery, string columnsQueryFormat)
        {
            _name = name;
            // A blank display name falls back to the name.
            if (string.IsNullOrWhiteSpace(displayName))
                _displayName = name;
            else
                _displayName = displayName;
            _description = description;
            _connectionString = connectionString;
            _providerOverride = providerOverride;
            _tablesQuery = tablesQuery;
            _columnsQueryFormat = columnsQueryFormat;
        }

        /// <summary>
        /// Gets the name of user specified UDX
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// User specified UDX display name
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// User specified UDX description
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Get or sets the connection string of the user specified UDX
        /// </summary>
        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        /// <summary>
        /// User specified Output_Provider.mdb Override.
        /// </summary>
        public UdxProviderOverride ProviderOverride
        {
            get { return _providerOverride; }
            set { _providerOverride = value; }
        }

        /// <summary>
        /// Gets the string conversion of the provider override enum
        /// </summary>
        public string ProviderOverrideName
        {
            get
            {
                // None gives null, so callers can tell when no override was chosen; other values
                // give the enum member's name.
                if (_providerOverride == UdxProviderOverride.None)
                    return null;
                return _providerOverride.ToString();
            }
        }

        /// <summary>
        /// User specified Table Query
        /// </summary>
        public string TablesQuery
        {
            get { return _tablesQuery; }
            set { _tablesQuery = value; }
        }

        /// <summary>
        /// User specified column query
        /// </summary>
        public string ColumnsQueryFormat
        {
            get { return _columnsQueryFormat; }
            set { _columnsQueryFormat = value; }
        }
    }
}
