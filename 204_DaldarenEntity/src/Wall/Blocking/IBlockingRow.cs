using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity.Wall.Blocking
{
	/// <summary>
	/// Interface to the Blocking Row class
	/// </summary>
	public interface IBlockingRow : IBlockingComponent, ISelectableEnd, ILinearModify, IWallPlanViewEditComponent
	{
		/// <summary>
		/// Writable reference segment for the row.
		/// </summary>
		LineSeg ReferenceSegment { get; set; }
		
		/// <summary>
		/// Gets the start value from top of plate.
		/// </summary>
		/// <value>The start value from top plate.</value>
		float Start { get; }

		/// <summary>
		/// Gets the end value from top of plate.
		/// </summary>
		/// <value>The end value from top plate.</value>
		float End { get; }
		
		/// <summary>
		/// Per-block supported product specifications.
		/// </summary>
		ProductSpecificationCollection PerBlockSupportedUDM { get; set; }
		
		/// <summary>
		/// The FromWallStart and FromWallEnd flags say whether the row runs from the wall's start
		/// or end.
		/// </summary>
		bool FromWallStart { get; }
        bool FromWallEnd { get; }

        /// <summary>
        /// Returns whether the given block was deleted from the row.
        /// </summary>
        bool DeleteBlock(IWoodWallMember block);
        
		/// <summary>
		/// Returns false when no heights are found at the offset. The top and bottom values are
		/// valid only when it returns true.
		/// </summary>
		bool GetHeightsAtOffset(float offset, out float top, out float bottom);

        /// <summary>
        /// Gets or Sets the distance from the offset point (towards the reference point)to the centerline of the blocking member.
        /// </summary>
        float IndicatorOffset
        {
            // Writable, so callers can move the indicator.
            get;
            set;
        }
	}
}
