// Written for part 189: the label lookup that TrussHelperMemberUtils.GetMember hands on to.
namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    public static partial class TrussHelperMemberUtils
    {
        /// <summary>
        /// The first member of the truss, of type T, whose internal label is the given label (or,
        /// when asked, whose external label is); null when none is.
        /// </summary>
        private static T GetMemberByLabel<T>(Truss.Truss truss, string label, bool alsoLookAtExternalLabel)
            where T : Pieces.Member
        {
            if (truss == null || label == null)
            {
                return null;
            }
            for (var member = truss.Pieces.FirstTrussMember; member != null; member = member.NextMember)
            {
                var typed = member as T;
                if (typed != null && (typed.InternalLabel == label || (alsoLookAtExternalLabel && typed.ExternalLabel == label)))
                {
                    return typed;
                }
            }
            return null;
        }
    }
}
