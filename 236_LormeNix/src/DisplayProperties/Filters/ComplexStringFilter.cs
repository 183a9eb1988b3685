/*
 * Filters property grid rows by case-insensitive substring. The display name always counts; the
 * category, description and values count only when their flags are on. Checks run cheapest first
 * and stop once one matches.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace LormeNix.DisplayProperties.Filters
{
	public class ComplexStringFilter : IDisplayPropertyModifier
	{
		private String _filterText;
		public String FilterText
		{
			get { return _filterText; }
			// Stored lowercased, so each comparison only has to lowercase the property side. A
			// null value throws here.
			set { _filterText = value.ToLower(); }
		}

		private Boolean _filterOnValues;
		public Boolean FilterOnValues
		{
			get { return _filterOnValues; }
			set { _filterOnValues = value; }
		}

		private Boolean _filterOnDescription;
		public Boolean FilterOnDescription
		{
			get { return _filterOnDescription; }
			set { _filterOnDescription = value; }
		}

		private Boolean _filterOnCategory;
		public Boolean FilterOnCategory
		{
			get { return _filterOnCategory; }
			set { _filterOnCategory = value; }
		}

		public ComplexStringFilter()
		{
			_filterText = String.Empty;
			_filterOnValues = false;
			_filterOnDescription = false;
			_filterOnCategory = false;
		}

		public bool IsBrowsable(PropertyDescriptor pd, DisplayPropertiesBase props)
		{
			Boolean matchFilter(String prop) { return prop.ToLower().Contains(_filterText); }

			// An empty filter text lets every property through.
			Boolean ret = _filterText == String.Empty || matchFilter(pd.DisplayName);
			ret = ret || (_filterOnCategory && matchFilter(pd is LocPropertyDescriptor ? (pd as LocPropertyDescriptor).DisplayCategory : pd.Category));
			ret = ret || _filterOnDescription && matchFilter(pd.Description);

			// Values are searched only for browsable properties that have not already matched. If
			// the converter offers standard values, each one that converts to a string is tested.
			// Otherwise the property's current value is read, and it is tested if it is a string
			// or exposes standard strings.
			if (_filterOnValues && !ret && pd.IsBrowsable)
			{
				TypeConverter converter = pd.Converter;
				ITypeDescriptorContext ctx = new PropertySearchTypeDescriptorContext(pd, props, null);
				if (converter.GetStandardValuesSupported(ctx))
				{
					foreach (Object o in converter.GetStandardValues(ctx))
						if (converter.CanConvertTo(ctx, typeof(String)))
							ret = ret || matchFilter(converter.ConvertTo(ctx, System.Globalization.CultureInfo.CurrentCulture, o, typeof(String)) as String);
				}
				else
				{
					Object val = pd.GetValue(props);
					if (val is IHaveStandardValuesAsStrings hasStrings)
					{
						// A null StandardStrings list makes this comparison false rather than
						// throwing.
						ret = ret || hasStrings.StandardValues.StandardStrings?.Where(matchFilter).Any() == true;
					}
					else if (val is String str)
					{
						ret = ret || matchFilter(str);
					}
				}
			}
			return ret;
		}

		public bool IsExpanded(String categoryName)
		{
			return true;
		}
	}
}
