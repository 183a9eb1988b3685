/*
 * Combines the modifiers found among ProgramSettings.GetProperties() into one filter. It shows a
 * property, or expands a category, only when every one of those modifiers agrees.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.DisplayProperties;

namespace LormeNix.DisplayProperties.Filters
{
	public class DisplayPropertyShowHideFilter : IDisplayPropertyModifier
	{
		private IEnumerable<IDisplayPropertyModifier> _displayPropertyModifiers;

		public DisplayPropertyShowHideFilter()
		{
			// Captured once. OfType is deferred, so the type filter reruns over this sequence on
			// each check.
			_displayPropertyModifiers = ProgramSettings.GetProperties().OfType<IDisplayPropertyModifier>();
		}

		#region IDisplayPropertyModifier Members

		/// <summary>
		/// With no modifiers this returns true.
		/// </summary>
		public bool IsBrowsable(PropertyDescriptor pd, DisplayPropertiesBase props)
		{
			foreach (IDisplayPropertyModifier item in _displayPropertyModifiers)
			{
				if (item.IsBrowsable(pd, props) == false)
				{
					return false;
				}
			}
			return true;
		}

		public bool IsExpanded(string categoryName)
		{
			foreach (IDisplayPropertyModifier item in _displayPropertyModifiers)
			{
				if (item.IsExpanded(categoryName) == false)
				{
					return false;
				}
			}
			return true;
		}

		#endregion
	}
}
