/*
 * Stores objects as XmlSerializer output inside one XmlDocument. Its root element, Database, holds
 * one child per stored type, named by Type.ToString(), and each of those holds one element per
 * object. A database is opened either from a file path, loading the file if it exists, or around
 * an existing in-memory document; both routes set the Locked flag that the public operations test.
 * UpdateObject and DeleteObject walk an object's public properties, recurse into nested ISerialise
 * values and lists, and find the object's previous element through its Node property. Query and
 * ReflectAllData read elements back, deserialise them and attach each one's node, so the object
 * can later be updated or deleted in place.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace LormeNix.ConnectionDesign.XmlDatabase
{
	// This class does the following:
	// 1) Save a generic object and all subclasses, collections and properties that implement ISerialise.
	// 2) Update a generic object that exists and update all subclasses, collections and properties that implement ISerialise.
	// 3) Remove a specific generic object and optionally remove all subclasses, collections and properties that implement ISerialise.
	// 4) Query for data using a case sensitive xpath query.

	public class XmlDatabaseCore
	{
		#region Private Properties
		/// <summary>
		/// The whole database lives in this document: every write edits it in memory, and
		/// PersistToFile saves it.
		/// </summary>
		private XmlDocument _database = new XmlDocument();
		private string _path = string.Empty;

		/// <summary>
		/// The Database root element, which is null again after CloseDatabase.
		/// </summary>
		private XmlNode _mainNode = null;
		/// <summary>
		/// Set when a database is opened or wrapped, and cleared by CloseDatabase; UpdateObject,
		/// DeleteAll and CloseDatabase act only while it is true.
		/// </summary>
		private bool _locked = false;

		private XmlDocument Database
		{
		  get { return _database; }
		  set { _database = value; }
		}

		private XmlNode MainNode
		{
		  get { return _mainNode; }
		  set { _mainNode = value; }
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Query and ReflectAllData also hard-code this root name in their XPath strings.
		/// </summary>
		private const string _rootName = "Database";

        public string Path
        {
          get { return _path; }
        }

        public bool Locked
        {
          get
          {
            return _locked;
          }
        }
		#endregion

        public XmlDatabaseCore(string databasePath)
        {
          this.OpenDatabase(databasePath);
        }

		/// <summary>
		/// Wraps an existing document with no path, so PersistToFile never writes it to disk. For
		/// an empty document the created root is appended as its DocumentElement.
		/// </summary>
		public XmlDatabaseCore(XmlDocument doc)
		{
			Database = doc;

			if (Database.ChildNodes.Count > 0)
			{
				MainNode = Database.SelectSingleNode(_rootName);
			}
			else
			{
				MainNode = Database.CreateElement(_rootName);
				Database.AppendChild(MainNode);
			}

			_locked = true;
		}

        /// <summary>
        /// Runs only while unlocked, and only when the path differs from the current one. Path
        /// starts as an empty string, so an empty databasePath leaves MainNode null and the object
        /// unlocked, and a null databasePath throws from CompareTo.
        /// </summary>
        private void OpenDatabase(string databasePath)
        {
          if(Locked==false)
          {
            if (this.Path == null || databasePath.CompareTo(this.Path) != 0)
            {
              this.PersistToFile();
              _path = databasePath;
              // A missing file is not an error: the document stays empty, a new root is created
              // below, and it reaches disk on the first save.
              if (File.Exists(_path))
              {
                using (StreamReader streamReader = new StreamReader(_path))
                {
                  Database.Load(streamReader);
                }
              }

              if (Database.ChildNodes.Count > 0)
              {
                MainNode = Database.SelectSingleNode(_rootName);
              }
              else
              {
                MainNode = Database.CreateElement(_rootName);
              }

              // The root is appended only when the document lacks one, so a loaded file keeps its
              // existing root.
              if (Database.SelectSingleNode(_rootName) == null)
              {
                Database.AppendChild(MainNode);
              }

              _locked = true;
            }
          }

        }

        /// <summary>
        /// Saving comes first, while Locked is still true, because PersistToFile writes nothing
        /// once the object is unlocked. RemoveAll then empties the in-memory root, so the data is
        /// gone from this object whether or not it was saved.
        /// </summary>
        public void CloseDatabase(bool persistToFile)
        {
          if (Locked == true)
          {
            if (persistToFile == true)
            {
              this.PersistToFile();
            }

            _path = null;
            _locked = false;

            MainNode.RemoveAll();
            MainNode = null;
          }
        }

        /// <summary>
        /// Removes every type element under the root and saves; does nothing unless the database is
        /// open.
        /// </summary>
        public void DeleteAll()
        {
          if (Locked == true)
          {
            MainNode.RemoveAll();
            this.PersistToFile();
          }
        }

       

        /// <summary>
        /// Detaches data.Node only when the type element named typeString is its direct parent, so
        /// an object that was never stored, or whose node sits under another type element, is left
        /// alone. The type element is returned, possibly null, so UpdateObject can reuse it instead
        /// of looking it up again.
        /// </summary>
        private XmlNode DeleteNode(string typeString, ISerialise data)
        {
          XmlNode typeNode = MainNode.SelectSingleNode(typeString);
          if (data.Node != null)
          {
            if (typeNode != null && typeNode.HasChildNodes)
            {
              if (data.Node.ParentNode == typeNode)
              {
                typeNode.RemoveChild(data.Node);
              }
            }
          }
          return typeNode;
        }

		/// <summary>
		/// Deserialises each node's outer XML with the cached serializer for T and sets each
		/// object's Node to that same node inside Database, which is what lets DeleteNode find and
		/// remove it later. Returns an empty list if no serializer is available.
		/// </summary>
		private List<T> ExtractData<T> (XmlNodeList nodeList) 
		{
			List<T> extract = new List<T>();
            XmlSerializer serialiser = XmlSerializerCache.GetXmlSerializer(typeof(T));
			if (serialiser != null)
			{
				foreach (XmlNode node in nodeList)
				{
					StringReader sr = new StringReader(node.OuterXml);
					T data = (T)serialiser.Deserialize(sr);
					((ISerialise)data).Node = node; // <== runtime type is known

					extract.Add(data);
				}
			}
			return extract;
		}

		
		/// <summary>
		/// Requires IsInitialised, not just Locked. With deleteSubLevels, nested ISerialise
		/// properties and list items are removed first, and null properties are skipped. Each
		/// recursive call saves on its own, so an object with a list of three children that have no
		/// nested members is written four times.
		/// </summary>
		public void DeleteObject (ISerialise data, bool deleteSubLevels)
		{
			if (IsInitialised() == true)
			{
			    if (deleteSubLevels == true)
			    {
			        PropertyInfo[] properties = data.GetType().GetProperties();
			        foreach (PropertyInfo propertyInfo in properties)
			        {
			            object member = propertyInfo.GetValue(data, null);

			            var serialise = member as ISerialise;
			            if (serialise != null)
			            {
			                DeleteObject(serialise, true);
			            }
			            else if (member is ICollection)
			            {
			                IList list = member as IList;
			                // A list is judged by its first item only; empty lists and lists whose
			                // first item is not ISerialise are skipped.
			                if (list != null && list.Count > 0 && list[0] is ISerialise)
			                {
			                    foreach (object subMember in list)
			                    {
			                        DeleteObject((ISerialise)subMember, true);
			                    }
			                }
			            }
			        }
			    }
			
			    // The type element stays in place even after its last object is removed.
			    DeleteNode(data.GetType().ToString(), data);
                this.PersistToFile();
			}
		}

        /// <summary>
        /// Replaces the stored node with a fresh serialisation: the old node is removed first, each
        /// nested ISerialise is updated recursively, and the object itself is appended last.
        /// Serialisation errors are passed on to the caller, with the old node already removed.
        /// </summary>
        public void UpdateObject(ISerialise data, bool persistToFile)
        {
          // Checks only Locked, not IsInitialised, so the root does not need to hold any data yet.
          if (Locked == true)
          {
            Type type = data.GetType();
            string typeString = type.ToString();
            PropertyInfo[] properties = type.GetProperties();
            XmlNode typeNode = DeleteNode(typeString, data);
            foreach (PropertyInfo propertyInfo in properties)
            {
              object member = propertyInfo.GetValue(data, null);
              ISerialise serialise = member as ISerialise;
              if (serialise != null)
              {
                // Nested objects get their own entries under their own type elements and receive
                // the same persistToFile flag, so each of them may save separately.
                this.UpdateObject(serialise, persistToFile);
              }
              else if (member is ICollection)
              {
                var list = member as IList;
                if(list != null)
                {
                    if (list.Count > 0 && list[0] is ISerialise)
                    {
                        foreach (object serial in list)
                        {
                            // Any exception from a nested update is wrapped under this message,
                            // including an InvalidCastException from a non-ISerialise item after
                            // the first.
                            try
                            {
                            this.UpdateObject((ISerialise)serial, persistToFile);
                        }
                            catch (Exception ex)
                            {
                                throw new Exception("List contains non-ISerialise objects",ex);
                    }
                }
            }
                }
              }
            }

            // A type element is created the first time a type is stored; for example, the first
            // object of type App.Data.Cable creates Database/App.Data.Cable.
            if (typeNode == null)
            {
              typeNode = Database.CreateElement(typeString);
              MainNode.AppendChild(typeNode);
            }

            try
            {
                XmlSerializer serialiser = XmlSerializerCache.GetXmlSerializer(type);
                if (serialiser != null)
              {
                StringWriter sw = new StringWriter();
                XmlDocument curDb = new XmlDocument();

                serialiser.Serialize(sw, data);
                string outerXml = sw.ToString();
                // Removes the xsd and xsi namespace declarations that XmlSerializer adds to the
                // root element by default, so stored elements carry only the object's own markup.
                outerXml = outerXml.Replace("xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", "");
                outerXml = outerXml.Replace("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", "");

                curDb.InnerXml = outerXml;

                if (curDb.ChildNodes.Count > 0)
                {
                  // Child 0 of the parsed text is the XML declaration the serializer writes to the
                  // StringWriter, so child 1 is the object's element. It is imported because a
                  // node owned by curDb cannot be appended to Database directly.
                  data.Node = Database.ImportNode(curDb.ChildNodes[1], true);
                  // Keeping the new node in data.Node lets the next UpdateObject or DeleteObject
                  // find and replace it.
                  typeNode.AppendChild(data.Node);
                }
                if (persistToFile)
                {
                  this.PersistToFile();
                }
              }
            }
            catch (Exception ex)
            {
              string str = ex.Message;
              // A bare throw passes on the original exception with its stack trace.
              throw;
            }
          }
        }

        /// <summary>
        /// The &amp;&amp; order also keeps Path.Length from being read after CloseDatabase has set
        /// the path to null, because IsInitialised is false by then.
        /// </summary>
        public void PersistToFile()
        {
          if (this.IsInitialised() == true && Path.Length > 0)
          {
            Database.Save(Path);
          }
        }

        /// <summary>
        /// Besides Locked, it requires a document element that XmlElement.IsEmpty reports as
        /// non-empty; DeleteObject, Query and PersistToFile all depend on this.
        /// </summary>
        public bool IsInitialised()
        {
          if (Locked==true && Database.DocumentElement != null && Database.DocumentElement.IsEmpty == false)
          {
            return true;
          }

          return false;
        }

        /// <summary>
        /// Single quotes become double quotes, and the filter is placed in a path built from T. For
        /// example, T = App.Data.Cable with query Name='A1' gives
        /// Database/App.Data.Cable/Cable[Name="A1"]. The last step assumes XmlSerializer's default
        /// root name, the class name. The type step assumes that FullName matches the
        /// Type.ToString() name used when writing, which holds for non-generic types.
        /// </summary>
        public List<T> Query<T>(string query) where T : ISerialise
        {
			if (IsInitialised() == true) 
			{
				Type rootType = typeof(T);
				List<T> extract = new List<T>();

				query = query.Replace("'", "\"");
				string queryString = "Database/" + rootType.FullName + "/" + rootType.Name + "[" + query + "]";

				try
				{
					XmlNodeList nodeList = Database.SelectNodes(queryString);

					if (nodeList != null && nodeList.Count > 0)
					{
						extract = this.ExtractData<T>(nodeList);
					}
				}
				catch(Exception ex)
				{
					// Every failure, whether a bad filter or a deserialisation error, is wrapped
					// under the same message.
					throw new Exception("Could not search. Possible bad query syntax?",ex);
				}

				return extract;
			}

			// An uninitialised database yields an empty list rather than null.
			return new List<T>();
        }

		/// <summary>
		/// Reads every stored object whose type element name is a key in availableDataTypeTable and
		/// whose mapped type is a T; the keys must match the Type.ToString() names that
		/// UpdateObject writes. Each mapped type is instantiated with Activator to test it against
		/// T, so it needs a public parameterless constructor. Unlike Query, it does not check
		/// IsInitialised.
		/// </summary>
		public List<T> ReflectAllData<T>(Dictionary<string, Type> availableDataTypeTable) where T : ISerialise
		{
			if (availableDataTypeTable == null)
			{
				throw new ArgumentNullException("availableDataTypeTable");
			}

			List<T> extract = new List<T>();
			try
			{
				XmlNodeList nl = Database.SelectNodes("/Database/*");
				foreach (XmlNode node in nl)
				{
                    if (availableDataTypeTable.ContainsKey(node.Name))
                    {
                        Type dataType = availableDataTypeTable[node.Name];
                        object checkTest = Activator.CreateInstance(dataType);
                        if (dataType != null && checkTest is T)
                        {
                            // mine out all of the data.
                            string queryString = "/Database/" + node.Name + "/*";

                            // No filter is applied, so every stored object of this type is
                            // returned.
                            XmlNodeList typeNodeList = Database.SelectNodes(queryString);

                            if (typeNodeList != null)
                            {
                                XmlSerializer serialiser = XmlSerializerCache.GetXmlSerializer(dataType);
                                if (serialiser != null)
                                {
                                    foreach (XmlNode typeNode in typeNodeList)
                                    {
                                        StringReader sr = new StringReader(typeNode.OuterXml);
                                        try
                                        {
                                            // A node that fails to deserialise is reported and
                                            // skipped, and the remaining objects are still
                                            // returned.
                                            checkTest = serialiser.Deserialize(sr);
                                        }
                                        catch (Exception ex) //This nasty bit of code exists purely to inform the user whats wrong without losing the database. Escalate exceptions at your own peril.
                                        {
                                            string error = (ex.InnerException != null) ? ex.InnerException.Message : "";
                                            error = String.Format("{0}\n{1}\n\n{2}\n{3}", ex.Message, error, node.Name, "type could not be read, it will be skipped.");

                                            MessageBox.Show(error, "Xml Database Node deserialization error.", MessageBoxButtons.OK);
                                            continue;
                                        }
                                        ((ISerialise)checkTest).Node = typeNode; // <== runtime type is known

                                        extract.Add((T)checkTest);
                                    }

                                }
                            }

                        }
                    }
				}
			}
			catch (Exception ex)
			{
                // With no path, meaning a wrapped in-memory document or a closed database, the
                // user may choose to ignore the failure, and the objects gathered before it are
                // returned. With a path, the error is always rethrown, wrapped.
                if (string.IsNullOrEmpty(_path) == true)
                {
                   if (MessageBox.Show("Could not search. Ignore this error on data import.\r\nThe program will still create the new file as on first attempt.\r\nIgnore ?  ", "Xml Database read error.", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) != DialogResult.Yes)
                   {
                       throw new Exception("Could not search. Possible bad query syntax?",ex);
                   }
                }
                else
                {
                    throw new Exception("Could not search. Possible bad query syntax?",ex);
                }
			}

			return extract;
		}


	}
}
