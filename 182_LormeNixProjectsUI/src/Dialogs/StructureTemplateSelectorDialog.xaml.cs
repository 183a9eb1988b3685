/*
 * Shows a template-selection view supplied by an IModelTemplateProvider inside this dialog, and
 * saves the chosen templates for one model when the user clicks OK. When the window loads, it
 * takes the view from the provider's ContentToDisplay and sets TemplateSelector, which places the
 * view in a content control, shows or hides that control, and raises change notification for
 * bindings. OK asks the provider to save for the single model id and shows any broken rules;
 * Cancel closes with a false result.
 */
namespace LormeNix.Projects.UI.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Resources;
    using LormeNix.ModelApp.Interfaces;

    public partial class StructureTemplateSelectorDialog : INotifyPropertyChanged
    {
        private readonly IModelTemplateProvider    _templateProvider;
        private readonly Guid                      _modelId;


        public StructureTemplateSelectorDialog( IModelTemplateProvider templateProvider, Guid modelId )
        {
            _templateProvider = templateProvider;
            _modelId = modelId;
            // DataContext is set before InitializeComponent so that bindings created while the
            // XAML loads already resolve against this dialog.
            DataContext = this;
            InitializeComponent();
        }

        public FrameworkElement TemplateSelector
        {
            get
            {
                return _templateContentControl.Content as FrameworkElement;
            }

            set
            {
                _templateContentControl.Content = value;
                PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( nameof(TemplateSelector) ) );

                // Reading back through the getter means content that is not a FrameworkElement
                // counts as null and collapses the host.
                var control = TemplateSelector;
                if ( control != null )
                {
                    _templateContentControl.Visibility = Visibility.Visible;
                    control.UpdateLayout();
                }
                else
                {
                    _templateContentControl.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void OKButton_Click( object sender, RoutedEventArgs e )
        {
            // An empty model id skips saving entirely and closes without setting DialogResult.
            if ( _modelId != Guid.Empty )
            {
                var brokenRules = _templateProvider.SaveTemplates( new List<Guid>{ _modelId }  );
                // Any broken rule marks the dialog as failed and lists the rules in an error
                // message box.
                if ( brokenRules.Any() )
                {
                    DialogResult = false;
                    MessageBoxEx.ShowErrorMessages( Resource.System_Error_SavingData, brokenRules ) ;
                }
                else
                {
                    DialogResult = true;
                }
            }

            Close();
        }

        private void CancelButton_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = false;
            Close();
        }


        private void Window_Loaded( object   sender, RoutedEventArgs e )
        {
            TemplateSelector =  _templateProvider.ContentToDisplay;
        }

        private void Window_SizeChanged( object sender, SizeChangedEventArgs e )
        {
            var control = TemplateSelector;
            control?.UpdateLayout();
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
