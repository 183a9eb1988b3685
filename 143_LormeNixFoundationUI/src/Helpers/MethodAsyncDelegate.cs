namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    /// This delegate is used wrap up methods that should be called from a BackgroundWorker.
    /// </summary>
    public delegate void MethodAsyncDelegate();
}
