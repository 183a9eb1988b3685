using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using System.Windows.Controls;
using LormeNix.Foundation.UI;
using DevExpress.Xpf.Editors.Settings;
using Prism.Commands;
using LormeNix.Foundation.Units;
using LormeNix.TransferCenter.Logic.UISettings;
using System.Windows.Data;
using System.ComponentModel;

namespace LormeNix.TransferCenter.Logic.UI
{
    [ExcludeFromCodeCoverage]
    [EditSchemeControl.PersistsSettings]
    internal sealed partial class EditSchemeControl: UserControl
    {
        private readonly DelegateCommand<object> _openDirectoryDialogCommand;
        private readonly DelegateCommand<object> _openFileDialogCommand;

        public EditSchemeControl()
        {
            // Both commands are built before InitializeComponent, so markup that reads
            // OpenDirectoryDialogCommand or OpenFileDialogCommand while loading gets a command and
            // not null.
            _openDirectoryDialogCommand = new DelegateCommand<object>(OnOpenDirectoryDialog);
            _openFileDialogCommand = new DelegateCommand<object>(OnOpenFileDialog);
            InitializeComponent();
        }

        #region "Public Static Resources"

        /// <summary>
        /// Images used in the user interface.
        /// </summary>
        #region "Image Resources"
        public static readonly object CommonGraphicImage = new object();
        public static readonly object SubmittalSettingsImage = new object();
        public static readonly object DeliveryOptionsImage = new object();
        public static readonly object PrintOptionsImage = new object();
        public static readonly object StateSealOptionsImage = new object();
        public static readonly object AdditionalDeliveryAddressesImage = new object();
        public static readonly object NotesImage = new object();
        public static readonly object AdditionalSettingsImage = new object();
        public static readonly object RepairOptionsImage = new object();
        public static readonly object PlacementPlanOptionsImage = new object();
        #endregion

        /// <summary>
        /// Value Converter to return a boolean of whether the specified value is not equal to the ConverterParameter.
        /// </summary>
        public static readonly object NotEqualsConverter = new object();

        /// <summary>
        /// Value Converter to return a boolean of whether the specified value is equal to the ConverterParameter.
        /// </summary>
        public static readonly object EqualsConverter = new object();
        /// <summary>
        /// Value Converter to return a visibility based on whether a specified value is greater than zero.
        /// </summary>
        public static readonly object VisibleIfGreaterThanZeroConverter = new object();

        /// <summary>
        /// Value Converter to return a visibility based on whether a specified value is greater than one.
        /// </summary>
        public static readonly object VisibleIfGreaterThanOneConverter = new object();

        /// <summary>
        /// Value Converter to return a visibility based on whether a specified value is equal to a ConverterParameter.
        /// </summary>
        public static readonly object VisibleIfEqualConverter = new object();
        /// <summary>
        /// Value Converter to return a visibility based on whether a specified value is not equal to a ConverterParameter.
        /// </summary>
        public static readonly object VisibleIfNotEqualConverter = new object();

        /// <summary>
        /// Value Converter to return a visibility where multiple boolean show conditions are true.
        /// </summary>
        public static readonly object VisibleIfAllTrueConverter = new object();
        /// <summary>
        /// Value Converter to return a visibility where any one of multiple boolean show conditions is true.
        /// </summary>
        public static readonly object VisibleIfAnyTrueConverter = new object();

        /// <summary>
        /// Value Converter to show the small image of the given country.
        /// </summary>
        public static readonly object CountryImageConverter = new object();

        /// <summary>
        /// Value converter to convert an enum to its display name.
        /// </summary>
        public static readonly object EnumToDisplayConverter = new object();

        /// <summary>
        /// Value converter to convert a string to a FIS external unit.
        /// </summary>
        public static readonly object ExternalUnitsConverter = new object();
        /// <summary>
        /// This runs when the type is initialized, so UnitsAPI.Instance must be ready before the
        /// control is first used. A failure here surfaces as a TypeInitializationException on the
        /// first use of any static member.
        /// </summary>
        public static readonly ExternalUnit<LengthMeasurementUnit> FISExternalUnits =
            new ExternalUnit<LengthMeasurementUnit>(
                "FIS", LengthMeasurementUnit.Foot, UnitsAPI.Instance.GetUnitFormat("FIS")
            );

        /// <summary>
        /// Value converter to show if a scheme has a given source.
        /// </summary>
        public static readonly object CoverLetterSourceConverter = new object();

