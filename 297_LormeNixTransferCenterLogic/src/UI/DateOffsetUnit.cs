/*
 * Units in which a date offset is counted.
 */
namespace LormeNix.TransferCenter.Logic.UI
{
  internal enum DateOffsetUnit
  {
    Day,
    Week,
    Month,
    Year
  }
}
