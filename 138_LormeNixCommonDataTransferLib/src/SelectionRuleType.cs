/*
 * Enumerates selection rule kinds: select all, or begins-with, contains and ends-with matching.
 */
namespace LormeNix.Common.DataTransferLib
{
	public enum SelectionRuleType
	{
		SelectAll,
		BeginsWith,
		Contains,
		EndsWith
	}
}
