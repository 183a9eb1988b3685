/*
 * Keeps a per-user key/value settings store in an XML file under the roaming application data
 * folder. The store is loaded once into a dictionary when the single shared instance is built.
 * Callers change that dictionary through UserSettings and then call Save, which rewrites the whole
 * file from it. A named mutex guards both the read and the write against other processes that open
 * the same name.
 */
using System.Threading;
using System.Collections.Generic;
using System.Xml;
using System;
using System.IO;

namespace LormeNix.Infrastructure.Helpers
{
	public class LocalApplicationConfiguration
	{
		private const string _appName = "LormeNix";
		private const string _fileName = "local.config";
        private const string _lastLoginNameKey = "LastLoginName";


		/// <summary>
		/// The instance is created during type initialisation, so the settings file has already
		/// been read by the time Instance first returns it.
		/// </summary>
		private static readonly LocalApplicationConfiguration _instance = new LocalApplicationConfiguration();
		private readonly string _path;
		private readonly Mutex _mutex;
        private Dictionary<string, string> _userSettings = null;

		private LocalApplicationConfiguration()
		{
            _path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			_path = Path.Combine(Path.Combine(_path, _appName), _fileName);
			// The mutex is not initially owned, and its fixed name lets separate processes
			// serialise their access to the one file.
			_mutex = new Mutex(false, "LocalApplicationConfigurationMutex");

            Refresh();
		}

		public static LocalApplicationConfiguration Instance
		{
			get { return _instance; }
		}

        public static string LastLoginNameKey
        {
            get { return _lastLoginNameKey; }
        }

        public Dictionary<string, string> UserSettings
        {
            get { return _userSettings; }
        }

		/// <summary>
		/// Makes sure the folder and the file exist before saving; an existing file is left as it
		/// is here, because Save overwrites it right after.
		/// </summary>
		private void BuildPath()
		{
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), _appName);

			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}

			if (!File.Exists(_path))
			{
				var fileStream = new FileStream(_path, FileMode.Create);
				fileStream.Close();
			}
		}

		public void Save()
		{
            _mutex.WaitOne();

            try
            {
                BuildPath();

                var  _doc = new XmlDocument();
                var root = _doc.CreateElement("UserSettings");

                // Each entry becomes an Item element with Name and Value attributes under a single
                // UserSettings root, so an empty dictionary writes only the empty root.
                foreach (var key in _userSettings.Keys)
                {
                    var element = _doc.CreateNode(XmlNodeType.Element, "Item", string.Empty );

                    var attrName = _doc.CreateAttribute("Name");
                    attrName.Value = key;

                    var attrValue = _doc.CreateAttribute("Value");
                    attrValue.Value = _userSettings[key];

                    element.Attributes.Append(attrName);
                    element.Attributes.Append(attrValue);

                    root.AppendChild(element);
                }

                _doc.AppendChild(root);

                _doc.Save(_path);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
		}

		private void Refresh()
		{
            // A fresh dictionary is created even when no file exists, so UserSettings is never
            // null after construction.
            _userSettings = new Dictionary<string, string>();

			if (File.Exists(_path))
			{
                _mutex.WaitOne();

                try
                {
                    using (var fileStream = new FileStream(_path, FileMode.Open))
                    {
                        using (XmlReader reader = XmlReader.Create(fileStream))
                        {
                            XmlDocument document = new XmlDocument();
                            document.Load(reader);

                            // Every child of the root is read as an item. A node without Name or
                            // Value, a repeated Name, or malformed XML throws, and the exception
                            // is swallowed below, so only the entries added before the failure are
                            // kept.
                            foreach (XmlNode node in document.DocumentElement.ChildNodes)
                            {
                                var key = node.Attributes["Name"].Value;
                                var value = node.Attributes["Value"].Value;

                                _userSettings.Add(key, value);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    _mutex.ReleaseMutex();
                }
			}
		}
	}
}
