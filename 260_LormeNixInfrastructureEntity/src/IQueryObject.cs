/*
 * Describes a named query node with a settable alias, its properties and its relations; IsMain and
 * IsSelectedAllProperties are read-only flags on the node.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace LormeNix.Infrastructure.Entity
{
	public interface IQueryObject
	{
		string Name { get; }

		string Alias { get; set; }

		bool IsMain { get; }

		List<IQueryProperty> GetProperties { get; }

		List<IQueryRelation> QueryObjectRelations { get; }

		bool IsSelectedAllProperties { get; }
	}
}
