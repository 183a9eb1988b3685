/*
 * Gives a Guid property a fixed drop-down list of viewports taken from the cached frame image
 * settings. Each entry shows a viewport's display name and carries its Id, and only listed values
 * are accepted.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	public class ViewportDefinitionConverter : GuidConverter
	{
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			var settings = FrameImageSettingsManager.FrameImageSettings;
			var values = new SortedDictionary<string, NamedSelectFromValue>();
			foreach (var viewport in settings.Viewports)
			{
				// Upper-cased names are used as keys so the list sorts without regard to case;
				// viewports whose names differ only in case collapse to the last one seen.
				values[viewport.DisplayName.ToUpperInvariant()] = new NamedSelectFromValue(viewport.DisplayName, viewport.Id);
			}

			return new StandardValuesCollection(values.Values);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => true;
	}
}
