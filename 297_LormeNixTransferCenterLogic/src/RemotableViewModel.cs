/*
 * Base for remotable view models that raise RequestClose synchronously but send PropertyChanged
 * subscription, unsubscription and raising through SmartDispatcher.BeginInvoke.
 */
using System;
using System.Runtime.CompilerServices;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Threading;
using System.ComponentModel;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic {
	internal abstract class RemotableViewModel : RemotableObservableObject, ICloseableViewModel {
		#region ICloseableViewModel

		public event EventHandler<RequestCloseEventArgs> RequestClose;

		#endregion

		/// <summary>
		/// Adding or removing a handler is queued, so it may not yet be attached or detached when
		/// the accessor returns.
		/// </summary>
		public override event PropertyChangedEventHandler PropertyChanged {
			add => SmartDispatcher.BeginInvoke(() => base.PropertyChanged += value);
			remove => SmartDispatcher.BeginInvoke(() => base.PropertyChanged -= value);
		}

		protected void OnRequestClose(bool? dialogResult) {
			OnRequestClose(new RequestCloseEventArgs(dialogResult));
		}
		protected void OnRequestClose() {
			OnRequestClose(new RequestCloseEventArgs());
		}
		protected virtual void OnRequestClose(RequestCloseEventArgs e) {
			RequestClose?.Invoke(this, e);
		}

		/// <summary>
		/// The property name is captured in the closure and the event is raised later on the
		/// dispatcher, not before this method returns.
		/// </summary>
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = "") {
			SmartDispatcher.BeginInvoke(() => base.OnPropertyChanged(propertyName));
		}
	}
}
