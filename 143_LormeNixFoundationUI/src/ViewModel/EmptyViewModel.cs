/*
 * Base view model carrying a display mode, a visibility flag, an identity string and a close
 * request. Mode and IsVisible raise change notifications only when the value really changes. All
 * three OnRequestClose overloads funnel into the virtual one, which raises RequestClose with this
 * view model as sender.
 */
using System;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.UI.ViewModel
{
	public abstract class EmptyViewModel : ObservableObject, IViewModel, IFusionInjectionViewModel, ICloseableViewModel
	{
		private Mode _mode;
		private bool _isVisible;
		private string _fusionInjectionIdentity = string.Empty;

		public event EventHandler<RequestCloseEventArgs> RequestClose;
		
		#region Mode

		public Mode Mode
		{
			get { return _mode; }
			set
			{
				if (_mode != value)
				{
					_mode = value;
					OnPropertyChanged("Mode");
				}
			}
		}

		#endregion

		#region IsVisible

		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				if (_isVisible != value)
				{
					_isVisible = value;
					OnPropertyChanged("IsVisible");
				}
			}
		}

		#endregion

		#region FusionInjectionIdentity

		public string FusionInjectionIdentity
		{
			get { return _fusionInjectionIdentity; }
			set
			{
				// Null is stored as an empty string, so the getter never returns null; no change
				// notification is raised.
				_fusionInjectionIdentity = value ?? string.Empty;
			}
		}

		#endregion
		
		protected EmptyViewModel()
		{

		}

		/// <summary>
		/// Override to intercept every close request, because both other overloads come through
		/// here.
		/// </summary>
		protected virtual void OnRequestClose(RequestCloseEventArgs e)
		{
			RequestClose.RaiseEvent(this, e);
		}

		protected void OnRequestClose(bool? dialogResult)
		{
			OnRequestClose(new RequestCloseEventArgs(dialogResult));
		}

		protected void OnRequestClose()
		{
			OnRequestClose(new RequestCloseEventArgs());
		}
	}
}
