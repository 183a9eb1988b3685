namespace LormeNix.DevEx.Structure.CriteriaOperator
{
	using DevExpress.Data.Filtering;

	/// <summary>
	/// The LormeNix wrapper of DevEx.Data.Filtering.BetweenOperator class.
	/// </summary>
	public class LormeNixDevExCriteriaBetweenOperator : LormeNixDevExCriteriaOperator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LormeNixDevExCriteriaBetweenOperator"/> class.
		/// </summary>
		/// <param name="containedCriteria">The base LormeNixDevExCriteriaOperator whose properties are being made available.  Cannot be null.</param>
		/// <param name="beginExpression">The lower bound of an interval.  Cannot be null.</param>
		/// <param name="endExpression">The upper bound of an interval.  Cannot be null.</param>
		/// <param name="testExpression">The result of a closed interval range test.  Cannot be null.</param>
		internal LormeNixDevExCriteriaBetweenOperator(
			BetweenOperator containedCriteria,
			LormeNixDevExCriteriaOperator beginExpression,
			LormeNixDevExCriteriaOperator endExpression,
			LormeNixDevExCriteriaOperator testExpression)
			: base(containedCriteria)
		{
			// The three bounds are already-wrapped objects supplied by the caller. They are stored
			// separately from the contained BetweenOperator and are not read back from it.
			this._beginExpression = beginExpression;
			this._endExpression = endExpression;
			// The fields are readonly, so these references are fixed for the life of the wrapper.
			// Changes made afterwards to the contained operator's own expressions are not
			// reflected in these properties.
			this._testExpression = testExpression;
		}

		/// <summary>
		/// Gets the lower bound of an interval.
		/// </summary>
		/// <value>
		/// The lower bound of an interval.
		/// </value>
		public LormeNixDevExCriteriaOperator BeginExpression
		{
			get
			{
				// This returns the stored wrapper, not a fresh wrap of the contained operator's
				// begin expression.
				return this._beginExpression;
			}
		}

		/// <summary>
		/// Gets the upper bound of an interval.
		/// </summary>
		/// <value>
		/// The upper bound of an interval.
		/// </value>
		public LormeNixDevExCriteriaOperator EndExpression
		{
			get
			{
				return this._endExpression;
			}
		}

		/// <summary>
		/// Gets the result of a closed interval range test.
		/// </summary>
		/// <value>
		/// The result of a closed interval range test.
		/// </value>
		public LormeNixDevExCriteriaOperator TestExpression
		{
			get
			{
				return this._testExpression;
			}
		}

		/// <summary>
		/// The lower bound of an interval.
		/// </summary>
		private readonly LormeNixDevExCriteriaOperator _beginExpression;

		/// <summary>
		/// The upper bound of an interval.
		/// </summary>
		private readonly LormeNixDevExCriteriaOperator _endExpression;

		/// <summary>
		/// The result of a closed interval range test.
		/// </summary>
		private readonly LormeNixDevExCriteriaOperator _testExpression;
	}
}
