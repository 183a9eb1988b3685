/*
 * An ItemsControl that shows one row per property of an IQueryObject and carries the
 * RelationshipLine list that the resizing adorner re-anchors. GetLocation turns a property name
 * into the vertical pixel offset of its row. IsAllSelected reports the select-all state and raises
 * CheckBoxDelegateCommand whenever it is set. A class-level mouse-down handler moves keyboard
 * focus to a CommandCheckBox clicked inside the control.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using LormeNix.Foundation.UI.Controls.Commands;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.UI.CustomControls.QueryBuilder
{
    public class TableDecorator : ItemsControl
    {
        IQueryObject _table = null;
        private string _alias;
        public static DependencyProperty TitleProperty;
        private List<Path> _listPath;
        private List<RelationshipLine> _relationshipLineList = null;

        public event CheckBoxDelegateCommand CheckBoxDelegateCommand;

        #region Constructor
        static TableDecorator()
        {
            // Title defaults to an empty string; the instance constructor sets it to the query
            // object's Name.
            TitleProperty = DependencyProperty.Register("Title",
                typeof(string), typeof(TableDecorator),
                new PropertyMetadata(string.Empty));

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TableDecorator),
                new FrameworkPropertyMetadata(typeof(TableDecorator)));

            // The final true registers the handler with handledEventsToo, so it still runs after a
            // child such as the checkbox has marked the mouse-down as handled.
            EventManager.RegisterClassHandler(typeof(TableDecorator), Mouse.MouseDownEvent,
                new MouseButtonEventHandler((s, e) => ((TableDecorator)s).OnMouseLeftButtonDown(s, e)), true);

        }

        /// <summary>
        /// A separate list filled once in the constructor and used as ItemsSource.
        /// </summary>
        List<IQueryProperty> properties = new List<IQueryProperty>();
        private bool _isAllSelected;

        /// <summary>
        /// Row height in pixels used by GetLocation.
        /// </summary>
        double _height = 18;
        public TableDecorator(IQueryObject table)
        {
            _table = table;
            Title = _table.Name;
            _alias = table.Alias;
            this._isAllSelected = table.IsSelectedAllProperties;
            _listPath = new List<Path>();
            _relationshipLineList = new List<RelationshipLine>();
            foreach (IQueryProperty item in table.GetProperties)
            {
                properties.Add(item);
            }
            this.ItemsSource = properties;
        }


        #endregion

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Used when the control is presented on a QueryBuilder interface
        /// </summary>
        public bool IsAllSelected
        {
            // Both branches return a value equal to _isAllSelected; the business object's flag is
            // read only for the comparison.
            get
            {
                if (_isAllSelected == TableDecoratorBusinessObject.IsSelectedAllProperties)
                {
                    return TableDecoratorBusinessObject.IsSelectedAllProperties;
                }
                return _isAllSelected;
            }
            set
            {
                // No equality check, so every assignment notifies subscribers, even when the value
                // is unchanged.
                _isAllSelected = value;
                if (CheckBoxDelegateCommand != null)
                {
                    CheckBoxDelegateCommand(_isAllSelected, this);
                }
            }
        }

        /// <summary>
        /// Decorated IQueryObject to be used for triggering Actual/Business data update events
        /// </summary>
        public IQueryObject TableDecoratorBusinessObject { get { return _table; } }

        /// <summary>
        /// on going Alias was generated while adding queryColumn to Query Builder
        /// </summary>
        public string Alias { get { return _alias; } }

        public List<Path> Paths { get { return _listPath; } }

        /// <summary>
        /// Because the table decorator property names were in a caption format, 
        /// it was necessary to designate their row number in the union data source
        /// Get the number of rows based on the specified field name
        /// </summary>
        public double GetLocation(string fieldName)
        {
            // The index is 1-based, so the first property sits one row below the 27-pixel header
            // offset. For example, the 2nd property gives 2 * 18 + 27 = 63.
            int ii = 1;
            foreach (IQueryProperty item in _table.GetProperties)
            {
                // Names are matched case-sensitively, and the first match wins.
                if (item.Name.Equals(fieldName))
                {
                    return (ii * _height) + 27;
                }
                ii++;
            }
            // When no property matches, -1 is returned. Callers comparing it to the table height
            // then never clamp.
            return -1;
        }

        public List<RelationshipLine> RelationshipLineList
        {
            get { return _relationshipLineList; }
            set { _relationshipLineList = value; }
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject source = e.OriginalSource as DependencyObject;
            // The walk climbs from the clicked element until it reaches a CommandCheckBox, this
            // control, or the root. It uses the visual parent for Visuals and the logical parent
            // otherwise.
            while (source != null && !(source is CommandCheckBox) && source != this)
            {
                source = source is Visual ? VisualTreeHelper.GetParent(source) : LogicalTreeHelper.GetParent(source);
            }
            CommandCheckBox checkBox = source as CommandCheckBox;
            // Focus is taken only if the checkbox does not already hold it. Handled is set to
            // whether focusing succeeded.
            if (checkBox != null && !checkBox.IsKeyboardFocusWithin)
            {
                e.Handled = checkBox.Focus();
            }
        }
    }
}
