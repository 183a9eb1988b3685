/*
 * Extends the entity collection contract with a Sort call that takes no arguments.
 */
namespace LormeNix.Infrastructure.Entity
{
	public interface IOrderedEntityCollection : IEntityCollection
	{
		void Sort();
	}
}
