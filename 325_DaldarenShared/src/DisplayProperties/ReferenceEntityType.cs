namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What a level reference refers to: nothing resolved yet (its proxies are read from the
    /// referenced job) or a whole job.
    /// </summary>
    public enum ReferenceEntityType
    {
        eReferenceEntityUnreferenced,
        Job,
    }
}
