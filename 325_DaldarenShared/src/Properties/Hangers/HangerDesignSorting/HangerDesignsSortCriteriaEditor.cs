/*
 * Property grid editor that opens a modal sort form for a hanger sort criteria picker and returns
 * a new picker when the user confirms.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting
{
  public class HangerDesignsSortCriteriaEditor : UITypeEditor
  {

    public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
    {
      IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
      if (editorService == null)
      {
        // Without the Windows Forms editor service no dialog can be shown, so the value is
        // returned unchanged.
        return value;
      }
      var sortForm = new HangerDesignSortForm(((HangerDesignsSortCriteriaPicker)value).SelectedCategorys);
      if (editorService.ShowDialog(sortForm) == System.Windows.Forms.DialogResult.OK)
      {
        return new HangerDesignsSortCriteriaPicker(sortForm.SelectedCategory);
      }

      // Any result other than OK, such as Cancel, keeps the original picker.
      return value;
    }
    public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal;
    }
  }

}
