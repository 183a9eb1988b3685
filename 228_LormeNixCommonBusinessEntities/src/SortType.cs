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
        UserDefined
    }
}
