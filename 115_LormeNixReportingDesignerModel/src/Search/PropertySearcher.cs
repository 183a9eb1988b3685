/*
 * Finds property values that match the find text and picks the comparison by the value's type.
 * Expressions, RSize values and dataset references each have their own handling, and any other
 * value is compared through its localised form or ToString. Each match is added with the current
 * context values. One shared instance serves all callers, so FindContext must be set before
 * Search, and results accumulate until ClearResults.
 */
namespace LormeNix.Reporting.DesignerModel.Search
{
	using System;

	using LormeNix.Reporting.DesignerModel.Facade;
	using LormeNix.Reporting.DesignerModel.Helpers;
	using LormeNix.Reporting.ReportEngine.Core;

	public class PropertySearcher : BaseSearcher
	{
		#region Private Variables

		private static PropertySearcher _instance;

		#endregion

		#region Constructors

		static PropertySearcher()
		{
			_instance = new PropertySearcher();
		}
		
		private PropertySearcher()
		{

		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Singleton instance
		/// </summary>
		public static PropertySearcher Instance
		{
			get { return _instance; }
		}

		#endregion

		#region Public Overrides

		/// <summary>
		/// Dispatches on the runtime type of the value; calls for the item itself, with a null name
		/// or value, are skipped.
		/// </summary>
		public override void Search(VisualDesignItem item, string propertyName, object property)
		{
			// Just want to search properties
			if (propertyName != null && property != null)
			{
                // Defaults are skipped only when the option asks for it and an item is given; with
                // a null item the default check can't run, so the value is still searched.
                if (FindContext.IgnoreDefaultPropertyValues && item != null && item.IsDefaultPropertyValue(propertyName, property))
                {
                    // The property is using the default value, so ignore it
                    return;
                }

                DesignExpression expression = property as DesignExpression;
				if (expression != null)
				{
					// Expressions need some specific handling
					SearchExpression(item, propertyName, expression);
				}
				else
				{
					// An unpopulated RSize falls through to the branches below and is treated like
					// any other value.
					DesignRSize rsizeProperty = property as DesignRSize;
					if (rsizeProperty != null && rsizeProperty.IsPopulated)
					{
						// RSize is an expression (i.e. a string) so just do a plain string search
						if (FindContext.IsMatching(rsizeProperty.Original))
							AddResultWithContext(new SearchResult(item, FindContext.SearchText, rsizeProperty.Original, propertyName));
						// DisplayOriginal is also tested when it differs, so one property can give
						// two results when both the stored and the displayed forms contain the
						// text; when they are equal, at most one result is added.
						if (rsizeProperty.Original != rsizeProperty.DisplayOriginal && FindContext.IsMatching(rsizeProperty.DisplayOriginal))
							AddResultWithContext(new SearchResult(item, FindContext.SearchText, rsizeProperty.DisplayOriginal, propertyName));
					}
					else
					{
						DesignDataSetReference dataSetRef = property as DesignDataSetReference;

						if (dataSetRef != null)
						{
							// DesignDataSetReference should only do plain string search on name
							if (FindContext.IsMatching(dataSetRef.DataSetName))
								AddResultWithContext(new SearchResult(item, FindContext.SearchText, dataSetRef.DataSetName, propertyName));
						}
						else
						{
							// Try to get a localised value for property search
							string localisedValue = DesignPropertyHelper.GetLocalisedValue(item, propertyName, property);

							// An empty localised value counts as absent, so ToString is searched
							// instead.
							if (!String.IsNullOrEmpty(localisedValue))
							{
								if (FindContext.IsMatching(localisedValue))
									AddResultWithContext(new SearchResult(item, FindContext.SearchText, localisedValue, propertyName));
							}
							else
							{
								// Perform a plain string search
								if (FindContext.IsMatching(property.ToString()))
									AddResultWithContext(new SearchResult(item, FindContext.SearchText, property.ToString(), propertyName));
							}
						}
					}
				}
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// Only populated expressions are searched. Boolean and enum expressions are first turned
		/// into their localised display form. If that form matches it is reported; otherwise the
		/// raw expression text is tried, so each expression adds at most one result.
		/// </summary>
		private void SearchExpression(VisualDesignItem item, string propertyName, DesignExpression expression)
		{
			if (expression.IsPopulated)
			{
				string localisedValue = null;

				// Other expression types leave localisedValue null and go straight to the raw text
				// search.
				switch (expression.ExpectedType)
				{
					case ExpressionType.Boolean:
						bool boolValue;
						// Boolean.TryParse accepts "true" or "false" in any letter case, so an
						// expression of "True" is compared through its localised boolean text.
						if (Boolean.TryParse(expression.Expression, out boolValue))
							localisedValue = DesignPropertyHelper.GetLocalisedValue(item, propertyName, boolValue);
						break;

					case ExpressionType.Enum:
						object enumObject;
						if (DesignPropertyHelper.TryParseEnumValue(expression, out enumObject))
							localisedValue = DesignPropertyHelper.GetLocalisedValue(item, propertyName, enumObject);
						break;
				}

				if (!String.IsNullOrWhiteSpace(localisedValue) && this.FindContext.IsMatching(localisedValue))
				{
					AddResultWithContext(new SearchResult(item, this.FindContext.SearchText, localisedValue, propertyName));
				}
				else
				{
					// Perform a plain string search if no match was found for localised values
					if (this.FindContext.IsMatching(expression.Expression))
						AddResultWithContext(new SearchResult(item, this.FindContext.SearchText, expression.Expression, propertyName));
				}
			}
		}

		#endregion
	}
}
