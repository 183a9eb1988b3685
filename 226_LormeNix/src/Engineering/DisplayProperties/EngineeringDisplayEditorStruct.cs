using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;


namespace LormeNix.Engineering.DisplayProperties
{
    /// <summary>
    /// Drop-down editor for a value-type TData. The control works on copies, so the edited value is
    /// returned only at the end.
    /// </summary>
    public class EngineeringDisplayEditorStruct<TControl, TData> : UITypeEditor
       where TControl : UserControl, IEngineeringUserControl<TData>, new()
       where TData : struct
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        //Method that is called to display our custom control
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSrv = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            TData data = default(TData);
            // Without the editor service, or when value is not a TData, default(TData) is returned
            // rather than value.
            if (edSrv != null && value is TData)
            {
                data = (TData)value;
                // use our custom UserControl to provide the editor user interface
                using (TControl control = new TControl())
                {
                    //Assign the data to the control
                    control.Data = data;

                    control.EditorService = edSrv;
                    // Because TData is a value type, OldValue holds a separate boxed copy.
                    // SetOnLeaveFlags is not called here, so Data is read as the control leaves
                    // it.
                    control.OldValue = data;

                    //Initialize the control with any property settings
                    control.Initialize(context);
                    //Open up the control in the standard Property Grid
                    edSrv.DropDownControl(control);

                    //Fetch the value from the control once it's closed
                    data = control.Data;
                }
            } 
            //Return the value
            return data;
        }

    }
}
