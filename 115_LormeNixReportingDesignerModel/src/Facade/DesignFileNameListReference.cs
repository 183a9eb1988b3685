using System.ComponentModel;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Helpers;

namespace LormeNix.Reporting.DesignerModel.Facade
{
   /// <summary>
   /// The FileNameListReference class represents the FileNameListReference in an RDL Report.
   /// The FileNameListReference class extends the Report Definition Language (RDL).
   /// </summary>
   /// <remarks>
	/// <para>The FileNameListReference object contains elements to uniquely identify a parameter in
	/// a ParameterList, so a subsequent run of the report can prompt with a new browse dialog in
	/// the same state as when the user last used it, i.e., with the same folder and filter settings.</para>
	/// <para>As a subreport reference element, FileNameListReferences are children of lists of report
	/// items, so all FileNameListReferences in a report are siblings as first-order subelements of the
	/// Report element. Code should check for existing subreport references before appending a new
	/// one at the same level, i.e., within a parent of the same element type (row or column, etc).</para>
	/// <para>Within the FileNameListReference element itself there are no other children, though there are
	/// DataSetReference elements as siblings following.</para>
	/// <para>The RDL 2008 specification section 5.2.2.1 describes this element. The following shows the
	/// XML specification for the FileNameListReference.</para>
	/// <example>
	///  <code>
	///    <![CDATA[
	///    <xsd:complexType name="FileNameListReference">
	///        <xsd:sequence>
	///               <xsd:element name="Folder" type="StringLocID"/>
	///               <xsd:element name="NameFilter" type="String" minOccurs="0"/>
	///               <xsd:element name="UseWindowsSelectMode" type="Boolean" minOccurs="0"/>
	///               <xsd:element name="WindowTitle" type="StringLocID" minOccurs="0"/>
	///               <xsd:element name="WindowFileTypes" type="StringLocID" minOccurs="0"/>
	///        </xsd:sequence>
	///    </xsd:complexType>
	///    ]]>
	///  </code>
	/// </example>
   /// <para><b>Properties</b></para>
   /// <list type="table">
   /// <listheader><term>Name</term><description>Description</description></listheader>
   /// <item><term>Folder</term><description>
   ///	Initial folder to expand in the dialog for displaying file names.
   /// </description></item>
   /// <item><term>NameFilter</term><description>
   ///	FileNames in the initial folder may be filtered based on the wildcard name 'NameFilter'.
   /// </description></item>
   /// <item><term>UseWindowsSelectMode</term><description>
   ///	A FileNameListReference can be set to $UseWindowsSelectMode, which may be replaced by
   /// an Open File dialog, a browser, or whatever the system provides.
   /// </description></item>
   /// <item><term>WindowTitle</term><description>
   ///	WindowTitle specifies the title of the custom WinForm dialog.
   ///	<note type="note">If the user specifies this value, the UseWindowsSelectMode
   /// must be false, or the Open File dialog is selected.</note>
   /// </description></item>
   /// <item><term>WindowFileTypes</term><description>
   ///	WindowFileTypes specifies the file types to display in the list of available files.
   /// The following shows a typical file extension filter. The first string
   ///	the text shown to the user and the second the type of file.
   ///	<code>
   ///	<![CDATA[
   ///	Text Files (*.txt)|*.txt|All Files (*.*)|*.*|Report Files (*.rdl)|*.rdl
   ///	]]>
   ///	</code>
   /// </description></item>
   /// </list>
   /// </remarks>
   ///<seealso cref="RdlParameter"/>
   ///<seealso cref="RdlFileNameListReference"/>
   public class DesignFileNameListReference : BaseDesignItem
   {
      /// <summary>
      /// All properties read and write this RDL object directly. No state is copied into the
      /// facade.
      /// </summary>
      private readonly LormeNix.Reporting.ReportEngine.Core.FileNameListReference _rdlFileNameListReference;
      internal DesignFileNameListReference(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.FileNameListReference rdlFileNameListReference)
         : base(parent, rdlFileNameListReference)
      {
         _rdlFileNameListReference = rdlFileNameListReference;
      }

