namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The application categories that the suite itself requires; the database lists each with
    /// its id and this value (a byte).
    /// </summary>
    public enum ApplicationCategoryEnum : byte
    {
        Beams,
        BeamConnectors,
        Content,
        Connectors,
    }
}
