/*
 * Carries where one attachment's file is stored (bucket, key, region) and the access credentials
 * for it, with a token and an expiration value.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class FileAccessDTO : IFileAccessDTO
    {
        public string Bucket { get; set; }
        public string Key { get; set; }
        public string Region { get; set; }
        public string Token { get; set; }
        public string AccessKeyId { get; set; }
        public string SecretAccessKey { get; set; }
        public string AttachmentId { get; set; }
        public string Expiration { get; set; }
    }
}
