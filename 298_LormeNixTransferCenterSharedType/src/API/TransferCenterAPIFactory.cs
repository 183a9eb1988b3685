/*
 * Process-wide access point that creates the API once and caches the outcome until DisposeAPI
 * resets it. A failed, null outcome is cached too.
 */
namespace LormeNix.TransferCenter.SharedTypes.API
{
	public sealed class TransferCenterAPIFactory
	{
		#region Private Members

		private static TransferCenterAPIFactory _instance = new TransferCenterAPIFactory();

		private TransferCenterAPI _apiInstance;
		private bool _apiRetrievalAttempted = false;
		private object _syncObject = new object();

		#endregion

		#region Lifetime

		public TransferCenterAPIFactory()
		{
			Configuration = new APIRegistryConfiguration();
		}

		#endregion

		#region Public Methods

		public static TransferCenterAPIFactory Instance => _instance;

		public IAPIConfiguration Configuration { get; set; }

		public bool IsTransferCenterInstalled
		{
			// Probes the install on every read and caches nothing.
			get { return TransferCenterAPI.FindTransferCenterInstallation(Configuration) != null; }
		}

		public TransferCenterAPI GetAPI()
		{
			lock (_syncObject)
			{
				if (!_apiRetrievalAttempted)
				{
					// The flag is set before Create, so a failed attempt is not retried and GetAPI
					// keeps returning null until DisposeAPI.
					_apiRetrievalAttempted = true;
					_apiInstance = TransferCenterAPI.Create(Configuration);
				}

				return _apiInstance;
			}
		}

		public void DisposeAPI()
		{
			lock (_syncObject)
			{
				if (_apiInstance != null)
				{
					_apiInstance.ReleaseAPI();
					_apiInstance = null;
				}

				_apiRetrievalAttempted = false;
			}
		}

		#endregion
	}
}
