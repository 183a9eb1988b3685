// Stand-in for ActiproSoftware.Windows.Controls.Grids (ActiproSoftware.Grids.Wpf): the property grid,
// an items control whose rows are the data models its factory makes for the object it shows, with
// the value editors chosen by a property's type; and the grid's XAML namespace.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/grids", "ActiproSoftware.Windows.Controls.Grids")]
[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/grids", "ActiproSoftware.Windows.Controls.Grids.PropertyData")]

namespace ActiproSoftware.Windows.Controls.Grids
{
    /// <summary>Shows the rows its DataFactory makes for DataObject; they are made again when either changes.</summary>
    public class PropertyGrid : ItemsControl
    {
        public static readonly DependencyProperty DataObjectProperty =
            DependencyProperty.Register("DataObject", typeof(object), typeof(PropertyGrid), new PropertyMetadata(null, OnSourceChanged));

        public static readonly DependencyProperty DataFactoryProperty =
            DependencyProperty.Register("DataFactory", typeof(IDataFactory), typeof(PropertyGrid), new PropertyMetadata(null, OnSourceChanged));

        public object DataObject
        {
            get { return GetValue(DataObjectProperty); }
            set { SetValue(DataObjectProperty, value); }
        }

        public IDataFactory DataFactory
        {
            get { return (IDataFactory)GetValue(DataFactoryProperty); }
            set { SetValue(DataFactoryProperty, value); }
        }

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(PropertyGrid), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        /// <summary>The row picked; a click on a row picks it.</summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>The value editors, each for the properties of its type.</summary>
        public Collection<PropertyEditor> PropertyEditors { get; } = new Collection<PropertyEditor>();

        /// <summary>The rows the factory makes for the data object; none without a factory or object.</summary>
        public void Refresh()
        {
            var dataObject = DataObject;
            ItemsSource = DataFactory == null || dataObject == null
                ? (IEnumerable)new IDataModel[0]
                : DataFactory.GetDataModels(new DataFactoryRequest(dataObject));
        }

        /// <summary>Called when SelectedItem changes, with the row left and the row picked.</summary>
        protected virtual void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            RaiseEvent(e);
        }

        protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            var container = ContainerFromElement(this, e.OriginalSource as DependencyObject);
            if (container != null)
            {
                SelectedItem = ItemContainerGenerator.ItemFromContainer(container);
            }
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var removed = e.OldValue == null ? new object[0] : new[] { e.OldValue };
            var added = e.NewValue == null ? new object[0] : new[] { e.NewValue };
            ((PropertyGrid)d).OnSelectionChanged(new SelectionChangedEventArgs(System.Windows.Controls.Primitives.Selector.SelectionChangedEvent, removed, added));
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((PropertyGrid)d).Refresh();

        private sealed class DataFactoryRequest : IDataFactoryRequest
        {
            public DataFactoryRequest(object dataObject)
            {
                DataObjects = dataObject is IEnumerable<object> objects ? new List<object>(objects) : new List<object> { dataObject };
            }

            public IList<object> DataObjects { get; }

            public IDataModel Parent => null;

            public bool IsCategorized => true;

            public string MiscCategoryName => "Misc";
        }
    }

    /// <summary>The template of the value cell of the properties of one type.</summary>
    public class PropertyEditor : DependencyObject
    {
        public Type PropertyType { get; set; }

        public DataTemplate ValueTemplate { get; set; }
    }
}
