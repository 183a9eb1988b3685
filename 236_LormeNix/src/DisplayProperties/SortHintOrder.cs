namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Named places for SortHintAttribute (SortHint.Order.Third).
    /// </summary>
    public static class SortHint
    {
        public static class Order
        {
            public const ushort First = 1;
            public const ushort Second = 2;
            public const ushort Third = 3;
        }
    }

    /// <summary>
    /// Named places for CategorySortHintAttribute (CategorySortHint.Order.Second).
    /// </summary>
    public static class CategorySortHint
    {
        public static class Order
        {
            public const ushort First = 1;
            public const ushort Second = 2;
            public const ushort Third = 3;
        }
    }
}
