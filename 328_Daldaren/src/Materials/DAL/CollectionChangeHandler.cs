/*
 * Delegate type for handlers that take one StateChangeEventArgs and return nothing.
 */
namespace Daldaren.Materials.DAL
{
	internal delegate void CollectionChangeHandler(StateChangeEventArgs args);
}
