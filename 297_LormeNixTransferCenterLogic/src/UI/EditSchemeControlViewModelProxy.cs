using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;

using System.Windows;

using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.API;

namespace LormeNix.TransferCenter.Logic.UI
{
	/// <summary>
	/// View model proxy for Edit Scheme Control.
	/// </summary>
	internal sealed class EditSchemeControlViewModelProxy : EditSchemeControlViewModel, IEditSchemeControlProxy, IUIModuleProxy<IEditSchemeControlProxy>
	{
		private readonly EditSchemeControl _view;
		private readonly INativeHandleContract _viewHandle;

		/// <summary>
		/// Constructor
		/// </summary>
		public EditSchemeControlViewModelProxy( IUIService uiService ) : base( uiService )
		{
			// The view's bindings resolve against this proxy, which acts as its view model.
			_view = new EditSchemeControl( ) { DataContext = this };
			// Wraps the WPF view as a native handle contract so the host can show it across the
			// add-in boundary. It is created once and handed out by ViewHandle.
			_viewHandle = FrameworkElementAdapters.ViewToContractAdapter( _view );
		}

		/// <summary>
		/// Finalizer
		/// </summary>
		~EditSchemeControlViewModelProxy( )
		{
			// Releases the notifiers even when Dispose was never called.
			OnDispose( );
		}

		#region IUIModuleProxy<IEditSchemeControlProxy> Members...

		/// <summary>
		/// Gets the view implementation as a contract.  This is visible to the host's View.
		/// </summary>
		INativeHandleContract IUIModuleProxy<IEditSchemeControlProxy>.ViewHandle { get { return _viewHandle; } }

		/// <summary>
		/// Gets the view model proxy implementation as a contract.  This is visible to the host's viewmodel.
		/// </summary>
		IEditSchemeControlProxy IUIModuleProxy<IEditSchemeControlProxy>.ViewModelProxy { get { return this; } }

		#endregion IUIModuleProxy<IEditSchemeControlProxy> Members...

		#region IEditSchemeControlProxy Members...

		/// <summary>
		/// This call validates the Edit Scheme Control.
		/// </summary>
		/// <returns>List of items with validation errors.</returns>
		IReadOnlyList<string> IEditSchemeControlProxy.Validate( )
		{
			List<string> invalidItems;
			Boolean result = Validate( out invalidItems, true );
			// Failed validation returns the offending items. Success returns an empty array rather
			// than null, so callers can check Count directly.
			if ( result == false ) return invalidItems;
			return new String[ 0 ];
		}
		#endregion IEditSchemeControlProxy Members...

		#region IHasChangesNotifierProxy Members...

		// track registrants
		private List<IEventProxy<Boolean>> _hasChangesNotifiers = new List<IEventProxy<Boolean>>( );

		/// <summary>
		/// Adds an event proxy notifier for changes on the Edit Scheme Control.
		/// </summary>
		/// <param name="notifier">Proxy object.</param>
		public void RegisterHasChangesNotifier( IEventProxy<Boolean> notifier )
		{
			if ( notifier == null )
			{
				throw new ArgumentNullException( "notifier" );
			}
			// Nulls are rejected before reaching the shared notifier list.
			RemotableUtilities.Register( notifier, _hasChangesNotifiers );
		}

		/// <summary>
		/// Removes an event proxy notifier for changes on the Edit Scheme Control.
		/// </summary>
		/// <param name="notifier">Remoted object.</param>
		public void UnregisterHasChangesNotifier( IEventProxy<Boolean> notifier )
		{
			if ( notifier == null )
			{
				throw new ArgumentNullException( "notifier" );
			}
			RemotableUtilities.Unregister( notifier, _hasChangesNotifiers );
		}

		/// <summary>
		/// Raises the has-changes notification on every registered notifier.
		/// </summary>
		/// <param name="value">The new has-changes state.</param>
		protected override void OnHasChangesChanged( Boolean value )
		{
			RemotableUtilities.With( ref _hasChangesNotifiers, ( IEventProxy<Boolean> notifier ) => notifier.Raise( value ) );
		}
		#endregion IHasChangesNotifierProxy Members...

		#region IDisposable Members...

		/// <summary>
		/// Disposer
		/// </summary>
		public void Dispose( )
		{
			OnDispose( );
			// OnDispose has already run, so finalization is suppressed to keep it from running a
			// second time.
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Called when the object is disposed.
		/// </summary>
		private void OnDispose( )
		{
			// Releases the registered has-changes notifiers. Both Dispose and the finalizer call
			// this.
			RemotableUtilities.Unregister<IEventProxy<Boolean>, List<IEventProxy<Boolean>>>( ref _hasChangesNotifiers, null );
		}
		#endregion IDisposable Members...
	}
}