        /// <summary>
        /// Settings used to populate ComboBoxEdit controls. 
        /// </summary>
        #region "ComboBox Edit Settings Resources"
        public static readonly object ComboBoxEditStyle = new object();
        public static readonly object SchemeRequiredComboBoxEditStyle = new object();
        public static readonly object EnumComboBoxEditStyle = new object();
        #endregion

        /// <summary>
        /// Settings used to populate TextEdit controls.
        /// </summary>
        #region "TextEdit Settings Resources"
        public static readonly object NumericTextEditStyle = new object();
        #endregion

        /// <summary>
        /// Templates used to populate GridControl cells.
        /// </summary>
        #region "Cell Template Resources"
        public static readonly object StateCellTemplate = new object();
        public static readonly object CoverLetterCellTemplate = new object();
        public static readonly object SealCopiesCellTemplate = new object();
        public static readonly object CoverLetterCopiesCellTemplate = new object();
        public static readonly object AddressSealCopiesCellTemplate = new object();
        public static readonly object AddressCoverLetterCopiesCellTemplate = new object();
        #endregion

        /// <summary>
        /// Templates used to populate YesNo ComboBoxEdit controls.
        /// </summary>
        #region "ComboBox Edit Resources"
        public static readonly object YesNoComboBoxEditTemplate = new object();
        #endregion

        #endregion

        /// <summary>
        /// Returns null when DataContext is missing or of another type, so callers use ?. and do
        /// nothing in that case.
        /// </summary>
        public EditSchemeControlViewModel ViewModel => DataContext as EditSchemeControlViewModel;

        public ICommand OpenDirectoryDialogCommand => _openDirectoryDialogCommand;

        public ICommand OpenFileDialogCommand => _openFileDialogCommand;

        /// <summary>
        /// Acts only when the parameter is a TextBox. The box's text is the starting folder and its
        /// Tag, when it is a string, is the dialog description. The text changes only on OK, so
        /// Cancel leaves it unchanged.
        /// </summary>
        private void OnOpenDirectoryDialog(object parameter)
        {
            if (parameter is TextBox target)
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog()
                {
                    SelectedPath = target.Text,
                    Description = target.Tag as string ?? string.Empty
                })
                {
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        target.Text = dialog.SelectedPath;
                    }
                }
            }
        }

        /// <summary>
        /// Same TextBox contract as the folder dialog. The filter and CheckFileExists limit the
        /// result to an existing .pdf file, and the text is kept on Cancel.
        /// </summary>
        private void OnOpenFileDialog(object parameter)
        {
            if (parameter is TextBox target)
            {
                using (var dialog = new System.Windows.Forms.OpenFileDialog()
                {
                    FileName = target.Text,
                    Title = target.Tag as string ?? string.Empty,
                    CheckFileExists = true,
                    CheckPathExists = true,
                    Filter = "PDF (*.pdf)|*.pdf"
                })
                {
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        target.Text = dialog.FileName;
                    }
                }
            }
        }

        /// <summary>
        /// WPF raises SourceUpdated only for bindings with NotifyOnSourceUpdated set. It fires
        /// after the new value reaches the source, so the view model reads the updated submittal
        /// type.
        /// </summary>
        private void SubmittalType_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            ViewModel?.OnSubmittalTypeChanged();
        }

        /// <summary>
        /// Same as the submittal type handler: the view model is called after the paper option has
        /// been written to the source.
        /// </summary>
        private void PaperOption_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            ViewModel?.OnPaperOptionChanged();
        }

        /// <summary>
        /// Nested and private, so only this control carries it, through the attribute on the class.
        /// The registered names must match the element names used in the markup for their state to
        /// be stored.
        /// </summary>
        private class PersistsSettingsAttribute: SupportsSettingsPersistenceAttribute
        {
            internal override void RegisterUISettings(SettingsGroup group)
            {
                // The product combo box is registered with index 0 and each expander with true.
                ComboBoxSettings.RegisterKnownItem(group, "_productComboBox", 0);
                ExpanderSettings.RegisterKnownItem(group, "_submittalExpander", true);
                ExpanderSettings.RegisterKnownItem(group, "_repairOptionsExpander", true);
                ExpanderSettings.RegisterKnownItem(group, "_placementPlanOptionsExpander", true);
                ExpanderSettings.RegisterKnownItem(group, "_notesExpander", true);
                ExpanderSettings.RegisterKnownItem(group, "_deliveryOptionsExpander", true);
                ExpanderSettings.RegisterKnownItem(group, "_sealOptionsExpander", true);
                ExpanderSettings.RegisterKnownItem(group, "_coverLetterInformationExpander", true);
                ExpanderSettings.RegisterKnownItem(group, "_deliveryAddressesExpander", true);
            }
        }
    }
}
