/*
 * Declares the UserFolder symbol, marked as a path and applicable to every context type. Evaluate
 * ignores the selection and returns the current user's personal documents folder from
 * Environment.GetFolderPath, always reporting success.
 */
using System;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataContext
{
	public class UserFolderSymbol : DataContextSymbol
	{
		/// <summary>
		/// The SystemSymbol that gets replaced when encountered in an output name.
		/// </summary>
		public const string Symbol = "UserFolder";

		public UserFolderSymbol()
			: base(Symbol, EngineResourceHelper.GetResourceString("OutputLocalPathSymbol_Description_UserFolder"), true, DataContextType.None)
		{
		}

		public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
		{
			value = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			return true;
		}
	}
}
