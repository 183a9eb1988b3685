/*
 * Three tier levels, numbered from zero.
 */
namespace LormeNix.TransferCenter.Logic.UI
{
  public enum TierLevel
  {
    Tier1 = 0,

    Tier2 = 1,

    Tier3 = 2
  }
}
