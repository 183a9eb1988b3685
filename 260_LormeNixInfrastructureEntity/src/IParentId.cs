/*
 * Exposes a read-only Guid that identifies the implementer's parent.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
	public interface IParentId
	{
		Guid ParentId { get; }
	}
}
