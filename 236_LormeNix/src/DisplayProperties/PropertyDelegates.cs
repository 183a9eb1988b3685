/*
 * Declares the callback signatures for property grid notifications: a selection, a changed
 * container or value, an image update, and a modifier-list change.
 */
using System.Collections.Generic;
using LormeNix.DisplayProperties.Filters;
using System.Windows.Forms;
using LormeNix.DisplayProperties.ImageUpdate;


namespace LormeNix.DisplayProperties {
    /// <summary>
    /// Receives the sender and the DisplayPropertiesBase that became selected.
    /// </summary>
    public delegate void PropertiesSelectedHandler(object sender, DisplayPropertiesBase selectedProperties);
    public delegate void PropertyValueChangedDelegate(IDisplayProperties container);
    public delegate void UpdateImageDelegate(ImageUpdateParameters updateParams);
    public delegate void PropertyValueThatChangedDelegate(PropertyValueChangedEventArgs propertyValueChangedEventArgs);
    /// <summary>
    /// Receives the modifier settings list as updated.
    /// </summary>
    public delegate void PropertyModifierSelectionChangedDelegate(List<IDisplayPropertyModifierSetting> updatedList);
}
