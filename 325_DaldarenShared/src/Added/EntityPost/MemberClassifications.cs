using System;

// The member classifications of the search-and-view rows (no part declares them): written from
// part 200's caller, with only the members called.
namespace Daldaren.Shared.MemberClassifications
{
    /// <summary>
    /// The classification of a member: its kind within its family.
    /// </summary>
    [Serializable]
    public abstract class MemberClassification
    {
    }

    /// <summary>
    /// The member kinds of the post family.
    /// </summary>
    public enum PostMemberTypes
    {
        Posts
    }

    /// <summary>
    /// A member of the post family.
    /// </summary>
    [Serializable]
    public class PostClassification : MemberClassification
    {
        public PostClassification(PostMemberTypes memberType)
        {
            MemberType = memberType;
        }

        public PostMemberTypes MemberType { get; }
    }
}
