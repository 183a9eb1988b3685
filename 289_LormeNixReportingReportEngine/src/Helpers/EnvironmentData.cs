/*
 * Caches user, product and database default details for the current environment, loaded from
 * Connector.Current once when Current is first read. The cached object is kept until Reset clears
 * it, and the next read of Current then loads fresh values. SeatId is not cached and queries the
 * connector on every read. The three static per-user lookups also pass straight through to the
 * connector.
 */
using LormeNix.Reporting.ReportEngine.DataConnector;
using System;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    public class EnvironmentData
    {
        private static EnvironmentData _currentEnvironment;

        private String _userId;
        private String _userAlias;
        private String _userFullName;
        private String _productName;
        private String _productVersion;
        private String _secondaryUdmLocation;
        private String _defaultSqlConnectionString;

        private EnvironmentData()
        {
            // The connector calls fill the fields through out parameters, so they run only inside
            // this private constructor.
            Connector.Current.LoadEnvironmentUserData(out _userId, out _userAlias, out _userFullName);
            Connector.Current.LoadEnvironmentProductData(out _productName, out _productVersion);
            Connector.Current.LoadDatabaseDefaults(out _defaultSqlConnectionString, out _secondaryUdmLocation);
        }

        public static EnvironmentData Current
        {
            get
            {
                // Created on first access, not when the class loads.
                if (_currentEnvironment == null)
                {
                    _currentEnvironment = new EnvironmentData();
                }
                return _currentEnvironment;
            }
        }

        public String UserId { get { return _userId; } }
        public String UserAlias { get { return _userAlias; } }
        public String UserFullName { get { return _userFullName; } }
        public String SeatId { get { return Connector.Current.LoadEnvironmentSeatId(); } }

        public String ProductName { get { return _productName; } }
        public String ProductVersion { get { return _productVersion; } }
        public String SecondaryUdmLocation { get { return _secondaryUdmLocation; } }
        
        public String DefaultSqlConnectionString { get { return _defaultSqlConnectionString; } }

        /// <summary>
        /// Reset the information in the environment data. This means we will get new
        /// values of certain properties when retrieved.
        /// </summary>
        public void Reset()
        {
            // Although an instance method, it clears the shared static cache; objects already
            // obtained from Current keep their old values.
            _currentEnvironment = null;
        }


        internal static String GetUsernameForUserId(Guid? userId)
        {
            return Connector.Current.LoadUsernameForUserId(userId);
        }

        internal static String GetFullNameForUserId(Guid? userId)
        {
            return Connector.Current.LoadFullNameForUserId(userId);
        }

        internal static String GetAliasForUserId(Guid? userId)
        {
            return Connector.Current.LoadAliasForUserId(userId);
        }
    }
}
