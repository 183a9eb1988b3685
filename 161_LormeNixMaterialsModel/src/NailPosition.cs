/*
 * Stores a nail's X, Y position and treats two positions as the same when each coordinate differs
 * by at most a tolerance.
 */
using System;

namespace LormeNix.Materials.Model
{
	public class NailPosition
	{
		public NailPosition( float x, float y  )
		{
			_x = x;
			_y = y;
		}

		public float X { get { return _x; } }
		public float Y { get { return _y; } }

		public bool Same(NailPosition position, float tol )
		{
			return Math.Abs( _x - position._x ) <= tol
				&& Math.Abs( _y - position._y ) <= tol;
		}

		private readonly float _x;
		private readonly float _y;
	}
}
