using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace LanteNor.Units.UIDesign
{
    /// <summary>
    /// Ítem para agregar un grupo de unidades
    /// </summary>
    internal class UIAddGroupeUnitesEditor : UITypeEditor 
    {
        /// <summary>
        /// Forma de edición representada en modal
        /// </summary>
        /// <param name="context">Contexto dentro del cual un objeto</param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style gives the grid an ellipsis button that opens the selection dialog.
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
            if (provider != null)
            {
                IWindowsFormsEditorService wfe = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (wfe != null)
                {
                    // Every unit declared in UnitFactory is offered, with None preselected and
                    // multiple selection allowed.
                    CollectionItemSelectionDialog cisd = new CollectionItemSelectionDialog(UnitFactory.Instance.GetAllUnits().GetEnumerator(), UnitFactory.None, true);  
                    if (wfe.ShowDialog(cisd) == DialogResult.Cancel)
                    {
                        cisd.Dispose();
                        return value;
                    }
                    // A fresh group named "new" is built on every confirmed edit, so the previous value is
                    // always replaced and never merged into.
                    UnitCollection unitCollection = new UnitCollection("new");
                    
                    // Each selected item is cast to DefaultUnitOfMeasurement; an item of any other
                    // type throws here.
                    foreach (DefaultUnitOfMeasurement unit in cisd.SelectedItems)
                    {                        
                        unitCollection.Add(unit);
                    }
                    cisd.Dispose();
                    value = unitCollection;
                }
            }                   
            return value;
        }
    }
}
