namespace Daldaren.Shared.DisplayProperties
{
    public partial class GangBoxProperties
    {
        /// <summary>True when a gang box placed near a member is moved against it (part 204's gang box component).</summary>
        public bool ShouldSnapToMember { get; set; }

        /// <summary>How near a member a gang box must be placed to be moved against it.</summary>
        public float SnapToMemberTolerance { get; set; }
    }
}
