/*
 * Builds engineering-properties records from a DataSet holding two tables: "EngProperties", whose
 * rows each describe one property set, and "AssociatedMaterials", whose rows link property ids to
 * material ids. For each property row it gathers the linked material ids and drops the row if none
 * are found. Otherwise it asks the subclass for design values through CreateDesignValues, takes
 * DesignableTypes from an optional column, and serializes the result to XML.
 */
namespace LormeNix.EngineeringProperties.NorthAmerica
{
  using LormeNix.EngineeringInterfaces;
  using LormeNix.EngineeringProperties.Builder.Interfaces;
  using LormeNix.Infrastructure.Entity;
  using LormeNix.MaterialManagement.BusinessInterfaces;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Linq;

  public abstract class SimpleEngineeringPropertiesBuilderFromMultiReference : IEngineeringPropertiesBuilder, IBlobBuilderFromMultiReferencePlugin<IEngineeringPropertiesData>
  {
    #region IPlugin interface members
    public abstract MaterialClassType? PropertyType { get; }

    /// <summary>
    /// Fixed for every subclass, unlike the other plugin members, which are abstract.
    /// </summary>
    public string SourceString => "(Vendor tool web app)";

    public abstract string Description { get; }
    #endregion IPlugin interface members

    #region methods
    protected abstract IDesignValues CreateDesignValues(DataRow row);
    #endregion

    #region IBlobBuilderFromMultiReferencePlugin<IEngineeringPropertiesData>
    public IEnumerable<IEngineeringPropertiesData> CreateItems(DataSet engineeringProperties)
    {
      var eps = new List<IEngineeringPropertiesData>();

      var engPropsTable = engineeringProperties.Tables["EngProperties"];
      var associationsTable = engineeringProperties.Tables["AssociatedMaterials"];

      // The DesignableTypes column is optional, so its presence is checked once, before the loop,
      // rather than per row.
      var hasDesignableTypes = engPropsTable.Columns.Contains("DesignableTypes");

      foreach (DataRow epRow in engPropsTable.Rows)
      {
        var epd = new EngineeringPropertiesData
        {
          EngineeringPropertyId = new Guid(epRow["EngineeringPropertyId"].ToString()),
          DesignCode = (DesignStandard)Convert.ToInt32(epRow["DesignCode"])
        };

        var associatedMaterialsForThisEngProp = associationsTable.Select($"EngineeringPropertyId = '{epd.EngineeringPropertyId} '");

        foreach (DataRow row in associatedMaterialsForThisEngProp)
        {
          epd.MaterialIds.Add(new Guid(row["LormeNixMaterialId"].ToString()));
        }

        // A property row with no linked material produces no record at all.
        if (!epd.MaterialIds.Any()) continue;

        var designValue = CreateDesignValues(epRow);
        // When the column exists, its value replaces whatever CreateDesignValues set, and it does
        // so before serialization so the XML carries it too.
        if (hasDesignableTypes)
        {
          designValue.DesignableTypes = (DesignableTypes)Convert.ToInt32(epRow["DesignableTypes"]);
        }

        // Serializing after DesignableTypes is settled keeps the XML and epd.DesignableTypes in
        // agreement.
        epd.DesignValuesXml = designValue.ToXml(out var designValuesTypeName);
        epd.DesignableTypes = designValue.DesignableTypes;
        epd.DesignValuesTypeName = designValuesTypeName;
        eps.Add(epd);
      }

      return eps;
    }
    #endregion IBlobBuilderFromMultiReferencePlugin<IEngineeringPropertiesData>
  }
}
