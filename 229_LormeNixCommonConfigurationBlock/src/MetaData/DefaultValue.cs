using System;

namespace LormeNix.Common.ConfigurationBlockComponent.MetaData
{
    /// <summary>
    /// Used to determine the types of default values available to the elements
    /// when a new configuration block gets added.
    /// </summary>
    [Serializable]
    public enum DefaultValue
    {
        /// <summary>
        /// Will cause the UI to show a blank cell or value.
        /// </summary>
        Blank,
        /// <summary>
        /// Will allow the UI to copy a row of data from a different element type and
        /// have it automatically displayed.
        /// </summary>
        Copy,
        /// <summary>
        /// The element keeps no rows of its own in a new block: its values come from the block
        /// above, so the insert of a block skips its business component.
        /// </summary>
        Inherit
    }
}
