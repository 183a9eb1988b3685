/*
 * Stores a hanger's dimensions: overall width, height and depth, the width and type of each side
 * flange, top flange depth, origin offset and a position mode. The parameterless constructor sets
 * zeros, FlangeType.None on both sides and PositionMode.Left. The full constructor chains to it
 * and then overwrites every field. DataEquals compares all ten stored values.
 */
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;
using System;

namespace LormeNix.ConnectionDesign.Data
{
	public class HangerDimension : XmlDatabaseObject
	{
		#region Private Variables

		private float _overallWidth;
		private float _overallHeight;
		private float _overallDepth;
		private float _leftFlangeWidth;
		private float _rightFlangeWidth;
		private float _topflangeDepth;
		private float _originOffset;
		private FlangeType _leftFlangeType;
		private FlangeType _rightFlangeType;
		private PositionMode _positionMode;

		#endregion //Private Variables

		#region Public Methods

		public HangerDimension()
		{
			_overallWidth = 0.0f;
			_overallHeight = 0.0f;
			_overallDepth = 0.0f;
			_leftFlangeWidth = 0.0f;
			_rightFlangeWidth = 0.0f;
			_topflangeDepth = 0.0f;
			_originOffset = 0.0f;
			_leftFlangeType = FlangeType.None;
			_rightFlangeType = FlangeType.None;
			_positionMode = PositionMode.Left;
		}

		/// <summary>
		/// All ten fields are assigned after this() runs, so none of the parameterless defaults
		/// survive this constructor.
		/// </summary>
		public HangerDimension(float overallWidth, float overallHeight, float overallDepth,
			float leftFlangeWidth, float rightFlangeWidth, float topFlangeDepth, float originOffset,
			FlangeType leftFlangeType, FlangeType rightFlangeType, PositionMode positionMode)
			: this()
		{
			_overallWidth = overallWidth;
			_overallHeight = overallHeight;
			_overallDepth = overallDepth;
			_leftFlangeWidth = leftFlangeWidth;
			_rightFlangeWidth = rightFlangeWidth;
			_topflangeDepth = topFlangeDepth;
			_originOffset = originOffset;
			_leftFlangeType = leftFlangeType;
			_rightFlangeType = rightFlangeType;
			_positionMode = positionMode;
		}

		public float OverallWidth
		{
			get
			{
				return _overallWidth;
			}
			set
			{
				_overallWidth = value;
			}
		}

		public float OverallHeight
		{
			get
			{
				return _overallHeight;
			}
			set
			{
				_overallHeight = value;
			}
		}

		public float OverallDepth
		{
			get
			{
				return _overallDepth;
			}
			set
			{
				_overallDepth = value;
			}
		}

		/// <summary>
		/// Read-only and returns the left flange width only; with a left width of 1.5 and a right
		/// width of 2.0 it gives 1.5. It has no field of its own, so DataEquals does not compare it
		/// separately.
		/// </summary>
		public float FlangeWidth
		{
			get
			{
				return _leftFlangeWidth;
			}
		}

		public float LeftFlangeWidth
		{
			get
			{
				return _leftFlangeWidth;
			}
			set
			{
				_leftFlangeWidth = value;
			}
		}

		public float RightFlangeWidth
		{
			get
			{
				return _rightFlangeWidth;
			}
			set
			{
				_rightFlangeWidth = value;
			}
		}

		public float TopFlangeDepth
		{
			get
			{
				return _topflangeDepth;
			}
			set
			{
				_topflangeDepth = value;
			}
		}

		public float OriginOffset
		{
			get
			{
				return _originOffset;
			}

			set
			{
				_originOffset = value;
			}
		}

		public FlangeType LeftFlangeType
		{
			get
			{
				return _leftFlangeType;
			}
			set
			{
				_leftFlangeType = value;
			}
		}

		public FlangeType RightFlangeType
		{
			get
			{
				return _rightFlangeType;
			}
			set
			{
				_rightFlangeType = value;
			}
		}

		public PositionMode PositionMode
		{
			get
			{
				return _positionMode;
			}
			set
			{
				_positionMode = value;
			}
		}

		/// <summary>
		/// Float fields are compared with Equals, which counts NaN as equal to NaN; enum fields are
		/// compared with ==.
		/// </summary>
		public override bool DataEquals(object obj)
		{
			if (this == null || obj == null)
			{
				return false;
			}

			if (GetType() != obj.GetType())
			{
				return false;
			}

			HangerDimension objCompared = (HangerDimension)obj;

			if (!this.OverallWidth.Equals(objCompared.OverallWidth)) return false;
			if (!this.OverallHeight.Equals(objCompared.OverallHeight)) return false;
			if (!this.OverallDepth.Equals(objCompared.OverallDepth)) return false;
			if (!this.LeftFlangeWidth.Equals(objCompared.LeftFlangeWidth)) return false;
			if (!this.RightFlangeWidth.Equals(objCompared.RightFlangeWidth)) return false;
			if (!(this.LeftFlangeType == objCompared.LeftFlangeType)) return false;
			if (!(this.RightFlangeType == objCompared.RightFlangeType)) return false;
			if (!this.TopFlangeDepth.Equals(objCompared.TopFlangeDepth)) return false;
			if (!(this.PositionMode == objCompared.PositionMode)) return false;
			if (!this.OriginOffset.Equals(objCompared.OriginOffset)) return false;

			return true;
		}

		#endregion //Public Methods
	}
}
