/*
 * Holds a minimum and maximum construct depth for a hanger condition. The defaults are 0 and
 * float.MaxValue. DataEquals compares only these two bounds.
 */
using LormeNix.ConnectionDesign.Objects;
using System;
using System.Windows.Forms;

namespace LormeNix.ConnectionDesign.Data
{
	public class HangerConstructDepthCondition : HangerCondition
	{
		#region Private Variables

		private float _minConstructDepth;
		private float _maxConstructDepth;

		#endregion Private Variables

		#region Public Methods

		public HangerConstructDepthCondition()
		{
			// ConditionType is set here, but Name is not.
			ConditionType = HangerConditionType.ConstructDepth;
			_minConstructDepth = 0.0f;
			_maxConstructDepth = float.MaxValue;
		}

		public float MinConstructDepth
		{
			get
			{
				return _minConstructDepth;
			}
			set
			{
				_minConstructDepth = value;
			}
		}

		public float MaxConstructDepth
		{
			get
			{
				return _maxConstructDepth;
			}
			set
			{
				_maxConstructDepth = value;
			}
		}

		public override bool DataEquals(object obj)
		{
			bool isEqual = false;
			if (this != null && obj != null && GetType() == obj.GetType())
			{
				HangerConstructDepthCondition comparedObj = (HangerConstructDepthCondition)obj;
				// float.Equals treats two NaN values as equal, unlike the == operator.
				isEqual = MinConstructDepth.Equals(comparedObj.MinConstructDepth) && MaxConstructDepth.Equals(comparedObj.MaxConstructDepth);
			}
			return isEqual;
		}

		#endregion Public Methods
	}
}
