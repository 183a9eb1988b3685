using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// Include file definition for the tract seal folders of the selected projects
	/// </summary>
	public class TractSealIncludeFileDefinition : IncludeFileDefinition, IInteractiveIncludeMultipleFiles
	{
		/// <summary>
		/// GUID which represents this include file
		/// </summary>
		private static readonly Guid IncludeFileId = new Guid("38C34EFA-1A5B-4D88-AC5E-0B3A0E62004E");

		/// <summary>
		/// Constructs an instance of TractSealIncludeFileDefinition
		/// </summary>
		public TractSealIncludeFileDefinition()
			: base(IncludeFileId, ResourceHelper.GetResourceString("TractSeals_IncludeFileDescription"),
				DataContextType.Project, false, true)
		{ }

		/// <summary>
		/// Returns the tract seal folders for the current data selection.
		/// </summary>
		/// <param name="configurationData"> Include content configuration data.</param>
		/// <param name="initialRunTimeValues">Any values already chosen by the parent context</param>
		/// <param name="currentDataSelection">The currently selected data context parts</param>
		/// <returns>The seal folders that were found</returns>
		public List<string> SelectMultipleFiles(string configurationData, List<string> initialRunTimeValues, ReadOnlyCollection<DataContextPart> currentDataSelection)
		{
			var cantFindFolders = new Dictionary<KeyValuePair<string, string>, string>();
			// Folders are ordered by the key's own key, and entries whose path is null are
			// dropped, so missing folders never appear in the returned list.
			var tractSealFolders = DataProviderManagerBC.Instance.GetTractSealPathsByContextPart(currentDataSelection, cantFindFolders).OrderBy(x => x.Key.Key).Where(y => y.Value != null).Select(z => z.Value).ToList();
			// The lookup fills cantFindFolders as a side effect; any entry means at least one
			// selected project has no seal folder, and the user is warned while the folders that
			// were found are still returned.
			if (cantFindFolders.Any())
			{
				MessageBoxEx.ShowErrorMessages(ResourceHelper.GetResourceString("TractSealInclude_CannotFindSealFolder"), cantFindFolders.Select(x => x.Value));
			}
			return tractSealFolders;
		}
	}
}
