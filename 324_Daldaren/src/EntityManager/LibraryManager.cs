using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Daldaren.Configuration;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.SuiteHelpers;
using LormeNix.Common;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The organizations' libraries of settings: the setting instance of each display settings type per
    /// organization, kept as a file in the organization's library folder beside the program
    /// (Libraries\&lt;organization id&gt;) and cached once read. Jobs reach their facility's
    /// library through an accessor; the library manager dialog shows the current organization's.
    /// </summary>
    public static partial class LibraryManager
    {
        private static readonly Dictionary<Guid, LibraryData> libraries = new Dictionary<Guid, LibraryData>();
        private static IOrganization currentOrganization;

        /// <summary>
        /// The organization whose library the dialog edits: the last job's facility, else the root.
        /// </summary>
        private static IOrganization CurrentOrganization
        {
            get { return currentOrganization ?? Facilities.RootOrganization; }
        }

        private static LibraryData LibrarySettings
        {
            get { return GetLibrary(CurrentOrganization.Id); }
        }

        private static LibraryData GetLibrary(Guid organizationId)
        {
            lock (libraries)
            {
                if (!libraries.TryGetValue(organizationId, out LibraryData library))
                {
                    library = new LibraryData(Path.Combine(ConfigPathInfo.ProgramPath, "Libraries", organizationId.ToString()));
                    libraries.Add(organizationId, library);
                }
                return library;
            }
        }

        /// <summary>
        /// Drops the libraries of every organization but the current one, whose entries are read
        /// again from their files when next asked for (those not loaded).
        /// </summary>
        private static void FlushLibraryCaches()
        {
            Guid current = CurrentOrganization.Id;
            lock (libraries)
            {
                foreach (Guid id in libraries.Keys.Where(id => id != current).ToList())
                    libraries.Remove(id);
            }
        }

        public static ILibrarySettingsAccessor CreateLibrarySettingsAccessor(IJob job)
        {
            return CreateLibrarySettingsAccessor(job.FacilityID);
        }

        public static ILibrarySettingsAccessor CreateLibrarySettingsAccessor(Guid organizationId)
        {
            return new LibrarySettingsAccessor(GetLibrary(organizationId));
        }

        /// <summary>
        /// Fills the step's modal grid with the settings stored in the library of the job's
        /// facility (of the current organization without a job).
        /// </summary>
        public static void DoLibraryManagerDialog(CommandStep step, IJobPortal jobPortal)
        {
            if (jobPortal?.Job != null)
                currentOrganization = Facilities.GetOrganizationByID(jobPortal.Job.FacilityID);
            IDisplayProperties[] settings = LibrarySettings.LoadAll().ToArray();
            step.ModalGridStyle = new PropertyGridStyleBase("Libraries")
            {
                Properties = CompositeDisplayProperties.Join(settings)
            };
        }

        /// <summary>
        /// The stored settings of one organization, one entry per settings type.
        /// </summary>
        public class LibraryData
        {
            private readonly string folder;

            internal LibraryData(string folder)
            {
                this.folder = folder;
                foreach (string file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*" + LibraryDataStorage.Extension) : new string[0])
                {
                    Type type = Type.GetType(Path.GetFileNameWithoutExtension(file));
                    if (type != null)
                        DataCollection.Add(new LibrarySettingStorage(folder, type));
                }
            }

            private ArrayList DataCollection { get; } = new ArrayList();

            internal LibraryDataStorage Find(Type settingType, bool create)
            {
                lock (DataCollection)
                {
                    LibraryDataStorage storage = DataCollection.Cast<LibraryDataStorage>().FirstOrDefault(item => item.SettingType == settingType);
                    if (storage == null && create)
                    {
                        storage = new LibrarySettingStorage(folder, settingType);
                        DataCollection.Add(storage);
                    }
                    return storage;
                }
            }

            internal IEnumerable<IDisplayProperties> LoadAll()
            {
                LibraryDataStorage[] items;
                lock (DataCollection)
                    items = DataCollection.Cast<LibraryDataStorage>().ToArray();
                return items.Select(item => item.GetDisplaySetting()).OfType<IDisplayProperties>();
            }
        }

        private sealed class LibrarySettingsAccessor : ILibrarySettingsAccessor
        {
            private readonly LibraryData library;

            public LibrarySettingsAccessor(LibraryData library)
            {
                this.library = library;
            }

            public bool CanSaveToLibraries { get; set; }

            public bool CanLoadFromLibraries { get; set; } = true;

            /// <summary>
            /// The setting instance (the base properties) stored in the library for the display
            /// settings type, or null when the library holds none.
            /// </summary>
            public PropertiesBase GetLibrarySetting(Type settingType)
            {
                return library.Find(settingType, false)?.Setting as PropertiesBase;
            }

            public void SaveLibrarySetting(DisplayPropertiesBase propertiesToSave)
            {
                library.Find(propertiesToSave.GetType(), true).Save(propertiesToSave.GetBaseProperties());
            }
        }

        /// <summary>
        /// The favourites lists that the organization's library holds for the kind of library
        /// (by its display type), for a grid; an empty category when it holds none.
        /// </summary>
        public static DisplayLibraryFavoritesCategory GetLibraryFavoriteLists(Type libraryType, Guid organizationId)
        {
            return new DisplayLibraryFavoritesCategory(LibraryFavorites.GetCategory(CreateLibrarySettingsAccessor(organizationId), libraryType));
        }
    }

    /// <summary>
    /// Data read once, when first asked for, and kept until marked not loaded.
    /// </summary>
    public abstract class LoadOnDemand
    {
        private bool loaded;
        private object data;

        protected object Data
        {
            get
            {
                if (!loaded)
                {
                    data = Load();
                    loaded = true;
                }
                return data;
            }
            set
            {
                data = value;
                loaded = true;
            }
        }

        protected abstract object Load();
    }

    /// <summary>
    /// One entry of a library: the stored setting of a settings type.
    /// </summary>
    public abstract class LibraryDataStorage : LoadOnDemand
    {
        internal const string Extension = ".setting";

        protected LibraryDataStorage(string folder, Type settingType)
        {
            SettingType = settingType;
            FilePath = Path.Combine(folder, settingType.FullName + ", " + settingType.Assembly.GetName().Name + Extension);
        }

        public Type SettingType { get; }

        protected string FilePath { get; }

        public object Setting
        {
            get { return Data; }
        }

        public abstract void Save(object setting);

        /// <summary>
        /// The display settings over the stored setting, made by the display type's constructor
        /// that takes it; null when there is none or the type has no such constructor.
        /// </summary>
        public object GetDisplaySetting()
        {
            object setting = Setting;
            if (setting == null || SettingType.GetConstructor(new[] { setting.GetType() }) == null)
                return null;
            return Activator.CreateInstance(SettingType, setting);
        }
    }

    /// <summary>
    /// A library entry kept as the binary-serialized setting in its own file.
    /// </summary>
    public sealed class LibrarySettingStorage : LibraryDataStorage
    {
        public LibrarySettingStorage(string folder, Type settingType) : base(folder, settingType)
        {
        }

        protected override object Load()
        {
            if (!File.Exists(FilePath))
                return null;
            using (FileStream stream = File.OpenRead(FilePath))
                return new BinaryFormatter().Deserialize(stream);
        }

        public override void Save(object setting)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (FileStream stream = File.Create(FilePath))
                new BinaryFormatter().Serialize(stream, setting);
            Data = setting;
        }
    }
}
