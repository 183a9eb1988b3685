/*
 * Declares the ReportName symbol, which is not a path and applies to every context type. Its
 * Evaluate ignores the selection and always reports failure with an empty value, so this class
 * supplies no report name itself.
 */
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.Outputs;
using LormeNix.Reporting.ReportEngine.Reports;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataContext
{
	public class ReportNameSymbol : DataContextSymbol
	{
		/// <summary>
		/// The SystemSymbol that gets replaced when encountered in an output name.
		/// </summary>
		public const string Symbol = "ReportName";

		public ReportNameSymbol()
			: base(Symbol, EngineResourceHelper.GetResourceString("OutputLocalPathSymbol_Description_ReportName"), false, DataContextType.None)
		{
		}

		public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
		{
			value = string.Empty;
			return false;
		}
	}
}
