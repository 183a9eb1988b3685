/*
 * Wraps a required command with its parameter, a display name and an image for menus or buttons.
 * The display name may be given as text, taken from an enum value through EnumToDisplayConverter,
 * or left empty. The protected constructor is the only one that leaves Command null.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.UI.ViewModel
{
	public class CommandViewModel : ObservableObject
	{
		private readonly string _displayName;
		private readonly ICommand _command;
		private readonly object _commandParameter;

		private object _imageSource;

		public CommandViewModel(string displayName, ICommand command, object commandParameter = null)
		{
			_displayName = displayName;
			// Passing a null command throws ArgumentNullException here.
			_command = command ?? throw new ArgumentNullException("command");
			_commandParameter = commandParameter;
		}

		public CommandViewModel(Enum displayValue, ICommand command, object commandParameter = null)
			: this(GetDisplayName(displayValue), command, commandParameter)
		{
		}

		public CommandViewModel(ICommand command, object commandParameter = null)
			: this(string.Empty, command, commandParameter)
		{
		}

		#region DisplayName

		public string DisplayName
		{
			get { return _displayName; }
		}
		
		#endregion

		#region Command

		public ICommand Command
		{
			get { return _command; }
		}

		#endregion

		#region CommandParameter

		public object CommandParameter
		{
			get { return _commandParameter; }
		}

		#endregion
		
		#region ImageSource

		public object ImageSource
		{
			get { return _imageSource; }
			// Unlike the read-only values above, the image can change later and goes through the
			// base class's SetObject.
			set { SetObject(ref _imageSource, value, () => ImageSource); }
		}

		#endregion
		
		protected CommandViewModel(string displayName)
		{
			_displayName = displayName;
		}

		#region ToString

		public override string ToString()
		{
			// For example, "CommandViewModel Save" for a Save command.
			return GetType().Name + " " + DisplayName;
		}

		#endregion

		#region GetDisplayName

		private static string GetDisplayName(Enum value)
		{
			return EnumToDisplayConverter.ToDisplayString(value);
		}
		#endregion
	}
}
