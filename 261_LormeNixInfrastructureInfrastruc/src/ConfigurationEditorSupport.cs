/*
 * Lets a configuration editor read and set the system unit scheme of a database and probe its
 * connection state. Probes go through the private GetConnectionStatus, which tests the connection
 * and version compatibility. Only while CacheConnectionStatuses is on does it keep the result per
 * IDataContext, until Reset is called or caching is turned off. The unit-scheme getter and setter
 * run SystemInitializer with Initializer before touching the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Configuration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.Configuration;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using ConfigurationSource = LormeNix.Infrastructure.Common.ConfigurationSource;

namespace LormeNix.Infrastructure.InfrastructureAPI
{
	public class ConfigurationEditorSupport : IConfigurationEditorSupport
	{
		/// <summary>
		/// Null means caching is off; the CacheConnectionStatuses setter creates or drops the
		/// dictionary.
		/// </summary>
		private Dictionary<IDataContext, DbConnectionStatus> _connectionStatuses;

		public bool CacheConnectionStatuses
		{
			get => (this._connectionStatuses != null);
		    // Turning caching on keeps an existing cache; turning it off discards every cached
		    // result.
		    set
			{
				if (value)
				{
					if (this._connectionStatuses == null)
					{
						this._connectionStatuses = new Dictionary<IDataContext, DbConnectionStatus>();
					}
				}
				else
				{
					this._connectionStatuses = null;
				}
			}
		}

		public IEnumerable<UnitSchemeInfo> GetUnitSchemes()
		{
			// The primary database is probed first only when caching is on, and a failed probe
			// yields an empty sequence. With caching off, the schemes are read without a probe.
			if (this.CacheConnectionStatuses && (this.GetConnectionStatus(ConfigLibrary.GetCurrentConfigurationData(ConfigurationSource.ConfigLibraryConfigurationSource.PrimaryDBConfigName)) != DbConnectionStatus.Connected))
			{
				return Enumerable.Empty<UnitSchemeInfo>();
			}
			// ToArray takes a snapshot, so later changes to UnitsAPI.Instance.UnitSchemes don't
			// show in the returned sequence.
			return (from scheme in UnitsAPI.Instance.UnitSchemes
				select new UnitSchemeInfo
				{
					Name = scheme.Name,
					OldExternalUnits = scheme.OldExternalUnits,
					OldUseFIE = scheme.OldUseFIE
				}).ToArray();
		}

		public DbConnectionStatus GetConnectionStatus(string dbConnectionString)
		{
            IDataContext context = DataContextBuilder.Create(dbConnectionString);
            return this.GetConnectionStatus(context);
		}

		private DbConnectionStatus GetConnectionStatus(IDataContext context)
		{
            DbConnectionStatus result;
            // With caching on, a stored result for this context skips the probe. Whether a context
            // from DataContextBuilder.Create matches an earlier one depends on how IDataContext
            // implements equality.
            if (!this.CacheConnectionStatuses || !this._connectionStatuses.TryGetValue(context, out result))
			{
				try
				{
					DBVersionChecker.TestDbConnection(context);
					// Passes false so no message box is shown. Any result other than successful,
					// such as incompatible or incomplete, maps to CommunicationsProblem.
					if (DBVersionChecker.CheckDBCompatibility(context, false) != DBVersionCheckResult.DBVersionCheckSuccessful)
					{
                        result = DbConnectionStatus.CommunicationsProblem;
					}
					else
					{
						result = DbConnectionStatus.Connected;
					}
				}
				catch (Exception ex)
				{
					// Any exception from the probe, such as the wrapped error that
					// TestDbConnection throws, is logged and becomes ConnectionFailed instead of
					// escaping.
					SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex), null);
					result = DbConnectionStatus.ConnectionFailed;
				}
				if (this.CacheConnectionStatuses)
				{
					// Failures are cached too, so a database that comes back stays marked as
					// failed until Reset is called or caching is turned off.
					this._connectionStatuses[context] = result;
				}
			}
			return result;
		}

		public UnitSchemeInfo GetCurrentUnitScheme(string dbConnectionString)
		{
		    if (dbConnectionString == null)
		    {
		        throw new ArgumentNullException(nameof(dbConnectionString));
		    }

		    InitializeDependencies();

		    IDataContext context = DataContextBuilder.Create(dbConnectionString);
		    // With caching off, no probe runs and any exception from reading the scheme reaches
		    // the caller. With caching on, an unreachable database returns null.
		    if (!this.CacheConnectionStatuses || this.GetConnectionStatus(context) == DbConnectionStatus.Connected)
		    {
		        UnitScheme unitScheme = UnitSchemeManagerBC.GetSystemUnitScheme(context);
                return new UnitSchemeInfo { Name = unitScheme.Name, OldExternalUnits = unitScheme.OldExternalUnits, OldUseFIE = unitScheme.OldUseFIE };
            }

		    return null;
		}

		public bool SetCurrentUnitScheme(string dbConnectionString, string unitScheme)
		{
            bool result = false;

            InitializeDependencies();
            IDataContext context = DataContextBuilder.Create(dbConnectionString);
			// Unlike the getter, this always probes the connection, whether or not caching is on,
			// and returns false without writing when the status isn't Connected.
			if (this.GetConnectionStatus(context) == DbConnectionStatus.Connected)
			{
				UnitSchemeManagerBC.SetSystemUnitScheme(context, unitScheme);
                result = true;
			}

            return result;
		}

		public void Initialize()
		{
			// Initializer reads this flag when it decides whether to hook failover, so calling
			// this before its component initialization keeps the failover dialog from being
			// attached.
			Initializer.AllowDatabaseFailover = false;
		}

		public void Reset()
		{
		    // Empties the cache but leaves caching on; does nothing when caching is off.
		    this._connectionStatuses?.Clear();
		}

		private static void InitializeDependencies()
		{
			SystemInitializer.Initialize<Initializer>();
		}
	}
}
