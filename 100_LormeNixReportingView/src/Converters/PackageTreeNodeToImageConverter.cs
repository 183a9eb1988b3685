namespace LormeNix.Reporting.View.Converters
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	using LormeNix.Reporting.BusinessEntities.ImageLibrary;
	using LormeNix.Reporting.BusinessEntities.Output;
	using LormeNix.Reporting.BusinessEntities.Printers;
	using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
	using LormeNix.Reporting.BusinessEntities.SelectionLists;
	using LormeNix.Reporting.BusinessEntities.Settings;
	using LormeNix.Reporting.BusinessManagers.Helpers;

	/// <summary>
	/// Chooses a 16-pixel import icon for a package tree node, from the wrapped item's type and,
	/// for some types, from the parent node or the item itself.
	/// </summary>
	public class PackageTreeNodeToImageConverter : IValueConverter
	{
		/// <summary>
		/// Maps a <see cref="PackageItemWrapper.Type"/> to a type-specific image resource key.
		/// </summary>
		private static readonly Dictionary<Type, ResourceKey> _typeToImageKeyMap = new Dictionary<Type, ResourceKey>
		{
			{typeof (ReportBlock), ResourceKeys.ImportBlockImage16Key},
			{typeof (ReportBlockCategory), ResourceKeys.ImportBlockCategoryImage16Key},
			{typeof (OutputLogicalPrinter), ResourceKeys.ImportLogicalPrinterImage16Key},
			{typeof (OutputLogicalProgram), ResourceKeys.ImportLogicalProgramImage16Key},
			{typeof (ReportDefinitionCategory), ResourceKeys.ImportReportCategoryImage16Key},
			{typeof (OutputScheme), ResourceKeys.ImportSchemeImage16Key},
			{typeof (SchemeCategory), ResourceKeys.ImportSchemeCategoryImage16Key},
			{typeof (SharedImage), ResourceKeys.ImportSharedImageImage16Key},
			{typeof (StyleInstance), ResourceKeys.ImportSharedStyleImage16Key},
			{typeof (ReportingSettings), ResourceKeys.ImportReportingSettingsImage16Key},
			{typeof (ReportingLanguage), ResourceKeys.ImportReportingLanguageImage16Key}
		};

		#region IValueConverter Members
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var treeNode = value as PackageTreeNode;
			if (treeNode != null)
			{
				ResourceKey resourceKey = null;
				PackageItemWrapper itemWrapper = treeNode.ItemWrapper;
				if (itemWrapper != null)
				{
					// Types in the map are resolved directly. ReportDefinition,
					// ReportParameterDefinition and ReportTranslation need context, so they are
					// not listed there.
					if (! _typeToImageKeyMap.TryGetValue(itemWrapper.Type, out resourceKey))
					{
						// The mapping dictionary doesn't contain the item wrapper type, so try to find the resource key for those
						// types that have distinguishing characteristics.
						if (itemWrapper.Type == typeof (ReportDefinition))  // Report or Block Import?
							resourceKey = GetReportImageResourceKey(treeNode);
						else if (itemWrapper.Type == typeof (ReportParameterDefinition))
							resourceKey = GetParameterImageResourceKey(itemWrapper);
						else if (itemWrapper.Type == typeof (ReportTranslation))
							resourceKey = GetTranslationImageResourceKey(treeNode);
					}
				}

				// An unknown type or a null wrapper leaves resourceKey null, and null is returned
				// instead of calling FindResource, which would throw on a missing key.
				if (resourceKey != null)
					return Application.Current.FindResource(resourceKey);
			}
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
		#endregion

		private ResourceKey GetReportImageResourceKey(PackageTreeNode treeNode)
		{
			PackageItemWrapper parentWrapper = treeNode.GetParentItemWrapper();
			// A report whose parent is either a report or a report block gets the subreport icon.
			if (parentWrapper != null &&
			    (parentWrapper.Type == typeof (ReportDefinition) || parentWrapper.Type == typeof (ReportBlock)))
			{
				// Assume that a report with a report parent is a subreport, and not an import block
				return ResourceKeys.ImportSubreportImage16Key;
			}

			return ResourceKeys.ImportReportImage16Key;
		}

		private ResourceKey GetParameterImageResourceKey(PackageItemWrapper parameterWrapper)
		{
			// Casts without checking, so this relies on PackageItem.Item being a
			// ReportParameterDefinition whenever the wrapper Type says so.
			if (!((ReportParameterDefinition) parameterWrapper.PackageItem.Item).IsParameterDefinition)
				return ResourceKeys.ImportSettingDefinitionImage16Key;
			return ResourceKeys.ImportParameterDefinitionImage16Key;
		}

		private ResourceKey GetTranslationImageResourceKey(PackageTreeNode treeNode)
		{
			// If the parent node is a language, then this translation node represents an update to a language package, otherwise it is importing a new set of translations
			PackageItemWrapper parentWrapper = treeNode.GetParentItemWrapper();
			if (parentWrapper!=null && parentWrapper.Type == typeof(ReportingLanguage))
			{
				// Update
				if (((ReportTranslation)treeNode.ItemWrapper.PackageItem.Item).ReportBlockId != null)
				{
					// Report Block
					return ResourceKeys.ImportBlockImage16Key;
				}
				else
				{
					// Report
					return ResourceKeys.ImportReportImage16Key;
				}
			}
			return ResourceKeys.ImportTranslationImage16Key;
		}
	}
}
