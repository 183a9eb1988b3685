using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Controls.UI.DragAndDropListView;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Display properties that are edited in a designed dialog of their own (DialogType, a
    /// DialogFormBase that takes them in its constructor).
    /// </summary>
    public interface ISupportDesignedDialog
    {
        Type DialogType { get; }
    }

    /// <summary>
    /// A list of display properties shown as rows of a designed dialog's list, with the rows the
    /// user selected.
    /// </summary>
    public class DisplayPropertiesList : IEnumerable
    {
        private readonly List<IDisplayProperties> _items = new List<IDisplayProperties>();
        private int[] _selectedIndices = new int[0];

        public DisplayPropertiesList()
        {
        }

        public DisplayPropertiesList(DisplayPropertiesList source)
        {
            _items.AddRange(source._items);
            _selectedIndices = (int[])source._selectedIndices.Clone();
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public IDisplayProperties this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(IDisplayProperties item)
        {
            _items.Add(item);
        }

        public void Clear()
        {
            _items.Clear();
            _selectedIndices = new int[0];
        }

        /// <summary>
        /// The indices of the selected rows (those past the end are dropped).
        /// </summary>
        public int[] SelectedIndices
        {
            get { return _selectedIndices; }
            set { _selectedIndices = (value ?? new int[0]).Where(i => i >= 0 && i < _items.Count).ToArray(); }
        }

        public object[] SelectedItems
        {
            get { return _selectedIndices.Select(i => (object)_items[i]).ToArray(); }
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}

namespace Daldaren.Shared.DesignedDialogs
{
    /// <summary>
    /// A dialog that edits display properties (AttachedDisplayProperties) through controls bound to
    /// them: lists to list-valued properties (by name), action buttons to the properties' actions
    /// (by name). OK accepts, Cancel declines; the controls are refreshed from the properties when
    /// the dialog opens and after each action.
    /// </summary>
    public partial class DialogFormBase : Form
    {
        protected DisplayPropertiesBase containedDisplayProperties;
        protected Button okButton;
        protected Button cancelButton;
        protected CheckBox checkBox_AutoDisplayDialog;

        public DialogFormBase() : this(null)
        {
        }

        public DialogFormBase(DisplayPropertiesBase dispProps)
        {
            containedDisplayProperties = dispProps;
            okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            checkBox_AutoDisplayDialog = new CheckBox { AutoSize = true, Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Controls.Add(checkBox_AutoDisplayDialog);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Whether the user may resize the dialog.
        /// </summary>
        public bool IsResizeable
        {
            get { return FormBorderStyle == FormBorderStyle.Sizable; }
            set { FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog; }
        }

        /// <summary>
        /// Whether the "show this dialog automatically" check box is shown.
        /// </summary>
        [Browsable(false)]
        public bool AutoDisplayCheckBoxVisibility
        {
            get { return checkBox_AutoDisplayDialog.Visible; }
            set { checkBox_AutoDisplayDialog.Visible = value; }
        }

        [Browsable(false)]
        public DisplayPropertiesBase AttachedDisplayProperties
        {
            get { return containedDisplayProperties; }
        }

        /// <summary>
        /// Binds the dialog's own controls to properties (the derived dialog names them).
        /// </summary>
        public virtual void AttachControlsToProperties()
        {
        }

        public void RefreshAllControls()
        {
            RefreshChildControls(Controls, this);
        }

        /// <summary>
        /// Refreshes the bound controls of coll (the children of dlgCtrl) and theirs in turn.
        /// </summary>
        protected virtual void RefreshChildControls(IEnumerable coll, Control dlgCtrl)
        {
            foreach (Control control in coll)
            {
                DlgControl_ListView listView = control as DlgControl_ListView;
                if (listView != null)
                {
                    listView.RefreshControls();
                    continue;
                }
                DlgControl_ActionButton button = control as DlgControl_ActionButton;
                if (button != null)
                    button.AttachAction(containedDisplayProperties);
                RefreshChildControls(control.Controls, control);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RefreshAllControls();
        }
    }

    /// <summary>
    /// A button that runs the attached properties' action of its name (ActionName), enabled as
    /// the action is.
    /// </summary>
    public class DlgControl_ActionButton : Button
    {
        public string ActionName { get; set; }

        [Browsable(false)]
        public ObjectAction Action { get; private set; }

        internal void AttachAction(DisplayPropertiesBase properties)
        {
            Action = null;
            if (properties == null)
                return;
            foreach (ObjectAction action in properties.Actions)
            {
                if (action.Name == ActionName)
                {
                    Action = action;
                    Enabled = action.Enabled;
                    break;
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            DialogFormBase dialog = FindForm() as DialogFormBase;
            if (Action == null || dialog == null || !Action.Enabled)
                return;
            Action.TriggerEvent(dialog.AttachedDisplayProperties, null, null);
            dialog.RefreshAllControls();
        }
    }

    /// <summary>
    /// A list bound to a list-valued property (AttachedPropertyName, a DisplayPropertiesList) of the
    /// dialog's properties: one row per item (Tag: its index in the list), one column per browsable
    /// property of the items, the list's selected rows selected.
    /// </summary>
    public class DlgControl_ListView : UserControl
    {
        private readonly DragAndDropListView _listView;
        private readonly Label _label;

        public DlgControl_ListView()
        {
            _listView = new DragAndDropListView { Dock = DockStyle.Fill, HideSelection = false, View = View.Details };
            _label = new Label { Dock = DockStyle.Top, AutoSize = true };
            Controls.Add(_listView);
            Controls.Add(_label);
            AllowedToRefresh = true;
        }

        public DragAndDropListView ContainedListView
        {
            get { return _listView; }
        }

        /// <summary>
        /// The name of the bound property of the dialog's display properties.
        /// </summary>
        public string AttachedPropertyName { get; set; }

        /// <summary>
        /// Whether RefreshControls rebuilds the rows (off while the dialog writes the rows back).
        /// </summary>
        public bool AllowedToRefresh { get; set; }

        /// <summary>
        /// Whether the property's display name is shown above the list.
        /// </summary>
        public bool HasLabel
        {
            get { return _label.Visible; }
            set { _label.Visible = value; }
        }

        public EditMask EditBoxMask { get; set; }

        public string ColumnToEdit { get; set; }

        public string ColumnForComboBoxEdit { get; set; }

        public string ColumnToCombineLikeValues { get; set; }

        public string ColumnAssociatedWithRowVisibility { get; set; }

        public ArrayList ColumnValuesAssociatedWithRowVisibility { get; set; }

        /// <summary>
        /// Whether only rows whose ColumnAssociatedWithRowVisibility holds one of
        /// ColumnValuesAssociatedWithRowVisibility are shown.
        /// </summary>
        public bool ShowRowsWithSpecifiedColumnValue { get; set; }

        public bool SuppressRightClick { get; set; }

        /// <summary>
        /// Whether the bound properties are the parent dialog's (else PropertyComponent's).
        /// </summary>
        public bool UseParentDialogFormBase { get; set; }

        public object PropertyComponent { get; set; }

        public bool FullRowSelect
        {
            get { return _listView.FullRowSelect; }
            set { _listView.FullRowSelect = value; }
        }

        public bool GridLines
        {
            get { return _listView.GridLines; }
            set { _listView.GridLines = value; }
        }

        public View View
        {
            get { return _listView.View; }
            set { _listView.View = value; }
        }

        private object BoundComponent
        {
            get
            {
                if (UseParentDialogFormBase || PropertyComponent == null)
                    return (FindForm() as DialogFormBase)?.AttachedDisplayProperties;
                DialogFormBase dialog = PropertyComponent as DialogFormBase;
                return dialog != null ? dialog.AttachedDisplayProperties : PropertyComponent;
            }
        }

        /// <summary>
        /// The bound property, as a type editor's context.
        /// </summary>
        public ITypeDescriptorContext CompatibleTypeDescriptorContext
        {
            get
            {
                object component = BoundComponent;
                if (component == null || string.IsNullOrEmpty(AttachedPropertyName))
                    return null;
                PropertyDescriptor descriptor = TypeDescriptor.GetProperties(component)[AttachedPropertyName];
                return descriptor == null ? null : new BoundPropertyContext(component, descriptor);
            }
        }

        /// <summary>
        /// Rebuilds the columns and rows from the bound list.
        /// </summary>
        public void RefreshControls()
        {
            if (!AllowedToRefresh)
                return;
            ITypeDescriptorContext context = CompatibleTypeDescriptorContext;
            DisplayPropertiesList list = context?.PropertyDescriptor.GetValue(context.Instance) as DisplayPropertiesList;
            _label.Text = context?.PropertyDescriptor.DisplayName ?? string.Empty;
            _listView.BeginUpdate();
            _listView.Items.Clear();
            _listView.Columns.Clear();
            if (list != null && list.Count > 0)
            {
                PropertyDescriptor[] columns = TypeDescriptor.GetProperties(list[0]).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable).ToArray();
                foreach (PropertyDescriptor column in columns)
                    _listView.Columns.Add(column.DisplayName, 100);
                int visibilityColumn = Array.FindIndex(columns, c => c.Name == ColumnAssociatedWithRowVisibility);
                for (int i = 0; i < list.Count; i++)
                {
                    string[] texts = columns.Select(c => Convert.ToString(c.GetValue(list[i]))).ToArray();
                    if (ShowRowsWithSpecifiedColumnValue && visibilityColumn >= 0 && ColumnValuesAssociatedWithRowVisibility != null
                        && !ColumnValuesAssociatedWithRowVisibility.Contains(texts[visibilityColumn]))
                        continue;
                    ListViewItem item = new ListViewItem(texts) { Tag = i };
                    _listView.Items.Add(item);
                    item.Selected = Array.IndexOf(list.SelectedIndices, i) >= 0;
                }
            }
            _listView.EndUpdate();
        }

        private sealed class BoundPropertyContext : ITypeDescriptorContext
        {
            public BoundPropertyContext(object instance, PropertyDescriptor descriptor)
            {
                Instance = instance;
                PropertyDescriptor = descriptor;
            }

            public IContainer Container
            {
                get { return null; }
            }

            public object Instance { get; }

            public PropertyDescriptor PropertyDescriptor { get; }

            public void OnComponentChanged()
            {
            }

            public bool OnComponentChanging()
            {
                return true;
            }

            public object GetService(Type serviceType)
            {
                return null;
            }
        }
    }
}
