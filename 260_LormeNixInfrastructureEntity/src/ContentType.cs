/*
 * Declares a two-value enumeration in which Truss is 0 and OFS is 1.
 */
namespace LormeNix.Infrastructure.Entity
{
  public enum ContentType
  {
    Truss,
    OFS
  }
}
