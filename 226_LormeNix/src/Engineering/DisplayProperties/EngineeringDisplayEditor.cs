using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Reflection;


namespace LormeNix.Engineering.DisplayProperties
{
    /// <summary>
    /// Drop-down property-grid editor that hosts a TControl to edit a reference-type TData and
    /// returns a copy of the result.
    /// </summary>
    public class EngineeringDisplayEditor<TControl, TData> : UITypeEditor
       where TControl : UserControl, IEngineeringUserControl<TData>, new()
       where TData : class, ICloneable
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        //Method that is called to display our custom control
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without the editor service no drop-down opens, and the resolved value is returned
            // unedited.
            IWindowsFormsEditorService edSrv = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            TData data = default(TData);
            TData oldData = default(TData);
            if (value is TData)
            {
                data = (TData)value;
                // oldData is the same reference as data. The control receives it through OldValue
                // and must take its own copy if it edits Data in place.
                oldData = data;
            }
            else if (value != null)
            {
                // For a multi-selection, the value is read through the first descriptor held in
                // the merged descriptor's private "descriptors" field.
                PropertyDescriptor[] pa = context.PropertyDescriptor.GetType().GetField("descriptors", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context.PropertyDescriptor) as PropertyDescriptor[];
                if (pa != null && pa.Length > 0)
                {
                    data = pa[0].GetValue(value) as TData;
                }

                oldData = data;
            }
            else
            {
                data = default(TData);
            }

            // use our custom UserControl to provide the editor user interface
            if (edSrv != null)
            {
                using (TControl control = new TControl())
                {
                    //Assign the data to the control
                    control.Data = data;

                    control.EditorService = edSrv;
                    control.OldValue = oldData;
                    //Initialize the control with any property settings
                    control.Initialize(context);

                    //Open up the control in the standard Property Grid
                    edSrv.DropDownControl(control);

                    // Must run after DropDownControl returns and before Data is read, so that a
                    // cancelled edit can restore the old value. The result is then cloned so the
                    // grid gets a new instance.
                    control.SetOnLeaveFlags();

                    //Fetch the value from the control once it's closed
                    data = control.Data != null ? (TData)control.Data.Clone() : null;

                }
            }

            //Return the value
            return data;
        }

    }
}
