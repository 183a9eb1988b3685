using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	/// <summary>
	/// Utility functions for evaluating delivery local path specifications
	/// </summary>
	static public class OutputLocalPathHelper
	{
		private static ICollection<DataContextSymbol> _localPathSymbols;
		public static ICollection<DataContextSymbol> LocalPathSymbols
		{
			get
			{
				if (_localPathSymbols == null)
				{
					_localPathSymbols = new List<DataContextSymbol>();
					// The user folder symbol is evaluated with no data context parts, so it must
					// not need any.
					_localPathSymbols.Add(new UserFolderSymbol());
				}
				return _localPathSymbols;
			}
		}

		/// <summary>
		/// Evaluates any symbols in the given path
		/// </summary>
		/// <param name="expression">expression that needs to be evaluated</param>
		/// <param name="evaluatedExpression">evaluated expression</param>
		/// <returns>Indicates the success of the method call</returns>
		static public bool EvaluateSymbols(string expression, out string evaluatedExpression)
		{
			evaluatedExpression = string.Empty;

			if (!string.IsNullOrEmpty(expression))
			{
                string runningExpression = expression;

                foreach (DataContextSymbol symbol in LocalPathSymbols)
				{
					string token = Output.DeliveryDefinitionManagerBC.CreateSymbolToken(symbol);

                    string evaluatedPart;
                    // The symbol is evaluated even when its token is absent, and a failure fails
                    // the whole path.
                    if (!symbol.Evaluate(null, out evaluatedPart))
					{
						return false;
					}

					runningExpression = runningExpression.Replace(token, evaluatedPart);
				}

				evaluatedExpression = runningExpression;
				return true;
			}

			// An empty or null path is reported as a failure, with an empty out value.
			return false;
		}
	}
}
