using System;

namespace LormeNix.SortEngine.Shared
{
    /// <summary>
    /// What a sort session runs for, as the screens hand it to the sort engine: the id of the
    /// object sorted for and its type, and the ids of the context and its container.
    /// </summary>
    public interface ISortSessionContext
    {
        Type IdType { get; set; }

        Type ContextType { get; set; }

        string Id { get; set; }

        Guid ParentContextId { get; set; }

        Guid ContextId { get; set; }
    }
}
