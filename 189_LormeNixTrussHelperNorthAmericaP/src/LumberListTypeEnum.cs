/*
 * Tags lumber as top chord, bottom chord, web or other, numbered 0 to 3.
 */
namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
  public enum LumberListTypeEnum
  {
    TopChord,
    BottomChord,
    Web,
    Other,
  }
}
