/*
 * Base control for designer items that adds position properties derived from the bound design
 * item. DesignLeft and DesignTop are bound one-way to the sum of the control's own OffsetLeft or
 * OffsetTop and the data context's CanvasLeft or CanvasTop, using a shared adding converter.
 * Subclasses set the offsets during measure to shift themselves relative to the model position,
 * and every change to the four properties flags the parent for a new arrange. FindCanvasItem lets
 * subclasses reach sibling items on the enclosing LayoutCanvas, and DataContext changes are
 * forwarded to a virtual hook.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using LormeNix.Reporting.DesignerModel;

namespace LormeNix.Reporting.View.Designer
{
    public class VisualItemControl : ContentControl
    {
        /// <summary>
        /// These are registered in the static constructor rather than through initializers. All
        /// four hold doubles with a default of 0.
        /// </summary>
        private static DependencyProperty DesignLeftProperty;
        private static DependencyProperty DesignTopProperty;
        private static DependencyProperty OffsetLeftProperty;
        private static DependencyProperty OffsetTopProperty;

        /// <summary>
        /// Creates the shared converter before registering the properties, so that every instance
        /// constructor finds it set. Each property's metadata marks changes as affecting the
        /// parent's arrange but not its measure; only OffsetTop also affects the control's own
        /// arrange.
        /// </summary>
        static VisualItemControl()
        {
            _offsetConverter = new AdditionMultiConverter();

            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata();
            metadata.AffectsMeasure = false;
            metadata.AffectsArrange = false;
            metadata.AffectsParentArrange = true;
            metadata.AffectsParentMeasure = false;
            metadata.DefaultValue = 0.0;
            metadata.IsNotDataBindable = false;
            metadata.DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            metadata.BindsTwoWayByDefault = false;

            DesignLeftProperty = DependencyProperty.Register("DesignLeft", typeof (double), typeof (VisualItemControl), metadata);
            FrameworkPropertyMetadata designTopPropertyMetadata = new FrameworkPropertyMetadata();
            designTopPropertyMetadata.AffectsMeasure = false;
            designTopPropertyMetadata.AffectsArrange = false;
            designTopPropertyMetadata.AffectsParentArrange = true;
            designTopPropertyMetadata.AffectsParentMeasure = false;
            designTopPropertyMetadata.DefaultValue = 0.0;
            designTopPropertyMetadata.IsNotDataBindable = false;
            designTopPropertyMetadata.DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            DesignTopProperty = DependencyProperty.Register("DesignTop", typeof (double), typeof (VisualItemControl), designTopPropertyMetadata);

            FrameworkPropertyMetadata offsetLeftPropertyMetadata = new FrameworkPropertyMetadata();
            offsetLeftPropertyMetadata.AffectsMeasure = false;
            offsetLeftPropertyMetadata.AffectsArrange = false;
            offsetLeftPropertyMetadata.AffectsParentArrange = true;
            offsetLeftPropertyMetadata.AffectsParentMeasure = false;
            offsetLeftPropertyMetadata.DefaultValue = 0.0;
            offsetLeftPropertyMetadata.IsNotDataBindable = false;
            offsetLeftPropertyMetadata.BindsTwoWayByDefault = false;
            offsetLeftPropertyMetadata.DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            OffsetLeftProperty = DependencyProperty.Register("OffsetLeft", typeof (double), typeof (VisualItemControl), offsetLeftPropertyMetadata);
            FrameworkPropertyMetadata offsetTopPropertyMetadata = new FrameworkPropertyMetadata();
            offsetTopPropertyMetadata.AffectsMeasure = false;
            offsetTopPropertyMetadata.AffectsArrange = true;
            offsetTopPropertyMetadata.AffectsParentArrange = true;
            offsetTopPropertyMetadata.AffectsParentMeasure = false;
            offsetTopPropertyMetadata.DefaultValue = 0.0;
            offsetTopPropertyMetadata.IsNotDataBindable = false;
            offsetTopPropertyMetadata.BindsTwoWayByDefault = false;
            offsetTopPropertyMetadata.DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OffsetTopProperty = DependencyProperty.Register("OffsetTop", typeof (double), typeof (VisualItemControl), offsetTopPropertyMetadata);
        }

        /// <summary>
        /// The offset bindings use this control as their source. The canvas bindings have no source
        /// and so resolve against DataContext, so the sums update when either input changes.
        /// Because the mode is OneWay, DesignLeft and DesignTop are never written back to the
        /// model.
        /// </summary>
        public VisualItemControl()
        {
            Binding offsetLeftBinding = new Binding("OffsetLeft");
            offsetLeftBinding.Source = this;
            MultiBinding designLeftBinding = new MultiBinding();
            designLeftBinding.Mode = BindingMode.OneWay;
            designLeftBinding.Converter = _offsetConverter;
            designLeftBinding.Bindings.Add(offsetLeftBinding);
            designLeftBinding.Bindings.Add(new Binding("CanvasLeft"));
            SetBinding(DesignLeftProperty, designLeftBinding);

            Binding offsetTopBinding = new Binding("OffsetTop");
            offsetTopBinding.Source = this;
            MultiBinding designTopBinding = new MultiBinding();
            designTopBinding.Mode = BindingMode.OneWay;
            designTopBinding.Converter = _offsetConverter;
            designTopBinding.Bindings.Add(offsetTopBinding);

            designTopBinding.Bindings.Add(new Binding("CanvasTop"));
            SetBinding(DesignTopProperty, designTopBinding);
        }

        #region Properties

        public double DesignLeft
        {
            get { return (double) GetValue(DesignLeftProperty); }
            set { SetValue(DesignLeftProperty, value); }
        }

        public double DesignTop
        {
            get { return (double) GetValue(DesignTopProperty); }
            set { SetValue(DesignTopProperty, value); }
        }

        public double OffsetLeft
        {
            get { return (double) GetValue(OffsetLeftProperty); }
            set { SetValue(OffsetLeftProperty, value); }
        }

        public double OffsetTop
        {
            get { return (double) GetValue(OffsetTopProperty); }
            set { SetValue(OffsetTopProperty, value); }
        }

        /// <summary>
        /// Both return NaN unless a subclass overrides them; TableEditor supplies its editor column
        /// width for the width.
        /// </summary>
        internal virtual double RequiredDragWidth
        {
            get { return Double.NaN; }
        }

        internal virtual double RequiredDragHeight
        {
            get { return Double.NaN; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Forwards DataContext changes to OnVisualDesignItemChanged, passing null for any old or
        /// new value that is not an IVisualDesignItem.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == DataContextProperty)
            {
                OnVisualDesignItemChanged(e.OldValue as IVisualDesignItem, e.NewValue as IVisualDesignItem);
            }
        }

        protected virtual void OnVisualDesignItemChanged(IVisualDesignItem oldItem, IVisualDesignItem newItem)
        {
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Walks up the visual tree to the nearest LayoutCanvas ancestor, then scans only that
        /// canvas's direct children for a LayoutCanvasItem whose DataContext is the same object as
        /// visualItem. It returns null when there is no canvas ancestor, for example before the
        /// control is in the tree, or when no child matches.
        /// </summary>
        protected LayoutCanvasItem FindCanvasItem(VisualDesignItem visualItem)
        {
            LayoutCanvasItem result = null;
            DependencyObject parent = this;
            while (parent != null && !(parent is LayoutCanvas))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            LayoutCanvas editor = parent as LayoutCanvas;
            if (editor != null)
            {
                foreach (UIElement child in editor.Children)
                {
                    LayoutCanvasItem childItem = child as LayoutCanvasItem;
                    if (childItem != null && childItem.DataContext == visualItem)
                    {
                        result = childItem;
                        break;
                    }
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Adds up the inputs of a MultiBinding into one double.
        /// </summary>
        private class AdditionMultiConverter : IMultiValueConverter
        {
            /// <summary>
            /// Only values whose runtime type is exactly double are added, so an unset or
            /// non-double input counts as 0. OffsetLeft -70 and CanvasLeft 100 give 30, and with
            /// CanvasLeft unresolved the result is -70. For any target type other than double it
            /// returns Binding.DoNothing and leaves the target unchanged.
            /// </summary>
            public object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
            {
                if (targetType == typeof (double))
                {
                    double result = 0.0;

                    foreach (Object o in values)
                    {
                        if (o.GetType() == typeof (double))
                        {
                            result += ((double) o);
                        }
                    }

                    return result;
                }
                else
                {
                    return Binding.DoNothing;
                }
            }

            /// <summary>
            /// Returns Binding.DoNothing for every source, so nothing flows back even through a
            /// two-way binding.
            /// </summary>
            public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
            {
                Object[] result = new Object[targetTypes.Length];
                for (int index = 0; index < result.Length; index++)
                {
                    result[index] = Binding.DoNothing;
                }

                return result;
            }
        }

        /// <summary>
        /// A single converter instance with no state, shared by every control's DesignLeft and
        /// DesignTop bindings.
        /// </summary>
        private static VisualItemControl.AdditionMultiConverter _offsetConverter;
    }
}
