#region

using System;

#endregion

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    ///     The status of the import
    /// </summary>
    [Flags]
    public enum ImportStatus
    {
        /// <summary>
        ///     The entity can be imported with no issues
        /// </summary>
        Valid = 0x0,

        /// <summary>
        ///     The entity contains issues that cannot be resolved
        /// </summary>
        Invalid = 0x1,

        /// <summary>
        ///     The target for the import already exists
        /// </summary>
        Overwrite = 0x2,

        /// <summary>
        ///     The entity cannot be imported because of blocking issues
        /// </summary>
        Blocked = 0x4,

        /// <summary>
        ///     The name of the entity conflicts with the name of an existing entity
        /// </summary>
        NameClashes = 0x8,

        /// <summary>
        ///     The ownership changes after import.  Used for the transfer of coordination settings.
        /// </summary>
        LormeNixOwnershipLost = 0x10,

        /// <summary>
        ///     Applied to an item that is about to be overwritten because of a displaced ownership
        /// </summary>
        LormeNixOwnershipRemoved = 0x12,

        /// <summary>
        ///     The name of the entity has been changed to avoid a name clash
        /// </summary>
        NameChanged = 0x20,

        /// <summary>
        ///     The name of the entity will be changed to avoid a name clash
        /// </summary>
        Rename = 0x22
    }
}
