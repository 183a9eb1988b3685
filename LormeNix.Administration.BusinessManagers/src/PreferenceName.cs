namespace LormeNix.Administration.BusinessManagers
{
    // Part 182's add material dialog names this preference name by alias and uses none of its members yet.
    public enum PreferenceName
    {
    }
}
