/*
 * Reads rows of [BusinessMgmt].[ReferenceItems] as ReferenceItem entities, either all rows or one
 * row by ReferenceItemsID. Only the read overrides carry SQL; the insert and update statements are
 * empty strings and their parameter methods add nothing. The id list query reuses SelectAllSql,
 * which includes the key column named by GetIdColumnName.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Administration.DataAccess.SystemConfiguration
{
  public sealed class ReferenceItemDAC : RootEntityDAC<ReferenceItem>
  {
    private const string IdColumnName = "ReferenceItemsID";

    /// <summary>
    /// This query serves both GetAllItemsStatement and GetIdsQueryStatement, so it needs no
    /// parameters and must keep ReferenceItemsID in its column list.
    /// </summary>
    private const string SelectAllSql =
      @"
         SELECT
	         [ReferenceItemsID]
	         ,[NameID]
	         ,[CategoryType]
				,[SystemName]
            ,[RecordVersion]
         FROM
	         [BusinessMgmt].[ReferenceItems]
		";

    private const string SelectByIdSql =
      @"
         SELECT
	         [ReferenceItemsID]
	         ,[NameID]
	         ,[CategoryType]
				,[SystemName]
            ,[RecordVersion]
         FROM
	         [BusinessMgmt].[ReferenceItems]
			WHERE
				[ReferenceItemsID] = @p_ReferenceItemsID
		";


    #region Overrides of RootEntityDAC<ReferenceItem>

    public override string GetAllItemsStatement(Type parentType)
    {
      return SelectAllSql;
    }

    protected override void FillEntityQueryCommandParams(
      ref Database db, ref DbCommand dbCommand, Guid id)
    {
      DACHelper.AddCommandParameter(dbCommand, "@p_ReferenceItemsID", DbType.Guid, id);
    }

    /// <summary>
    /// SelectAllSql has no filter, so no parent parameter is bound.
    /// </summary>
    protected override void FillIdsQueryCommandParams(
      ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
    {
    }

    protected override void FillUpdateCommandParams(
      ref Database db, ref DbCommand dbCommand, ReferenceItem entity)
    {
    }

    protected override void FillInsertCommandParams(
      ref Database db, ref DbCommand dbCommand, ReferenceItem entity)
    {
    }

    protected override string GetEntityQueryStatement()
    {
      return SelectByIdSql;
    }

    protected override string GetIdsQueryStatement(Type parentType)
    {
      return SelectAllSql;
    }

    protected override string GetIdColumnName()
    {
      return IdColumnName;
    }

    protected override string GetUpdateStatement()
    {
      return string.Empty;
    }

    protected override string GetInsertStatement()
    {
      return string.Empty;
    }

    protected override ReferenceItem CreateEntity(TypedDataReader dataReader)
    {
      Guid id = dataReader.GetGuid(IdColumnName);
      Guid nameId = dataReader.GetGuid("NameID");
      // CategoryType is converted from the stored column value to the CategoryType enum by the
      // reader's GetEnum helper.
      CategoryType category = dataReader.GetEnum<CategoryType>("CategoryType");
      string systemName = dataReader.GetString("SystemName");
      SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");

      // The constructor takes systemName before category and nameId, which differs from the column
      // order in the SELECT.
      return new ReferenceItem(id, systemName, category, nameId, timeStamp);
    }

    #endregion
  }
}
