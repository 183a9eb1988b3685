using Daldaren.Materials;
using Daldaren.Member;

namespace Daldaren.Entity
{
    /// <summary>
    /// A component of a wood wall (studs, plates, junctions, openings, sheet zones, ...): the side of
    /// the wall it is built on, and the material of its members of one type.
    /// </summary>
    public interface IWoodWallComponent
    {
        bool BuildOnPrimary { get; set; }

        void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial);
    }
}
