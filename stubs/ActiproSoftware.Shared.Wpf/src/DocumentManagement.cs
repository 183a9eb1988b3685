// Stand-in for ActiproSoftware.Shared.Wpf's recent document management, as the reporting controls
// (part 022) and view models (part 081) use it: a list of document references, newest opened first,
// that keeps at most MaxDocumentCount unpinned ones and is saved to and read from XML.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;

namespace ActiproSoftware.Windows.DocumentManagement
{
    public interface IDocumentReference
    {
        Uri Location { get; set; }

        string Name { get; set; }

        bool IsPinnedRecentDocument { get; set; }
    }

    /// <summary>A document the user opened: where it is, its name, description and images, and data of the caller's in Tag.</summary>
    public class DocumentReference : IDocumentReference
    {
        public DocumentReference()
        {
        }

        public DocumentReference(Uri location)
        {
            Location = location;
        }

        public Uri Location { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public ImageSource ImageSourceLarge { get; set; }

        public ImageSource ImageSourceSmall { get; set; }

        public bool IsPinnedRecentDocument { get; set; }

        public DateTime LastOpenedDateTime { get; set; }

        public object Tag { get; set; }
    }

    /// <summary>
    /// The document references; changes between BeginUpdate and EndUpdate are one batch, told to
    /// listeners once (as a reset) by the last EndUpdate.
    /// </summary>
    public class DocumentReferenceCollection : ObservableCollection<DocumentReference>
    {
        private int _updateDepth;
        private bool _changedInUpdate;

        public bool IsUpdating => _updateDepth > 0;

        /// <summary>The references as they stand now, to go through while the collection changes.</summary>
        public IDocumentReference[] ToArray()
        {
            return Enumerable.ToArray<IDocumentReference>(this);
        }

        public bool Remove(IDocumentReference document)
        {
            return base.Remove(document as DocumentReference);
        }

        public void BeginUpdate()
        {
            _updateDepth++;
        }

        public void EndUpdate()
        {
            if (_updateDepth > 0 && --_updateDepth == 0 && _changedInUpdate)
            {
                _changedInUpdate = false;
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (IsUpdating)
            {
                _changedInUpdate = true;
                return;
            }

            base.OnCollectionChanged(e);
        }
    }

    /// <summary>The recent documents of an application.</summary>
    public class RecentDocumentManager
    {
        public DocumentReferenceCollection Documents { get; } = new DocumentReferenceCollection();

        public int MaxDocumentCount { get; set; } = 100;

        public int MaxFilteredDocumentCount { get; set; } = 10;

        /// <summary>Marks the document opened now and puts it first, adding it where it is not listed, and drops the oldest unpinned ones past MaxDocumentCount.</summary>
        public void NotifyDocumentOpened(Uri location, string name)
        {
            DocumentReference document = Documents.FirstOrDefault(d => d.Location == location);
            if (document == null)
            {
                document = new DocumentReference(location);
                Documents.Add(document);
            }

            document.Name = name;
            document.LastOpenedDateTime = DateTime.Now;
            Documents.Move(Documents.IndexOf(document), 0);
            var unpinned = Documents.Where(d => !d.IsPinnedRecentDocument).OrderByDescending(d => d.LastOpenedDateTime).ToList();
            foreach (DocumentReference old in unpinned.Skip(Math.Max(0, MaxDocumentCount)))
            {
                Documents.Remove(old);
            }
        }

        /// <summary>The documents as XML: location, name, description, pin and last opened time of each.</summary>
        public string Serialize()
        {
            return new XElement("RecentDocuments", Documents.Select(d => new XElement("Document",
                new XAttribute("Location", d.Location?.OriginalString ?? string.Empty),
                new XAttribute("Name", d.Name ?? string.Empty),
                new XAttribute("Description", d.Description ?? string.Empty),
                new XAttribute("IsPinned", d.IsPinnedRecentDocument),
                new XAttribute("LastOpened", d.LastOpenedDateTime.ToString("o", CultureInfo.InvariantCulture))))).ToString();
        }

        /// <summary>Replaces the documents with those of XML that Serialize wrote.</summary>
        public void Deserialize(string xml)
        {
            Documents.Clear();
            foreach (XElement element in XElement.Parse(xml).Elements("Document"))
            {
                Documents.Add(new DocumentReference(new Uri((string)element.Attribute("Location"), UriKind.RelativeOrAbsolute))
                {
                    Name = (string)element.Attribute("Name"),
                    Description = (string)element.Attribute("Description"),
                    IsPinnedRecentDocument = (bool)element.Attribute("IsPinned"),
                    LastOpenedDateTime = DateTime.Parse((string)element.Attribute("LastOpened"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                });
            }
        }
    }
}

namespace ActiproSoftware.Windows.Controls
{
    /// <summary>A button that opens a drop-down popup.</summary>
    public class DropDownButton : PopupButton
    {
    }
}

namespace ActiproSoftware.Windows.Input
{
    /// <summary>The reporting UI settings (part 022) import this namespace and call none of its types; this holder only makes the namespace exist.</summary>
    public static class NamespaceDoc
    {
    }
}
