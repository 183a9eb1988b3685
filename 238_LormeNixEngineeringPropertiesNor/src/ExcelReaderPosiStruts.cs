/*
 * Imports just the Materials, IPosiProperties and AllowableForces worksheets into a new DataSet,
 * using each header row as column names. This overrides the base reader's import of every
 * non-excluded sheet.
 */
using System.Data;
using LormeNix.OfficeHelpers.ExcelHelper;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  public sealed class ExcelReaderPosiStruts : ExcelReaderStandard
  {
    #region Constructors

    public ExcelReaderPosiStruts(ExcelWorkbookImporter importer)
      : base(importer)
    { }

    #endregion Constructors

    #region Public Properties

    public static string MaterialsTabName { get { return @"Materials"; } }

    public static string IPosiPropertiesTabName { get { return @"IPosiProperties"; } }

    public static string AllowableForcesTabName { get { return @"AllowableForces"; } }

    #endregion Public Properties

    #region Methods

    /// <summary>
    /// Tables are added in the order the importer returns them, and Tables.Add throws if two of
    /// them share a name.
    /// </summary>
    public override DataSet ReadExcel()
    {
      string[] tabs =
      {
        MaterialsTabName,
        IPosiPropertiesTabName,
        AllowableForcesTabName,
      };
      var dataTables = Importer.GetDataTables(
        tabs,
        new WorksheetImportOptions { HasColumnHeaders = true });

      var dataSet = new DataSet();

      foreach(var dt in dataTables)
      {
        dataSet.Tables.Add(dt);
      }

      return dataSet;
    }
    #endregion Methods
  }
}
