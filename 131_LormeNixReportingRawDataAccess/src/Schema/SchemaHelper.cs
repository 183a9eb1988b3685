using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using System.Globalization;
using System.Data;
using System.ComponentModel;

using LormeNix.Reporting.RawDataAccess.Sql;
using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Converters;
using LormeNix.Reporting.RawDataAccess.NameUpdateHelpers;
using LormeNix.Reporting.RawDataAccess.Validators;

namespace LormeNix.Reporting.RawDataAccess.Schema
{
  /// <summary>
  /// Provides schema information about sql tables.
  /// </summary>
  internal static class SchemaHelper
  {
    #region Initialisation

    private static Dictionary<SqlIdentifier, DacProfile> _fixedSchemaInfo = null;
    private static Dictionary<SqlIdentifier, ObjectDacDescriptor> _objectDescById = null;
    private static HashSet<SqlIdentifier> _childTableIds = null;
    private static Dictionary<String, ColumnAlias> _columnAliases = null;
    private static MultiMap<string, ColumnValidator> _columnValidators = null;

    private const string _objectNamespace = "Object";

    /// <summary>
    /// Gets a collection of descriptions relating to how object based Dac sql tables should be persisted.
    /// </summary>
    private static IDictionary<SqlIdentifier, ObjectDacDescriptor> ObjectDescriptionById
    {
      get
      {
        if (null == _objectDescById)
        {
          InitialiseFixedSchemas();
        }
        return _objectDescById;
      }
    }

    /// <summary>
    /// Gets a collection of sql identifiers describing fixed tables supported by this Dac.
    /// For the time being we are assuming that these table schema will remain constant.
    /// In the future we may need to incorporate a mechanism which allows this schema to be
    /// updated at run-time.
    /// </summary>
    private static IDictionary<SqlIdentifier, DacProfile> FixedSchemaInfo
    {
      get
      {
        if (_fixedSchemaInfo == null)
        {
          InitialiseFixedSchemas();
        }
        return _fixedSchemaInfo;
      }
    }

    /// <summary>
    /// Gets a collection of sql identifiers corresponding to those tables which contain the
    /// children of other records in the DataBase.
    /// </summary>
    private static HashSet<SqlIdentifier> ChildTableIds
    {
      get
      {
        if (null == _childTableIds)
        {
          InitialiseFixedSchemas();
        }
        return _childTableIds;
      }
    }

    /// <summary>
    /// Gets a resource which can be used to lookup column alias descriptions.
    /// </summary>
    private static IDictionary<String, ColumnAlias> ColumnAliases
    {
      get
      {
        if (_columnAliases == null)
        {
          InitialiseColumnAliases();
        }
        return _columnAliases;
      }
    }

    /// <summary>
    /// Gets a resource which can be used to lookup column validators.
    /// </summary>
    private static MultiMap<String, ColumnValidator> ColumnValidators
    {
      get
      {
        if (_columnValidators == null)
        {
          InitialiseColumnValidators();
        }
        return _columnValidators;
      }
    }

    #endregion

    #region Table Profile

    /// <summary>
    /// Attempts to locate a profile describing a normal "non-object" dac.
    /// </summary>
    /// <param name="parentTableId">the table id being requested.</param>
    /// <param name="profile">the resulting profile.</param>
    /// <returns>true if the profile is found; otherwise false.</returns>
    public static bool TryGetStaticTableProfile(SqlIdentifier parentTableId, out DacProfile profile)
    {
      return FixedSchemaInfo.TryGetValue(parentTableId, out profile);
    }

    #endregion

    #region Relations

    /// <summary>
    /// Determines whether or not a given sql table is a child of any other table.
    /// </summary>
    /// <param name="tableId">the table id being considered.</param>
    /// <returns>true if the table is a top level table; otherwise false.</returns>
    public static bool IsTopLevelTable(SqlIdentifier tableId)
    {
      return !ChildTableIds.Contains(tableId);
    }

    #endregion

    #region Sql Assist

    /// <summary>
    /// Translates a series of boolean constraints into a sql filter string.
    /// </summary>
    /// <param name="constraints">the series of constraints.</param>
    /// <returns>the resulting filter expression.</returns>
    public static string GenerateConstraintFilterClause(IList<string> constraints)
    {
      if (null != constraints && constraints.Count > 0)
      {
        StringBuilder builder = new StringBuilder();
        foreach (String condition in constraints)
        {
          if (builder.Length > 0)
          {
            builder.Append(" AND ");
          }
          // Each condition is wrapped in parentheses so that an OR inside one condition cannot
          // bind across the AND. For example, {"a=1 OR b=2", "c=3"} gives "(a=1 OR b=2) AND
          // (c=3)".
          builder.AppendFormat("({0})", condition);
        }
        return builder.ToString();
      }
      else
      {
        // Returns an empty string for null or empty input, so callers must check for it before
        // appending a WHERE.
        return string.Empty;
      }
    }

