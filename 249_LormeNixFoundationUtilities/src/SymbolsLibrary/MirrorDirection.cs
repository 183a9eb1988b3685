/*
 * Mirroring axis choice; Horizontal is zero, the default value.
 */
namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  public enum MirrorDirection
  {
    Horizontal,
    Vertical
  }
}
