using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.RawDataAccess.Objects
{
	/// <summary>
	/// This is a collection of useful miscellania for dealing with CRI entries 
	/// stored in LormeNixCoreData as PackageItems.
	/// </summary>
	public static class CriDefinitionHelper
	{
		public const string CriSettingsRootTag = "CustomReportItems";
		public const string CustomReportItemTagName = "CustomReportItem";

		internal const string CriDefinitionTypeTag = "Type";
		internal const string CriDefinitionModuleTag = "CodeModule";
		internal const string CriDefinitionClassTag = "ClassName";
		internal const string CriDefinitionSequenceTag = "Sequence";
		internal const string CriDefinitionIsUserTag = "IsUserDefined";

		/// <summary>
		/// Entries read without a Sequence element keep this value until ReadCollectionXml numbers
		/// them, so unsequenced items sort after every explicit one.
		/// </summary>
		const int _noSequence = Int32.MaxValue; // Sorts last

		//========================================================================
		#region Comparing CRI definitions

		public static readonly IComparer<CriDefinition> CompareBySequence = new CompareCrisBySequence();

		class CompareCrisBySequence :
			IComparer<CriDefinition>
		{
			/// <summary>
			/// A null definition on either side throws; callers only sort lists built from non-null
			/// entries.
			/// </summary>
			public int Compare(CriDefinition lhs, CriDefinition rhs)
			{
				return lhs.Sequence.CompareTo(rhs.Sequence);
			}
		}

		#endregion // Comparing CRI definitions
		//========================================================================

		#region Serialization

		/// <summary>
		/// Deserialize CRI definitions from an XML text block.
		/// </summary>
		/// <param name="xmlText">The XML text to process.</param>
		/// <returns>A sorted list of cri definitions, never null.</returns>
		public static IList<CriDefinition> DecodeCollection(string xmlText)
		{
			// Null, empty or whitespace text yields an empty array rather than an exception.
			if (!String.IsNullOrWhiteSpace(xmlText))
			{
				using (var reader = new StringReader(xmlText))
				{
					using (var xmlReader = XmlReader.Create(reader))
					{
						try
						{
							// A document whose first element is not the CRI root tag is treated as
							// empty.
							if (XmlHelper.ReadToFirstElement(xmlReader) && xmlReader.LocalName == CriSettingsRootTag)
							{
								return ReadCollectionXml(xmlReader);
							}
						}
						catch (XmlException)
						{ }
					}
				}
			}
			return new CriDefinition[0];
		}

		/// <summary>
		/// Read a collection of CRI definitions from an XML reader.
		/// </summary>
		/// <param name="reader">The reader with the CRI definitions.</param>
		/// <returns>A sorted list of CRI definitions with Sequence set from XML or enumerated.</returns>
		public static IList<CriDefinition> ReadCollectionXml(XmlReader reader)
		{
			List<CriDefinition> results = new List<CriDefinition>();
			List<CriDefinition> unsequenced = new List<CriDefinition>();

			// Read any contained values
			if (!reader.IsEmptyElement)
			{
				// Unsequenced entries are held back in document order and numbered after the
				// explicitly sequenced ones once those are sorted.

				while (XmlHelper.GetNextNamedElement(reader, CustomReportItemTagName))
				{
					// Entries missing Type, CodeModule or ClassName come back null and are dropped
					// here.
					CriDefinition criDef = ReadXml(reader);
					if (criDef != null)
					{
						// Decode the sequence number
						if (criDef.Sequence == _noSequence)
						{
							unsequenced.Add(criDef);
							continue;
						}

						results.Add(criDef);
					}
				}
			}

			// Sort into presentation order
			results.Sort(CompareBySequence);

			int nextSequence = results.Count > 0 ? results[results.Count - 1].Sequence + 1 : 0;
			foreach (CriDefinition unsequencedDef in unsequenced)
			{
				unsequencedDef.Sequence = nextSequence++;
				results.Add(unsequencedDef);
			}

			return results;
		}

		/// <summary>
		/// Read a single CRI definition from the provided reader.
		/// This will take all content until the end of the current element.
		/// The caller is responsible for this.
		/// </summary>
		/// <param name="reader">The reader to use to load the CRI definition.</param>
		/// <returns>The populated definition, or null if it was not found</returns>
		public static CriDefinition ReadXml(XmlReader reader)
		{
			// An empty element has no children to read, and the reader stays positioned on it.
			if (reader.IsEmptyElement)
				return null;

			string typeID = null;
			string codeModule = null;
			string className = null;
			int sequence = _noSequence;
			// IsUserDefined defaults to true when the element is absent, which is the case for XML
			// written with the flag suppressed.
			bool isUserDefined = true;

			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					switch (reader.LocalName)
					{
					case CriDefinitionTypeTag:
						typeID = XmlHelper.ReadElementAsText(reader);
						break;
					case CriDefinitionModuleTag:
						codeModule = XmlHelper.ReadElementAsText(reader);
						break;
					case CriDefinitionClassTag:
						className = XmlHelper.ReadElementAsText(reader);
						break;
					case CriDefinitionSequenceTag:
						// The ref arguments keep their defaults when the element text cannot be
						// parsed.
						XmlHelper.ReadElementAsInt(reader, ref sequence);
						break;
					case CriDefinitionIsUserTag:
						XmlHelper.ReadElementAsBool(reader, ref isUserDefined);
						break;
					default:
						// Unknown child elements are skipped whole so the loop's EndElement check
						// only ever sees this definition's own closing tag.
						XmlHelper.SkipXmlElement(reader);
						break;
					}
				}
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					// The first end tag at this level is the end of the CustomReportItem, so
					// reading stops with the reader on it.
					break;
				}
			}

			CriDefinition results = null;
			// All three identifying fields must be non-blank; Sequence and IsUserDefined always
			// have defaults.
			if (!String.IsNullOrWhiteSpace(typeID) && !String.IsNullOrWhiteSpace(codeModule) && !String.IsNullOrWhiteSpace(className))
			{
				results = new CriDefinition(typeID, codeModule, className, sequence, isUserDefined);
			}

			return results;
		}

		/// <summary>
		/// Encode the specified set of CRI definitions Xml text.
		/// </summary>
		/// <param name="definitions">The entities to encode.</param>
		/// <param name="surpressIsUserDefined">A value indicating whether or not to suppress writing this attribute.</param>
		/// <returns>An XML string with the encoded entities.</returns>
		public static string EncodeCollection(IEnumerable<CriDefinition> definitions, bool surpressIsUserDefined)
		{
			StringBuilder sb = new StringBuilder();
			// The writer must be disposed before the builder is read so buffered output is
			// flushed.
			using (XmlWriter writer = XmlWriter.Create(sb))
			{
				WriteCollectionXml(writer, definitions, surpressIsUserDefined);
			}
			return sb.ToString();
		}

		public static void WriteCollectionXml(XmlWriter writer, IEnumerable<CriDefinition> definitions, bool surpressIsUserDefined)
		{
			writer.WriteStartElement(CriSettingsRootTag);

			foreach (CriDefinition criDef in definitions)
			{
				WriteXml(writer, criDef, surpressIsUserDefined);
			}

			writer.WriteEndElement();
		}

		public static void WriteXml(XmlWriter writer, CriDefinition definition, bool surpressIsUserDefined)
		{
			writer.WriteStartElement(CustomReportItemTagName);
			writer.WriteElementString(CriDefinitionTypeTag, definition.TypeId);
			writer.WriteElementString(CriDefinitionModuleTag, definition.FileName);
			writer.WriteElementString(CriDefinitionClassTag, definition.ClassName);
			// Invariant culture keeps the number parseable regardless of the machine's regional
			// settings.
			writer.WriteElementString(CriDefinitionSequenceTag, definition.Sequence.ToString(CultureInfo.InvariantCulture));
			if (!surpressIsUserDefined)
				writer.WriteElementString(CriDefinitionIsUserTag, definition.IsUserDefined.ToString());

			writer.WriteEndElement();
		}

		#endregion Serialization
	}
}
