/*
 * Supplies the Nimbus string set by pairing the NimbusStrings enum with a resource base name.
 */
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Integration.Nimbus.Resources
{
  public class NimbusStringFactory : StringFactory
  {
    public override AliasedStrings GetStrings()
    {
      return new AliasedStrings<NimbusStrings>("LormeNix.Integration.Nimbus.Resources.NimbusResources");
    }
  }
}
