/*
 * Holds a named group of alignment options for webs, splices, chord materials and heels, plus
 * persistence flags and a uniqueness flag, and takes part in custom serialization through
 * ISerializable. Both constructors start from the Initialize defaults. The serialization
 * constructor then restores fields through SerializationHelper.SetFields and upgrades data whose
 * stored version differs from the current one. Writing goes through
 * SerializationHelper.GetFieldData, which pairs with SetFields on reading.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using static LormeNix.DisplayProperties.YesNoAsNeeded;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Information
{
   /// <summary>
   /// Summary description for MasterVariantSettings.
   /// </summary>
   [Serializable]
   public class MasterVariantSettings : ISettingsPluginProperties, IPersistedProperties, ICloneable, ISerializable
   {
      #region	storage
      // Member variables.
      private bool _alignWebs;
      private YesNoAsNeededValue _alignSplicesOption;
      private bool _alignChordMaterials;
      private PersistedPropertiesFlags _settingFlags;
      private string _settingName; // Name of this setting
      private bool _alignHeels;
      private bool unique;
      #endregion	

      #region ISettingsPluginProperties members
      public bool Unique
      {
         get { return unique; }
         set { unique = value; }
      }
      #endregion

      #region IPersistedProperties members
      public bool AlignWebs
      {
         get { return _alignWebs; }
         set { _alignWebs = value; }
      }
      public YesNoAsNeededValue AlignSplices
      {
         get { return _alignSplicesOption; }
         set { _alignSplicesOption = value; }
      }
      public bool AlignChordMaterials
      {
         get { return _alignChordMaterials; }
         set { _alignChordMaterials = value; }
      }

      public bool AlignHeels
      {
         get { return _alignHeels; }
         set { _alignHeels = value; }
      }

      public PersistedPropertiesFlags SettingFlags
      {
         get { return _settingFlags; }
         set { _settingFlags = value; }
      }
      public string SettingName
      {
         get { return _settingName; }
         set { _settingName = value; }
      }
      #endregion //IPersistedProperties members

      #region Construction / destruction
      public MasterVariantSettings()
      {
         Initialize();
         version = currentVersion;
      }
      #endregion

      #region ISerializable members
      public MasterVariantSettings(SerializationInfo info, StreamingContext context)
      {
         Initialize();

         SerializationHelper.SetFields(this, info, context);

         // Initialize never touches version, so it is zero unless a value is restored into it, and
         // any value other than 1 is treated as older data. That data is read as a bool under the
         // key _alignSplices, mapped to Yes or No, and the setting is marked unique; GetValue
         // throws SerializationException if that key is absent.
         if (version != currentVersion)
         {
            // Deal with the new version.
            _alignSplicesOption = (bool)info.GetValue("_alignSplices", typeof(bool)) ? YesNoAsNeededValue.Yes : YesNoAsNeededValue.No;
            unique = true;

            version = currentVersion;
         }
      }
      #endregion //ISerializable members

      #region	implementation
      /// <summary>
      /// Initializes the <see cref="MasterVariantSettings"/> instace.
      /// </summary>
      public virtual void Initialize()
      {
         _alignWebs = true;
         _alignSplicesOption = YesNoAsNeededValue.Yes;
         _settingFlags = default(PersistedPropertiesFlags);
         _settingName = string.Empty;
         unique = false;
         // AlignChordMaterials is not set here, so it starts false on a new instance and keeps its
         // previous value when Initialize is called again.
         _alignHeels = true;
      }
      #endregion
      /// <summary>
      /// Shallow copy of every field, including version.
      /// </summary>
      public virtual object Clone()
      {
         return this.MemberwiseClone();
      }

      /// <summary>
      /// Copies AlignWebs, AlignSplices, SettingFlags, SettingName, Unique and AlignHeels; other
      /// fields keep this instance's values.
      /// </summary>
      public virtual void Copy(MasterVariantSettings from)
      {
         if (from == null) return;
         if (ReferenceEquals(this, from))
            return;

         AlignWebs = from.AlignWebs;
         AlignSplices = from.AlignSplices;
         SettingFlags = from.SettingFlags;
         SettingName = from.SettingName;
         Unique = from.Unique;
         AlignHeels = from.AlignHeels;
      }

      #region ISerializable members
      void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
      {
         SerializationHelper.GetFieldData(this, info, context);
      }
      #endregion
      private const sbyte currentVersion = 1;
      private sbyte version;
   }
}
