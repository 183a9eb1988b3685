using System;
using System.AddIn.Pipeline;
using System.Windows;

namespace LormeNix.TransferCenter.SharedTypes.API
{
	/// <summary>
	/// An adapter is an object that allows those instances that do not meet the required interface to 
	/// fit in, or be used in, an object model or structure. This implementation wraps the results of the
	/// UI provider into UIModule instances, which expose the UI-related functionality and an easy to use
	/// dispose model so those resources on the server do not linger after a client application is done using them.
	/// </summary>
	public sealed class TransferCenterUIAdapter : ITransferCenterUIAPI
	{
		#region Private Members

		private readonly ITransferCenterUIProvider _uiAdapter;

		#endregion

		#region Lifetime

		/// <summary>
		/// Wraps the service's UI provider so that screens come back as disposable UIModule
		/// instances.
		/// </summary>
		public TransferCenterUIAdapter(ITransferCenterUIProvider uiAdapter)
		{
			if (uiAdapter == null) throw new ArgumentNullException(nameof(uiAdapter));
			_uiAdapter = uiAdapter;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns null when the provider gives no proxy, instead of throwing from the UIModule
		/// constructor.
		/// </summary>
		public UIModule<ITransferCenterConfigurationProxy> CreateTransferCenterConfigurationModule(Guid shellId)
		{
			var moduleProxy = _uiAdapter.CreateTransferCenterConfigurationProxy(shellId);

			#region Null Check

			if (moduleProxy == null)
				return null;

			#endregion

			return new UIModule<ITransferCenterConfigurationProxy>(moduleProxy);
		}

		/// <summary>
		/// This one has no null check, so a null proxy makes the UIModule constructor throw.
		/// </summary>
		public UIModule<IEditSchemeControlProxy> CreateEditSchemeControlModule()
		{
			return new UIModule<IEditSchemeControlProxy>(_uiAdapter.CreateEditSchemeControlProxy());
		}

		#endregion

		#region Private Methods

		private FrameworkElement UnWrap(System.Func<System.AddIn.Contract.INativeHandleContract> func)
		{
			return FrameworkElementAdapters.ContractToViewAdapter(func());
		}

		#endregion
	}
}