    /// <summary>
    /// Creates a sql compatible parameter list from a group of unique ids.
    /// </summary>
    /// <param name="items">the collection of ids to pack.</param>
    /// <returns>the resulting list of sql parameters.</returns>
    public static IList<object> CreateSqlIdList(IEnumerable<PackageItem> items)
    {
      // The HashSet removes duplicate keys, so each id appears once in the parameter list. The
      // order of the result is not defined.
      HashSet<Object> ids = new HashSet<object>();

      // collect all the principal ids together.
      foreach (PackageItem id in items)
      {
        ids.Add(id.Key);
      }
      return ids.ToArray();
    }

    /// <summary>
    /// Creates a sql compatible parameter list from a group of unique ids.
    /// </summary>
    /// <param name="recordIds">the collection of ids to pack.</param>
    /// <returns>the resulting list of sql parameters.</returns>
    public static IList<object> CreateSqlIdList(IEnumerable<RecordIdentifier> recordIds)
    {
      HashSet<Object> ids = new HashSet<object>();

      // collect all the principal ids together.
      foreach (RecordIdentifier id in recordIds)
      {
        ids.Add(id.RecordId);
      }
      return ids.ToArray();
    }

    /// <summary>
    /// Creates a sql compatible parameter list from a group of unique ids while also
    /// removing already processed items.
    /// </summary>
    /// <param name="recordIds">the collection of ids to pack.</param>
    /// <param name="filterIds">ids which have already been processed and shouldn't be included</param>
    /// <returns>the resulting list of sql parameters.</returns>
    public static IList<object> CreateSqlIdList(IEnumerable<RecordIdentifier> recordIds, ICollection<RecordIdentifier> filterIds)
    {
      HashSet<Object> ids = new HashSet<object>();

      // collect all the principal ids together.
      foreach (RecordIdentifier id in recordIds)
      {
        // The filter compares whole RecordIdentifiers (table and id), not just the raw id values.
        if (!filterIds.Contains(id))
        {
          ids.Add(id.RecordId);
        }
      }
      return ids.ToArray();
    }

    /// <summary>
    /// Used to pack child and parent data tuples into a multi map for quick iteration
    /// through and resolution of parent child relations.
    /// </summary>
    /// <param name="parent">the parent table id</param>
    /// <param name="child">the child table id</param>
    /// <param name="relations">the raw data taken from the database which needs to be packed into the resulting</param>
    /// <returns>the packed relations</returns>
    public static MultiMap<RecordIdentifier, RecordIdentifier> GroupByParentId(SqlIdentifier parent, SqlIdentifier child, IList<Tuple<object, object>> relations)
    {
      MultiMap<RecordIdentifier, RecordIdentifier> result = new MultiMap<RecordIdentifier, RecordIdentifier>();

      foreach (Tuple<object, object> relation in relations)
      {
        RecordIdentifier parentId = new RecordIdentifier(parent, relation.Item1);
        RecordIdentifier childId = new RecordIdentifier(child, relation.Item2);
        // Keyed by parent, so all the children of one parent can be read together. Item1 is taken
        // as the parent value and Item2 as the child value.
        result.Add(parentId, childId);
      }
      return result;
    }

    /// <summary>
    /// Used to pack child and parent data tuples into a multi map for quick iteration
    /// through and resolution of parent child relations.
    /// </summary>
    /// <param name="parent">the parent table id</param>
    /// <param name="child">the child table id</param>
    /// <param name="relations">the raw data taken from the database which needs to be packed into the resulting</param>
    /// <returns>the packed relations</returns>
    public static MultiMap<RecordIdentifier, RecordIdentifier> GroupByChildId(SqlIdentifier parent, SqlIdentifier child, IList<Tuple<object, object>> relations)
    {
      MultiMap<RecordIdentifier, RecordIdentifier> result = new MultiMap<RecordIdentifier, RecordIdentifier>();

      foreach (Tuple<object, object> relation in relations)
      {
        RecordIdentifier parentId = new RecordIdentifier(parent, relation.Item1);
        RecordIdentifier childId = new RecordIdentifier(child, relation.Item2);
        // Same tuple layout as GroupByParentId, but keyed by child, so all the parents of one
        // child can be read together.
        result.Add(childId, parentId);
      }
      return result;
    }

    /// <summary>
    /// Used to merge an IList of strings together using a comma as a separator, so that
    /// it can be used within a sql instruction.
    /// </summary>
    /// <param name="values">the strings to join.</param>
    /// <returns>the joined string.</returns>
    public static string JoinCommaSeparatedList(IEnumerable<string> values)
    {
      StringBuilder builder = new StringBuilder();
      // Produces "a, b, c"; an empty input gives an empty string. Values are not quoted or
      // escaped.
      bool first = true;
      foreach (String value in values)
      {
        if (first)
        {
          first = false;
        }
        else
        {
          builder.Append(", ");
        }
        builder.Append(value);
      }
      return builder.ToString();
    }

