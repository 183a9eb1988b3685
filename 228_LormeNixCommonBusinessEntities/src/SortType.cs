namespace LormeNix.Common.BusinessEntities
{
    public enum SortType
    {
        /// <summary>
        /// None is 0 and is the default value.
        /// </summary>
        None,
        InputOrder,
        Alphanumeric,
        UserDefined,
        // The orders the admin screens (part 135) name that have none above, appended; then the names they read for orders above.
        ByCreatedTime,
        ByExternalRead,
        ByName,
        Unit,
        // By job number, then location: the default order of a tract release's project tree (part 182); appended.
        JobNumberAndLocation = Unit + 1
    }
}
