namespace LormeNix.Common.TalmeRaAPIAccess
{
    /// <summary>
    /// Class for returned reponse json after posting attachment associations.
    /// </summary>
    internal class AttachmentAssociationResponse
    {
        /// <summary>
        /// The properties wrap public fields of the same name, so a lower-case or upper-case key in
        /// the JSON fills the same value.
        /// </summary>
        public bool Success { get { return success; } set { success = value; } }

        public string Message { get { return message; } set { message = value; } }

        public bool success;
        public string message;
    }
}
