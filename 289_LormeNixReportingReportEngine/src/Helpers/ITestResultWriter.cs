using System;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    /// <summary>
    /// This is writer's interface.  It is specilaized by ITestInstrumentationWriter and
    /// ITestOutputSummaryWriter.  TestOutputWriter is also an XML writing abstraction of the XmlTextWriter.
    /// </summary>
    public interface ITestResultWriter : IDisposable
    {
        /// <summary>
        /// Attribute writes depend on being inside an open element. InElementMode reports that
        /// state.
        /// </summary>
        bool InElementMode { get; }
        /// <summary>
        /// The returned IDisposable closes the element, so wrap it in a using block to keep the
        /// nesting balanced.
        /// </summary>
        IDisposable CreateContainerElement(String elementName);
        void AddAttribute(String attributeName, String value);
        /// <summary>
        /// If you are going to have to build up the attribute with multiple writes use this paradigm. If the value is null, the result will be empty but is required
        /// in this usage pattern.
        /// </summary>
        /// <param name="attributeName"></param>
        void AddNonEmptyAttribute(String attributeName, String value);
        /// <summary>
        /// The bool overloads mirror the string ones; the True variants write only when the value
        /// is true.
        /// </summary>
        void AddAttribute(String attributeName, bool value);
        void AddTrueAttribute(String attributeName, bool value);
        void WriteAttributeOrElement(String attributeOrElementName, String value);
        /// <summary>
        /// The NonEmpty variants skip writing when the value is empty.
        /// </summary>
        void WriteNonEmptyAttributeOrElement(String attributeOrElementName, String value);
        void WriteAttributeOrElement(String attributeOrElementName, bool value);
        void WriteTrueAttributeOrElement(String attributeOrElementName, bool value);
        void AddValue(String value);
        void WriteStringElement(String elementName, String elementValue);
        void WriteNonEmptyStringElement(String elementName, String elementValue);
        void WriteStringElement(String elementName, bool elementValue);
        /// <summary>
        /// Formats a points value as text for output.
        /// </summary>
        String PointsToString(double points);
    }
}
