namespace Daldaren.ServiceInterfaces
{
    public partial interface ILedgerElevationReferenceObject
    {
        /// <summary>The height a ledger's input elevation is measured from (a wood wall's top; part
        /// 204's sheet zones read it from their wall).</summary>
        float ElevationReferenceHeight { get; }
    }
}
