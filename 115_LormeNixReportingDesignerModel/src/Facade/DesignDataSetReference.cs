using System;
using System.Xml;
using System.ComponentModel;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Attributes;
using RdlEngine = LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
   /// <summary>
   /// The DataSetReference class represents the DataSetReference in an RDL Report.
   /// The DataSetReference class extends the Report Definition Language (RDL).
   /// related to a report parameter.  FROM the report parameter on the ValidValues attribute.
   /// </summary>
   /// <remarks>
   ///<para><!--$RdlSyntax$--></para>
	///<para>The DataSetReference object contains the value of the value used to preselect the
	///report's choice if the user database matches a value, and a display text label to show to
	///the users. The DisplayText is optional.</para>
	///<para>The value for the DataSetReference is a reference to a specific field in a dataset in the
	///report. You specify the name of the DataSet, the name of the field in the DataSet and the name of
	///the field that contains the display text (optional).</para>
	///<para>Default List Report.  There are Design-time dialogs that are provided
	///to support value selection from the supplied RDL report ‘Plain.rdl’.  Choosing a
	///DataSetReference from the property pane creates a reference to the first data set
	///on the ‘plain.rdl’ file.  With a report that was created with the RDL Designer, then you should
	///choose the second value.  When using a different report for selection, you must insert your
	///report into the Dummy Report DataSets collection then reference the embedded dataset name
	///inside this dialog.  You cannot directly edit the value inside the property pane to edit the
	///dataset name from the property pane.  This functionality is provided for setting the
	///DataSetReference from the component-level property pane.  If you need to manually control
	///the report, you can do this only from DataSet collection.</para>
	///<para>Very Detailed Explanation.  The DesignerModel objects created for this representation
	///is created from the DesignReportParameter class.  If you retrieve the DesignReportParameter
	///object using the DesignReport.FindComponent method, you will get a copy of the                
	///DesignReportParameter class and changes will not be reflected in the report.  The component
	///returned to you prior to this change is used to set the valid values from the report designer.
	///This allows you to maintain a single storage type inside the DesignerModel and still meets
	///the requirements for maintaining changes with the undo/redo architecture incorporated into
	///the LormeNix Report Control.</para>
	///<para>The following table shows the XML specification for the DataSetReference.</para>
	///<para>Declaration</para>
	///<code lang="XML">
	///<![CDATA[<DataSetReference>]]>
	///<para>Contains the point in the specified dataset that contains the value data.</para>
	///<![CDATA[<DataSetName>DataSetName, String</DataSetName>]]>
	///<para>The name of the DataSet that contains the value to be used in the
	///Choice when the user selects a value.</para>
	///<![CDATA[<ValueField>ValueField, String</ValueField>]]>
	///<para>Name of the dataset field that contains the value of the item.</para>
	///<![CDATA[<LabelField>LabelField, String</LabelField>]]>
	///<para>Name of the field that contains the text display. If omitted, the label
	///for the value is used.</para>
	///<![CDATA[<ReturnDistinctValues>ReturnDistinctValues, Boolean<ReturnDistinctValues>]]>
	///<para>Will return duplicate values from the DataSet that have the same value.</para>
	///<![CDATA[<SortOrder>SortOrder, DataSetReferenceSortOrder</SortOrder>]]>
	///<para>Specifies the sort order of the resulting data.</para>
	///<![CDATA[</DataSetReference>]]>
	///</code>
   /// <para><b>Properties</b></para>
   /// <list type="table">
   /// <listheader><term>Name</term><description>Description</description></listheader>
   /// <item><term>DataSetName</term><description>
   /// Gets and sets the value for the name of the DataSet within the report's collection that contains the
   /// data to return when the list is requested.
   /// </description></item>
   /// <item><term>ValueField</term><description>
   /// Gets and sets the value for the field within the DataSet that contains the value of the item.
   /// </description></item>
   /// <item><term>LabelField</term><description>
   /// Gets and sets the value for the name of the DataSet that contains the value of the Label.  The DataSet
   /// field is used to provide a text value during the display time of the list.
   /// </description></item>
   /// <item><term>ReturnDistinctValues</term><description>
   /// Gets and sets the value to indicate whether duplicate elements should be ignored.
   /// </description></item>
   /// <item><term>SortOrder</term><description>
   /// Gets and sets the sort order to return the values in.
   /// </description></item>
   /// <item><term>TypeValueField</term><description>
   /// Gets the data type associated with the DataSet ValueField property.
   /// </description></item>
   /// </list>
   /// </remarks>
   ///<seealso cref="RdlParameter"/>
   ///<seealso cref="RdlDataSetReference"/>
   ///<seealso cref="RdlParameterValues"/>
	public class DesignDataSetReference : BaseDesignItem
   {
      /// <summary>
      /// Every property reads and writes this RDL reference directly.
      /// </summary>
      private readonly RdlEngine.DataSetReference _rdlDataSetReference;

      //*****************************************************************************
      //
      // Class Constructors
      //
      //*****************************************************************************

      #region Constructors
      internal DesignDataSetReference(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.DataSetReference rdlDataSetRef)
         : base(parent, rdlDataSetRef)
      {
         _rdlDataSetReference = rdlDataSetRef;
      }
      #endregion

      //*****************************************************************************
      //
      // Properties
      //
      //*****************************************************************************

      #region Properties

      /// <summary>
      /// Gets and sets the value for the name of the DataSet within the report's collection that contains the
      /// data to return when the list is requested.
      /// </summary>
      [Comparable(ExpansionMode.VisibleOnly)]
      public string DataSetName
      {
         get { return _rdlDataSetReference.DataSetName; }
         set
         {
            if (_rdlDataSetReference.DataSetName != value)
            {
               _rdlDataSetReference.DataSetName = value;
               OnPropertyChanged("DataSetName");
            }
         }
      }

      /// <summary>
      /// Gets and sets the value for the field within the DataSet that contains the value of the item.
      /// </summary>
      [Comparable(ExpansionMode.VisibleOnly)]
      public string ValueField
      {
         get { return _rdlDataSetReference.ValueField; }
         set
         {
            if (_rdlDataSetReference.ValueField != value)
            {
               _rdlDataSetReference.ValueField = value;
               OnPropertyChanged("ValueField");
            }
         }
      }

      /// <summary>
      /// Gets and sets the value for the name of the DataSet that contains the value of the Label.  The DataSet
      /// field is used to provide a text value during the display time of the list.
      /// <note type="note">- LabelField. This value is not used at this time on the server.</note>
      /// </summary>
      /// <remarks>
      /// <note type="caution">LabelField. This value is not used at this time on the server.</note>
      /// </remarks>
      /// <seealso cref="ReportServerParameterManager"/>
      [Comparable(ExpansionMode.VisibleOnly)]
      public string LabelField
      {
         get { return _rdlDataSetReference.LabelField; }
         set
         {
            if (_rdlDataSetReference.LabelField != value)
            {
               _rdlDataSetReference.LabelField = value;
               OnPropertyChanged("LabelField");
            }
         }
      }

      /// <summary>
      /// Gets and sets the value to indicate whether duplicate elements should be ignored.
      /// </summary>
      /// <remarks>
      /// <para>This value is an optional property of the DataSetReference RDL object.  This property defines
      /// whether duplicate external values link to the parameter value should be returned.
      /// </para>
      /// </remarks>
      ///<value>The data type that can be set for the ReturnDistinctValues property is Boolean.</value>
      [DefaultValue(false)]
      [Expandable(ExpansionMode.NotVisible)]
      [Comparable(ExpansionMode.VisibleOnly)]
      public bool ReturnDistinctValues
      {
         get { return _rdlDataSetReference.ReturnDistinctValues; }
         set
         {
            if (_rdlDataSetReference.ReturnDistinctValues != value)
            {
               _rdlDataSetReference.ReturnDistinctValues = value;
               OnPropertyChanged("ReturnDistinctValues");
            }
         }
      }

      /// <summary>
      /// Gets and sets the sort order to return the values in.
      /// </summary>
      /// <remarks>
      /// <para>This value is an optional property of the DataSetReference RDL object</para>
      /// </remarks>
      ///<value>The data type that can be set for the SortOrder property is DataSetReferenceSortOrder.</value>
      [DefaultValue(RdlEngine.DataSetReferenceSortOrder.Ascending)]
      [Expandable(ExpansionMode.NotVisible)]
      [Comparable(ExpansionMode.VisibleOnly)]
      public RdlEngine.DataSetReferenceSortOrder SortOrder
      {
         get { return _rdlDataSetReference.SortOrder; }
         set
         {
            if (_rdlDataSetReference.SortOrder != value)
            {
               _rdlDataSetReference.SortOrder = value;
               OnPropertyChanged("SortOrder");
            }
         }
      }

      /// <summary>
      /// Gets the data type associated with the DataSet ValueField property.
      /// </summary>
      [Expandable(ExpansionMode.NotVisible)]
      public TypeCode TypeValueField
      {
         // Read-only here. The value comes from the RDL reference and cannot be set through the
         // facade.
         get { return _rdlDataSetReference.TypeValueField; }
      }

      [Expandable(ExpansionMode.NotVisible)]
      internal override bool IsPopulated
      {
         get
         {
            // A reference counts as populated only when it has both a data set and a value field.
            // LabelField is optional.
            return !string.IsNullOrEmpty(_rdlDataSetReference.DataSetName) && !string.IsNullOrEmpty(_rdlDataSetReference.ValueField);
         }
      }
      #endregion

      #region Methods

      internal override void ToXml (XmlWriter writer)
      {
         writer.WriteStartElement("DataSetReference");
         // DataSetName and ValueField are always written, even when empty.
         writer.WriteElementString("DataSetName", _rdlDataSetReference.DataSetName);
         writer.WriteElementString("ValueField", _rdlDataSetReference.ValueField);
         RdlPersistenceHelper.Serialize(writer, "ReturnDistinctValues", _rdlDataSetReference.ReturnDistinctValues);
         RdlPersistenceHelper.Serialize(writer, "LabelField", _rdlDataSetReference.LabelField);

         // Ascending matches the declared default value, so it is left out of the XML and only
         // other sort orders are written.
         if (_rdlDataSetReference.SortOrder != RdlEngine.DataSetReferenceSortOrder.Ascending)
            writer.WriteElementString("SortOrder", _rdlDataSetReference.SortOrder.ToString());

         writer.WriteEndElement();
      }

      /// <summary>
      /// Resets every property to the value that IsPopulated and ToXml treat as empty or default.
      /// </summary>
      internal void Clear()
      {
         DataSetName = string.Empty;
         LabelField = string.Empty;
         ValueField = string.Empty;
         ReturnDistinctValues = false;
         SortOrder = RdlEngine.DataSetReferenceSortOrder.Ascending;
      }
      #endregion
   }
}
