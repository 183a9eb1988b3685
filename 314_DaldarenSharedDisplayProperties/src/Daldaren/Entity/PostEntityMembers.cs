using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A post's settings as the structure integration (part 185) reads them: the post contract
    /// (IAddinPost, part 323) holds them untyped, since part 323 can't name this part's PostProperties.
    /// </summary>
    public static class PostEntityMembers
    {
        extension(IAddinPost post)
        {
            /// <summary>The post's settings (its adjustable column's and cap's materials, ...).</summary>
            public PostProperties Properties
            {
                get { return post.EntityProperties as PostProperties; }
            }
        }
    }
}
