/*
 * Enumerates a link role: not linked, linked as child, or linked as parent.
 */
using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Projects.UI.Dialogs.MultiFamily
{
    [Serializable]
    [PersistentlySerializable]
    public enum LinkStatus
    {
        /// <summary>
        /// Zero is the default, so an unset value reads as None.
        /// </summary>
        None = 0,
        Child = 1,
        Parent = 2
    }
}
