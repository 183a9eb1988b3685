/*
 * Stores a 1D float range as a minimum and a maximum. The two-value constructor puts them in
 * order, but the setters do not, so Length and MidPoint check the order before computing.
 */
using System;
using System.Threading;

namespace LormeNix.Geometry
{
	/// <summary>	
	/// A simple interval in 1D (a special 1D Bounds).
	/// </summary>
	[Serializable]
	public sealed class Interval
	{
		#region Fields (2)

		private float _Maximum;
		private float _Minimum;

		#endregion Fields

		#region Constructors (2)

		public Interval()
		{
		}

		public Interval(float minimum, float maximum)
		{
			_Minimum = minimum;
			_Maximum = maximum;
			// Swaps reversed input, so (5, 2) is stored as minimum 2 and maximum 5.
			if (_Minimum > _Maximum)
			{
				float t = _Minimum;
				_Minimum = _Maximum;
				_Maximum = t;
			}
		}

		#endregion Constructors

		#region Properties (3)

		/// <summary>
		/// Returns max.
		/// </summary>
		public float Maximum
		{
			get{ return _Maximum; }
			set{ _Maximum = value; }
		}

		/// <summary>
		/// Returns min.
		/// </summary>
		public float Minimum
		{
			get{ return _Minimum; }
			set{ _Minimum = value; }
		}

		public float Length
		{
			get
			{
				// The properties can set Minimum above Maximum, so this read throws
				// InvalidOperationException instead of returning a negative length.
				if (_Minimum > _Maximum) throw new InvalidOperationException("Minimum should not be greater than Maximum");
				return _Maximum - _Minimum;
			}
		}

		public float MidPoint
		{
			get
			{
				if (_Minimum > _Maximum) throw new InvalidOperationException("Minimum should not be greater than Maximum");
				// For minimum 2 and maximum 5 this gives 3.5.
				return (_Minimum + _Maximum) / 2.0f;
			}
		}

		#endregion Properties

		#region Methods (7)

		public override string ToString()
		{
			return string.Format(
				System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat,
				"({0}, {1})",
				_Minimum.ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat),
				_Maximum.ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat));
		}

		public override int GetHashCode()
		{
			// Hashes the sum of both ends.
			return (_Minimum + _Maximum).GetHashCode();
		}
		#endregion Methods
	}
}
