/*
 * Builds a random-length wastage rule from a suite rule handle. The handle's members are converted
 * into a list, and the settings of the first member marked default are copied into fields, so
 * callers read them without scanning. SameContents runs the base checks first, then compares the
 * default settings and the members pairwise by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Serialization;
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
	public class RandomLengthAccumulationRule : AccumulationRule	
	{
		#region Fields

		/// <summary>
		/// Order matters: SameContents compares members by index, so the same members in a
		/// different order count as different.
		/// </summary>
		private readonly List<RandomLengthAccumulationRuleMember> _members;
		private readonly float _defaultLength;
		/// <summary>
		/// Percent remains when no member is default, while length and wastage stay zero and
		/// HasDefault false.
		/// </summary>
		private readonly WastageTypeEnum _defaultWastageType = WastageTypeEnum.Percent;
		private readonly float _defaultWastage;
		private readonly bool _hasDefault;

		#endregion Fields

		#region Constructors

		public RandomLengthAccumulationRule(RandomLengthRuleHandle suiteRule, LormeNix.Utilities.IFacilityAccessor facc, IInventoryMaterial material)
			: base(suiteRule.Id, suiteRule.RuleName, LormeNix.MaterialManagement.BusinessInterfaces.Enums.AccumulationRuleType.RandomLength, facc, material)
		{
			_members = RandomLengthAccumulationRuleMember.ConvertSuiteMembers(suiteRule.Properties.Members).ToList();
			// Only the first default member is used; the break skips any later ones.
			foreach (var member in _members)
			{
				if (member.IsDefault)
				{
					_defaultLength = member.Length;
					_defaultWastageType = member.WastageType;
					_defaultWastage = member.WastageValue;
					_hasDefault = true;
					break;
				}
			}
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Note: may be empty
		/// </summary>
		public IEnumerable<RandomLengthAccumulationRuleMember> RandomLengthAccumulationRuleMembers => _members;

		public float DefaultLength => _defaultLength;
		public WastageTypeEnum DefaultWastageType => _defaultWastageType;
		public float DefaultWastage => _defaultWastage;
		public bool HasDefault => _hasDefault;

		#endregion Properties

		#region Methods

		public override bool SameContents(AccumulationRule other)
		{
			if (ReferenceEquals(this, other))
				return true;
			if (!base.SameContents(other))
				return false;
			// This cast throws InvalidCastException if another AccumulationRule subclass passed
			// the base check.
			var otherRandom = (RandomLengthAccumulationRule)other;
			if (_members.Count != otherRandom._members.Count)
				return false;
			// Exclusive or: fails when exactly one of the two rules has a default member.
			if (HasDefault ^ otherRandom.HasDefault)
				return false;
			// Float values use RoughlyEqual rather than exact equality; two rules without defaults
			// both hold zero here and pass.
			if (!Daldaren.Shared.Units.RoughlyEqual(DefaultLength, otherRandom.DefaultLength))
				return false;
			if (DefaultWastageType != otherRandom.DefaultWastageType)
				return false;
			if (!Daldaren.Shared.Units.RoughlyEqual(DefaultWastage, otherRandom.DefaultWastage))
				return false;
			for (int i = 0; i < _members.Count; i++)
			{
				if (!_members[i].SameContents(otherRandom._members[i]))
					return false;
			}
			return true;
		}

		#region Legacy Serialization Support

		/// <summary>
		/// Deserialization goes entirely through the base constructor.
		/// </summary>
		private RandomLengthAccumulationRule(SerializationInfo info, StreamingContext context) : base(info, context) { }
		override public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}
		#endregion

		#endregion Methods
	}
}
