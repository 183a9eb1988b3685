// The view setting part 020's views read as a command step fills the properties pane: whether the
// pane's favourite button is offered for the next grid shown (written from that caller; no part
// declares it).
namespace LormeNix.DisplayProperties
{
    public partial class ViewProperties
    {
        /// <summary>
        /// Whether the properties pane offers its favourite button with the next grid it shows (a
        /// command in its design phase sets it; the view reads it once and clears it).
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsFavoriteButtonActive { get; set; }
    }
}
