/*
 * Lists option categories; General is the only value declared.
 */
namespace LormeNix.Management.Common.UI.ApplicationMenu
{
	public enum OptionCategory
	{
		General,
	}
}
