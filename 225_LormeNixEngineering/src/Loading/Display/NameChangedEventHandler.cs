/*
 * Delegate for name changes: it receives the new name and returns a bool.
 */
namespace LormeNix.Engineering.Loading.Display
{
  public delegate bool NameChangedEventHandler(string newName);
}
