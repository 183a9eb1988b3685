namespace LormeNix.Reporting.Services.DeliveryService
{
    public interface IShutdownBlockingWindow
    {
        /// <summary>
        /// Blocks the shutdown.
        /// </summary>
        /// <param name="message">The message.</param>
        void BlockShutdown(string message);

        /// <summary>
        /// Unblocks the shutdown.
        /// </summary>
        void UnblockShutdown();
    }
}
