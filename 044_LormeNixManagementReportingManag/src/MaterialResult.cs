/*
 * Exposes materials as a report command's record set: the private constructor builds the field
 * schema, ProcessCommand loads the material list, and GetRecordData walks that list one record per
 * call. The schema is the fixed material fields followed by the part-code, aggregate-ghost and
 * component-geometry fields, and each record appends its values in that same order, so the two
 * must stay aligned. External filters on transaction id, structure id or material category narrow
 * what is loaded, and ValidateFilter rejects filters on any other field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
  [CommandName("Material")]
  [QueryParameter("IncludePartCodes", "QueryParameter_Description_PartCode_SpecialOrder", "QueryParameter_Name_PartCode_SpecialOrder", InitialValue = "True")]
  [QueryParameter("IncludeAggregateGhosts", "QueryParameter_Description_AggregateGhosts", "QueryParameter_Name_AggregateGhosts", InitialValue = "True")]
  [QueryParameter("IncludeComponentPieceGeometryDetails", "QueryParameter_Description_ComponentPieceGeometryDetails", "QueryParameter_Name_ComponentPieceGeometryDetails", InitialValue = "True")]
  [CategoryResourceKey("Command_Category_Item")]
  [SupportsExternalFiltering]
  public class MaterialResult : LormeNixDataResult, IExternalFilterValidation
  {
    /// <summary>
    /// Starts as an empty list and is replaced only when ProcessCommand has a non-empty selection,
    /// so a schema-only or unfiltered empty run yields zero records.
    /// </summary>
    private IList<MaterialData> _materials = (IList<MaterialData>) new List<MaterialData>();
    /// <summary>
    /// These three name lists are filled in DefineFields and later used in GetRecordData to pick
    /// values out of each material's matching dictionary.
    /// </summary>
    private IList<string> _partCodeFields = (IList<string>) new List<string>();
    private IList<string> _aggregateGhostsFields = (IList<string>) new List<string>();
    /// <summary>
    /// Collected while the fields are defined and passed unchanged to GetMaterialsDataSet.
    /// </summary>
    private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters = (IList<Tuple<QueryParameterObjectEnum, object>>) new List<Tuple<QueryParameterObjectEnum, object>>();
    private IList<string> _componentPieceGeometryDetailFields = (IList<string>) new List<string>();
    //fields name for external data
    private string _OrderTransactionId = "OrderTransactionId";
    private string _materialCategory = "MaterialCategory";
    private string _structureId = "StructureId";

    /// <summary>
    /// The constructor is private, so callers always get a result whose fields are defined before
    /// ProcessCommand runs.
    /// </summary>
    public static MaterialResult Create(
      ManagementOutputDataProvider dataProvider,
      LormeNixOutputCommand command,
      bool schemaOnly,
      ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      MaterialResult materialResult = new MaterialResult(dataProvider, command);
      materialResult.ProcessCommand(command, schemaOnly, currentDataSelection);
      return materialResult;
    }

    private MaterialResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
      : base((IOutputDataProvider) dataProvider)
    {
      this.DefineFields(command);
    }

    public override bool GetRecordData()
    {
      // The index advances before it is read. Once it reaches _materials.Count, for example 3 for
      // a three-item list, the method returns false and reading stops.
      base.CurrentRecord++;
      if (this._materials != null && base.CurrentRecord < this._materials.Count)
      {
        MaterialData material = this._materials[base.CurrentRecord];
        // Clearing first keeps the previous record's values from leaking in. The four adds must
        // follow the same order as DefineFields so that each value lines up with its field name.
        this.FieldData.Clear();
        DataProviderManagerBC.Instance.AddFieldsDataForMaterials((List<object>)this.FieldData, material);
        DataProviderManagerBC.Instance.AddDynamicData((List<object>)this.FieldData, this._partCodeFields, (Dictionary<string, object>)material.PartCodeFields);
        DataProviderManagerBC.Instance.AddDynamicData((List<object>)this.FieldData, this._aggregateGhostsFields, (Dictionary<string, object>)material.ConsolidationFields);
        DataProviderManagerBC.Instance.AddDynamicData((List<object>)this.FieldData, this._componentPieceGeometryDetailFields, (Dictionary<string, object>)material.ComponentPieceGeometryDetailFields);
        return true;
      }
      return false;
    }

    public ExternalFilterValidationResult ValidateFilter(
      string filterExpression,
      FilterOperatorEnum filterOperator,
      IList<object> filterValues,
      out string errorMessage)
    {
      errorMessage = string.Empty;
      string fieldName;
      // A filter passes two checks: its field must be extractable and present in FieldNames, and
      // it must be one of the three filterable fields below.
      if (ExternalFilterSqlHelper.TryExtractFieldName(filterExpression, out fieldName))
      {
        if (this.FieldNames.IndexOf(fieldName) < 0)
        {
          errorMessage = string.Format(ResourceHelper.GetResourceString("ExternalFilter_Validation_FieldNotFoundFormat"), (object) fieldName);
          return ExternalFilterValidationResult.FieldNotSupported;
        }
      }
      else
      {
        errorMessage = string.Format(ResourceHelper.GetResourceString("ExternalFilter_Validation_CantExtractFieldFormat"), (object) filterExpression);
        return ExternalFilterValidationResult.FieldNotSupported;
      }
      // Any field other than the transaction id, structure id or material category is refused,
      // even when it exists in the schema.
      if (!string.Equals(this._OrderTransactionId, fieldName, StringComparison.OrdinalIgnoreCase) && !string.Equals(this._structureId, fieldName, StringComparison.OrdinalIgnoreCase) && !string.Equals(this._materialCategory, fieldName, StringComparison.OrdinalIgnoreCase))
      {
        errorMessage = string.Format(ResourceHelper.GetResourceString("ExternalFilter_Validation_NotSupportMessage"), (object) fieldName);
        return ExternalFilterValidationResult.FieldNotSupported;
      }
      return ExternalFilterValidationResult.FilterOk;
    }

    private void DefineFields(LormeNixOutputCommand command)
    {
      // The fixed material fields come first; the dynamic fields appended next depend on the
      // command's query parameters.
      DataProviderManagerBC.Instance.AddFieldsForMaterials(this.FieldNames, this.FieldTypes, this.FieldDescriptions, this.FieldDisplayNames);
      DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.ProductionPartCodeDescriptions, this._partCodeFields, this._queryParameters, this.FieldNames, this.FieldTypes, this.FieldDescriptions, this.FieldDisplayNames, false);
      DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.PartAggregateSubComponentGhosts, this._aggregateGhostsFields, this._queryParameters, this.FieldNames, this.FieldTypes, this.FieldDescriptions, this.FieldDisplayNames, false);
      DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.PartComponentPieceGeometryDetailFields, this._componentPieceGeometryDetailFields, this._queryParameters, this.FieldNames, this.FieldTypes, this.FieldDescriptions, this.FieldDisplayNames, false);
    }


    /// <summary>执行 MaterialResult 命令并填充 _materials</summary>
    protected override void ProcessCommand(
      LormeNixOutputCommand command,
      bool schemaOnly,
      ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      // The empty data is created before the schemaOnly check, so a schema-only call still gets
      // its structure but no rows.
      this.CreateEmptyData();
      if (schemaOnly)
        return;
      // Stays null unless a category clause has values, and null is what gets passed on when there
      // is no category filter.
      List<string> materialCategories = null;
      List<DataContextPart> dataContextList = new List<DataContextPart>();
      if (command.HasExternalFilterCriteria && command.FilterCriteria.Any<ExternalFilterClause>())
      {
        foreach (ExternalFilterClause clause in command.FilterCriteria)
        {
          if (clause.InputField == this._OrderTransactionId || clause.InputField == this._structureId)
          {
            if (clause.FilterValues.Count > 0)
            {
              foreach (object obj in (IEnumerable<object>) clause.FilterValues)
              {
                // Skips null values and values whose ToString is the ArrayList type name, so a
                // nested collection object is not treated as a single id.
                if (obj != null && obj.ToString() != "System.Collections.ArrayList")
                {
                  // Transaction ids map to Transaction contexts and structure ids to Structure
                  // contexts; Others is never added.
                  DataContextType contextTypeByField = this.GetContextTypeByField(clause.InputField);
                  if (contextTypeByField != DataContextType.Others)
                    dataContextList.Add(ReportingContextHelper.CreateManagementDataContextPart(contextTypeByField, obj.ToString(), (DataContextPart) null, (object) null));
                }
              }
            }
          }
          if (clause.InputField == this._materialCategory && clause.FilterValues.Count > 0)
          {
            // A new list is created for each category clause with values, so a later clause
            // replaces the categories of an earlier one.
            materialCategories = new List<string>();
            foreach (object obj in (IEnumerable<object>) clause.FilterValues)
            {
              if (obj != null && obj.ToString() != "System.Collections.ArrayList")
                materialCategories.Add(obj.ToString());
            }
          }
        }
        // Contexts built from the filters replace the caller's selection only if at least one was
        // built; otherwise the incoming selection is kept.
        if (dataContextList.Any<DataContextPart>())
          currentDataSelection = dataContextList.AsReadOnly();
      }

      // With an empty selection no load happens, and _materials keeps the empty list it was given
      // at construction.
      if (currentDataSelection.Any<DataContextPart>())
        this._materials = DataProviderManagerBC.Instance.GetMaterialsDataSet(currentDataSelection, materialCategories, this._queryParameters);
    }
    private DataContextType GetContextTypeByField(string fieldName)
    {
      if (fieldName == this._OrderTransactionId)
        return DataContextType.Transaction;
      // Any name other than the two id fields, including the material category, gives Others.
      return fieldName == this._structureId ? DataContextType.Structure : DataContextType.Others;
    }
  }
}
