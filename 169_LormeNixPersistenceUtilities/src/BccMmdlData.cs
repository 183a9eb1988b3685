using System.IO;

namespace LormeNix.Persistence.Utilities
{
    /// <summary>
    /// The builders' contract center section of a job file (the job file reader and writer, part
    /// 296): the stored data as read, written back as it is, beside the section's ids.
    /// </summary>
    public class BccMmdlData : IBCCModelData
    {
        private BccMmdlData(object data)
        {
            Data = data;
        }

        /// <summary>An empty section (a job file without one).</summary>
        public static IBCCModelData CreateInstance()
        {
            return new BccMmdlData(new MemoryStream());
        }

        /// <summary>The section as read from a job file.</summary>
        public static IBCCModelData CreateInstance(object data)
        {
            return new BccMmdlData(data);
        }

        public string CollisionID { get; set; }
        public string MaterialListCollisionID { get; set; }
        public string AttachmentID { get; set; }
        public string MaterialListAttachmentID { get; set; }
        public string FileName { get; set; }
        public string OriginalFileName { get; set; }
        public string SubFolder { get; set; }
        public int BCC_Organization { get; set; }
        public int BCC_Builder { get; set; }
        public int BCC_Project { get; set; }
        public int BCC_Dealer { get; set; }
        public int BCC_DesignServiceTicket { get; set; }
        public string BCC_DesignServiceTicketStatus { get; set; }

        public object Data { get; private set; }

        public void ClearIDs()
        {
            CollisionID = MaterialListCollisionID = AttachmentID = MaterialListAttachmentID = null;
            BCC_Organization = BCC_Builder = BCC_Project = BCC_Dealer = BCC_DesignServiceTicket = 0;
            BCC_DesignServiceTicketStatus = null;
        }
    }
}
