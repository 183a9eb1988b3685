/*
 * Flags choosing which object kinds a search returns; combine User and Group for both.
 */
using System;

namespace LormeNix.Foundation.Utilities.ActiveDirectory
{
  [Flags]
  public enum EObjectCategories 
  {
    Unknown = 0x0,
    Group = 0x00000001,
    User = 0x00000010,
  }
}
