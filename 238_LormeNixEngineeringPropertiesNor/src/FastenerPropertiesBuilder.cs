/*
 * Builds engineering property records for nails and screws from the FastenerPropertiesNA.xlsx
 * DataSet. FillEngineeringProperties treats Fasteners rows with FastenerType 1 as nails and 2 as
 * screws. Each creator finds that material's rows in the matching properties tab and fills a
 * NailProperties or ScrewProperties object. It adds geometry, per-wood-group capacities and tested
 * capacities, read from the other tabs filtered by MaterialsId and DesignCode. It then serializes
 * the object to XML and appends one EngineeringPropertiesData to the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using LormeNix.EngineeringInterfaces;

using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  [SupportsMaterialClassTypes(MaterialClassType.Connector)]
  public sealed class FastenerPropertiesBuilder : SimpleEngineeringPropertiesBuilderFromSpreadsheet
  {
    #region Private fields

    /// <summary>
    /// Each value both names columns and keys capacity dictionaries: wood group 8 reads
    /// WoodGroup8_shear (and, for nails, WoodGroup8_tension) and stores under key 8. Every listed
    /// column must exist, because the DataRow indexer throws ArgumentException for an unknown
    /// column name.
    /// </summary>
    private readonly int[] _woodGroups = new[] { 1, 2, 4, 8, 16, 32, 64, 128, 256 };

    private readonly string _xlsTab_ScrewProperties = @"ScrewProperties";
    private readonly string _xlsTab_ScrewCapacities = @"ScrewCapacities";
    private readonly string _xlsTab_ScrewTestedCapacities = @"ScrewTestedCapacities";

    private readonly string _xlsTab_NailProperties = @"NailProperties";
    private readonly string _xlsTab_NailCapacities = @"NailCapacities";
    private readonly string _xlsTab_NailTestedCapacities = @"NailTestedCapacities";

    #endregion Private fields

    public override string Description
    {
      get { return @"NA Fastener Properties"; }
    }

    public override MaterialClassType? PropertyType { get { return MaterialClassType.Connector; } }

    public override string SourceString
    {
      get { return @"FastenerPropertiesNA.xlsx"; }
    }

    public override string MaterialsTabName { get { return @"Fasteners"; } }

    #region Methods

    /// <summary>
    /// Nails are handled before screws, so nail records come first in engProps; rows with any other
    /// FastenerType value, or an empty one, match neither filter and produce nothing.
    /// </summary>
    protected override void FillEngineeringProperties(
      DataSet dataset, List<IEngineeringPropertiesData> engProps)
    {
      var materialsTable = dataset.Tables[MaterialsTabName];

      var nails = materialsTable.Select(@"[FastenerType] = 1");

      foreach(var dr in nails)
      {
        CreateNailProperties(dataset, dr, engProps);
      }

      var screws = materialsTable.Select(@"[FastenerType] = 2");

      foreach(var dr in screws)
      {
        CreateScrewProperties(dataset, dr, engProps);
      }
    }

    /// <summary>
    /// A material with an empty MaterialsId is skipped, and a blank cell converts to an empty
    /// string here. One record is added per matching NailProperties row, and all of them take
    /// DesignCode from the Fasteners row, so their capacity lookups share that code.
    /// </summary>
    private void CreateNailProperties(DataSet ds, DataRow dr, List<IEngineeringPropertiesData> engProps)
    {
      string materialsId = Convert.ToString(dr[@"MaterialsId"], CultureInfo.InvariantCulture);

      if(!string.IsNullOrEmpty(materialsId))
      {
        string sqlMaterialId = @"[MaterialsId] = '" + materialsId + "'";
        var nailTables = ds.Tables[_xlsTab_NailProperties].Select(sqlMaterialId);

        foreach(var nr in nailTables)
        {
          int designCode = Convert.ToInt32(dr[@"DesignCode"], CultureInfo.InvariantCulture);

          var n = new NailProperties
          {
            Properties = GetNailPropertyValues(nr),
          };

          // The capacities are filled into n before ToXml runs, so the serialized XML includes
          // them; calling ToXml before these two calls would store the properties without
          // capacities.
          GetNailCapacities(ds, materialsId, designCode, n);
          GetNailTestedCapacities(ds, materialsId, designCode, n);

          string testedCapacitiesXml;
          string designValuesTypeName;
          testedCapacitiesXml = n.ToXml(out designValuesTypeName);

          EngineeringPropertiesData engProp = new EngineeringPropertiesData();
          engProp.DesignCode = (DesignStandard)designCode;
          // new Guid throws FormatException when MaterialsId is not valid GUID text.
          engProp.MaterialId = new Guid(materialsId);
          engProp.DesignValuesXml = testedCapacitiesXml;
          engProp.DesignValuesTypeName = designValuesTypeName;
          engProp.DesignableTypes = n.DesignableTypes;

          engProps.Add(engProp);
        }
      }
    }

    /// <summary>
    /// Wraps the single row's values in a one-element array, the shape the Properties member takes.
    /// </summary>
    private INailPropertyValues[] GetNailPropertyValues(DataRow dr)
    {
      float thickness;
      float depth;
      int minRows;
      int maxRows;
      int minSpacing;
      int maxSpacing;
      int edge;
      int end;
      int across;
      int along;

      GetCommonPropertyValues(
          dr,
          out thickness,
          out depth,
          out minRows,
          out maxRows,
          out minSpacing,
          out maxSpacing,
          out edge,
          out end,
          out across,
          out along);

      var props = new NailPropertyValues
      {
        Thickness = thickness,
        Depth = depth,
        MinRows = minRows,
        MaxRows = maxRows,
        MinSpacing = minSpacing,
        MaxSpacing = maxSpacing,
        Edge = edge,
        End = end,
        Across = across,
        Along = along
      };

      return new INailPropertyValues[]
      {
        props
      };
    }

    private void GetNailCapacities(
      DataSet ds,
      string materialsId,
      int designCode,
      NailProperties props)
    {
      // MaterialsId is quoted as text and the design code is left as a number, so id abc with code
      // 2 gives [MaterialsId] = 'abc' AND [DesignCode] = 2.
      string sqlMaterialDesignCode = string.Format("[MaterialsId] = '{0}' AND [DesignCode] = {1}", materialsId, designCode);
      var capTable = ds.Tables[_xlsTab_NailCapacities].Select(sqlMaterialDesignCode);

      // Each matching row writes the same wood-group keys, so with several rows the last row's
      // values remain for every group.
      foreach(var dr in capTable)
      {
        GetNailCapacityValues(dr, props);
      }
    }

    private void GetNailTestedCapacities(
      DataSet ds,
      string materialsId,
      int designCode,
      NailProperties props)
    {
      string sqlMaterialDesignCode = string.Format("[MaterialsId] = '{0}' AND [DesignCode] = {1}", materialsId, designCode);
      var testCapTable = ds.Tables[_xlsTab_NailTestedCapacities].Select(sqlMaterialDesignCode);

      foreach(var dr in testCapTable)
      {
        // Shear values go into ShearTestedCapacities for three structural groups, and tension goes
        // into TensionTestedCapacities for UNDEF only; with several matching rows, later rows
        // overwrite earlier ones.
        GetCommonShearTestedValues(dr, props.ShearTestedCapacities);
        GetNailTensionTestedValues(dr, props.TensionTestedCapacities);
      }
    }

    private void GetNailCapacityValues(DataRow dr, NailProperties props)
    {
      foreach(var woodGroup in _woodGroups)
      {
        const string Fmt = @"WoodGroup{0}_{1}";
        // For woodGroup 16 this reads WoodGroup16_shear and WoodGroup16_tension; a DBNull cell
        // makes Convert.ToSingle throw InvalidCastException.
        float shear = Convert.ToSingle(dr[string.Format(Fmt, woodGroup, "shear")], CultureInfo.InvariantCulture);
        float tension = Convert.ToSingle(dr[string.Format(Fmt, woodGroup, "tension")], CultureInfo.InvariantCulture);

        props.ShearCapacities[woodGroup] = shear;
        props.TensionCapacities[woodGroup] = tension;
      }
    }

    private void GetNailTensionTestedValues(DataRow dr, Dictionary<StructuralGroupValues, TestedCapacities> testedCapacities)
    {
      // The fixed bounds 0.42 and 0.50 are stored with each set of three capacities and match the
      // column suffixes: LT42 feeds MinCapacity, GE42LT50 feeds MidCapacity and GE50 feeds
      // MaxCapacity.
      const float Min = 0.42f;
      const float Max = 0.50f;
      const string Fmt = @"Tension_SG_{0}";

      float minCap = Convert.ToSingle(dr[string.Format(Fmt, "LT42")], CultureInfo.InvariantCulture);
      float midCap = Convert.ToSingle(dr[string.Format(Fmt, "GE42LT50")], CultureInfo.InvariantCulture);
      float maxCap = Convert.ToSingle(dr[string.Format(Fmt, "GE50")], CultureInfo.InvariantCulture);

      TestedCapacities tc = new TestedCapacities
      {
        Min = Min,
        Max = Max,
        MinCapacity = minCap,
        MidCapacity = midCap,
        MaxCapacity = maxCap
      };

      // Tension only ever will response for the UNDEF structural group
      testedCapacities[StructuralGroupValues.UNDEF] = tc;
    }

    /// <summary>
    /// Follows the same flow as for nails, except that DesignCode comes from each ScrewProperties
    /// row. One material can therefore yield records under several design codes, and each record's
    /// capacity lookups use its own row's code.
    /// </summary>
    private void CreateScrewProperties(DataSet ds, DataRow dr, List<IEngineeringPropertiesData> engProps)
    {
      string materialsId = Convert.ToString(dr[@"MaterialsId"], CultureInfo.InvariantCulture);

      if(!string.IsNullOrEmpty(materialsId))
      {
        string sqlMaterialId = @"[MaterialsId] = '" + materialsId + "'";
        var screwTables = ds.Tables[_xlsTab_ScrewProperties].Select(sqlMaterialId);

        foreach(var sr in screwTables)
        {
          int designCode = Convert.ToInt32(sr[@"DesignCode"], CultureInfo.InvariantCulture);

          var s = new ScrewProperties
          {
            Properties = GetScrewPropertyValues(sr),
          };

          GetScrewCapacities(ds, materialsId, designCode, s);
          GetScrewTestedCapacities(ds, materialsId, designCode, s);

          string testedCapacitiesXml;
          string designValuesTypeName;
          testedCapacitiesXml = s.ToXml(out designValuesTypeName);

          EngineeringPropertiesData engProp = new EngineeringPropertiesData();
          engProp.DesignCode = (DesignStandard)designCode;
          engProp.MaterialId = new Guid(materialsId);
          engProp.DesignValuesXml = testedCapacitiesXml;
          engProp.DesignValuesTypeName = designValuesTypeName;
          engProp.DesignableTypes = s.DesignableTypes;

          engProps.Add(engProp);
        }
      }
    }

    private IScrewPropertyValues[] GetScrewPropertyValues(DataRow dr)
    {
      float thickness;
      float depth;
      int minRows;
      int maxRows;
      int minSpacing;
      int maxSpacing;
      int edge;
      int end;
      int across;
      int along;

      GetCommonPropertyValues(
          dr,
          out thickness,
          out depth,
          out minRows,
          out maxRows,
          out minSpacing,
          out maxSpacing,
          out edge,
          out end,
          out across,
          out along);

      var props = new ScrewPropertyValues
      {
        Thickness = thickness,
        Depth = depth,
        MinRows = minRows,
        MaxRows = maxRows,
        MinSpacing = minSpacing,
        MaxSpacing = maxSpacing,
        Edge = edge,
        End = end,
        Across = across,
        Along = along
      };

      return new IScrewPropertyValues[]
      {
        props
      };
    }

    private void GetScrewCapacities(
      DataSet ds,
      string materialsId,
      int designCode,
      ScrewProperties props)
    {
      // With the single thickness 0 the loop runs once: it selects ScrewCapacities rows whose
      // Thickness equals 0 and stores their shear values under key 0, and rows with other
      // thicknesses are not read.
      float[] thicknesses = new[] { 0f };

      foreach(var thickness in thicknesses)
      {
        Dictionary<int, float> shearCapacities = new Dictionary<int, float>();

        string sqlMaterialDesignCode = string.Format(
                  "[MaterialsId] = '{0}' AND [DesignCode] = {1} AND [Thickness] = {2}",
                  materialsId, designCode, thickness);

        var capTable = ds.Tables[_xlsTab_ScrewCapacities].Select(sqlMaterialDesignCode);

        foreach(var dr in capTable)
        {
          foreach(var woodGroup in _woodGroups)
          {
            const string Fmt = @"WoodGroup{0}_{1}";
            float shear = Convert.ToSingle(dr[string.Format(Fmt, woodGroup, "shear")], CultureInfo.InvariantCulture);

            // Indexer assignment, so a second matching row for this thickness replaces the earlier
            // value instead of throwing, although the dictionary is shared across rows.
            shearCapacities[woodGroup] = shear;
          }

          // The same dictionary is stored under the thickness key after every row, so the final
          // entry holds, per wood group, the value from the last matching row; with no matching
          // rows no key is added.
          props.ShearCapacities[thickness] = shearCapacities;
        }
      }
    }

    private void GetScrewTestedCapacities(
      DataSet ds,
      string materialsId,
      int designCode,
      ScrewProperties props)
    {
      string sqlMaterialDesignCode = string.Format(
        "[MaterialsId] = '{0}' AND [DesignCode] = {1}", materialsId, designCode);

      // Screws get only shear tested capacities, read through the same helper the nails use.
      var testedCapTable = ds.Tables[_xlsTab_ScrewTestedCapacities].Select(sqlMaterialDesignCode);

      foreach(var dr in testedCapTable)
      {
        GetCommonShearTestedValues(dr, props.ShearTestedCapacities);

        // No tension equation for screws.
      }
    }

    /// <summary>
    /// Reads ten geometry and spacing columns with invariant culture, so text such as 1.5 parses
    /// the same on any machine. If an integer column arrives as a double, Convert.ToInt32 rounds
    /// ties to the nearest even integer, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    private void GetCommonPropertyValues(DataRow dr,
      out float thickness,
      out float depth,
      out int minRows,
      out int maxRows,
      out int minSpacing,
      out int maxSpacing,
      out int edge,
      out int end,
      out int across,
      out int along)
    {
      thickness = Convert.ToSingle(dr[@"Thickness"], CultureInfo.InvariantCulture);
      depth = Convert.ToSingle(dr[@"Depth"], CultureInfo.InvariantCulture);
      minRows = Convert.ToInt32(dr[@"MinRows"], CultureInfo.InvariantCulture);
      maxRows = Convert.ToInt32(dr[@"MaxRows"], CultureInfo.InvariantCulture);
      minSpacing = Convert.ToInt32(dr[@"MinSpacing"], CultureInfo.InvariantCulture);
      maxSpacing = Convert.ToInt32(dr[@"MaxSpacing"], CultureInfo.InvariantCulture);
      edge = Convert.ToInt32(dr[@"Edge"], CultureInfo.InvariantCulture);
      end = Convert.ToInt32(dr[@"End"], CultureInfo.InvariantCulture);
      across = Convert.ToInt32(dr[@"Across"], CultureInfo.InvariantCulture);
      along = Convert.ToInt32(dr[@"Along"], CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads three capacities for each of three structural groups, nine columns in all, and every
    /// one must exist. The empty key selects the unsuffixed format, and string.Format ignores the
    /// unused argument. So UNDEF reads Shear_SG_LT42, while LVL reads Shear_SG_LT42_LVL. Existing
    /// entries for these groups are overwritten.
    /// </summary>
    private void GetCommonShearTestedValues(DataRow dr, Dictionary<StructuralGroupValues, TestedCapacities> testedCapacities)
    {
      const float Min = 0.42f;
      const float Max = 0.50f;
      const string Fmt = @"Shear_SG_{0}";
      const string FmtStructuralGroup = @"Shear_SG_{0}_{1}";

      Dictionary<string, StructuralGroupValues> structuralGroups = new Dictionary<string, StructuralGroupValues>();
      structuralGroups.Add(string.Empty, StructuralGroupValues.UNDEF);
      structuralGroups.Add("LSL", StructuralGroupValues.LSL);
      structuralGroups.Add("LVL", StructuralGroupValues.LVL);

      foreach(var structuralGroup in structuralGroups)
      {
        var fmt = Fmt;
        if(!String.IsNullOrEmpty(structuralGroup.Key))
        {
          fmt = FmtStructuralGroup;
        }

        float minCap = Convert.ToSingle(dr[string.Format(fmt, "LT42", structuralGroup.Key)], CultureInfo.InvariantCulture);
        float midCap = Convert.ToSingle(dr[string.Format(fmt, "GE42LT50", structuralGroup.Key)], CultureInfo.InvariantCulture);
        float maxCap = Convert.ToSingle(dr[string.Format(fmt, "GE50", structuralGroup.Key)], CultureInfo.InvariantCulture);

        TestedCapacities tc = new TestedCapacities
        {
          Min = Min,
          Max = Max,
          MinCapacity = minCap,
          MidCapacity = midCap,
          MaxCapacity = maxCap
        };

        testedCapacities[structuralGroup.Value] = tc;
      }
    }
    #endregion Methods
  }
}
