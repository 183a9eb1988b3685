namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    /// This delegate is used wrap up methods that require a single argument parameter
    /// and should be called from a BackgroundWorker.
    /// </summary>
    public delegate void MethodAsyncWithArgumentDelegate<T>(T arg);
}
