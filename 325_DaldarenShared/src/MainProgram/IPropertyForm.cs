using LormeNix.DisplayProperties;

namespace Daldaren.Shared
{
    /// <summary>
    /// A modeless dialog that edits display properties (the main window's pop-up dialog of a
    /// command step): the properties it shows, which a step may swap for another object of the same
    /// type, and a refresh of its controls from them.
    /// </summary>
    public interface IPropertyForm
    {
        DisplayPropertiesBase AttachedDisplayProperties { get; set; }

        void RefreshAllControls();
    }
}

namespace Daldaren.Shared.DesignedDialogs
{
    using LormeNix.DisplayProperties;

    public partial class DialogFormBase : IPropertyForm
    {
        /// <summary>
        /// Attaching other properties binds the dialog's controls to them and shows their values.
        /// </summary>
        DisplayPropertiesBase IPropertyForm.AttachedDisplayProperties
        {
            get { return containedDisplayProperties; }
            set
            {
                containedDisplayProperties = value;
                AttachControlsToProperties();
                RefreshAllControls();
            }
        }
    }
}
