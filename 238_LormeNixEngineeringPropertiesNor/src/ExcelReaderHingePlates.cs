/*
 * Reads only the HingePlates, IHingePlateProperties and EngineeringMapping worksheets into one
 * DataSet, using each header row as column names, instead of the base reader's import of every
 * non-excluded sheet.
 */
using System.Data;
using LormeNix.OfficeHelpers.ExcelHelper;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  public sealed class ExcelReaderHingePlates : ExcelReaderStandard
  {
    public static string HingePlatesTabName { get { return @"HingePlates"; } }

    public static string IHingePlatePropertiesTabName { get { return @"IHingePlateProperties"; } }

    public ExcelReaderHingePlates(ExcelWorkbookImporter importer)
      : base(importer)
    { }

    public override DataSet ReadExcel()
    {
      // The mapping tab name is taken from ExcelReaderPlates, so both readers use the same sheet
      // name.
      string[] tabs =
      {
        HingePlatesTabName,
        IHingePlatePropertiesTabName,
        ExcelReaderPlates.EngineeringMappingTabName,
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
  }
}
