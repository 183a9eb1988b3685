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

        // The plane's material category among a plane's settings (part 313).
        public const ushort Setup_MaterialProperties = 10;
    }
}
