/*
 * Declares a delegate type that takes no arguments and returns nothing.
 */
namespace LormeNix.Foundation.Utilities
{
	public delegate void FunctionThrowingException();
}
