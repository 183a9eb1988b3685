namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Models an individual controlling setting descriptor.
    /// </summary>
    public class ControllingSettingDescriptor
    {
        #region Fields

        string _name;
        string _category;

        #endregion


        #region Properties

        /// <summary>
        /// Gets the name of the setting.
        /// </summary>
        public string SettingName { get { return _name; } }

        /// <summary>
        /// Gets the category of the setting.
        /// </summary>
        public string SettingCategory { get { return _category; } }

        #endregion


        /// <summary>
        /// Both values are stored as given, with no null or empty check, and neither can change
        /// after construction.
        /// </summary>
        public ControllingSettingDescriptor(string name, string category)
        {
            _name = name;
            _category = category;
        }
    }
}
