/*
 * Base for builders that import engineering properties from an Excel workbook.
 * CreateItems(importer) reads the workbook into a DataSet through GetDataSet, then
 * CreateItems(dataset) fills a new list through FillEngineeringProperties, which calls the
 * subclass's CreateItem once per row of the EngPropsTabName table. Subclasses must override
 * CreateItem as well as the abstract plugin members. MaterialsTabName throws unless overridden, so
 * GetRelevantMaterials works only in subclasses that supply a tab name.
 */
namespace LormeNix.EngineeringProperties.NorthAmerica
{
  using LormeNix.EngineeringInterfaces;
  using LormeNix.EngineeringProperties.Builder.Interfaces;
  using LormeNix.Infrastructure.Entity;
  using LormeNix.MaterialManagement.BusinessInterfaces;
  using LormeNix.OfficeHelpers.ExcelHelper;
  using System;
  using System.Collections.Generic;
  using System.Data;

  public abstract class SimpleEngineeringPropertiesBuilderFromSpreadsheet : IEngineeringPropertiesBuilder, IBlobBuilderFromSpreadsheetPlugin<IEngineeringPropertiesData>
  {
    #region IPlugin interface members
    public abstract MaterialClassType? PropertyType { get; }

    public abstract string SourceString { get; }

    public abstract string Description { get; }
    #endregion IPlugin interface members

    /// <summary>
    /// Name od the tabe within the Excel spreadsheet where the material data is expected to be found
    /// </summary>
    public virtual string MaterialsTabName => throw new NotImplementedException();

    /// <summary>
    /// Name od the tabe within the Excel spreadsheet where the engineering properties data is expected to be found
    /// </summary>
    public virtual string EngPropsTabName => "Properties";

    #region methods
    /// <summary>
    /// Throws unless a subclass overrides it, so a builder that overrides neither CreateItem nor
    /// FillEngineeringProperties fails on its first row.
    /// </summary>
    protected virtual IEngineeringPropertiesData CreateItem(DataSet dataset, DataRow dr) => throw new NotImplementedException();
    #endregion

    #region IBlobBuilderFromSpreadsheetPlugin<IEngineeringPropertiesData>
    /// <summary>
    /// Virtual so a subclass can read the workbook in its own way before rows are mapped.
    /// </summary>
    public virtual DataSet GetDataSet(ExcelWorkbookImporter importer)
    {
      if (importer == null) throw new ArgumentNullException(nameof(importer));

      var reader = new ExcelReaderStandard(importer);
      return reader.ReadExcel();
    }

    /// <summary>
    /// Select() with no filter returns every row of the materials tab; the MaterialsTabName getter
    /// throws first unless it is overridden.
    /// </summary>
    public virtual IEnumerable<DataRow> GetRelevantMaterials(DataSet dataset)
    {
      if (dataset == null) throw new ArgumentNullException(nameof(dataset));
      return dataset.Tables[MaterialsTabName].Select();
    }

    /// <summary>
    /// A null from CreateItem ends the loop instead of skipping the row. For example, if rows 1 and
    /// 2 map and row 3 returns null, the list holds two items and rows 4 onward are never read. If
    /// the tab is missing, Tables returns null and the Select call throws.
    /// </summary>
    protected virtual void FillEngineeringProperties(DataSet dataset, List<IEngineeringPropertiesData> engProps)
    {
      foreach (var drProp in dataset.Tables[EngPropsTabName].Select())
      {
        var epd = CreateItem(dataset, drProp);
        if (epd == null) return;
        engProps.Add(epd);
      }
    }

    public IEnumerable<IEngineeringPropertiesData> CreateItems(ExcelWorkbookImporter importer)
    {
      if (importer == null) throw new ArgumentNullException(nameof(importer));
      var dataset = GetDataSet(importer);
      return CreateItems(dataset);
    }

    /// <summary>
    /// Returns a fresh list on each call, which is empty when the properties tab has no rows.
    /// </summary>
    public IEnumerable<IEngineeringPropertiesData> CreateItems(DataSet dataset)
    {
      if (dataset == null) throw new ArgumentNullException(nameof(dataset));

      var items = new List<IEngineeringPropertiesData>();

      FillEngineeringProperties(dataset, items);

      return items;
    }
    #endregion IBlobBuilderFromSpreadsheetPlugin<IEngineeringPropertiesData>
  }
}
