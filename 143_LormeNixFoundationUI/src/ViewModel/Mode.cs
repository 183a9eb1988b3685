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
        // The modes they name that have none above; appended.
        Delete = 6,
        MasterDetail = 7,
        Full,
        Limited,
        Modification,
    };
}
