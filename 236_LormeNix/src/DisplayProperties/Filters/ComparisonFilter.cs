/*
 * Decides which properties a comparison view shows. When OnlyShowDifferentProperties is on, a
 * property is browsable only if its descriptive key is in Differences; otherwise everything
 * passes. Keys come from GetDescriptiveString, so whatever fills Differences must build its keys
 * the same way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.DisplayProperties.Filters
{
	public class ComparisonFilter : IDisplayPropertyModifier
	{
		private HashSet<string> _differences;
		public HashSet<string> Differences
		{
			get { return _differences; }
			set { _differences = value; }
		}

		private bool onlyShowDifferentProperties;
		public bool OnlyShowDifferentProperties
		{
			get
			{
				return onlyShowDifferentProperties;
			}
			set
			{
				onlyShowDifferentProperties = value;
			}
		}

		public ComparisonFilter(HashSet<string> differences, bool onlyShowDifferentProperties)
		{
			_differences = differences;
			this.onlyShowDifferentProperties = onlyShowDifferentProperties;
		}

		/// <summary>
		/// The flag stays false here, so this filter passes every property until
		/// OnlyShowDifferentProperties is set.
		/// </summary>
		public ComparisonFilter()
		{
			_differences = new HashSet<string>();
		}

		public bool IsBrowsable(PropertyDescriptor pd, DisplayPropertiesBase props)
		{
			if (onlyShowDifferentProperties == false)
			{
				return true;
			}

			string descriptiveString = GetDescriptiveString(pd, props.DisplayPropertyName);

			if (_differences.Contains(descriptiveString))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Joins four parts with no separator. Group "Main", property "Width", category "Layout"
		/// and component "A.B" give "MainWidthLayoutA.B".
		/// </summary>
		public static string GetDescriptiveString(PropertyDescriptor pd, string displayCategoryName)
		{
			string displayPropertyName = pd.Name;
			string propCategoryName = (pd is LocPropertyDescriptor) ? (pd as LocPropertyDescriptor).DisplayCategory : pd.Category;
			string propertyGroupTypeName = (pd is CompositePropertyDescriptor) ? (pd as CompositePropertyDescriptor).Component.DisplayPropertyName : pd.ComponentType.FullName;
			return displayCategoryName + displayPropertyName + propCategoryName + propertyGroupTypeName;
		}

		public bool IsExpanded(string categoryName)
		{
			return true;
		}
	}
}
