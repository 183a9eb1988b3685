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
        Default = None
    };
}
