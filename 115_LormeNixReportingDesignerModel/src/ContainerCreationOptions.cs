/*
 * Holds an optional XML style fragment for a container and copies it into an XmlWriter. StyleXml
 * reports null or blank text as an empty string, and WriteStyle writes nothing in that case.
 */
using System.Xml;
using System.IO;
namespace LormeNix.Reporting.DesignerModel
   {
   public class ContainerCreationOptions
      {
      /// <summary>
      /// Style of container to include in chart item.
      /// </summary>
      /// <remarks>(0 - 1)</remarks>
      public string StyleXml
         {
         get { return string.IsNullOrWhiteSpace(_containerStyleXml) ? string.Empty : _containerStyleXml; }
         set { _containerStyleXml = value; }
         }

      public void WriteStyle(XmlWriter writer)
         {
         if (!string.IsNullOrWhiteSpace(_containerStyleXml))
            {
            using (var stringReader = new StringReader(_containerStyleXml))
            using (var reader = XmlReader.Create(stringReader))
               {
               while (reader.Read())
                  {
                  if (reader.NodeType == XmlNodeType.Element)
                     {
                     // Only the first element and its content are copied, then the method returns,
                     // so any later sibling elements in the stored text are ignored.
                     writer.WriteNode(reader, false);
                     return;
                     }
                  }
               }
            }
         }

      private string _containerStyleXml;
      }
   }
