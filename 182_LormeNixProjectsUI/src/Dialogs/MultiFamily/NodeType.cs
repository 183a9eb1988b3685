using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Projects.UI.Dialogs.MultiFamily
{
    /// <summary>
    /// Enumeration which defines the type of a multi-family project node.
    /// </summary>
    [Serializable]
    [PersistentlySerializable()]
    public enum NodeType
    {
        /// <summary>
        /// Represents a Multi-Family Project node.
        /// </summary>
        ProjectNode,

        /// <summary>
        /// Represents a Phase node.
        /// </summary>
        PhaseNode,

        /// <summary>
        /// Represents a Level node.
        /// </summary>
        LevelNode,

        /// <summary>
        /// Represents a Release node.
        /// </summary>
        ReleaseNode,

        /// <summary>
        /// Represents an empty node that may be used for dividing a single-family Tract Project.
        /// </summary>
        EmptyNode,
        None
    }
}
