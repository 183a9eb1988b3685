namespace LormeNix.Reporting.DesignerModel.Search
{
	using System.Collections.Generic;

	using LormeNix.Reporting.DesignerModel.Facade;
	using LormeNix.Reporting.DesignerModel.Layout;

	/// <summary>
	/// NamedValueSearcher collects named value references within the designer.
	/// This class provides a Singleton implementation.
	/// Use Singleton.ClearResults() after processing results before next use of Singleton.
	/// </summary>
	public class NamedValueSearcher : BaseSearcher
	{
		#region Private Variables

		private static NamedValueSearcher _instance;
		private HashSet<string> _namedValues;
		private HashSet<string> _schemeNamedValues;

		#endregion

		#region Constructors

		static NamedValueSearcher()
		{
			_instance = new NamedValueSearcher();
		}
		
		private NamedValueSearcher()
		{
			_namedValues = new HashSet<string>();
			_schemeNamedValues = new HashSet<string>();
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Singleton instance
		/// </summary>
		public static NamedValueSearcher Instance
		{
			get { return _instance; }
		}

		#endregion

		#region Public Overrides

		/// <summary>
		/// Collects named value definitions and references into sets, so duplicates are dropped; no
		/// search results are added.
		/// </summary>
		public override void Search(VisualDesignItem item, string propertyName, object property)
		{
			// Check for named value definition
			DesignExpression expression = property as DesignExpression;
			if (expression != null && !string.IsNullOrEmpty(expression.Expression))
			{
				// Get the named value name, if any
				DesignPrecalculatedValue precalculatedValue = expression.DesignParent as DesignPrecalculatedValue;
				// Only the ValueName expression of a precalculated value defines a name; a single
				// leading "=" is removed, so "=Total" is stored as "Total".
				if (precalculatedValue != null && expression == precalculatedValue.ValueName)
				{
                    string valueName = expression.Expression;
                    if (valueName.StartsWith("="))
                    {
                        valueName = valueName.Substring(1);
                    }

                    _namedValues.Add(valueName);
				}
                
				// Get the referenced named values for this result
                if (expression.ReferencedNamedValues != null)
				    _namedValues.UnionWith(expression.ReferencedNamedValues);

				// Get the referenced scheme named values for this result
				if (expression.ReferencedSchemeNamedValues != null )
					_schemeNamedValues.UnionWith(expression.ReferencedSchemeNamedValues);
			}
		}

		public override void ClearResults()
		{
			base.ClearResults();
			_namedValues.Clear();
			_schemeNamedValues.Clear();
		}

		#endregion

		#region public methods

		/// <summary>
		/// Gets Named and Scheme Named Value lists from given report.
		/// </summary>
		/// <param name="report"></param>
		/// <param name="namedValues"></param>
		/// <returns></returns>
		public static bool TryGetNamedValuesFromReport(DesignReport report, out List<string> namedValues, out List<string> schemeNamedValues)
		{
			namedValues = new List<string>();
			schemeNamedValues = new List<string>();

			if (report != null)
			{
				// The shared instance gathers the values and is cleared straight after copying, so
				// it can be reused for the next report.
				report.PerformSearch(_instance);
				namedValues.AddRange(_instance._namedValues);
				schemeNamedValues.AddRange(_instance._schemeNamedValues);
				_instance.ClearResults();
			}

			// Returns false for a null report or when nothing is found; the out lists are never
			// null.
			return namedValues.Count > 0 || schemeNamedValues.Count > 0;
		}

		#endregion
	}
}
