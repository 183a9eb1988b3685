using System;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    /// <summary>
    /// Provides the grid cell descriptor (property) for a grouping of mutually exclusive
    /// <see cref="BooleanProperty"/> children.
    /// </summary>
    /// <remarks>Must remain immutable relative to its group name.</remarks>
    [Serializable]
    public sealed class RadioButtonGroup : ContainerProperty<BooleanProperty>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="RadioButtonGroup"/> using the specified id.
        /// </summary>
        /// <param name="id">The user-defined identifier.</param>
        public RadioButtonGroup(int? id = null) : base(id) { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the group name of the radio buttons.
        /// </summary>
        public string GroupName
        {
            // A fresh GUID string is generated for each instance, so distinct groups never share a
            // name. It is assigned once and never changed.
            get { return _groupName; }
        }
        #endregion

        /// <summary>
        /// Holds the value for <see cref="GroupName"/>.
        /// </summary>
        private string _groupName = Guid.NewGuid().ToString();
    }
}
