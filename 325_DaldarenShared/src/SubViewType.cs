namespace Daldaren.Shared
{
    /// <summary>
    /// The part of a view a label was made in (part 204's wall components label their members in the
    /// wall's main elevation, its bottom plate view and plan). One view stands under several names:
    /// the main elevation is the label's default, and the bottom plate view is the wall's bottom plate
    /// view wherever it is shown.
    /// </summary>
    public enum SubViewType
    {
        None,
        Plan,
        BottomPlateView,
    }
}
