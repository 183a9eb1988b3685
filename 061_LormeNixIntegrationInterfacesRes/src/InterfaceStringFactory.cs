/*
 * Builds the string set for the IntegrationInterfacesString enum from the named resource base,
 * passing empty alias and deprecation lists.
 */
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.IntegrationInterfaces.Resources
{
  public class InterfaceStringFactory : StringFactory
  {
    public override AliasedStrings GetStrings()
    {
      // Both arrays are empty, so no enum entries are given as aliases or deprecations.
      IntegrationInterfacesString[] aliases = { };
      IntegrationInterfacesString[] deprecations = { };
      return new AliasedStrings<IntegrationInterfacesString>(aliases, deprecations, "LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesStrings");
    }
  }
}
