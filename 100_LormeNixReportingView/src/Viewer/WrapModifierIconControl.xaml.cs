using LormeNix.Reporting.BusinessEntities.DataCollation;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for WrapModifierIconControl.xaml
    /// </summary>
    public partial class WrapModifierIconControl : UserControl
    {
        #region Dependency Properties


        /// <summary>Registration of the FlowNode dependency property.</summary>
        public static readonly DependencyProperty FlowNodeProperty =
            DependencyProperty.Register("FlowNode", typeof(CollationFlowNode), typeof(WrapModifierIconControl));

        /// <summary>Accessor for the FlowNode dependency property.</summary>
        public CollationFlowNode FlowNode
        {
            // Null when never set, since the property is registered without a default value.
            get { return (CollationFlowNode)GetValue(FlowNodeProperty); }
            set { SetValue(FlowNodeProperty, value); }
        }


        /// <summary>Registration of the ImageHeight dependency property.</summary>
        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.Register("ImageHeight", typeof(double), typeof(WrapModifierIconControl));

        /// <summary>Accessor for the ImageHeight dependency property.</summary>
        public double ImageHeight
        {
            // The unboxing cast is valid even when unset, because the default is the boxed double
            // 0.0.
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }


        #endregion //Dependency Properties

        public WrapModifierIconControl()
        {
            InitializeComponent();
        }
    }
}
