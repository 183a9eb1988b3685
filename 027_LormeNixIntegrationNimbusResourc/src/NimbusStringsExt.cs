/*
 * Lets any NimbusStrings member fetch its text through the shared Strings lookup.
 */
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Integration.Nimbus.Resources
{
  public static class NimbusStringsExt
  {
    public static string Text(this NimbusStrings stringID)
    {
      return Strings.Text(stringID);
    }
  }
}
