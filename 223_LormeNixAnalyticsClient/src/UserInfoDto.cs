/*
 * Current user and machine identity sent by the user-mapping post.
 */
namespace LormeNix.Analytics.Client
{
    public sealed class UserInfoDto
    {
        public string UserName { get; set; }
        public string DomainName { get; set; }
        public string ComputerName { get; set; }
    }
}
