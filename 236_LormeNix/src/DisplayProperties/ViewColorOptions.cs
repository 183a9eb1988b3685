namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Which feature colour a member is drawn in (part 020's colour settings: "Primary/Secondary
    /// feature coloring").
    /// </summary>
    public enum MemberColorBy
    {
        PrimaryFeature,
        SecondaryFeature
    }

    /// <summary>
    /// Where the views take their colours from: the features' colours, or a quick colour set
    /// (part 020's colour settings).
    /// </summary>
    public enum ColorOptionType
    {
        FeatureColors,
        QuickColor
    }

    /// <summary>
    /// How lines are drawn: in their line styles, or all solid.
    /// </summary>
    public enum LineOptionType
    {
        ByLineStyle,
        Solid
    }

    public partial class ViewProperties
    {
        /// <summary>
        /// Which feature colour members are drawn in (part 020's colour settings).
        /// </summary>
        public MemberColorBy ColorMemberBy { get; set; }

        /// <summary>
        /// Whether the 3D view draws textures (part 020's projection view reads it).
        /// </summary>
        public bool EnableTextures { get; set; }

        /// <summary>
        /// Where the views take their colours from.
        /// </summary>
        public ColorOptionType ColorOptions { get; set; }

        /// <summary>
        /// How lines are drawn.
        /// </summary>
        public LineOptionType LineOptions { get; set; }
    }
}
