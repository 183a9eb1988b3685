using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace LormeNix.Admin.UI.Dialogs.Personnel;

/// <summary>
/// Interaction logic for Employeeassignmentuc.xaml
/// </summary>
public class EmployeeAssignmentUC : UserControl, IComponentConnector
{
	internal EmployeeAssignmentUC _employeeAssignmentUserControl;

	internal ComboBox _employeeFacilitiesComboBox;

	internal CheckBox _defaultCheckBox;

	internal DataGrid _dgSkills;

	internal Button _addButton;

	internal Button _removeButton;

	internal DataGrid dgSalesArea;

	private bool _contentLoaded;

	public EmployeeAssignmentUCViewModel ViewModel
	{
		get
		{
			return (EmployeeAssignmentUCViewModel)base.DataContext;
		}
		set
		{
			if (value != base.DataContext)
			{
				base.DataContext = value;
			}
		}
	}

	public EmployeeAssignmentUC()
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
			Uri resourceLocator = new Uri("/LormeNix.Admin.UI;component/dialogs/personnel/employeeassignmentuc.xaml", UriKind.Relative);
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
			_employeeAssignmentUserControl = (EmployeeAssignmentUC)target;
			break;
		case 2:
			_employeeFacilitiesComboBox = (ComboBox)target;
			break;
		case 3:
			_defaultCheckBox = (CheckBox)target;
			break;
		case 4:
			_dgSkills = (DataGrid)target;
			break;
		case 5:
			_addButton = (Button)target;
			break;
		case 6:
			_removeButton = (Button)target;
			break;
		case 7:
			dgSalesArea = (DataGrid)target;
			break;
		default:
			_contentLoaded = true;
			break;
		}
	}
}
