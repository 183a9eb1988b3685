/*
 * Wraps a DevExpress combo box editor and adds a subclass that can fill its drop-down from a
 * TypeConverter's standard values. The wrapper relays the vendor SelectedIndexChanged event to one
 * stored handler and sends itself as the sender. When PropertyDescriptor is set on the subclass,
 * each popup opening rebuilds the item list from that descriptor's converter, with the control
 * itself acting as the type descriptor context.
 */
using System;
using System.ComponentModel;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExComboBoxEdit : LormeNixDevExBaseEdit
    {
        internal DevExpress.XtraEditors.ComboBoxEdit WrappedComboBoxEdit { get { return (DevExpress.XtraEditors.ComboBoxEdit)this.WrappedBaseEdit; } }

        /// <summary>
        /// The public constructor always wraps a ComboBoxEditEx, so wrappers made this way support
        /// the converter-driven popup.
        /// </summary>
        public LormeNixDevExComboBoxEdit() : this(new ComboBoxEditEx())
        {
        }

        internal LormeNixDevExComboBoxEdit(DevExpress.XtraEditors.ComboBoxEdit comboBox)
            :base(comboBox)
        {

        }

        private EventHandler _selectedIndexChanged;

        /// <summary>
        /// Setting replaces any earlier handler; the vendor event is hooked when the stored
        /// value is null, and never more than once at a time.
        /// </summary>
        public EventHandler SelectedIndexChanged
        {
            get { return _selectedIndexChanged; }
            set
            {
                if (_selectedIndexChanged == null)
                {
                    // Removing before adding keeps the relay attached only once, even when the
                    // stored handler goes back to null and is then set again.
                    WrappedComboBoxEdit.SelectedIndexChanged -= InternalSelectedIndexChanged;
                    WrappedComboBoxEdit.SelectedIndexChanged += InternalSelectedIndexChanged;
                }
                _selectedIndexChanged = value;
            }
        }

        /// <summary>
        /// Raises the stored handler with the wrapper as sender, so subscribers never see the
        /// vendor control.
        /// </summary>
        private void InternalSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        public string Name
        {
            get { return WrappedComboBoxEdit.Name; }
            set { WrappedComboBoxEdit.Name = value; }
        }

        public override LormeNixDevExRepositoryItem Properties
        {
            get { return new LormeNixDevExRepositoryItemComboBox(WrappedComboBoxEdit.Properties); }
        }

        public int SelectedIndex { get { return WrappedComboBoxEdit.SelectedIndex; } set {WrappedComboBoxEdit.SelectedIndex = value; } }            
    }

    /// <summary>
    /// Implements ITypeDescriptorContext and IServiceProvider on the control itself so that it can
    /// be passed to GetStandardValues. Instance reports the current EditValue, GetService supplies
    /// nothing, and OnComponentChanging always allows the change.
    /// </summary>
    class ComboBoxEditEx : DevExpress.XtraEditors.ComboBoxEdit, ITypeDescriptorContext, IServiceProvider
    {
        object ITypeDescriptorContext.Instance
        {
            get { return EditValue; }
        }

        public PropertyDescriptor PropertyDescriptor { get; set; }

        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return true;
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return null;
        }

        public ComboBoxEditEx()
        {

        }

        public override void ShowPopup()
        {
            if (PropertyDescriptor != null)
            {
                // Items are cleared before refilling, so each opening shows only the converter's
                // current values, and a null result leaves the list empty; for a BooleanConverter
                // the list becomes "True" and "False".
                Properties.Items.Clear();
                TypeConverter.StandardValuesCollection values = PropertyDescriptor.Converter.GetStandardValues(this);

                if (values != null)
                {
                    foreach (object v in values)
                    {
                        // Display strings are used whenever the converter can produce them;
                        // otherwise the raw values are added.
                        if (PropertyDescriptor.Converter.CanConvertTo(typeof(string)))
                        {
                            Properties.Items.Add(PropertyDescriptor.Converter.ConvertToString(v));
                        }
                        else
                        {
                            Properties.Items.Add(v);
                        }
                    }
                }
            }

            base.ShowPopup();
        }

        IContainer ITypeDescriptorContext.Container
        {
            get { return Container; }
        }
    }
}
