namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Marks the exchange records that describe one truss detail (ends, keys, pockets, custom
    /// details); <see cref="ExchangeDetailDataProvider"/> carries one of them with its detail type.
    /// </summary>
    public interface ITrussDetailData
    {
    }
}
