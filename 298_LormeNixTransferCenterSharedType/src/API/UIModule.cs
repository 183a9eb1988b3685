using System;
using System.AddIn.Pipeline;
using System.Windows;

namespace LormeNix.TransferCenter.SharedTypes.API
{
	/// <summary>
	/// Owns a hosted view and its view-model proxy. The proxy is registered on creation and
	/// unregistered on dispose or finalize.
	/// </summary>
	public sealed class UIModule<TProxy> : IDisposable where TProxy : class, ILifetimeSponsor
	{
		#region Private Fields

		private FrameworkElement _view;
		private TProxy _viewModelProxy;

		#endregion

		#region Lifetime

		public UIModule(IUIModuleProxy<TProxy> proxy)
		{
			if (proxy == null) throw new ArgumentNullException(nameof(proxy));
			// Both parts are checked before any work is done, so a failed check leaves nothing
			// registered.
			if (proxy.ViewHandle == null) throw new ArgumentException("The view handle on the proxy cannot be null.", "proxy");
			if (proxy.ViewModelProxy == null) throw new ArgumentException("The view model proxy on the module proxy cannot be null.", "proxy");
			_view = FrameworkElementAdapters.ContractToViewAdapter(proxy.ViewHandle);
			_viewModelProxy = proxy.ViewModelProxy;
			_viewModelProxy.Register();
		}

		/// <summary>
		/// The finalizer still releases the proxy when Dispose is never called.
		/// </summary>
		~UIModule()
		{
			// The view belongs to the UI thread, so it is not disposed from the finalizer thread.
			_view = null;
			OnDispose();
		}

		#endregion

		#region Public Properties

		public FrameworkElement View => _view;
		public TProxy ViewModelProxy => _viewModelProxy;

		#endregion

		#region Public Methods

		public void Dispose()
		{
			OnDispose();
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Nulling the fields makes a second call do nothing, so Dispose followed by the finalizer
		/// does not unregister twice.
		/// </summary>
		private void OnDispose()
		{
			// The view is only disposed when it supports disposal.
			if (_view is IDisposable disposable)
			{
				disposable.Dispose();
			}
			_view = null;

			if (_viewModelProxy != null)
			{
				// Same idea here as the view above. We'll check to see if the view model supports disposal and if it
				// does we'll dispose it.
				if (_viewModelProxy is IDisposable vmProxyDisposable)
				{
					vmProxyDisposable.Dispose();
				}

				_viewModelProxy.Unregister();
				_viewModelProxy = null;
			}
		}

		#endregion
	}
}
