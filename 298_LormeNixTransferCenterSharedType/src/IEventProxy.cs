/*
 * Lifetime-sponsored proxy that raises an event with arguments of T.
 */
namespace LormeNix.TransferCenter.SharedTypes
{
	public interface IEventProxy<in T> : ILifetimeSponsor
	{
		void Raise(T args);
	}
}
