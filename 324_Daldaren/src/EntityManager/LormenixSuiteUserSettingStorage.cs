using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Daldaren.Interfaces;
using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The user's stored settings of one data category (part 185 loads the management program's
    /// settings with it): a category storage holds item storages, one per display settings type,
    /// each kept as the binary-serialized setting in a file of the user's application data folder
    /// (LormeNix\&lt;category&gt;\&lt;type name&gt;_&lt;setting id&gt;.setting).
    /// </summary>
    public class LormenixSuiteUserSettingStorage
    {
        private readonly List<LormenixSuiteUserSettingStorage> items = new List<LormenixSuiteUserSettingStorage>();
        private readonly string typeName;
        private readonly Guid settingId;
        private PropertiesBase loaded;

        /// <summary>
        /// The storage of a whole category; its settings are the items added to it.
        /// </summary>
        public LormenixSuiteUserSettingStorage(DataCategory category)
        {
            Category = category;
        }

        /// <summary>
        /// The storage of one stored setting: the display settings type (by its full name) and
        /// the setting's storage ID.
        /// </summary>
        public LormenixSuiteUserSettingStorage(string typeName, Guid settingId, DataCategory category)
            : this(category)
        {
            this.typeName = typeName;
            this.settingId = settingId;
        }

        public DataCategory Category { get; }

        private string Folder
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LormeNix", Category.ToString());
            }
        }

        private string FilePath
        {
            get { return Path.Combine(Folder, typeName + "_" + settingId.ToString() + ".setting"); }
        }

        public void AddItem(LormenixSuiteUserSettingStorage item)
        {
            items.Add(item);
        }

        /// <summary>
        /// Reads this storage's setting (when it is one) and those of its items from their files;
        /// a setting with no file, or one that cannot be read, stays not loaded.
        /// </summary>
        public void LoadData()
        {
            loaded = null;
            if (typeName != null && File.Exists(FilePath))
            {
                try
                {
                    using (FileStream stream = File.OpenRead(FilePath))
                        loaded = new BinaryFormatter().Deserialize(stream) as PropertiesBase;
                }
                catch (Exception e) when (e is IOException || e is System.Runtime.Serialization.SerializationException)
                {
                    loaded = null;
                }
            }
            foreach (LormenixSuiteUserSettingStorage item in items)
                item.LoadData();
        }

        /// <summary>
        /// Writes the setting as this storage's (binary-serialized, to its file); what LoadData
        /// reads back.
        /// </summary>
        public void SaveData(PropertiesBase setting)
        {
            Directory.CreateDirectory(Folder);
            using (FileStream stream = File.Create(FilePath))
                new BinaryFormatter().Serialize(stream, setting);
            loaded = setting;
        }

        /// <summary>
        /// The loaded settings of this storage and all its items, in one flat list, each as a
        /// scheme named after its type and carrying the display settings type it is for.
        /// </summary>
        public IEnumerable<IDisplaySettingActivation> GetCollapsedDataList()
        {
            var list = new List<IDisplaySettingActivation>();
            if (loaded != null)
            {
                Type schemeType = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(assembly => assembly.GetType(typeName, false))
                    .FirstOrDefault(type => type != null);
                list.Add(new Scheme(typeName, loaded) { SchemeType = schemeType });
            }
            foreach (LormenixSuiteUserSettingStorage item in items)
                list.AddRange(item.GetCollapsedDataList());
            return list;
        }
    }
}
