using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace LanteNor.Units.UIDesign
{
    /// <summary>
    /// Ítem de lista editable
    /// </summary>
    internal class UIListEditableEditor : UITypeEditor
    {
        /// <summary>
        /// Forma de edición representada en modal
        /// </summary>
        /// <param name="context">Contexto dentro del cual un objeto</param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the property grid show an ellipsis button that opens a dialog
            // rather than a drop-down.
            return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// Manejo del editor de valor 
        /// </summary>
        /// <param name="context">Contexto dentro del cual un objeto</param>
        /// <param name="provider">Prorviene de</param>
        /// <param name="value">Valor</param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a provider or an editor service there is no way to show the dialog, so the
            // value comes back unchanged.
            if (provider != null)
            {
                IWindowsFormsEditorService wfe = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (wfe != null)
                {
                    // The edited object must implement IListEditable; any other instance leaves
                    // item null and the next line throws.
                    IListEditable item = context.Instance as IListEditable;
                    // The dialog lists the item's parent collection with the current value
                    // preselected, in single selection mode.
                    CollectionItemSelectionDialog cisd = new CollectionItemSelectionDialog(item.ParentCollection, value, false);  
        
                    // The selection becomes the new value only when the dialog is accepted.
                    if (wfe.ShowDialog(cisd) == DialogResult.OK)
                        value = cisd.SelectedItem;

                    cisd.Dispose();
                }
            }
            return value;
        }
    }
}
