namespace LormeNix.ProjectManagement.BusinessEntities
{
    /// <summary>
    /// The kind of entity an audit record (a generic operation wrapper) is kept for, as a byte.
    /// </summary>
    public enum GenericOwnerType : byte
    {
        Structure = 1,
        Set = 2,
        Item = 3,
        Service = 4,
        // The project's and the order transaction's audit records, as the projects tree's delete
        // (part 182) writes them; appended, 6 left to the group's record (GroupWrapper writes 6).
        OrderTransaction = 5,
        Project = 7,
    }
}
