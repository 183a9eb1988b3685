using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	/// <summary>
	/// Utility functions for evaluating delivery definition command lines
	/// </summary>
	static public class OutputCommandLineHelper
	{
		private const char _quoteChar = '\"';
		private static ICollection<DataContextSymbol> _commandLineSymbols;
		public static ICollection<DataContextSymbol> CommandLineSymbols
		{
			get
			{
				if (_commandLineSymbols == null)
				{
					_commandLineSymbols = new List<DataContextSymbol>();
					// The symbols are replaced in this list's order, so a symbol's value
					// containing a later symbol's token would get replaced again. The lazy setup
					// has no locking.
					_commandLineSymbols.Add(new CommandLineFolderPathSymbol());
					_commandLineSymbols.Add(new CommandLineFullPathSymbol());
					_commandLineSymbols.Add(new CommandLineFileNameSymbol());
				}
				return _commandLineSymbols;
			}
		}

		/// <summary>
		/// Evaluates the given expression according to the given file path
		/// </summary>
		/// <param name="expression">expression that needs to be evaluated</param>
		/// <param name="fullPath">path to use in expression evaluation</param>
		/// <param name="evaluatedExpression">evaluated expression</param>
		/// <returns>Indicates the success of the method call</returns>
		static public bool EvaluateCommandLine(string expression, string fullPath, out string evaluatedExpression)
		{
			evaluatedExpression = string.Empty;

			if (!string.IsNullOrEmpty(expression))
			{
				// Every symbol is evaluated against the same single Output part that holds the
				// full path.
				DataContextPart fullPathPart = new DataContextPart(DataContextType.None, fullPath, DataContextValueType.String);
				List<DataContextPart> parts = new List<DataContextPart>(1);
				parts.Add(fullPathPart);

				string runningExpression = expression;

				string evaluatedPart;
				foreach (DataContextSymbol symbol in CommandLineSymbols)
				{
					string token = Output.DeliveryDefinitionManagerBC.CreateSymbolToken(symbol);
					if (!symbol.Evaluate(parts.AsReadOnly(), out evaluatedPart))
					{
						// If any symbol fails to evaluate, the whole call fails and the out value
						// stays empty. This happens even when the expression does not contain that
						// symbol's token.
						return false;
					}

					runningExpression = runningExpression.Replace(token, evaluatedPart);
				}

				evaluatedExpression = runningExpression;
				return true;
			}

			// A null or empty expression counts as a failure, so RetrieveCommandLine returns the
			// default.
			return false;
		}

        /// <summary>
        /// Evaluates expression and returns the given default if unsuccessful.
        /// </summary>
        /// <param name="expression">expression that needs to be evaluated</param>
        /// <param name="fullPath">path to use in expression evaluation</param>
        /// <param name="defaultCommandLine">command line to use if unuccessful</param>
        /// <returns>Evaluated command line or the given default command line</returns>
        static public string RetrieveCommandLine(string expression, string fullPath, string defaultCommandLine)
        {
            if (EvaluateCommandLine(expression, fullPath, out string evaluatedExpression))
            {
                return evaluatedExpression;
            }
            else
            {
                return defaultCommandLine;
            }
        }

        /// <summary>
        /// Quote the file specification, adding quotes if they are missing, leaving existing quotes in place
        /// </summary>
        /// <param name="fileSpecification">The file specification to quote</param>
        /// <returns>Quoted file specification, or the input unchanged if it is null, empty or white space</returns>
        static public string QuoteFileSpecification(string fileSpecification)
        {
			if (string.IsNullOrWhiteSpace(fileSpecification))
			{
				return fileSpecification;
			}

			string quotedSpecification = fileSpecification.Trim();
			// Each end is checked separately, so an unbalanced quote is closed rather than
			// doubled. For example, "a b becomes "a b". A single " already starts and ends with a
			// quote and is returned as it is.
			if (quotedSpecification[0] != _quoteChar)
			{
				quotedSpecification = _quoteChar + quotedSpecification;
			}
			if (quotedSpecification[quotedSpecification.Length - 1] != _quoteChar)
			{
				quotedSpecification += _quoteChar;
			}

			return quotedSpecification;
        }
    }
}
