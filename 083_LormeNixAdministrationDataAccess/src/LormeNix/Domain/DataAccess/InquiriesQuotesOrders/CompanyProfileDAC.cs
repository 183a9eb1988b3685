/*
 * Gives stored-procedure data access for CompanyProfile rows by supplying the procedure names,
 * reader-to-entity mapping and parameter fillers that the RootEntitySPDAC overrides require, with
 * child listing keyed by a block id. It also runs calls of its own: loading profiles by
 * configuration block, reading each company's default import pattern, checking name and company-id
 * uniqueness through an output parameter, and drawing a new company sequence number. Each of these
 * creates its own Database and command, passes any exception to ExceptionHelper and rethrows it.
 * As an associates provider it picks a one- or two-statement batch by owner type, fills the
 * matching parameters, and turns the resulting reader into a company name or profile models.
 */
namespace LormeNix.Domain.DataAccess.InquiriesQuotesOrders
{
	using Microsoft.Practices.EnterpriseLibrary.Data;
	using LormeNix.Administration.BusinessEntities;
	using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
	using LormeNix.Common.BusinessEntities.Interfaces;
	using LormeNix.Common.DataAccess.ProjectsAssociatesProvider;
	using LormeNix.Foundation.Core.Exceptions;
	using LormeNix.Foundation.Utilities.Collections;
	using LormeNix.Infrastructure.DAC;
	using LormeNix.Infrastructure.Entity;
	using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
	using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;

	public sealed class CompanyProfileDAC : RootEntitySPDAC<CompanyProfile>, IAssociatesProviderDAC
	{
		/// <summary>
		/// Key column used both to read the entity id in CreateEntity and as the value of
		/// GetIdColumnName.
		/// </summary>
		private const string IdColumnName = "CompanyProfilesID";
		private const string SelectSql = "[LormeNix].[Get_CompanyProfiles]";
		private const string SelectCompaniesByBlocksIdSql = "[LormeNix].[Get_CompanyProfilesByBlock]";
		private const string InsertSql = "[LormeNix].[Insert_CompanyProfiles]";
		private const string UpdateSql = "[LormeNix].[Update_CompanyProfiles]";
		private const string DeleteStoredProcedureSql = "[LormeNix].[Del_CompanyProfiles]";
		private const string GenerateNewCompanyIdSql = "[LormeNix].[Get_CompanyProfilesNewId]";
		private const string CheckCompanyNameUnique = "[LormeNix].[Check_IsCompanyNameUnique]";
		private const string CheckCompanyIdUnique = "[LormeNix].[Check_IsCompanyIdUnique]";

		/// <summary>
		/// Unlike the bare procedure names above, these two are EXEC text batches with named
		/// parameters; GetAssociateSqlStatement joins them and FillParameters supplies the values.
		/// </summary>
		private const string GetCompanyProfileNameStoredProc = "EXEC [LormeNix].[Get_CompanyProfileProjects] @CompanyProfilesID";
		private const string GetCompanyProfileDetailsStoredProc = "EXEC [LormeNix].[Get_CompanyProfileDetailsProjects] @Owner_Id, @OwnerType";
		private const string GetCompanyProfilesDefaultImportPatternInfo = "[LormeNix].[Get_CompanyDefaultImportPatternTemplateInfo]";

		protected override string DeleteStoredProcedureName
		{
			get { return DeleteStoredProcedureSql; }
		}

		/// <summary>
		/// Maps the current reader row to a CompanyProfile; BillToCompanyID, PostalAddressesID and
		/// DefaultImportPatternId are read as Guid? so NULL columns become null, and RecordVersion
		/// is read as the row timestamp.
		/// </summary>
		protected override CompanyProfile CreateEntity(TypedDataReader dataReader)
		{
			return new CompanyProfile(dataReader.GetGuid(IdColumnName),
									 dataReader.GetString("CompanyName"),
									 dataReader.GetString("AlternateName"),
									 dataReader.GetBoolean("UseAlternativeName"),
									 dataReader.GetString("URL"),
									 dataReader.GetNullableGuid("BillToCompanyID"),
									 dataReader.GetString("CompanyID"),
									 dataReader.GetNullableGuid("PostalAddressesID"),
									 dataReader.GetBoolean("IsActive"),
									 dataReader.GetGuid("NoteTypeId"),
									 dataReader.GetTimeStamp("RecordVersion"),
									 dataReader.GetNullableGuid("DefaultImportPatternId"));
		}

