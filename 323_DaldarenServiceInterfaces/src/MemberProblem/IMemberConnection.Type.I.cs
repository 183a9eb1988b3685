namespace Daldaren.Engineering
{
    public partial interface IMemberConnection
    {
        // ConnectingEntityType: declared on IMemberConnectionBase, which every connection is.
    }
}
