namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// PORT: Support types are offset from Node::Restraint_Types
    /// </summary>
    public enum SupportType
    {
        /// <summary>
        /// Implicit numbering from 0; order matters for stored values.
        /// </summary>
        HorizontalRoller,
        Pinned,
        Rigid,
        VerticalRoller,
        Auto
    }
}
