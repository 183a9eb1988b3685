using System;

using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// A view-model for a member of a random length rule.
	/// </summary>
	public class RandomLengthMemberItem : HandleBase
	{
		private RandomLengthMember _member;
		private bool _isDefault;
		private double _length;
		private double _percentage;
		/// <summary>
		/// Like the other fields, these are edits that reach _member only through Apply.
		/// </summary>
		private WastageType _wastageType;
		private double _wastageValue;

		/// <summary>
		/// Gets the member.
		/// </summary>
		/// <value>
		/// The member.
		/// </value>
		public RandomLengthMember Member 
		{
			get { return _member; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is default.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is default; otherwise, <c>false</c>.
		/// </value>
		public bool IsDefault 
		{
			get { return _isDefault; }
			set
			{
				if(value == _isDefault)
					return;
				_isDefault = value;
				OnPropertyChanged("IsDefault");
			}
		}

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		/// <value>
		/// The length.
		/// </value>
		public double Length 
		{
			get { return _length; }
			set
			{
				if(value == _length)
					return;
				_length = value;
				OnPropertyChanged("Length");
			}
		}

		/// <summary>
		/// Gets or sets the percentage.
		/// </summary>
		/// <value>
		/// The percentage.
		/// </value>
		public double Percentage 
		{
			get { return _percentage; }
			set
			{
				if(value == _percentage) 
					return;
				_percentage = value;
				OnPropertyChanged("Percentage");
			}
		}

		/// <summary>
		/// Gets or sets the type of the wastage.
		/// </summary>
		/// <value>
		/// The type of the wastage.
		/// </value>
		public WastageType WastageType {
			get => _wastageType;
			set {
				if(value != _wastageType)
				{
					_wastageType = value;
					OnPropertyChanged(nameof(WastageType));
					// Bindings on the tuple depend on both value and type, so it is raised again
					// here.
					OnPropertyChanged(nameof(WastageValueTuple));
				}
			}
		}

		/// <summary>
		/// Gets or sets the wastage value.
		/// </summary>
		/// <value>
		/// The wastage value.
		/// </value>
		public double WastageValue {
			get => _wastageValue;
			set
			{
				if(value != _wastageValue) {
					_wastageValue = value;
					OnPropertyChanged(nameof(WastageValue));
					OnPropertyChanged(nameof(WastageValueTuple));
				}
			}
		}
		public Tuple<double, WastageType> WastageValueTuple {
			get => new Tuple<double, WastageType>(WastageValue, WastageType);
			// Only Item1 is taken; the wastage type is left as it is.
			set => WastageValue = value.Item1;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RandomLengthMemberItem"/> class.
		/// </summary>
		/// <param name="member">The member.</param>
		public RandomLengthMemberItem(RandomLengthMember member)
		{
			_member = member;
			_isDefault = _member.IsDefault;
			_length = _member.Length;
			_percentage = _member.Percentage;
			_wastageType = WastageType.FromEnum(member.WastageType);
			_wastageValue = _member.WastageValue;
		}

		/// <summary>
		/// Apply the changes.
		/// </summary>
		public void Apply()
		{
			// The share is clamped to 0..100 and truncated to a byte, so 33.7 is stored as 33 and
			// 150 as 100. The parent rule checks the sum before this, but the truncated values can
			// total less than 100.
			byte percentage = (byte) System.Math.Max(0, System.Math.Min(100, _percentage));
			// A new member is built with the same Id, so the identity is kept across edits.
			_member = new RandomLengthMember(
				_member.Id,
				_length,
				percentage,
				_isDefault,
				_wastageType.WastageTypeEnum,
				_wastageType == WastageType.None ? 0 : _wastageValue);
		}
	}

	/// <summary>
	/// A view-model for a single preconfigured stock length optimization rule.
	/// </summary>
	public sealed class StockLengthOptimizationRuleItem : HandleBase 
	{
		private PreconfiguredRuleProperties _properties;

		/// <summary>
		/// Initializes a new instance of the <see cref="StockLengthOptimizationRuleItem"/> class.
		/// </summary>
		public StockLengthOptimizationRuleItem()
		{
			_properties = new PreconfiguredRuleProperties();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StockLengthOptimizationRuleItem"/> class.
		/// </summary>
		/// <param name="properties">The properties.</param>
		public StockLengthOptimizationRuleItem(PreconfiguredRuleProperties properties)
		{
			_properties = properties;
		}

		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <value>
		/// The properties.
		/// </value>
		public PreconfiguredRuleProperties Properties 
		{
			get { return _properties; }
		}

		/// <summary>
		/// Apply the changes.
		/// </summary>
		public void Apply()
		{
			// Apply resets to default properties; nothing can be edited on this rule.
			_properties = new PreconfiguredRuleProperties();
		}
	}

	/// <summary>
	/// A view-model for a single preconfigured total linear footage rule.
	/// </summary>
	public sealed class TotalLinearFootageRuleItem : HandleBase 
	{
		private PreconfiguredRuleProperties _properties;

		/// <summary>
		/// Initializes a new instance of the <see cref="TotalLinearFootageRuleItem"/> class.
		/// </summary>
		public TotalLinearFootageRuleItem()
		{
			_properties = new PreconfiguredRuleProperties();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TotalLinearFootageRuleItem"/> class.
		/// </summary>
		/// <param name="properties">The properties.</param>
		public TotalLinearFootageRuleItem(PreconfiguredRuleProperties properties)
		{
			_properties = properties;
		}

		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <value>
		/// The properties.
		/// </value>
		public PreconfiguredRuleProperties Properties 
		{
			get { return _properties; }
		}

		/// <summary>
		/// Apply the changes.
		/// </summary>
		public void Apply()
		{
			// Apply resets to default properties; nothing can be edited on this rule.
			_properties = new PreconfiguredRuleProperties();
		}
	}
}
