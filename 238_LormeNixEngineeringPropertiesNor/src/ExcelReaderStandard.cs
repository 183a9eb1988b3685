/*
 * Wraps an ExcelWorkbookImporter and by default loads every worksheet except Data Types, ReadMe
 * and Queries into one DataSet, treating each sheet's first row as column headers. Subclasses
 * reach the importer through the protected Importer property and override ReadExcel to request
 * named sheets instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LormeNix.OfficeHelpers.ExcelHelper;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  public class ExcelReaderStandard
  {
    private readonly ExcelWorkbookImporter _importer;
    private readonly IReadOnlyList<string> _sheetsToIgnore = new[] { @"Data Types", @"ReadMe", @"Queries" };

    public ExcelReaderStandard(ExcelWorkbookImporter importer)
    {
      // A null importer is rejected at construction, so ReadExcel never runs without one.
      _importer = importer ?? throw new ArgumentNullException(nameof(importer));
    }

    protected ExcelWorkbookImporter Importer
    {
      get { return _importer; }
    }

    protected IReadOnlyList<string> SheetsToIgnore
    {
      get { return _sheetsToIgnore; }
    }

    public virtual DataSet ReadExcel()
    {
      var dataSet = new DataSet();

      var dataTables = _importer.GetDataTables(
        new WorkbookImportOptions { HasColumnHeaders = true, WorksheetFilter = new NameFilter { Names = new List<string>(_sheetsToIgnore), Action = FilterAction.Exclude } });

      foreach(var dt in dataTables)
      {
        dataSet.Tables.Add(dt);
      }

      return dataSet;
    }
  }
}
