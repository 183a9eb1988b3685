namespace Daldaren.ServiceInterfaces.Truss
{
    /// <summary>
    /// Result of a comparison
    /// </summary>
    public enum ComparerResult
    {
        /// <summary>
        /// NotEqual is zero, so a result that is never assigned reads as NotEqual. Similar is
        /// neither Equal nor NotEqual, so callers must handle it explicitly.
        /// </summary>
        NotEqual = 0,
        Equal = 1,
        Similar = 2,
    }
}
