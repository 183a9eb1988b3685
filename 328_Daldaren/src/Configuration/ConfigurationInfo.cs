using System;
using System.IO;
using System.Xml;

namespace Daldaren.Configuration
{
    /// <summary>
    /// The installation's configuration, read from ConfigurationInfo.xml in the programs folder:
    /// the OFS element (Daldaren's paths, database server and network shares; read-only) and the
    /// Lormenix element (LormeNix's paths; writable), and the two install folders. A missing file
    /// or value reads as empty, a missing Lormenix element as no LormeNix paths. Only an instance made for update (ReadWrite) saves.
    /// </summary>
    internal sealed class ConfigurationInfo : IConfigurationInfo
    {
        internal const string FileName = "ConfigurationInfo.xml";

        private readonly ConfigurationInfoType _type;
        private readonly XmlDocument _document = new XmlDocument();

        internal ConfigurationInfo(ConfigurationInfoType type)
        {
            _type = type;
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
            if (File.Exists(path))
                _document.Load(path);
            if (_document.DocumentElement == null)
                _document.AppendChild(_document.CreateElement("Configuration"));
        }

        private string Read(string section, string name)
        {
            XmlNode node = _document.DocumentElement.SelectSingleNode(section + "/" + name);
            return node == null ? string.Empty : node.InnerText;
        }

        private void Write(string section, string name, string value)
        {
            if (_type != ConfigurationInfoType.ReadWrite)
                throw new InvalidOperationException("This configuration is read only.");
            XmlElement sectionElement = (XmlElement)_document.DocumentElement.SelectSingleNode(section)
                ?? (XmlElement)_document.DocumentElement.AppendChild(_document.CreateElement(section));
            XmlElement element = (XmlElement)sectionElement.SelectSingleNode(name)
                ?? (XmlElement)sectionElement.AppendChild(_document.CreateElement(name));
            element.InnerText = value ?? string.Empty;
        }

        /// <summary>
        /// LormeNix's paths, or null where the file has no Lormenix element (the output plug-ins
        /// then do nothing); an instance made for update always has them, to write.
        /// </summary>
        public ILormenixInfo Lormenix
        {
            get
            {
                if (_type != ConfigurationInfoType.ReadWrite && _document.DocumentElement.SelectSingleNode("Lormenix") == null)
                    return null;
                return new LormenixInfo(this);
            }
        }

        public IDaldarenInfo Daldaren
        {
            get { return new DaldarenInfo(this); }
        }

        public IApplicationLinkInfo ApplicationLink
        {
            get { return new ApplicationLinkInfo(this); }
        }

        public void Save(string runtimeDirectory)
        {
            if (_type != ConfigurationInfoType.ReadWrite)
                throw new InvalidOperationException("This configuration is read only.");
            _document.Save(Path.Combine(runtimeDirectory, FileName));
        }

        private sealed class LormenixInfo : IUpdateLormenixInfo
        {
            private const string Section = "Lormenix";
            private readonly ConfigurationInfo _owner;

            internal LormenixInfo(ConfigurationInfo owner) { _owner = owner; }

            public string DataPath
            {
                get { return _owner.Read(Section, "DataPath"); }
                set { _owner.Write(Section, "DataPath", value); }
            }

            public string EngineeringPath { get { return _owner.Read(Section, "EngineeringPath"); } }

            public string EngineeringExecutable
            {
                get { return _owner.Read(Section, "EngineeringExecutable"); }
                set { _owner.Write(Section, "EngineeringExecutable", value); }
            }

            public string LocalDataPath
            {
                get { return _owner.Read(Section, "LocalDataPath"); }
                set { _owner.Write(Section, "LocalDataPath", value); }
            }

            public string NetworkDataPath
            {
                get { return _owner.Read(Section, "NetworkDataPath"); }
                set { _owner.Write(Section, "NetworkDataPath", value); }
            }
        }

        private sealed class DaldarenInfo : IDaldarenInfo, IDaldarenPathInfo, IDaldarenServerInfo, IDaldarenNetworkSharingInfo
        {
            private const string Section = "OFS";
            private readonly ConfigurationInfo _owner;

            internal DaldarenInfo(ConfigurationInfo owner) { _owner = owner; }

            public IDaldarenPathInfo Paths { get { return this; } }
            public IDaldarenServerInfo ServerInfo { get { return this; } }
            public IDaldarenNetworkSharingInfo NetworkSharing { get { return this; } }

            public string DataPath { get { return _owner.Read(Section, "DataPath"); } }

            public string DefaultOpenJobLocation
            {
                get { return _owner.Read(Section, "DefaultOpenJobLocation"); }
                set { _owner.Write(Section, "DefaultOpenJobLocation", value); }
            }

            public string DBServerName { get { return _owner.Read(Section, "DBServerName"); } }
            public string DBName { get { return _owner.Read(Section, "DBName"); } }
            public string DBUserID { get { return _owner.Read(Section, "DBUserID"); } }
            public string DBPassword { get { return _owner.Read(Section, "DBPassword"); } }
            public DatabaseConnectionSecurity DBConnectionSecurity { get { return ReadSecurity("DBConnectionSecurity"); } }
            public string AlternateDBServerName { get { return _owner.Read(Section, "AlternateDBServerName"); } }
            public string AlternateDBName { get { return _owner.Read(Section, "AlternateDBName"); } }
            public string AlternateDBUserID { get { return _owner.Read(Section, "AlternateDBUserID"); } }
            public string AlternateDBPassword { get { return _owner.Read(Section, "AlternateDBPassword"); } }
            public DatabaseConnectionSecurity AlternateDBConnectionSecurity { get { return ReadSecurity("AlternateDBConnectionSecurity"); } }

            /// <summary>
            /// The network shares, one Share element each.
            /// </summary>
            public NetworkShareCollection NetworkShares
            {
                get
                {
                    NetworkShareCollection shares = new NetworkShareCollection();
                    XmlNodeList nodes = _owner._document.DocumentElement.SelectNodes(Section + "/NetworkShares/Share");
                    foreach (XmlNode node in nodes)
                        shares.Add(node.InnerText);
                    return shares;
                }
            }

            private DatabaseConnectionSecurity ReadSecurity(string name)
            {
                DatabaseConnectionSecurity security;
                return Enum.TryParse(_owner.Read(Section, name), out security) ? security : DatabaseConnectionSecurity.Trusted;
            }
        }

        private sealed class ApplicationLinkInfo : IApplicationLinkInfo
        {
            private const string Section = "ApplicationLink";
            private readonly ConfigurationInfo _owner;

            internal ApplicationLinkInfo(ConfigurationInfo owner) { _owner = owner; }

            public string DaldarenInstallPath { get { return _owner.Read(Section, "DaldarenInstallPath"); } }
            public string LormenixInstallPath { get { return _owner.Read(Section, "LormenixInstallPath"); } }
        }
    }
}
