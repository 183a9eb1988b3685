using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Represents a lightweight binary string used in runtime, consisting of a unique identifier that is expanded upon in the model provider.
	/// </summary>
	public abstract class HandleBase : INotifyPropertyChanged
	{
		private bool _altered;

		/// <summary>
		/// Indicates whether the handle has changed.
		/// </summary>
		public bool Altered
		{
			get { return _altered; }
			// Setting this directly raises no PropertyChanged, so clearing the flag stays silent
			// to listeners.
			set { _altered = value; }
		}

		/// <summary>
		/// Event handler that raises the PropertyChanged property when model data is changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// This class should only be instantiated by derived classes.
		/// </summary>
		protected HandleBase()
		{
		}

		/// <summary>
		/// Protected method that changes the Altered property when specific property changes occur.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			// Set before raising the event so handlers already see Altered as true.
			_altered = true;
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Internal method that forces a call to OnPropertyChange when triggered.
		/// </summary>
		internal void ForcePropertyChanged(string propertyName)
		{
			// The name is passed explicitly; otherwise CallerMemberName would supply
			// "ForcePropertyChanged".
			OnPropertyChanged(propertyName);
		}
	}
}
