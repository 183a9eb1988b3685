/*
 * Flags for where a review message is shown; values combine bitwise, so AllOutputs is 1 + 2 + 4 =
 * 7.
 */
using System;


namespace LormeNix.TrussBase
{
    [Flags]
    [Serializable]
  public enum ReviewMessageDisplay
  {
    User = 1,
    Design = 2,
    Manufacture = 4,
    General = 8,
    Quote = 16, // 0x00000010
    DesignManufacture = Manufacture | Design, // 0x00000006
    AllOutputs = DesignManufacture | User, // 0x00000007
  }
}
