/*
 * Provides a closed set of three consumption-rule categories (material category, application
 * category and member type). Each is a singleton whose three Visibility properties show exactly
 * one matching selector and collapse the other two. The private constructor lets only the nested
 * subclasses derive, and the static constructor creates one instance of each, so callers can
 * compare categories by reference. LengthTypes offers all three categories, while QuantityTypes
 * leaves out member type. Each display name is read from resources once, when the type is first
 * initialized.
 */
using System.Collections.Generic;
using System.Windows;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
	public abstract class ConsumptionRuleCategory
	{
		private readonly string _name;

		public string Name => _name;

		public abstract Visibility MaterialCategoryVisibility
		{
			get;
		}

		public abstract Visibility ApplicationCategoryVisibility
		{
			get;
		}

		public abstract Visibility MemberTypeVisibility
		{
			get;
		}

		/// <summary>
		/// Private, so the nested classes below are the only possible subclasses and the set of
		/// categories cannot grow from outside.
		/// </summary>
		private ConsumptionRuleCategory(string name)
		{
			_name = name;
		}

		private static readonly ConsumptionRuleCategory[] _lengthTypes;

		private static readonly ConsumptionRuleCategory[] _quantityTypes;

		public static IEnumerable<ConsumptionRuleCategory> LengthTypes => _lengthTypes;

		public static IEnumerable<ConsumptionRuleCategory> QuantityTypes => _quantityTypes;

		private static readonly TypeMaterialCategory _materialCategory;

		private class TypeMaterialCategory : ConsumptionRuleCategory
		{
			public override Visibility MaterialCategoryVisibility => Visibility.Visible;

			public override Visibility ApplicationCategoryVisibility => Visibility.Collapsed;

			public override Visibility MemberTypeVisibility => Visibility.Collapsed;

			public TypeMaterialCategory()
				: base(MaterialManagementUIHelpers.GetResourceString("CategoryTypeEnum_MaterialCategory"))
			{
			}
		}

		public static ConsumptionRuleCategory MaterialCategory => _materialCategory;

		private static readonly TypeApplicationCategory _applicationCategory;

		private class TypeApplicationCategory : ConsumptionRuleCategory
		{
			public override Visibility MaterialCategoryVisibility => Visibility.Collapsed;

			public override Visibility ApplicationCategoryVisibility => Visibility.Visible;

			public override Visibility MemberTypeVisibility => Visibility.Collapsed;

			public TypeApplicationCategory()
				: base(MaterialManagementUIHelpers.GetResourceString("CategoryTypeEnum_ApplicationCategory"))
			{
			}
		}

		public static ConsumptionRuleCategory ApplicationCategory => _applicationCategory;

		private static readonly TypeMemberType _memberType;

		private class TypeMemberType : ConsumptionRuleCategory
		{
			public override Visibility MaterialCategoryVisibility => Visibility.Collapsed;

			public override Visibility ApplicationCategoryVisibility => Visibility.Collapsed;

			public override Visibility MemberTypeVisibility => Visibility.Visible;

			public TypeMemberType()
				: base(MaterialManagementUIHelpers.GetResourceString("CategoryTypeEnum_MemberType"))
			{
			}
		}

		public static ConsumptionRuleCategory MemberType => _memberType;

		static ConsumptionRuleCategory()
		{
			// The instances must exist before the arrays are built; putting the array lines first
			// would fill them with nulls.
			_materialCategory = new TypeMaterialCategory();
			_applicationCategory = new TypeApplicationCategory();
			_memberType = new TypeMemberType();
			_lengthTypes = new ConsumptionRuleCategory[3] { _materialCategory, _applicationCategory, _memberType };
			// Same first two entries as the length list, in the same order; only MemberType is
			// left out.
			_quantityTypes = new ConsumptionRuleCategory[2] { _materialCategory, _applicationCategory };
		}
	}
}
