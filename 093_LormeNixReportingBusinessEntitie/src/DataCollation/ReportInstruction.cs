/*
 * Carries the settings for running one report: the run id, a page-number reset, flags for empty
 * pages and output streams, an index for reused artifacts, a list of page-numbering actions and a
 * list of attachment file paths from a prompt. WriteContent adds these to the base content as XML,
 * and TryParseElement reads them back one element at a time, passing unknown names to the base
 * class. The XmlNode constructor prepares an empty attachment list, parses, and raises a
 * deserialisation error if the run id is still empty. The setters here assign plainly and raise no
 * change notification.
 */
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable]
    public class ReportInstruction : BaseInstruction
    {
        public const string ReportInstructionRootElementName = "ReportInstruction";

        private const string _runReportIdElementName = "RunReportId";
        private const string _resetPageNumberElementName = "ResetPageNumber";
        private const string _suppressEmptyPagesElementName = "SuppressEmptyPages";
        private const string _startNewOutputStreamElementName = "StartNewOutputStream";
        private const string _immediateOutputStreamElementName = "ImmediateOutputStream";
        private const string _includeInImmediateOutputElementName = "IncludeInImmediateOutput";
        private const string _reuseArtifactsIndexElementName = "ReuseArtifactsIndex";
        private const string _pageNumberingActionsElementName = "PageNumberingActions";
        private const string _pageNumberingActionElementName = "PageNumberingAction";
        private const string _attachmentsFromPromptElementName = "AttachmentsFromPrompt";
        private const string _attachmentFromPromptElementName = "FilePath";

        /// <summary>
        /// Has only a getter; it is set by the Guid constructor or from the RunReportId element,
        /// and stays Guid.Empty after the parameterless constructor.
        /// </summary>
        private Guid _runReportId;
        /// <summary>
        /// Nullable so an unset value stays distinct from a real 0; the same holds for
        /// _reuseArtifactsIndex.
        /// </summary>
        private Nullable<int> _resetPageNumber;
        private Boolean _suppressEmptyPages;
        private Boolean _startNewOutputStream;
        private Boolean _immediateOutputStream;
        private Boolean _includeInImmediateOutput;
        private Nullable<int> _reuseArtifactsIndex;
        /// <summary>
        /// Created lazily by the PageNumberingActions getter, or replaced by a fresh list when the
        /// XML holds the element, so it can be null until one of these happens.
        /// </summary>
        private List<PageNumberingAction> _pageNumberingActions;
        /// <summary>
        /// Null after the parameterless and Guid constructors; the XmlNode constructor starts it as
        /// an empty list, and the setter accepts any list, null included.
        /// </summary>
        private List<String> _attachmentsFromPrompt;

        public Guid RunReportId { get { return _runReportId; } }

        public Nullable<int> ResetPageNumber { get { return _resetPageNumber; } set { _resetPageNumber = value; } }

        public Boolean SuppressEmptyPages { get { return _suppressEmptyPages; } set { _suppressEmptyPages = value; } }

        public Boolean StartNewOutputStream { get { return _startNewOutputStream; } set { _startNewOutputStream = value; } }

        public Boolean ImmediateOutputStream { get { return _immediateOutputStream; } set { _immediateOutputStream = value; } }

        public Boolean IncludeInImmediateOutput { get { return _includeInImmediateOutput; } set { _includeInImmediateOutput = value; } }

        public Nullable<int> ReuseArtifactsIndex { get { return _reuseArtifactsIndex; } set { _reuseArtifactsIndex = value; } }

        public List<String> AttachmentsFromPrompt { get { return _attachmentsFromPrompt; } set { _attachmentsFromPrompt = value; } }

        /// <summary>
        /// The property has no setter, but the list it returns is the live field, so callers add
        /// and remove actions through it; the first read creates an empty list.
        /// </summary>
        public List<PageNumberingAction> PageNumberingActions
        {
            get
            {
                if (_pageNumberingActions == null)
                    _pageNumberingActions = new List<PageNumberingAction>();

                return _pageNumberingActions;
            }
        }

        public override string RootElementName { get { return ReportInstructionRootElementName; } }

        public ReportInstruction()
            : base()
        {
        }

        /// <summary>
        /// currentDataSelection goes to the base class; only the run id is kept here.
        /// </summary>
        public ReportInstruction(Guid runReportId, ReadOnlyCollection<DataContextPart> currentDataSelection)
            : base(currentDataSelection)
        {
            _runReportId = runReportId;
        }

        public ReportInstruction(XmlNode node)
            : this()
        {
            // Starts empty so that XML without an AttachmentsFromPrompt element ends with an empty
            // list rather than null.
            _attachmentsFromPrompt = new List<string>();
            DeserialiseContent(node);
            // Checked only after parsing because RunReportId may sit anywhere among the child
            // elements; both an absent element and an explicit empty Guid leave Guid.Empty here.
            if (_runReportId == Guid.Empty)
            {
                XmlHelper.RaiseDeserialisationError(ReportingResourceHelper.GetResourceString, "JobPersistence_ReportInstructionRunIdErrorFormat", _id);
            }
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // The write order sets the child element order, which parsing does not rely on, since
            // TryParseElement switches on each element's name.
            XmlHelper.WriteGuidElement(writer, _runReportIdElementName, _runReportId);
            // Nullable ints go through WriteNullableIntElement, and the flags go through Serialise
            // with false as the default argument.
            XmlHelper.WriteNullableIntElement(writer, _resetPageNumberElementName, _resetPageNumber);
            XmlHelper.Serialise(writer, _suppressEmptyPagesElementName, _suppressEmptyPages, false);
            XmlHelper.Serialise(writer, _startNewOutputStreamElementName, _startNewOutputStream, false);
            XmlHelper.Serialise(writer, _immediateOutputStreamElementName, _immediateOutputStream, false);
            XmlHelper.Serialise(writer, _includeInImmediateOutputElementName, _includeInImmediateOutput, false);
            XmlHelper.WriteNullableIntElement(writer, _reuseArtifactsIndexElementName, _reuseArtifactsIndex);
            // Both collections are written from their fields, so _pageNumberingActions is passed
            // as it stands, possibly null, without going through the lazy getter.
            XmlHelper.SerialiseCollection(writer, _pageNumberingActionsElementName, _pageNumberingActionElementName, _pageNumberingActions);
            XmlHelper.SerialiseCollection(writer, _attachmentsFromPromptElementName, _attachmentFromPromptElementName, _attachmentsFromPrompt);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case _runReportIdElementName:
                    {
                        XmlHelper.Deserialise(node, _runReportIdElementName, Guid.TryParse, ref _runReportId);
                        break;
                    }
                case _resetPageNumberElementName:
                    {
                        XmlHelper.DeserialiseNullable(node, _resetPageNumberElementName, int.TryParse, ref _resetPageNumber);
                        break;
                    }
                case _suppressEmptyPagesElementName:
                    {
                        XmlHelper.Deserialise(node, _suppressEmptyPagesElementName, bool.TryParse, ref _suppressEmptyPages);
                        break;
                    }
                case _startNewOutputStreamElementName:
                    {
                        XmlHelper.Deserialise(node, _startNewOutputStreamElementName, bool.TryParse, ref _startNewOutputStream);
                        break;
                    }
                case _immediateOutputStreamElementName:
                    {
                        XmlHelper.Deserialise(node, _immediateOutputStreamElementName, bool.TryParse, ref _immediateOutputStream);
                        break;
                    }
                case _includeInImmediateOutputElementName:
                    {
                        XmlHelper.Deserialise(node, _includeInImmediateOutputElementName, bool.TryParse, ref _includeInImmediateOutput);
                        break;
                    }
                case _reuseArtifactsIndexElementName:
                    {
                        XmlHelper.DeserialiseNullable(node, _reuseArtifactsIndexElementName, int.TryParse, ref _reuseArtifactsIndex);
                        break;
                    }
                case _pageNumberingActionsElementName:
                    {
                        // A fresh list replaces any earlier one, so a repeated element keeps only
                        // the last element's actions.
                        _pageNumberingActions = new List<PageNumberingAction>();
                        XmlHelper.DeserialiseCollection
                            (
                                node,
                                _pageNumberingActionsElementName,
                                _pageNumberingActions,
                                _pageNumberingActionElementName,
                                Enum.TryParse<PageNumberingAction>
                            );
                        break;
                    }
                case _attachmentsFromPromptElementName:
                    {
                        // A new list replaces the empty one the constructor made; its entries are
                        // FilePath children read as strings with no parse delegate.
                        _attachmentsFromPrompt = new List<string>();
                        XmlHelper.DeserialiseCollection
                            (
                                node,
                                _attachmentsFromPromptElementName,
                                _attachmentsFromPrompt,
                                _attachmentFromPromptElementName
                            );
                        break;
                    }
                default:
                    {
                        // Names not handled here go to the base class, whose result is returned;
                        // every recognised name returns true.
                        return base.TryParseElement(node);
                    }
            }
            return true;
        }
    }
}
