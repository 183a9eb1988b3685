/*
 * Read-only tables of minimums. A list holds span and member depth arrays plus groups, and each
 * group holds per-entity-type entries that are read by integer index.
 */
namespace LormeNix.EngineeringApp.Interfaces
{
	public interface IMinimumGroup
	{
		int GroupId { get; }
		System.Collections.Generic.IEnumerable<IMinimums> Minimums { get; }
	}

	public interface IMinimums
	{
		System.Guid EntityTypeId { get; }
		object this[int i] { get; }
		int Count { get; }
	}

	public interface IMinimumGroupList
	{
		float[] Spans { get; }
		float[] MemberDepths { get; }
		System.Collections.Generic.IEnumerable<IMinimumGroup> Groups { get; }
	}
}
