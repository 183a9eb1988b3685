namespace LormeNix.DevEx.Structure.CriteriaOperator
{
	using DevExpress.Data.Filtering;

	using LormeNix.DevEx.Structure.Enums;

	/// <summary>
	/// The LormeNix wrapper of DevEx.Data.Filtering.BinaryOperator class.
	/// </summary>
	public class LormeNixDevExCriteriaBinaryOperator : LormeNixDevExCriteriaOperator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LormeNixDevExCriteriaBinaryOperator"/> class.
		/// </summary>
		/// <param name="containedCriteria">The DevEx.Data.Filtering.CriteriaOperator containing the properties to be made available for wrapping.  Cannot be null.</param>
		/// <param name="leftOperand">The left operand.  Cannot be null.</param>
		/// <param name="rightOperand">The right operand.  Cannot be null.</param>
		internal LormeNixDevExCriteriaBinaryOperator(BinaryOperator containedCriteria, LormeNixDevExCriteriaOperator leftOperand, LormeNixDevExCriteriaOperator rightOperand)
			: base(containedCriteria)
		{
			// The operands are stored as given and are not taken from the contained
			// BinaryOperator. They are readonly, so only OperatorType can change after
			// construction.
			this._leftOperand = leftOperand;
			this._rightOperand = rightOperand;
		}

		/// <summary>
		/// Gets the left operand.
		/// </summary>
		/// <value>
		/// The left operand.
		/// </value>
		public LormeNixDevExCriteriaOperator LeftOperand
		{
			get
			{
				return this._leftOperand;
			}
		}

		/// <summary>
		/// Gets the right operand.
		/// </summary>
		/// <value>
		/// The right operand.
		/// </value>
		public LormeNixDevExCriteriaOperator RightOperand
		{
			get
			{
				return this._rightOperand;
			}
		}

		/// <summary>
		/// Gets or sets the type of the operator.
		/// </summary>
		/// <value>
		/// The operatorType.
		/// </value>
		public LormeNixDevExBinaryOperatorType OperatorType
		{
			get
			{
				// This reads straight through to the wrapped BinaryOperator, so a change made
				// directly on that object shows here.
				return this.BinaryOperator.OperatorType.ConvertFromDevExpress();
			}

			set
			{
				// This writes to the wrapped BinaryOperator itself, so the change applies to the
				// DevExpress criteria this wrapper contains.
				this.BinaryOperator.OperatorType = value.ConvertToDevExpress();
			}
		}

		/// <summary>
		/// Gets the wrapped binary operator.  Will return a type of DevEx.Data.Filtering.BinaryOperator.
		/// </summary>
		/// <value>
		/// The wrapped binary operator.
		/// </value>
		private BinaryOperator BinaryOperator
		{
			get
			{
				// The as cast yields null if the contained operator is not a BinaryOperator.
				// OperatorType then dereferences that null.
				return this.Operator as BinaryOperator;
			}
		}

		/// <summary>
		/// The left operand.
		/// </summary>
		private readonly LormeNixDevExCriteriaOperator _leftOperand;

		/// <summary>
		/// The right operand.
		/// </summary>
		private readonly LormeNixDevExCriteriaOperator _rightOperand;
	}
}
