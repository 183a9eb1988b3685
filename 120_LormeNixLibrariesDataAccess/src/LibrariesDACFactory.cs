/*
 * Gives data-access classes in this library the shared behaviour of BaseDACFactory.
 */
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Libraries.DataAccess
{
  public class LibrariesDACFactory : BaseDACFactory
  {
    public LibrariesDACFactory() { }
  }
}
