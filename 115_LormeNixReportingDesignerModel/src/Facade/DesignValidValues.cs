using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
   /// <summary>
   /// Represents the RDL <see cref="ValidValues"/> element.
   /// </summary>
   public class DesignValidValues : BaseDesignItem
   {
      #region Private Fields
      private ValidValues _rdlValidValues;

      private DesignDataSetReference _dataSetReference;
      private DesignFileNameListReference _fileNameListReference;
      private DesignStandardValueListReference _standardValueListReference;

      private DesignParameterValues _parameterValues;
      #endregion

      #region Internal Constructors
      /// <summary>
      /// Initializes a new instance of the <see cref="DesignValidValues"/> class.
      /// </summary>
      /// <param name="parent">The parent.</param>
      /// <param name="rdlValidValues">The RDL valid values.</param>
      internal DesignValidValues(BaseDesignItem parent, ReportEngine.Core.ValidValues rdlValidValues)
         : base(parent, rdlValidValues)
      {
         _rdlValidValues = rdlValidValues;

         // Create the extraneous RDL instances as required
         if (_rdlValidValues.DataSetReference == null)
            _rdlValidValues.DataSetReference = CreateRDLDataSetReference();

         _dataSetReference = new DesignDataSetReference(this, _rdlValidValues.DataSetReference);

         if (_rdlValidValues.StandardValueListReference == null)
            _rdlValidValues.StandardValueListReference = CreateRDLStandardValueListReference();

         _standardValueListReference = new DesignStandardValueListReference(this, _rdlValidValues.StandardValueListReference);

         if (_rdlValidValues.FileNameListReference == null)
            _rdlValidValues.FileNameListReference = CreateRDLFileNameListReference();

         _fileNameListReference = new DesignFileNameListReference(this, _rdlValidValues.FileNameListReference);

         if (_rdlValidValues.ParameterValues == null)
            _rdlValidValues.ParameterValues = CreateRDLParameterValues();

         _parameterValues = new DesignParameterValues(this, _rdlValidValues.ParameterValues);
      }
      #endregion

      #region Public Properties
      /// <summary>
      /// Gets or sets the type of the value source used to populate the <see cref="DesignParameter"/>'s value property.
      /// </summary>
      /// <value>The type of the source.</value>
      public ValueSourceType ValuesSourceType
      {
         get
         {
            return _rdlValidValues.ValuesSourceType;
         }
         set
         {
            _rdlValidValues.ValuesSourceType = value;
         }
      }

      /// <summary>
      /// Gets the standard value list reference.
      /// </summary>
      /// <value>The standard value list reference.</value>
      [Comparable(ExpansionMode.NotVisible)]
      public DesignStandardValueListReference StandardValueListReference
      {
         get
         {
            return _standardValueListReference;
         }
      }

      /// <summary>
      /// Gets the file name list reference.
      /// </summary>
      /// <value>The file name list reference.</value>
      [Comparable(ExpansionMode.NotVisible)]
      public DesignFileNameListReference FileNameListReference
      {
         get
         {
            return _fileNameListReference;
         }
      }

      /// <summary>
      /// Gets the data set reference.
      /// </summary>
      /// <value>
      /// The data set reference.
      /// </value>
      [Comparable(ExpansionMode.NotVisible)]
      public DesignDataSetReference DataSetReference
      {
         get
         {
            return _dataSetReference;
         }
      }

      /// <summary>
      /// Gets the parameter values collection.
      /// </summary>
      /// <value>
      /// The parameter values collection.
      /// </value>
      [Comparable(ExpansionMode.NotVisible)]
      public ObservableCollection<DesignParameterValue> ParameterValues
      {
         get
         {
            return _parameterValues;
         }
      }

      /// <summary>
      /// Gets or sets the name of the embedded list.
      /// </summary>
      /// <value>The name of the embedded list.</value>
      [Expandable(ExpansionMode.NotVisible)]
      [Comparable(ExpansionMode.VisibleOnly)]
      public string EmbeddedListName
      {
         get
         {
            return _rdlValidValues.EmbeddedListName;
         }
         set
         {
            if (_rdlValidValues.EmbeddedListName != value)
            {
               _rdlValidValues.EmbeddedListName = value;
               OnPropertyChanged("EmbeddedListName");
            }
         }
      }
      #endregion

      #region BaseDesignItem - Internal Properties
      /// <summary>
      /// Gets a value indicating whether this <see cref="BaseDesignItem"/> is populated.
      /// </summary>
      /// <value>
      ///   <c>true</c> if populated; otherwise, <c>false</c>.
      /// </value>
      /// <remarks>
      /// Populated items will be saved via <see cref="BaseDesignItem.ToXml"/>.
      /// </remarks>
      [Expandable(ExpansionMode.NotVisible)]
      internal override bool IsPopulated
      {
         get
         {
            // No source type means never populated. Otherwise content in any source counts, not
            // only the selected one. For example, Dataset with only an embedded list name set is
            // still populated.
            return _rdlValidValues.ValuesSourceType != ValueSourceType.None &&
                  (_dataSetReference.IsPopulated || _parameterValues.IsPopulated || _standardValueListReference.IsPopulated || _fileNameListReference.IsPopulated || !string.IsNullOrWhiteSpace(_rdlValidValues.EmbeddedListName));
         }
      }
      #endregion

      #region DesignValidValues - Public Methods
      /// <summary>
      /// Creates a design parameter value with the specified values.
      /// </summary>
      /// <param name="name">The name.</param>
      /// <param name="value">The value.</param>
      /// <param name="valueType">Type of the value.</param>
      /// <returns>The design parameter value.</returns>
      public DesignParameterValue CreateValidValue(string name, string value, System.TypeCode valueType)
      {
         // The new value has this item as parent but is not added to ParameterValues; the caller
         // must add it.
         ParameterValue parameterValue = CreateRDLParameterValueHeader();
         DesignParameterValue designParameterValue = new DesignParameterValue(this, parameterValue)
         {
            Label = { Expression = name },
            Value = { Expression = value }
         };

         // The expression type is set after the text is assigned, so it applies to the final
         // value.
         designParameterValue.Value.UpdateExpressionType(valueType);
         return designParameterValue;
      }
      #endregion

      #region BaseDesignItem Overrides
      /// <summary>
      /// Renders this element to XML.
      /// </summary>
      /// <param name="writer">The XML writer.</param>
      internal override void ToXml(XmlWriter writer)
      {
         // Serialise our settings to XML
         writer.WriteStartElement("ValidValues");
         // The source type is always written first. Only the selected source's content follows it,
         // so settings kept for the other sources are not saved.
         writer.WriteElementString("ValuesSourceType", ValuesSourceType.ToString());

         switch (ValuesSourceType)
         {
            case ValueSourceType.DataSet:
               RdlPersistenceHelper.Serialize(writer, _dataSetReference);
               break;
            case ValueSourceType.Internal:
               // Only populated parameter values are written. With none, no ParameterValues
               // element appears.
               _parameterValues.ToXml(writer);
               break;
            case ValueSourceType.StandardValueList:
               RdlPersistenceHelper.Serialize(writer, _standardValueListReference);
               break;
            case ValueSourceType.FileName:
               RdlPersistenceHelper.Serialize(writer, _fileNameListReference);
               break;
            case ValueSourceType.EmbeddedValueList:
               writer.WriteElementString("EmbeddedListName", EmbeddedListName);
               break;
            default:
               // Do nothing
               break;
         }

         writer.WriteEndElement();
      }

      /// <summary>
      /// Gets the comparison children.
      /// </summary>
      /// <returns>The list of comparison children.</returns>
      public override List<BaseDesignItem> GetComparisonChildren()
      {
         List<BaseDesignItem> children = base.GetComparisonChildren();

         // Only the selected source is compared. Embedded and None add no children here.
         switch (ValuesSourceType)
         {
            case ValueSourceType.Internal:
               children.AddRange(ParameterValues);
               break;
            case ValueSourceType.DataSet:
               children.Add(DataSetReference);
               break;
            case ValueSourceType.FileName:
               children.Add(FileNameListReference);
               break;
            case ValueSourceType.StandardValueList:
               children.Add(StandardValueListReference);
               break;
         }
         return children;
      }
      #endregion
   }
}
