/*
 * A modal property-grid editor that lets the user replace an IInventoryMaterial value with a
 * connector material. EditValue gets a fresh list from FramingConnectorListProvider, marks the
 * current material as selected, and flags the list as merged when several objects are being
 * edited. DisplayMaterialSelectionControl then hosts an AdvancedFramingConnectorListControl in a
 * sizable dialog. After the dialog closes, GetSelectedMaterial maps the accepted list item back to
 * a material. If the editor service is missing, the list is empty or nothing is accepted,
 * EditValue returns the original value unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.UI;

namespace Daldaren.Shared.Properties.Pickers.ConnectorList_Picker.FramingConnectorList_Picker
{
    /// <summary>
    /// Implements an editor for the framing connector picker.
    /// </summary>
    public class FramingConnectorListEditor : UITypeEditor
    {
        public FramingConnectorListEditor()
        {
        }
        
        
        /// <summary>
        /// Displays the compount list selection dialog box.
        /// </summary>
        /// <param name="context">.</param>
        /// <param name="sp">.</param>
        /// <param name="value">.</param>
        /// <returns>Returns the edited value.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider sp, object value)
        {
            // When the host offers no editor service, GetService returns null, the cast gives
            // null, and the value is returned as it was.
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)sp.GetService(typeof(IWindowsFormsEditorService));

            if (edSvc != null)
            {
                FramingConnectorList framingMateralsList = FramingConnectorListProvider.AccessInstance();

            if (framingMateralsList != null && framingMateralsList.Count > 0)
                {                    
                    // context.Instance is an ICollection when several objects are selected in the
                    // grid. A single object that is not a collection gives null here.
                    ICollection objectItems = context.Instance as ICollection;

                    // A value that is not a material leaves SelectedMaterial null, because each
                    // provider call returns a new list.
                    if (value is IInventoryMaterial)
                    {
                        framingMateralsList.SelectedMaterial = value as IInventoryMaterial;
                    }

                    // For example, with three objects selected in the grid the collection count is
                    // 3, so the list is marked merged. A single object leaves IsMerged false.
                    if (objectItems != null && objectItems.Count >= 2)
                    {
                        framingMateralsList.IsMerged = true;
                    }

                    IInventoryMaterial material = this.DisplayMaterialSelectionControl(framingMateralsList, edSvc);
                    // A null result, from a cancel or an item that resolved to nothing, falls
                    // through and returns the original value.
                    if (material != null)
                    {
                        return material;
                    }
                }
            }

            return value;
        }
        
        private IInventoryMaterial? DisplayMaterialSelectionControl(FramingConnectorList materialList, IWindowsFormsEditorService edSvc)
        {
            IInventoryMaterial? displayMaterial = null;

            if (materialList != null && materialList.Count > 0)
            {
                // The provider is assigned through an object initializer, which runs after the
                // control's constructor. So the constructor's first filter pass runs before the
                // list view has this provider.
                AdvancedFramingConnectorListControl control = this.CreateAdvancedFramingConnectorListControl(materialList);

                control.MultiContentListViewControl.SetDefaultSort(SortOrder.Ascending, 0);
                using Form dropDownForm = new Form();
                dropDownForm.Text = "Select Framing Connector";
                dropDownForm.StartPosition = FormStartPosition.CenterParent;
                dropDownForm.Size = new Size(1024, 768);
                dropDownForm.MinimumSize = new Size(400, 300);
                dropDownForm.FormBorderStyle = FormBorderStyle.Sizable;
                dropDownForm.MinimizeBox = false;
                dropDownForm.MaximizeBox = false;
                control.Dock = DockStyle.Fill;
                dropDownForm.Controls.Add(control);

                // ShowDialog blocks until the form closes, normally from the control's
                // ResultComplete handler, and only then are the result flag and the selection
                // read. The using declaration disposes the form, and with it the control, when the
                // method returns.
                edSvc.ShowDialog(dropDownForm);
                // Both checks are needed, because an accepted result with no selected item would
                // have nothing to map.
                if (control.MultiContentListViewControl.ResultAccepted && control.MultiContentListViewControl.SelectedItem != null)
                {
                    displayMaterial = this.GetSelectedMaterial(materialList, control.MultiContentListViewControl.SelectedItem);
                }
            }

            return displayMaterial;
        }

        private IInventoryMaterial? GetSelectedMaterial(FramingConnectorList materialList, IMultiContentItem selectedItem)
        {
            IInventoryMaterial? material = null;

            // The Tag is used first. The name lookup is only a fallback for items without a
            // material Tag: it returns the first material with exactly that name, or null if none
            // matches.
            if (selectedItem is MultiContentItem multiContentItem && multiContentItem.Tag is IInventoryMaterial)
            {
                material = multiContentItem.Tag as IInventoryMaterial;

            }
            else
            {
                string materialName = selectedItem.DisplayName;
                material = materialList.FirstOrDefault(m => m.Name == materialName);
            }

            return material;
        }
        
        private AdvancedFramingConnectorListControl CreateAdvancedFramingConnectorListControl(IFramingConnectorList materialList)
        {
            return new AdvancedFramingConnectorListControl
            {
                MultiContentListViewControl =
                {
                    MultiContentProvider = new MultiContentFramingConnectorListProvider(materialList)
                }
            };
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the property grid show a button that opens EditValue, rather than a
            // drop-down.
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Gets a value that determines whether the dropdown control is resizable.
        /// </summary>
        public override bool IsDropDownResizable
        {
            get
            {
                return true;
            }
        }
    }
}
