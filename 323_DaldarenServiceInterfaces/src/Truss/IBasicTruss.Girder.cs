namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface IBasicTruss
    {
        /// <summary>
        /// Whether the truss is a girder (part 088 does not trim a gap truss at a girder).
        /// </summary>
        bool IsGirder { get; }
    }
}
