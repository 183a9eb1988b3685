using System;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic {
	/// <summary>
	///		Used to expose an assembly of APIs intended
	///		to support LormeNix "Link" functionality.
	/// </summary>
	public sealed class LinkGateway {

		#region Properties
		internal IUIService UIService { get; private set; }

		internal ILinkService LinkService { get; private set; }

		#endregion

		#region Construction

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public LinkGateway()
			: this(new UIService(), new LinkService(new Configuration(new RegistryService()))) {
		}

		internal LinkGateway(IUIService uiService, ILinkService linkService) {
			if (uiService == null) {
				throw new ArgumentNullException("uiService");
			}

			if (linkService == null) {
				throw new ArgumentNullException("linkService");
			}

			UIService = uiService;
			LinkService = linkService;
		}
		#endregion

		#region Methods

		/// <summary>
		/// The package's DataStream goes into the request undisposed and stays open for the send.
		/// </summary>
		internal SendSealsJobResponse SubmitPackage(string suiteId, string pluginId, Scheme scheme, SubmittalPackage package) {
			var request = new SendSealsJobRequest {
				SuiteId = suiteId,
				PluginId = pluginId,
				Settings = scheme,
				DataStream = package.DataStream,																				// Do not wrap this in a using statement, ownership of this stream transferred to LinkGateway
			};
			return LinkService.SendPackageToSeals(request);
		}

		#endregion
	}
}
