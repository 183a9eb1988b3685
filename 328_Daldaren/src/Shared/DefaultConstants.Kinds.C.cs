namespace Daldaren.Shared
{
    /// <summary>
    /// The default kinds a new wall member is made with (part 204's pitch break studs), which the
    /// callers cast to the kinds of the parts above: no reduction, no change of orientation, the
    /// wall's own way of production, and the material category of a dual cut stud (a wall member).
    /// </summary>
    public partial class DefaultConstants
    {
        public enum MemberReduction
        {
            None = 0
        }

        public enum OrientationModification
        {
            None = 0
        }

        public enum WallMemberProductionStyle
        {
            Default = 0
        }

        public partial class Materials
        {
            public enum MaterialApplicationCategory
            {
                DualCutStuds = (int)Daldaren.Materials.MaterialApplicationCategory.WallMembers
            }
        }
    }
}
