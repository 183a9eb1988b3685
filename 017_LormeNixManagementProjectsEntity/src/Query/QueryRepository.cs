using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Management.Projects.EntityFramework.Models.Query;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using QueryModel = LormeNix.Management.Projects.EntityFramework.Models.Query.QueryModel;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Query
{
	/// <summary>
	/// Defines a EntityFramework QueryRepository.
	/// </summary>
	/// <seealso cref="BaseRepository{QueryDataContext}"/>
	public class QueryRepository : BaseRepository<QueryDataContext>, IQueryRepository, IDisposable
	{
		#region Fields
		private bool _disposed;
		#endregion

		#region ConstructorsAndInit

		/// <summary>
		/// Initializes a new instance of the <see cref="QueryRepository"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		public QueryRepository(QueryDataContext context) : base(context)
		{
		}


		#endregion

		/// <summary>
		/// Gets all query ids and names.
		/// </summary>
		/// <param name="userId">The owner identifier.</param>
		/// <returns>The query models filtered by the User.</returns>
		public IEnumerable<QueryModel> GetAllSearchQueryIdsAndNames(Guid userId)
		{
			// Only queries with the Quick bit set in the FilterType flags are returned, and only
			// those the user owns or that are public. For example, a FilterType of 3 matches Quick
			// when Quick is the 1 bit.
			return DataContext.QueryModels.Where(x => ((x.FilterType & (byte) FilterType.Query) == (byte) FilterType.Query) && (x.UsersId == userId || x.IsPublic)).ToList();
		}

		/// <summary>
		/// Gets the models by the user.
		/// </summary>
		/// <param name="userId">The user id.</param>
		/// <param name="type">The type.</param>
		/// <param name="filter">The filter.</param>
		/// <returns>The list of query models.</returns>
		public IEnumerable<QueryModel> GetModelsByUser(Guid userId, FilterType type, Func<QueryModel, bool> filter)
		{
			var filterType = (byte)type;
			// The type test is a bitwise mask, so a query whose FilterType combines several flags
			// matches every one of them. The caller's filter is a Func rather than an expression,
			// so it runs in memory after the database query has been narrowed.
			var queryModels = DataContext.QueryModels
				.Include(x => x.CalculatedValues)
				.Include(x => x.GadgetModel)
				.Where(x => ((x.FilterType & filterType) == filterType) && (x.UsersId == userId || x.IsPublic)).Where(filter).ToList();
			// The permission filter runs first and the license filter second. Both act on the
			// materialized list in place, so the caller gets a list that has already passed both
			// checks.
			FilterSecureGadgets(userId, queryModels);
			FilterMultiInstanceGadgets(queryModels);
			return queryModels;
		}

		private void FilterSecureGadgets(Guid userId, List<QueryModel> queryModels)
		{
			// Permissions are refreshed before they are read so that a privilege changed in the
			// meantime is taken into account for this call.
			SecurityAPI.Instance.RefreshDynamicPermissionForType(typeof(QueryModel).Name);     //< Ensure that backend has up to date permissions before proceeding.

			Dictionary<Guid, Privilege> userEntityPrivileges = SecurityAPI.Instance.GetUserPrivilegesForEntities(userId, queryModels.Select(g => g.QueriesId), typeof(QueryModel).Name);
			// The loop runs over a copy, because RemoveAll changes the list while it is being
			// walked.
			foreach(QueryModel queryModel in queryModels.ToArray())
			{
				// A query with no entry in the privilege map keeps None and is therefore removed.
				// Anything without an explicit view privilege is hidden.
				Privilege priv = Privilege.None;
				userEntityPrivileges.TryGetValue(queryModel.QueriesId, out priv);
				if (!priv.HasFlag(Privilege.Read))
				{
					queryModels.RemoveAll(x => x.QueriesId == queryModel.QueriesId);
				}
			}
		}

		private void FilterMultiInstanceGadgets(List<QueryModel> queryModels)
		{
			// Account for license in case server has an extra query (which should not happen)
			if (!ManagementLicenseManager.Instance.IsLicensedForMultiInstancePortal)
			{
				// The list is walked over a copy because items are removed during the loop.
				foreach (QueryModel queryModel in queryModels.ToArray())
				{
					if (queryModel.PortalTypeEnum == PortalType.MultiInstance)
					{
						queryModels.RemoveAll(x => x.QueriesId == queryModel.QueriesId);
					}
				}
			}
		}

		/// <summary>
		/// Gets the query.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>The query model related to the id.</returns>
		public QueryModel GetQuery(Guid id)
		{
			return DataContext.QueryModels
				.Include(x => x.CalculatedValues)
				.Include(x => x.GadgetModel)
				.FirstOrDefault(x => x.QueriesId == id);
		}

		/// <summary>
		/// Gets the query models.
		/// </summary>
		/// <param name="filter">The filter.</param>
		/// <returns>The QueryModels that match the filter.</returns>
		public IEnumerable<QueryModel> GetQueryModels(Func<QueryModel, bool> filter)
		{
			// This excludes only queries whose FilterType is exactly Quick. A query that combines
			// Quick with other flags still comes back, which is not the same test as the mask used
			// above.
			return DataContext.QueryModels.Include(x => x.GadgetModel).Where(x => x.FilterType != (byte) FilterType.Query).Where(filter).ToList();
		}

		#region IDispose

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">
		/// <c>true</c> to release both managed and unmanaged resources;
		/// <c>false</c> to release only unmanaged resources.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					DataContext?.Dispose();
				}
			}
			// The flag is set even when disposing is false, so a later Dispose(true) will not
			// dispose the context.
			_disposed = true;
		}

		/// <summary>
		/// Releases unmanaged and managed resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// The finalizer is suppressed because the context has already been released.
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
