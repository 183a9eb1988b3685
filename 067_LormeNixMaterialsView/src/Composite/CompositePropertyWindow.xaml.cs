/*
 * Dialog for entering the name and description of a composite property. The nested ViewModel holds
 * both values and checks the name against the parent's property items, and in
 * CheckPropertyNameUnique also against the global property types. OK closes with a true
 * DialogResult only when validation finds no errors; Cancel closes with false. Callers read
 * PropertyName and PropertyDescription after the dialog closes.
 */
using System.Linq;
using System.Windows;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Resources;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View.Rules;
using LormeNix.Foundation.UI.Controls;

namespace LormeNix.Materials.View.Composite
{
    public partial class CompositePropertyWindow
    {
        /// <summary>
        /// Both accessors cast DataContext to the nested ViewModel, which only the three-argument
        /// constructor sets.
        /// </summary>
        public string PropertyName
        {
            get { return ((ViewModel)DataContext).Name; }
        }

        public string PropertyDescription
        {
            get { return ((ViewModel)DataContext).Description; }
        }

        public CompositePropertyWindow()
        {
            InitializeComponent();
        }

        public CompositePropertyWindow(CompositePropertiesViewModel parentViewModel, string name, string description)
        {
            InitializeComponent();

            DataContext = new ViewModel(parentViewModel, name, description);

            // An empty name means a new property, so the name box gets focus right away.
            if (string.IsNullOrEmpty (name))
                _propertyNameTextBox.Focus ();
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // When there are errors, they are shown at ContextIdle and the window stays open with
            // DialogResult unset.
            var errors = ((ViewModel)DataContext).Validate();
            if (errors != null && errors.Count > 0)
            {
                Dispatcher.BeginInvoke(
                    new System.Action(
                        delegate
                            {                                
                                MessageBoxEx.ShowErrorMessages(Resource.System_Error_ValidatingData, errors);
                            }
                        ),
                    System.Windows.Threading.DispatcherPriority.ContextIdle,
                    null
                    );
                return;
            }

            DialogResult = true;
            Close();
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        #region Internal View Model

        /// <summary>
        /// Exposes two uniqueness checks, one per implemented interface. Only
        /// CheckPropertyNameUnique also looks at MaterialApi's global property types.
        /// </summary>
        public class ViewModel : ValidatableViewModel, ILocalValidatable, PropertyNameUniqueValidationRule.IValidate
        {
            private CompositePropertiesViewModel _parentViewModel;
            private string _name;
            private string _description;

            public string Name
            {
                get { return _name; }
                set {
                    // The equality check keeps PropertyChanged from being raised when the value is
                    // unchanged.
                    if (value == _name)
                        return;
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }

            public string Description
            {
                get { return _description; }
                set
                {
                    if (value == _description)
                        return;
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }

            public ViewModel(CompositePropertiesViewModel parentViewModel, string name, string description)
            {
                _parentViewModel = parentViewModel;
                _name = name; 
                _description = description;
            }

            #region ILocalValidatable
            public bool DoLocalValidate(object value, RuleBase rule)
            {
                if (rule is NameUniqueValidationRule)
                {
                    var name = (string)value;
                    // A null or empty name passes this rule.
                    if (string.IsNullOrEmpty(name))
                        return true;
                    // Case-insensitive: a property named Density blocks density.
                    return _parentViewModel.PropertyItems.All(obj => string.Compare(obj.Name, (string)name, true) != 0);
                }
                return true;
            }
            #endregion

            #region IValidate
            /// <summary>
            /// Fails if the name matches, ignoring case, either a property item of the parent or
            /// any property type in MaterialApi's data handle.
            /// </summary>
            public bool CheckPropertyNameUnique(object value)
            {
                var name = (string) value;
                if (string.IsNullOrEmpty(name))
                    return true;

                // Check to see if there is a duplicate material property item
                if (_parentViewModel.PropertyItems.Any(prop => string.Compare(prop.Name, name, true) == 0))
                    return false;

                // Check to see if there is a duplicate material property type
                if (MaterialApi.Instance.DataHandle.PropertyTypeCollection.Any(prop => string.Compare(prop.Name, name, true) == 0))
                    return false;

                return true;
            }

            #endregion
        }

        #endregion
    }
}
