/*
 * Hosts a named-value editing control (_namedValueCtrl) in a dialog window and sets up that
 * control in one of two ways: with a setting value type and a heading, or with a type code and
 * value rules. Most properties read and write the control directly, and GetNamedValues passes the
 * control's result through. OK sets DialogResult to true and closes the window.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.View
{
	public partial class NamedValueListExWindow : Window
	{
		/// <summary>
		/// Fixed at construction and exposed only through the read-only HelpContext property.
		/// </summary>
		private readonly HelpContextKey _helpContext;

		#region Constructor

		public NamedValueListExWindow(SettingValueType valueType, IEnumerable<NamedSelectFromValue> namedValues, string valueListHeader, HelpContextKey helpContext)
		{
			_helpContext = helpContext;
			InitializeComponent();
			WindowHelper.MakeDialogWindow(this);
			// The given sequence is copied into a new ObservableCollection, so the control holds
			// its own collection rather than the caller's.
			_namedValueCtrl.Items = new ObservableCollection<NamedSelectFromValue>(namedValues);
			_namedValueCtrl.Heading = valueListHeader;
			_namedValueCtrl.SettingValueType = valueType;
		}

		/// <summary>
		/// This constructor sets no heading, so set Heading afterwards if one is needed; the help
		/// context defaults to Parameters.
		/// </summary>
		public NamedValueListExWindow(System.TypeCode valueDataCode, IEnumerable<NamedSelectFromValue> namedValues, bool allowNullOrEmpty, bool allowWhiteSpace, HelpContextKey helpContext = HelpContextKey.Parameters)
		{
			_helpContext = helpContext;
			InitializeComponent();
			WindowHelper.MakeDialogWindow(this);
			_namedValueCtrl.Items = new ObservableCollection<NamedSelectFromValue>(namedValues);
			_namedValueCtrl.ParameterValueType = valueDataCode;
			// The flag is inverted: passing allowNullOrEmpty as false makes a value required.
			_namedValueCtrl.IsValueRequired = !allowNullOrEmpty;
			_namedValueCtrl.AllowEmptyValue = allowWhiteSpace;
		}

		#endregion Constructor

		#region Properties

		public string Heading
		{
			get { return _namedValueCtrl.Heading; }
			set { _namedValueCtrl.Heading = value; }
		}

		public bool IsSortable
		{
			get { return _namedValueCtrl.IsSortable; }
			set { _namedValueCtrl.IsSortable = value; }
		}

		public bool AllowMultiLineValues
		{
			get { return _namedValueCtrl.AllowMultiLineValues; }
			set { _namedValueCtrl.AllowMultiLineValues = value; }
		}

		public ObservableCollection<NamedSelectFromValue> Items
		{
			get { return _namedValueCtrl.Items; }
			set { _namedValueCtrl.Items = value; }
		}

		public HelpContextKey HelpContext
		{
			get { return _helpContext; }
		}

		public ICollection<NamedSelectFromValue> GetNamedValues()
		{
			return _namedValueCtrl.GetNamedValues();
		}

		#endregion Properties

		public enum HelpContextKey
		{
			Parameters,
			Settings
		}

		#region Event Handlers

		private void OnOKClick(object sender, RoutedEventArgs e)
		{
			// For a window shown with ShowDialog, this makes ShowDialog return true, marking the
			// dialog as accepted.
			DialogResult = true;
			Close();
		}

		#endregion Event Handlers
	}
}
