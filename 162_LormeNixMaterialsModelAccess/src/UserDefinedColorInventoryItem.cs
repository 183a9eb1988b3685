namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Base class for items in color inventory specified through user-defined text or images.
	/// </summary>
	public abstract class UserDefinedColorInventoryItem : ColorInventoryHandle
	{
		/// <summary>
		/// Provides direct access to additional properties specific to the the item.
		/// </summary>
		/// <param name="fieldName">The name of the property.</param>
		/// <returns>The value of the named property of the item, or an empty string if it is not found.</returns>
		public string this[string fieldName]
		{
			get
			{
				// Relies on Material being a UserDefinedMaterialHandle; any other material type
				// makes this cast throw InvalidCastException.
				PropertyValueHandle propertyValueHandle = ((UserDefinedMaterialHandle)Material).Properties.Find(fieldName);
				// A missing property yields an empty string, never null, so callers cannot tell a
				// missing property from one whose value is empty.
				if (propertyValueHandle == null)
				{
					return string.Empty;
				}
				return propertyValueHandle.Value;
			}
		}

		/// <summary>
		/// Creates an instance of UserDefinedColorInventoryItem.
		/// </summary>
		/// <param name="userDefinedMaterial">The UserDefinedMaterial object that serves as the Material object for this handle.</param>
		/// <param name="inInventory">Indicates whether this handle is in-inventory (true) or on order (false).</param>
		/// <param name="colorString">Color string</param>
		public UserDefinedColorInventoryItem(UserDefinedMaterialHandle userDefinedMaterial, bool inInventory, string colorString)
			: base(userDefinedMaterial, inInventory, colorString)
		{
		}
	}
}
