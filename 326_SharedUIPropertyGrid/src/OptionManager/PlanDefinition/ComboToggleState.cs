/*
 * Combines included or excluded with whether that choice is disabled.
 */
namespace Shared.UI.PropertyGrid.OptionManager.PlanDefinition
{
    public enum ComboToggleState
    {
        Included,
        IncludedDisabled,
        Excluded,
        ExcludedDisabled,
    }
}
