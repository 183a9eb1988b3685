namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// A grid row of a user-defined material, which also shows the values of the properties the
    /// user declared, by field name.
    /// </summary>
    public abstract class UserDefinedDisplayItem : MaterialDisplayHandle
    {
        /// <summary>
        /// The declared value with the field name, or an empty string.
        /// </summary>
        public string this[string fieldName]
        {
            get
            {
                PropertyValueHandle value = ((UserDefinedMaterialHandle)Material).Properties.Find(fieldName);
                return value == null ? string.Empty : value.Value;
            }
        }

        protected UserDefinedDisplayItem(UserDefinedMaterialHandle userDefinedMaterial, bool useOriginalName)
            : base(userDefinedMaterial, useOriginalName)
        {
        }
    }
}
