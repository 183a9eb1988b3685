using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Configuration;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// Statically-accessible collection of configured SQL profiles, sorted by where they were loaded from.
	/// Because statically-accessible, type is not a full repository.
	/// </summary>
	public static class ConfiguredDatabases
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		static ConfiguredDatabases()
		{
			// Primary must be added before secondary. AddDatabase rejects a second reference to
			// the same database, so order decides which profile owns it.
			IEnumerable<KeyValuePair<string,string>> sqlProfiles = ConfigLibrary.GetSQLConnectionStrings();

			_primary = AddMainDatabase( DataContextBuilder.PrimaryContext, sqlProfiles, Properties.Resources.DefaultPrimaryDBProfileName );
			_secondary = AddMainDatabase( DataContextBuilder.SecondaryContext, sqlProfiles, Properties.Resources.DefaultSecondaryDBProfileName );

			// Maintain object identity between these references if we somehow ended up
			// configured to use the same DB for both; only use primary when checking
			// for other data. This may not accurately represent the user's configuration.
			if( _secondary == null && SqlHelper.AreEquivalentConnectionStrings( DataContextBuilder.PrimaryContext.ConnectionString, DataContextBuilder.SecondaryContext.ConnectionString ) )
				_secondary = _primary;

			// Profiles that match primary or secondary are skipped as duplicates inside
			// AddDatabase.
			foreach( KeyValuePair<string,string> profile in sqlProfiles )
				AddDatabase( profile.Key, DataContextBuilder.Create( profile.Value ) );
		}

		static ConfiguredDatabase AddMainDatabase( IDataContext dataContext, IEnumerable<KeyValuePair<string,string>> sqlProfiles, string newProfileName )
		{
			// Try to find a matching profile to the primary or secondary DB context
			// that may have been present in the registry. If none configured in the registry,
			// simply add the context with a default name.
			KeyValuePair<string,string> matchingProfile = sqlProfiles.FirstOrDefault( prof => SqlHelper.AreEquivalentConnectionStrings( prof.Value, dataContext.ConnectionString ) );
			// When no profile matches, FirstOrDefault returns a default pair whose Key is null, so
			// the resource default name is used.
			ConfiguredDatabase resultantContext = AddDatabase( matchingProfile.Key ?? newProfileName, dataContext );

			// If the version check failed for our known-to-be good database, don't consider 
			// that version when looking for other possible databases.
			if( resultantContext != null && !Utilities.IsDBVersionCheckSuccessful( resultantContext.DataContext ) )
				resultantContext = null;

			return resultantContext;
		}

		static ConfiguredDatabase AddDatabase( string profileName, IDataContext dataContext )
		{
			// Don't include empty connection strings
			if( String.IsNullOrWhiteSpace( dataContext.ConnectionString ) )
				return null;

			// Don't repeat references to the same physical database
			if( _allDatabases.Any( item => SqlHelper.AreEquivalentConnectionStrings( item.DataContext.ConnectionString, dataContext.ConnectionString ) ) )
				return null;

			ConfiguredDatabase newDb = new ConfiguredDatabase( profileName, dataContext );
			_allDatabases.Add( newDb );

			// Only production-mode contexts are listed in Others. AllDatabases holds every mode.
			if( dataContext.Mode == DataContextMode.UseCustom )
				_others.Add( newDb );

			return newDb;
		}

		public static ConfiguredDatabase Primary
		{
			get { return _primary; }
		}
		static ConfiguredDatabase _primary;

		public static ConfiguredDatabase Secondary
		{
			get { return _secondary; }
		}
		static ConfiguredDatabase _secondary;

		public static IEnumerable<ConfiguredDatabase> Others
		{
			get { return _others; }
		}
		static readonly List<ConfiguredDatabase> _others = new List<ConfiguredDatabase>();

		public static IEnumerable<ConfiguredDatabase> AllDatabases
		{
			get { return _allDatabases; }
		}
		static readonly List<ConfiguredDatabase> _allDatabases = new List<ConfiguredDatabase>();

		/// <summary>
		/// Return DataContext that is configured to access the given connection string, or null if
		/// none known.
		/// </summary>
		public static IDataContext FindDataContext( string connectionString )
		{
			// Matching uses equivalent connection strings, not exact text, so key order or
			// formatting differences still match.
			ConfiguredDatabase configured = _allDatabases.FirstOrDefault( item => SqlHelper.AreEquivalentConnectionStrings( item.DataContext.ConnectionString, connectionString ) );
			if( configured != null )
				return configured.DataContext;
			return null;
		}
	}
}
