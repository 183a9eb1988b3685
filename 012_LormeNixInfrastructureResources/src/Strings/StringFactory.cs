/*
 * Derived classes, found by the type search in Strings, each hand over one provider.
 */
namespace LormeNix.Infrastructure.Resources.Strings
{
	public abstract class StringFactory
	{
		public abstract AliasedStrings GetStrings();
	}
}
