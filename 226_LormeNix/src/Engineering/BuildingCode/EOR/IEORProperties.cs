namespace LormeNix.Engineering.BuildingCode.EOR
{
    /// <summary>
    /// The engineer-of-record design inputs (EORProperties) as a contract; no caller reads them
    /// through it yet.
    /// </summary>
    public interface IEORProperties
    {
    }
}
