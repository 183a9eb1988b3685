/*
 * Stores a circular hole by radius and X, Y position, and compares two holes within a tolerance.
 */
using System;

namespace LormeNix.Materials.Model
{
	public class Hole
	{
		public Hole( float radius, float x, float y )
		{
			_radius = radius;
			_x = x;
			_y = y;
		}

		public float Radius { get { return _radius; } }
		public float X { get { return _x; } }
		public float Y { get { return _y; } }

		/// <summary>
		/// Radius, X and Y must each differ by at most tol, inclusive; a negative tol never
		/// matches.
		/// </summary>
		public bool Same( Hole hole, float tol )
		{
			return Math.Abs( _radius - hole._radius ) <= tol
				&& Math.Abs( _x - hole._x ) <= tol
				&& Math.Abs( _y - hole._y ) <= tol;
		}

		private readonly float _radius;
		private readonly float _x;
		private readonly float _y;
	}
}
