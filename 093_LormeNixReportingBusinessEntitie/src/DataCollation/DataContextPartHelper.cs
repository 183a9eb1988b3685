using System;
using System.Xml;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
	/// <summary>
	/// Helper methods for DataContextPart
	/// </summary>
	internal static class DataContextPartHelper
	{
		public const string RootElementName = "DataContextPart";

		/// <summary>
		/// Writes to XML.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="contextPart">The context part.</param>
		internal static void WriteToXml(XmlWriter writer, DataContextPart contextPart)
		{
			writer.WriteStartElement(RootElementName);
			var bytes = SerializationHelper.ToBytes(contextPart);
			writer.WriteBase64(bytes, 0, bytes.Length);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads from XML.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns></returns>
		internal static DataContextPart ReadFromXml(XmlNode node)
		{
			var bytes = Convert.FromBase64String(node.InnerText);
			return SerializationHelper.ToObject(bytes) as DataContextPart;
		}
	}
}
