/*
 * Supplies the argument type for plain value-and-symbol formats: argument 0 matches a
 * culture-aware decimal, and argument 1 matches the trailing symbol text.
 */
namespace LormeNix.Foundation.Units.UnitFormatters
{
	public sealed class StandardUnitFormatArgument : FormatStringArgument
	{
		#region Fields
		private UnitSymbolFormat _symbolFormat;
		#endregion

		public StandardUnitFormatArgument() { }

		internal StandardUnitFormatArgument(int argumentNumber) :
			base(new FormatStringArgument.ImmutableData("{" + argumentNumber.ToString() + "}", argumentNumber, string.Empty))
		{ }

		public UnitSymbolFormat SymbolFormat
		{
			get { return _symbolFormat; }
		}

		protected override string GetRegexString()
		{
			switch (this.Number)
			{
				case 0: return DecimalRegex;
				case 1: return CatchAll;
				default: throw new System.NotSupportedException(string.Format("The {0} only supports two arguments.", typeof(StandardUnitFormatter)));
			}
		}

		protected override bool LoadConfigurationComponents(string config)
		{
			// A config that names a UnitSymbolFormat value returns false, so the config stays as
			// raw text and component edits are ignored. Anything else falls back to Symbol and to
			// letter parsing.
			if (System.Enum.TryParse<UnitSymbolFormat>(config, out _symbolFormat))
			{
				return false;
			}

			_symbolFormat = UnitSymbolFormat.Symbol;
			return base.LoadConfigurationComponents(config);
		}
	}
}
