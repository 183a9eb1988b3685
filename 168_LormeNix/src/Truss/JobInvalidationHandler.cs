namespace LormeNix.Truss
{
    /// <summary>
    /// Delegate for event that is raised when a data for a truss is changed so that 
    /// the corresponding job (engineering/cutting/manufacturing data) should be invalidated.
    /// </summary>
    public delegate void JobInvalidationHandlerDelegate(Truss trussObject);
}
