using System;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// Basic information about a plane of a truss type.
	/// </summary>
	public interface IPlaneData
	{
		#region Properties

			/// <summary>
			/// Gets or sets the plane type.
			/// </summary>
			[NameTag("TTD_PlaneType")]
			PlaneType Type
			{
				// Defaults to RoofPlane, which is zero, when never assigned.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the pitch of the plane.
			/// </summary>
			[NameTag("TTD_PlanePitch")]
			float Pitch
			{
				// No unit is fixed here; stay consistent with the chord and plate Pitch values.
				get;
				set;
			}

		#endregion Properties
	}
}
