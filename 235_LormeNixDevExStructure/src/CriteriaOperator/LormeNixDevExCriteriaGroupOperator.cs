namespace LormeNix.DevEx.Structure.CriteriaOperator
{
	using System.Collections.Generic;

	using DevExpress.Data.Filtering;

	using LormeNix.DevEx.Structure.Enums;

	/// <summary>
	/// The LormeNix wrapper of DevEx.Data.Filtering.GroupOperator class.
	/// </summary>
	public class LormeNixDevExCriteriaGroupOperator : LormeNixDevExCriteriaOperator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LormeNixDevExCriteriaGroupOperator"/> class.
		/// </summary>
		/// <param name="wrappedOperator">The DevEx.Data.Filtering.GroupOperator whose methods and properties are being wrapped.  Cannot be null.</param>
		/// <param name="wrappedCriteria">The wrapped operands of the group.</param>
		internal LormeNixDevExCriteriaGroupOperator(GroupOperator wrappedOperator, List<LormeNixDevExCriteriaOperator> wrappedCriteria)
			: base(wrappedOperator)
		{
			// The list reference is kept, not copied, so later changes the caller makes to the
			// list show up in Operands.
			this._operands = wrappedCriteria;
		}

		/// <summary>
		/// Gets the operands.
		/// </summary>
		/// <value>
		/// The operands.
		/// </value>
		public IEnumerable<LormeNixDevExCriteriaOperator> Operands
		{
			get
			{
				// The same list instance is exposed as IEnumerable, so callers are not offered Add
				// or Remove through this property.
				return this._operands;
			}
		}

		/// <summary>
		/// Gets or sets the GroupOperatorType.
		/// </summary>
		/// <value>
		/// The the GroupOperatorType.
		/// </value>
		public LormeNixDevExGroupOperatorType OperatorType
		{
			get
			{
				// This reads straight through to the wrapped GroupOperator, for example an And or
				// Or grouping.
				return this.GroupOperator.OperatorType.ConvertFromDevExpress();
			}

			set
			{
				// This writes to the wrapped GroupOperator. The separately stored operand wrappers
				// are not touched.
				this.GroupOperator.OperatorType = value.ConvertToDevExpress();
			}
		}

		/// <summary>
		/// Gets the wrapped group operator.  Will return a type of DevEx.Data.Filtering.GroupOperator.
		/// </summary>
		/// <value>
		/// The wrapped group operator.
		/// </value>
		private GroupOperator GroupOperator
		{
			get
			{
				// The as cast yields null if the contained operator is not a GroupOperator.
				// OperatorType then dereferences that null.
				return this.Operator as GroupOperator;
			}
		}

		/// <summary>
		/// The operands.
		/// </summary>
		private readonly List<LormeNixDevExCriteriaOperator> _operands;
	}
}
