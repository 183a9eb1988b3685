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
        // The names the materials screens (part 067) use for a screen that adds a new item.
        Add = AddNew,
        CreateNew = AddNew,
    };
}
