using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Xml.Serialization;

using DevExpress.Xpf.Editors;

namespace LormeNix.TransferCenter.Logic.UISettings
{
    /// <summary>
    /// Stores information about a combo box.  This is not a typical combo box, because DevEx made a strange design
    /// decision of creating their own combo box.
    /// </summary>
    public sealed class ComboBoxSettings : BaseSettings
    {
        [XmlAttribute]
        public int SelectedIndex
        {
            get;
            set;
        }

        internal override bool EqualsDefaults(BaseSettings defaults)
        {
            return (defaults as ComboBoxSettings)?.SelectedIndex == SelectedIndex;
        }

        internal override BaseSettings CreateNew()
        {
            return new ComboBoxSettings();
        }

        /// <summary>
        /// This should be called for all known combo box items when loading or refreshing the UI settings.
        /// </summary>
        internal static void RegisterKnownItem(SettingsGroup group, string comboBoxId, int defaultSelectedIndex = 0)
        {
            // The instance built here is kept as the default that saved values are compared
            // against in ToGroupXml.
            var comboBox = new ComboBoxSettings
            {
                Id = comboBoxId,
                SelectedIndex = defaultSelectedIndex
            };

            group.RegisterKnownItem(comboBox);
        }

        [ExcludeFromCodeCoverage]
        internal override bool HandlesUIElement(IFrameworkInputElement uiElement)
        {
            return uiElement is ComboBoxEdit;
        }

        [ExcludeFromCodeCoverage]
        internal override void ApplyToUI(IFrameworkInputElement uiElement)
        {
            var comboEdit = uiElement as ComboBoxEdit;
            if(comboEdit != null)
            {
                // When store preferences is set to false, the combo-boxes do not update the
                // SelectedIndex property, so the selected item doesn't match the UI settings

                var source = comboEdit.ItemsSource as System.Collections.IEnumerable ?? comboEdit.Items;

                var count = 0;
                if(source != null)
                {
                    foreach (var item in source)
                    {
                        count++;
                    }
                }

                // A saved index that is out of range for the current items is ignored, so the
                // control keeps its own selection; a negative saved index still passes this check.
                if(SelectedIndex < count)
                {

                    // A product index from the start-up arguments wins over the saved selection,
                    // but only the first time; Argsran then stays true for the rest of the run.
                    if (TransferCenterArgs.Productindex >= 0 && TransferCenterArgs.Productindex < count && TransferCenterArgs.Argsran == false)
                    {
                        comboEdit.SelectedIndex = TransferCenterArgs.Productindex;
                        TransferCenterArgs.Argsran = true;
                    }
                    else
                    {

                        // The items are counted by walking ItemsSource, or Items when there is no
                        // source, because the control's own count cannot be relied on here.
                        comboEdit.SelectedIndex = SelectedIndex;
                    }
                }
                
            }
        }

        [ExcludeFromCodeCoverage]
        internal override void ExtractFromUI(IFrameworkInputElement uiElement)
        {
            var comboEdit = uiElement as ComboBoxEdit;
            if(comboEdit != null)
            {
                SelectedIndex = comboEdit.SelectedIndex;
            }
        }
    }
}
