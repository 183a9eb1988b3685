/*
 * Defines a condition holding one setback distance and whether that distance is a minimum
 * requirement or a maximum allowance. The parameter constructor reads the distance from
 * parameters[1] as an invariant-culture float and the mode from parameters[2]. DataEquals compares
 * both values.
 */
using LormeNix.ConnectionDesign.Objects;
using System;
using System.Globalization;

namespace LormeNix.ConnectionDesign.Data
{
	public class HangerEndVerticalSetbackDistanceCondition : HangerCondition
	{
		#region Private Variables

		private float _setbackDistance;
		private bool _isMinRequired;

		#endregion Private Variables

		#region Public Methods

		public float SetbackDistance
		{
			get
			{
				return _setbackDistance;
			}
			set
			{
				_setbackDistance = value;
			}
		}

		public bool IsMinRequired
		{
			get
			{
				return _isMinRequired;
			}
			set
			{
				_isMinRequired = value;
			}
		}

		public HangerEndVerticalSetbackDistanceCondition()
		{
			ConditionType = HangerConditionType.EndVerticalSetbackDistance;
			Name = HangerConditionType.EndVerticalSetbackDistance.ToString();
			// True is the default, so a condition means "minimum required" unless the parameters
			// say otherwise.
			_isMinRequired = true;
			_setbackDistance = 0.0f;
		}

		internal HangerEndVerticalSetbackDistanceCondition(HangerConditionUsageType hangerConditionUsageType) : this()
		{
			this.ConditionUsageType = hangerConditionUsageType;
		}

		internal HangerEndVerticalSetbackDistanceCondition(string name, HangerConditionUsageType hangerConditionUsageType)
			: this(hangerConditionUsageType)
		{
			this.Name = name;
		}

		internal HangerEndVerticalSetbackDistanceCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
			: this(name, hangerConditionUsageType)
		{
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}

			ConditionType = HangerConditionType.EndVerticalSetbackDistance;
			float value;
			// A missing or unparsable entry leaves the distance at 0.
			if (parameters.Length > 1 && float.TryParse(parameters[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				_setbackDistance = value;
			}

			if (parameters.Length > 2)
			{
				// The match is exact and case-sensitive: only "MaxAllowed" or "1" switch to the
				// maximum mode. Text like "maxallowed" or " 1" keeps IsMinRequired true.
				if (parameters[2] == "MaxAllowed" || parameters[2] == "1")
				{
					_isMinRequired = false;
				}
			}
		}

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

			HangerEndVerticalSetbackDistanceCondition objCompared = (HangerEndVerticalSetbackDistanceCondition)obj;
			if (!this.SetbackDistance.Equals(objCompared.SetbackDistance)) return false;
			// Name, ConditionType and ConditionUsageType are not part of this comparison.
			if (!(this.IsMinRequired == objCompared.IsMinRequired)) return false;

			return true;
		}

		#endregion Public Methods
	}
}
