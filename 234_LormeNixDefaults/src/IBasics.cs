using System;

namespace LormeNix.Defaults
{
	/// <summary>
    /// Basic truss information.
	/// </summary>
	public interface IBasics: ICloneable
	{
		/// <summary>Gets truss spacing.</summary>
		float Spacing { get; }
		/// <summary>Gets truss span.</summary>
		float Span { get; }
        /// <summary>Gets top slope.</summary>
        float TopSlope { get; }
		/// <summary>Gets bottom slope.</summary>
		float BottomSlope { get; }
		/// <summary>Gets truss girder rating</summary>
		GirderLoadingMethod Girder { get; }
		/// <summary>Gets truss quantity.</summary>
		int Quantity { get; }
		/// <summary>Gets left end information</summary>
		ITrussEndInformation LeftEnd { get; }
		/// <summary>Gets right end information</summary>
		ITrussEndInformation RightEnd { get; }
		/// <summary>Gets design status.</summary>
		DesignStatus DesignStatus { get; }
		/// <summary>Gets simple design status.</summary>
		SimpleDesignStatus SimpleDesignStatus { get; }
        /// <summary>
        /// Gets the maximum number of allowed plies
        /// </summary>
        int MaxPlies { get; }
        /// <summary>
        /// Gets the minimum number of allowed plies
        /// </summary>
        int MinPlies { get; }
        /// <summary>Gets the number of plies.</summary>
        int Plies { get; }
		/// <summary>Gets the detail basics.</summary>
		IDetailBasics DetailBasics { get; }
        /// <summary>
        /// Gets if this truss is reviewed.
        /// </summary>
        bool IsReviewed { get;}

        // What the structure integration (part 185) reads of a truss's basics (part 140's
        // AlmedexBasics holds both).

        /// <summary>Gets the quantity of the truss in the model.</summary>
        int ModelQuantity { get; set; }

        /// <summary>Gets whether the truss is designed by others.</summary>
        bool IsDesignByOthers { get; }
	}

    /// <summary>
    /// This is kept apart from IBasics, so callers must test whether an object implements it rather
    /// than expect every IBasics implementation to provide RepStress.
    /// </summary>
    public interface IBasicsExtended
    {
        /// <summary>
        /// Gets if we should design for repetitive stress.
        /// </summary>
        bool RepStress { get;}
    }
}
