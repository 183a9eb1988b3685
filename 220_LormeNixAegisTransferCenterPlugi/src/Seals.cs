namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
    /// <summary>
    /// Container for request of type "seals"
    /// </summary>
    public sealed class Seals
    {
        /// <summary>
        /// Formatted text of the request for submission
        /// </summary>
        public string SubmitString
        {
            get
            {
                string returnVar;

                // This request has no fields, so its text is only two newlines to separate it from
                // other text.
                returnVar = "\n\n";

                return returnVar;
            }
        }
    }
}
