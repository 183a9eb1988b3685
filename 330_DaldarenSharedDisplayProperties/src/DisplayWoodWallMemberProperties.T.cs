using System;
using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A wood wall member's settings in the grid (part 204's wall members give theirs as their
    /// member display properties): the settings the member was made from, which callers read
    /// back (an opening's header stretches the members of one kind).
    /// </summary>
    [Serializable]
    public class DisplayWoodWallMemberProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayWoodWallMemberProperties(WallMemberProperties wallMemberProperties)
        {
            WallMemberProperties = wallMemberProperties;
        }

        [Browsable(false)]
        public WallMemberProperties WallMemberProperties { get; }

        /// <summary>The member's kind, as its settings name it.</summary>
        [Browsable(false)]
        public override string DisplayPropertyName => WallMemberProperties == null ? DisplayPropertyTypeName : WallMemberProperties.MaterialMemberType.ToString();

        [Browsable(false)]
        public override string DisplayPropertyTypeName => "Wood Wall Member Properties";
    }
}
