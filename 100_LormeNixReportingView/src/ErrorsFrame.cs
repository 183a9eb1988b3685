/*
 * Copies the validation errors of a view's IValidate data context into a local observable list and
 * shows them over the view as a summary strip. The strip has a count button that opens a popup
 * list of the errors. AttachTo moves a Page's or Window's content into row 0 of a new three-row
 * grid and hooks Loaded, Unloaded and DataContextChanged, so the list follows the current data
 * context. Double-clicking an error looks up the control bound to the rule's entity and property,
 * selects every TabItem above it and focuses it. Converters bind the error text, header, button
 * text and summary visibility to the list and its Count.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ValidationView = System.Windows.Controls.Validation;
using System.Collections;

namespace LormeNix.Reporting.View
{
    internal sealed class ErrorsFrame
    {

        /// <summary>
        /// Local copy of the subscribed errors, leaving out null rules and rules with an empty
        /// MessageOrMessageID. It is the ItemsSource of the error grid and the DataContext whose
        /// Count drives the header, button and summary bindings.
        /// </summary>
        readonly ObservableCollection<BrokenRule> _errors = new();
        /// <summary>
        /// Pairs of display text and rule, rebuilt each time the popup opens; the popup list shows
        /// the Key.
        /// </summary>
        private readonly ObservableCollection<KeyValuePair<string, BrokenRule>> _formattedErrors = new();
        /// <summary>
        /// Root grid built by AttachTo; FindControl searches from it and GetTabItemsOwn stops when
        /// it reaches it, so AttachTo must run before either.
        /// </summary>
        Grid _gridContent = null;
        StackPanel _errorSummaryStackPanel = null;
        /// <summary>
        /// Cleared by the hide button and set back to true by any change in the subscribed
        /// collection; the visibility converter reads it.
        /// </summary>
        bool _showSummary = true;
        /// <summary>
        /// Built on the first click of the count button and reused afterwards.
        /// </summary>
        Popup _errorListPopup = null;
        /// <summary>
        /// The collection currently hooked, kept so its CollectionChanged handler can be removed on
        /// unload or when the data context changes.
        /// </summary>
        INotifyCollectionChanged _subscribedErrors = null;
        public ObservableCollection<BrokenRule> Errors => _errors;
        public bool ShowSummary => _showSummary;

        /// <summary>
        /// The test is on the exact type of the input target, so double-clicks on a column header
        /// are ignored. The handler then selects the tabs that hold the control and focuses it.
        /// </summary>
        private void ErrorsFrame_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            IInputElement clickedElement = e.Device.Target;
            var lv = sender as ListView;
            var brokenRule = lv.SelectedItem as BrokenRule;

            if (brokenRule is not null && clickedElement.GetType() != typeof(GridViewColumnHeader))
            {
                var of = FindControl(_gridContent, brokenRule.Entity, brokenRule.PropertyName);
                if (of is not null)
                {
                    // GetTabItemsOwn returns the tabs innermost first, and each one is selected so
                    // that the control's content can be shown.
                    var ownTabs = GetTabItemsOwn(of);
                    foreach (var tab in ownTabs)
                    {
                        if (tab.IsSelected is false)
                        {
                            tab.IsSelected = true;
                        }
                    }
                    if (of.IsLoaded)
                    {
                        of.Focus();
                    }
                    else
                    {
                        // The control may not be loaded yet because a newly selected tab's content
                        // has not been built; focus waits for Loaded instead.
                        of.Loaded += OnFocusControlLoaded;
                    }
                }
            }
        }

        /// <summary>
        /// Focuses the element and then detaches itself, so it acts once per deferred focus
        /// request.
        /// </summary>
        static void OnFocusControlLoaded(object sender, RoutedEventArgs e)
        {
            var fe = sender as FrameworkElement;
            if (fe is not null)
            {
                fe.Focus();
                fe.Loaded -= OnFocusControlLoaded;
            }
        }

        /// <summary>
        /// Finds the element that carries ViewValidator's entity and property for a rule. With no
        /// entity it falls back to a name lookup of the property name in the root's name scope.
        /// With a null property name nothing can match, so the whole tree is walked and null is
        /// returned.
        /// </summary>
        FrameworkElement FindControl(FrameworkElement root, object entity, string propertyName)
        {
            if (root is null)
                return null;

            if (entity is null)
            {
                if (string.IsNullOrEmpty(propertyName))
                    return null;

                return root.FindName(propertyName) as FrameworkElement;
            }

            // Breadth-first, so a match closer to the root wins over a deeper one.
            Queue<FrameworkElement> elements = new Queue<FrameworkElement>();

            elements.Enqueue(root);

            while (elements.Count > 0)
            {
                FrameworkElement element = elements.Dequeue();
                object elementEntity = ViewValidator.GetEntity(element);
                string elementProperty = ViewValidator.GetProperty(element);
                // Only the element's own Visibility is checked, not whether an ancestor is hidden.
                if (entity is not null &&
                    entity.Equals(elementEntity) &&
                    propertyName is not null &&
                    propertyName.Equals(elementProperty) &&
                    element.Visibility == Visibility.Visible)
                {
                    return element;
                }

                // Try and find logic children before falling back on to visual nodes, since visual nodes do
                // not expose the entire logic tree of tabbed windows such as Labels.xaml.
                bool logicalChildrenFound = false;
                foreach (var child in LogicalTreeHelper.GetChildren(element))
                {
                    if (child is FrameworkElement feChild)
                    {
                        elements.Enqueue(feChild);
                    }
                    // Any logical child counts here, even one that is not a FrameworkElement such
                    // as a string, and the element's visual children are then skipped.
                    logicalChildrenFound = true;
                }

                if (logicalChildrenFound is false)
                {
                    int cCount = VisualTreeHelper.GetChildrenCount(element);
                    for (int idx = 0; idx < cCount; idx++)
                    {
                        if (VisualTreeHelper.GetChild(element, idx) is FrameworkElement feChild)
                        {
                            elements.Enqueue(feChild);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Walks parents from the control up to, but not including, _gridContent. It prefers the
        /// logical parent and uses the visual parent when there is none, collecting each TabItem on
        /// the way, innermost first. If _gridContent is never reached, the walk ends at the top of
        /// the tree.
        /// </summary>
        List<TabItem> GetTabItemsOwn(FrameworkElement control)
        {
            List<TabItem> results = new();
            DependencyObject prev = null;
            DependencyObject next = control;
            while (next is not null && next.Equals(_gridContent) is false)
            {
                prev = next;
                if (prev is TabItem ti)
                {
                    results.Add(ti);
                }
                next = LogicalTreeHelper.GetParent(prev);
                if (next is null)
                {
                    // Wasn't in the logical tree, try the visual tree.
                    next = VisualTreeHelper.GetParent(prev);
                }
            }
            return results;
        }

        /// <summary>
        /// Three children means content, splitter and expander. Resetting row 2 to Auto drops any
        /// height a splitter drag gave it, so the collapsed expander keeps only its header height.
        /// </summary>
        void DoCollapseErrorsFrame()
        {
            if (_gridContent.Children.Count == 3)
            {// ErrorsFrame is already attached
                _gridContent.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Auto);
                (_gridContent.Children[2] as Expander).IsExpanded = false;
            }
        }

        /// <summary>
        /// Row 0 takes all remaining space for the view content, row 1 is meant for the splitter
        /// and row 2 for the expander. Both of those rows size to their content.
        /// </summary>
        Grid CreateGridContent()
        {
            Grid gridContent = new Grid
            {
                Name = "GridContent",
                ColumnDefinitions = { new ColumnDefinition() }
            };

            RowDefinition contentRow = new RowDefinition();
            contentRow.Height = new GridLength(1, GridUnitType.Star);
            gridContent.RowDefinitions.Add(contentRow);

            RowDefinition gridSplitterRow = new RowDefinition();
            // With the Auto unit the value 5 does not fix a height; the row sizes to the splitter.
            gridSplitterRow.Height = new GridLength(5, GridUnitType.Auto);
            gridContent.RowDefinitions.Add(gridSplitterRow);

            RowDefinition expanderRow = new RowDefinition();
            expanderRow.Height = new GridLength(1, GridUnitType.Auto);
            gridContent.RowDefinitions.Add(expanderRow);

            return gridContent;
        }

        /// <summary>
        /// NaN width and height with stretch alignment make the splitter fill its cell.
        /// ResizeDirection.Rows makes dragging trade height between the rows above and below it. An
        /// application-level style is applied when one is defined.
        /// </summary>
        GridSplitter CreateGridSplitter()
        {
            GridSplitter gridSplitter = new GridSplitter();
            gridSplitter.VerticalAlignment = VerticalAlignment.Stretch;
            gridSplitter.HorizontalAlignment = HorizontalAlignment.Stretch;
            gridSplitter.Width = Double.NaN;
            gridSplitter.Height = Double.NaN;
            gridSplitter.ResizeDirection = GridResizeDirection.Rows;
            Style gridSplitterStyle = Application.Current.TryFindResource("GridSplitterStyle") as Style;
            if (gridSplitterStyle is not null)
            {
                gridSplitter.Style = gridSplitterStyle;
            }
            return gridSplitter;
        }

        /// <summary>
        /// The ListView has one column whose binding has no path, so each whole BrokenRule reaches
        /// ErrorMessageConverter and is shown as formatted text.
        /// </summary>
        ListView CreateErrorGrid()
        {
            ListView gErrors = new ListView()
            {
                Name = "ErrorsFrame",
                ItemsSource = _errors
            };

            gErrors.MouseDoubleClick += ErrorsFrame_MouseDoubleClick;
            gErrors.SizeChanged += ErrorGrid_SizeChanged;

            gErrors.SelectionMode = SelectionMode.Single;
            gErrors.View = new GridView();

            ScrollViewer.SetCanContentScroll(gErrors, true);
            ScrollViewer.SetHorizontalScrollBarVisibility(gErrors, ScrollBarVisibility.Auto);
            ScrollViewer.SetVerticalScrollBarVisibility(gErrors, ScrollBarVisibility.Auto);

            GridViewColumn gvcValue = new GridViewColumn();
            gvcValue.Header = "Error Message";
            (gErrors.View as GridView).Columns.Add(gvcValue);
            Binding b = new Binding();
            b.Mode = BindingMode.OneWay;
            b.Converter = new ErrorMessageConverter(this);
            gvcValue.DisplayMemberBinding = b;

            return gErrors;
        }

        // Needed for when user drags gridSplitter and this is where we resize our errorGrid columns.  
        // Subtract 7 from the error grid width so we don't see a horizontal scroll gets instantiated
        private void ErrorGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only a GridView with exactly one column is resized. For example, a new width of 307
            // gives a column width of 300.
            ListView s = sender as ListView;
            if (s is not null)
            {
                if (s.View is GridView)
                {
                    if ((s.View as GridView).Columns.Count == 1)
                    {
                        (s.View as GridView).Columns[0].Width = e.NewSize.Width - 7;
                    }
                }
            }
        }

        /// <summary>
        /// The header binds to Count with DataContext set to the error list. ObservableCollection
        /// reports Count changes, so the header text follows additions and removals.
        /// </summary>
        Expander CreateErrorExpander()
        {
            Expander eErrors = new Expander()
            {
                Foreground = Brushes.Red,
                Content = CreateErrorGrid()
            };

            // Collapsing shrinks the expander's row through DoCollapseErrorsFrame.
            eErrors.Collapsed += Expander_Collapsed;
            eErrors.MouseDoubleClick += Expander_MouseDoubleClick;

            Binding headerBinding = new Binding("Count");
            headerBinding.Converter = new ExpanderHeaderConverter();
            headerBinding.Mode = BindingMode.OneWay;
            eErrors.SetBinding(HeaderedContentControl.HeaderProperty, headerBinding);
            eErrors.DataContext = _errors;

            return eErrors;
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            DoCollapseErrorsFrame();
        }

        /// <summary>
        /// The header is the string produced by ExpanderHeaderConverter. A double-click toggles
        /// only when the target is a TextBlock showing exactly that text, so double-clicks inside
        /// the error grid do not collapse the expander.
        /// </summary>
        private void Expander_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Don't double click the expanded.  So we need to check for which control a double click occurs on.
            // We want to allow double clicking the graph text header
            TextBlock senderTextBlock = e.Device.Target as TextBlock;
            Expander me = (Expander)sender;
            if (senderTextBlock is not null && senderTextBlock.Text.Equals(me.Header))
            {
                me.IsExpanded = !me.IsExpanded;
            }
        }

        /// <summary>
        /// The view is expected to be a Page or a Window; its content is read before being replaced
        /// so it can be moved into row 0 of the new grid. Loaded and DataContextChanged subscribe
        /// to the data context's errors, and Unloaded releases them.
        /// </summary>
        public void AttachTo(FrameworkElement view)
        {
            view.Loaded += OnViewLoaded;
            view.Unloaded += OnViewUnloaded;
            view.DataContextChanged += OnViewDataContextChanged;

            Page page = view as Page;
            Window window = view as Window;

            UIElement content = page != null ? page.Content as UIElement : window.Content as UIElement;

            _gridContent = CreateGridContent();
            if (page != null)
            {
                page.Content = _gridContent;
            }
            else if (window != null)
            {
                window.Content = _gridContent;
            }
            // The summary panel added below also sits in row 0. Because it is added later, it is
            // drawn on top of the moved content.
            if (content != null)
            {
                Grid.SetRow(content, 0);
                _gridContent.Children.Add(content);
            }

            Image image = new Image();
            Style imageStyle = Application.Current.TryFindResource(ResourceKeys.ErrorsFrameImageStyleKey) as Style;
            if (imageStyle is not null)
            {
                image.Style = imageStyle;
            }

            Button button1 = new Button();
            Style button1Style = Application.Current.TryFindResource(ResourceKeys.ErrorsFrameLinkButtonStyleKey) as Style;
            if (button1Style is not null)
            {
                button1.Style = button1Style;
            }
            // The button text comes from the same count converter as the expander header, and
            // clicking it opens the popup list.
            Binding cbBinding = new Binding("Count");
            cbBinding.Converter = new ExpanderHeaderConverter();
            cbBinding.Mode = BindingMode.OneWay;
            button1.SetBinding(ContentControl.ContentProperty, cbBinding);
            button1.DataContext = _errors;
            button1.Click += ErrorsButton_Click;

            Button button2 = new Button();
            Style button2Style = Application.Current.TryFindResource(ResourceKeys.ErrorsFrameHideSummaryStyleKey) as Style;
            if (button2Style is not null)
            {
                button2.Style = button2Style;
            }
            button2.Click += HideSummaryButton_Click;

            _errorSummaryStackPanel = new StackPanel();
            Style spStyle = Application.Current.TryFindResource(ResourceKeys.ErrorsFrameSummaryStackPanelStyleKey) as Style;
            if (spStyle is not null)
            {
                _errorSummaryStackPanel.Style = spStyle;
            }
            Grid.SetRow(_errorSummaryStackPanel, 0);
            // The panel shows only while ShowSummary is true and at least one error exists.
            Binding spBinding = new Binding("Count");
            spBinding.Converter = new ErrorsFrameVisibilityConverter(this);
            spBinding.Mode = BindingMode.OneWay;
            _errorSummaryStackPanel.SetBinding(StackPanel.VisibilityProperty, spBinding);
            _errorSummaryStackPanel.DataContext = _errors;

            _errorSummaryStackPanel.Children.Add(image);
            _errorSummaryStackPanel.Children.Add(button1);
            _errorSummaryStackPanel.Children.Add(button2);

            _gridContent.Children.Add(_errorSummaryStackPanel);
        }

        /// <summary>
        /// Count has not changed, so the binding would not re-run by itself. UpdateTarget forces
        /// the converter to read the cleared flag and collapse the panel.
        /// </summary>
        private void HideSummaryButton_Click(object sender, RoutedEventArgs e)
        {
            _showSummary = false;
            _errorSummaryStackPanel.GetBindingExpression(StackPanel.VisibilityProperty)?.UpdateTarget();
        }


        /// <summary>
        /// Converts a BrokenRule into text through FormatBrokenRule. A string passes through
        /// unchanged and anything else shows as empty. ConvertBack returns null because the binding
        /// is one-way.
        /// </summary>
        class ErrorMessageConverter : IValueConverter
        {
            ErrorsFrame _errorFrame;
            public ErrorMessageConverter(ErrorsFrame errorFrame)
            {
                _errorFrame = errorFrame;
            }

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                BrokenRule br = value as BrokenRule;
                if (br is not null)
                {
                    return FormatBrokenRule(_errorFrame, br);
                }
                else
                {
                    return value as string ?? string.Empty;
                }
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return null;
            }
        }

        /// <summary>
        /// The list is a snapshot taken when the popup opens; changes while it is open are not
        /// reflected until it opens again.
        /// </summary>
        private void Popup_Opened(object sender, EventArgs e)
        {
            _formattedErrors.Clear();
            foreach (BrokenRule broken in _errors)
            {
                string formattedRule = FormatBrokenRule(this, broken);
                _formattedErrors.Add(new KeyValuePair<string, BrokenRule>(formattedRule, broken));
            }
        }

        /// <summary>
        /// The first clicked button becomes the placement target. StaysOpen false lets a click
        /// outside the popup close it.
        /// </summary>
        private void ErrorsButton_Click(object sender, RoutedEventArgs e)
        {
            if (_errorListPopup is null)
            {
                _errorListPopup = new Popup();
                _errorListPopup.Placement = PlacementMode.Bottom;
                _errorListPopup.PlacementTarget = sender as Button;
                _errorListPopup.StaysOpen = false;
                _errorListPopup.Opened += Popup_Opened;
                _errorListPopup.Child = CreateErrorList();
            }

            _errorListPopup.IsOpen = true;
        }

        void OnViewUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaches from the collection that is currently attached.
            if (_subscribedErrors is not null)
            {
                _subscribedErrors.CollectionChanged -= OnErrorsCollectionChanged;
                _subscribedErrors = null;
            }
        }

        /// <summary>
        /// Reads the data context at load time; a context that is not an IValidate clears the list
        /// and subscribes to nothing.
        /// </summary>
        void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            IValidate validate = (sender as FrameworkElement).DataContext as IValidate;
            SubscribeTo(validate);
        }

        /// <summary>
        /// Before the view is loaded, OnViewLoaded does the subscription, so changes are handled
        /// here only once the view is loaded.
        /// </summary>
        private void OnViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender as FrameworkElement)?.IsLoaded == true)
            {
                SubscribeTo(e.NewValue as IValidate);
            }
        }

        /// <summary>
        /// Unhooks the previous collection and empties the list before taking the new one, so
        /// errors never mix between contexts. Errors must implement INotifyCollectionChanged; the
        /// direct cast throws otherwise. Rules that are null or have an empty message are skipped,
        /// matching the filter used for later additions.
        /// </summary>
        private void SubscribeTo(IValidate validate)
        {
            if (_subscribedErrors is not null)
            {
                _subscribedErrors.CollectionChanged -= OnErrorsCollectionChanged;
                _subscribedErrors = null;
            }
            _errors.Clear();
            if (validate is not null && validate.Errors is not null)
            {
                _subscribedErrors = (INotifyCollectionChanged)validate.Errors;
                _subscribedErrors.CollectionChanged += OnErrorsCollectionChanged;
                foreach (BrokenRule br in (IEnumerable)validate.Errors)
                {
                    if (br is not null && string.IsNullOrEmpty(br.MessageOrMessageID) is false)
                    {
                        _errors.Add(br);
                    }
                }
            }
        }

        /// <summary>
        /// Add and Remove are mirrored; Reset, Replace and Move leave the list as it is. Every
        /// change, of any kind, clears a previous hide, so the summary can reappear.
        /// </summary>
        void OnErrorsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (BrokenRule br in e.NewItems)
                    {
                        if (string.IsNullOrEmpty(br.MessageOrMessageID) is false)
                        {
                            _errors.Add(br);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    IList lst = e.OldItems;
                    // A removal reported as one item that is itself a list is unwrapped. For
                    // example, OldItems [[r1, r2]] removes r1 and r2.
                    if (e.OldItems.Count == 1 && e.OldItems[0] is IList list)
                    {
                        lst = list;
                    }
                    foreach (BrokenRule br in lst)
                    {
                        _errors.Remove(br);
                    }
                    break;
            }

            _showSummary = true;
        }

        /// <summary>
        /// Lists the formatted snapshot in _formattedErrors, showing each pair's Key.
        /// </summary>
        ListBox CreateErrorList()
        {
            ListBox list = new ListBox()
            {
                Name = "ErrorsList",
                ItemsSource = _formattedErrors,
            };

            list.MouseDoubleClick += ErrorsList_MouseDoubleClick;

            list.SelectionMode = SelectionMode.Single;

            list.DisplayMemberPath = "Key";

            ScrollViewer.SetCanContentScroll(list, true);
            ScrollViewer.SetHorizontalScrollBarVisibility(list, ScrollBarVisibility.Auto);
            ScrollViewer.SetVerticalScrollBarVisibility(list, ScrollBarVisibility.Auto);

            return list;
        }

        private void ErrorsList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            IInputElement clickedElement = e.Device.Target;
            var lb = sender as ListBox;
            // With no selection the default pair has a null Value, so nothing happens. A
            // double-click on a rule closes the popup even when no control is found.
            var element = lb.SelectedItem is KeyValuePair<string, BrokenRule> selected ? selected : default;
            var brokenRule = element.Value;

            if (brokenRule is not null && clickedElement.GetType() != typeof(GridViewColumnHeader))
            {
                var of = FindControl(_gridContent, brokenRule.Entity, brokenRule.PropertyName);
                if (of is not null)
                {
                    var ownTabs = GetTabItemsOwn(of);
                    foreach (var tab in ownTabs)
                    {
                        if (tab.IsSelected is false)
                        {
                            tab.IsSelected = true;
                        }
                    }
                    if (of.IsLoaded)
                    {
                        of.Focus();
                    }
                    else
                    {
                        of.Loaded += OnFocusControlLoaded;
                    }
                }
                _errorListPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// When a control is found, ViewValidator supplies the text. Otherwise a label is built
        /// from PropertyName by putting a space before each capital after the first character:
        /// "FirstName" gives "First Name". The resource looked up by MessageOrMessageID is then
        /// formatted. When there are exactly two message details, it gets the label and both
        /// details. Otherwise it gets only the trimmed label with a colon, as in "First Name:".
        /// </summary>
        static string FormatBrokenRule(ErrorsFrame errorsFrame, BrokenRule brokenRule)
        {
            FrameworkElement element = errorsFrame.FindControl(errorsFrame._gridContent, brokenRule.Entity, brokenRule.PropertyName);

            if (element is null)
            {
                var sb = new System.Text.StringBuilder();
                if (brokenRule.PropertyName is not null)
                {
                    foreach (char c in brokenRule.PropertyName)
                    {
                        if (sb.Length > 0 && char.IsUpper(c))
                        {
                            sb.Append(" ");
                        }
                        sb.Append(c);
                    }
                }

                if (brokenRule.MessageDetails is not null && brokenRule.MessageDetails.Count() == 2)
                {
                    return string.Format(
                        LormeNix.Foundation.ResourceManagement.GlobalResources.GetString(brokenRule.MessageOrMessageID),
                        sb,
                        brokenRule.MessageDetails.ElementAt(0),
                        brokenRule.MessageDetails.ElementAt(1));
                }

                return string.Format(
                    LormeNix.Foundation.ResourceManagement.GlobalResources.GetString(brokenRule.MessageOrMessageID),
                    sb.ToString().Trim() + ":");
            }

            return ViewValidator.GetErrorContent(element, brokenRule);
        }
    }

    /// <summary>
    /// Returns Visible only when the summary is not hidden and the count is above zero. A missing
    /// frame counts as not hidden, and the value must be a boxed int.
    /// </summary>
    class ErrorsFrameVisibilityConverter : IValueConverter
    {
        ErrorsFrame _errorsFrame;
        public ErrorsFrameVisibilityConverter(ErrorsFrame errorsFrame)
        {
            _errorsFrame = errorsFrame;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (_errorsFrame?.ShowSummary ?? true) && (int)value > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// A count of exactly 1 uses the singular text; every other count, including 0, is put into the
    /// plural format.
    /// </summary>
    class ExpanderHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int errorCount = System.Convert.ToInt16(value);
            if (errorCount == 1)
            {
                return ReportingResourceHelper.GetResourceString("ErrorsFrame_SummaryTextSingle");
            }
            else
            {
                return string.Format(ReportingResourceHelper.GetResourceString("ErrorsFrame_SummaryTextMultipleFormat"), errorCount);
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Validate ignores the value and always fails, carrying the stored BrokenRule as the error
    /// content, so any binding using this rule reports that rule.
    /// </summary>
    public class ErrorValidationRule : ValidationRule
    {
        BrokenRule _error;
        public BrokenRule Error
        {
            get => _error;
            set => _error = value;
        }

        public ErrorValidationRule(BrokenRule error)
        {
            _error = error;
        }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            return new ValidationResult(false, _error);
        }
    }

}
