using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using LormeNix.Foundation.UI.Controls;

namespace LormeNix.Admin.UI.Dialogs.Personnel;

/// <summary>
/// Interaction logic for EmployeeUC.xaml
/// </summary>
public class EmployeeUC : UserControl, IEmployeeUC, IComponentConnector
{
	internal EmployeeUC _employeeUC;

	internal ComboBox _titleComboBox;

	internal CheckBox _employeeIsActiveCheckBox;

	internal TextBlock _employeeFirstNameTextBlock;

	internal AlmedexTextBox _employeeFirstNameTextBox;

	internal AlmedexTextBox _employeeMiddleName;

	internal TextBlock _employeeLastNameTextBlock;

	internal AlmedexTextBox _employeeLastNameTextBox;

	internal AlmedexTextBox _suffixTextBox;

	internal TextBlock _employeeAliasTextBlock;

	internal AlmedexTextBox _employeeAliasTextBox;

	internal ComboBox _employeeJobTitle;

	internal LormeNix.Common.UI.UserControls.EmailAddresses.EmailAddressUC _employeeEmailAddressUC;

	internal LormeNix.Common.UI.UserControls.PostalAddresses.PostalAddressUC _employeePostalAddressUC;

	internal LormeNix.Common.UI.UserControls.PhoneNumbers.PhoneNumberUC _employeePhoneNumberUC;

	internal CheckBox _employeeCheckBoxMessage;

	internal CheckBox _employeeCheckBoxEmail;

	internal LormeNix.Common.UI.UserControls.StandardNotes.CustomNotesUC _customNotesUC;

	internal TextBlock _signatureTextBlock;

	internal Image _signatureImage;

	internal Button _editButton;

	internal Button _deleteButton;

	internal TextBlock _employeeUserIDNumberTextBlock;

	internal AlmedexTextBox _employeeUserIDNumberTextBox;

	private bool _contentLoaded;

	public EmployeeUCViewModel ViewModel
	{
		get
		{
			return (EmployeeUCViewModel)base.DataContext;
		}
		set
		{
			if (value != base.DataContext)
			{
				base.DataContext = value;
			}
		}
	}

    public EmployeeUC()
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
			Uri resourceLocator = new Uri("/LormeNix.Admin.UI;component/dialogs/personnel/employeeuc.xaml", UriKind.Relative);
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
			_employeeUC = (EmployeeUC)target;
			break;
		case 2:
			_titleComboBox = (ComboBox)target;
			break;
		case 3:
			_employeeIsActiveCheckBox = (CheckBox)target;
			break;
		case 4:
			_employeeFirstNameTextBlock = (TextBlock)target;
			break;
		case 5:
			_employeeFirstNameTextBox = (AlmedexTextBox)target;
			break;
		case 6:
			_employeeMiddleName = (AlmedexTextBox)target;
			break;
		case 7:
			_employeeLastNameTextBlock = (TextBlock)target;
			break;
		case 8:
			_employeeLastNameTextBox = (AlmedexTextBox)target;
			break;
		case 9:
			_suffixTextBox = (AlmedexTextBox)target;
			break;
		case 10:
			_employeeAliasTextBlock = (TextBlock)target;
			break;
		case 11:
			_employeeAliasTextBox = (AlmedexTextBox)target;
			break;
		case 12:
			_employeeJobTitle = (ComboBox)target;
			break;
		case 13:
			_employeeEmailAddressUC = (LormeNix.Common.UI.UserControls.EmailAddresses.EmailAddressUC)target;
			break;
		case 14:
			_employeePostalAddressUC = (LormeNix.Common.UI.UserControls.PostalAddresses.PostalAddressUC)target;
			break;
		case 15:
			_employeePhoneNumberUC = (LormeNix.Common.UI.UserControls.PhoneNumbers.PhoneNumberUC)target;
			break;
		case 16:
			_employeeCheckBoxMessage = (CheckBox)target;
			break;
		case 17:
			_employeeCheckBoxEmail = (CheckBox)target;
			break;
		case 18:
			_customNotesUC = (LormeNix.Common.UI.UserControls.StandardNotes.CustomNotesUC)target;
			break;
		case 19:
			_signatureTextBlock = (TextBlock)target;
			break;
		case 20:
			_signatureImage = (Image)target;
			break;
		case 21:
			_editButton = (Button)target;
			break;
		case 22:
			_deleteButton = (Button)target;
			break;
		case 23:
			_employeeUserIDNumberTextBlock = (TextBlock)target;
			break;
		case 24:
			_employeeUserIDNumberTextBox = (AlmedexTextBox)target;
			break;
		default:
			_contentLoaded = true;
			break;
		}
	}
}
