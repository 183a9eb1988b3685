/*
 * Subclasses the Actipro ColorPickerGallery with its own XAML, loaded in the constructor, and adds
 * a ParentPopupButton dependency property that markup or bindings can set to a PopupButton.
 */
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Windows;
using PopupButton = ActiproSoftware.Windows.Controls.PopupButton;

namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// This is the same as its parent, whose XAML was too cluttered to work with.
    /// </summary>
    public partial class SimpleColorPickerGallery : ColorPickerGallery
    {
        #region Member Variables

        /// <summary>
        /// Registered without metadata, so its default is null and no change callback runs; the CLR
        /// wrapper below only forwards to GetValue and SetValue.
        /// </summary>
        public static DependencyProperty ParentPopupButtonProperty = DependencyProperty.Register("ParentPopupButton", typeof(PopupButton), typeof(SimpleColorPickerGallery));

        #endregion

        public SimpleColorPickerGallery()
        {
            InitializeComponent();
        }

        public PopupButton ParentPopupButton
        {
            get { return (PopupButton)GetValue(ParentPopupButtonProperty); }
            set { SetValue(ParentPopupButtonProperty, value); }
        }
    }
}
