namespace LormeNix.Foundation.UI.ViewModel
{
    /// <summary>
    /// The state a view model is in: None, View, Edit or AddNew.
    /// </summary>
    public enum Mode
    {
        None,
        View,
        Edit,
        AddNew,
        // A view model whose data may be created but not otherwise changed (part 067's material selector).
        Protected,
        Copy,
        // The names the admin screens (part 135) read for adding and for no mode.
        Add = AddNew,
        ADD = AddNew,
        Create = AddNew,
        New = AddNew,
        InsertMode = AddNew,
        Insert = AddNew,
        INSERT = AddNew,
        Adding = AddNew,
        CreatingNew = AddNew,
        Default = None,
        // Viewing and editing under the names the admin screens (part 135) read.
        Browse = View,
        Viewing = View,
        Display = View,
        Select = View,
        ReadOnly = View,
        Modify = Edit,
        Editing = Edit,
        UPDATE = Edit,
        // The modes they name that have none above; appended.
        Delete = 6,
        MasterDetail = 7,
        Full,
        Limited,
        Modification,
        // Editing under the name the projects screens (part 182) read; appended.
        Editor = Edit,
        // An existing record opened to be edited (the projects screens' model templates, part
        // 182, against AddNew for a new model); appended.
        Existing = Edit
    };
}
