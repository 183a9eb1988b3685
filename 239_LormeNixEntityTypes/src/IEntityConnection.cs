using System;
using System.Linq;
using LormeNix.Geometry;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An interface to data for a connection.
	/// </summary>
	public interface IEntityConnection
	{
		#region Properties

			/// <summary>
			/// The type of bearing.
			/// </summary>
			[NameTag("TTD_BearingType")]
			BearingType Type
			{
				// The setter lets the bearing kind be reassigned after the connection is built, so
				// readers should not cache it.
				get;
				set;
			}

			/// <summary>
			/// The location of the connection.
			/// </summary>
			[NameTag("TTD_BearingLocation")]
			Point2D Location
			{
				// Point2D is in the truss's own two-dimensional coordinates, not building
				// coordinates.
				get;
				set;
			}

			/// <summary>
			/// The width of the connection.
			/// </summary>
			[NameTag("TTD_BearingWidth")]
			float Width
			{
				// A width of zero is not rejected here; consumers must handle a point-like
				// bearing.
				get;
				set;
			}

			/// <summary>
			/// The value that indicates whether the connection is on the top or bottom chord of the truss.
			/// </summary>
			[NameTag("TTD_BearingOnTC")]
			bool OnTop
			{
				// True means the connection is on the top chord and false means the bottom chord;
				// there is no third state.
				get;
				set;
			}

			/// <summary>
			/// Gets or sets an <see cref="IEntityTypeBasicData"/> object that holds data about the truss type connected.
			/// </summary>
			[NameTag("TTD_ConnectedEntity")]
			IEntityTypeBasicData ConnectedEntity
			{
				// May be left unassigned; callers should check for null before reading its flags.
				get;
				set;
			}

			/// <summary>
			/// Gets the distance on the connected entity to the next support from this connection.
			/// </summary>
			[NameTag("TTD_DistanceToNextSupportOnConnectedEntity")]
			float DistanceToNextSupportOnConnectedEntity { get; set; }

			/// <summary>
			/// Gets the angle in radians on the connected entity between this object and the next support.
			/// </summary>
			[NameTag("TTD_AngleToConnectedEntity")]
			float AngleToConnectedEntity { get; set; }

		#endregion Properties
	}
}