		protected override string GetEntityQueryStatement()
		{
			return SelectSql;
		}

		protected override string GetIdColumnName()
		{
			return IdColumnName;
		}

		protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
		{
			DACHelper.AddCommandParameter(dbCommand, "@CompanyProfilesId", DbType.Guid, id);
		}

		/// <summary>
		/// BillToCompanyId and BillingAddressId go through GetGuidValue, so null or Guid.Empty is
		/// sent as DBNull, while DefaultImportPatternId is passed as it stands.
		/// </summary>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CompanyProfile entity)
		{
			DACHelper.AddCommandParameter(dbCommand, "@CompanyProfilesId", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter(dbCommand, "@CompanyName", DbType.String, entity.Name);
			DACHelper.AddCommandParameter(dbCommand, "@AlternateName", DbType.String, entity.AlternateName);
			DACHelper.AddCommandParameter(dbCommand, "@UseAlternativeName", DbType.Boolean, entity.UseAlternativeName);
			DACHelper.AddCommandParameter(dbCommand, "@URL", DbType.String, entity.URL);
			DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActive);
			DACHelper.AddCommandParameter(dbCommand, "@NoteTypeId", DbType.Guid, entity.NoteTypeId);
			DACHelper.AddCommandParameter(dbCommand, "@BillToCompanyID", DbType.Guid, GetGuidValue(entity.BillToCompanyId));
			DACHelper.AddCommandParameter(dbCommand, "@CompanyID", DbType.String, entity.CompanyId);
			DACHelper.AddCommandParameter(dbCommand, "@PostalAddressesID", DbType.Guid, GetGuidValue(entity.BillingAddressId));
			DACHelper.AddCommandParameter(dbCommand, "@DefaultImportPatternId", DbType.Guid, entity.DefaultImportPatternId);
		}

		protected override string GetUpdateStatement()
		{
			return UpdateSql;
		}

		protected override string GetInsertStatement()
		{
			return InsertSql;
		}

		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CompanyProfile entity)
		{
			// Update reuses the whole insert parameter set and only appends @TimeStamp, so a
			// column added to the insert is sent to the update procedure too.
			FillInsertCommandParams(ref db, ref dbCommand, entity);
			DACHelper.AddCommandParameter(dbCommand, "@TimeStamp", DbType.Binary, entity.TimeStamp);
		}

		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
		{
			DACHelper.AddCommandParameter(dbCommand, "@CompanyProfilesId", DbType.Guid, id);
			DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
		}

