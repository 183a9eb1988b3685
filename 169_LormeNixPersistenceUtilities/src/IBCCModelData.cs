namespace LormeNix.Persistence.Utilities
{
    #region Interface - IBCCModelData

    /// <summary> Describes the BCC information of the job.

    /// </summary>
    public interface IBCCModelData
    {
        #region Methods - Accessor

        /// <summary> Gets or sets the collision ID.</summary>
        string CollisionID { get; set; }

        /// <summary> Gets or sets the material list collision ID.</summary>
        string MaterialListCollisionID { get; set; }

        /// <summary> Gets or sets the attachment ID.</summary>
        string AttachmentID { get; set; }

        /// <summary> Gets or sets the material list attachment ID.</summary>
        string MaterialListAttachmentID { get; set; }

        /// <summary> Gets or sets the filename.</summary>
        string FileName { get; set; }

        /// <summary> Gets or sets the original filename.</summary>
        string OriginalFileName { get; set; }

        /// <summary> Gets or sets the sub folder.</summary>
        string SubFolder { get; set; }

        /// <summary> Gets or sets the organization integer.</summary>
        int BCC_Organization { get; set; }

        /// <summary> Gets or sets the Builder integer.</summary>
        int BCC_Builder { get; set; }

        /// <summary> Gets or sets the project integer.</summary>
        int BCC_Project { get; set; }

        /// <summary> Gets or sets the Dealer integer.</summary>
        int BCC_Dealer { get; set; }

        /// <summary> Gets or sets the design service ticket integer.</summary>
        int BCC_DesignServiceTicket { get; set; }

        /// <summary> Gets or sets the Status string.</summary>
        string BCC_DesignServiceTicketStatus { get; set; }

        /// <summary> Gets the data object.</summary>
        object Data { get; }

        #endregion Methods - Accessor

        #region Methods - Clears

        /// <summary>
        /// Clears the IDs saved for collision and attachments.
        /// </summary>
        void ClearIDs();

        #endregion Methods - Clears
    }

    #endregion Interface - IBCCModelData
}
