/*
 * Declares a move of an item from one index to another.
 */
namespace LormeNix.Infrastructure.Entity
{
	public interface IMoveable
	{
		void Move(int oldIndex, int newIndex);
	}
}
