/*
 * Passes only properties whose display name contains the given text, ignoring case; empty text
 * passes all.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace LormeNix.DisplayProperties.Filters
{
	public class DisplayNameFilter : IDisplayPropertyModifier
	{
		private String _filterText;
		public String FilterText
		{
			get { return _filterText; }
		}

		/// <summary>
		/// The text is kept as given and lowercased on each comparison. It cannot be changed after
		/// construction.
		/// </summary>
		public DisplayNameFilter(String matchText)
		{
			_filterText = matchText;
		}

		public bool IsBrowsable(PropertyDescriptor pd, DisplayPropertiesBase props)
		{
			// Like ComplexStringFilter, the text is lowercased, so matching ignores case.
			return _filterText == String.Empty || pd.DisplayName.ToLower().Contains(_filterText.ToLower());
		}

		public bool IsExpanded(String categoryName)
		{
			return true;
		}
	}
}
