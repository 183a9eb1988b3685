/*
 * Object class parsed from a schema class name; members start at 1, so zero is unnamed.
 */
namespace LormeNix.Foundation.Utilities.ActiveDirectory
{
  public enum EObjectClass
  {
    Unknown = 1,
    User = 2,
    Contact = 3,
    Group = 4
  }
}
