using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode.Display
{
  public static class BuildingCodeStringsExt
  {
    /// <summary>
    /// Lets callers write id.Text() instead of calling Strings.Text directly.
    /// </summary>
    public static string Text(this BuildingCodeStrings stringID)
    {
      return Strings.Text(stringID);
    }
  }
}
