/*
 * Opens the filter and sort selection dialogs for composed report elements, checks whether a
 * report block's data context fits the report, and formats sizes and error text for display. Each
 * edit method reads the current items from a ComposerCollection and turns them into display
 * objects. For context filters and sorts it also builds a modifier on a context loop node bound to
 * the report's block context type. It then shows a modal window and, only on OK, clears and
 * rebuilds the collection inside the report's DeferUpdates scope. IsBlockContextValid reads the
 * report's primary context manager, allowed context types and block context type, and on success
 * writes them back, so a block that passes it shapes what later blocks must match.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessLogic.DataCollation;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Viewer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;

namespace LormeNix.Reporting.ViewModel.Composer
{
	/// <summary>
	/// Utility class used to provide tasks for Composer operations.
	/// </summary>
	static class ComposedReportHelper
	{
		#region Report Element Filter Helper Methods

		/// <summary>
		/// Opens the select context filters window and selects/configures the selected filters.
		/// </summary>
		/// <param name="filters">Collection of ContextFitler items for the report element.</param>
		/// <returns>True if the window is closed with OK; otherwise false.</returns>
		/// <remarks>This method will also update the filter collection appropriately on a ok.</remarks>
		public static bool EditContextFilters(ComposerCollection<ContextFilter> filters)
		{
			bool result = false;

			// The owning report, its primary context manager and its block context type are all
			// resolved from the collection itself.
			ComposedReport report = ComposedReport.GetReport(filters);
			IContextManager contextProvider = report.PrimaryContextManager;
			DataContextType contextType = report.BlockContextType;

			// Without a context manager or a block context type, no window is shown, the
			// collection is untouched and the result stays false.
			if (contextProvider != null && contextType != DataContextType.None)
			{
				// The loop node and modifier describe the element's current filter state:
				// inclusive filter ids go to the include list and the rest to the exclude list,
				// while each filter is also mirrored as a DisplayFilter for the matching pane.
				var chartContextNode = new ContextLoopNode();
				var filterMod = new FilterModifier();

				EntityCollection<DisplayFilter> includedFilters = new EntityCollection<DisplayFilter>();
				EntityCollection<DisplayFilter> excludedFilters = new EntityCollection<DisplayFilter>();

				// now set the available filter list
				foreach (ContextFilter filter in filters)
				{
					if (filter.IsInclusive)
					{
						filterMod.IncludeFilterIds.Add(filter.Id);
						includedFilters.Add(new DisplayFilter(filter.Filter, filter.Configuration));
					}
					else
					{
						filterMod.ExcludeFilterIds.Add(filter.Id);
						excludedFilters.Add(new DisplayFilter(filter.Filter, filter.Configuration));
					}

					// Only filters with a non-empty configuration get an entry in
					// ConfiguredValues; an unconfigured filter appears by id in the include or
					// exclude list alone.
					if (!string.IsNullOrEmpty(filter.Configuration))
					{
						filterMod.ConfiguredValues.Add(filter.Id, filter.Configuration);
					}
				}

				// The node is given the report's block context type and then the filter modifier,
				// and this node is what the view model receives along with the provider.
				chartContextNode.RequiredContextType = contextType;
				CollationFlowNodeBC.AddModifier(chartContextNode, filterMod);

				SelectFilterWindowViewModel viewModel = new SelectFilterWindowViewModel(chartContextNode, includedFilters, excludedFilters, contextProvider, EditMode.Edit);
				BaseWindow window = new SelectFilterWindow(SelectFilterWindow.HelpContextKey.ComposerContext) { DataContext = viewModel };

				// ShowDialog returns a nullable bool, so Cancel, closing the window or a null
				// result all count as not OK and leave the collection as it was.
				bool? dialogResult = window.ShowDialog();
				if (dialogResult == true)
				{
					// clear in the filter items
					using (report.DeferUpdates())
					{
						// The collection is rebuilt from scratch, included filters first and
						// excluded ones after, inside the deferred scope so the report's updates
						// are held back until the rebuild is done.
						filters.Clear();
						ComposerItem blockmod = filters.Parent as ComposerItem;
						foreach (DisplayFilter filter in viewModel.SelectedIncludedFilters)
						{
							// Each new filter is attached to the collection's owner and the
							// report's context provider, and it keeps the configured value chosen
							// in the dialog.
							ContextFilter newFilter = new ContextFilter(blockmod, contextProvider, filter.Filter);
							newFilter.IsInclusive = true;
							newFilter.Configuration = filter.ConfiguredValue;
							filters.Add(newFilter);
						}

						foreach (DisplayFilter filter in viewModel.SelectedExcludedFilters)
						{
							ContextFilter newFilter = new ContextFilter(blockmod, contextProvider, filter.Filter);
							newFilter.IsInclusive = false;
							newFilter.Configuration = filter.ConfiguredValue;
							filters.Add(newFilter);
						}

						// A single change notification with "*" is raised on the owner after all
						// items are added, while still inside the deferred scope.
						filters.Parent.OnNonDocumentPropertyChanged("*");
					}

					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Opens the select context filters window and selects/configures the selected filters.
		/// </summary>
		/// <param name="filters">Collection of InclusionFilter items for the report element.</param>
		/// <returns>True if the window is closed with OK; otherwise false.</returns>
		/// <remarks>This method will also update the filter collection appropriately on a ok.</remarks>
		public static bool EditInclusionFilters(ComposerCollection<InclusionFilter> filters)
		{
			// The dialog opens whatever the report's context state is. The offered filters come
			// from GetAvailableBlockFilters, which gives only the first-page filter for a header
			// or footer and may be empty for the body.
			ComposedReport report = ComposedReport.GetReport(filters);
			ComposedReportPart part = ComposedReportPart.GetReportPart(filters);
			List<DataFilter> filterList = GetAvailableBlockFilters(report, part);

			List<DisplayFilter> includedFilterList = new List<DisplayFilter>();
			List<DisplayFilter> excludedFilterList = new List<DisplayFilter>();
			foreach (InclusionFilter filter in filters)
			{
				DisplayFilter displayFilter = new DisplayFilter(filter.Filter, filter.Configuration);
				if (filter.IsInclusive)
				{
					includedFilterList.Add(displayFilter);
				}
				else
				{
					excludedFilterList.Add(displayFilter);
				}
			}

			SelectFilterWindow.HelpContextKey key;
			// The body part gets the general composer help topic; any other part gets the header
			// and footer topic.
			if (part == report.Body)
			{
				key = SelectFilterWindow.HelpContextKey.ComposerContext;
			}
			else
			{
				key = SelectFilterWindow.HelpContextKey.ComposerHeaderAndFooterContext;
			}

			SelectFilterWindowViewModel viewModel = new SelectFilterWindowViewModel(includedFilterList, excludedFilterList, filterList, EditMode.Edit);
			BaseWindow window = new SelectFilterWindow(key) { DataContext = viewModel };

			bool? dialogResult = window.ShowDialog();
			if (dialogResult == true)
			{
				// clear in the filter items
				using (report.DeferUpdates())
				{
					// As with context filters, the collection is cleared and refilled with
					// included items first and excluded items after; CreateFilter builds each item
					// from the owner, the report's primary context manager and the inclusive flag.
					filters.Clear();
					ComposerItem blockmod = filters.Parent as ComposerItem;

					foreach (DisplayFilter displayFilter in viewModel.SelectedIncludedFilters)
					{
						filters.Add(InclusionFilter.CreateFilter(displayFilter, blockmod, report.PrimaryContextManager, true));
					}

					foreach (DisplayFilter displayFilter in viewModel.SelectedExcludedFilters)
					{
						filters.Add(InclusionFilter.CreateFilter(displayFilter, blockmod, report.PrimaryContextManager, false));
					}

					filters.Parent.OnNonDocumentPropertyChanged("*");
				}

				return true;
			}

			return false;
		}

		#endregion

		#region Report Element Sort Helper Methods

		/// <summary>
		/// Opens the select context sorts window and selects/configures the selected sorts.
		/// </summary>
		/// <param name="sorts">Collection of ContextSort items for the report element.</param>
		/// <returns>True if the window is closed with OK; otherwise false.</returns>
		/// <remarks>This method will also update the sort collection appropriately on a ok.</remarks>
		internal static bool EditContextSorts(ComposerCollection<ContextSort> sorts)
		{
			bool result = false;

			ComposedReport report = ComposedReport.GetReport(sorts);
			IContextManager contextProvider = report.PrimaryContextManager;
			DataContextType contextType = report.BlockContextType;

			// This has the same precondition as EditContextFilters: without a context manager and
			// a block context type, the sort window is never shown and false is returned.
			if (contextProvider != null && contextType != DataContextType.None)
			{
				var chartContextNode = new ContextLoopNode();
				var sortMod = new SortModifier();

				EntityCollection<DisplaySort> includedSorts = new EntityCollection<DisplaySort>();
				// seq numbers the sorts in collection order. For example, [Name ascending, Date
				// descending] gives sequences Name→0 and Date→1, with orders Ascending and
				// Descending.
				int seq = 0;

				// now set the available sort list
				foreach (ContextSort sort in sorts)
				{
					DataSortOrder sortOrder = sort.IsAscending ? DataSortOrder.Ascending : DataSortOrder.Descending;
					// A null configuration is stored as an empty string in the modifier, while the
					// display item receives the raw value.
					string configuredValue = string.IsNullOrEmpty(sort.Configuration) ? string.Empty : sort.Configuration;

					sortMod.Sequences.Add(sort.Id, seq);
					sortMod.SortOrders.Add(sort.Id, sortOrder);
					sortMod.ConfiguredValues.Add(sort.Id, configuredValue);
					includedSorts.Add(new DisplaySort(sort.Sort, seq, sort.Configuration, sortOrder));
					++seq;
				}

				chartContextNode.RequiredContextType = contextType;
				CollationFlowNodeBC.AddModifier(chartContextNode, sortMod);

				SelectSortWindowViewModel viewModel = new SelectSortWindowViewModel(chartContextNode, includedSorts, contextProvider, EditMode.Edit);
				BaseWindow window = new SelectSortWindow(SelectSortWindow.HelpContextKey.ComposerContext) { DataContext = viewModel };

				bool? dialogResult = window.ShowDialog();
				if (dialogResult == true)
				{
					// clear in the sort items
					using (report.DeferUpdates())
					{
						// On OK the sorts are rebuilt in the order of SelectedSorts, so the
						// collection order follows the dialog, and each ascending flag is restored
						// from the chosen DataSortOrder.
						sorts.Clear();
						ComposerItem blockmod = sorts.Parent as ComposerItem;
						foreach (DisplaySort sort in viewModel.SelectedSorts)
						{
							ContextSort newSort = new ContextSort(blockmod, contextProvider, sort.Sort);
							newSort.IsAscending = sort.SortOrder == DataSortOrder.Ascending;
							newSort.Configuration = sort.ConfiguredValue;
							sorts.Add(newSort);
						}
						sorts.Parent.OnNonDocumentPropertyChanged("*");
					}

					result = true;
				}
			}

			return result;
		}
		#endregion

		#region Validate Zoom Link Context

		/// <summary>
		/// Determines whether or not the block context of a report block is valid.
		/// </summary>
		/// <param name="block">The report block</param>
		/// <returns>True if block context is valid.  False if context mismatch.</returns>
		public static bool IsBlockContextValid(ReportBlockInstance block)
		{
			ComposedReport report = ComposedReport.GetReport(block);

			// BlockContextType holds the value set by an earlier successful validation. The
			// allowed list falls back to BlocksContextTypes when it is null or empty.
			DataContextType cbtSecondaryContextType = report.BlockContextType;
			List<DataContextType> reportAvailableBlocksContexts = report.AllowedContextTypes;

			if (reportAvailableBlocksContexts == null || reportAvailableBlocksContexts.Count == 0)
			{
				if (report.BlocksContextTypes != null)
				{
					reportAvailableBlocksContexts = new List<DataContextType>(report.BlocksContextTypes);
				}
			}

			IContextManager blockContextProvider = block.Metadata.PrimaryContextManager;
			DataContextType reinstantiatedPrimaryContextType = block.Metadata.BlockEntity.RequiredDataContext;
			List<DataContextType> blockRequiredParentContextTypes = block.Metadata.RequiredParentContextTypes;

			List<DataContextType> supportedBlockContextTypes = new List<DataContextType>();
			bool primaryContextTypeMatched = true;
			bool secondaryContextTypesMatched = true;
			bool blockRequiredDataContextSupported = true;

			// For the primary check, when both lists are non-empty, at least one report type must
			// appear among the block's required parent types; otherwise the check passes. Report
			// [A, B] with block [B, C] matches on B, but block [C] alone fails.
			if (reportAvailableBlocksContexts != null && reportAvailableBlocksContexts.Count > 0 &&
				blockRequiredParentContextTypes != null && blockRequiredParentContextTypes.Count > 0)
			{
				bool primaryMatch = false;
				foreach (DataContextType cbtPrimaryContextType in reportAvailableBlocksContexts)
				{
					if (blockRequiredParentContextTypes.Contains(cbtPrimaryContextType))
					{
						primaryMatch = true;
						break;
					}
				}

				primaryContextTypeMatched = primaryMatch;
			}

			// The secondary check runs only when both types are set, and it requires the block's
			// data context to equal the report's block context type.
			if (cbtSecondaryContextType != DataContextType.None && reinstantiatedPrimaryContextType != DataContextType.None)
			{
				secondaryContextTypesMatched = MatchContextTypes(reinstantiatedPrimaryContextType, cbtSecondaryContextType);
			}

			// need the stored off context manager
			IContextManager contextProvider = report.PrimaryContextManager;
			// The report's stored manager takes priority; the block's own manager is used only
			// when the report has none yet.
			if (blockContextProvider != null && report.PrimaryContextManager == null)
			{
				contextProvider = blockContextProvider;
			}

			// A block that needs a data context is supported only if the chosen provider lists
			// that type; a null list counts as unsupported.
			if (reinstantiatedPrimaryContextType != DataContextType.None)
			{
				// to validate block, need the provider which already has the data provider loaded on it
				supportedBlockContextTypes = DataProviderHelper.RetrieveSupportedContextTypes(contextProvider);
				blockRequiredDataContextSupported = supportedBlockContextTypes != null && supportedBlockContextTypes.Contains(reinstantiatedPrimaryContextType);
			}

			// On success the report takes over the provider and the block's parent types. A block
			// with a data context also fixes the report's block context type, which later blocks
			// are compared against.
			if (primaryContextTypeMatched && secondaryContextTypesMatched && blockRequiredDataContextSupported)
			{
				report.PrimaryContextManager = contextProvider;
				report.UpdateAllowedContextTypes(blockRequiredParentContextTypes);

				if (reinstantiatedPrimaryContextType != DataContextType.None)
				{
					report.BlockContextType = reinstantiatedPrimaryContextType;
				}
			}
			else
			{
				// Braces in the name are doubled because the first Format result is used again as
				// a format string; an unescaped brace in a name would break that second Format.
				string blockName = block.Metadata.BlockEntity == null ? string.Empty : block.Metadata.BlockEntity.Name;
				string escapedBlockName = (blockName ?? string.Empty).Replace("{", "{{").Replace("}", "}}");
				string messageFormat;
				string caption = ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title");

				// Only one message is shown, for the first failing check in the order primary,
				// secondary, supported.
				if (!primaryContextTypeMatched)
				{
					messageFormat = string.Format(ReportingResourceHelper.GetResourceString("Composer_Error_MismatchedPrimaryContext_Format"),
												   escapedBlockName, DesignerUtility.DefineDisplayListContextTypes(blockRequiredParentContextTypes),
												   DesignerUtility.DefineDisplayListContextTypes(reportAvailableBlocksContexts));
				}
				else if (!secondaryContextTypesMatched)
				{
					messageFormat = string.Format(ReportingResourceHelper.GetResourceString("Composer_Error_MismatchedSecondaryContext_Format"),
												  escapedBlockName, DesignerUtility.GetDisplayContextType(reinstantiatedPrimaryContextType, true),
												  DesignerUtility.GetDisplayContextType(cbtSecondaryContextType, true));
				}
				else
				{
					messageFormat = string.Format(ReportingResourceHelper.GetResourceString("Composer_Error_ContextNotSupported_Format"),
												   DesignerUtility.DefineDisplayListContextTypes(supportedBlockContextTypes),
												   escapedBlockName,
												   DesignerUtility.GetDisplayContextType(reinstantiatedPrimaryContextType, true));
				}

				MessageBox.Show(string.Format(CultureInfo.CurrentUICulture, messageFormat, blockName), caption, MessageBoxButton.OK, MessageBoxImage.Information);

				// Returning false here leaves the report's context manager and context types
				// unchanged.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Creates the incompatible allowed context types message.
		/// </summary>
		/// <param name="incompatibleBlocks">The incompatible blocks.</param>
		/// <returns></returns>
		public static string CreateIncompatibleAllowedContextTypesMessage(ICollection<string> incompatibleBlocks)
		{
			// Null or empty input gives an empty string. Otherwise the names are quoted and
			// joined, so ["Sales", "Costs"] becomes "'Sales', 'Costs'" inside the resource format.
			if (incompatibleBlocks != null && incompatibleBlocks.Count > 0)
			{
				StringBuilder blockList = new StringBuilder();
				string messageFormat = ReportingResourceHelper.GetResourceString("Composer_Error_IncompatibleAllowedContextTypes");
				foreach (string block in incompatibleBlocks)
				{
					if (blockList.Length > 0)
					{
						blockList.Append(", ");
					}

					blockList.AppendFormat("'{0}'", block);
				}

				return string.Format(CultureInfo.InvariantCulture, messageFormat, blockList.ToString());
			}

			return string.Empty;
		}

		/// <summary>
		/// Converts the internal coordinate value to a display string.
		/// </summary>
		/// <param name="sizeInWpfUnits">Value in WPF units.</param>
		/// <returns>Display string.</returns>
		public static string FormatSizeValue(double sizeInWpfUnits)
		{
			string netUnitOfMeasure = ReportComposerSettings.Instance.MeasurementUnitOfRuler;

			// WPF units are device-independent pixels at 96 per inch, so 192 units are 2 inches.
			double sizeInInches = sizeInWpfUnits / 96d;

			string uomLabel;
			// Only the exact setting "Centimeters" selects metric, shown in millimetres to one
			// decimal: 192 units give 2 × 25.4 = 50.8 mm. Any other setting shows inches to two
			// decimals, giving "2 in".
			if (netUnitOfMeasure == "Centimeters")
			{
				// millimeters
				uomLabel = string.Format(CultureInfo.InvariantCulture, "{0} mm", Math.Round(sizeInInches * 25.4, 1));
			}
			else
			{
				// inches
				uomLabel = string.Format(CultureInfo.InvariantCulture, "{0} in", Math.Round(sizeInInches, 2));
			}

			return uomLabel;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// None on either side matches anything; otherwise the two types must be equal.
		/// </summary>
		private static bool MatchContextTypes(DataContextType lhs, DataContextType rhs)
		{
			if (lhs == DataContextType.None || rhs == DataContextType.None)
			{
				return true;
			}

			return lhs == rhs;
		}

		private static List<DataFilter> GetAvailableBlockFilters(ComposedReport report, ComposedReportPart reportPart)
		{
			List<DataFilter> filterList = new List<DataFilter>();

			// The body offers the filters the primary context manager returns for the block
			// context type, and an empty list when either of those is missing.
			if (reportPart == report.Header || reportPart == report.Footer)
			{
				filterList.Add(FirstPageDataFilter.Instance);
			}
			else if (report.PrimaryContextManager != null && report.BlockContextType != DataContextType.None)
			{
				IList<DataFilter> availableFilters = report.PrimaryContextManager.QueryFilters(report.BlockContextType);
				filterList.AddRange(availableFilters);
			}

			return filterList;
		}
		#endregion
	}
}
