namespace LormeNix.Common.Resources
{
    // Part 182's import/export service names this helper by alias and uses none of its members yet.
    public static class LocalizationHelper
    {
    }
}
