/*
 * Lets the user pick a colour in a popup, from a palette list, from a named-colour list or by
 * editing red, green, blue and alpha values, and hands the result to the PopupColoursUC that
 * opened it. The four channel properties drive everything: each change clamps the value, rebuilds
 * NewColourBrush through DefineCurrentColour, then moves both list selections to the matching
 * standard colour name. The palette command feeds the same path by setting the channels.
 * ExecuteUseColourCommand is the only place that passes the colour back to the parent, and it also
 * closes the popup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Helpers;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for MoreColoursWindow.xaml
	/// </summary>
	public partial class MoreColoursWindow : System.Windows.Controls.Primitives.Popup, INotifyPropertyChanged
	{
		#region Fields (6) 

		/// <summary>
		/// Starts true so the custom editor is the first mode shown, while the palette and names
		/// flags start false.
		/// </summary>
		private bool _showCustom = true;
        private ICommand _useColourCommand;
        private ICommand _selectedPaletteColourChangedCommand;
		private SolidColorBrush _newColourBrush;
		private SolidColorBrush _initialColourBrush;
		private bool _showPalette;
		private bool _showNames;
		private int _redValue;
		private int _greenValue;
		private int _blueValue;
		private int _alphaValue;

		private string _paletteListColourName;
		private string _alphaListColourName;
		private PopupColoursUC _parentPopupColoursUC;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// initialColour seeds the editable channels, but InitialColourBrush comes from the
		/// parent's current selection, so the two can differ; parentPopupColoursUC is dereferenced
		/// at once and must not be null.
		/// </summary>
		public MoreColoursWindow(SolidColorBrush initialColour, PopupColoursUC parentPopupColoursUC)
		{
			if (initialColour == null)
			{
				// With this fallback the channels start at R 0, G 0, B 0, A 255.
				initialColour = new SolidColorBrush(Colors.Black);
			}

			_parentPopupColoursUC = parentPopupColoursUC;

			_initialColourBrush = parentPopupColoursUC.SelectedColourBrush;
			_alphaListColourName = parentPopupColoursUC.CurrentColourName;
			_paletteListColourName = parentPopupColoursUC.CurrentColourName;

			_newColourBrush = initialColour;
			_redValue = _newColourBrush.Color.R;
			_greenValue = _newColourBrush.Color.G;
			_blueValue = _newColourBrush.Color.B;
			_alphaValue = _newColourBrush.Color.A;
			// The fields are filled before InitializeComponent without raising notifications, so
			// bindings created by the markup read the starting values directly.
			InitializeComponent();
		}

		#endregion Constructors 

		#region Properties (10) 

		public SolidColorBrush InitialColourBrush
		{
			get
			{
				return _initialColourBrush;
			}
		}
		public SolidColorBrush NewColourBrush
		{
			get
			{
				return _newColourBrush;
			}
			set
			{
				// No equality guard here: every assignment raises the notification, and
				// DefineCurrentColour always assigns a new brush.
				_newColourBrush = value;
				OnPropertyChanged("NewColourBrush");
			}
		}
        public bool ShowCustom
        {
            get
            {
                return _showCustom;
            }
            set
            {
                // The guard keeps repeated assignments of the same value from raising
                // notifications.
                if (_showCustom != value)
                {
                    _showCustom = value;
                    OnPropertyChanged("ShowCustom");
                }
            }
        }
		public bool ShowPalette
		{
			get
			{
				return _showPalette;
			}
			set
			{
				if (_showPalette != value)
				{
					_showPalette = value;
					OnPropertyChanged("ShowPalette");
				}
			}
		}
        public bool ShowNames
		{
			get
			{
				return _showNames;
			}
			set
			{
				if (_showNames != value)
				{
					_showNames = value;
					OnPropertyChanged("ShowNames");
				}
			}
		}
		public string PaletteListColourName
		{
			get
			{
				return _paletteListColourName;
			}
			set
			{
				// The guard also ends the mutual sync with AlphaListColourName: setting "Red" here
				// sets the alpha name to "Red", which sets this back to "Red", finds it equal and
				// stops.
				if (_paletteListColourName != value)
				{
					_paletteListColourName = value;
					OnPropertyChanged("PaletteListColourName");
					AlphaListColourName = _paletteListColourName;
				}
			}
		}
        public string AlphaListColourName
		{
			get
			{
				return _alphaListColourName;
			}
            set
            {
                // Same guard as PaletteListColourName, so the two selections always end up holding
                // the same name.
                if (_alphaListColourName != value)
				{
					_alphaListColourName = value;
					OnPropertyChanged("AlphaListColourName");
					PaletteListColourName = _alphaListColourName;
				}
			}
		}
        public int RedValue
        {
            get
            {
                return _redValue;
            }
            set
            {
                // Clamping happens before the comparison, so assigning 300 while the value is
                // already 255 changes nothing and raises nothing.
                int desiredValue = CheckColourValueRange(value);
                if (_redValue != desiredValue)
                {
                    _redValue = desiredValue;
                    // DefineCurrentColour runs before this property's own notification, so
                    // NewColourBrush and the list names are already updated when listeners hear of
                    // RedValue.
                    DefineCurrentColour();
                    OnPropertyChanged("RedValue");
                }
            }
        }
        public int GreenValue
        {
            get
            {
                return _greenValue;
            }
            set
            {
                int desiredValue = CheckColourValueRange(value);
                if (_greenValue != desiredValue)
                {
                    _greenValue = desiredValue;
                    DefineCurrentColour();
                    OnPropertyChanged("GreenValue");
                }
            }
        }
        public int BlueValue
        {
            get
            {
                return _blueValue;
            }
            set
            {
                int desiredValue = CheckColourValueRange(value);
                if (_blueValue != desiredValue)
                {
                    _blueValue = desiredValue;
                    DefineCurrentColour();
                    OnPropertyChanged("BlueValue");
                }
            }
        }
        public int AlphaValue
        {
            get
            {
                return _alphaValue;
            }
            set
            {
                int desiredValue = CheckColourValueRange(value);
                if (_alphaValue != desiredValue)
                {
                    _alphaValue = desiredValue;
                    DefineCurrentColour();
                    OnPropertyChanged("AlphaValue");
                }
            }
        }
		public string[] PaletteList
		{
            get
            {
                return DesignerUtility.StaticLists.ColorListColorSort;
            }
		}
		public string[] SortedList
		{
            get
            {
                return DesignerUtility.StaticLists.ColorList;
            }
		}
        public ICommand UseColourCommand
        {
            get
            {
                // Created on first access; later reads return the same command instance.
                if (_useColourCommand == null)
                {
                    _useColourCommand = new DelegateCommand(ExecuteUseColourCommand,
                                                                      CanExecuteUseColourCommand);
                }
                return _useColourCommand;
            }
        }
        public ICommand SelectedPaletteColourChangedCommand
        {
            get
            {
                if (_selectedPaletteColourChangedCommand == null)
                {
                    _selectedPaletteColourChangedCommand = new DelegateCommand(ExecuteSelectedPaletteColourChangedCommand);
                }
                return _selectedPaletteColourChangedCommand;
            }
        }


		#endregion Properties 

		#region Methods (7) 

		// Protected Methods (1) 

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Escape closes the popup without calling the parent, so the colour edited here is not
            // applied.
            if (e.Key == Key.Escape)
            {
                this.IsOpen = false;
            }
            else if (e.Key == Key.Return)
            {
                // Return applies the colour exactly as the command does.
                ExecuteUseColourCommand(null);
            }
        }

		// Private Methods (6) 

		private void DefineCurrentColour()
		{
			// Color is a struct, so this is a copy; changing its channels leaves the current brush
			// untouched, and a new brush is built from it.
			Color newColour = this.NewColourBrush.Color;
			newColour.R = Convert.ToByte(_redValue);
			newColour.G = Convert.ToByte(_greenValue);
			newColour.B = Convert.ToByte(_blueValue);
			newColour.A = Convert.ToByte(_alphaValue);

			SolidColorBrush newBrush = new SolidColorBrush(newColour);
			this.NewColourBrush = newBrush;
			// Both names are set to the lookup result; since each setter syncs the other, the
			// second assignment normally finds the value already equal and does nothing.
			this.AlphaListColourName = FindStandardBrushName(this.NewColourBrush);
			this.PaletteListColourName = FindStandardBrushName(this.NewColourBrush);
		}

		internal string FindStandardBrushName(SolidColorBrush brushToCheck)
		{
            // Returns the first match in the dictionary's enumeration order, and alpha is part of
            // the comparison, so a half-transparent red does not match an opaque red entry.
            foreach (KeyValuePair<string, SolidColorBrush> pair in DesignerUtility.StaticDictionaries.ColoursByName)
			{
				if (pair.Value.Color == brushToCheck.Color)
				{
					return pair.Key;
				}
			}
			// An empty string means that no standard colour has exactly these channel values.
			return string.Empty;
		}

		private int CheckColourValueRange(int value)
		{
			// Clamps to the byte range: 300 becomes 255, -5 becomes 0 and 128 passes unchanged, so
			// the Convert.ToByte calls in DefineCurrentColour always receive a value in range.
			int valueToReturn = value;
			if (value > 255)
			{
				valueToReturn = 255;
			}
			else if (value < 0)
			{
				valueToReturn = 0;
			}
			return valueToReturn;
		}

        private bool CanExecuteUseColourCommand(object parameter)
        {
            // The use command can always run.
            return true;
        }
        private void ExecuteUseColourCommand(object parameter)
        {
            // The parent receives the brush first, then the popup closes.
            _parentPopupColoursUC.NewCustomColour(NewColourBrush);
            this.IsOpen = false;
        }
        private void ExecuteSelectedPaletteColourChangedCommand(object parameter)
        {
            // A null parameter is ignored and the channels keep their values.
            if (parameter != null)
            {
                BrushConverter brushConverter = new BrushConverter();
                SolidColorBrush brush = new SolidColorBrush();
                // The parameter text goes through WPF's BrushConverter, which accepts colour names
                // or hex forms such as #FF00FF00.
                brush = (SolidColorBrush)brushConverter.ConvertFromString(parameter.ToString());
                // Each channel setter rebuilds the brush on its own, so the colour passes through
                // intermediate values; going from black to #FF00FF00, R and B are unchanged and
                // raise nothing, and G alone causes a rebuild.
                this.RedValue = brush.Color.R;
                this.GreenValue = brush.Color.G;
                this.BlueValue = brush.Color.B;
                this.AlphaValue = brush.Color.A;
            }
        }
        private void ModeButtonClick(object sender, ExecuteRoutedEventArgs e)
        {
            ActiproSoftware.Windows.Controls.Ribbon.Controls.Button toggleButton = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            if (toggleButton != null)
            {
                string currentTag = toggleButton.Tag as string;
		// The button's Tag picks the mode, and afterwards exactly one of the three Show flags is
		// true; a missing or unknown tag falls through to the custom mode.
		switch (currentTag)
		{
		case "Palette":
			{
			    ShowCustom = false;
			    ShowPalette = true;
			    ShowNames = false;
                // Focus moves to the control of the chosen mode so it can be used from the
                // keyboard at once.
                PaletteColourList.Focus();
			    break;
			}
		case "Names":
			{
                ShowCustom = false;
                ShowPalette = false;
                ShowNames = true;
                AlphaColourList.Focus();
                break;
			}
		case "Custom":
		default:
			{
                ShowCustom = true;
                ShowPalette = false;
                ShowNames = false;
				ColourPicker.Focus();
		        break;
			}
		}
            }
        }

        /// <summary>
        /// A double-click in the picker applies the colour, just as Return does.
        /// </summary>
        private void ColourPickerMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ExecuteUseColourCommand(null);
        }
        #endregion Methods 

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // The null check covers the case where nothing has subscribed to the event.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged implementation
    }
}
