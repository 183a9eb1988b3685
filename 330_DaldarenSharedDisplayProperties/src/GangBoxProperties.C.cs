namespace Daldaren.Shared.DisplayProperties
{
    public partial class GangBoxProperties
    {
        /// <summary>True when a gang box placed near a member is moved against it (part 204's gang box component).</summary>
        public bool ShouldSnapToMember { get; set; }

        /// <summary>How near a member a gang box must be placed to be moved against it.</summary>
        public float SnapToMemberTolerance { get; set; }

        /// <summary>True when the gang box is fitted to its member in the factory; false when it
        /// goes loose with the wall.</summary>
        public bool Attached { get; set; }

        /// <summary>The edge of the box its vertical offset is measured to (its bottom unless set).</summary>
        public VerticalJustification VerticalJustification { get; set; } = VerticalJustification.Bottom;
    }
}
