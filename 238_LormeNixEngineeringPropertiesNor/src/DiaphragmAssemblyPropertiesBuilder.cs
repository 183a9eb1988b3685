/*
 * Turns rows of the DiaphragmAssemblyNA.xlsx spreadsheet into engineering property records for the
 * Assembly material class. For each row, CreateItem reads the design code, record id and four case
 * values. It then finds the material's id in the Materials tab by name. Finally it packs the
 * values as XML, together with their type name, into an EngineeringPropertiesData.
 */
using System;
using System.Data;
using System.Globalization;
using System.Reflection;

using LormeNix.Foundation.PluginsAPI;

using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties;
using LormeNix.EngineeringProperties.Builder.Interfaces;
using LormeNix.Foundation.Units;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  /// <summary>
  /// Implementation of <see cref="IBlobBuilderFromMultiReferencePlugin"/> for Engineering properties.
  /// </summary>
  [SupportsMaterialClassTypes(MaterialClassType.Assembly)]
  public sealed class DiaphragmAssemblyPropertiesBuilder : SimpleEngineeringPropertiesBuilderFromSpreadsheet,
    IBlobBuilderFromMultiReferencePlugin<IEngineeringPropertiesData>
  {
    public override string SourceString { get { return @"DiaphragmAssemblyNA.xlsx"; } }

    public override MaterialClassType? PropertyType { get { return MaterialClassType.Assembly; } }

    public override string Description
    {
      get { return @"NA Diaphragm Assembly"; }
    }

    public override string MaterialsTabName { get { return @"Materials"; } }

    #region Methods

    protected override IEngineeringPropertiesData CreateItem(DataSet dataset, DataRow dr)
    {
      var materialName = GetString(dr, @"MaterialName");

      // A row whose MaterialName is blank or whitespace yields null instead of a record; a DBNull
      // cell converts to an empty string and lands here too.
      if(String.IsNullOrWhiteSpace(materialName))
      {
        return null;
      }

      var designCode = GetInt(dr, @"DesignCode");
      var engPropId = GetGuid(dr, @"EngPropId");

      var dv = new DiaphragmAssemblyProperties()
      {
        Case1Vn = GetFloat(dr, @"Case1Vn"),
        Case1Ga = GetFloat(dr, @"Case1Ga"),
        Case2_6Vn = GetFloat(dr, @"Case2-6Vn"),
        Case2_6Ga = GetFloat(dr, @"Case2-6Ga"),
      };

      // Single quotes in the name are doubled to keep the DataTable filter literal intact, so a'b
      // becomes 'a''b'; if no Materials row matches, indexing the empty result with [0] throws
      // IndexOutOfRangeException.
      var materialRow = dataset.Tables[MaterialsTabName].Select(@"[MaterialName] = '" + materialName.Replace("'", "''") + @"'")[0];
      var materialId = GetGuid(materialRow, @"MaterialsId");

      string typeName;

      // ToXml fills typeName during the DesignValuesXml assignment, and object initializer
      // assignments run in written order, so DesignValuesTypeName reads it afterwards.
      IEngineeringPropertiesData engProp = new EngineeringPropertiesData()
      {
        EngineeringPropertyId = engPropId,
        DesignCode = (DesignStandard)designCode,
        MaterialId = materialId,
        DesignValuesXml = dv.ToXml(out typeName),
        DesignValuesTypeName = typeName,
        DesignableTypes = dv.DesignableTypes
      };

      return engProp;
    }

    #region Helpers

    private string GetString(DataRow dr, String colName)
    {
      return Convert.ToString(dr[colName], CultureInfo.InvariantCulture);
    }

    private int GetInt(DataRow dr, String colName)
    {
      return Convert.ToInt32(dr[colName], CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Throws FormatException when the cell text is not a GUID, including when the cell is empty.
    /// </summary>
    private Guid GetGuid(DataRow dr, String colName)
    {
      return new Guid(GetString(dr, colName));
    }

    private float GetFloat(DataRow dr, String colName)
    {
      return Convert.ToSingle(dr[colName], CultureInfo.InvariantCulture);
    }

    #endregion Helpers

    #endregion Methods
  }
}
