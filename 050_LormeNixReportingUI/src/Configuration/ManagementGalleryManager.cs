using System;
using System.Collections.Generic;
using System.Xml;
using System.Data.SqlTypes;
using System.Text;
using System.Diagnostics;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.UI.Configuration
{
    /// <summary>
    /// This manages persistent pereferences for the management gallery, maps user interface keys to gallery selections.
    /// The map is persisted using the ReportingSettings manager, with an owner type of User. The ReportingSettings
    /// have target type ManagementRibbonSettings.
    /// </summary>
    public class ManagementGalleryManager
    {
        /// <summary>
        /// A map specifying public and private segment to a supplied ribbon key.
        /// </summary>
        private class RibbonSettings
        {
            /// <summary>
            /// Serialised as a RibbonSettings element with a RibbonId attribute holding the key,
            /// plus optional PublicTaskGallery and PrivateTaskGallery child elements holding the
            /// gallery ids.
            /// </summary>
            public const string RootTag = "RibbonSettings";
            private const string _ribbonKeyAttribId = "RibbonId";
            private const string _privateTaskGalleryTag = "PrivateTaskGallery";
            private const string _publicTaskGalleryTag = "PublicTaskGallery";

            private string _key;
            private Guid? _publicTaskGalleryId;
            private Guid? _privateTaskGalleryId;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="key">the unique identifier for this setting</param>
            public RibbonSettings(string key)
            {
                _key = key;
            }

            /// <summary>
            /// Constructor from serialised state 
            /// </summary>
            /// <param name="reader">Serialised state</param>
            public RibbonSettings(XmlReader reader)
            {
                // we want to be pointing to the start element before we do anything else
                Debug.Assert(reader.Depth > 0);
                Debug.Assert(reader.NodeType == XmlNodeType.Element);

                // Starts with no key and no ids. A missing RibbonId attribute leaves the key null,
                // and ReadRibbonInstances then drops this entry.
                _key = null;
                _privateTaskGalleryId = null;
                _publicTaskGalleryId = null;

                //is there an attribute?
                XmlHelper.TryFindSingleAttribute(reader, _ribbonKeyAttribId, ref _key);

                // Reused for both children. A child whose content is not a readable Guid clears
                // that id rather than keeping an earlier value, and a repeated child overwrites
                // the earlier one.
                Guid readId = Guid.Empty;

                // there will be decendents of the ribbon id node if the selection has been saved
                if (!reader.IsEmptyElement)
                {
                    // The loop stops at the first EndElement, which must be this element's own end
                    // tag. The helpers that read or skip a child have to leave the reader past
                    // that child's end tag.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            switch (reader.LocalName)
                            {
                                case _privateTaskGalleryTag:
                                    if (XmlHelper.TryReadGuid(reader, ref readId))
                                    {
                                        _privateTaskGalleryId = readId;
                                    }
                                    else
                                    {
                                        _privateTaskGalleryId = null;
                                    }

                                    break;
                                case _publicTaskGalleryTag:
                                    if (XmlHelper.TryReadGuid(reader, ref readId))
                                    {
                                        _publicTaskGalleryId = readId;
                                    }
                                    else
                                    {
                                        _publicTaskGalleryId = null;
                                    }

                                    break;
                                default:
                                    // Unrecognised children are skipped so reading continues at
                                    // the next sibling.
                                    XmlHelper.SkipXmlElement(reader);
                                    break;
                            }
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement)
                        {
                            // we've reached ourself
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// The ribbon key this setting applies to.
            /// </summary>
            public string Key
            {
                get { return _key; }
            }

            /// <summary>
            /// The preferred public task gallery, if any.
            /// </summary>
            public Guid? PublicTaskGalleryId
            {
                get { return _publicTaskGalleryId; }
                set
                {
                    _publicTaskGalleryId = value;
                }
            }

            /// <summary>
            /// The preferred private task gallery, if any.
            /// </summary>
            public Guid? PrivateTaskGalleryId
            {
                get { return _privateTaskGalleryId; }
                set
                {
                    _privateTaskGalleryId = value;
                }
            }

            /// <summary>
            /// Writes the current state to given writer
            /// </summary>
            /// <param name="writer">The serializer</param>
            public void WriteXml(XmlWriter writer)
            {
                // Nothing is written when both ids are unset, so a key whose preferences were all
                // cleared drops out of the stored XML on the next save.
                if (_publicTaskGalleryId.HasValue || _privateTaskGalleryId.HasValue)
                {
                    writer.WriteStartElement(RootTag);
                    writer.WriteAttributeString(_ribbonKeyAttribId, _key);

                    if (_publicTaskGalleryId.HasValue)
                    {
                        XmlHelper.WriteGuidElement(writer, _publicTaskGalleryTag, _publicTaskGalleryId.Value);
                    }

                    if (_privateTaskGalleryId.HasValue)
                    {
                        XmlHelper.WriteGuidElement(writer, _privateTaskGalleryTag, _privateTaskGalleryId.Value);
                    }

                    writer.WriteEndElement();
                }
            }

            /// <summary>
            /// Debug text.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Example output: "key: (PublicTaskGallery={id}, PrivateTaskGallery={id})". Only
                // the key is returned when neither id is set.
                if (_publicTaskGalleryId.HasValue || _privateTaskGalleryId.HasValue)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(_key);
                    sb.Append(": (");
                    bool addedPub = false;

                    if (_publicTaskGalleryId.HasValue)
                    {
                        sb.Append("PublicTaskGallery={");
                        sb.Append(_publicTaskGalleryId.Value);
                        sb.Append('}');

                        addedPub = true;
                    }

                    if (_privateTaskGalleryId.HasValue)
                    {
                        if (addedPub)
                        {
                            sb.Append(", ");
                        }

                        sb.Append("PrivateTaskGallery={");
                        sb.Append(_privateTaskGalleryId.Value);
                        sb.Append('}');
                    }

                    sb.Append(')');

                    return sb.ToString();
                }

                return _key;
            }
        }

        /// <summary>
        /// The preferences for an individual user.
        /// </summary>
        private class RibbonPreferences
        {
            public const string RootTag = "RibbonPreferences";
            private const string _ribbonInstancesTag = "RibbonInstances";
            private const string _showPopupGalleriesAsListTag = "ShowPopupGalleriesAsList";
            /// <summary>
            /// The default SqlBinary marks preferences that have not been stamped from a stored
            /// row.
            /// </summary>
            private static readonly SqlBinary _emptyTimestamp = new SqlBinary();

            private Guid _userId;
            private Dictionary<string, RibbonSettings> _ribbons;
            private SqlBinary _timeStamp;
            private bool _showPopupGalleriesAsList;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="userId">the ID of the user whose preferences are being described</param>
            public RibbonPreferences(Guid userId)
            {
                _userId = userId;
                _ribbons = new Dictionary<string, RibbonSettings>();
                _timeStamp = _emptyTimestamp;
            }

            /// <summary>
            /// Constructor from serialised state 
            /// </summary>
            /// <param name="userId">The ID of the user to whom this set of preferences belong</param>
            /// <param name="timeStamp">the timeStamp of the settings in the database from which this was loaded.</param>
            /// <param name="reader">Serialised state</param>
            public RibbonPreferences(Guid userId, SqlBinary timeStamp, XmlReader reader) :
                this(userId)
            {
                // This is the timestamp of the row the XML was read from. GetUserPreferences
                // compares it to decide whether the cached copy is stale.
                _timeStamp = timeStamp;
                _showPopupGalleriesAsList = false;

                // we want to be pointing to the start element before we do anything else
                Debug.Assert(reader.Depth >= 0);
                Debug.Assert(reader.NodeType == XmlNodeType.Element);

                // there will be decendents of the ribbon id node if the selection has been saved
                if (!reader.IsEmptyElement)
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.LocalName == _ribbonInstancesTag)
                            {
                                ReadRibbonInstances(reader);
                            }
                            else if (reader.LocalName == _showPopupGalleriesAsListTag)
                            {
                                bool showPopupGalleriesAsList = false;
                                // An unreadable value leaves the flag false.
                                if (XmlHelper.TryReadBool(reader, out showPopupGalleriesAsList))
                                {
                                    _showPopupGalleriesAsList = showPopupGalleriesAsList;
                                }
                            }
                            else
                            {
                                XmlHelper.SkipXmlElement(reader);
                            }
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement)
                        {
                            // we've reached ourself
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// The ID of the user for whom the preferences apply.
            /// </summary>
            public Guid UserId
            {
                get { return _userId; }
            }

            /// <summary>
            /// The timestamp of the settings in the database from which this was loaded.
            /// Used to implement optimistic concurrency.
            /// </summary>
            public SqlBinary TimeStamp
            {
                get { return _timeStamp; }
                set { _timeStamp = value; }
            }

            public bool ShowPopupGalleriesAsList
            {
                get { return _showPopupGalleriesAsList; }

                set { _showPopupGalleriesAsList = value; }
            }

            /// <summary>
            /// Returns ribbon preferences for the specified key, if any.
            /// </summary>
            /// <param name="key">the user interface key identifying the preferences we need</param>
            /// <param name="preferences">The ribbon preferences for the given key if available. Null otherwise.</param>
            /// <returns>True if ribbon preferences are available; False otherwise.</returns>
            public bool TryGetPrefernces(string key, out RibbonSettings preferences)
            {
                // A null or empty key never matches. Whitespace-only keys are never stored, so
                // they never match either.
                if (String.IsNullOrEmpty(key))
                {
                    preferences = null;
                    return false;
                }
                return _ribbons.TryGetValue(key, out preferences);
            }

            /// <summary>
            /// Sets or replaces ribbon preferences for the specified key.
            /// </summary>
            /// <param name="preferences">The RibbonSettings to be set</param>
            public void SetPreferences(RibbonSettings preferences)
            {
                // Entries with a null or whitespace key are ignored, so such an entry is not kept
                // in the dictionary.
                if (preferences != null && !String.IsNullOrWhiteSpace(preferences.Key))
                {
                    _ribbons[preferences.Key] = preferences;
                }
            }

            /// <summary>
            /// Serializes the preferences as XML. Any existing ribbon instance that has no possible meaning
            /// is omitted from tthe serialisation.
            /// </summary>
            /// <returns></returns>
            public string ToXml()
            {
                StringBuilder sb = new StringBuilder();

                // The writer must be disposed before the StringBuilder is read, or buffered output
                // may be missing. With default settings the output starts with an XML declaration.
                using (XmlWriter xw = XmlWriter.Create(sb))
                {
                    xw.WriteStartElement(RootTag);

                    // The RibbonInstances element is written only when some entry exists. Entries
                    // without ids still write nothing inside it.
                    if (_ribbons.Count > 0)
                    {
                        xw.WriteStartElement(_ribbonInstancesTag);

                        foreach (RibbonSettings viewerInstance in _ribbons.Values)
                        {
                            viewerInstance.WriteXml(xw);
                        }

                        xw.WriteEndElement();
                    }

                    XmlHelper.WriteNullableBoolElement(xw, _showPopupGalleriesAsListTag, _showPopupGalleriesAsList);
                    xw.WriteEndElement();
                }

                return sb.ToString();
            }

            /// <summary>
            /// Parses XML.
            /// </summary>
            /// <param name="reader">the reader whose current state should be parsed.</param>
            private void ReadRibbonInstances(XmlReader reader)
            {
                // Each RibbonSettings element is read in turn. One without a key is dropped, and a
                // later duplicate key replaces the earlier entry.
                while (XmlHelper.GetNextNamedElement(reader, RibbonSettings.RootTag))
                {
                    RibbonSettings ribbon = new RibbonSettings(reader);
                    if (!String.IsNullOrWhiteSpace(ribbon.Key))
                    {
                        _ribbons[ribbon.Key] = ribbon;
                    }
                }
            }

            /// <summary>
            /// Debug text.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return String.Format(
                    "User: {0}, {1} preference sets defined",
                    _userId,
                    _ribbons.Count);
            }
        }

        #region Fields

        /// <summary>
        /// The single instance of this class ever created.
        /// </summary>
        static ManagementGalleryManager _instance;

        /// <summary>
        /// A cache of preferences, keyed on user id.
        /// </summary>
        SortedDictionary<Guid, RibbonPreferences> _cachedPreferences;

        #endregion

        #region Properties

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static ManagementGalleryManager Instance
        {
            get
            {
                // Created on first access and then kept in the static field for the life of the
                // process.
                if (_instance == null)
                {
                    _instance = new ManagementGalleryManager();
                }

                return _instance;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Private constructor - ensures only instance is created by static member.
        /// </summary>
        private ManagementGalleryManager()
        {
            // Keyed on user id. Each entry carries the timestamp it was loaded or last saved with.
            _cachedPreferences = new SortedDictionary<Guid, RibbonPreferences>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the preferred galleries for the given user and specified ribbon key. Returned output values
        /// will be null where the user has no preference set.
        /// </summary>
        /// <param name="key">The unique identifier for the required ribbon</param>
        /// <param name="userId">The ID of the user.</param>
        /// <param name="publicGallery">The preferred public gallery if any</param>
        /// <param name="privateGallery">The preferred private gallery if any</param>
        public void GetPreferredTaskGalleries(string key, Guid userId, out ReportingOutputTaskGallery publicGallery, out ReportingOutputTaskGallery privateGallery)
        {
            // Both outputs stay null unless a preference exists for this key; a null or empty key
            // finds none.
            RibbonPreferences userRefs = GetUserPreferences(userId);
            publicGallery = null;
            privateGallery = null;

            RibbonSettings prefs;
            if (userRefs.TryGetPrefernces(key, out prefs))
            {
                // Each id is resolved separately, so one side can be set while the other stays
                // null.
                ReportingOutputTaskGalleryManagerBC galManager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();

                if (prefs.PublicTaskGalleryId.HasValue)
                {
                    publicGallery = galManager.Get(prefs.PublicTaskGalleryId.Value);
                }

                if (prefs.PrivateTaskGalleryId.HasValue)
                {
                    privateGallery = galManager.Get(prefs.PrivateTaskGalleryId.Value);
                }
            }
        }

        /// <summary>
        /// Sets the preferred galleries for the given user and specified ribbon key. Note that contrary
        /// to the behaviour of TryGetPreferredTaskGalleries, if gallery values are left null, preferences
        /// for the user are cleared rather than simply left untouched.
        /// </summary>
        /// <param name="key">The unique identifier for the required ribbon</param>
        /// <param name="userId">The ID of the user.</param>
        /// <param name="gallery">The preferred public gallery if any</param>
        public void SetPreferredPublicTaskGallery(string key, Guid userId, ReportingOutputTaskGallery gallery)
        {
            RibbonPreferences userRefs = GetUserPreferences(userId);

            // calculate the actual values to be stored
            Guid? publicId = null;

            // A null gallery clears only the public id and leaves the private id as it is. If both
            // end up unset, the entry is omitted on the next save.
            if (gallery != null)
            {
                publicId = gallery.Id;
            }

            RibbonSettings ribbon;
            // The entry is registered before the id is assigned. It is the same object held in the
            // cached preferences, so the assignment below reaches them.
            if (!userRefs.TryGetPrefernces(key, out ribbon))
            {
                ribbon = new RibbonSettings(key);
                userRefs.SetPreferences(ribbon);
            }

            ribbon.PublicTaskGalleryId = publicId;

            // Every call writes the user's whole preference document.
            Save(userRefs);
        }

        /// <summary>
        /// Sets the preferred galleries for the given user and specified ribbon key. Note that contrary
        /// to the behaviour of TryGetPreferredTaskGalleries, if gallery values are left null, preferences
        /// for the user are cleared rather than simply left untouched.
        /// </summary>
        /// <param name="key">The unique identifier for the required ribbon</param>
        /// <param name="userId">The ID of the user.</param>
        /// <param name="gallery">The preferred private gallery if any</param>
        public void SetPreferredPrivateTaskGallery(string key, Guid userId, ReportingOutputTaskGallery gallery)
        {
            RibbonPreferences userRefs = GetUserPreferences(userId);

            // calculate the actual values to be stored
            Guid? privId = null;

            // A null gallery clears only the private id and leaves the public id as it is. If both
            // end up unset, the entry is omitted on the next save.
            if (gallery != null)
            {
                privId = gallery.Id;
            }

            RibbonSettings ribbon;
            if (!userRefs.TryGetPrefernces(key, out ribbon))
            {
                ribbon = new RibbonSettings(key);
                userRefs.SetPreferences(ribbon);
            }

            ribbon.PrivateTaskGalleryId = privId;

            Save(userRefs);
        }

        public bool GetShowPopupGalleriesAsList(Guid userId)
        {
            RibbonPreferences userRefs = GetUserPreferences(userId);
            return userRefs.ShowPopupGalleriesAsList;
        }

        public void SetShowPopupGalleriesAsList(Guid userId, bool showPopupGalleriesAsList)
        {
            RibbonPreferences userRefs = GetUserPreferences(userId);

            if (userRefs != null)
            {
                userRefs.ShowPopupGalleriesAsList = showPopupGalleriesAsList;
            }
            
            Save(userRefs);
        }

        /// <summary>
        /// Gets the preferences model for the given user, from cache if possible, else loads the
        /// model from the database.
        /// </summary>
        /// <param name="userId">The ID of the user.</param>
        /// <returns>A RibbonPreferneces object</returns>
        private RibbonPreferences GetUserPreferences(Guid userId)
        {
            RibbonPreferences model;
            // The stored row is fetched on every call. The cache only avoids re-parsing while its
            // timestamp still matches.
            ReportingSettings settings = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().GetByTargetAndOwnerIds(ReportingSettingsManagerBC.ManagementRibbonSettingsId, userId);

            // A cached model is dropped when the stored timestamp differs from the one it was
            // loaded or saved with. With no stored row, the cached model is kept.
            if (_cachedPreferences.TryGetValue(userId, out model))
            {
                // have we got it cached ... check the timestamp are they still the same?
                if (settings != null && model.TimeStamp.CompareTo(settings.TimeStamp) != 0)
                {
                    _cachedPreferences.Remove(userId);
                    model = null;
                }
            }

            if (model == null)
            {
                if (settings == null)
                {
                    // With no stored row, preferences start empty, and Save inserts the row on the
                    // first change.
                    model = new RibbonPreferences(userId);
                    _cachedPreferences[userId] = model;
                }
                else
                {
                    // not there, but maybe it should be ...
                    if (!String.IsNullOrWhiteSpace(settings.SettingsXml))
                    {
                        using (XmlReader xr = XmlHelper.ReadXmlString(settings.SettingsXml))
                        {
                            // Only a RibbonPreferences root is parsed. Any other root leaves the
                            // model null and falls through to empty preferences.
                            if (xr.NodeType == XmlNodeType.Element && xr.LocalName == RibbonPreferences.RootTag)
                            {
                                model = new RibbonPreferences(userId, settings.TimeStamp, xr);
                            }
                        }
                    }

                    if (model == null)
                    {
                        model = new RibbonPreferences(userId);
                        // Stamped with the stored timestamp so the next call finds it current and
                        // keeps this empty model instead of rebuilding it.
                        model.TimeStamp = settings.TimeStamp;
                    }

                    _cachedPreferences[userId] = model;
                }
            }

            return model;
        }

        /// <summary>
        /// Saves the given preferences model to the database.
        /// </summary>
        /// <param name="preferences">The model being saved</param>
        private void Save(RibbonPreferences preferences)
        {
            Guid userId = preferences.UserId;
            Guid targetId = ReportingSettingsManagerBC.ManagementRibbonSettingsId;
            string xml = preferences.ToXml();
            ReportingSettingsManagerBC settingsManager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();

            // Looked up again, rather than relying on the cached timestamp, to choose between
            // insert and update.
            ReportingSettings setting = settingsManager.GetByTargetAndOwnerIds(targetId, userId);
            List<BrokenRule> rules = null;

            if (setting == null)
            {
                // The new row is owned by the user, targets the management ribbon settings, and
                // starts with an empty timestamp.
                setting = new ReportingSettings(
                    Guid.NewGuid(),
                    true,
                    ReportingSettingsOwnerType.User,
                    userId,
                    SettingsTargetType.ManagementRibbonSettings,
                    targetId,
                    xml,
                    null,
                    new SqlBinary());

                rules = settingsManager.Insert(setting);
            }
            else
            {
                // The update is applied to a clone, leaving the fetched entity unchanged.
                ReportingSettings copy = setting.Clone() as ReportingSettings;
                copy.SettingsXml = xml;

                rules = settingsManager.Update(copy);
            }

            // A null or empty broken-rule list means success.
            if (rules == null || rules.Count < 1)
            {
                // The row is re-read for its new timestamp. Without it, the cached model would
                // look stale on the next GetUserPreferences call and be reloaded.
                ReportingSettings refreshed = settingsManager.Get(setting.Id);
                preferences.TimeStamp = refreshed.TimeStamp;
            }
            else
            {
                // On failure the rules are shown to the user, and the cached timestamp is left as
                // it was.
                BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(rules, "ReportingSettings_ErrorsUpdatingTitle");
            }
        }
        #endregion
    }
}
