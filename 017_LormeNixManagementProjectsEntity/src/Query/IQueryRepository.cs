/*
 * Declares reads of saved query models by Guid, by user and filter type, and through
 * caller-supplied predicates.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Query
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.Query;
	using LormeNix.Common.BusinessEntities.FilterConfiguration;
	using QueryModel = LormeNix.Management.Projects.EntityFramework.Models.Query.QueryModel;

	public interface IQueryRepository
	{
		QueryModel GetQuery(Guid id);

		/// <summary>
		/// Because the filter is a compiled Func rather than an Expression, Entity Framework cannot
		/// translate it into SQL.
		/// </summary>
		IEnumerable<QueryModel> GetModelsByUser(
			Guid userId,
			FilterType type,
			Func<QueryModel, bool> filter);

		IEnumerable<QueryModel> GetQueryModels(Func<QueryModel, bool> filter);

		IEnumerable<QueryModel> GetAllSearchQueryIdsAndNames(Guid userId);
	}
}
