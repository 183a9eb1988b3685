/*
 * A user control for a file delivery target's fields. Two plain flags,
 * ShowNonEmailAttachmentFields and ShowLastDivider, start as true and feed two derived divider
 * flags. The constructor queues two adjustments at Loaded priority so that they run once the
 * visual tree exists. One binds IsEnabled on the list item for the append-new-data choice to the
 * file type tab control's SelectedValue, converted against the PDF file type. The other widens the
 * filename textbox when its symbols button is collapsed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.BusinessEntities;
using Output = LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Helper;


namespace LormeNix.Reporting.View.Viewer {
    /// <summary>
    /// Interaction logic for ConfigureFileDeliveryTargetUC.xaml
    /// </summary>
    public partial class ConfigureFileDeliveryTargetUC : UserControl {

        private bool _showNonEmailAttachmentFields;
        private bool _showLastDivider;

        public ConfigureFileDeliveryTargetUC()
        {
            this.InitializeComponent();

            WindowHelper.FixupActiproPopupButtonTheme(_filePathContextSymbolsButton);
            WindowHelper.FixupActiproPopupButtonTheme(_filenameContextSymbolsButton);
            WindowHelper.FixupActiproPopupButtonTheme(_commandLineSymbolsButton);

            _showNonEmailAttachmentFields = true;
            _showLastDivider = true;

            //
            // We need to fix the 'Append' filename option to display disabled when the file type is PDF
            //
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(FixAppendFileIsEnabled));

            //
            // We need to fix the filename textbox
            //
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(FixFileNameColumnSpan));
        }

        //
        // Show the standard file output fields
        //
        public bool ShowNonEmailAttachmentFields
        {
            get { return _showNonEmailAttachmentFields; }
            set { _showNonEmailAttachmentFields = value; }
        }



        //
        // Show the last field divider
        //
        public bool ShowLastDivider
        {
            get { return _showLastDivider; }
            set { _showLastDivider = value; }
        }


        public bool ShowFileExistsActionDivider
        {
            // True when either flag is true; for example, hidden fields with the last divider
            // shown still gives true.
            get { return _showNonEmailAttachmentFields || _showLastDivider; }
        }


        public bool ShowOpenWithOptionsDivider
        {
            // True only when both flags are true, so hiding either one hides this divider.
            get { return _showNonEmailAttachmentFields && _showLastDivider; }
        }


        private void FixAppendFileIsEnabled()
        {
            var choices = VisualTreeHelperExtended.GetAllDescendants(_fileExistsActionRadioList, typeof(ListBoxItem));
            if (choices != null)
            {
                foreach (var c in choices)
                {
                    var listBoxItem = c as ListBoxItem;
                    // Matches the single choice whose content is the AppendTheNewData value and
                    // leaves the other choices untouched.
                    if (listBoxItem != null && listBoxItem.Content.Equals(Output.FileExistsAction.AppendTheNewData))
                    {
                        // ElementName finds the tab control by its Name, so the item's enabled
                        // state follows the selected file type each time it changes.
                        var binding = new Binding("SelectedValue")
                        {
                            ElementName = _fileTypeTabControl.Name,
                            Converter = new Converters.ValueToBooleanConverter (true),
                            ConverterParameter = Output.FileType.Pdf
                        };

                        listBoxItem.SetBinding(IsEnabledProperty, binding);

                    }
                }
            }

        }

        private void FixFileNameColumnSpan()
        {
            //
            // The column span bind doesnt evaluate properly so do it in code.
            // 
            if (_filenameContextSymbolsButton.Visibility == Visibility.Collapsed)
            {
                // Spanning two columns lets the textbox use the space of the collapsed button; a
                // button that is visible, or only Hidden, leaves the span unchanged.
                _filenameTextBox.SetValue(Grid.ColumnSpanProperty, 2);
            }
        }
    }
}
