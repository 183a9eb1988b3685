/*
 * Builds a range wastage rule from a suite rule handle. The From, To and ResultingLength distances
 * are converted from suite units, and wastage is kept either as a plain value or as a fraction.
 * MaterialAccumulates narrows the base test to lengths inside the range, widened by a tolerance,
 * and SameContents compares every field after the base checks.
 */
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;
using Daldaren.Shared;
using LormeNix.Materials.ModelAccess;
using IRWastage = LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;

namespace Daldaren.Materials
{
	/// <summary>
	/// Given a material, suite/algo rule and length, return the calculated wastage amount
	/// </summary>
	[Serializable]
	public class RangeAccumulationRule : AccumulationRule	
	{
		#region Fields

		private readonly float _to;
		private readonly float _from;
		private readonly float _resultingLength;
		private readonly WastageTypeEnum _wastageType = WastageTypeEnum.Percent;
		private readonly float _wastageValue;
		private readonly Guid _formulaID;

		#endregion Fields

		#region Constructors

		public RangeAccumulationRule(RangeRuleHandle suiteRule, 
									LormeNix.Utilities.IFacilityAccessor facc, 
									IInventoryMaterial material)
			: base(suiteRule.Id, suiteRule.RuleName, LormeNix.MaterialManagement.BusinessInterfaces.Enums.AccumulationRuleType.Range, facc, material)
		{
			// Only the three distances go through DistanceFromSuite; the wastage value is not
			// unit-converted.
			_to = UnitsFactory.DefaultInstance.DistanceFromSuite((float)suiteRule.Properties.To);
			_from = UnitsFactory.DefaultInstance.DistanceFromSuite((float)suiteRule.Properties.From);
			_resultingLength = UnitsFactory.DefaultInstance.DistanceFromSuite((float)suiteRule.Properties.ResultingLength);
			_wastageType	= suiteRule.Properties.WastageType;
			// Any type other than Value is divided by 100: a suite value of 5.0 becomes 0.05 when
			// the type is Percent, but stays 5.0 when the type is Value.
			_wastageValue = _wastageType == WastageTypeEnum.Value ? (float)suiteRule.Properties.WastageValue : (float)(suiteRule.Properties.WastageValue / 100.0); // Suite stores as a percentage 1.0 = 1%
			_formulaID = suiteRule.Properties.FormulaId;
		}

		#endregion Constructors

		#region Properties

		public float To => _to;
		public float From => _from;
		public float ResultingLength => _resultingLength;
		public WastageTypeEnum WastageType => _wastageType;
		public float WastageValue => _wastageValue;
		public Guid FormulaID => _formulaID;

		#endregion Properties

		#region Methods

		/// <summary>
		/// The window is open at both ends and widened by ToleranceDistance: with From 10 and To
		/// 20, a length of exactly 20 passes, while 20 plus the tolerance fails. The &amp;&amp;
		/// short-circuits, so the window is only tested when the base test passes.
		/// </summary>
		public override bool MaterialAccumulates(Guid materialId, float length)
		{
			return base.MaterialAccumulates(materialId, length) &&
					_from - Units.ToleranceDistance < length && length < _to + Units.ToleranceDistance;
		}

		public override bool SameContents(AccumulationRule other)
		{
			if (ReferenceEquals(this, other))
				return true;
			if (!base.SameContents(other))
				return false;
			// The cast throws InvalidCastException if another AccumulationRule subclass passed the
			// base check.
			var otherRange = (RangeAccumulationRule)other;
			if (!Daldaren.Shared.Units.RoughlyEqual(To, otherRange.To))
				return false;
			if (!Daldaren.Shared.Units.RoughlyEqual(From, otherRange.From))
				return false;
			if (!Daldaren.Shared.Units.RoughlyEqual(ResultingLength, otherRange.ResultingLength))
				return false;
			// WastageType is compared exactly because it decides how WastageValue was scaled in
			// the constructor.
			if (WastageType != otherRange.WastageType)
				return false;
			if (!Daldaren.Shared.Units.RoughlyEqual(WastageValue, otherRange.WastageValue))
				return false;
			// The formula ID is compared exactly, not by tolerance.
			if (FormulaID != otherRange.FormulaID)
				return false;
			return true;
		}

		#region Legacy Serialization Support

		/// <summary>
		/// Deserialization goes entirely through the base constructor, with no extra reading here.
		/// </summary>
		private RangeAccumulationRule(SerializationInfo info, StreamingContext context) : base(info, context) { }
		override public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}
		#endregion

		#endregion Methods
	}
}
