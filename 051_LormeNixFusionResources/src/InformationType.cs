namespace LormeNix.Fusion.Resources
{
    // Part 182's import/export service names this information type by alias and uses none of its members yet.
    public enum InformationType
    {
    }
}
