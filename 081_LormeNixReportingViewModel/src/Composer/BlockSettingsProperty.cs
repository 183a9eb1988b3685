/*
 * Makes a reflected settings property show a summary of the settings instead of the raw settings
 * object. When the source is not a ReportBlockInstance, the base value is cast to a dictionary of
 * settings keyed by owner type and then summarised. For a block instance, the summary combines the
 * block's own settings with the report's settings, using the block's shared setting ids.
 */
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.Helper.Settings;
using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.Reporting.ViewModel.Composer
{
    /// <summary>
    /// Property for handling the display of the Block or Page Design Settings.
    /// </summary>
    internal class BlockSettingsProperty : ReflectedComposerProperty
    {
        public override object Value
        {
            get
            {
                // The report is looked up before the type test, but it is only used in the
                // block-instance branch.
                ComposedReport composedReport = ComposedReport.GetReport(Source);
                ReportBlockInstance blockInstance = Source as ReportBlockInstance;

                if (blockInstance is null)
                {
                    return ReportDefinitionSettingsHelper.SummariseSettings(base.Value as IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>);
                }
                
                return ReportDefinitionSettingsHelper.SummariseSplitSettings(blockInstance.BlockSettings, composedReport.ReportSettings, blockInstance.Metadata.SharedSettingIds);
            }
        }

        public BlockSettingsProperty(ComposerItem source, PropertyDescriptor property) : base(source, property)
        {
        }
    }
}
