using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
	/// <summary>
	/// Parameters for moving around a frame.
	/// </summary>
	internal class PointMember
	{
		#region Fields

		/// <summary>
		/// Vector2 is used as a mutable value here, so X and Y edit this field directly rather than
		/// a returned copy.
		/// </summary>
		private Vector2 _point;

		private Member _member;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets or sets the X and Y coordinates of the point.
		/// </summary>
		public Vector2 Point
		{
			get
			{
				return _point;
			}
			set
			{
				_point = value;
			}
		}

		/// <summary>
		/// Gets or sets the X coordinate of the point.
		/// </summary>
		public double X
		{
			get
			{
				// Reads straight from the stored point, so a later change to Point is seen here
				// too.
				return _point.X;
			}
			set
			{
				_point.X = value;
			}
		}

		/// <summary>
		/// Gets or sets the Y coordinate of the point.
		/// </summary>
		public double Y
		{
			get
			{
				return _point.Y;
			}
			set
			{
				_point.Y = value;
			}
		}

		/// <summary>
		/// Gets the member along which the move is to take place.
		/// </summary>
		public Member Member
		{
			get
			{
				return _member;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Initializes a new PointMember.
		/// </summary>
		public PointMember(Vector2 point, Member member)
		{
			_point = point;
			// May be null; ToString prints "(no member)" in that case instead of failing.
			_member = member;
		}

		/// <summary>
		/// Displays a text image of the object.
		/// </summary>
		public override string ToString()
		{
			string memberId = Member == null ? "(no member)" : Member.Id;
			return string.Format("{0} {1}", memberId, Point);
		}

		#endregion Methods
	}
}
