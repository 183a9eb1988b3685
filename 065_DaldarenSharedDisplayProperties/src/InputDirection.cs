/*
 * Positive and negative input directions with localized abbreviations, valued 2 and 0.
 */
namespace Daldaren.Shared.DisplayProperties
{
	using LormeNix.DisplayProperties;
	using Daldaren.LocalizedStrings;

	public enum InputDirection
	{
		[LocDisplayName((int)Strings.ID.PositiveAbbr)]
		Positive = 2,
		[LocDisplayName((int)Strings.ID.NegativeAbbr)]
		Negative = 0
	}
}
