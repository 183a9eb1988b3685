using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Represents the method that will handle events raised by
    /// the the LormeNixDevExSelectionChangedEventArgs events.
    /// </summary>
    public delegate void LormeNixDevExSelectionChangedEventHandler(object sender, LormeNixDevExSelectionChangedEventArgs e);

    
}
