/*
 * A symbol holding a fixed value and a RuntimeSymbolType, both given at construction, that applies
 * to every context type. Evaluate ignores the selection and always reports success, returning the
 * value formatted with the invariant culture, or an empty string for null. The symbol type is only
 * stored and exposed.
 */
using LormeNix.Reporting.ReportEngine.Resources;
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.DataContext
{
	public class RuntimeSymbol : DataContextSymbol
	{
		public RuntimeSymbolType Type
		{
			get
			{
				return _type;
			}
		}

		public RuntimeSymbol(string name, string description, object value, RuntimeSymbolType symbolType)
			: base(name, description, false, DataContextType.None)
		{
			_value = value;
			_type = symbolType;
		}

        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
			value = Convert.ToString(_value, CultureInfo.InvariantCulture);
			return true;
		}

        private object _value;
		private RuntimeSymbolType _type;
	}
}
