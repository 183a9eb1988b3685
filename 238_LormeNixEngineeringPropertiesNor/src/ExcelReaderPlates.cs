/*
 * Imports the five plate worksheets into a DataSet. As a side effect of each read, it rebuilds the
 * set of distinct values from the Plates tab's Series column, which SelectedSeries exposes. The
 * set starts empty and reflects only the most recent workbook read, so it is meaningful only after
 * ReadExcel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LormeNix.OfficeHelpers.ExcelHelper;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  public sealed class ExcelReaderPlates : ExcelReaderStandard
  {
    #region Fields

    private readonly HashSet<string> _selectedSeries = new HashSet<string>();

    #endregion Fields

    #region Constructors

    public ExcelReaderPlates(ExcelWorkbookImporter importer)
      : base(importer)
    { }

    #endregion Constructors

    #region Public Properties

    public static string PlatesTabName { get { return @"Plates"; } }

    public static string IPlatePropertiesTabName { get { return @"IPlateProperties"; } }

    public static string IPlateSteelPropertiesTabName { get { return @"IPlateSteelProperties"; } }

    public static string IPlateGripPropertiesTabName { get { return @"IPlateGripProperties"; } }

    public static string EngineeringMappingTabName { get { return @"EngineeringMapping"; } }

    /// <summary>
    /// Returns the reader's own set, not a copy, so a caller's changes are visible here and are
    /// wiped at the next ReadExcel.
    /// </summary>
    public HashSet<String> SelectedSeries { get { return _selectedSeries; } }

    #endregion Public Properties

    #region Methods

    public override DataSet ReadExcel()
    {
      string[] tabs =
      {
        PlatesTabName,
        IPlatePropertiesTabName,
        IPlateGripPropertiesTabName,
        IPlateSteelPropertiesTabName,
        EngineeringMappingTabName,
      };
      var dataTables = Importer.GetDataTables(
        tabs,
        new WorksheetImportOptions { HasColumnHeaders = true });

      var dataSet = new DataSet();

      foreach(var dt in dataTables)
      {
        dataSet.Tables.Add(dt);
      }

      var plateTable = dataSet.Tables[PlatesTabName];

      // Cleared first so series from an earlier workbook do not carry over into this read.
      _selectedSeries.Clear();
      var selectSeriesDataCol = plateTable.Columns["Series"];
      foreach(DataRow row in plateTable.Rows)
      {
        var val = row[selectSeriesDataCol];
        // Blank cells come back as DBNull, not null, so both are skipped.
        if(val != null && val != DBNull.Value)
        {
          // Values are stored as text and duplicates collapse, so a numeric cell 3 and a text cell
          // "3" become one entry.
          _selectedSeries.Add(val.ToString());
        }
      }

      return dataSet;
    }

    #endregion Methods
  }
}
