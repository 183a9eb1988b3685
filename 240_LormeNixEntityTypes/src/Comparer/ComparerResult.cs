/*
 * Defines the three-way comparison outcome and explicit numeric precedence weights for comparers.
 */
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
  internal enum ComparerResult
  {
    NotEqual,
    Equal,
    Unknown
  };

  internal enum ComparePrecedenceHint
  {
    Low = 20,
    Middle = 50,
    High = 90
  }
}
