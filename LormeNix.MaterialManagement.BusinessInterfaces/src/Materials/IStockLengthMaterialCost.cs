namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The cost of a material at one stock length, as the older materials API (part 079) sorts and
    /// picks them: random lengths first, fixed lengths by length, over lengths last.
    /// </summary>
    public interface IStockLengthMaterialCost : IMaterialCost
    {
        float StockLength { get; }

        Usage LengthUsage { get; }

        bool IsRandomLength { get; }

        bool IsOverLength { get; }

        OverLengthOption OverLengthOption { get; set; }
    }
}
