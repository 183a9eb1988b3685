namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Base class for items in an inventory which are specified though user-defined text or images
	/// </summary>
	public abstract class UserDefinedInventoryItem : InventoryHandle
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
				// Material must be a UserDefinedMaterialHandle, as in the color inventory indexer,
				// or this cast throws InvalidCastException.
				PropertyValueHandle propertyValueHandle = ((UserDefinedMaterialHandle)Material).Properties.Find(fieldName);
				// Absent properties map to an empty string rather than null, matching the color
				// inventory indexer.
				if (propertyValueHandle == null)
				{
					return string.Empty;
				}
				return propertyValueHandle.Value;
			}
		}

		/// <summary>
		/// Creates an instance of UserDefinedInventoryItem.
		/// </summary>
		/// <param name="userDefinedMaterial">The UserDefinedMaterial object that serves as the Material object for this handle.</param>
		/// <param name="inInventory">Indicates whether this handle is in-inventory (true) or on order (false).</param>
		public UserDefinedInventoryItem(UserDefinedMaterialHandle userDefinedMaterial, bool inInventory)
			: base(userDefinedMaterial, inInventory)
		{
		}
	}
}
