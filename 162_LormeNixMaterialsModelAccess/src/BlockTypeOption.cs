namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The display indexes of a block's two material symbol lists: the primary (bridging) symbols
    /// and the secondary (cutting) ones.
    /// </summary>
    public static class BlockTypeOption
    {
        public const byte BRIDGING = 1;
        public const byte CUTTING = 2;
    }
}
