namespace LormeNix.Plugin.MaterialExportBase
{
    using System;


    /// <summary>
    /// Carries one progress report from MaterialExporter.Fire to Changed handlers: the count done,
    /// the total, and a status message.
    /// </summary>
    public class StatusEventArgs : System.EventArgs
    {
        public int Count;
        public int TotalCount;
        public string Status;

        public StatusEventArgs(int count, int totalCount, string status)
            : base()
        {
            this.Count = count;
            this.TotalCount = totalCount;
            this.Status = status;
        }
    }
}
