using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    /// <summary>
    /// Base for instructions written to and read from XML, each under the root element name its
    /// subclass supplies. Both data selections stay null until set, and null is distinct from an
    /// empty list.
    /// </summary>
    [Serializable]
    public abstract class BaseInstruction : BaseEntity
    {
        #region Class Constants

        private const string _originalInstructionIndexElementName = "OriginalInstructionIndex";
        private const string _currentDataSelectionElementName = "CurrentDataSelection";
        private const string _originalUserDataSelectionElementName = "OriginalUserDataSelection";

        #endregion

        #region Fields

        /// <summary>
        /// Private copies, so later changes to the caller's collection do not reach the
        /// instruction.
        /// </summary>
        private List<DataContextPart> _currentDataSelection;
        private List<DataContextPart> _originalUserDataSelection;
        private int? _originalInstructionIndex;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current data selection.
        /// </summary>
        /// <value>The current data selection.</value>
        public ReadOnlyCollection<DataContextPart> CurrentDataSelection
        {
            get 
            {
                // Null is passed through rather than turned into an empty collection, so callers
                // must check for it.
                return _currentDataSelection != null
                    ? _currentDataSelection.AsReadOnly()
                    : null;
            }
        }

        /// <summary>
        /// Gets the original user data selection.
        /// </summary>
        /// <value>The original user data selection.</value>
        public ReadOnlyCollection<DataContextPart> OriginalUserDataSelection
        {
            get 
            {
                return _originalUserDataSelection != null
                    ? _originalUserDataSelection.AsReadOnly()
                    : null;
            }
        }

        /// <summary>
        /// Gets or sets the index of the original instruction.
        /// </summary>
        /// <value>The index of the original instruction.</value>
        public int? OriginalInstructionIndex
        {
            get
            {
                return _originalInstructionIndex;
            }
            set
            {
                _originalInstructionIndex = value;
            }
        }

        /// <summary>
        /// Gets the name of the root element for this class.
        /// </summary>
        /// <value>The name of the root element.</value>
        /// <remarks>This needs to be overriden by the inheriting class.</remarks>
        public virtual string RootElementName
        {
            // Returns null here, and WriteToXml passes this name straight to WriteStartElement, so
            // every subclass that is written must override it.
            get { return null; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseInstruction"/> class.
        /// </summary>
        protected BaseInstruction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseInstruction"/> class.
        /// </summary>
        /// <param name="currentDataSelection">The current data selection.</param>
        protected BaseInstruction(ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // A null selection leaves the field null, and the CurrentDataSelection getter then
            // returns null.
            if (currentDataSelection != null)
            {
                _currentDataSelection = new List<DataContextPart>(currentDataSelection);
            }
        }

        /// <summary>
        /// Copies the selection into a new list. A null argument leaves any earlier value in place
        /// rather than clearing it.
        /// </summary>
        public void InitializeOriginalUserDataSelection(ReadOnlyCollection<DataContextPart> originalUserDataSelection)
        {
            if (originalUserDataSelection != null)
            {
                _originalUserDataSelection = new List<DataContextPart>(originalUserDataSelection);
            }
        }

        /// <summary>
        /// Writes to XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instruction">The instruction.</param>
        public static void WriteToXml(XmlWriter writer, BaseInstruction instruction)
        {
            // The start element, the content and the end element must stay in this order so each
            // instruction is one well-formed element.
            writer.WriteStartElement(instruction.RootElementName);
            instruction.WriteContent(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads from XML.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        public static BaseInstruction ReadFromXml(XmlNode node)
        {
            // Dispatches on the element name. An unknown name returns null rather than throwing,
            // so callers must check the result.
            switch (node.Name)
            {
                case "ReportInstruction":
                    return new ReportInstruction(node);
                case IncludeFileInstruction.IncludeFileInstructionRootElementName:
                    return new IncludeFileInstruction(node);
                case "ProcessingCommandInstruction":
                    return new ProcessingCommandInstruction(node);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Called to ontribute serialised data.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected virtual void WriteContent(XmlWriter writer)
        {
            // Base elements are written first, and subclasses append theirs after calling this
            // method.
            XmlHelper.WriteGuidElement(writer, "Id", _id);
            XmlHelper.WriteNullableIntElement(writer, _originalInstructionIndexElementName, _originalInstructionIndex);
            XmlHelper.SerialiseObjectsAsXml(
                writer, 
                _currentDataSelectionElementName, 
                "DataContextPart",
                _currentDataSelection,
                DataContextPartHelper.WriteToXml);
            XmlHelper.SerialiseObjectsAsXml(
                writer,
                _originalUserDataSelectionElementName,
                "DataContextPart",
                _originalUserDataSelection,
                DataContextPartHelper.WriteToXml);
        }

        /// <summary>
        /// Deserialises the content.
        /// </summary>
        /// <param name="node">The node.</param>
        protected void DeserialiseContent(XmlNode node)
        {
            // Only element children are parsed, and whitespace, comments and text nodes are
            // skipped. If an element repeats, the later one wins.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    TryParseElement(childNode);
                }
            }
        }

        /// <summary>
        /// Tries to deserialise a XmlNode.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        protected virtual bool TryParseElement(XmlNode node)
        {
            // Returns false for names it does not recognise, so an override can try its own names
            // before falling back to this method.
            switch (node.Name)
            {
                case "Id":
                    XmlHelper.Deserialise(node, "Id", Guid.TryParse, ref _id);
                    break;
                case _originalInstructionIndexElementName:
                    XmlHelper.DeserialiseNullable(node, _originalInstructionIndexElementName, Int32.TryParse, ref _originalInstructionIndex);
                    break;
                case _currentDataSelectionElementName:
                    // A fresh list is made for each matching element, so a repeated element
                    // replaces the earlier contents instead of appending to them.
                    _currentDataSelection = new List<DataContextPart>();
                    XmlHelper.DeserialiseObjectCollection(node, _currentDataSelectionElementName, _currentDataSelection, "DataContextPart", DataContextPartHelper.ReadFromXml);
                    break;
                case _originalUserDataSelectionElementName:
                    _originalUserDataSelection = new List<DataContextPart>();
                    XmlHelper.DeserialiseObjectCollection(node, _originalUserDataSelectionElementName, _originalUserDataSelection, "DataContextPart", DataContextPartHelper.ReadFromXml);
                    break;
                default:
                    return false;
            }

            return true;
        }
    }
}
