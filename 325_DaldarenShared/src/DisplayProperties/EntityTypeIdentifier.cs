using System;
using LormeNix.EntityTypes;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Names the entity type (group or truss type) that a set of detail settings belongs to: its
	/// name, which follows a rename, its id and its usage.
	/// </summary>
	[Serializable]
	public class EntityTypeIdentifier
	{
		public EntityTypeIdentifier()
		{
			EntityTypeName = string.Empty;
		}

		public EntityTypeIdentifier(string entityTypeName, Guid entityTypeID, EntityTypeUsageCategory typeUsageCategory)
		{
			EntityTypeName = entityTypeName;
			EntityTypeID = entityTypeID;
			TypeUsageCategory = typeUsageCategory;
		}

		public string EntityTypeName { get; set; }

		public Guid EntityTypeID { get; set; }

		public EntityTypeUsageCategory TypeUsageCategory { get; set; }
	}
}
