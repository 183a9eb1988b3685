namespace LormeNix.DevEx.Structure.CriteriaOperator
{
	using DevExpress.Data.Filtering;

	/// <summary>
	/// The LormeNix wrapper of DevEx.Data.Filtering.ConstantValue class.
	/// </summary>
	public class LormeNixDevExCriteriaConstantValue : LormeNixDevExCriteriaOperator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LormeNixDevExCriteriaConstantValue"/> class.
		/// </summary>
		/// <param name="containedCriteria">The base DevEx.Data.Filtering.CriteriaOperator whose properties and methods are being wrapped.  Cannot be null.</param>
		public LormeNixDevExCriteriaConstantValue(ConstantValue containedCriteria)
			: base(containedCriteria)
		{
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		public object Value
		{
			get
			{
				// Reads and writes go straight through to the wrapped ConstantValue. No copy is
				// kept, so both sides always see the same value.
				return this.ConstantValue.Value;
			}

			set
			{
				this.ConstantValue.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the XML value.
		/// </summary>
		/// <value>
		/// The XML value.
		/// </value>
		public object XmlValue
		{
			get
			{
				return this.ConstantValue.XmlValue;
			}

			set
			{
				// XmlValue is forwarded to the wrapped ConstantValue exactly as Value is, with no
				// conversion done here.
				this.ConstantValue.XmlValue = value;
			}
		}

		/// <summary>
		/// Gets the wrapped constant value.  Will return a type of DevEx.Data.Filtering.ConstantValue.
		/// </summary>
		/// <value>
		/// The wrapped constant value.
		/// </value>
		private ConstantValue ConstantValue
		{
			get
			{
				// The as cast yields null if the contained operator is not a ConstantValue. Value
				// and XmlValue then dereference that null.
				return this.Operator as ConstantValue;
			}
		}
	}
}
