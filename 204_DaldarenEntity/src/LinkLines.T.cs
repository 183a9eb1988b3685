namespace Daldaren.Entity
{
    /// <summary>
    /// The sides of a custom component template's single member that other template members link
    /// to: its bottom, top, left and right (a horizontal mirror swaps left and right). Numbered
    /// from 0 in declaration order.
    /// </summary>
    public enum SingleMemberLinkLines
    {
        Bottom = 0,
        Top,
        Left,
        Right
    }
}
