namespace Daldaren.Engineering
{
    public partial interface IMemberConnection
    {
        /// <summary>
        /// The kind of member problem of the entity at the other end of the connection (a truss
        /// header asks whether a support comes from a jack; parts 185 and 186 report it).
        /// </summary>
        MemberProblemType ConnectingEntityType { get; }
    }
}
