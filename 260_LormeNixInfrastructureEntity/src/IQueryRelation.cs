/*
 * Links a parent query property to a child query property.
 */
using System.Data.Common;

namespace LormeNix.Infrastructure.Entity
{
	public interface IQueryRelation
	{

		IQueryProperty ParentQueryProperty { get; }

		IQueryProperty ChildQueryProperty { get; } 
	}
}
