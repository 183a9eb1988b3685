namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The properties of a truss detail (an inserted vertical, a floor's interior bottom chord end):
    /// copied whole, and compared by value.
    /// </summary>
    public interface IDetailTrussDetailProperty
    {
        IDetailTrussDetailProperty Copy();

        bool SameProperties(IDetailTrussDetailProperty other);
    }
}