		/// <summary>
		/// Returns every profile the by-block procedure yields for blockId, in reader order; no
		/// rows gives an empty list rather than null.
		/// </summary>
		internal List<CompanyProfile> GetCompanyProfilesByConfigurationBlock(Guid blockId)
		{
			List<CompanyProfile> companyProfiles = new List<CompanyProfile>();

			try
			{
				Database db = this.CreateDatabase();
				using (DbCommand command = DACHelper.CreateCommand(db, SelectCompaniesByBlocksIdSql, true, 1))
				{
					DACHelper.AddCommandParameter(command, "@BlocksId", DbType.Guid, blockId);

					using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(db, command), false))
					{
						CompanyProfile item = null;

						while (dataReader.Read())
						{
							item = CreateEntity(dataReader);
							companyProfiles.Add(item);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The bare throw rethrows the original exception with its stack trace after
				// ExceptionHelper has handled it.
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}

			return companyProfiles;
		}

		/// <summary>
		/// Reads id, name and optional default import pattern for each row of a parameterless
		/// procedure; the same log-and-rethrow handling applies.
		/// </summary>
		public IEnumerable<CompanyDefaultImportPatternInfo> GetCompanyDefaultImportPatternInfo()
		{
			var result = new List<CompanyDefaultImportPatternInfo>();

			try
			{
				Database db = this.CreateDatabase();
				using (DbCommand command = DACHelper.CreateCommand(db, GetCompanyProfilesDefaultImportPatternInfo, true, 1))
				{
					using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(db, command), false))
					{
						while (dataReader.Read())
						{
							result.Add(new CompanyDefaultImportPatternInfo(dataReader.GetGuid("CompanyProfilesId"),
																		   dataReader.GetString("CompanyName"),
																		   dataReader.GetNullableGuid("DefaultImportPatternId")));
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}

			return result;
		}

		public bool IsCompanyProfileNameUnique(Guid id, string name)
		{
			bool isUnique = false;

			try
			{
				var db = this.CreateDatabase();
				using (var command = DACHelper.CreateCommand(db, CheckCompanyNameUnique, true, 1))
				{
					DACHelper.AddCommandParameter(command, "@CompanyProfilesId", DbType.Guid, id);
					DACHelper.AddCommandParameter(command, "@CompanyName", DbType.String, name);

					// The output parameter must be added and given its direction before execution,
					// or GetParameterValue has nothing to read afterwards.
					var dbParam = DACHelper.AddCommandParameter(command, "@IsUnique", System.Data.DbType.Boolean);
					dbParam.Direction = System.Data.ParameterDirection.Output;

					this.ExecuteNonQuery(db, command);
					isUnique = (bool)db.GetParameterValue(command, "@IsUnique");
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}

			return isUnique;
		}

		/// <summary>
		/// Same output-parameter pattern as IsCompanyProfileNameUnique, but checks the CompanyId
		/// string instead of the name.
		/// </summary>
		public bool IsCompanyProfileIdUniqueInBranch(Guid id, string companyId)
		{
			bool isUnique = false;

			try
			{
				var db = this.CreateDatabase();
				using (var command = DACHelper.CreateCommand(db, CheckCompanyIdUnique, true, 1))
				{
					DACHelper.AddCommandParameter(command, "@CompanyProfilesId", DbType.Guid, id);
					DACHelper.AddCommandParameter(command, "@CompanyId", DbType.String, companyId);

					var dbParam = DACHelper.AddCommandParameter(command, "@IsUnique", System.Data.DbType.Boolean);
					dbParam.Direction = System.Data.ParameterDirection.Output;

					this.ExecuteNonQuery(db, command);
					isUnique = (bool)db.GetParameterValue(command, "@IsUnique");
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}

			return isUnique;
		}

		#region IChildrenDAC Members

		public override string GetAllItemsStatement(Type parentType)
		{
			return SelectCompaniesByBlocksIdSql;
		}

		public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
		{
			DACHelper.AddCommandParameter(command, "@BlocksId", DbType.Guid, guid);
		}

		#endregion

		public int GenerateNewCompanyId()
		{
			int newSequenceNumber = 0;

			try
			{
				var db = this.CreateDatabase();
				using (var command = DACHelper.CreateCommand(db, GenerateNewCompanyIdSql, true, 1))
				{
					var dbParam = DACHelper.AddCommandParameter(command, "@SeqNum", System.Data.DbType.Int32);
					dbParam.Direction = System.Data.ParameterDirection.Output;

					this.ExecuteNonQuery(db, command);
					newSequenceNumber = Int32.Parse(db.GetParameterValue(command, "@SeqNum").ToString());
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}

			return newSequenceNumber;
		}

		/// <summary>
		/// Maps a missing reference to a database NULL: null gives DBNull.Value, Guid.Empty gives
		/// DBNull.Value, and any other value is returned as the Guid.
		/// </summary>
		private object GetGuidValue(Guid? guid)
		{
			if (guid != null && guid != Guid.Empty)
			{
				return guid;
			}

			return DBNull.Value;
		}

		protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
		{
			DACHelper.AddCommandParameter(dbCommand, "@BlocksId", DbType.Guid, parentId);
		}

		protected override string GetIdsQueryStatement(Type parentType)
		{
			return SelectCompaniesByBlocksIdSql;
		}

		/// <summary>
		/// For OrderTransaction or Structure owners the two EXEC statements are joined with ";\n",
		/// so the reader yields the name result set first and the details set second; any other
		/// owner gets only the name statement.
		/// </summary>
		public string GetAssociateSqlStatement(Type ownerType)
		{
			if (ownerType == typeof(OrderTransaction) || ownerType == typeof(Structure))
			{
				return GetCompanyProfileNameStoredProc + ';' + '\n' + GetCompanyProfileDetailsStoredProc;
			}
			else
			{
				return GetCompanyProfileNameStoredProc;
			}
		}

		public void FillParameters(Database db, DbCommand command, ISupplyAssociatesParameter associatesParameter)
		{
			if (associatesParameter.OwnerType == typeof(OrderTransaction) || associatesParameter.OwnerType == typeof(Structure))
			{
				DACHelper.AddCommandParameter(command, "@Owner_Id", DbType.Int64, associatesParameter.BusinessLevelParameter.BusinessObjectdbId);
				// The owner type is sent as the byte value of the OwnerType enum member that
				// matches the owner's CLR type.
				DACHelper.AddCommandParameter(command, "@OwnerType", DbType.Byte, associatesParameter.OwnerType == typeof(OrderTransaction) ? (byte)OwnerType.OrderTransaction : (byte)OwnerType.Structure);
			}
			DACHelper.AddCommandParameter(command, "@CompanyProfilesId", DbType.Guid, associatesParameter.CustomerParameter.CustomerId);
		}

		/// <summary>
		/// Reads every row of the current result set and keeps the last CompanyName; with no rows
		/// it returns null.
		/// </summary>
		public string GetCompanyNameById(TypedDataReader dataReader)
		{
			string companyName = null;
			while (dataReader.Read())
			{
				companyName = dataReader.GetString("CompanyName");
			}
			return companyName;
		}

		/// <summary>
		/// Expects two result sets: first one row per company, then (CompanyProfilesId,
		/// SelectionListsId) pairs that are grouped by company and appended to each model's
		/// CompanyTypeIds.
		/// </summary>
		public IEnumerable<CompanyProfileModel> GetCompanyProfileModel(TypedDataReader dataReader)
		{
			List<CompanyProfileModel> companyProfileModels = new List<CompanyProfileModel>();
			while (dataReader.Read())
			{
				companyProfileModels.Add(new CompanyProfileModel()
				{
					CompanyProfilesId = dataReader.GetGuid("CompanyProfilesId"),
					Name = dataReader.GetString("CompanyName"),
					PhoneNumber = dataReader.GetString("DisplayPhone"),
					EmailAddress = dataReader.GetString("EmailAddress"),
					AssignedContactId = dataReader.GetNullableGuid("ContactsID"),
					ServiceType = dataReader.GetString("CompanyType")
				});
			}
			// Moves the reader from the company rows to the pair rows; the first loop must have
			// run to its end before this.
			dataReader.NextResult();
			MultiMap<Guid, Guid> multiMap = new MultiMap<Guid, Guid>();

			while (dataReader.Read())
			{
				// A MultiMap lets one company collect several SelectionListsId values, e.g. two
				// pair rows for company A give A two type ids.
				multiMap.Add(dataReader.GetGuid("CompanyProfilesId"), dataReader.GetGuid("SelectionListsId"));
			}

			foreach (var model in companyProfileModels)
			{
				model.CompanyTypeIds.AddRange(multiMap.GetValues(model.CompanyProfilesId));
			}

			return companyProfileModels;
		}
	}
}
