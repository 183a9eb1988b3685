namespace LormeNix.Infrastructure.ManagerBC
{
    using System;

    /// <summary>
    /// Handles BC notifications of transaction errors.
    /// </summary>
    public delegate void NotifyComponentErrorEventHandler(Guid id);
}