      /// <summary>
      /// Gets and sets the value for the Folder property.
      /// </summary>
      public string Folder
      {
         get { return _rdlFileNameListReference.Folder; }
         set
         {
            if (_rdlFileNameListReference.Folder != value)
            {
               _rdlFileNameListReference.Folder = value;
               OnPropertyChanged("Folder");
            }
         }
      }

      /// <summary>
      /// Gets and sets the value for the NameFilter property.
      /// </summary>
      public string NameFilter
      {
         get { return _rdlFileNameListReference.NameFilter; }
         set
         {
            if (_rdlFileNameListReference.NameFilter != value)
            {
               _rdlFileNameListReference.NameFilter = value;
               OnPropertyChanged("NameFilter");
            }
         }
      }

      /// <summary>
      /// Gets and sets the value for the UseWindowsSelectMode property.
      /// </summary>
      public bool UseWindowsSelectMode
      {
         get { return _rdlFileNameListReference.UseWindowsSelectMode; }
         set
         {
            if (_rdlFileNameListReference.UseWindowsSelectMode != value)
            {
               _rdlFileNameListReference.UseWindowsSelectMode = value;
               OnPropertyChanged("UseWindowsSelectMode");
            }
         }
      }

      public string WindowTitle
      {
         get { return _rdlFileNameListReference.WindowTitle; }
         set
         {
            if (_rdlFileNameListReference.WindowTitle != value)
            {
               _rdlFileNameListReference.WindowTitle = value;
               OnPropertyChanged("WindowTitle");
            }
         }
      }

      /// <summary>
      /// Gets and sets the value for the WindowFileTypes property.
      /// </summary>
      public string WindowFileTypes
      {
         get { return _rdlFileNameListReference.WindowFileTypes; }
         set
         {
            if (_rdlFileNameListReference.WindowFileTypes != value)
            {
               _rdlFileNameListReference.WindowFileTypes = value;
               OnPropertyChanged("WindowFileTypes");
            }
         }
      }

      internal override bool IsPopulated
      {
         get
         {
            // Any one non-empty setting makes the reference populated. NameFilter alone ignores
            // whitespace, so a filter of only spaces does not count.
            return !string.IsNullOrEmpty(Folder) || !string.IsNullOrWhiteSpace(NameFilter) || !string.IsNullOrEmpty(WindowTitle) || !string.IsNullOrEmpty(WindowFileTypes) || UseWindowsSelectMode;
         }
      }

      #region Methods

      /// <summary>
      /// Folder, NameFilter and WindowFileTypes are always written, even when empty. The other two
      /// go through RdlPersistenceHelper.
      /// </summary>
      internal override void ToXml (XmlWriter writer)
      {
         writer.WriteStartElement("FileNameListReference");
         writer.WriteElementString("Folder", _rdlFileNameListReference.Folder);
         writer.WriteElementString("NameFilter", _rdlFileNameListReference.NameFilter);
         RdlPersistenceHelper.Serialize(writer, "UseWindowsSelectMode", _rdlFileNameListReference.UseWindowsSelectMode, false);
         RdlPersistenceHelper.Serialize(writer, "WindowTitle", _rdlFileNameListReference.WindowTitle);
         writer.WriteElementString("WindowFileTypes", _rdlFileNameListReference.WindowFileTypes);
         writer.WriteEndElement();
      }

      /// <summary>
      /// Each setter raises its own change event only when that property actually changes, so
      /// clearing an already empty reference raises none.
      /// </summary>
      internal void Clear()
      {
         Folder = string.Empty;
         NameFilter = string.Empty;
         WindowTitle = string.Empty;
         WindowFileTypes = string.Empty;
         UseWindowsSelectMode = false;
      }

      /// <summary>
      /// Copies field by field through the setters, so change events fire only for the properties
      /// that differ.
      /// </summary>
      internal void UpdateFrom(DesignFileNameListReference updatedReference)
      {
         Folder = updatedReference.Folder;
         NameFilter = updatedReference.NameFilter;
         WindowTitle = updatedReference.WindowTitle;
         WindowFileTypes = updatedReference.WindowFileTypes;
         UseWindowsSelectMode = updatedReference.UseWindowsSelectMode;
      }
      #endregion

   }
}
