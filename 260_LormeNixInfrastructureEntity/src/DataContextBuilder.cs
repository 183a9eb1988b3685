/*
 * Hands out data contexts: three shared instances for the default, primary and secondary modes,
 * built once when the class is first used, plus new custom-mode instances from Create. Each
 * context keeps its connection string only in the form returned by StringEncryptor and decrypts it
 * on every read of ConnectionString. Equality and hash codes depend on the mode alone, except in
 * custom mode, where the connection string also counts, so contexts can serve as dictionary keys.
 */
using System;
using System.Configuration;

using LormeNix.Foundation.Utilities.Security;
using LormeNix.Infrastructure.Common.ConfigurationSource;


namespace LormeNix.Infrastructure.Entity
{
    public static class DataContextBuilder
    {
		#region Fields (3)
        
		private static readonly DataContext _defaultContext = new DataContext(DataContextMode.UseDefault, String.Empty);
        /// <summary>
        /// Reads the primary entry from configuration at type initialisation; a null result becomes
        /// an empty string, so the context is still created.
        /// </summary>
        private static readonly DataContext _primaryContext = new DataContext(DataContextMode.UsePrimary, LormeNix.Configuration.ConfigLibrary.GetCurrentConfigurationData(LormeNix.Infrastructure.Common.ConfigurationSource.ConfigLibraryConfigurationSource.PrimaryDBConfigName) ??String.Empty);
        /// <summary>
        /// Same as the primary context but from the secondary entry; later configuration changes
        /// are not seen by either shared context.
        /// </summary>
        private static readonly DataContext _secondaryContext = new DataContext(DataContextMode.UseSecondary, LormeNix.Configuration.ConfigLibrary.GetCurrentConfigurationData(LormeNix.Infrastructure.Common.ConfigurationSource.ConfigLibraryConfigurationSource.SecondaryDBConfigName) ??String.Empty);

		#endregion Fields

		#region Properties (3)

        public static IDataContext DefaultContext
        {
            get
            {
                return _defaultContext;
            }
        }

        public static IDataContext PrimaryContext
        {
            get
            {
                return _primaryContext;
            }
        }

        public static IDataContext SecondaryContext
        {
            get
            {
                return _secondaryContext;
            }
        }

		#endregion Properties

		#region Methods (1) 

		// Public Methods (1) 

        public static IDataContext Create(String connectionString)
        {
            if (String.IsNullOrEmpty(connectionString))
            {
                // An empty string is rejected here too, with the same exception type as null.
                throw new ArgumentNullException("connectionString");
            }
            return new DataContext(DataContextMode.UseCustom, connectionString);
        }

		#endregion Methods
        [Serializable]
        private class DataContext : IDataContext
        {
            #region Fields (3) 

            private readonly byte [] _connectionString;
            private readonly DataContextMode _mode;
            private readonly int _hashCode;

            #endregion Fields 

            #region Constructors (1) 

            public DataContext(DataContextMode mode, String connectionString)
            {
                _mode = mode;
                // Only the encrypted bytes are kept; after this the plain string passed in is used
                // only for the custom-mode hash.
                _connectionString = StringEncryptor.Instance.Encrypt(connectionString);
                _hashCode = 17;
                _hashCode = _hashCode * 31 + _mode.GetHashCode();
                // Example: two Create calls with the same string hash to 17*31 plus the mode hash,
                // then times 31 plus the string hash, and so match; the three shared contexts hash
                // on mode alone.
                if (_mode == DataContextMode.UseCustom)
                {
                    _hashCode = _hashCode * 31 + connectionString.GetHashCode();
                }
            }

            #endregion Constructors 

            #region Properties (2) 

            public DataContextMode Mode
            {
                get { return _mode; }
            }

            public String ConnectionString
            {
                get { return StringEncryptor.Instance.Decrypt(_connectionString); }
            }
            #endregion Properties 

            #region Methods (2) 

            // Public Methods (2) 

            public override bool Equals(object obj)
            {
                if (obj == null || GetType() != obj.GetType()) { return false; }

                DataContext other = (DataContext)obj;
                return Mode == other.Mode && (Mode != DataContextMode.UseCustom || ConnectionString == other.ConnectionString);
            }

            public override int GetHashCode()
            {
                return _hashCode;
            }
            #endregion Methods 
        }
    }
}
