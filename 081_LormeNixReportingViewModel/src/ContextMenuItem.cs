/*
 * Holds the data for one context-menu entry: header, icon, command and parameter, checked and
 * separator flags, and nested child entries that form submenus. The setters only store values and
 * raise no change notifications. Of all the members, only Children, being an ObservableCollection,
 * reports changes after it has been read.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel
{
	public class ContextMenuItem
	{
		private bool _isChecked;

		private object _icon;

		private bool _hasSeparator;

		private object _header;

		private ICommand _command;

		private object _commandParameter;

		/// <summary>
		/// Created once and never replaced, so Children is never null; callers add submenu entries
		/// to this collection.
		/// </summary>
		private ObservableCollection<ContextMenuItem> _children = new ObservableCollection<ContextMenuItem>();

		public bool HasSeparator
		{
			get
			{
				return _hasSeparator;
			}
			set
			{
				_hasSeparator = value;
			}
		}

		public object Header
		{
			get
			{
				return _header;
			}
			set
			{
				_header = value;
			}
		}

		public ICommand Command
		{
			get
			{
				return _command;
			}
			set
			{
				_command = value;
			}
		}

		public object CommandParameter
		{
			get
			{
				return _commandParameter;
			}
			set
			{
				_commandParameter = value;
			}
		}

		public ObservableCollection<ContextMenuItem> Children => _children;

		public object Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				_icon = value;
			}
		}

		public bool IsChecked
		{
			get
			{
				return _isChecked;
			}
			set
			{
				_isChecked = value;
			}
		}

		public ContextMenuItem()
		{
		}

		/// <summary>
		/// The header is taken as a string here, although the Header property accepts any object.
		/// </summary>
		public ContextMenuItem(string header, ICommand command, object commandParameter)
		{
			_header = header;
			_command = command;
			_commandParameter = commandParameter;
		}
	}
}
