using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using LormeNix.DisplayProperties.CalculatorValues;
using LormeNix.DisplayProperties.Controls;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Drop-down editor of the calculator values (distances): lists the type's standard values and
    /// the values the user stored with Memory Store, and gives the property the value picked,
    /// through the property's converter.
    /// </summary>
    public class CalculatorEditor : UITypeEditor
    {
        /// <summary>
        /// The values the user stored, kept for the session.
        /// </summary>
        private static readonly CalculatorUserProperties userProperties = new CalculatorUserProperties();

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ICalculatorValue calculatorValue = value as ICalculatorValue;
            if (calculatorValue == null || context == null || context.PropertyDescriptor == null)
            {
                return value;
            }

            string picked = null;
            bool closed = false;
            CalculatorDropDownList list = new CalculatorDropDownList(userProperties.UserValues, calculatorValue);
            list.StoreValue = new CalculatorDataValue(calculatorValue.InternalValue, calculatorValue.ConvertFromInternalToDisplay(calculatorValue.InternalValue));
            list.OnItemSelected = (sender, item) => picked = calculatorValue.ConvertFromInternalToDisplay(((CalculatorDropDownItem)item).Value);
            list.Closed += (sender, e) => closed = true;
            list.Show(Control.MousePosition);
            while (!closed)
            {
                Application.DoEvents();
            }

            userProperties.UserValues.Clear();
            userProperties.UserValues.AddRange(list.UserDefinedItems);
            return picked == null ? value : context.PropertyDescriptor.Converter.ConvertFrom(context, CultureInfo.CurrentCulture, picked);
        }
    }
}
