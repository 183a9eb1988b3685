/*
 * WPF user control that holds one DisplayEmailAddress in a dependency property, so its markup and
 * callers can bind an address to it.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Management.Common.UI.DisplayModels;

namespace LormeNix.Projects.UI.Shared.Emails;

public partial class EmailAddressControl : UserControl
{
    /// <summary>
    /// Registered with a null default and no change callback.
    /// </summary>
    public static readonly DependencyProperty EmailAddressProperty = DependencyProperty.Register(
        nameof(EmailAddress), typeof(DisplayEmailAddress), typeof(EmailAddressControl), new PropertyMetadata(null));

    public EmailAddressControl()
    {
        InitializeComponent();
    }

    public DisplayEmailAddress EmailAddress
    {
        // WPF bindings call GetValue and SetValue directly, so logic added to these accessors
        // would not run for bound values.
        get => (DisplayEmailAddress) GetValue(EmailAddressProperty);
        set => SetValue(EmailAddressProperty, value);
    }
}
