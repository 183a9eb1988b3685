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
    };
}
