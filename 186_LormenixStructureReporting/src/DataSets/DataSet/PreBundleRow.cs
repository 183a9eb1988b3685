/*
 * Holds one pre-bundle reporting row whose Name, ThisRow and Value live as named entries in the
 * base class's containedFields collection rather than in backing fields. The constructor registers
 * those entries, and the properties read and write them by key.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
   /// <summary>
   /// Used to hold the source IDataRow and any string field value that needs to be remembered
   /// </summary>
   public class PreBundleRow : BaseReportingRow
   {
      #region Methods

      #region Accessors and Mutators
      /// <summary>
      /// The getter casts the stored object to string, so this entry must keep holding a string;
      /// the constructor seeds it with string.Empty.
      /// </summary>
      public string Name
      {
         get { return (string)containedFields["Name"].Value; }
         set { containedFields["Name"].Value = value; }
      }
      /// <summary>
      /// Holds a row reference typed as IDataRow, which the default constructor sets to this row
      /// itself.
      /// </summary>
      public IDataRow ThisRow
      {
         get { return (IDataRow)containedFields["ThisRow"].Value; }
         set { containedFields["ThisRow"].Value = value; }
      }
      public string Value
      {
         get { return (string)containedFields["Value"].Value; }
         set { containedFields["Value"].Value = value; }
      }
      #endregion

      #region Constructors
      /// <summary>
      /// Default Constructor
      /// </summary>
      public PreBundleRow()
         : base()
      {
         // Each field is registered under the same key its property uses, so any key used here
         // must match the one in the matching accessor.
         DataSetInternalField Name = new DataSetInternalField("Name", ReportStrings.ID.DataField_PreBundle_Name, ReportStrings.ID.DataField_PreBundle_Name_Description, typeof(string), string.Empty);
         containedFields.Add("Name", Name);

         // Unlike the two string fields, this one starts out holding this row rather than an empty
         // string.
         DataSetInternalField ThisRow = new DataSetInternalField("ThisRow", ReportStrings.ID.DataField_PreBundle_ThisRow, ReportStrings.ID.DataField_PreBundle_ThisRow_Description, typeof(IDataRow), this, false);
         containedFields.Add("ThisRow", ThisRow);

         DataSetInternalField Value = new DataSetInternalField("Value", ReportStrings.ID.DataField_PreBundle_Value, ReportStrings.ID.DataField_PreBundle_Value_Description, typeof(string), string.Empty);
         containedFields.Add("Value", Value);
      }

      /// <summary>
      /// Copy Constructor
      /// </summary>
      /// <param name="rowToCopy"></param>
      public PreBundleRow(PreBundleRow rowToCopy)
         : this()
      {
         Name = rowToCopy.Name;
         // Not taken from rowToCopy: the new row points at itself, as the default constructor set
         // it, so a copy never refers back to its source.
         ThisRow = this;
         Value = rowToCopy.Value;
      }
      #endregion
      #endregion
   }
}
