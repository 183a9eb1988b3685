namespace LormeNix.Common.TalmeRaAPIAccess
{
    /// <summary>
    /// Public entry point, because ConfirmRequestDTO and its constructor are internal and cannot be
    /// built outside this assembly.
    /// </summary>
    public static class ConfirmRequestFactory
    {
        /// <summary>
        /// Parameter order differs from the property order: mlKeyID comes before mlLckID here and
        /// is stored in MaterialListKey.
        /// A request that names no material list lock (the structure's upload, part 182) leaves it null.
        /// </summary>
        public static IConfirmRequestDTO GetConfirmRequest(string attachType, string attachID, string collID, string lockID, string key, string mlAttID, string mlColID, string mlKeyID, string mlLckID = null)
        {
            return new ConfirmRequestDTO(attachType, attachID, collID, lockID, key, mlAttID, mlColID, mlKeyID, mlLckID);
        }
    }

    /// <summary>
    /// Holds the ids of a main attachment and its material list attachment, all as strings.
    /// </summary>
    internal class ConfirmRequestDTO : IConfirmRequestDTO
    {
        internal ConfirmRequestDTO(string attachType, string attachID, string collID, string lockID, string key,
                                        string mlAttID, string mlColID, string mlKeyID, string mlLckID)
        {
            AttachmentType = attachType;
            AttachmentId = attachID;
            CollisionId = collID;
            LockId = lockID;
            Key = key;
            MaterialListAttachmentId = mlAttID;
            MaterialListCollisionId = mlColID;
            // mlLckID goes to MaterialListLockId and mlKeyID to MaterialListKey, despite the
            // parameter order.
            MaterialListLockId = mlLckID;
            MaterialListKey = mlKeyID;
        }

        public string AttachmentType { get; set; }
        public string AttachmentId { get; set; }
        public string CollisionId { get; set; }
        public string LockId { get; set; }
        public string Key { get; set; }
        public string MaterialListAttachmentId { get; set; }
        public string MaterialListCollisionId { get; set; }
        public string MaterialListLockId { get; set; }
        public string MaterialListKey { get; set; }
    }
}
