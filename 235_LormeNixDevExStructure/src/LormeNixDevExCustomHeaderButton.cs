/*
 * Wraps DevExpress tab header buttons and their collection. Each button wrapper stores itself in
 * its vendor button's Tag, so code that holds only the vendor button can find the LormeNix object.
 * Enum-typed properties convert through ConvertFromDevExpress and ConvertFromLormeNix on every
 * access. Adding a wrapper to the collection unwraps it and adds the vendor button.
 */
using DevExpress.XtraTab.Buttons;
using LormeNix.DevEx.Structure.Enums;
using System.Drawing;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExCustomHeaderButton
    {
        private DevExpress.XtraTab.Buttons.CustomHeaderButton _wrappedCustomHeaderButton;

        internal DevExpress.XtraTab.Buttons.CustomHeaderButton WrappedCustomHeaderButton
        {
            get { return _wrappedCustomHeaderButton; }
        }

        public LormeNixDevExCustomHeaderButton() :this(new CustomHeaderButton())
        {
            
        }

        internal LormeNixDevExCustomHeaderButton(DevExpress.XtraTab.Buttons.CustomHeaderButton button)
        {
            _wrappedCustomHeaderButton = button;
            // Replaces any Tag the passed button already carried.
            _wrappedCustomHeaderButton.Tag = this;
        }

        public LormeNixDevExButtonPredefines Kind
        {
            get { return _wrappedCustomHeaderButton.Kind.ConvertFromDevExpress(); }
            set { _wrappedCustomHeaderButton.Kind = value.ConvertFromLormeNix(); }
        }

        public Image Image
        {
            get { return _wrappedCustomHeaderButton.Image; }
            set { _wrappedCustomHeaderButton.Image = value; }
        }

        public LormeNixDevExImageLocation ImageLocation
        {
            get { return _wrappedCustomHeaderButton.ImageLocation.ConvertFromDevExpress(); }
            set { _wrappedCustomHeaderButton.ImageLocation = value.ConvertFromLormeNix(); }
        }

        public string Caption
        {
            get { return _wrappedCustomHeaderButton.Caption; }
            set { _wrappedCustomHeaderButton.Caption = value; }
        }

        public bool IsEqual(LormeNixDevExCustomHeaderButton compare)
        {
            // Compares the wrapped vendor buttons by reference, so two distinct wrappers around
            // the same vendor button count as equal.
            return _wrappedCustomHeaderButton == compare._wrappedCustomHeaderButton;
        }
    }

    public class LormeNixDevExCustomHeaderButtonCollection
    {
        private CustomHeaderButtonCollection _wrappedCustomHeaderButtonCollection;

        public LormeNixDevExCustomHeaderButtonCollection(CustomHeaderButtonCollection collection)
        {
            _wrappedCustomHeaderButtonCollection = collection;
        }

        public void Add(LormeNixDevExCustomHeaderButton button)
        {
            // Only the vendor button goes into the vendor collection; the wrapper stays reachable
            // through that button's Tag.
            _wrappedCustomHeaderButtonCollection.Add(button.WrappedCustomHeaderButton);
        }
    }
}
