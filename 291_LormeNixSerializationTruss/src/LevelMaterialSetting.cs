/*
 * Groups one named setting for a level: the level type, default bracing material and consider-list
 * IDs, a bracing fixity token, an entity type ID, a list of truss lumber defaults and a set of
 * persisted property flags. The constructor assigns each argument directly and keeps the caller's
 * lumber defaults list rather than a copy, so changes to that list are shared.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    

	public sealed class LevelMaterialSetting
	{
        public LevelTypeEnum? LevelType { get; set; }
		public Guid? DefaultBracingMaterialID { get; set; }
		public Guid? DefaultBracingConsiderListID { get; set; }
		public FixityToken DefaultBracingFixityToken { get; set; }
		public Guid? EntityTypeId { get; set; }
		public List<TrussLumberDefaultsSerializedFields> TrussLumberDefaultsFields { get; set; }
		/// <summary>
		/// SettingFlags is nullable, so null is distinct from any flags value.
		/// </summary>
		public PersistedPropertiesFlags? SettingFlags { get; set; }
		/// <summary>
		/// SettingName is a free string, and nothing here requires it to be unique or non-empty.
		/// </summary>
		public string SettingName { get; set; }

		public LevelMaterialSetting() { }
        public LevelMaterialSetting(LevelTypeEnum? levelType, Guid? defaultBracingMaterialID, Guid? defaultBracingConsiderListID, FixityToken defaultBracingFixityToken, Guid? entityTypeId, List<TrussLumberDefaultsSerializedFields> trussLumberDefaultsFields, PersistedPropertiesFlags? settingFlags, string settingName)
		{
            this.LevelType = levelType;
			this.DefaultBracingMaterialID = defaultBracingMaterialID;
			this.DefaultBracingConsiderListID = defaultBracingConsiderListID;
			this.DefaultBracingFixityToken = defaultBracingFixityToken;
			this.EntityTypeId = entityTypeId;
			this.TrussLumberDefaultsFields = trussLumberDefaultsFields;
			this.SettingFlags = settingFlags;
			this.SettingName = settingName;
		}
	}


}
