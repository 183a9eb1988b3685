/*
 * Sort choices for material lists. Each primary option carries PrimarySortOption with a distinct
 * number and is followed by Ascending and Descending variants that share its SortOptionIDString
 * label. Values follow declaration order, so the k-th primary (Cost is k = 0) sits at 1 + 3k, with
 * its two variants at the next two values.
 */
using System;
using System.Resources;
using Daldaren.LocalizedStrings;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Materials
{
	[Serializable]
	public enum SortOptionCategory
	{
		/// <summary>
		/// None has no direction variants and holds the highest PrimarySortOption number, 10.
		/// </summary>
		[PrimarySortOption(10)]
		[SortOptionIDString(Strings.ID.MM_Text_None)]
		None,
		/// <summary>
		/// Cost takes PrimarySortOption 0. These numbers do not follow declaration order: for
		/// example, Depth has 1 and Width has 2.
		/// </summary>
		[PrimarySortOption(0)]
		[SortOptionIDString(Strings.ID.MM_Text_Cost)]
		Cost,
		/// <summary>
		/// Direction variants carry no PrimarySortOption, so only the eleven base members have one.
		/// </summary>
		[SortOptionIDString(Strings.ID.MM_Text_Cost)]
		CostAscending,
		[SortOptionIDString(Strings.ID.MM_Text_Cost)]
		CostDescending,
		[PrimarySortOption(3)]
		[SortOptionIDString(Strings.ID.MM_Text_Series)]
		Series,
		[SortOptionIDString(Strings.ID.MM_Text_Series)]
		SeriesAscending,
		[SortOptionIDString(Strings.ID.MM_Text_Series)]
		SeriesDescending,
		[PrimarySortOption(2)]
		[SortOptionIDString(Strings.ID.MM_Text_Width)]
		Width,
		[SortOptionIDString(Strings.ID.MM_Text_Width)]
		WidthAscending,
		[SortOptionIDString(Strings.ID.MM_Text_Width)]
		WidthDescending,
		[PrimarySortOption(1)]
		[SortOptionIDString(Strings.ID.MM_Text_Depth)]
		Depth,
		[SortOptionIDString(Strings.ID.MM_Text_Depth)]
		DepthAscending,
		[SortOptionIDString(Strings.ID.MM_Text_Depth)]
		DepthDescending,
		[PrimarySortOption(4)]
		[SortOptionIDString(Strings.ID.MM_Text_EWPCategory)]
		EWP_Category,
		[SortOptionIDString(Strings.ID.MM_Text_EWPCategory)]
		EWPCategoryAscending,
		[SortOptionIDString(Strings.ID.MM_Text_EWPCategory)]
		EWPCategoryDescending,
		[PrimarySortOption(5)]
		[SortOptionIDString(Strings.ID.MM_Text_Length)]
		Length,
		[SortOptionIDString(Strings.ID.MM_Text_Length)]
		LengthAscending,
		[SortOptionIDString(Strings.ID.MM_Text_Length)]
		LengthDescending,
		[PrimarySortOption(6)]
		[SortOptionIDString(Strings.ID.MM_Text_Area)]
		Area,
		[SortOptionIDString(Strings.ID.MM_Text_Area)]
		AreaAscending,
		[SortOptionIDString(Strings.ID.MM_Text_Area)]
		AreaDescending,
		[PrimarySortOption(8)]
		[SortOptionIDString(Strings.ID.MM_Text_PlateType)]
		PlateType,
		[SortOptionIDString(Strings.ID.MM_Text_PlateType)]
		PlateTypeAscending,
		[SortOptionIDString(Strings.ID.MM_Text_PlateType)]
		PlateTypeDescending,
		[PrimarySortOption(7)]
		[SortOptionIDString(Strings.ID.MM_Text_Weight)]
		Weight,
		[SortOptionIDString(Strings.ID.MM_Text_Weight)]
		WeightAscending,
		[SortOptionIDString(Strings.ID.MM_Text_Weight)]
		WeightDescending,
		/// <summary>
		/// Grade is 28 by the 1 + 3k rule with k = 9, and GradeDescending, at 30, is the largest
		/// value.
		/// </summary>
		[PrimarySortOption(9)]
		[SortOptionIDString(Strings.ID.MM_Text_Grade)]
		Grade,
		[SortOptionIDString(Strings.ID.MM_Text_Grade)]
		GradeAscending,
		[SortOptionIDString(Strings.ID.MM_Text_Grade)]
		GradeDescending
	}
}
