using LormeNix.Geometry;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// Basic information about a chord of a truss type.
	/// </summary>
	public interface ITrussChordData
	{
		#region Properties

			/// <summary>
			/// Gets or sets the chord starting point (heel for bottom chord,ridge for top chord).
			/// </summary>
			[NameTag("TTD_StartPoint")]
			Point2D StartPoint
			{
				// Start is the heel on a bottom chord and the ridge on a top chord, so the
				// direction differs by chord.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the chord ending point (end of jacks for bottom chord,roof edge for top chord.).
			/// </summary>
			[NameTag("TTD_EndPoint")]
			Point2D EndPoint
			{
				get;
				set;
			}

			/// <summary>
			/// Gets the pitch of the chord.
			/// </summary>
			[NameTag("TTD_Pitch")]
			float Pitch
			{
				// Get-only, so the pitch is worked out from the two points rather than stored.
				get;
			}

		#endregion Properties
	}
}
