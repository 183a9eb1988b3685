using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View
{
	/// <summary>
	/// Interaction logic for NamedValueListWindow.xaml
	/// </summary>
	public partial class NamedValueListWindow : Window
	{
		#region Properties
		/// <summary>
		/// Heading to display above the grid. An empty string will result in no heading
		/// being displayed.
		/// </summary>
		public string Heading
		{
			get
			{
				return _namedValueCtrl.Heading;
			}
			set
			{
				_namedValueCtrl.Heading = value;
			}
		}

		/// <summary>
		/// Specifies whether the user can sort the named-value associations.
		/// </summary>
		public bool IsSortable
		{
			get
			{
				return _namedValueCtrl.IsSortable;
			}
			set
			{
				_namedValueCtrl.IsSortable = value;
			}
		}

        /// <summary>
        /// Specifies whether each value entry can have multiple lines of text.
        /// </summary>
        public bool AllowMultiLineValues
        {
            get
            {
                return _namedValueCtrl.AllowMultiLineValues;
            }
            set
            {
                _namedValueCtrl.AllowMultiLineValues = value;
            }
        }


        /// <summary>
        /// Gets or sets the named value collection displayed in the grid.
		/// </summary>
        public ObservableCollection<NamedSelectFromValue> Items
        {
            get
            {
                return _namedValueCtrl.Items;
            }
            set
            {
                _namedValueCtrl.Items = value;
            }
		}

        /// <summary>
        /// Identifies which help topic applies to this dialog. The value is fixed at construction.
        /// </summary>
        public enum HelpContextKey
        {
            Parameters,
            Settings
        }

        private HelpContextKey _helpContext;
        public HelpContextKey HelpContext
        {
            get
            {
                return _helpContext;
            }
        }
		#endregion Properties


        #region Constructors
        /// <summary>
        /// namedValues is copied into a new collection, so edits never reach the caller's list
        /// until it reads GetNamedValues. An empty input gets a blank row.
        /// </summary>
        public NamedValueListWindow(IEnumerable<NamedSelectFromValue> namedValues, HelpContextKey helpContext)
		{
            _helpContext = helpContext;
			InitializeComponent();
			WindowHelper.MakeDialogWindow(this);
            _namedValueCtrl.Items = new ObservableCollection<NamedSelectFromValue>(namedValues);
        }

        public NamedValueListWindow(IEnumerable<NamedSelectFromValue> namedValues, string headerValueList, HelpContextKey helpContext)
		{
            _helpContext = helpContext;
            InitializeComponent();
			WindowHelper.MakeDialogWindow(this);
            _namedValueCtrl.Items = new ObservableCollection<NamedSelectFromValue>(namedValues);
            // Heading is set after Items, and an empty or null heading keeps the heading hidden.
            _namedValueCtrl.Heading = headerValueList;
		}
        #endregion

        public System.Collections.Generic.ICollection<NamedSelectFromValue> GetNamedValues()
        {
            return _namedValueCtrl.GetNamedValues();
        }

        /// <summary>
        /// Only OK sets DialogResult to true. Cancel and closing the window leave it false.
        /// </summary>
        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
