using System;
using System.Collections.Generic;
using Daldaren.Member;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The production styles of a wall's members by member type (a wall's settings, an opening's
    /// rough opening settings and a custom component's settings may each hold one; part 204's
    /// members take their style from it). A member type it does not name takes its
    /// <see cref="DefaultStyle"/>.
    /// </summary>
    [Serializable]
    public class WallMemberProductionScheme
    {
        private readonly Dictionary<MemberType, WallMemberProductionStyle> styles;

        public WallMemberProductionScheme(WallMemberProductionStyle defaultStyle, IDictionary<MemberType, WallMemberProductionStyle> styles)
        {
            DefaultStyle = defaultStyle;
            this.styles = new Dictionary<MemberType, WallMemberProductionStyle>(styles);
        }

        public WallMemberProductionStyle DefaultStyle { get; }

        public WallMemberProductionStyle GetWallMemberProductionStyle(MemberType memberType)
        {
            WallMemberProductionStyle style;
            return styles.TryGetValue(memberType, out style) ? style : DefaultStyle;
        }
    }
}
