namespace Daldaren.Interfaces
{
    /// <summary>
    /// A property the user changed in a property grid: its display name and category, the type
    /// name of the display properties that hold it (null when none was found), and its new value.
    /// </summary>
    public delegate void GridPropertyValueChangedDelegate(string propertyName, string category, string containerTypeName, object value);

    public partial interface IAppPortal
    {
        /// <summary>
        /// Raises PropertyValueChanged for a property the user changed (part 020's modeless
        /// property grid raises each change before building its undoable command).
        /// </summary>
        void RaisePropertyValueChanged(string propertyName, string category, string containerTypeName, object value);

        /// <summary>
        /// Raised for each property the user changes in a property grid (a macro being recorded
        /// listens).
        /// </summary>
        event GridPropertyValueChangedDelegate PropertyValueChanged;
    }
}
