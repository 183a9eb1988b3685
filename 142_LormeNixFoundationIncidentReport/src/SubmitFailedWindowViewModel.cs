using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.IncidentReportClient
{
    /// <summary>
    /// Tells the user where a report that could not be sent was kept.
    /// </summary>
    public sealed class SubmitFailedWindowViewModel : ObservableObject
    {
        private string _cacheFolderPath = string.Empty;

        public string CacheFolderPath
        {
            get { return _cacheFolderPath; }
            set { Set(ref _cacheFolderPath, value ?? string.Empty); }
        }
    }
}
