/*
 * Finds properties whose localised display name matches the find text and reports the property's
 * value rather than the matched name. One shared instance serves all callers, so FindContext must
 * be set before Search.
 */
namespace LormeNix.Reporting.DesignerModel.Search
{
	using System;

	using LormeNix.Reporting.DesignerModel.Facade;
	using LormeNix.Reporting.DesignerModel.Helpers;

	public class PropertyNameSearcher : BaseSearcher
	{
		#region Private Variables

		private static PropertyNameSearcher _instance;

		#endregion

		#region Constructors

		static PropertyNameSearcher()
		{
			_instance = new PropertyNameSearcher();
		}
		
		private PropertyNameSearcher()
		{

		}
		
		#endregion

		#region Public Properties

		/// <summary>
		/// Singleton instance
		/// </summary>
		public static PropertyNameSearcher Instance
		{
			get { return _instance; }
		}

		#endregion

		#region Public Overrides

		public override void Search(VisualDesignItem item, string propertyName, object property)
		{
			// Calls for the item itself, with a null name or value, carry no property and are
			// skipped.
			if (item != null && property != null && !string.IsNullOrEmpty(propertyName))
			{
				string localisedPropertyName = DesignPropertyHelper.GetLocalisedPropertyName(item, propertyName);

				// A match also needs a populated value when it is a BaseDesignItem, and a value
				// other than the item's default; unlike PropertySearcher, defaults are skipped
				// whatever IgnoreDefaultPropertyValues says.
				if (!string.IsNullOrEmpty(localisedPropertyName) && FindContext.IsMatching(localisedPropertyName) &&
					(!(property is BaseDesignItem) || ((BaseDesignItem)property).IsPopulated) && // property is either not BaseDesignItem or it has a value
					!item.IsDefaultPropertyValue(propertyName, property))
				{
					// Results pass an empty search text, so SearchResult keeps the whole value
					// instead of cutting it around a match.
					DesignDataSetReference dataSetRef = property as DesignDataSetReference;

					if (dataSetRef != null)
						AddResultWithContext(new SearchResult(item, String.Empty, dataSetRef.DataSetName, propertyName));
					else
					{
						// Falls back to ToString when no localised form is returned.
						string localisedValue = DesignPropertyHelper.GetLocalisedValue(item, propertyName, property);

						if (localisedValue != null)
							AddResultWithContext(new SearchResult(item, String.Empty, localisedValue, propertyName));
						else
							AddResultWithContext(new SearchResult(item, String.Empty, property.ToString(), propertyName));
					}
				}
			}
		}

		#endregion
	}
}
