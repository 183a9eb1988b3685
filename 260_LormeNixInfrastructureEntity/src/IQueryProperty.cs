/*
 * Describes a named property with a settable alias and selection flag, linked to a child query
 * object.
 */
using System.Data.Common;

namespace LormeNix.Infrastructure.Entity
{
	public interface IQueryProperty
	{
		string Alias { get; set; }

		string Name { get; }

		bool IsSelected { get; set; }

		IQueryObject QueryObjectChild { get;  }
	}
}
