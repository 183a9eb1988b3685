/*
 * Passes each reportable member only the first time its key is seen during a report. Depending on
 * the selected choice, this gives one row per distinct design tag or per distinct label and tag
 * pair. uniqueTags holds the keys seen so far, and Prepare clears it, so Prepare must run before
 * each pass. When several members share a key, the one that survives depends on the order in which
 * ValidItem is called. Items that are not members, and configured values matching neither choice,
 * are rejected.
 */
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
    public class MemberTagFilter : BaseSingleSelectionFilter
    {
        /// <summary>
        /// Keys already accepted in the current pass. The list grows by one per accepted item and
        /// is searched linearly by Contains.
        /// </summary>
        private List<String> uniqueTags = new List<string>();

        private List<ViewableObject> selectableItems;
        protected override List<ViewableObject> SelectableItems
        {
            get
            {
                // Rebuilt when null or empty, with the tag-only entry first. Both entries use
                // Guid.Empty.
                if (selectableItems == null || selectableItems.Count == 0)
                {
                    ViewableObject tagOnly = new ViewableObject(ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberTagFilter_TagOnly), Guid.Empty, null);
                    ViewableObject labelAndTag = new ViewableObject(ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberTagFilter_LabelAndTag), Guid.Empty, null);

                    selectableItems = new List<ViewableObject>();
                    selectableItems.Add(tagOnly);
                    selectableItems.Add(labelAndTag);
                }

                return selectableItems;
            }
        }

        protected override string ConfigurationName
        {
            get { return ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberTagFilter); }
        }

        public MemberTagFilter()
            : base(new Guid("253186BB-B2DC-4A07-B45B-91F6D6D6F31C"), ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberTagFilter), DataContextType.ServiceInterfacesIDraw)
        {
        }

        protected override bool ValidItem(Object applicationData, String configuredValue)
        {

            IMemberReportable member = applicationData as IMemberReportable;

            if (member != null)
            {
                // An empty configuration behaves as tag-only. In that mode the key is the raw
                // design tag, so two members tagged T1 give true and then false. A null tag is
                // also recorded and is matched only once.
                if (String.IsNullOrEmpty(configuredValue) ||
                    configuredValue.CompareTo(ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberTagFilter_TagOnly)) == 0)
                {
                    if (!uniqueTags.Contains(member.DesignTag))
                    {
                        uniqueTags.Add(member.DesignTag);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (configuredValue.CompareTo(ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberTagFilter_LabelAndTag)) == 0)
                {
                    String fullLabel = member.MemberProblemLabel;
                    IEntityLabel elab = applicationData as IEntityLabel;
                    if (elab != null)
                    {
                        // When the member also implements IEntityLabel, the entity label text is
                        // used instead of MemberProblemLabel.
                        fullLabel = elab.Label.Text;
                    }

                    // Keys are prefixed with the label length, so a label and tag pair cannot
                    // produce the same key as a different pair.
                    fullLabel = (fullLabel ?? String.Empty).Length + ":" + fullLabel + member.DesignTag;

                    // For example, label AB with tag C gives key 2:ABC, while label A with tag BC
                    // gives 1:ABC. A null label with tag T gives 0:T.
                    if (!uniqueTags.Contains(fullLabel))
                    {
                        uniqueTags.Add(fullLabel);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        public override void Prepare(System.Collections.ObjectModel.ReadOnlyCollection<DataContextPart> itemsToBeFiltered, string configurationData)
        {
            // Clearing before the base preparation resets the seen keys, so a new report does not
            // inherit duplicates from the previous one.
            this.uniqueTags.Clear();

            base.Prepare(itemsToBeFiltered, configurationData);
        }

    }
}
