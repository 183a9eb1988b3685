using LormeNix.BuilderProducts.Connectors.API.Dialogs.ScheduleSelector;
using Daldaren.Interfaces.Properties.Connectors;
using Daldaren.Shared.Properties.Connectors;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.Properties.Connectors
{
  /// <summary>
  /// The converter and editor attributes make property grids show this picker as text with a
  /// drop-down selector.
  /// </summary>
  [TypeConverter(typeof(ScheduleConnectorConverter))]
  [Editor(typeof(ScheuldPickerEditor), typeof(UITypeEditor))]
  [UIAutoTypeEditor(false)]
  public class ScheduleConnectorPicker : StringPicker
  {
    #region private members

    private readonly ScheduleSelectorOptions _scheduleOptions;
    private readonly ScheduleConnectorData _scheduleData;

    #endregion private members

    #region public properties
    /// <summary>
    /// A serializable data set that contains the schedule options.
    /// </summary>
    public ScheduleSelectorOptions ScheduleOptions => _scheduleOptions;

    /// <summary>
    /// A serializable data set that contains te connector design specific schedule information
    /// for the design in the solution list.
    /// </summary>
    public ScheduleConnectorData ScheduleData => _scheduleData;

    #endregion public properties

    #region Constructors

    /// <summary>
    /// Constructor for the picker object.
    /// </summary>
    /// <param name="scheduleData">
    /// A serializable data set that contains te connector design specific schedule information
    /// for the design in the solution list.
    /// </param>
    public ScheduleConnectorPicker(ScheduleConnectorData scheduleData)
    {
      // The reference is stored, not copied, so changes to the data object show through this
      // picker.
      _scheduleData = scheduleData;
    }
    /// <summary>
    /// Copy shares the same schedule data object and leaves the options field unset.
    /// </summary>
    public ScheduleConnectorPicker(ScheduleConnectorPicker copyPicker)
    {
      _scheduleData = copyPicker.ScheduleData;

    }
    #endregion Constructors
  }

  #region ScheuldPickerEditor

  /// <summary>
  /// Drop-down editor for the schedule connector picker.
  /// </summary>
  public class ScheuldPickerEditor : UITypeEditor
  {
    #region Public functions
    /// <summary>
    /// Member of the UITypeEditor used by the outer view
    /// </summary>
    /// <param name="context"></param>
    /// <param name="provider"></param>
    /// <param name="value"></param>
    /// <returns></returns>

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      // Values that are not this picker type pass through unchanged.
      var picker = value as ScheduleConnectorPicker;

      if (picker != null)
      {
        var winEditService = provider.GetService(typeof(IWindowsFormsEditorService)) as 
          IWindowsFormsEditorService;
        // Without an editor service, such as outside a property grid, the value is returned
        // unedited.
        if (winEditService != null)
        {
          using (var selectionList = new ScheduleConnectorPickerControl(picker.Contents, picker.CurrentIndex, winEditService , picker.ScheduleData))
          {
            // DropDownControl blocks until the drop-down closes, so the lines below read the final
            // selection.
            winEditService.DropDownControl(selectionList);
            // A new picker is built from the control's data instead of changing the old one, so
            // the property grid sees a changed value and stores it.
            picker = new ScheduleConnectorPicker(selectionList.ScheduleData);
            // The chosen string becomes the only entry of the new picker, and its index becomes
            // the current one.
            picker.CurrentIndex = picker.Contents.Add(new StringPickerNode(selectionList.SelectedString, selectionList.ScheduleData));

            var schedSelectOptions = picker.CurrentData as ScheduleSelectorOptions;
            if (schedSelectOptions != null)
            {
              selectionList.SelectedConnectorMaterialId = schedSelectOptions.SelectedProductId.Value;
            }
          }
        }
      }
      return picker;
    }

    /// <summary>
    /// Member of the UITypeEditor
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }
    #endregion Public functions
  }
  #endregion ScheuldPickerEditor
}
