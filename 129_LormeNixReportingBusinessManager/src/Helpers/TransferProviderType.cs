#region

using System;

#endregion

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    ///     Enumeration providing information about the type of transfer provider
    /// </summary>
    [Flags]
    public enum TransferProviderType
    {
        None = 0,
        System = 1,
        User = 2,
        Organization = 4,
        /// <summary>
        /// All is the three providers put together (1 | 2 | 4 = 7).
        /// </summary>
        All = 7
    }
}
