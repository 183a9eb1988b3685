/*
 * Declares basic settings that extend IBasics and ICloneable: slopes, span, spacing, quantities,
 * truss type, a ply count with its minimum and maximum, review and design-by-others flags, a user
 * level, and a get-only DetailBasics.
 */
using System;

namespace LormeNix.Defaults
{
	public interface IAlmedexBasics : IBasics, ICloneable
	{
		float BottomSlope { get; set; }
		GirderLoadingMethod Girder { get; set; }
		int Quantity { get; set; }
        int ModelQuantity { get; set; }
		float Spacing { get; set; }
        float Span { get; set; }
        float TopSlope { get; set; }
        string TrussType { get; set; }
        IAlmedexDetailBasics DetailBasics { get; }
        int MaxPlies { get; set; }
        int MinPlies { get; set; }
        int Plies { get; set; }
        bool IsReviewed { get; set; }
        bool IsDesignByOthers { get; set; }
        int UserLevel { get; set; }
	}
}