    /// <summary>
    /// Generates a unique name in an existing data set.
    /// </summary>
    /// <param name="nameValue">the value of the name being generated.</param>
    /// <param name="primaryKeyByName">the existing data set.</param>
    /// <returns>the calculated unique name.</returns>
    public static string GenerateUniqueName(string nameValue, IDictionary<String, object> primaryKeyByName)
    {
      int offset = 0;
      string baseName = string.Empty;

      // find a counter at the end of the value current name, otherwise
      // make sure that there is one.
      for (int p = nameValue.Length - 1; p >= 0; --p)
      {
        char c = nameValue[p];
        if (!char.IsDigit(c))
        {
          baseName = nameValue.Substring(0, p + 1);
          // If the name ends in a non-digit, str is empty and TryParse fails, so offset stays 0. A
          // suffix too long for an int also fails to parse, so "A99999999999" restarts at "A1".
          string str = nameValue.Substring(p + 1);

          int counter;
          if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out counter))
          {
            offset = counter;
          }
          break;
        }
      }
      // If the name is empty or made only of digits, the loop above never finds a non-digit, so
      // baseName stays empty and the candidates are "1", "2", and so on.
      string result;
      // Counts up from the parsed suffix until a name is free. Whether "report1" and "Report1"
      // clash depends on the comparer of the dictionary passed in.
      do
      {
        ++offset;
        result = string.Format(CultureInfo.InvariantCulture, "{0}{1:D}", baseName, offset);
      }
      while (primaryKeyByName.ContainsKey(result));
      return result;
    }

    /// <summary>
    /// Used to resolve the relation between two tables, if such a relation exists.
    /// </summary>
    /// <param name="schema">the parent schema information.</param>
    /// <param name="parentId">the parent table id</param>
    /// <param name="childId">the child table id</param>
    /// <param name="childField">the general resulting child column.</param>
    /// <returns>true if the relation was identified; otherwise false.</returns>
    public static bool TryFindRelation(TableSchema schema, SqlIdentifier parentId, SqlIdentifier childId, out string childField)
    {
      foreach (TableRelation relation in schema.Relations)
      {
        // A relation is matched in either direction. When it is stored the other way round, the
        // ParentField is returned, because that is the column on the requested child side.
        if (relation.ParentTableId.Equals(parentId) && relation.ChildTableId.Equals(childId))
        {
          childField = relation.ChildField;
          return true;
        }
        else if (relation.ParentTableId.Equals(childId) && relation.ChildTableId.Equals(parentId))
        {
          childField = relation.ParentField;
          return true;
        }
      }
      childField = null;
      return false;
    }

    /// <summary>
    /// Used to generate a list of all of the entities which can be exported independently.
    /// </summary>
    /// <param name="profiles">the collection of all recognised entities.</param>
    /// <returns>the subset of entities which can be exported by themselves.</returns>
    public static HashSet<SqlIdentifier> CalculateTopLevelExportEntities(ICollection<DacProfile> profiles)
    {
      HashSet<SqlIdentifier> result = PrecalculateChildEntities(profiles, true);
      HashSet<SqlIdentifier> topLevel = new HashSet<SqlIdentifier>();
      foreach (DacProfile profile in profiles)
      {
        // Export also counts associated tables as children, so fewer tables come out as top level
        // here than from IsTopLevelTable.
        if (!result.Contains(profile.TableId))
        {
          topLevel.Add(profile.TableId);
        }
      }
      return topLevel;
    }
    #endregion

    #region Dynamic Tables

    /// <summary>
    /// Determines whether or not the container type is one which requires an object
    /// factory.
    /// </summary>
    /// <param name="id">the table id being considered.</param>
    /// <returns>true if the table requires an object factory; otherwise false.</returns>
    public static bool IsObjectSchema(SqlIdentifier id)
    {
      // The namespace comparison ignores case, so "object" and "OBJECT" both count as object
      // schemas.
      return 0 == string.Compare(id.Namespace, _objectNamespace, true);
    }

    /// <summary>
    /// Gets the schema id for a given object type.
    /// </summary>
    /// <param name="objectTypeName">the object type name.</param>
    /// <returns>the schema id.</returns>
    public static SqlIdentifier MakeObjectSchema(string objectTypeName)
    {
      return new SqlIdentifier(_objectNamespace, objectTypeName);
    }

    /// <summary>
    /// Retrieves the object type name associated with a given schema id.
    /// </summary>
    /// <param name="id">the schema id being researched.</param>
    /// <returns>the object type name if known; if the schema isn't an object schema null.</returns>
    public static string GetObjectTypeName(SqlIdentifier id)
    {
      if (IsObjectSchema(id))
      {
        return id.ObjectName;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Determines whether or not an object schema corresponds to a physical dac - i.e. one
    /// which physically exists in the schema.
    /// </summary>
    /// <param name="id">the schema being identified.</param>
    /// <returns>true if the schema exists as a physical database table; otherwise false.</returns>
    public static bool IsPhysicalDacType(SqlIdentifier id)
    {
      ObjectDacDescriptor descr;
      // Ids with no object descriptor are counted as physical. Only descriptors whose DacType
      // derives from XmlObjectDac are reported as not physical.
      return !ObjectDescriptionById.TryGetValue(id, out descr) || !typeof(XmlObjectDac).IsAssignableFrom(descr.DacType);
    }

    /// <summary>
    /// Enumerates relations for dynamic object schema.
    /// </summary>
    /// <param name="id">the table id being examined.</param>
    /// <param name="relations">the list of relations to populate.</param>
    /// <returns>true if there are more relations; otherwise false.</returns>
    public static bool EnumerateRelations(SqlIdentifier id, List<TableRelation> relations)
    {
      bool hasMoreRelations = false;
      ObjectDacDescriptor descr;
      if (ObjectDescriptionById.TryGetValue(id, out descr))
      {
        TableSchema schema = descr.Schema;
        if (schema.Relations.Count > 0)
        {
          relations.AddRange(schema.Relations);
          hasMoreRelations = true;
        }
        TableColumn pk = schema.PrimaryKeyColumn;

        // now consider the dependent tests.
        foreach (DependencyProfile dependent in descr.Profile.ChildDependencies)
        {
          string childField = dependent.ParentIdField;

          // first we must identify the dependent table field.
          ObjectDacDescriptor childDescr;
          // Short-circuit order matters here. An explicit ParentIdField is used as it stands. If
          // the child has no object descriptor, the condition is true but childField stays empty,
          // so nothing is added. Only when both tables are object tables does TryFindRelation fill
          // in the field from the child schema.
          if (!string.IsNullOrWhiteSpace(childField) || !ObjectDescriptionById.TryGetValue(dependent.ChildTableId, out childDescr) || TryFindRelation(childDescr.Schema, descr.Id, childDescr.Id, out childField))
          {
            if (!string.IsNullOrWhiteSpace(childField))
            {
              // A child relation runs from this table's primary key to the child's linking field.
              TableRelation relation = new TableRelation(descr.Id, pk.Name, dependent.ChildTableId, childField);
              relations.Add(relation);
              hasMoreRelations = true;
            }
          }
        }
        // and then pre-requisites.
        foreach (DependencyProfile dependent in descr.Profile.PrerequisiteDependencies)
        {
          string childField = dependent.ParentIdField;
          ObjectDacDescriptor childDescr;
          if (ObjectDescriptionById.TryGetValue(dependent.ChildTableId, out childDescr))
          {
            // An explicit ParentIdField wins. Otherwise the linking column is looked up in this
            // table's own schema, in either direction.
            if (!string.IsNullOrWhiteSpace(childField) || TryFindRelation(descr.Schema, descr.Id, childDescr.Id, out childField))
            {
              if (!string.IsNullOrWhiteSpace(childField))
              {
                // A prerequisite relation runs the other way: a field on this table points at the
                // prerequisite table's primary key.
                TableRelation relation = new TableRelation(descr.Id, childField, dependent.ChildTableId, childDescr.Schema.PrimaryKeyName);
                relations.Add(relation);
                hasMoreRelations = true;
              }
            }
          }
        }
      }
      return hasMoreRelations;
    }

    /// <summary>
    /// Attempts to locate an object schema having a particular id.
    /// </summary>
    /// <param name="id">the schema id being sought.</param>
    /// <param name="schema">the schema associated with the request.</param>
    /// <returns>true if the schema is found; otherwise false.</returns>
    public static bool TryGetObjectSchema(SqlIdentifier id, out TableSchema schema)
    {
      ObjectDacDescriptor descr;
      // NB: need to check for object schema to avoid conflation with normal schema.
      if (IsObjectSchema(id) && ObjectDescriptionById.TryGetValue(id, out descr))
      {
        schema = descr.Schema;
        return true;
      }
      schema = null;
      return false;
    }

    /// <summary>
    /// Constructs a table Dac for querying a type of object stored in the DataBase by
    /// derived type.
    /// </summary>
    /// <param name="id">the type of object being queried.</param>
    /// <param name="database">the database accessor used as a construction context.</param>
    /// <returns>an object collection of dacs representing the specified item by derived type.</returns>
    /// <exception cref="System.Exception"></exception>
    public static IList<ItemDac> CreateObjectDac(SqlIdentifier id, DatabaseAccessor database)
    {
      ObjectDacDescriptor desc;
      if (ObjectDescriptionById.TryGetValue(id, out desc))
      {
        return desc.CreateInstance(database);
      }
      else
      {
        // Unknown ids give a null type name in the message when the id is not in the Object
        // namespace.
        throw new Exception(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SchemaHelper_UnknownObjectDacType, GetObjectTypeName(id)));
      }
    }

    /// <summary>
    /// Constructs a table Dac for querying a type of object stored as an XML item.
    /// </summary>
    /// <param name="id">the type of object being queried.</param>
    /// <param name="context">the database accessor used as a construction context.</param>
    /// <returns>an object collection of dacs representing the specified item by derived type.</returns>
    /// <exception cref="System.Exception"></exception>
    public static ItemDac CreateObjectDac(SqlIdentifier id, XmlHierarchyContext context)
    {
      ObjectDacDescriptor desc;
      if (ObjectDescriptionById.TryGetValue(id, out desc))
      {
        return desc.CreateInstance(context);
      }
      else
      {
        throw new Exception(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SchemaHelper_UnknownObjectDacType, GetObjectTypeName(id)));
      }
    }

    #endregion

    #region Aliases

    /// <summary>
    /// Attempts to retrieve a column alias description.
    /// </summary>
    /// <param name="id">the table identifier.</param>
    /// <param name="columnName">the column name.</param>
    /// <param name="alias">
    /// out: the alias record if a suitable description is found; otherwise null.
    /// </param>
    /// <returns>true if a description is found; otherwise false.</returns>
    public static bool TryGetAlias(SqlIdentifier id, string columnName, out ColumnAlias alias)
    {
      alias = null;
      bool hasAlias = false;
      if (!string.IsNullOrWhiteSpace(id.Key) && !string.IsNullOrWhiteSpace(columnName))
      {
        // The key is the table key, a dot, and the column name in upper case. A match therefore
        // needs the stored key in that same form, with a table key such as
        // "[DBO].[OUTPUTSCHEMES]".
        string key = string.Format("{0}.{1}", id.Key, columnName.ToUpperInvariant());
        return ColumnAliases.TryGetValue(key, out alias);
      }
      // This is reached only when the table key or the column name is blank, and then it is always
      // false with a null alias.
      return hasAlias;
    }
    #endregion

    #region Validators

    /// <summary>
    /// Attempts to retrieve the column validators associated with a table.
    /// </summary>
    /// <param name="id">the table identifier.</param>
    /// <param name="validators">
    /// the validators to be associated with a column when inserting a new yield record.
    /// </param>
    /// <returns>
    /// true if any validators are found in the collection; if there are no validators
    /// the collection will return false, and the contents of validators will be undefined.
    /// </returns>
    public static bool TryGetValidators(SqlIdentifier id, out IList<ColumnValidator> validators)
    {
      // The lookup uses id.Key, so validators must be stored under a TableId written in the same
      // form as SqlIdentifier.Key.
      return ColumnValidators.TryGetValues(id.Key, out validators);
    }

    #endregion

    #region Helper Functions

    /// <summary>
    /// Performs the initial setup for constant table schema.
    /// </summary>
    private static void InitialiseFixedSchemas()
    {
      // All three lazy fields are filled by this one call, which is guarded only by
      // _fixedSchemaInfo; the getters for the other two rely on that.
      if (null == _fixedSchemaInfo)
      {
        _fixedSchemaInfo = new Dictionary<SqlIdentifier, DacProfile>();
        _objectDescById = new Dictionary<SqlIdentifier, ObjectDacDescriptor>();

        // some of the tables use identical dependent children, let's formalise them here
        DependencyProfile reportChildProfile = new DependencyProfile("OutputDeliveryDefinitions", "ParentId");
        DependencyProfile methodChildProfile = new DependencyProfile("ReportingSettings", "TargetId");


        DacProfile interfaceProfile = new DacProfile("OutputContexts");

        _fixedSchemaInfo.Add(interfaceProfile.TableId, interfaceProfile);

        DacProfile logicalPrintersProfile = new DacProfile("OutputLogicalPrinters");
        logicalPrintersProfile.AddUniqueNameField("Name");
        logicalPrintersProfile.AddChildDependency("OutputPrinterMappings");
        _fixedSchemaInfo.Add(logicalPrintersProfile.TableId, logicalPrintersProfile);

        DacProfile logicalPrintProgramsProfile = new DacProfile("OutputLogicalPrograms");
        logicalPrintProgramsProfile.AddUniqueNameField("Name");
        logicalPrintProgramsProfile.AddChildDependency("OutputProgramMappings");
        _fixedSchemaInfo.Add(logicalPrintProgramsProfile.TableId, logicalPrintProgramsProfile);

        DacProfile printReportsProfile = new DacProfile("OutputReports");
        printReportsProfile.AddChildDependency("OutputParamValues");
        printReportsProfile.AddChildDependency(reportChildProfile);
        printReportsProfile.AddChildDependency(methodChildProfile);
        _fixedSchemaInfo.Add(printReportsProfile.TableId, printReportsProfile);

        DacProfile schemeCategoryProfile = new DacProfile("OutputSchemeCategories");
        schemeCategoryProfile.AddUniqueNameField("Name");
        _fixedSchemaInfo.Add(schemeCategoryProfile.TableId, schemeCategoryProfile);

        DacProfile printSchemesProfile = new DacProfile("OutputSchemes");
        printSchemesProfile.AddUniqueNameField("Name");
        printSchemesProfile.AddChildDependency("OutputReports");
        printSchemesProfile.AddChildDependency(reportChildProfile);
        printSchemesProfile.AddChildDependency(methodChildProfile);
        _fixedSchemaInfo.Add(printSchemesProfile.TableId, printSchemesProfile);

        DacProfile printTasksProfile = new DacProfile("OutputTasks");
        printTasksProfile.AddUniqueNameField("Name");
        _fixedSchemaInfo.Add(printTasksProfile.TableId, printTasksProfile);

        DacProfile collectionCatProfile = new DacProfile("ReportDefinitionCategories");
        collectionCatProfile.AddUniqueNameField("Name");
        _fixedSchemaInfo.Add(collectionCatProfile.TableId, collectionCatProfile);

        DacProfile reportCollectionsProfile = new DacProfile("ReportDefinitions");
        reportCollectionsProfile.AddUniqueNameField("Name");
        reportCollectionsProfile.AddChildDependency("ReportTranslations");
        reportCollectionsProfile.AddChildDependency(methodChildProfile);
        reportCollectionsProfile.AddNamePrerequisite("ReportParamDefinitions");
        _fixedSchemaInfo.Add(reportCollectionsProfile.TableId, reportCollectionsProfile);

        DacProfile taskGalleriesProfile = new DacProfile("ReportingOutputTaskGalleries");
        taskGalleriesProfile.AddUniqueNameField("DisplayName");
        taskGalleriesProfile.AddChildDependency("OutputTasks");
        _fixedSchemaInfo.Add(taskGalleriesProfile.TableId, taskGalleriesProfile);

        DacProfile reportParamDefinitionProfile = new DacProfile("ReportParamDefinitions");
        reportParamDefinitionProfile.AddDeletionConstraint("[ReportParamDefinitionsId] <> '1c4bd3bc-fd6b-4483-a297-1df7eab3f0b4'");
        reportParamDefinitionProfile.AddDeletionConstraint("[ReportParamDefinitionsId] <> '8a6a91b0-c20b-4033-b57a-33100cc4322b'");
        reportParamDefinitionProfile.AddDeletionConstraint("[ReportParamDefinitionsId] <> '93298238-4d37-4a85-8255-cfccc0a05219'");
        // Renaming a parameter definition is handled by the helper, and the name dependencies
        // below list the columns elsewhere that refer to it by name.
        reportParamDefinitionProfile.AddComplexUniqueNameResolver(ReportParamDefinitionNameUpdateHelper.Instance);
        reportParamDefinitionProfile.AddNameDependency(new DependencyProfile("ReportDefinitions", "RdlTemplate"));
        reportParamDefinitionProfile.AddNameDependency(new DependencyProfile("[ReportMgmt].[ReportBlocks]", "Template"));
        reportParamDefinitionProfile.AddNameDependency(new DependencyProfile("ReportParamDefinitions", "ParamDefinition"));
        _fixedSchemaInfo.Add(reportParamDefinitionProfile.TableId, reportParamDefinitionProfile);

        DacProfile reportLanguageProfile = new DacProfile("ReportingLanguages");
        reportLanguageProfile.AddUniqueNameField("DisplayName");
        reportLanguageProfile.AddUniqueNameField("Locale");
        // Each deletion constraint is a raw SQL condition that a row must satisfy before it can be
        // deleted. The ids are inserted with string.Format, so they must not contain quotes.
        reportLanguageProfile.AddDeletionConstraint(string.Format("[ReportingLanguagesId] <> '{0}'", ReportingConstants.InheritLanguageId));
        reportLanguageProfile.AddDeletionConstraint(string.Format("[ReportingLanguagesId] <> '{0}'", ReportingConstants.DefaultLanguageId));

        // once again, for now, assuming that, hard coded settings aren't going to be allowed to change.
        string formatLanguages = @"[ReportingLanguagesId] <> (
  SELECT TOP 1 [ReportingLanguagesId]
  FROM {0}
  WHERE ([ReportingLanguagesId] <> '{1}') AND
        ([ReportingLanguagesId] <> '{2}'))";

        // The subquery picks one language that is neither the default nor the inherit language and
        // protects it. At least one ordinary language therefore always survives a delete.
        reportLanguageProfile.AddDeletionConstraint(string.Format(formatLanguages, reportLanguageProfile.TableName, ReportingConstants.DefaultLanguageId, ReportingConstants.InheritLanguageId));
        _fixedSchemaInfo.Add(reportLanguageProfile.TableId, reportLanguageProfile);

        DacProfile outputPageSizeProfile = new DacProfile("ReportingRequiredPageSizes");
        outputPageSizeProfile.AddUniqueNameField("DisplayName");

        // Page sizes follow similar rules to languages, however, it's possible to have a
        // custom page size.

        // prevent the AnyPageSize from being deleted.
        outputPageSizeProfile.AddDeletionConstraint(string.Format("[DisplayName] <> '{0}'", ReportingConstants.AnyPageSizeNameKey));

        // prevent deletion of the last valid page size.
        string formatPageSizes = @"[ReportingRequiredPageSizesId] <> (
SELECT TOP 1 [ReportingRequiredPageSizesId]
FROM {0}
WHERE ([DisplayName] <> '{1}') AND
      ([Width] IS NOT NULL) AND ([Height] IS NOT NULL))";

        // Protects one page size that is not the "any" entry and has both Width and Height set, so
        // at least one concrete page size remains.
        outputPageSizeProfile.AddDeletionConstraint(string.Format(formatPageSizes, outputPageSizeProfile.TableName, ReportingConstants.AnyPageSizeNameKey));
        _fixedSchemaInfo.Add(outputPageSizeProfile.TableId, outputPageSizeProfile);

        DacProfile sharedImageCategoryProfile = new DacProfile("SharedImageCategories");
        sharedImageCategoryProfile.AddUniqueNameField("Name");

        // add a constraint to prevent the root category and the all images category from
        // being deleted
        sharedImageCategoryProfile.AddDeletionConstraint("[ParentId] IS NOT NULL");
        sharedImageCategoryProfile.AddDeletionConstraint("[ParentId] <> [SharedImageCategoriesId]");
        _fixedSchemaInfo.Add(sharedImageCategoryProfile.TableId, sharedImageCategoryProfile);

        DacProfile sharedImageSchemaProfile = new DacProfile("SharedImages");
        sharedImageSchemaProfile.AddUniqueNameField("Name");
        _fixedSchemaInfo.Add(sharedImageSchemaProfile.TableId, sharedImageSchemaProfile);

        DacProfile reportBlockCategorySchemaProfile = new DacProfile("[ReportMgmt].[ReportBlockCategories]");
        reportBlockCategorySchemaProfile.AddUniqueNameField("Name");
        _fixedSchemaInfo.Add(reportBlockCategorySchemaProfile.TableId, reportBlockCategorySchemaProfile);

        DacProfile reportBlockProfile = new DacProfile("[ReportMgmt].[ReportBlocks]");
        reportBlockProfile.AddUniqueNameField("Name");
        reportBlockProfile.AddChildDependency("ReportTranslations");
        reportBlockProfile.AddNamePrerequisite("ReportParamDefinitions");
        _fixedSchemaInfo.Add(reportBlockProfile.TableId, reportBlockProfile);

        DacProfile reportStyleSheetsProfile = new DacProfile("ReportStyleSheets");

        // this style sheet is used as the fallback in the cri renderer, so we shouldn't allow these to be removed.
        reportStyleSheetsProfile.AddDeletionConstraint("[ReportStyleSheetsId] <> 'f04c9295-2e1f-4fce-862a-028a0fc46f27'");

        // this style sheet is used as the basic template in the cri renderer, so we shouldn't allow these to be removed.
        reportStyleSheetsProfile.AddDeletionConstraint("[ReportStyleSheetsId] <> 'CCB55A79-28F2-4427-A5F1-297F93DD8741'");

        _fixedSchemaInfo.Add(reportStyleSheetsProfile.TableId, reportStyleSheetsProfile);

        DacProfile reportingSettingsProfile = new DacProfile("ReportingSettings");
        reportingSettingsProfile.AddDeletionConstraint(string.Format("[TargetId] <> '{0}'", ReportingConstants.CriConfigurationSettingsId));
        _fixedSchemaInfo.Add(reportingSettingsProfile.TableId, reportingSettingsProfile);

        // Object dacs must be registered before child ids are calculated, so that their child
        // dependencies take part in the calculation.
        FindObjectDacs();

        // Associations are left out here, unlike in CalculateTopLevelExportEntities, so this set
        // holds only true child tables.
        _childTableIds = PrecalculateChildEntities(_fixedSchemaInfo.Values, false);

        // update the child/top level information so we can report it correctly.
        foreach (ObjectDacDescriptor objDescr in _objectDescById.Values)
        {
          bool isChildTable = _childTableIds.Contains(objDescr.Id);
          objDescr.Schema.IsTopLevel = !isChildTable;
        }
      }
    }
    private static void FindObjectDacs()
    {
      Assembly asm = Assembly.GetExecutingAssembly();

      Type objectDacDescriptorType = typeof(ObjectDacDescriptor);
      Type objectDacType = typeof(BaseObjectDac);
      Type tableSchemaType = typeof(TableSchema);
      Type profileType = typeof(DacProfile);

      // Every concrete BaseObjectDac type in this assembly must expose a public static property of
      // descriptor type. The first such property with a non-null value is used; types with none
      // are skipped silently.
      foreach (System.Type type in asm.GetTypes())
      {
        if (objectDacType.IsAssignableFrom(type) && !type.IsAbstract)
        {
          ObjectDacDescriptor descr = null;

          PropertyInfo[] props = type.GetProperties(BindingFlags.Static | BindingFlags.Public);
          foreach (PropertyInfo prop in props)
          {
            if (null == descr && objectDacDescriptorType.IsAssignableFrom(prop.PropertyType))
            {
              descr = prop.GetValue(null, null) as ObjectDacDescriptor;
              if (descr != null)
              {
                break;
              }
            }
          }
          if (descr != null)
          {
            // Dictionary.Add throws if two descriptors share an Id, or if a descriptor Id equals a
            // fixed table already added above.
            _objectDescById.Add(descr.Id, descr);
            _fixedSchemaInfo.Add(descr.Id, descr.Profile);
          }
        }
      }
    }

    /// <summary>
    /// Loads information about what tables contain children of other tables into a set.
    /// </summary>
    /// <param name="profiles">the collection of table dac profiles being examined.</param>
    /// <returns>the precalculated set of child tables.</returns>
    private static HashSet<SqlIdentifier> PrecalculateChildEntities(ICollection<DacProfile> profiles, bool includeAssociations)
    {
      // Every table named as a child of some other profile lands in this set; a table that is
      // never named anywhere is treated as top level.
      HashSet<SqlIdentifier> childIds = new HashSet<SqlIdentifier>();
      foreach (DacProfile schemaInfo in profiles)
      {
        // find the child dependencies.
        foreach (DependencyProfile test in schemaInfo.ChildDependencies)
        {
          if (test.ChildTableId != schemaInfo.TableId)
          {
            childIds.Add(test.ChildTableId);
          }
        }
        if (includeAssociations)
        {
          // find the associations.
          foreach (DependencyProfile test in schemaInfo.AssociationDependencies)
          {
            AssociationProfile assoc;
            // An association only marks the other table as a child when AssociationHelper knows a
            // profile for that exact parent and child pair.
            if (AssociationHelper.TryGetProfile(schemaInfo.TableId, test.ChildTableId, out assoc))
            {
              childIds.Add(test.ChildTableId);
            }
          }
        }
      }
      return childIds;
    }

    /// <summary>
    /// Carries out the process of creating a collection of aliases.
    /// </summary>
    private static void InitialiseColumnAliases()
    {
      // Keys are the original column names as stored in each alias, and a second alias with the
      // same key would make Add throw.
      _columnAliases = new Dictionary<string, ColumnAlias>(1);

      ColumnAlias alias = new ColumnAlias(
        "[DBO].[OUTPUTDELIVERYDEFINITIONS]",
        "CSVALWAYSQUOTE",
        "CSVQUOTEMODE",
        BoolToShortDataValueConverter.Instance);
      _columnAliases.Add(alias.OriginalColumnName, alias);

      // Workaround for TQ.6151252.
      ColumnAlias legacyAlias = new ColumnAlias(
        "[DBO].[OUTPUTSCHEMES]",
        "COLLATIONFLOW",
        "COLLATIONFLOWOBSOLETE",
        null);
      _columnAliases.Add(legacyAlias.OriginalColumnName, legacyAlias);

      ColumnAlias tempalteAlias = new ColumnAlias(
        "[DBO].[REPORTDEFINITIONS]",
        "TEMPLATE",
        "RDLTEMPLATE",
        BinaryToXmlTemplateValueConverter.Instance);
      _columnAliases.Add(tempalteAlias.OriginalColumnName, tempalteAlias);
    }

    /// <summary>
    /// Carries out the process of creating a collection of validators.
    /// </summary>
    private static void InitialiseColumnValidators()
    {
      _columnValidators = new MultiMap<string, ColumnValidator>();

      ColumnValidator alias = new ColumnValidator(
        "[DBO].[REPORTDEFINITIONS]",
        "HASPREREQUISITECOMMANDSETTINGS",
        HasPrerequisiteSettingsValidator.Instance);
      _columnValidators.Add(alias.TableId, alias);
    }

    /// <summary>
    /// Determines whether or not a column needs to be written to the during an update.
    /// </summary>
    /// <param name="column">the table column being considered.</param>
    /// <returns>true if the column is valid for update; otherwise false.</returns>
    public static bool AllowUpdateColumn(TableColumn column)
    {
      // to be written to column needs to not be default.
      return !(ValueFormatHelper.IsTimeStampType(column.SqlDataType) && column.HasDefaultValue);
    }
    #endregion
  }
}
