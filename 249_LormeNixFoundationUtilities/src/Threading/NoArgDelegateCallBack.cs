/*
 * Declares a delegate type that takes no arguments and returns nothing.
 */
namespace LormeNix.Foundation.Utilities.Threading
{
  public delegate void NoArgDelegateCallBack();
}
