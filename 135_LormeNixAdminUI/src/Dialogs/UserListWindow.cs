using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Unity;
using RibbonButton = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;

namespace LormeNix.Admin.UI.Dialogs;

/// <summary>
/// Interaction logic for UserListWindow.xaml
/// </summary>
public class UserListWindow : Window, IComponentConnector
{
	internal UserListWindow userListWindow;

	internal ComboBox _userFilterComboBox;

	internal DataGrid _usersGrid;

	internal RibbonButton _selectAllUsers;

	internal RibbonButton _deselectAllUsers;

	internal Button _cancelButton;

	internal Button _okButton;

	private bool _contentLoaded;

	[Dependency]
	public UserListViewModel ViewModel
	{
		get
		{
			return (UserListViewModel)base.DataContext;
		}
		set
		{
			base.DataContext = value;
		}
	}

	public UserListWindow()
	{
		InitializeComponent();
	}

	[DebuggerNonUserCode]
	[GeneratedCode("PresentationBuildTasks", "8.0.5.0")]
	public void InitializeComponent()
	{
		if (!_contentLoaded)
		{
			_contentLoaded = true;
			Uri resourceLocator = new Uri("/LormeNix.Admin.UI;component/dialogs/userlistwindow.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("PresentationBuildTasks", "8.0.5.0")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	void IComponentConnector.Connect(int connectionId, object target)
	{
		switch (connectionId)
		{
		case 1:
			userListWindow = (UserListWindow)target;
			break;
		case 2:
			_userFilterComboBox = (ComboBox)target;
			break;
		case 3:
			_usersGrid = (DataGrid)target;
			break;
		case 4:
			_selectAllUsers = (RibbonButton)target;
			break;
		case 5:
			_deselectAllUsers = (RibbonButton)target;
			break;
		case 6:
			_cancelButton = (Button)target;
			break;
		case 7:
			_okButton = (Button)target;
			break;
		default:
			_contentLoaded = true;
			break;
		}
	}
}
