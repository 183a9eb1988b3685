using System;
using System.ComponentModel;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Search;
using RdlEngine = LormeNix.Reporting.ReportEngine.Core;
using System.Xml;
using System.Collections.Generic;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.DesignerModel.Facade
{
   /// <summary>
   /// The DesignEmbeddedValueList class is a design-time facade object that represents a named list of Code-Literal
   /// value pairs embedded in an RDL Report.  The DesignEmbeddedValueList class extends the Report Definition Language (RDL).
   /// </summary>
   /// <remarks>
   ///<para>
   /// The DesignEmbeddedValueList represents a list of preselected values that are available for a ReportParameter.  The
   /// class also contains a list of Code-Value pairs that represent Value List providers managed by the DLL referenced in
   /// the ProviderLibrary property.
   /// </para>
   ///<para>The DesignEmbeddedValueList class is a design-time facade object
   ///which represent distinct items in an RDL Report.  Each object in the class extends the Report
   ///Definition Language defined in the <b>Report Definition Language Specification</b>.  This design-time
   ///facade is used by the LormeNix Report control inside of Visual Studio.</para>
   ///<para>The following table describe additions to the base types that have been added to make the Designe-time
   ///properties available to the report designer.</para>
   ///<para>The following table shows the XML specification for the EmbeddedValueList.</para>
   ///<example>
   /// <code>
   /// <![CDATA[
	///<xsd:complexType name="EmbeddedValueList">
	///	<xsd:attribute name="Name" use="required" />
	///	<xsd:element name="DataType" type="ConfigurationDataType" minOccurs="0" />
	///	<xsd:element name="ProviderLibrary" type="AssemblyReference" minOccurs="0" />
	///	<xsd:element name="ValueSelection" type="ValueSelection" minOccurs="0" />
	///	<xsd:element name="Values" type="Values" minOccurs="0" />
	///</xsd:complexType>
   /// ]]>
   ///</code>
	///</example>
   ///<para><b>Properties</b></para>
   ///<list type="table">
   /// <listheader><term>Name</term><description>Description</description></listheader>
   /// <item><term>ValueSelection</term><description>
   ///  Specifies whether Values can be entered by this list DLL (Open) or must be selected from the list (Closed).There
   /// are two valid values, Open and Closed.  These terms share some of the meanings associated with the Midas Latitude
   /// SelectFromType, but only with Open and Closed. Depending upon the definition for the DataType entry, the users may
   /// reports are open SelectFromReportOnlyType - the List Value DLL provides the choices, but the users may not select
   /// a value that is not on the list.
   /// </description></item>
   /// <item><term>Values</term><description>
   ///  Specifies the embedded values that are associated with the current EmbeddedValueList object.
   /// </description></item>
   /// </list>
   /// </remarks>
   ///<seealso cref="RdlParameter"/>
   ///<seealso cref="DesignParameterValues"/>
   ///<seealso cref="DesignParameterValue"/>
   public class DesignEmbeddedValueList : BaseDesignItem
   {
      /// <summary>
      /// Both are fixed at construction. _values wraps the same RDL Values object that this list
      /// holds.
      /// </summary>
      private readonly RdlEngine.EmbeddedValueList _rdlEmbeddedValueList;
      private DesignParameterValues _values;

      //*****************************************************************************
      //
      // Class Constructors
      //
      //*****************************************************************************

      #region Constructors

      /// <summary>
      /// EmbeddedValueList class inner constructor.
      /// </summary>
      /// <remarks>
      /// <para>This constructor is called for each EmbeddedValueList object in the RDL Report.</para>
      /// <para>The RdlEmbeddedValueList objects are created during the parsing of the RDL and is the
      /// property object returned from the EmbeddedValueList_Node of the RdlReportFacade object.</para>
      /// <para>The RdlEmbeddedValueList object extends from ReportItem object.  This consructor
      ///  sets the _rdlEmbeddedValueList value of the derived class and calls the parent constructor
      /// to set the _mReportItem base object.  Since ReportItem objects are members of an Items
      /// collection, there are same CollectionNode objects created for each EmbeddedValueList object.
      /// <note type="caution">You must not call this class directly.  All of the valid hooks to
      /// the classes that extend from CollectionEntry are from the current _rdlEmbeddedValueList
      /// and the its collection classes.<br/>
      /// For example: ReportItem.AlignComponents call be called from Report or any of the
      /// objects that contain a ReportComponent object, such as Rectangle.</note></para>
      /// </remarks>
      /// <param name="parent">An object of type ReportItem.  It is always a Report object</param>
      /// <param name="rdlEmbeddedValueList">The structure in the RDL that defines the embedded values in the Report</param>
      ///<seealso cref="RdlValueSelectionEnum"/>
      internal DesignEmbeddedValueList(BaseDesignItem parent, RdlEngine.EmbeddedValueList rdlEmbeddedValueList)
         : base(parent, rdlEmbeddedValueList)
      {
         _rdlEmbeddedValueList = rdlEmbeddedValueList;

         // A missing Values list is created here, so _values and every member that uses it never
         // sees null.
         if (_rdlEmbeddedValueList.Values == null)
            _rdlEmbeddedValueList.Values = CreateRDLParameterValues();

         _values = new DesignParameterValues(this, _rdlEmbeddedValueList.Values);
      }
      #endregion

      //*****************************************************************************
      //
      // Properties
      //
      //*****************************************************************************
      #region Properties


      [Expandable(ExpansionMode.NotVisible)]
      [Comparable(ExpansionMode.VisibleOnly)]
      public string Name
      {
         get
         {
            return _rdlEmbeddedValueList.Name.Nm;
         }
         set
         {
            // A property-change event is raised only when the value really changes. The same
            // pattern is used by every setter in these facades.
            if (_rdlEmbeddedValueList.Name.Nm != value)
            {
               _rdlEmbeddedValueList.Name.Nm = value;
               OnPropertyChanged("Name");
            }
         }
      }

      /// <summary>
      /// Specifies the format and rendering instruction for the current EmbeddedValueList object.
      /// </summary>
      /// <remarks>
      ///	<para>This value specifies the data type returned from the provider stored in this
      /// value list.  The exact formatted to the value should match within the embedded values.</para>
      /// </remarks>
      /// <value>The value that can be set for the DataType property is a String.</value>
      /// <acceptableValues>UseDefault, Text, MultilineText, HTML, Integer, Float, Big.Integer, Big.Float,
      /// Boolean, Date, Time, DateTime, PositiveInteger, PositiveFloat, Big.PositiveInteger,
      /// Big.PositiveFloat, Boolean, NegativeInteger, NegativeFloat, Big.NegativeInteger,
      /// Big.NegativeFloat, Binary, XML, HexLiteral, SSN, PhoneNumber, ZipCode</acceptableValues>
      /// <defaultValue></defaultValue>
      /// <seealso cref="RdlDataTypeEnum"/>
      [Expandable(ExpansionMode.NotVisible)]
      [Comparable(ExpansionMode.VisibleOnly)]
      public RdlEngine.ConfigurationDataType DataType
      {
         set
         {
            if (_rdlEmbeddedValueList.DataType != value)
            {
               _rdlEmbeddedValueList.DataType = value;
               OnPropertyChanged("DataType");
            }
         }
         get
         {
            return _rdlEmbeddedValueList.DataType;
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      [Comparable(ExpansionMode.NotVisible)]
      public System.Collections.ObjectModel.ObservableCollection<DesignParameterValue> Values
      {
         get
         {
            return _values;
         }
      }

      #endregion

      [Expandable(ExpansionMode.NotVisible)]
      internal override bool IsPopulated
      {
         get
         {
            // A list only counts as populated when it has a name and its values collection reports
            // itself populated.
            return !string.IsNullOrEmpty(Name) && _values.IsPopulated;
         }
      }

      #region Methods

      /// <summary>
      /// Only Name, DataType and Values are written. ProviderLibrary and ValueSelection are not
      /// written by this method.
      /// </summary>
      internal override void ToXml (XmlWriter writer)
      {
         writer.WriteStartElement("EmbeddedValueList");

         writer.WriteAttributeString("Name", Name);
         writer.WriteElementString("DataType", DataType.ToString());
         _values.ToXml(writer);

         writer.WriteEndElement();
      }

      #endregion

      #region BaseDesignItem overrides

      public override List<BaseDesignItem> GetComparisonChildren()
      {
         var children = base.GetComparisonChildren();

         children.AddRange(Values);

         return children;
      }

      #endregion

      #region Method Handling

      /// <summary>
      /// Creates and returns an instance of a DesignParameterValue that specifies a Label-Value pair.
      /// </summary>
      /// <remarks>
      ///	<para>Returns a new DesignParameterValue object.  The DesignParameterValue class is the design-time representation
      ///		of the RDL Label-Value pair.  It is used by an EmbeddedValueList object to record a parameter value
      ///		with a corresponding label.</para>	
      ///	<para>By calling this method, you receive the object, but it is not added to the embedded
      ///	value list immediately, allowing you to take edit operations on it.  Once the values are set you
      ///	should call AddValue to add the value to the list.  Note that an empty value in either the
      ///	label or the value will create an invalid Label-Value pair.  Therefore, empty pairs are not
      ///	added to the collection.</para>
      /// </remarks>
      /// <returns>A DesignParameterValue object</returns>
      /// <param name="name">A value to set the Label property of the DesignParameterValue object</param>
      /// <param name="value">A value to set the Value property of the DesignParameterValue object</param>
      /// <seealso cref="DesignParameterValue"/>
      public DesignParameterValue CreateValue (string name, string value)
      {
         // The returned value is not added to this list. The caller has to add it to Values.
         RdlEngine.ParameterValue rdlValue = CreateRDLParameterValueHeader();
         DesignParameterValue parameterValue = new DesignParameterValue(this, rdlValue);
         parameterValue.Label.Expression = name;
         parameterValue.Value.Expression = value;
         // The value expression is typed as String whatever text it holds.
         parameterValue.Value.UpdateExpressionType(TypeCode.String);
         // FinalPass is called after both expressions are set, so it sees the completed label and
         // value.
         parameterValue.Link.FinalPass();

         return parameterValue;
      }

      /// <summary>
      /// This method contains the necessary logic within the EmbeddedValueList object to preform a search.
      /// </summary>
      /// <remarks>
      ///	<para>This method contains the necessary logic within the EmbeddedValueList object to preform a search.</para>	
      /// </remarks>
      ///	<param name="parentReport">The report item at the root of the search collection.</param>
      ///	<param name="searcher">The specific search object to use</param>
      public void PerformSearch(VisualDesignItem parentReport, BaseSearcher searcher)
      {
         // The list's name is searched first, then the label and value of each populated entry.
         // Null and unpopulated entries are skipped.
         searcher.Search(parentReport, "EmbeddedValueLists", Name);
         foreach (var param in Values)
         {
            if (param != null && param.IsPopulated)
            {
               searcher.Search(parentReport, "EmbeddedValueLists", param.Label);
               searcher.Search(parentReport, "EmbeddedValueLists", param.Value);
            }
         }
      }

      public List<NamedSelectFromValue> GetDesignTimeValues()
      {
         var list = new List<NamedSelectFromValue>();

         string[] values;
         Object[] labels;
         // The values and labels arrays are treated as parallel: labels must be at least as long
         // as values, or the indexing below throws.
         _rdlEmbeddedValueList.SupplyValues(null, out values, out labels);
         for (int i = 0; i < values.Length; i++)
            list.Add(new NamedSelectFromValue(values[i], labels[i]));

         return list;
      }

      public SettingSelectFromValuesDictionary GetSettingSelectFromValues()
      {
         return _rdlEmbeddedValueList.GetSettingSelectFromValues();
      }

      #endregion
   }
}
