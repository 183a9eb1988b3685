/*
 * Three input run modes, single, run to point and run to line, each with localized names.
 */
namespace Daldaren.Shared.DisplayProperties
{

	using LormeNix.DisplayProperties;
	using Daldaren.LocalizedStrings;

	public enum InputRunType
	{
		[LocDisplayName((int)Strings.ID.Single)]
		Single = 0,
		[LocDisplayName((int)Strings.ID.RunToPoint)]
		RunToPoint = 1,
		[LocDisplayName((int)Strings.ID.RunToLine)]
		RunToLine = 2
	}
}
