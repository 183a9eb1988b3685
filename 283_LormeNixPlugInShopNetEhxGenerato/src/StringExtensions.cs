/*
 * Converts objects to text safely: null becomes "", and DefaultIfEmptyOrNull substitutes def for
 * empty text.
 */
namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  public static class StringExtensions
  {
    public static string EmptyIfNull(this object value)
    {
      return value == null ? "" : value.ToString();
    }

    public static string DefaultIfEmptyOrNull(this object value, string def)
    {
      return value.EmptyIfNull().Length != 0 ? value.ToString() : def;
    }
  }
}
