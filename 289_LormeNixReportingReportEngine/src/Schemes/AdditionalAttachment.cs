/*
 * Represents one extra attachment entry (a path, an action for when it is missing, and a prompt
 * flag) that raises change notifications when edited and can be ordered and compared by value. A
 * list of entries is stored as XML: WriteToXml emits an AdditionalAttachments root with one Entry
 * per item, and LoadFromXml reads that shape back into objects. CompareAttachmentLists loads two
 * such XML strings and compares them without regard to entry order, using CompareTo on each pair
 * of sorted entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    public class AdditionalAttachment : BaseObservable, IComparable<AdditionalAttachment>
    {
        #region Constant Strings

        private const string AdditionalAttachmentsRootTagName = "AdditionalAttachments";
        private const string AdditionalAttachmentsEntryTagName = "Entry";
        /// <summary>
        /// The Path, MissingAttachmentAction and PromptForAttachments names serve both as XML
        /// element names and as the names passed to OnPropertyChanged, so changing one changes the
        /// stored XML format and the notified property name together.
        /// </summary>
        private const string AdditionalAttachmentsPathTagName = "Path";
        private const string AdditionalAttachmentsMissingAttachmentsTagName = "MissingAttachmentAction";
        private const string AdditionalAttachmentsPromptForAttachmentsTagName = "PromptForAttachments";

        #endregion

        #region Fields

        private string _path;
        private MissingAttachmentAction _missingAttachmentAction;
        private bool _promptForAttachments;

        #endregion

        #region Constructors

        /// <summary>
        /// These defaults match what LoadFromXml assumes for an absent child element: empty path,
        /// Continue, and no prompt.
        /// </summary>
        public AdditionalAttachment() : this(string.Empty, MissingAttachmentAction.Continue, false)
        {
        }

        /// <summary>
        /// Sets the fields directly without raising change notifications; LoadFromXml builds each
        /// parsed entry through this constructor.
        /// </summary>
        internal AdditionalAttachment(string path, MissingAttachmentAction missingAttachmentAction, bool promptForAttachments)
        {
            _path = path;
            _missingAttachmentAction = missingAttachmentAction;
            _promptForAttachments = promptForAttachments;
        }

        #endregion

        #region Properties

        #region Path

        public string Path
        {
            get { return _path; }
            // Notification is raised only when the value actually changes, so assigning the same
            // value again is silent; the other two setters follow the same rule.
            set
            {
                if (_path != value)
                {
                    _path = value;
                    OnPropertyChanged(AdditionalAttachmentsPathTagName);
                }
            }
        }

        #endregion

        #region MissingAttachmentAction

        public MissingAttachmentAction MissingAttachmentAction
        {
            get { return _missingAttachmentAction; }
            set
            {
                if (_missingAttachmentAction != value)
                {
                    _missingAttachmentAction = value;
                    OnPropertyChanged(AdditionalAttachmentsMissingAttachmentsTagName);
                }
            }
        }

        #endregion

        #region PromptForAttachments

        public bool PromptForAttachments
        {
            get { return _promptForAttachments; }
            set
            {
                if (_promptForAttachments != value)
                {
                    _promptForAttachments = value;
                    OnPropertyChanged(AdditionalAttachmentsPromptForAttachmentsTagName);
                }
            }
        }

        #endregion

        #endregion

        #region IComparable<AdditionalAttachment> Members

        /// <summary>
        /// Orders by Path using the culture-sensitive string comparison, then by the enum's
        /// underlying value, then by the flag with false before true; each later key is consulted
        /// only when all earlier keys tie.
        /// </summary>
        public int CompareTo(AdditionalAttachment other)
        {
            var result = Path.CompareTo(other.Path);
            if (result == 0)
            {
                result = MissingAttachmentAction.CompareTo(other.MissingAttachmentAction);
                result = result == 0 ? PromptForAttachments.CompareTo(other.PromptForAttachments) : result;
            }

            return result;
        }

        #endregion

        #region IEquatable<AdditionalAttachment> Members

        /// <summary>
        /// Equality means CompareTo returns 0, so two entries are equal exactly when all three
        /// values tie; null or an object of another type gives false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var additionalAttachment = obj as AdditionalAttachment;
            return additionalAttachment != null && this.CompareTo(additionalAttachment) == 0;
        }

        #endregion

        #region GetHashCode

        /// <summary>
        /// Combines the same three values that Equals compares, with a null path contributing 0.
        /// </summary>
        public override int GetHashCode()
        {
            return (_path?.GetHashCode() ?? 0) ^ _missingAttachmentAction.GetHashCode() ^ _promptForAttachments.GetHashCode();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns an empty list, never null, for null, blank or unparseable input.
        /// </summary>
        public static List<AdditionalAttachment> LoadFromXml(string additionalAttachmentsXml)
        {
            var list = new List<AdditionalAttachment>();

            if (!string.IsNullOrWhiteSpace(additionalAttachmentsXml))
            {
                var xmlDocument = new XmlDocument();
                try
                {
                    xmlDocument.LoadXml(additionalAttachmentsXml);
                    // Only Entry elements directly under an AdditionalAttachments root are read;
                    // XML of any other shape yields no entries.
                    foreach (XmlNode additionalAttachmentNode in xmlDocument.SelectNodes("/AdditionalAttachments/Entry"))
                    {
                        // Each entry starts from the defaults, so a missing child element leaves
                        // that value unchanged, e.g. an Entry holding only Path yields Continue
                        // and false.
                        var path = string.Empty;
                        var missingAttachmentAction = MissingAttachmentAction.Continue;
                        var promptForAttachments = false;
                        foreach (XmlNode node in additionalAttachmentNode.ChildNodes)
                        {
                            switch (node.Name)
                            {
                                case AdditionalAttachmentsPathTagName:
                                    path = node.InnerText;
                                    break;
                                case AdditionalAttachmentsMissingAttachmentsTagName:
                                    // Text that does not parse as the enum falls back to Continue
                                    // rather than failing the load.
                                    if (!Enum.TryParse(node.InnerText, out missingAttachmentAction))
                                    {
                                        missingAttachmentAction = MissingAttachmentAction.Continue;
                                    }
                                    break;
                                case AdditionalAttachmentsPromptForAttachmentsTagName:
                                    // bool.TryParse ignores case, so the True and False written by
                                    // WriteToXml read back correctly; any other text becomes
                                    // false.
                                    if (!bool.TryParse(node.InnerText, out promptForAttachments))
                                    {
                                        promptForAttachments = false;
                                    }
                                    break;
                                default:
                                    // Any other child node name aborts the whole load: the
                                    // exception is caught below and the list is cleared, so one
                                    // bad Entry discards even the valid entries read before it.
                                    throw new XmlException(string.Format(@"Unknown element ""{0}"" found in the provided xml.", node.Name));
                            }
                        }
                        list.Add(new AdditionalAttachment(path, missingAttachmentAction, promptForAttachments));
                    }
                }
                catch (XmlException)
                {
                    // Clear the list because we aren't able to load
                    list.Clear();
                }
            }

            return list;
        }

        /// <summary>
        /// Each entry always writes all three elements, so LoadFromXml reads back the same values
        /// that were written.
        /// </summary>
        public static string WriteToXml(IEnumerable<AdditionalAttachment> additionalAttachments)
        {
            var stringWriter = new StringWriter();
            var xmlWriter = XmlWriter.Create(stringWriter);
            var hasAdditionalAttachments = false;
            xmlWriter.WriteStartElement(AdditionalAttachmentsRootTagName);
            foreach (var additionalAttachment in additionalAttachments)
            {
                hasAdditionalAttachments = true;
                xmlWriter.WriteStartElement(AdditionalAttachmentsEntryTagName);
                xmlWriter.WriteElementString(AdditionalAttachmentsPathTagName, additionalAttachment.Path);
                xmlWriter.WriteElementString(AdditionalAttachmentsMissingAttachmentsTagName, additionalAttachment.MissingAttachmentAction.ToString());
                xmlWriter.WriteElementString(AdditionalAttachmentsPromptForAttachmentsTagName, additionalAttachment.PromptForAttachments.ToString());
                xmlWriter.WriteEndElement(); // AdditionalAttachmentsEntryTagName
            }
            xmlWriter.WriteEndElement(); // AdditionalAttachmentsRootTagName
            xmlWriter.Close();

            // An empty sequence yields null rather than an empty root element, and LoadFromXml in
            // turn reads null as an empty list.
            return hasAdditionalAttachments ? stringWriter.ToString() : null;
        }

        /// <summary>
        /// Results a -1 if first is less than second, 1 if first is greater than second, and 0 if first equals second.
        /// </summary>
        public static int CompareAttachmentLists(string firstXml, string secondXml)
        {
            // Both inputs go through LoadFromXml, so malformed XML counts as an empty list and
            // compares equal to null or blank input.
            var first = LoadFromXml(firstXml);
            var second = LoadFromXml(secondXml);

            // Very quick return in special case as both are empty strings
            if (first == null || first.Count == 0)
            {
                if (second == null || second.Count == 0)
                    return 0;
            }

            // Quick returns on less or greater than
            if (first == null) return -1;
            if (second == null) return 1;
            // A list with fewer entries sorts first, e.g. one entry against two returns -1
            // whatever the entries contain.
            if (first.Count < second.Count) return -1;
            if (first.Count > second.Count) return 1;

            // Length is same need to begin to look at the attachments
            first.Sort();
            second.Sort();
            for (var i = 0; i < first.Count; i++)
            {
                // Pairs are compared in sorted order, and the first pair that differs decides the
                // result.
                var result = first[i].CompareTo(second[i]);
                if (result != 0) return result;
            }
            return 0;
        }

        #endregion
    }
}
