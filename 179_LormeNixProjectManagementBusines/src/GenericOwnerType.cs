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
        Service = 4
    }
}
