/*
 * Loads, tests, merges and trims WPF FlowDocuments stored as XAML strings. LoadDocument turns any
 * non-empty string into a document, and the merge and trim methods load both inputs through it.
 * They then change the target's block list and serialize the result again with XamlWriter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Markup;

namespace LormeNix.Foundation.Utilities.Xml
{
  public static class FlowDocumentHelper
  {
    /// <summary>
    /// Returns null only for a null or empty string. When parsing raises XamlParseException or the
    /// root is not a FlowDocument, the raw input, markup included, becomes the text of one
    /// Paragraph. CheckCharacters is off so that characters invalid in XML do not stop the reader.
    /// </summary>
    public static System.Windows.Documents.FlowDocument LoadDocument (string xamlDoc)
    {
      if (string.IsNullOrEmpty(xamlDoc))
        return null;
      object obj = null;
      try
      {
        obj = System.Windows.Markup.XamlReader.Load((System.Xml.XmlReader) System.Xml.XmlReader.Create((TextReader) new StringReader(xamlDoc), new System.Xml.XmlReaderSettings()
        {
          CheckCharacters = false
        }));
      }
      catch (XamlParseException ex)
      {
      }
      if (obj is System.Windows.Documents.FlowDocument flowDoc)
        return flowDoc;
      System.Windows.Documents.Paragraph block = new System.Windows.Documents.Paragraph();
      new System.Windows.Documents.TextRange(block.ContentStart, block.ContentEnd).Text = xamlDoc;
      return new System.Windows.Documents.FlowDocument((System.Windows.Documents.Block) block);
    }

    /// <summary>
    /// XAML that fails to parse counts as non-empty, and a root other than FlowDocument counts as
    /// empty. Otherwise the document is empty only when every block's text is empty.
    /// </summary>
    public static bool IsContentEmpty(string flowValue)
    {
      if (string.IsNullOrEmpty(flowValue))
        return true;
      try
      {
        if (System.Windows.Markup.XamlReader.Load((System.Xml.XmlReader) System.Xml.XmlReader.Create((TextReader) new StringReader(flowValue), new System.Xml.XmlReaderSettings()
        {
          CheckCharacters = false
        })) is System.Windows.Documents.FlowDocument loadedDocument)
        {
          foreach (System.Windows.Documents.Block block in loadedDocument.Blocks)
          {
            System.Windows.Documents.TextRange textRange = new System.Windows.Documents.TextRange(block.ContentStart, block.ContentEnd);
            if (!string.IsNullOrEmpty(textRange.Text))
              return false;
          }
        }
      }
      catch (XamlParseException ex)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Source blocks go to the end of the target. An empty target returns the source string
    /// unchanged, and plain text on either side is first wrapped in a paragraph by LoadDocument.
    /// </summary>
    public static string AppendFlowDocument (string xamlSourceDoc, string xamlTargetDoc)
    {
      System.Windows.Documents.FlowDocument flowDocument = FlowDocumentHelper.LoadDocument(xamlSourceDoc);
      System.Windows.Documents.FlowDocument doc = FlowDocumentHelper.LoadDocument(xamlTargetDoc);
      if (doc == null)
        return xamlSourceDoc;
      if (flowDocument != null && flowDocument.Blocks.Any<System.Windows.Documents.Block>())
        doc.Blocks.AddRange((IEnumerable) flowDocument.Blocks.ToList<System.Windows.Documents.Block>());
      return System.Windows.Markup.XamlWriter.Save((object) doc);
    }

    /// <summary>
    /// Removes the first run of consecutive target blocks whose texts equal the source blocks'
    /// texts in order. For target texts [A, B, C, B, C] and source [B, C], the loop tries offsets 0
    /// to 3, matches at 1 and leaves [A, B, C]. When the source has more blocks than the target,
    /// nothing matches and the target is only re-serialized.
    /// </summary>
    public static string RemoveBlocksFromFlowDocument (string xamlDocument, string xamlFlowDocument)
    {
      System.Windows.Documents.FlowDocument flowDocument1 = FlowDocumentHelper.LoadDocument(xamlDocument);
      System.Windows.Documents.FlowDocument flowDocument2 = FlowDocumentHelper.LoadDocument(xamlFlowDocument);
      if (flowDocument2 == null || flowDocument1 == null || !flowDocument2.Blocks.Any<System.Windows.Documents.Block>() || !flowDocument1.Blocks.Any<System.Windows.Documents.Block>())
        return xamlFlowDocument;
      IEnumerable<string> source1 = flowDocument1.Blocks.Select<System.Windows.Documents.Block, string>((Func<System.Windows.Documents.Block, string>) (b => new System.Windows.Documents.TextRange(b.ContentStart, b.ContentEnd).Text));
      IEnumerable<string> source2 = flowDocument2.Blocks.Select<System.Windows.Documents.Block, string>((Func<System.Windows.Documents.Block, string>) (b => new System.Windows.Documents.TextRange(b.ContentStart, b.ContentEnd).Text));
      int num1 = source2.Count<string>();
      int num2 = source1.Count<string>();
      for (int index = 0; index <= num1 - num2; ++index)
      {
        if (source2.Skip<string>(index).Take<string>(source1.Count<string>()).SequenceEqual<string>(source1))
        {
          // ToList copies the matched blocks first, because removing them while the lazy Skip/Take
          // still enumerates Blocks would change the collection during enumeration.
          foreach (System.Windows.Documents.Block block in flowDocument2.Blocks.Skip<System.Windows.Documents.Block>(index).Take<System.Windows.Documents.Block>(source1.Count<string>()).ToList<System.Windows.Documents.Block>())
            flowDocument2.Blocks.Remove(block);
          break;
        }
      }
      return System.Windows.Markup.XamlWriter.Save((object) flowDocument2);
    }
  }
}
