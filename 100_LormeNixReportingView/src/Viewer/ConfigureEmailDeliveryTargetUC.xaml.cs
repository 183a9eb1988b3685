/*
 * A user control for an email delivery target's fields that derives one flag from two settable
 * ones. ShowEmailAttachmentFields and ShowLastDivider both default to true and share a change
 * callback that sets ShowSubjectDivider to true when either of them is true. The constructor also
 * passes each of six context-symbol popup buttons to a shared theming helper.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.Helper;


namespace LormeNix.Reporting.View.Viewer {
    /// <summary>
    /// Interaction logic for ConfigureEmailDeliveryTargetUC.xaml
    /// </summary>
    public partial class ConfigureEmailDeliveryTargetUC : UserControl {

        public ConfigureEmailDeliveryTargetUC()
        {
            this.InitializeComponent();
            // These button fields are filled by InitializeComponent, so the theming calls have to
            // come after it.
            WindowHelper.FixupActiproPopupButtonTheme(_emailToContextSymbolButton);
            WindowHelper.FixupActiproPopupButtonTheme(_emailCCContextSymbolButton);
            WindowHelper.FixupActiproPopupButtonTheme(_emailFromContextSymbolButton);
            WindowHelper.FixupActiproPopupButtonTheme(_emailReplyToContextSymbolButton);
            WindowHelper.FixupActiproPopupButtonTheme(_emailSubjectContextSymbolButton);
            WindowHelper.FixupActiproPopupButtonTheme(_emailBodyContextSymbolButton);
        }

        private static readonly DependencyProperty ShowEmailAttachmentFieldsProperty =
            DependencyProperty.Register(
                "ShowEmailAttachmentFields", typeof(bool), typeof(ConfigureEmailDeliveryTargetUC),
                new FrameworkPropertyMetadata(true, ConfigureEmailDeliveryTargetUC.OnDependencyPropertyChanged));


        public bool ShowEmailAttachmentFields 
        {
            get { return (bool)GetValue(ShowEmailAttachmentFieldsProperty); }
            set	{ SetValue(ShowEmailAttachmentFieldsProperty, value); }
        }


        private static readonly DependencyProperty ShowLastDividerProperty =
            DependencyProperty.Register(
                "ShowLastDivider", typeof(bool), typeof(ConfigureEmailDeliveryTargetUC),
                new FrameworkPropertyMetadata(true, ConfigureEmailDeliveryTargetUC.OnDependencyPropertyChanged));


        public bool ShowLastDivider
        {
            get { return (bool)GetValue(ShowLastDividerProperty); }
            set { SetValue(ShowLastDividerProperty, value); }
        }


        private static readonly DependencyProperty ShowSubjectDividerProperty =
            DependencyProperty.Register(
                "ShowSubjectDivider", typeof(bool), typeof(ConfigureEmailDeliveryTargetUC),
                new FrameworkPropertyMetadata(true));


        /// <summary>
        /// The setter is private, so OnDependencyPropertyChanged is what keeps this value current;
        /// it starts as true, which agrees with the defaults of both inputs.
        /// </summary>
        public bool ShowSubjectDivider
        {
            get { return (bool)GetValue(ShowSubjectDividerProperty); }
            private set { SetValue(ShowSubjectDividerProperty, value); }
        }

        /// <summary>
        /// Reads the current values of both properties rather than e.NewValue, so the result is the
        /// same whichever one changed: attachments false and last divider true gives true, while
        /// both false gives false.
        /// </summary>
        private static void OnDependencyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var thisControl = sender as ConfigureEmailDeliveryTargetUC;
            if (thisControl != null)
            {
                thisControl.ShowSubjectDivider = thisControl.ShowEmailAttachmentFields || thisControl.ShowLastDivider;
            }
        }
    }
}
