/*
 * Lets a context-types descriptor be saved and restored as XML text, so document changes can
 * snapshot it. BuildMemento writes the descriptor through the base ToXml. RestoreFromMemento reads
 * it back through FromXml only when the root element is ContextTypes, and then flags the result.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    public class MementoContextTypesDescriptor : ContextTypesDescriptor, IDocumentMemento
    {
        public MementoContextTypesDescriptor(List<DataContextType> supportedTypes, string selectedTypes)
            : base(supportedTypes, selectedTypes)
        {
        }

        /// <summary>
        /// The context argument is not used.
        /// </summary>
        public string BuildMemento(object context)
        {
            StringBuilder sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                this.ToXml(writer);
            }

            // The writer is disposed before the builder is read, so all buffered output reaches
            // the string.
            return sb.ToString();
        }

        public void RestoreFromMemento(string memento, DocumentUpdateResult result)
        {
            // Null, empty or whitespace text leaves the descriptor unchanged and sets no flag.
            if (!string.IsNullOrWhiteSpace(memento))
            {
                using (var textReader = new StringReader(memento))
                {
                    using (var xmlReader = XmlReader.Create(textReader))
                    {
                        if (XmlHelper.TryReadToRootElement(xmlReader) && xmlReader.LocalName == "ContextTypes")
                        {
                            this.FromXml(xmlReader);
                            result.ContextTypesChanged = true;
                        }
                    }
                }
            }
        }
    }
}
