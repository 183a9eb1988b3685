using System;
using System.IO ;
using System.Xml;
using System.Reflection;
using Daldaren.ComponentTestHarness ;
using Daldaren.Utilities ;
using System.Collections;
using Daldaren.Serialization;

#region Using Directives
using System.Windows.Forms;
#endregion
namespace Daldaren.SettingsManagement
{

	///<summary>
	///<code>Settings</code> is a class for Global, Job, Level, and User settings for truss environments
	///</summary>

	public class  Settings
	{
		///<summary> 
        /// Describes the different categories that settings can be saved to
		///<list type="bullet">
		///<item><description>Formed as follows:</description></item>
		///<item><description>Global: All machines</description></item>
        ///<item><description>Job: All machines and Users for a specific job</description></item>
        ///<item><description>Level: All machines for users of a specific level</description></item>
        ///<item><description>User: All machines for a specific user</description></item>
		///</list>
		///</summary>
		#region SettingTypeID  enum
		public enum SettingTypeID
		{
			Global,
			Job,
			Level,
			User
		}
		#endregion

        #region Public Facing Functions

        ///<summary> 
        ///<code>Write</code> serializes the values from a given object
		///<list type="bullet">
		///<item><description>Formed as follows:</description></item>
		///<item><description>objName.settingTypeID.XML</description></item>
		///</list>
		///<para>Where<br />
		///<code><paramref name="obj"/></code> is the name of the object who's values should be stored in the settings file<br />
		///<code><paramref name="sectionName"/></code> is the section header within the file to store settings in<br />
		///<code><paramref name="settingType"/></code> is the levle  to store the data in settingTypeID <br />
		///</para>
		///</summary>
        public static void Write(object obj, string sectionName, Enum settingType)
		{
            // This cast sits outside the try, so an Enum that is not a SettingTypeID throws to the
            // caller instead of showing a message.
            SettingTypeID settingType2 = (SettingTypeID)settingType;
			XmlDocument doc = new XmlDocument() ;

			// The file name comes from obj.ToString(), so a type without its own ToString uses its
			// full type name (for a nested type, for example "Ns.Outer+Inner.Global.XML"). The
			// path is relative to the current directory.
			string sObjectFileName = obj.ToString() + "." + settingType2.ToString() + ".XML";

			if(new FileInfo(sObjectFileName).Exists)
			{
				//This is an old Xml file just write the settings to the existing Xml file
				try
				{
					doc.Load(sObjectFileName);

					XmlElement elem = doc.DocumentElement;
                    // sectionName goes into the XPath expression as written, so it must not
                    // contain a single quote.
                    string xPathSection = "Section[@name='" + sectionName + "']";
					XmlNode oldSectionNode = elem.SelectSingleNode(xPathSection) ;

					// The section is rebuilt from scratch and then swapped in. Fields no longer on
					// the object drop out, and other sections stay untouched.
					XmlNode sectionNode = doc.CreateNode(XmlNodeType.Element,"Section","") ;
					XmlNode sectionNodeAttName = doc.CreateNode(XmlNodeType.Attribute,"name","") ;
					sectionNodeAttName.Value = sectionName;
					sectionNode.Attributes.SetNamedItem(sectionNodeAttName);

                    foreach (FieldInfo field in SerializeHelper.GetAllFields(obj.GetType()))
					{
						if(field.GetType().IsClass && ! field.FieldType.IsPrimitive && field.FieldType != typeof(string) && field.FieldType != typeof(decimal) && field.FieldType != typeof(DateTime))
						{
							//This is a custom class write it out as a complate node and start recursive function
							RecursiveWriteINIXmlNode(doc, sectionNode, field.GetValue(obj), field.Name);
						}
						else
						{
							XmlNode newEntryNode = doc.CreateNode(XmlNodeType.Element,field.Name.ToString(),"") ;
							// A null field is stored as an empty element. When read back it
							// becomes "" for a string, and a failed conversion for any other type.
							if (field.GetValue(obj) == null)
								newEntryNode.InnerText = "";
							else
								newEntryNode.InnerText = field.GetValue(obj).ToString() ;

							sectionNode.AppendChild(newEntryNode);
						}
					}

					// ReplaceChild keeps the section at its old position in the file.
					if (oldSectionNode == null)
						elem.AppendChild(sectionNode);
					else
						elem.ReplaceChild(sectionNode, oldSectionNode);

					doc.Save(sObjectFileName);
				}
				catch (Exception e)
				{
					// Failures are shown to the user and not rethrown, so callers cannot tell that
					// the write failed.
					MessageBox.Show("Daldaren:OptiINI.cs:" + e.Message, "Error", 	MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			else
			{
				//Create a new Xml File
				XmlTextWriter myXmlTextWriter = null;
				try
				{
					// A null encoding makes the writer use UTF-8.
					myXmlTextWriter = new XmlTextWriter(sObjectFileName, null);
					myXmlTextWriter.Formatting = Formatting.Indented ;
					// ListSections looks for the root name OptiINI at "/OptiINI/Section", so both
					// must keep the same name.
					myXmlTextWriter.WriteStartElement("OptiINI");

					myXmlTextWriter.WriteStartElement("Section");
					myXmlTextWriter.WriteAttributeString("name", sectionName);

					foreach (FieldInfo field in SerializeHelper.GetAllFields(obj.GetType()))
					{
						if(field.GetType().IsClass && ! field.FieldType.IsPrimitive && field.FieldType != typeof(string) && field.FieldType != typeof(decimal) && field.FieldType != typeof(DateTime))
						{
							//This is a custom class write it out as a complate node and start recursive function
							RecursiveWriteINIXml(myXmlTextWriter, field.GetValue(obj), field.Name);
						}
						else
						{
							if (field.GetValue(obj) == null)
								myXmlTextWriter.WriteElementString(field.Name.ToString(), "");
							else
								myXmlTextWriter.WriteElementString(field.Name.ToString(), field.GetValue(obj).ToString());
						}
					}

					// The first call closes Section and the second closes OptiINI.
					myXmlTextWriter.WriteEndElement();
					myXmlTextWriter.WriteEndElement();
					myXmlTextWriter.Flush();
					myXmlTextWriter.Close();
				}
				catch (Exception e)
				{
					if (myXmlTextWriter != null)
					{
						try { myXmlTextWriter.Close(); } catch { }
						File.Delete(sObjectFileName);
					}
					MessageBox.Show("Daldaren:OptiINI.cs:" + e.Message, "Error", 		MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		/// <summary>
		/// A nested object becomes an element named after its field. A null nested object throws,
		/// and Write's catch shows that error.
		/// </summary>
		private static void RecursiveWriteINIXml(XmlTextWriter myXmlTextWriter, Object obj, string sectionName)
		{
			myXmlTextWriter.WriteStartElement(sectionName);

            foreach (FieldInfo field in SerializeHelper.GetAllFields(obj.GetType()))
			{
				if(field.GetType().IsClass && ! field.FieldType.IsPrimitive && field.FieldType != typeof(string) && field.FieldType != typeof(decimal) && field.FieldType != typeof(DateTime))
				{
					//This is a custom class write it out as a complate node and start recursive function
					RecursiveWriteINIXml(myXmlTextWriter, field.GetValue(obj), field.Name);
				}
				else
				{
					if (field.GetValue(obj) == null)
						myXmlTextWriter.WriteElementString(field.Name.ToString(), "");
					else
						myXmlTextWriter.WriteElementString(field.Name.ToString(), field.GetValue(obj).ToString());
				}
			}


			myXmlTextWriter.WriteEndElement();
		}

		/// <summary>
		/// This is the DOM counterpart of RecursiveWriteINIXml and is used when the file already
		/// exists. The new element is appended after all of its children are built.
		/// </summary>
		private static void RecursiveWriteINIXmlNode(XmlDocument doc, XmlNode parentNode, Object obj, string sectionName)
		{
			XmlNode newEntryNode = doc.CreateNode(XmlNodeType.Element,sectionName,"") ;
			newEntryNode.InnerText = "" ;

            foreach (FieldInfo field in SerializeHelper.GetAllFields(obj.GetType()))
			{
				if(field.GetType().IsClass && ! field.FieldType.IsPrimitive && field.FieldType != typeof(string) && field.FieldType != typeof(decimal) && field.FieldType != typeof(DateTime))
				{
					//This is a custom class write it out as a complate node and start recursive function
					RecursiveWriteINIXmlNode(doc, newEntryNode, field.GetValue(obj), field.Name) ;
				}
				else
				{
					XmlNode component = doc.CreateNode(XmlNodeType.Element,field.Name.ToString(),"") ;
					if (field.GetValue(obj) == null)
						component.InnerText = "" ;
					else
						component.InnerText = field.GetValue(obj).ToString() ;

					newEntryNode.AppendChild(component) ;
				}
			}

			parentNode.AppendChild(newEntryNode) ;
		}

		///<summary>
		///<code>Read</code> deserializes the values for a given object from the settings file objName.settingTypeID.XML
		///<para>Where<br />
		///<code><paramref name="obj"/></code> is the name of the object who's values should be read from the settings file<br />
		///<code><paramref name="sectionName"/></code> is the section header within the file to read settings from<br />
		///<code><paramref name="settingType"/></code> is the level to read the data from settingTypeID <br />
		///</para>
		///</summary>
        public static void Read(object obj, string sectionName, Enum settingType)
		{
            SettingTypeID settingType2 = (SettingTypeID)settingType;

			XmlDocument doc = new XmlDocument() ;

			string sObjectFileName = obj.ToString() + "." + settingType2.ToString() + ".XML";

			if(new FileInfo(sObjectFileName).Exists)
			{
				//Read Xml
				try
				{
					doc.Load(sObjectFileName) ;

					XmlElement elem = doc.DocumentElement;
                    string xPathSection = "Section[@name='" + sectionName + "']";
					// When the section is missing, sectionNode is null. Every field lookup then
					// throws and is caught, so obj keeps its defaults.
					XmlNode sectionNode = elem.SelectSingleNode(xPathSection) ;

					RecursiveReadINIXml(obj, sectionNode) ;
				}
				catch
				{
					//Ignore all bad reads and allow the default values through
				}
			}
		}

		/// <summary>
		/// Each field gets its own try, so one missing or malformed value does not stop the fields
		/// after it.
		/// </summary>
		private static void RecursiveReadINIXml(object obj, XmlNode sectionNode)
		{
            foreach (FieldInfo field in SerializeHelper.GetAllFields(obj.GetType()))
			{
				string fieldName = field.Name.ToString() ;

				try
				{
					// The lookup uses the field name as a relative path and takes only the first
					// match.
					XmlNode component = sectionNode.SelectSingleNode(fieldName);

					if(field.GetType().IsClass && ! field.FieldType.IsPrimitive  && field.FieldType != typeof(string) && field.FieldType != typeof(decimal) && field.FieldType != typeof(DateTime))
					{
						// A nested object is filled in place, so it must already exist. Read never
						// creates nested instances.
						object nested = field.GetValue(obj);
						RecursiveReadINIXml(nested, component) ;
						field.SetValue(obj, nested);
					}
					else if(field.FieldType == typeof(bool))
					{
						// Field types not listed in this chain are skipped and keep their current
						// value.
						field.SetValue(obj, Convert.ToBoolean(component.InnerXml));
					}
					else if(field.FieldType == typeof(byte))
					{
						field.SetValue(obj, Convert.ToByte(component.InnerXml));
					}
					else if(field.FieldType == typeof(char))
					{
						field.SetValue(obj, Convert.ToChar(component.InnerXml));
					}
					else if(field.FieldType == typeof(DateTime))
					{
						field.SetValue(obj, Convert.ToDateTime(component.InnerXml));
					}
					else if(field.FieldType == typeof(decimal))
					{
						field.SetValue(obj, Convert.ToDecimal(component.InnerXml));
					}
					else if(field.FieldType == typeof(double))
					{
						// ToString on write and Convert on read both use the current culture. A
						// value such as 1.5 saved under one culture may fail to parse under
						// another, and the field then keeps its default.
						field.SetValue(obj, Convert.ToDouble(component.InnerXml));
					}
					else if(field.FieldType == typeof(Int16))
					{
						field.SetValue(obj, Convert.ToInt16(component.InnerXml));
					}
					else if(field.FieldType == typeof(Int32))
					{
						field.SetValue(obj, Convert.ToInt32(component.InnerXml));
					}
					else if(field.FieldType == typeof(Int64))
					{
						field.SetValue(obj, Convert.ToInt64(component.InnerXml));
					}
					else if(field.FieldType == typeof(SByte))
					{
						field.SetValue(obj, Convert.ToSByte(component.InnerXml));
					}
					else if(field.FieldType == typeof(Single))
					{
						field.SetValue(obj, Convert.ToSingle(component.InnerXml));
					}
					else if(field.FieldType == typeof(UInt16))
					{
						field.SetValue(obj, Convert.ToUInt16(component.InnerXml));
					}
					else if(field.FieldType == typeof(UInt32))
					{
						field.SetValue(obj, Convert.ToUInt32(component.InnerXml));
					}
					else if(field.FieldType == typeof(UInt64))
					{
						field.SetValue(obj, Convert.ToUInt64(component.InnerXml));
					}
					else if(field.FieldType == typeof(String))
					{
						field.SetValue(obj, component.InnerXml.ToString());
					}
				}
				catch
				{
					//Ignore all bad reads and allow the default values through
				}
			}
		}

        /// <summary>
        /// Returns an empty array when the file is missing or cannot be loaded.
        /// </summary>
        public static String[] ListSections(object obj, Enum settingType)
		{
            SettingTypeID settingType2 = (SettingTypeID)settingType;
            ArrayList alistSections = new ArrayList(); ;
            XmlDocument doc = new XmlDocument();

            string sObjectFileName = obj.ToString() + "." + settingType2.ToString() + ".XML";

            if (new FileInfo(sObjectFileName).Exists)
            {
                //Read Xml
                try
                {
                    doc.Load(sObjectFileName);

                    XmlElement elem = doc.DocumentElement;

                    string xPathSection = "/OptiINI/Section";
                    XmlNodeList sectionList = elem.SelectNodes(xPathSection);

                    foreach (XmlNode xNode in sectionList)
                    {
                        // A Section without a name attribute throws here. The catch then returns
                        // the names gathered before it.
                        alistSections.Add(xNode.Attributes["name"].Value);
                    }
                }
                catch
                {

                }
            }

            String[] sSections = new String[alistSections.Count];
            alistSections.CopyTo(sSections);
            return sSections;
        }
        #endregion
    }
}
