/*
 * Names the legend's two columns, each tied to a localized header title; GetEntry maps each value
 * to one row field.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Entity
{
    public enum LayoutTrussWebBracingLegendListHeaderType
    {
        [LocDisplayName(Strings.ID.MaterialListSet_BracingDescriptionLabelTitle)]
        Description,
        [LocDisplayName(Strings.ID.MaterialListSet_BracingPlanLabelTitle)]
        PlanLabel,
    }
}
