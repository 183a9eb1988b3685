/*
 * Generic delegate matching the TryParse pattern: returns success, outputs the parsed value.
 */
namespace LormeNix.Infrastructure.BaseClasses
{
  public delegate bool TryParse<T>(string input, out T value);
}
