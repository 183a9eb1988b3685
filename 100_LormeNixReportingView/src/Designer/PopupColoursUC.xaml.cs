using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Helpers;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for PopupColoursUC.xaml
    /// </summary>
    public partial class PopupColoursUC : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        #region Constants

        /// <summary>
        /// Maximum number of custom colours allowed.
        /// </summary>
        private const int MaximumCustomColours = 8;

        #endregion

        #region Static Fields

        /// <summary>
        /// A quick way to convert a string colour name, or hex code, into a SolidColorBrush.
        /// </summary>
        private static readonly BrushConverter _brushConverter = new BrushConverter();

        #endregion

        #region Instance Fields

        /// <summary>
        /// The brush selected on the control.
        /// </summary>
        private SolidColorBrush _selectedColourBrush;

        /// <summary>
        /// A collection of the available standard colour brushes.
        /// </summary>
        private static Dictionary<string, SolidColorBrush> _availableBrushes;

        /// <summary>
        /// The common colour brushes for the colour picker gallery.
        /// </summary>
        private static List<SolidColorBrush> _commonColourBrushes;

        /// <summary>
        /// The collection of current custom colour brushes.
        /// </summary>
        private static ObservableCollection<SolidColorBrush> _customColourBrushes;


        /// <summary>
        /// The Inherit button command.
        /// </summary>
        private ICommand _inheritColourCommand;

        #endregion

        #region Dependency Property Definitions

        /// <summary>
        /// Defines the CurrentColourName dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentColourNameProperty = DependencyProperty.Register(
            nameof(CurrentColourName), typeof(string), typeof(PopupColoursUC),
            new PropertyMetadata(null, OnCurrentColourNameChanged)
        );

        /// <summary>
        /// Defines the ColourChangedCommand dependency property.
        /// </summary>
        public static readonly DependencyProperty ColourChangedCommandProperty = DependencyProperty.Register(
            nameof(ColourChangedCommand), typeof(ICommand), typeof(PopupColoursUC)
        );

        /// <summary>
        /// Defines the ColourChangedCommandParameter dependency property.
        /// </summary>
        public static readonly DependencyProperty ColourChangedCommandParameterProperty = DependencyProperty.Register(
            nameof(ColourChangedCommandParameter), typeof(object), typeof(PopupColoursUC)
        );

        /// <summary>
        /// Defines the ShowInheritButton dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowInheritButtonProperty = DependencyProperty.Register(
            nameof(ShowInheritButton), typeof(bool), typeof(PopupColoursUC),
            new PropertyMetadata(true)
        );

        #endregion

        #region Static Constructor

        /// <summary>
        /// Initializes the <see cref="PopupColoursUC"/> class.
        /// </summary>
        static PopupColoursUC()
        {
            // Actipro clones controls, for example when a ribbon item moves into an overflow or
            // QAT popup. The clones lose the bindings made in XAML. This handler rebuilds them so
            // the clones stay in step with the original.
            EventManager.RegisterClassHandler(
                typeof(PopupColoursUC),
                CloneService.CloneCreatedEvent,
                new EventHandler<ActiproSoftware.Windows.DependencyObjectItemRoutedEventArgs>(OnCloneCreatedEvent)
            );
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and sets the name of the currently selected colour. If the given colour does not
        /// match any of the available colour brushes, a new <see cref="SolidColorBrush"/> will be
        /// generated.
        /// </summary>
        /// <value>The name of the current colour.</value>
        public string CurrentColourName
        {
            get => (string)GetValue(CurrentColourNameProperty);
            set => SetValue(CurrentColourNameProperty, value);
        }

        /// <summary>
        /// Gets and sets the command to execute when the selected colour changes.
        /// </summary>
        public ICommand ColourChangedCommand
        {
            get => (ICommand)GetValue(ColourChangedCommandProperty);
            set => SetValue(ColourChangedCommandProperty, value);
        }

        /// <summary>
        /// Gets and sets the parameter to pass to <see cref="ColourChangedCommand"/> as parameter.
        /// </summary>
        public object ColourChangedCommandParameter
        {
            get => GetValue(ColourChangedCommandParameterProperty);
            set => SetValue(ColourChangedCommandParameterProperty, value);
        }

        /// <summary>
        /// Gets whether or not to show the Inherit menu option on the control.
        /// </summary>
        /// <value>True to show the Inherit button, otherwise false.</value>
        public bool ShowInheritButton
        {
            get => (bool)GetValue(ShowInheritButtonProperty);
            set => SetValue(ShowInheritButtonProperty, value);
        }

        /// <summary>
        /// Gets the collection of common colour brushes.
        /// </summary>
        /// <returns>The read-only CommonColourBrushes collection.</returns>
        public ReadOnlyCollection<SolidColorBrush> CommonColourBrushes => _commonColourBrushes.AsReadOnly();

        /// <summary>
        /// Gets and sets the collection of custom colour brushes.
        /// </summary>
        public ObservableCollection<SolidColorBrush> CustomColourBrushes
        {
            get => _customColourBrushes;
            set
            {
                _customColourBrushes = value;
                OnPropertyChanged(nameof(CustomColourBrushes));
            }
        }

        /// <summary>
        /// Gets the Inherit menu item command.
        /// </summary>
        public ICommand InheritColourCommand
        {
            get
            {
                if (_inheritColourCommand == null)
                {
                    _inheritColourCommand = new DelegateCommand(ExecuteInheritColour, CanExecuteInheritColour);
                }

                return _inheritColourCommand;
            }
        }

        /// <summary>
        /// Gets and sets the currently selected colour brush.
        /// </summary>
        public SolidColorBrush SelectedColourBrush
        {
            get => _selectedColourBrush;

            set
            {
                if (_selectedColourBrush != value)
                {
                    // Check against known gallery and custom colours.
                    if (value != null && !TryFindPopupBrush(ref value))
                    {
                        // Give the selected colour custom brush status.
                        _selectedColourBrush = UpdateCustomColours(value);
                    }
                    else
                    {
                        // Use the selected colour as-is.
                        _selectedColourBrush = value;
                    }

                    // Writing CurrentColourName calls OnCurrentColourNameChanged, which sets
                    // SelectedColourBrush again. That second set resolves to the same brush, so
                    // the inequality check stops the loop after one pass.
                    CurrentColourName = FindBrushName(_selectedColourBrush);
                    OnPropertyChanged(nameof(SelectedColourBrush));

                    // OnColourChanged runs after the name and the notification are updated. This
                    // lets the command read the new CurrentColourName when it executes.
                    OnColourChanged();
                }
            }
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupColoursUC"/> class.
        /// </summary>
        public PopupColoursUC()
        {
            InitializeComponent();
            InitializeColours();
            // The DataContext is set on the inner panel, not the UserControl. The control's own
            // DataContext stays free for the host's bindings, such as the one on
            // CurrentColourName.
            _popupColoursStackPanel.DataContext = this;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called when the color picker colour changed event occurs.
        /// Occurs when one of the colour pickers in the control has had its SelectedColor property changed.
        /// </summary>
        /// <param name="newColourBrush"></param>
        internal void NewCustomColour(SolidColorBrush newColourBrush)
        {
            SelectedColourBrush = CheckForStandardBrushMatch(newColourBrush);
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when the value of a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Private Methods

        /// <summary>
        /// Called when a clone is created of a native ToolBar element.
        /// </summary>
        private static void OnCloneCreatedEvent(object sender, ActiproSoftware.Windows.DependencyObjectItemRoutedEventArgs e)
        {

            if (e.OriginalSource is ColorPickerGallery originalGallery)
            {
                var clonedGallery = e.Item as ColorPickerGallery;
                // A cloned gallery needs the same DataContext and a fresh two-way SelectedItem
                // binding. Without them, a pick in the clone would not reach SelectedColourBrush
                // on the original control.
                clonedGallery.DataContext = originalGallery.DataContext;

                Binding selectedColourBinding = new Binding("SelectedColourBrush");
                selectedColourBinding.Source = originalGallery.DataContext;
                selectedColourBinding.Mode = BindingMode.TwoWay;
                selectedColourBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                clonedGallery.SetBinding(GalleryBase.SelectedItemProperty, selectedColourBinding);
            }
            else if (e.OriginalSource is PopupColoursUC originalControl)
            {
                // This copies the host's CurrentColourName binding onto the clone by path, source,
                // mode and trigger, so both controls write to the same model property. It assumes
                // the original has such a binding; bindingExpression is used without a null check.
                BindingExpression bindingExpression = originalControl.GetBindingExpression(CurrentColourNameProperty);

                PopupColoursUC cloned = e.Item as PopupColoursUC;
                cloned.DataContext = originalControl.DataContext;
                Binding binding = new Binding(bindingExpression.ParentBinding.Path.Path);
                binding.Source = bindingExpression.ParentBinding.Source;
                binding.Mode = bindingExpression.ParentBinding.Mode;
                binding.UpdateSourceTrigger = bindingExpression.ParentBinding.UpdateSourceTrigger;
                cloned.SetBinding(CurrentColourNameProperty, binding);
            }
            else if (e.OriginalSource is Button original)
            {
                if (original.Name == "moreColoursButton")
                {
                    Button cloned = e.Item as Button;
                    // The handler is static, so Click has to be attached again on each clone. The
                    // sender is the PopupColoursUC class-handler target, and its
                    // MoreColoursButtonClick is the one wired.
                    cloned.DataContext = original.DataContext;

                    PopupColoursUC popupColoursUC = (sender as PopupColoursUC);
                    cloned.Click += popupColoursUC.MoreColoursButtonClick;
                }
            }
        }

        /// <summary>
        /// Called when the Current Colour Name dependency property value has changed.
        /// </summary>
        /// <param name="d">The DependencyObject value.</param>
        /// <param name="e">The DependencyPropertyChangedEventArgs value.</param>
        private static void OnCurrentColourNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PopupColoursUC colourPickerControl)
            {
                // A null or unresolved name gives a null brush, which the code treats as
                // "inherit".
                colourPickerControl.SelectedColourBrush = colourPickerControl.FindBrushByName(e.NewValue as string);
            }
        }

        /// <summary>
        /// Initializes the brush dictionary and the colour picker gallery.
        /// </summary>
        private static void InitializeColours()
        {
            // These collections are static, so every instance shares the same standard gallery and
            // the same recent custom colours. Only the first instance fills them.
            if (_availableBrushes == null)
            {
                _availableBrushes = DesignerUtility.StaticDictionaries.ColoursByName;
            }

            if (_commonColourBrushes == null)
            {
                _commonColourBrushes = new List<SolidColorBrush>();

                // Add standard colours to gallery, in a fixed order.
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Black"));
                // The standard names must exist as keys in ColoursByName.
                // MakeStandardColourPickerBrush indexes the dictionary directly and throws on a
                // missing name.
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Brown"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("DarkOliveGreen"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("DarkGreen"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("MidnightBlue"));

                _commonColourBrushes.Add(MakeStandardColourPickerBrush("DarkBlue"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Indigo"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("DimGray"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Maroon"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Tomato"));

                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Olive"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Green"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Teal"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Blue"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("SlateBlue"));

                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Gray"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Red"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Orange"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("LimeGreen"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("SeaGreen"));

                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Aqua"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("CornflowerBlue"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("DarkViolet"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Silver"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Pink"));

                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Gold"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Yellow"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Lime"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Turquoise"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("LightBlue"));

                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Purple"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("LightGray"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("HotPink"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Tan"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Khaki"));

                _commonColourBrushes.Add(MakeStandardColourPickerBrush("LightGreen"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("PaleTurquoise"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("LightSteelBlue"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("Plum"));
                _commonColourBrushes.Add(MakeStandardColourPickerBrush("White"));
            }

            if (_customColourBrushes == null)
            {
                // Eight null slots keep the custom gallery at a fixed size. UpdateCustomColours
                // relies on this: after each insert at the front it removes index
                // MaximumCustomColours.
                _customColourBrushes = new ObservableCollection<SolidColorBrush>();

                // Add empty custom colour brushes.
                for (int count = 0; count < MaximumCustomColours; count++)
                {
                    _customColourBrushes.Add(null);
                }
            }
        }

        /// <summary>
        /// Generates a new brush based off a standard brush, usually.
        /// Assigns a colour name to the screen tip and freezes the brush.
        /// </summary>
        /// <param name="brushName">Name of the brush.</param>
        /// <returns>The new brush.</returns>
        private static SolidColorBrush MakeStandardColourPickerBrush(string brushName)
        {
            // The shared dictionary brush is cloned before the screen tip is attached and the
            // brush is frozen, so the dictionary entry itself is never changed.
            var brush = _availableBrushes[brushName].Clone();
            ScreenTipService.SetScreenTipHeader(brush, brushName);
            brush.Freeze();

            return brush;
        }

        /// <summary>
        /// Given its name (or hex code), returns the requested brush.
        /// </summary>
        /// <param name="colourName">Name of the colour.</param>
        /// <returns>The requested brush (if found).</returns>
        private SolidColorBrush FindBrushByName(string colourName)
        {

            if (!string.IsNullOrEmpty(colourName))
            {
                // The name is cleaned before lookup. Quotes become spaces, then a leading '=' and
                // spaces are trimmed. For example, ="Red" is looked up as Red.
                if (!_availableBrushes.TryGetValue(colourName.Replace('"', ' ')
                                                              .TrimStart('=', ' ')
                                                              .TrimEnd(), out SolidColorBrush brush))
                {
                    try // to find a converted colour, in case it's a hex colour.
                    {
                        // If the name is not a known name, BrushConverter is tried next, which
                        // handles hex codes such as #FF8000. An unparsable string or a non-solid
                        // result gives null rather than an exception.
                        brush = _brushConverter.ConvertFromString(colourName.Replace('"', ' ')
                                                                            .TrimStart('=', ' ')
                                                                            .TrimEnd()) as SolidColorBrush;
                    }
                    catch (System.Exception)
                    {
                        brush = null;
                    }
                }

                if (brush != null)
                {
                    // A resolved brush is swapped for a matching gallery or custom instance when
                    // one exists. Otherwise it is returned as created.
                    TryFindPopupBrush(ref brush);
                }

                return brush;
            }

            return null;
        }

        /// <summary>
        /// Finds the name of the brush.
        /// </summary>
        /// <param name="brush">The brush.</param>
        /// <returns>The name of the brush, or a code name as a worst case scenario.</returns>
        private string FindBrushName(SolidColorBrush brush)
        {
            if (brush == null)
            {
                return null;
            }

            string foundBrushName = null;
            // The first dictionary key with an equal Color wins. Names that share one colour, such
            // as Aqua and Cyan if both are keys, resolve to whichever the dictionary enumerates
            // first.
            foreach (string brushName in _availableBrushes.Keys)
            {
                if (_availableBrushes[brushName].Color == brush.Color)
                {
                    foundBrushName = brushName;
                    break;
                }
            }

            // Return the brush name, or the string representation if the brush name could not be found.
            if (string.IsNullOrEmpty(foundBrushName))
            {
                // With no named match, the brush's string form is used, for example "#FF123456".
                // FindBrushByName can parse that back.
                foundBrushName = brush.ToString();
            }

            return foundBrushName;
        }

        /// <summary>
        /// Called when [colour changed].
        /// </summary>
        private void OnColourChanged()
        {
            // CanExecute and Execute both receive ColourChangedCommandParameter.
            if (ColourChangedCommand != null && ColourChangedCommand.CanExecute(ColourChangedCommandParameter))
            {
                ColourChangedCommand.Execute(ColourChangedCommandParameter);
            }
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Updates the custom colours.
        /// </summary>
        /// <param name="brush">The brush which may need to swap in.</param>
        private SolidColorBrush UpdateCustomColours(SolidColorBrush brush)
        {
            // Ignore standard gallery colours, as the gallery takes care of them.
            if (brush != null  && !_commonColourBrushes.Contains(brush))
            {
                // Check for match.
                foreach (SolidColorBrush customBrush in _customColourBrushes)
                {
                    // Reusing an existing custom brush with the same colour prevents duplicates in
                    // the recent list.
                    if (customBrush != null && customBrush.Color == brush.Color)
                    {
                        return customBrush;
                    }
                }

                // Clone it.
                brush = brush.Clone();
                // The clone is frozen after its screen tip is set; a frozen brush can no longer be
                // modified.
                ScreenTipService.SetScreenTipHeader(brush, FindBrushName(brush));
                brush.Freeze();

                // Insert the custom color into the list of custom colours.
                CustomColourBrushes.Insert(0, brush);

                // Resize custom colours collection if necessary.
                CustomColourBrushes.RemoveAt(MaximumCustomColours);

                return brush;
            }

            return null;
        }

        /// <summary>
        /// Determines whether the supplied colour matches a standard brush colour, if so it swaps it 
        /// with the matching standard brush. Otherwise returns the un-altered colour.
        /// </summary>
        /// <param name="brushToCheck">The brush being checked.</param>
        /// <returns></returns>
        internal SolidColorBrush CheckForStandardBrushMatch(SolidColorBrush brushToCheck)
        {
            // Check for match.
            foreach (var availableBrush in _availableBrushes.Values)
            {
                // Values are scanned in enumeration order and the first colour match is returned.
                // brushToCheck must not be null.
                if (brushToCheck.Color == availableBrush.Color)
                {
                    return availableBrush;
                }
            }

            return brushToCheck;
        }

        /// <summary>
        /// Determines whether the command can be executed.
        /// </summary>
        /// <param name="parameter">Required command parameter.</param>
        /// <returns><c>true</c> if the command can be executed.</returns>
        private bool CanExecuteInheritColour(object parameter)
        {
            var p = parameter as CheckableCommandParameter;
            if (p != null)
            {
                // Inherit shows as checked while no colour name is set. Handled marks the
                // checkable state as already supplied.
                p.IsChecked = string.IsNullOrEmpty(CurrentColourName);
                p.Handled = true;
            }

            return true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">Optional command parameter.</param>
        private void ExecuteInheritColour(object parameter)
        {
            // Clearing the name flows through OnCurrentColourNameChanged into a null
            // SelectedColourBrush and then the changed command.
            CurrentColourName = null;
        }

        /// <summary>
        /// Occurs when navigate to more colours button has been clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs"/> instance containing the event data.</param>
        private void MoreColoursButtonClick(object sender, ExecuteRoutedEventArgs e)
        {
            if (sender is Button button)
            {
                // The popup hosting the colour picker.
                var popup = VisualTreeHelperExtended.GetAncestorPopup(button);
                if (popup != null)
                {
                    // MoreColoursWindow opens below the nearest Grid ancestor of the popup. If no
                    // Grid is found, PlacementTarget is null.
                    var grid = (VisualTreeHelperExtended.GetAncestor(popup, typeof(System.Windows.Controls.Grid)) as System.Windows.Controls.Grid); 
                    var wnd = new MoreColoursWindow(SelectedColourBrush, this)
                    {
                        Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
                        PlacementTarget = grid as UIElement,
                        IsOpen = true,
                    };
                    wnd.Focus();
                    // Focus moves to RedButton so keyboard entry starts in the first colour field.
                    wnd.RedButton.Focus();
                }
            }
        }

        /// <summary>
        /// Tries to find the popup brush which bests matches a given brush, by color. 
        /// </summary>
        /// <param name="popupBrush">User selected brush.</param>
        /// <returns>True if popup brush was found, otherwise false.</returns>
        private static bool TryFindPopupBrush(ref SolidColorBrush popupBrush)
        {
            // Check known gallery colours.
            foreach (SolidColorBrush brush in _commonColourBrushes)
            {
                // Assume the first match is the desired one.
                if (brush.Color == popupBrush.Color)
                {
                    // The gallery is searched before the custom colours, so a colour present in
                    // both always resolves to the gallery brush.
                    popupBrush = brush;
                    return true;
                }
            }

            // Check known custom colours.
            foreach (SolidColorBrush brush in _customColourBrushes)
            {
                // Assume the first match is the desired one.
                if (brush != null && brush.Color == popupBrush.Color)
                {
                    popupBrush = brush;
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
