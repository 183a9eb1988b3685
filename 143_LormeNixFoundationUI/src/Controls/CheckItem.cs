using System.ComponentModel;

namespace LormeNix.Foundation.UI.Controls
{
	/// <summary>
	/// A check box shown under a message box's question, with its text and checked state.
	/// </summary>
	public class CheckItem : INotifyPropertyChanged
	{
		private bool _isChecked;

		public CheckItem(string text)
		{
			Text = text;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public string Text { get; }

		public bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				if (_isChecked != value)
				{
					_isChecked = value;
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
				}
			}
		}
	}
}
